/*
 * Checkbox bound to m_bLockTunerEveryChannelChange in the DVB engine settings; GetValue supplies
 * the stored flag and OnOK stores the box only when it changed.
 */
using UIC.LeftMenuPages;
using UIC.UIElemetModels;
using UIC.UIElemetModels.CheckBox;

namespace ElmeVex.CD.Options.UICElementsForProgDVB
{
    internal class LockTunerEveryCh : BaseModel
    {
        public LockTunerEveryCh( LeftMenuPageModelContext context )
            : base( context, null )
        {
        }

        public override EApplyDialogResult OnOK()
        {
            // An unchanged box returns Nothing. A changed one is written and reported as Audio,
            // whereas the PAT and PMT boxes report Engine.
            if( CPC.Engines.EnginesSettings.DVBEngine.m_bLockTunerEveryChannelChange == GetValueFromUI() )
                return EApplyDialogResult.Nothing;
            CPC.Engines.EnginesSettings.DVBEngine.m_bLockTunerEveryChannelChange = GetValueFromUI();
            return EApplyDialogResult.Audio;
        }

        protected override bool GetValue()
        {
            return CPC.Engines.EnginesSettings.DVBEngine.m_bLockTunerEveryChannelChange;
        }

        protected override string GetValueName()
        {
            return "Debug_TunerEvery";
        }

        protected override string GetCaption()
        {
            return Loc.GetString( "Tuner in every channel" );
        }
    }
}
