using CPC.Engines;
using CPC.Engines.Settings;
using UIC;


namespace PriroRel.Code
{
    /// <summary>
    /// taken from DvbNetBase.ProgTV..MainCpcApi
    /// tohle je vlastně ta "APP.DLL" v "Base program" (která je implemetována v projektu APP.DLL)
    /// </summary>
    class CPCWrapperBaseForProgTV : CpcOwnerInUIC
    {
        public static CPCWrapperBaseForProgTV _m;
        //==================
        public static void Init()
        {
            // _m is set before CpcApi2.Init receives it; calling Init again replaces it.
            _m = new CPCWrapperBaseForProgTV();
            /// Funguje to tak, že tato třída je zdrojem API a Moduly tohoto API používají.
            CPC.CpcApi2.Init(_m);
        }

        //================

        public virtual void OnResume()
        {
            Main.OnResume();
            // Main resumes first, then audio restarts from the stored volume, mute and step
            // options.
            Audio._m.OnStart(CpcEnginesOptions.Volume, CpcEnginesOptions.Mute, Options.VolumeStep);
        }


    }
}
