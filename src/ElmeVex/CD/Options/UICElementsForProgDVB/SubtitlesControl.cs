/*
 * Two numeric option models let the user edit the subtitle delay, held in milliseconds, and the
 * subtitle display time, held in seconds. Both values are stored as TimeSpan fields on
 * g_OptionsHelper. Each model supplies its current value, bounds, step, value name and localized
 * caption through BaseModel overrides. On OK, each compares the UI value with the stored one. Only
 * a changed value is written back, sets AVSettings.g_OptionsHelperChanged and asks for an options
 * restart.
 */
using System;
using UIC.LeftMenuPages;
using CPC.Loc;
using UIC.UIElemetModels.NumberUpDownPanel;
using CommonWin32.ProgDvbExtAPI.OSDSettings;
using CPC.Engines;

namespace ElmeVex.CD.Options.UICElementsForProgDVB
{
    class SubtitlesDelayMS : BaseModel
    {
        public SubtitlesDelayMS(LeftMenuPageModelContext context) : 
            base(context, context.Creater.RootGroup) {
            SetMinWidthID(UIC.UIElemetModels.ESetMinWidthIDParam.Subtitles);
        }
        public override EApplyDialogResult OnOK()
        {
            // The check compares a double with an int, so a stored delay with a fractional
            // millisecond never matches the UI value and counts as a change.
            if (g_OptionsHelper.m_SubtitlesDelay.TotalMilliseconds == GetValueFromUI())
                return EApplyDialogResult.no_restart;

            g_OptionsHelper.m_SubtitlesDelay = TimeSpan.FromMilliseconds(GetValueFromUI());
            AVSettings.g_OptionsHelperChanged = true;
            return EApplyDialogResult.restart_options;
        }

        protected override int GetValue()
        {
            // The cast truncates toward zero, so a stored 1250.7 ms shows as 1250.
            return (int)g_OptionsHelper.m_SubtitlesDelay.TotalMilliseconds;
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
        protected override string GetCaption(int p)
        {
            // The value p is passed as the only format argument to the localized string.
            return String.Format(g.GetString("Subtiles delay"), p);
        }

    }

    class SubtitlesDisplayTime : BaseModel
    {
        public SubtitlesDisplayTime(LeftMenuPageModelContext context) : 
            base(context, context.Creater.RootGroup) {
            SetMinWidthID(UIC.UIElemetModels.ESetMinWidthIDParam.Subtitles);
        }
    public override EApplyDialogResult OnOK()
    {
        // This compares in whole seconds, so a stored 2.5 s never equals an integer from the UI
        // and is treated as changed.
        if (g_OptionsHelper.m_ShowTime.TotalSeconds == GetValueFromUI())
            return EApplyDialogResult.no_restart;

        g_OptionsHelper.m_ShowTime = TimeSpan.FromSeconds(GetValueFromUI());
        AVSettings.g_OptionsHelperChanged = true;
        return EApplyDialogResult.restart_options;
    }

    protected override int GetValue()
    {
        return (int)g_OptionsHelper.m_ShowTime.TotalSeconds;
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
        protected override string GetCaption(int p)
        {
            return String.Format(g.GetString("Subtiles display time"), p);
        }
    }
}
