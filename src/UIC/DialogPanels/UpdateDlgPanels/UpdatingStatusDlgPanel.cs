/*
 * Shows the task manager's live progress: the current caption with a progress bar and URL, the
 * tasks queued after the current one, and the task report lines. A 300 ms timer calls
 * TryUpdateFromManager, which polls the manager's state and compares it with values cached from
 * the previous tick. Only the parts that changed are posted to the UI thread through
 * Sync.UIRunAsync. The Cancel button cancels the current task and closes the owner; its caption
 * switches between Cancel and Close as processes start and stop. BeforeDestroy stops the timer and
 * marks the panel as closing, so later polls do nothing.
 */
using System;
using System.Collections.Generic;
using System.Text;

using UIC.DialogPanels;
using UIC.UIElementModels;
using UIC.AppWindows;
using static CPC.Loc;
using CPC.Managers;
using ExchangeHub;
using static CPC.PlatformDepended;
using NoPCL;
using System.Xml.Serialization;
using CPC.Customization;
using ChList;


namespace UIC.DialogPanels.UpdateDlgPanels
{
    class UpdatingStatusDlgPanel : BaseDlgPanel
    {
        LabelModel _Caption;
        LabelModel _Url;
        ProgressBarModel _ProgressBar;

        LabelModel _AfterThatLabel;
        MyGroupModel _AfterThatGroup;

        LabelModel _ReportLabel;
        MyGroupModel _ReportGroup;

        Timer _Timer;

        DlgPanelInitParams _Params;

        bool _bIsClosing = false;



        /// <summary>
        /// True while the report header and group are hidden; ShowReport reveals them once, on the
        /// first report line.
        /// </summary>
        bool _bReportHided = false;


        List<string> _LastTaskList = null;


        /// <summary>
        /// Report labels are keyed by their text, so a line that reappears reuses its label and
        /// identical texts share one label.
        /// </summary>
        Dictionary<string, LabelModel> _ReportMap = new Dictionary<string, LabelModel>();

        List<TaskReport> _LastReports = null;

        bool _CancelButtonCache = true;

        bool _LastbIsAnyProcessIsPresent = false;
        public UpdatingStatusDlgPanel(ContextParams cp, DlgPanelInitParams pip)
            : base(cp)
        {
            _Params = pip;



            _Caption = new LabelModel(this, Creator.RootGroup, "", true, true, false);
            _Url = new LabelModel(this, Creator.RootGroup, "", false, true, false);
            _ProgressBar = new ProgressBarModel(this, Creator.RootGroup);
            _ProgressBar.SetVisible(false);


            UIElementModelsViewCreator.Factory.CreateVerticalDivForButtonsView(Creator.RootGroup);
            _ReportLabel = new LabelModel(this, Creator.RootGroup, g.GetString("Report"), false, true, false);
            _ReportLabel.SetVisible(false);

            _ReportGroup = new MyGroupModel(this);
            _ReportGroup.SetVisible(false);
            _bReportHided = true;


            UIElementModelsViewCreator.Factory.CreateVerticalDivForButtonsView(Creator.RootGroup);
            _AfterThatLabel = new LabelModel(this, Creator.RootGroup, g.GetString("After that"), false, true, false);
            _AfterThatGroup = new MyGroupModel(this);


            // Polls once right away so the first state appears without waiting for the first 300
            // ms tick.
            TryUpdateFromManager();
            _Timer = NoPCL.API.Owner.Timer_Create(300, _Timer_Elapsed);
        }


        private void _Timer_Elapsed()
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

        /// <summary>
        /// Values from the last poll. A UI update is posted only when the new state differs from
        /// them.
        /// </summary>
        int oldProgress = -1;
        string oldUrl = "";
        string oldCaption = "";
        bool oldAnyProcessesPresent = false;


        void UpdateTaskList(StateInfo state)
        {
            bool bDiff = false;
            // Changes are detected by the count and by the entries from index 1 on, the same range
            // listed below; entry 0 is never shown here.
            if (_LastTaskList == null || _LastTaskList.Count != state.m_Stack.Count)
                bDiff = true;
            if(!bDiff)
            {
                for (int x = 1; x < state.m_Stack.Count; x++)
                    if (_LastTaskList[x] != state.m_Stack[x])
                    {
                        bDiff = true;
                        break;
                    }
            }
            if (!bDiff)
                return;



            // The stack is copied rather than kept, so later changes to state.m_Stack do not
            // affect the next comparison.
            _LastTaskList = new List<string>();
            _LastTaskList.AddRange(state.m_Stack);

            Sync.UIRunAsync(() =>
            {
                _AfterThatGroup.RemoveAll();

                bool bNeedShow = false;
                // Example: a stack of A, B, C lists B and C under After that, while a stack
                // holding only A lists nothing and hides the header.
                for (int x = 1; x < _LastTaskList.Count; x++)
                {
                    new LabelModel(this, _AfterThatGroup.GetGroup(), _LastTaskList[x], true, true, false);

                    bNeedShow = true;
                }

                _AfterThatLabel.SetVisible(bNeedShow);
            });
        }

        void ShowReport()
        {
            if(_bReportHided)
            {
                _bReportHided = false;
                _ReportGroup.SetVisible(true);
                _ReportLabel.SetVisible(true);
            }
        }


