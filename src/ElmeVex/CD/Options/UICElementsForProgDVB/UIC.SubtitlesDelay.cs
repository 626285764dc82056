/*
 * Number spinner for the subtitle delay held in OSDSettings.g_OptionsHelper, in milliseconds from
 * 0 to 120000 in steps of 50. OnOK writes a changed value as a TimeSpan and raises
 * g_OptionsHelperChanged.
 */
using UIC.UIElemetModels;

namespace ElmeVex.CD.Options.UICElementsForProgDVB
{
    internal class SubtitlesDelayMS : NumberUpDownPanel.BaseModel
    {
        public SubtitlesDelayMS( UIC.LeftMenuPages.LeftMenuPageModelContext context )
            : base( context, context.Creater.RootGroup )
        {
            SetMinWidthID( ESetMinWidthIDParam.withCaption );
        }

        public override UIC.LeftMenuPages.EApplyDialogResult OnOK()
        {
            // The change test uses != against the fractional TotalMilliseconds. On a change the
            // flag is set and Engine is returned; otherwise Nothing is returned and the flag is
            // left as it was.
            if( CommonWin32.ProgDvbExtAPI.OSDSettings.g_OptionsHelper.m_SubtitlesDelay.TotalMilliseconds != GetValueFromUI() )
            {
                CommonWin32.ProgDvbExtAPI.OSDSettings.g_OptionsHelper.m_SubtitlesDelay = System.TimeSpan.FromMilliseconds(GetValueFromUI());
                CommonWin32.ProgDvbExtAPI.OSDSettings.g_OptionsHelperChanged = true;
                return UIC.LeftMenuPages.EApplyDialogResult.Engine;
            }

            return UIC.LeftMenuPages.EApplyDialogResult.Nothing;
        }

        protected override int GetValue()
        {
            return (int)CommonWin32.ProgDvbExtAPI.OSDSettings.g_OptionsHelper.m_SubtitlesDelay.TotalMilliseconds;
        }

        protected override int GetMaxValue()
        {
            return 120000;
        }

        protected override int GetMinValue()
        {
            return 0;
        }

        protected override int GetStepValue()
        {
            return 50;
        }

        protected override string GetValueName()
        {
            return "SubsDelay";
        }

        protected override string GetCaption( int p )
        {
            // p is passed as the format argument, so a {0} in the localized text receives it.
            return string.Format( CPC.Loc.GetString( "Subtiles delay" ), p );
        }
    }
}
