/*
 * Play-time and scheduler option models. WatchLabel is a static heading. AutoUpdateChParams and
 * AutoUpdatePAT are check boxes over the DVBEngine PMT and PAT parser flags, and each asks for a
 * channel refresh when changed. SchedulerMode is a combo box over
 * UIC.OptionsElements.SchedulerOptions.Mode. It maps modes to localized captions with
 * GetModeCaption and maps the chosen caption back in OnOK.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace ElmeVex.CD.Options.UICElementsForProgDVB
{
    class WatchLabel : UIC.UIElementModels.LabelModel
    {
        public WatchLabel(UIC.DialogPanels.BaseDlgPanel context)
            : base(context, context.Creator.RootGroup, ElmeVex.PLoc.P.GetString("During watching TV"), true, true, false)
        {
        }
    }

    /// <summary>
    /// Bound to m_bPlayTimePmtParser; the caption key and the value name are the same string.
    /// </summary>
    class AutoUpdateChParams : UIC.UIElementModels.CheckBox.BaseModel
    {
        public AutoUpdateChParams(UIC.DialogPanels.BaseDlgPanel context)
            : base(context,  null)
        {

        }


        public override UIC.DialogPanels.EApplyDialogResult OnOK()
        {
            if (CPC.Engines.Settings.EnginesSettings.DVBEngine.m_bPlayTimePmtParser == GetValueFromUI())
                return UIC.DialogPanels.EApplyDialogResult.NoChanged;
            CPC.Engines.Settings.EnginesSettings.DVBEngine.m_bPlayTimePmtParser = GetValueFromUI();
            return UIC.DialogPanels.EApplyDialogResult.ChangedNeedRefreshChannel;
        }

        protected override bool GetValue()
        {
            return CPC.Engines.Settings.EnginesSettings.DVBEngine.m_bPlayTimePmtParser;
        }

        protected override string GetValueName()
        {
            return "Scanner_PMT";
        }

        protected override string GetCaption()
        {
            return ElmeVex.PLoc.P.GetString("Scanner_PMT");
        }
    }


    /// <summary>
    /// Same pattern as AutoUpdateChParams, bound to m_bPlayTimePatParser.
    /// </summary>
    class AutoUpdatePAT : UIC.UIElementModels.CheckBox.BaseModel
    {
        public AutoUpdatePAT(UIC.DialogPanels.BaseDlgPanel context)
            : base(context,  null)
        {

        }


        public override UIC.DialogPanels.EApplyDialogResult OnOK()
        {
            if (CPC.Engines.Settings.EnginesSettings.DVBEngine.m_bPlayTimePatParser == GetValueFromUI())
                return UIC.DialogPanels.EApplyDialogResult.NoChanged;
            CPC.Engines.Settings.EnginesSettings.DVBEngine.m_bPlayTimePatParser = GetValueFromUI();
            return UIC.DialogPanels.EApplyDialogResult.ChangedNeedRefreshChannel;
        }

        protected override bool GetValue()
        {
            return CPC.Engines.Settings.EnginesSettings.DVBEngine.m_bPlayTimePatParser;
        }

        protected override string GetValueName()
        {
            return "Scanner_PAT";
        }

        protected override string GetCaption()
        {
            return ElmeVex.PLoc.P.GetString("Scanner_PAT");
        }
    }


    class SchedulerMode : UIC.UIElementModels.ComboBox.BaseModel
    {
        /// <summary>
        /// The modes offered in the popup, listed in display order.
        /// </summary>
        CPC.Scheduler.ESchedulerMode[] _List = new CPC.Scheduler.ESchedulerMode[] { CPC.Scheduler.ESchedulerMode.Simple,
                                                                                    CPC.Scheduler.ESchedulerMode.MsScheduler,
                                                                                    CPC.Scheduler.ESchedulerMode.Service_Client };

        public SchedulerMode(UIC.DialogPanels.BaseDlgPanel context)
            : base(context)
        {
            CreateView(context, null);            
            SetMinWidthID(UIC.UIElementModels.ESetMinWidthIDParam.TextBoxExtraLongWidth);
            // Passes the stored mode's caption to OnChanged once at construction, after the view
            // exists. No other model here does this.
            OnChanged(GetValue());
        }


        protected override string GetValue()
        {
            return GetModeCaption(UIC.OptionsElements.SchedulerOptions.Mode); 
        }

        protected override string GetValueName()
        {
            return "Sch_Mode";
        }


        protected override string GetCaption()
        {
            return ElmeVex.PLoc.P.GetString("SchedulerMode");
        }


        public override UIC.DialogPanels.EApplyDialogResult OnOK()
        {
            String Val = GetValueFromUI();
            // A caption matching no entry, including the empty string GetModeCaption returns for
            // an unhandled mode, falls through to NoChanged. If two localized captions were equal,
            // the first one in _List would be chosen.
            foreach (var v in _List)
            {
                if (Val == GetModeCaption(v))
                {
                    if (UIC.OptionsElements.SchedulerOptions.Mode == v)
                        break;
                    // Writes straight to the shared SchedulerOptions.Mode, and the result is plain
                    // Changed rather than a channel refresh.
                    UIC.OptionsElements.SchedulerOptions.Mode = v;
                    return UIC.DialogPanels.EApplyDialogResult.Changed;
                }
            }
            return UIC.DialogPanels.EApplyDialogResult.NoChanged;
        }

        public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
        {
            foreach (var v in _List)
            {
                // The highlighted index follows the stored Mode, not currentValue, so it marks the
                // saved choice even if the control shows another caption. Example: with Mode =
                // MsScheduler and an empty list, current becomes 1.
                if (v == UIC.OptionsElements.SchedulerOptions.Mode) current = list.Count;
                list.Add(GetModeCaption(v));
            }
        }


        public static String GetModeCaption(CPC.Scheduler.ESchedulerMode m)
        {
            switch (m)
            {
                case CPC.Scheduler.ESchedulerMode.Simple:
                    return ElmeVex.PLoc.P.GetString("Scheduler_Mode_nothing");
                case CPC.Scheduler.ESchedulerMode.MsScheduler:
                    return ElmeVex.PLoc.P.GetString("Scheduler_Mode_Microsoft");
                case CPC.Scheduler.ESchedulerMode.Service_Client:
                    return ElmeVex.PLoc.P.GetString("Scheduler_Mode_ProgService");
            }
            // Empty caption for any value outside the three handled cases.
            return "";
        }
    }
}