        void UpdateReportList(List<TaskReport> report, bool bIsAnyProcessIsPresent)
        {
            bool bDiff = false;
            if (_LastReports == null && report.Count > 0 || _LastReports != null && _LastReports.Count != report.Count)
                bDiff = true;
            if(!bDiff)
            {
                if (_LastbIsAnyProcessIsPresent != bIsAnyProcessIsPresent)
                    bDiff = true;
                _LastbIsAnyProcessIsPresent = bIsAnyProcessIsPresent;

                for(int i=1;i< report.Count;i++)
                {
                    if (_LastReports[i].GetText() != report[i].GetText())
                    {
                        bDiff = true;
                        break;
                    }
                }
            }

            if (!bDiff)
                return;


            Sync.UIRunAsync(() =>
             {
                 // Cached so the button text is set only when the any-process flag flips: Cancel
                 // while something runs, Close once everything has stopped.
                 if (_CancelButtonCache != bIsAnyProcessIsPresent)
                 {
                     _CancelButtonCache = bIsAnyProcessIsPresent;
                     _ContextParams.Creator.ButtonsControl.SetButtonText(UIC.AppWindows.ELeftSideDialogButton.Cancel, g.GetString(_CancelButtonCache ? "Button_Cancel" : "Close"));
                 }


                // An empty report while nothing is running shows the empty-report line and clears
                // the After that list. While tasks still run, only that header is hidden.
                if (report.Count == 0)
                {
                    if(!bIsAnyProcessIsPresent)
                    {
                        ShowReport();
                        LabelModel lmm = new LabelModel(this, _ReportGroup.GetGroup(), g.GetString("EmptyReport"), true, true, false);
                        _AfterThatLabel.SetVisible(false);
                        _AfterThatGroup.RemoveAll();
                    }

                    _AfterThatLabel.SetVisible(false);


                    return;
                }

                _ReportLabel.SetVisible(true);

                // Starts with every known label and removes those matched below. The labels left
                // over are hidden rather than deleted, so they can show again if their text
                // returns.
                List<LabelModel> lNeedRead = new List<LabelModel>();
                lNeedRead.AddRange(_ReportMap.Values);

                foreach (TaskReport rr in report)
                {
                    string s = rr.GetText();

                    LabelModel lf;

                    if(!_ReportMap.TryGetValue(s, out lf))
                    {
                        ShowReport();
                        LabelModel lm = new LabelModel(this, _ReportGroup.GetGroup(), s, true, true, false);
                        // Error reports get the error colour when their label is first created.
                        if (rr.m_Type == TaskReport.EType.Error)
                            lm.SetErrorColor(true);

                        _ReportMap[s] = lm;
                    }
                    else
                    {
                        lf.SetVisible(true);
                        lNeedRead.Remove(lf);
                    }
                }

                foreach (LabelModel lmr in lNeedRead)
                {
                    lmr.SetVisible(false);
                }               
             });
        }
        public void TryUpdateFromManager()
        {
            if (_bIsClosing)
                return;
            // Exceptions from polling are swallowed so that a failing tick does not stop later
            // ones.
            try
            {
                StateInfo state = TaskManager._m.GetState();

                // Each lambda captures this tick's state object, so the UI shows the same values
                // that were compared.
                if (oldCaption != state.CurrentCaption || oldProgress != state.Progress100)
                {
                    Sync.UIRunAsync(()=>UpdateCaption(state));
                    oldProgress = state.Progress100;
                    oldCaption = state.CurrentCaption;
                }


                // The URL is also refreshed when the any-process flag changes. That flag's cached
                // value is updated only at the end, so this check and the Cancel-visibility check
                // below both see the same change in the same tick.
                if (oldUrl != state.SafeCurrentUrl || oldAnyProcessesPresent != state.bAnyProcessesPresent)
                {
                    Sync.UIRunAsync(() => UpdateUrl(state));
                    oldUrl = state.SafeCurrentUrl;
                }

                UpdateTaskList(state);

                UpdateReportList(TaskReportManager._m.GetCopyReports(), state.bAnyProcessesPresent);


                if(oldAnyProcessesPresent != state.bAnyProcessesPresent)
                {
                    Sync.UIRunAsync(() =>
                        {
                            Creator.ButtonsControl.SetButtonVisible(UIC.AppWindows.ELeftSideDialogButton.Cancel, state.bAnyProcessesPresent);
                        });
                    oldAnyProcessesPresent = state.bAnyProcessesPresent;
                }
            }
            catch { }
        }



        private void UpdateCaption(StateInfo state)
        {
            // An empty caption hides both the caption and the progress bar; the bar value is set
            // only while a caption is shown.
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
        private void UpdateUrl(StateInfo state)
        {
            bool bParentalRequested = ChList.ChListOptions.g_ParentControl.IsParentControlRequested() || CPC.Customization.Manager.Current.IsHide(BaseCustom.EHideFlags.UrlsInReport);
            // The result is empty when there is no caption, and three dots when parental control
            // is requested or the customization hides report URLs; otherwise it is
            // state.SafeCurrentUrl. An empty result hides the label.
            string sUrl = String.IsNullOrEmpty(state.CurrentCaption) ? "" : bParentalRequested ? "..." : state.SafeCurrentUrl;
            _Url.SetVisible(!string.IsNullOrEmpty(sUrl));
            _Url.SetText(sUrl);
        }
        public override bool OnCancel()
        {
            // Cancels the running task, then closes the owner popup if a close callback was given.
            TaskManager._m.CancelCurrentTask();
            if (_Params.PopupDoCloseOwner2 != null)
                _Params.PopupDoCloseOwner2();
            return true;
        }

        public override void BeforeDestroy()
        {
            // The timer is destroyed before _bIsClosing is set, and the flag makes any poll that
            // still arrives return at once.
            NoPCL.API.Owner.Timer_Destroy(_Timer);
            _bIsClosing = true;
            // Resets the manager's last-finish time unless it holds DateTime.MaxValue.
            if (TaskManager._m.statusTimeOfLastFinishOrMax != DateTime.MaxValue)
            {
                TaskManager._m.statusResetTimeOfLastFinish();
            }
            base.BeforeDestroy();
        }
    }  
}
