/*
 * Number spinner for the subtitle display time m_ShowTime in OSDSettings.g_OptionsHelper, in whole
 * seconds from 1 to 120. A change is written through TimeSpan.FromSeconds and raises
 * g_OptionsHelperChanged, the same flag that the subtitle delay and HD mode settings set.
 */
using UIC.UIElemetModels;

namespace ElmeVex.CD.Options.UICElementsForProgDVB
{
    internal class SubtitlesDisplayTime : NumberUpDownPanel.BaseModel
    {
        public SubtitlesDisplayTime( UIC.LeftMenuPages.LeftMenuPageModelContext context )
            : base( context, context.Creater.RootGroup )
        {
            SetMinWidthID( ESetMinWidthIDParam.withCaption );
        }

        public override UIC.LeftMenuPages.EApplyDialogResult OnOK()
        {
            // A stored 4 s and a UI value of 6 differ, so m_ShowTime becomes 6 s, the flag is set
            // and Engine is returned. Equal values return Nothing without touching the flag.
            if( CommonWin32.ProgDvbExtAPI.OSDSettings.g_OptionsHelper.m_ShowTime.TotalSeconds != GetValueFromUI() )
            {
                CommonWin32.ProgDvbExtAPI.OSDSettings.g_OptionsHelper.m_ShowTime = System.TimeSpan.FromSeconds(GetValueFromUI());
                CommonWin32.ProgDvbExtAPI.OSDSettings.g_OptionsHelperChanged = true;
                return UIC.LeftMenuPages.EApplyDialogResult.Engine;
            }

            return UIC.LeftMenuPages.EApplyDialogResult.Nothing;
        }

        protected override int GetValue()
        {
            return (int)CommonWin32.ProgDvbExtAPI.OSDSettings.g_OptionsHelper.m_ShowTime.TotalSeconds;
        }

        protected override int GetMaxValue()
        {
            return 120;
        }

        protected override int GetMinValue()
        {
            return 1;
        }

        protected override int GetStepValue()
        {
            return 1;
        }

        protected override string GetValueName()
        {
            return "SubsTimeout";
        }

        protected override string GetCaption( int p )
        {
            // p fills a {0} placeholder in the localized caption if it has one.
            return string.Format( CPC.Loc.GetString( "Subtiles display time" ), p );
        }
    }
}
