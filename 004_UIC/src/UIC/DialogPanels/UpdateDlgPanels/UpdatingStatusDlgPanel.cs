/*
 * Popup that mirrors the task manager's progress: the current caption and progress bar, the
 * current URL, the queued tasks after the current one, and a report list. The Cancel button
 * reflects whether work is running. The constructor and a platform timer call
 * TryUpdateFromManager, which reads the state, compares it with cached last values and posts UI
 * changes to the UI thread only when something differs. Report labels are kept in a map keyed by
 * their text, so repeated reports reuse one label and reports that disappear are hidden rather
 * than removed. BeforeDestroy destroys the timer and sets a closing flag that makes later polls
 * return at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UIC.PopupDialogs;
using CPC.Loc;
using CPC;
using CPC.PlatformDepended;
using ExchangeHub;
using UIC.AppWindows;
using UIC.PlatformDepended;
using Tools;
using ExchangeHub.AppUpdate;
using UIC.DialogPanels.TVSourcesDlgPanels.Helpers;
using ChList;
using UIC.LeftSide;
using UIC.UIElementModels;
using Dict = System.Collections.Generic.Dictionary<string, UIC.UIElementModels.LabelModel>;

namespace UIC.DialogPanels.UpdateDlgPanels
{
    class UpdatingStatusDlgPanel:BaseDlgPanel
    {
        LabelModel _Caption;
        LabelModel _Url;
        ProgressBarModel _ProgressBar;

        LabelModel _AfterThatLabel;
        MyGroupModel _AfterThatGroup;

        LabelModel _ReportLabel;
        MyGroupModel _ReportGroup;
        Dict _ReportMap = new Dict();
        bool _bIsClosing;
        NoPCL.Timer _Timer;
        bool _bReportHided;
        DlgPanelInitParams _Params;
        bool _CancelButtonCache=true;

        List<string> _LastTaskList;
        List<TaskReport> _LastReports;
        bool _LastbIsAnyPrcoessIsPresent;
        public UpdatingStatusDlgPanel(ContextParams cp, DlgPanelInitParams pip) : base(cp)
        {

            _Params = pip;

            _Caption = new LabelModel(this, Creator.RootGroup, "", true, true, false);
            _Url = new LabelModel(this, Creator.RootGroup, "", false, true, false);
            _ProgressBar = new ProgressBarModel(this, Creator.RootGroup);
            _ProgressBar.SetVisible(false);
            UIElementModels.UIElementModelsViewCreator.Factory.CreateVerticalDivForButtonsView(Creator.RootGroup);

            _ReportLabel = new LabelModel(this, Creator.RootGroup, g.GetString("Report"), false, true, false);
            _ReportLabel.SetVisible(false);
            _ReportGroup = new MyGroupModel(this);
            _ReportGroup.SetVisible(false);
            _bReportHided = true;

            UIElementModels.UIElementModelsViewCreator.Factory.CreateVerticalDivForButtonsView(Creator.RootGroup);

            _AfterThatLabel = new LabelModel(this, Creator.RootGroup, g.GetString("After that"), false, true, false);
            _AfterThatGroup = new MyGroupModel(this);
            // The first poll fills the panel before the timer is created.
            TryUpdateFromManager();
            _Timer = NoPCL.API.Owner.Timer_Create(300, _Timer_Elapsed, 0);
        }
        void _Timer_Elapsed()
        {
            TryUpdateFromManager();
        }
        public override string GetOKButtonCaptionOrNull()
        {
            return null;
        }
        public override string GetCancelCaption()
        {
            return g.GetString("Button_Skip");
        }
        public override bool IsNoSleep()
        {
            return true;
        }
        public override string GetCaption()
        {
            return g.GetString("Updating");
        }
        void UpdateTaskList(StateInfo state)
        {
            // Index 0 of the stack is the current task, so only entries from index 1 onward are
            // compared and listed under the After that heading.
            bool bMustChange = _LastTaskList == null || _LastTaskList.Count != state.m_Stack.Count;

            if (!bMustChange)
            {
                for (int i = 1; i < state.m_Stack.Count; i++)
                {
                    if (_LastTaskList[i] != state.m_Stack[i])
                    {
                        bMustChange = true;
                        break;
                    }
                }
            }
            if (!bMustChange)
            {
                return;
            }
            // The snapshot is kept for the next comparison and is also what the posted UI action
            // reads.
            _LastTaskList = new List<string>();
            _LastTaskList.AddRange(state.m_Stack);

            Sync.UIRunAsync(() =>
                {
                    // The labels are rebuilt from scratch on every change. For example, a stack of
                    // A, B, C lists B and C and shows the heading, while a stack of just A hides
                    // it.
                    _AfterThatGroup.RemoveAll();

                    bool bShed = false;
                    for (int i = 1; i < _LastTaskList.Count; i++)
                    {
                        new LabelModel(this, _AfterThatGroup.GetGroup(), _LastTaskList[i], true, true, false);
                        bShed = true;
                    }
                    _AfterThatLabel.SetVisible(bShed);
                });
        }
        void ShowReport()
        {
            if (_bReportHided)
            {
                _bReportHided = false;
                _ReportGroup.SetVisible(true);
                _ReportLabel.SetVisible(true);
            }
        }
        void UpdateReportList(List<TaskReport> report, bool bIsAnyPrcoessIsPresent)
        {

            // A change in report count, or in the running flag, forces a refresh. Otherwise report
            // texts from index 1 onward are compared.
            bool bMustChange = (_LastReports == null && report.Count != 0) || (_LastReports != null && _LastReports.Count != report.Count);

            if (!bMustChange)
            {
                if (_LastbIsAnyPrcoessIsPresent != bIsAnyPrcoessIsPresent)
                {
                    bMustChange = true;
                }
                _LastbIsAnyPrcoessIsPresent = bIsAnyPrcoessIsPresent;
                for (int i = 1; i < report.Count; i++)
                {
                    if (_LastReports[i].GetText() != report[i].GetText())
                    {
                        bMustChange = true;
                        break;
                    }
                }
            }
            if (!bMustChange)
            {
                return;
            }

            Sync.UIRunAsync(() =>
                {
                    // The Cancel button caption tracks the running flag: Button_Cancel while work
                    // runs, and Close once it stops.
                    if (_CancelButtonCache != bIsAnyPrcoessIsPresent)
                    {
                        _CancelButtonCache = bIsAnyPrcoessIsPresent;
                        _ContextParams.Creator.ButtonsControl.SetButtonText(ELeftSideDialogButton.Cancel, g.GetString (_CancelButtonCache?"Button_Cancel":"Close"));
                    }

                    // An empty report with no running work shows an EmptyReport label and clears
                    // the queued-task list. In either empty case the After that heading is hidden.
                    if (report.Count <= 0)
                    {
                        if (!bIsAnyPrcoessIsPresent)
                        {
                            ShowReport();
                            new LabelModel(this, _ReportGroup.GetGroup(), g.GetString ("EmptyReport"), true, true, false);
                            _AfterThatLabel.SetVisible(false);
                            _AfterThatGroup.RemoveAll();
                        }
                        _AfterThatLabel.SetVisible(false);
                        return;
                    }
                    _ReportLabel.SetVisible(true);
                    // This list starts with every known label. Labels matched by a current report
                    // are removed from it, and the remaining ones are hidden.
                    List<LabelModel> _RemoveFromMap = new List<LabelModel>();
                    _RemoveFromMap.AddRange(_ReportMap.Values);

                    foreach (TaskReport r in report)
                    {
                        string key = r.GetText();
                        LabelModel lbl;
                        // A new report text gets a new label, coloured as an error for error
                        // reports. Reports with the same text share one label.
                        if (!_ReportMap.TryGetValue(key, out lbl))
                        {
                            ShowReport();
                            LabelModel label = new LabelModel(this, _ReportGroup.GetGroup(), key, true, true, false);
                            if (r.m_Type == TaskReport.EType.Error)
                            {
                                label.SetErrorColor(true);
                            }
                            _ReportMap[key] = label;
                        }
                        else
                        {
                            lbl.SetVisible(true);
                            _RemoveFromMap.Remove(lbl);
                        }
                    }
                    foreach (LabelModel lbl in _RemoveFromMap)
                    {
                        lbl.SetVisible(false);
                    }
                });
        }

        /// <summary>
        /// Cached copies of the last state pushed to the UI. oldProgress starts at -1, so the first
        /// poll always updates the caption.
        /// </summary>
        int oldProgress=-1;
        string oldUrl="";
        string oldCaption ="";
        bool oldAnyProcessesPresent;
        public void TryUpdateFromManager()
        {
            // Polls arriving after BeforeDestroy stop here.
            if (_bIsClosing)
            {
                return;
            }
            // Errors during a poll are swallowed, so a failed poll leaves the UI unchanged until
            // the next one.
            try
            {
                StateInfo state = TaskManager._m.GetState();

                if (oldCaption != state.CurrentCaption || oldProgress != state.Progress100)
                {
                    Sync.UIRunAsync(() =>
                    {
                        UpdateCaption(state);
                    });
                    oldProgress = state.Progress100;
                    oldCaption = state.CurrentCaption;
                }
                if (oldUrl != state.SafeCurrentUrl || oldAnyProcessesPresent != state.bAnyProcessesPresent)
                {
                    Sync.UIRunAsync(() =>
                        {
                            UpdateUrl(state);
                        });
                    // oldAnyProcessesPresent is only updated further down, so a change in the
                    // running flag also refreshes the URL in the same poll.
                    oldUrl = state.SafeCurrentUrl;
                }
                UpdateTaskList(state);

                UpdateReportList(TaskReportManager._m.GetCopyReports(), state.bAnyProcessesPresent);

                if (oldAnyProcessesPresent != state.bAnyProcessesPresent)
                {
                    Sync.UIRunAsync(() =>
                    {
                        Creator.ButtonsControl.SetButtonVisible(ELeftSideDialogButton.Cancel, state.bAnyProcessesPresent);
                    });
                    oldAnyProcessesPresent = state.bAnyProcessesPresent;
                }
            }
            catch
            {
            }
        }
        void UpdateCaption(StateInfo state)
        {
            // An empty caption means there is no current task, so both the caption and the
            // progress bar are hidden.
            if (state.CurrentCaption != "")
            {
                _Caption.SetText(state.CurrentCaption);
                _Caption.SetVisible(true);
                _ProgressBar.SetValue(state.Progress100);
                _ProgressBar.SetVisible(true);
            }
            else
            {
                _Caption.SetVisible(false);
                _ProgressBar.SetVisible(false);
            }
        }
        void UpdateUrl(StateInfo state)
        {
            // The URL is shown as ... when parental control is requested or customization hides
            // URLs. It is blank whenever there is no current caption, which also hides the label.
            bool bHide = ChListOptions.g_ParentControl.IsParentControlRequested()||CPC.Customization.Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.UrlsInReport);
            string text = string.IsNullOrEmpty(state.CurrentCaption) ? "" : (bHide ? "..." : state.SafeCurrentUrl);
            _Url.SetVisible(!string.IsNullOrEmpty(text));
            _Url.SetText(text);
        }

        public override bool OnCancel()
        {
            // Only the current task is cancelled, and then the owner's close callback is invoked
            // if one is set.
            TaskManager._m.CancelCurrentTask();

            if (_Params.PopupDoCloseOnwer2 != null)
            {
                _Params.PopupDoCloseOnwer2();
            }
            return true;
        }
        public override void BeforeDestroy()
        {
            NoPCL.API.Owner.Timer_Destroy(_Timer);
            // The closing flag also stops any poll that starts after this point.
            _bIsClosing = true;

            // A recorded last-finish time, meaning any value other than DateTime.MaxValue, is
            // reset when the panel closes.
            if (TaskManager._m.statusTimeOfLastFinishOrMax != DateTime.MaxValue)
            {
                TaskManager._m.statusResetTimeOfLastFinish();
            }
            base.BeforeDestroy();
        }
    }
}
