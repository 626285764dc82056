/*
 * A checkbox setting bound to LibVlc hardware decoding. It displays the stored flag. On OK it
 * writes and saves the flag only when the UI value differs, returning ChangedNeedRefreshChannel so
 * the channel gets refreshed. Otherwise it returns NoChanged and nothing is written.
 */
namespace UIC.UIElementModels.CheckBox
{
    using UIC.LeftMenuPages;
    using UIC.UIElementModels;

    internal class LibVlcHadware : BaseModel
    {
        public LibVlcHadware(LeftMenuPageModelContext context)
            : base(context, null)
        {
        }


        public override EApplyDialogResult OnOK()
        {
            if (CPC.Engines.Settings.EnginesSettings.LibVlc.bUseHardware == this.GetValueFromUI())
            {
                return EApplyDialogResult.NoChanged;
            }

            CPC.Engines.Settings.EnginesSettings.LibVlc.bUseHardware = this.GetValueFromUI();
            CPC.Engines.Settings.EnginesSettings.LibVlc.Save();
            return EApplyDialogResult.ChangedNeedRefreshChannel;
        }

        protected override bool GetValue()
        {
            return CPC.Engines.Settings.EnginesSettings.LibVlc.bUseHardware;
        }

        protected override string GetValueName()
        {
            return "vlcHW";
        }

        protected override string GetCaption()
        {
            return CPC.Loc.g.GetString("Hardware decoding");
        }
    }
}
