/*
 * Runs a channel scan for one provider and shows its progress, then a report of the channels it
 * found. The constructor picks the provider, either from the init params or from a device ID saved
 * in the page state, and builds the UI. AfterCreateLeftPanel then starts a timer, subscribes to
 * tuner status and posts InitScanner to the UI thread. Timer ticks poll the signal and post UI
 * refreshes, and UpdateFormDataProc appends newly found channels to the list. The buttons move
 * _Status forward and reach IScannerProcessorOwner_AfterFinish, which shows the report; calls into
 * the processor are made under _csScan, and every posted delegate first checks _bIsWorking.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace UIC.DialogPanels.Other
{
    /// <summary>
    /// Scan page: state moves only forward Scanning -&gt; WaitReport -&gt; Report -&gt; Finished;
    /// comparisons with &lt; rely on this order.
    /// </summary>
    [UIC.AppWindows.MetaDlgPanelForAttribute(typeof(UIC.DialogPanels.Other.DlgPanelsMetaParams.PopupRecordingInfoMetaDlgPanel))]
    public class ScannerPageModel : BaseDlgPanel, CPC.Scanner.IChannelsScannerProcessorOwner, UIC.ChannelList.IChannelListModelOwner, UIC.UIElementModels.BaseListKeyImp.IBaseListKeyImpOwner
    {
        private enum EStatus
        {
            Scanning,
            WaitReport,
            Report,
            Finished
        }

        /// <summary>
        /// The constructor never assigns this, so it starts as Scanning, the enum member with value
        /// 0.
        /// </summary>
        private ScannerPageModel.EStatus _Status;

        /// <summary>
        /// Counts the processor channels already turned into list nodes. UpdateFormDataProc resumes
        /// from this index on each refresh and then sets it to the current count.
        /// </summary>
        private int m_LastChannelsCount;

        /// <summary>
        /// Set once from the provider's device ID. It decides which widgets CreateUI builds, so in
        /// network mode the signal, quality and state models stay null, and otherwise _NetStatus
        /// does.
        /// </summary>
        bool _bIsNetworkMode;

        /// <summary>
        /// Becomes true only after CreateUI has run and goes back to false in BeforeDestroy. Every
        /// delegate posted to the UI thread checks it before touching the page.
        /// </summary>
        bool _bIsWorking = false;
        /// <summary>
        /// True when the page was created without saved state. InitScanner then always builds a new
        /// processor.
        /// </summary>
        private bool _bFirstStart = true;
        /// <summary>
        /// Created in AfterCreateLeftPanel and disposed either when the report is shown or in
        /// BeforeDestroy, whichever comes first.
        /// </summary>
        private System.Threading.Timer _Timer;

        public ScannerPageModel(BaseDlgPanel.ContextParams cp, DlgPanelInitParams imps) : base(cp)
        {
            // The waiting cursor stays on until InitScanner has run on the UI thread.
            this.OwnerAppWindow.MouseManager.SetWaitingCursor(true);

            // All graphs are closed first so the tuner is free for scanning.
            UIC.MultiChannel.MultiChannelManagerBase._mBase.DoCloseAllGraphs();

            // A non-null state means the page is being restored; the provider is recovered from
            // the saved device ID.
            if (cp.State == null)
            {
                this._bFirstStart = true;
                // For a fresh page the provider comes straight from the init params.
                this._Params = new CPC.Scanner.ChannelsScannerParams(imps.Provider);

            }
            else
            {
                this._bFirstStart = false;

                uint deviceID;
                // If the saved value is missing or is not a valid uint, parsing fails and the else
                // branch only logs.
                if (uint.TryParse(cp.State.GetString("Scanner_DevID", ""), out deviceID))
                {
                    BaseTypes.DeviceID dID = new BaseTypes.DeviceID(deviceID);

                    Providers.Provider provider = Providers.ProvidersManager._m.FindProviderForDeviceID(dID);

                    this._Params = new CPC.Scanner.ChannelsScannerParams(provider);
                }
                else
                {
                    // On parse failure _Params stays null and the next line throws.
                    CPC.UILog.Log("ChannelSearchPanel Error! no provider!");
                }
            }

            // Network mode follows the provider's device, not the tuner type that
            // UpdateFormDataProc checks later.
            this._bIsNetworkMode = this._Params.m_Provider.GetDeviceID().IsNetDevice;
            // For blind IPTV search the transponder list is built up front from every band's
            // multicast and port ranges.
            if (this._Params.m_Provider is Providers.BlindSearchIPTVProvider)
            {
                long dummyStepCount = 0;
                List<BaseTypes.TransponderInfo> ipList = new List<BaseTypes.TransponderInfo>();
                Providers.BlindSearchIPTVProvider bsipTV = (Providers.BlindSearchIPTVProvider)this._Params.m_Provider;
                foreach (Providers.BlindSearchIPTVProvider.Band band in bsipTV.Bands)
                {
                    // The same ipList is passed for every band, so whatever the calls put into it
                    // for all bands ends up in the single list assigned below.
                    CPC.Scanner.BlindSearchFunctions.IPTV_UpdateStepsValue(ipList, out dummyStepCount, band.FromMulticast, band.ToMulticast, band.FromPort, band.ToPort, UIC.DialogPanels.TVSourcesDlgPanels.ProvidersDlg.BlindSearchProperties.MAX_BLIND_STEPS, bsipTV);
                }
                // Replaces the transponder list the params were built with.
                this._Params.m_TransponderList = ipList;
            }

            // The UI is built before _bIsWorking is set, so a posted delegate that passes the flag
            // check finds the widgets in place.
            this.CreateUI();
            _bIsWorking = true;
        }

        private UIC.UIElementModels.Scanner.ScannerLayoutModel _MainLayout;
        private UIC.UIElementModels.LabelModel _TransponderInfo;
        private UIC.UIElementModels.Scanner.ScanerSignalLevelModel _SignalLevel;
        private UIC.UIElementModels.Scanner.ScanerSignalLevelModel _QualityLevel;
        private UIC.UIElementModels.LabelModel _NetStatus;
        private UIC.UIElementModels.LabelModel _DebugStatus;
        private UIC.UIElementModels.Scanner.ScanerStateModel _UIState;
        private UIC.UIElementModels.ProgressBarModel _ProgressBar;
        private UIC.UIElementModels.Scanner.ScanerRightLabelModel _LeftTime;
        private UIC.UIElementModels.Scanner.ScanerRightLabelModel _ElapsedTime;
        private UIC.UIElementModels.LabelModel _ReportCaption;

        /// <summary>
        /// The left group holds the transponder label, then either the signal, quality and state
        /// widgets (tuner) or a network status label (network), then the progress bar and times.
        /// The right group holds the hidden report caption and a read-only channel list. Fields not
        /// created for the chosen mode stay null, which is why later code tests _bIsNetworkMode or
        /// null before using them.
        /// </summary>
        private void CreateUI()
        {
            this._MainLayout = new UIC.UIElementModels.Scanner.ScannerLayoutModel(this);

            UIC.UIElementModels.IGroup groupLeft = this._MainLayout.GetLeftPanelGroup();
            this._TransponderInfo = new UIC.UIElementModels.LabelModel(this, groupLeft, "", true, false, false);
            if (!this._bIsNetworkMode)
            {
                UIC.UIElementModels.UIElementModelsViewCreator.Factory.CreateVerticalDivForButtonsView(groupLeft);
                this._SignalLevel = new UIC.UIElementModels.Scanner.ScanerSignalLevelModel(this, groupLeft, "L");
                this._QualityLevel = new UIC.UIElementModels.Scanner.ScanerSignalLevelModel(this, groupLeft, "Q");
                this._UIState = new UIC.UIElementModels.Scanner.ScanerStateModel(this, groupLeft);
                UIC.UIElementModels.UIElementModelsViewCreator.Factory.CreateVerticalDivForButtonsView(groupLeft);
            }
            else
            {
                this._NetStatus = new UIC.UIElementModels.LabelModel(this, groupLeft, "", false, false, false);
            }
            this._ProgressBar = new UIC.UIElementModels.ProgressBarModel(this, groupLeft);

            UIC.UIElementModels.UIElementModelsViewCreator.Factory.CreateVerticalDivForButtonsView(groupLeft);
            this._ElapsedTime = new UIC.UIElementModels.Scanner.ScanerRightLabelModel(this, groupLeft, CPC.Loc.g.GetString("Scanner_Elapsed"));
            this._LeftTime = new UIC.UIElementModels.Scanner.ScanerRightLabelModel(this, groupLeft, CPC.Loc.g.GetString("Scanner_Left"));

            UIC.UIElementModels.IGroup groupRight = this._MainLayout.GetRightPanelGroup();
            this._ReportCaption = new UIC.UIElementModels.LabelModel(this, groupRight, "", false, false, false);
            // Stays hidden while scanning; IScannerProcessorOwner_AfterFinish shows it with the
            // report text.
            this._ReportCaption.SetVisible(false);

            UIC.ChannelList.ChannelListModel.ChannelListModelParams modelParams = new UIC.ChannelList.ChannelListModel.ChannelListModelParams();
            modelParams.OwnerAppWindow = this.OwnerAppWindow;
            modelParams.Group = groupRight;
            modelParams.Owner = this;
            modelParams.ReadOnly = true;
            // A read-only, single-column list; its nodes come only from UpdateFormDataProc.
            modelParams.ColumnMode = UIC.ChannelList.ChannelListModel.EColumnMode.AlwaysOne;
            modelParams.NeedPackToGrid = true;
            this._ChannelListModel = new UIC.ChannelList.ChannelListModel(modelParams, this.Creator);

            // Buttons
            this.Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_AddButtonsTo(this, groupLeft);
        }

        private UIC.ChannelList.ChannelListModel _ChannelListModel;
        private bool _bScannerInited;
        /// <summary>
        /// Holds every node shown in the list, transponder headers included. It is handed to
        /// SetNodes once, and UpdateFormDataProc later appends to it and to the model's node list.
        /// </summary>
        private List<ChList.Node> _ResultList = new List<ChList.Node>();

        /// <summary>
        /// The order matters: the list is set up empty, the timer and tuner event are hooked, and
        /// only then is the scanner start posted to the UI thread. Timer ticks before that point
        /// return early because no processor exists yet.
        /// </summary>
        public override void AfterCreateLeftPanel()
        {
            this._ChannelListModel.AfterCreate();

            UIC.ChannelList.ChannelListViewSetNodesParams viewParams = new UIC.ChannelList.ChannelListViewSetNodesParams();
            viewParams.Selected = 0;
            viewParams.Focusable = true;
            viewParams.bReadOnly = true;
            // _ResultList is empty here; nodes are appended later as channels are found.
            this._ChannelListModel.SetNodes(_ResultList, viewParams, -1, null, false);
            // Focus stays off until UpdateFormDataProc sees the first channels and enables it.
            this._ChannelListModel.EnableFocusable(false);


            if (this._Timer == null)
            {
                // The first tick comes after 100 ms, then one every 300 ms, on a thread pool
                // thread.
                this._Timer = new System.Threading.Timer(new System.Threading.TimerCallback(this.OnTimer), this, 100, 300);
            }
            // BeforeDestroy removes this handler with an equal delegate of the same target and
            // method.
            CPC.Engines.StaticEngineEvents.TunerStatusChanged += new CPC.Engines.StaticEngineEvents.OnTunerStatusHandler(this.OnTunerStatus);
            // Scanner start is deferred to the UI thread, and skipped if the page was destroyed
            // before it ran.
            CPC.PlatformDepended.Sync.UIRunAsync(delegate
            {
                if (_bIsWorking)
                {
                    this.InitScanner();
                    this._bScannerInited = true;
                    this.OwnerAppWindow.MouseManager.SetWaitingCursor(false);
                }
            });
        }

        public override object GetViewObjectForListMode()
        {
            return this._MainLayout._View.GetViewObjectForListMode();
        }

        public override bool IsCancelBackButton()
        {
            // Back acts as cancel only while scanning or waiting for the report.
            return this._Status < ScannerPageModel.EStatus.Report;
        }

        public override string GetCaption()
        {
            return CPC.Loc.g.GetString("Scanner_Caption");
        }

        /// <summary>
        /// The OK button starts out labelled Stop. IScannerProcessorOwner_AfterFinish relabels it
        /// OK when channels were found.
        /// </summary>
        public override string GetOKButtonCaptionOrNull()
        {
            return CPC.Loc.g.GetString("Button_Stop");
        }

        public override string GetCancelCaption()
        {
            return CPC.Loc.g.GetString("Button_Cancel");
        }

        public override string GetCustomButtonCaptionOrNull()
        {
            // No custom button caption at first; the report later sets the Custom button's text to
            // Back but keeps it hidden.
            return null;
        }

        public override bool IsNoSleep()
        {
            return true;
        }

        public override void OnSaveInstanceState(UIC.UIElementModels.MyBundle state)
        {
            base.OnSaveInstanceState(state);
            // Saved so a restored page can find the provider again in the constructor.
            state.PutString("Scanner_DevID", this._Params.m_Provider.GetDeviceID().All.ToString());
        }

        /// <summary>
        /// Order of teardown: block posted UI work, unhook the tuner event, stop the timer, then
        /// destroy the processor. The processor reference itself is not cleared.
        /// </summary>
        public override void BeforeDestroy()
        {
            // Cleared first so already queued UI delegates do nothing once teardown starts.
            this._bIsWorking = false;
            // Removing a newly created delegate works because delegate equality compares target
            // and method.
            CPC.Engines.StaticEngineEvents.TunerStatusChanged -= new CPC.Engines.StaticEngineEvents.OnTunerStatusHandler(this.OnTunerStatus);
            if (this._Timer != null)
            {
                this._Timer.Dispose();
                this._Timer = null;
            }
            if (this._ScannerProcessor != null)
            {
                this._ScannerProcessor.Destroy();
            }
            base.BeforeDestroy();
        }

        private CPC.Scanner.ChannelsScannerProcessor _ScannerProcessor;
        private CPC.Scanner.ChannelsScannerParams _Params;
        /// <summary>
        /// Guards calls into the processor: creation and start, the stop flag, applying the result
        /// and updating channels. IScannerProcessorOwner_AfterFinish locks it again while
        /// StopScaning or OnTimer already hold it; a C# lock can be re-entered by the same thread,
        /// so this nesting does not block.
        /// </summary>
        private readonly object _csScan = new object();
        public override BaseDlgPanel.EResult DoSelfOK(bool isHardwareKey)
        {
            switch (this._Status)
            {
                // The first OK press stops the scan and shows the report; a second press applies
                // the result.
                case ScannerPageModel.EStatus.Scanning:
                    // WaitReport is still below Report, so the AfterFinish call inside StopScaning
                    // builds the report rather than navigating back.
                    this._Status = ScannerPageModel.EStatus.WaitReport;
                    this.StopScaning();
                    return BaseDlgPanel.EResult.NoClose;
                case ScannerPageModel.EStatus.WaitReport:
                case ScannerPageModel.EStatus.Report:
                    lock (this._csScan)
                    {
                        // Takes the lock because the timer thread may be inside the processor at
                        // the same moment.
                        this._ScannerProcessor.ApplyScannerResult(null);
                    }
                    // After applying, the channel list is switched to this provider's device, the
                    // EPG or TV list is shown, and the menu history is emptied.
                    this.OwnerAppWindow.ChannelListState.SetChannelListByProvider(this._Params.m_Provider.GetDeviceID());
                    UIC.MenuModels.MenuPanelFunctions.ShowEpgOrTvChannelList(this.OwnerAppWindow);
                    this.OwnerAppWindow.MenuHistory.Clear();
                    // The default window class keeps the page open; other window classes close it.
                    if (this.OwnerAppWindow.WindowClassID != CPC.Customization.GlobalCPC.WindowClassID.Default)
                    {
                        return BaseDlgPanel.EResult.Normal;
                    }
                    return BaseDlgPanel.EResult.NoClose;
                // Finished: OK simply closes.
                default:
                    return BaseDlgPanel.EResult.Normal;
            }
        }

        /// <summary>
        /// Hides OK so it cannot be pressed again while the scan is stopping.
        /// </summary>
        private void StopScaning()
        {
            this.Creator.ButtonsControl.SetButtonVisible(UIC.AppWindows.ELeftSideDialogButton.OK, false);
            lock (this._csScan)
            {
                if (this._ScannerProcessor != null)
                {
                    // Only a flag is set here; the processor keeps its object and is destroyed in
                    // BeforeDestroy.
                    this._ScannerProcessor.SetStopFlag(true);
                }
                // Called directly so the report appears without waiting for the processor to
                // finish.
                this.IScannerProcessorOwner_AfterFinish();
            }
        }

        public override bool OnCancel()
        {
            switch (this._Status)
            {
                case ScannerPageModel.EStatus.Scanning:
                    // Because Finished is not below Report, the AfterFinish call inside
                    // StopScaning takes its second path and navigates back, so no report is shown.
                    // For example, Cancel at Scanning leads to Finished, then StopScaning, then
                    // AfterFinish, then Back.
                    this._Status = ScannerPageModel.EStatus.Finished;
                    this.StopScaning();
                    // Cancel during scanning only stops it, and the found channels are not
                    // applied.
                    return true;
                case ScannerPageModel.EStatus.WaitReport:
                case ScannerPageModel.EStatus.Report:
                    this._Status = ScannerPageModel.EStatus.Finished;
                    // From the report, Cancel navigates back without applying, and returns false.
                    this.OwnerAppWindow.IUIMainApi_Back(UIC.AppWindows.EBackType.NotExit, UIC.AppWindows.ELeftSideDialogButton.OK, false);
                    return false;
                default:
                    return base.OnCancel();
            }
        }

        public override bool DoCustomButton()
        {
            switch (this._Status)
            {
                case ScannerPageModel.EStatus.Scanning:
                    // As with Cancel, setting Finished first makes StopScaning end in a Back
                    // navigation instead of the report.
                    this._Status = ScannerPageModel.EStatus.Finished;
                    this.StopScaning();
                    return true;
                case ScannerPageModel.EStatus.WaitReport:
                case ScannerPageModel.EStatus.Report:
                    this._Status = ScannerPageModel.EStatus.Finished;
                    // The custom button applies the result and then goes back, unlike Cancel which
                    // goes back without applying.
                    lock (this._csScan)
                    {
                        this._ScannerProcessor.ApplyScannerResult(null);
                    }
                    this.OwnerAppWindow.IUIMainApi_Back(UIC.AppWindows.EBackType.NotExit, UIC.AppWindows.ELeftSideDialogButton.OK, false);
                    return true;
                default:
                    return base.DoCustomButton();
            }
        }

        /// <summary>
        /// Raised by the engine on its own thread, so the work is posted to the UI thread. It uses
        /// the status values passed in the event, while OnTimer uses the polled snapshot.
        /// </summary>
        private void OnTunerStatus(BaseEngine.GraphID grID, BaseEngine.ENetworkConnectionStatus s, int bufferLevel, int peers)
        {
            CPC.PlatformDepended.Sync.UIRunAsync(delegate
            {
                if (_bIsWorking)
                {
                    // Only network devices have a status label; for tuner devices _NetStatus is
                    // null.
                    if (_bIsNetworkMode)
                    {

                        CPC.Engines.GraphStatus status = CPC.Engines.GraphStatus.g_CurrentStatus;
                        if (status != null)
                        {
                            this._NetStatus.SetText(CPC.Engines.GraphStatus.GetNetworkTextState(s, bufferLevel,peers, status._Extra));
                        }
                        else
                        {
                            this._NetStatus.SetText("");
                        }
                    }
                }
            });

        }

        /// <summary>
        /// Stops playback on every channel and prepares DVB use before the processor starts. It
        /// returns false only when Start fails.
        /// </summary>
        private bool InitScanner()
        {
            CPC.Engines.Main.SetCurrentChannel(CPC.Engines.SetChannelParams.ParamsForStopAll());

            CPC.Engines.Main.BeforeUseDVBOnCurrentEngine();

            lock (_csScan)
            {
                // The processor is created on first start, and also on a restored page that has
                // none yet, so Start below always has a processor.
                if (_bFirstStart || this._ScannerProcessor == null)
                {
                    this._ScannerProcessor = new CPC.Scanner.ChannelsScannerProcessor();
                    // The processor receives this page as its owner, and its progress comes back
                    // through the IScannerProcessorOwner_ methods below.
                    this._ScannerProcessor.OnNewScan(this._Params, this);
                }

                if (!this._ScannerProcessor.Start())
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Runs every 300 ms on a thread pool thread; the signal poll is done here, UI work is
        /// posted to the UI thread.
        /// </summary>
        internal void OnTimer(object v)
        {
            // Ticks before InitScanner has created the processor do nothing.
            if (this._ScannerProcessor == null)
            {
                return;
            }
            try
            {
                // Signal polling is done only for tuner devices. Any exception is swallowed, so a
                // failing poll does not escape the timer callback.
                if (!this._ScannerProcessor.Provider.GetDeviceID().IsNetDevice)
                {
                    CPC.Engines.GraphPlaybackInfo.UpdateStaticByTimer(null);
                }
            }
            catch
            {
            }
            // Read on the timer thread and captured for the delegate; it may be null, and the
            // delegate handles that case.
            CPC.Engines.GraphPlaybackInfo state = CPC.Engines.GraphPlaybackInfo.LastValue;

            CPC.PlatformDepended.Sync.UIRunAsync(
                delegate
                {
                    if (_bIsWorking)
                    {
                        if (state != null)
                        {
                            if (_bIsNetworkMode)
                            {
                                CPC.Engines.GraphStatus status = CPC.Engines.GraphStatus.g_CurrentStatus;
                                if (status != null)
                                {
                                    this._NetStatus.SetText(CPC.Engines.GraphStatus.GetNetworkTextState(state.Signal.m_NetworkStatus, state.Signal.m_LevelOrBufferingPercent,state.Signal.m_Peers, status._Extra));
                                }
                                else
                                {
                                    this._NetStatus.SetText("");
                                }
                            }
                            else
                            {
                                CPC.Engines.GraphStatus status = CPC.Engines.GraphStatus.g_CurrentStatus;
                                this._SignalLevel.SetValue(state.Signal.m_LevelOrBufferingPercent, 0, true);
                                // The third argument is true only when the quality value is zero
                                // or more; for example, -1 passes false.
                                this._QualityLevel.SetValue(state.Signal.m_QualityOrMinus, 0, state.Signal.m_QualityOrMinus >= 0);
                                this._UIState.SetValue(state.Signal);

                                // _DebugStatus is never created in CreateUI, so this block runs
                                // only if it is set elsewhere.
                                if (this._DebugStatus != null)
                                    if (state.Signal.m_bSignalLockedOrMinus > 0)
                                    {
                                        if (state.Signal.m_TrafficCounter > 0)
                                        {
                                            this._DebugStatus.SetText(state.Signal.m_TrafficCounter.ToString());
                                        }
                                        else
                                        {
                                            this._DebugStatus.SetText("Locked");
                                        }
                                    }
                                    else
                                    {
                                        this._DebugStatus.SetText("");
                                    }
                            }
                        }
                        else
                        {
                            // With no playback info the network label is cleared. The null test
                            // covers tuner mode, where the label does not exist.
                            if (this._NetStatus != null)
                                this._NetStatus.SetText("");
                        }

                        TimeSpan left;
                        TimeSpan elapsed;
                        // The elapsed and remaining times come from the processor on each tick,
                        // not from the timer.
                        this._ScannerProcessor.GetLeftAndElapsedTime(out left, out elapsed);

                        // Shows hours, minutes and seconds only, so 1 day 2:03:04 reads 02:03:04.
                        this._ElapsedTime.SetValueText(string.Format("{0:00}:{1:00}:{2:00}", elapsed.Hours, elapsed.Minutes, elapsed.Seconds));
                        // A zero remaining time means unknown, and the label is hidden.
                        this._LeftTime.SetValueText(left == TimeSpan.Zero ? "" : string.Format("{0:00}:{1:00}:{2:00}", left.Hours, left.Minutes, left.Seconds));
                        this._LeftTime.SetVisible(left != TimeSpan.Zero);

                        // Returns at once unless the processor has marked its data changed since
                        // the last refresh.
                        this.UpdateFormDataProc();
                    }
                });
            // No transponders to scan after init means there is nothing to wait for, so the report
            // is shown at once.
            if (_bScannerInited && this._ScannerProcessor != null && this._ScannerProcessor.CurrentTransponderCount == 0)
            {
                lock (this._csScan)
                {
                    this.IScannerProcessorOwner_AfterFinish();
                }
            }
        }

        public void IScannerProcessorOwner_ShowSimpleDeviceListForm()
        {
        }

        public void IScannerProcessorOwner_UpdateTranspondersCount(int count)
        {
            // Sets the progress bar's range. UpdateFormDataProc sets its value to the current
            // transponder index, so count 40 and index 10 show a quarter done.
            this._ProgressBar.SetMax(count);

        }

        public void IScannerProcessorOwner_UpdateAfterSkipTransponder()
        {
            // Refreshes only if the processor flagged changed data; otherwise UpdateFormDataProc
            // returns early.
            this.UpdateFormDataProc();
        }

        /// <summary>
        /// The first call moves to Report and builds the report; any later call navigates back
        /// instead.
        /// </summary>
        public void IScannerProcessorOwner_AfterFinish()
        {
            // With no processor yet (before InitScanner), or once the status has reached Report or
            // Finished, the call falls through to Back.
            if (this._Status < ScannerPageModel.EStatus.Report && this._ScannerProcessor != null)
            {
                this._Status = ScannerPageModel.EStatus.Report;
                lock (this._csScan)
                {
                    // Channels are finalized before the report is built from ChannelsCount below.
                    this._ScannerProcessor.UpdateChannelsAfterScanner();
                }
                // The timer stops here so ticks no longer refresh signal or progress once the
                // report is shown.
                if (this._Timer != null)
                {
                    this._Timer.Dispose();
                    this._Timer = null;
                }
                CPC.PlatformDepended.Sync.UIRunAsync(delegate
                {
                    // The left panel is hidden and the buttons are added again to the right group,
                    // so they stay reachable next to the report.
                    this._MainLayout.SetLeftVisible(false);
                    this._ReportCaption.SetVisible(true);
                    this._ReportCaption.SetText(this._ScannerProcessor.ChannelsCount > 0 ? CPC.Loc.g.GetString("Scanner_ReportHeader") : CPC.Loc.g.GetString("Scanner_ReportHeader_NoChannels"));
                    this.Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_AddButtonsTo(this, this._MainLayout.GetRightPanelGroup());
                    this.OwnerAppWindow.IUIMainApi_SetMenuCaption(CPC.Loc.g.GetString("Scanner_Finished"), UIC.Layouts.ToolBarLayoutCaptionModelController.ECaptionSource.ChannelList);
                    // Forces one more refresh so channels found since the last tick are listed.
                    this._ScannerProcessor.m_bDataChanged = true;
                    this.UpdateFormDataProc();
                    if (this._ScannerProcessor.ChannelsCount > 0)
                    {
                        this.Creator.ButtonsControl.SetButtonText(UIC.AppWindows.ELeftSideDialogButton.OK, CPC.Loc.g.GetString("Button_OK"));
                        this.Creator.ButtonsControl.SetButtonText(UIC.AppWindows.ELeftSideDialogButton.Custom, CPC.Loc.g.GetString("Button_Back"));
                        // With channels found, OK applies them; with none, only Cancel, relabelled
                        // Back, remains.
                        this.Creator.ButtonsControl.SetButtonVisible(UIC.AppWindows.ELeftSideDialogButton.Custom, false);
                        this.Creator.ButtonsControl.SetButtonVisible(UIC.AppWindows.ELeftSideDialogButton.OK, true);
                    }
                    else
                    {
                        this.Creator.ButtonsControl.SetButtonVisible(UIC.AppWindows.ELeftSideDialogButton.Custom, false);
                        this.Creator.ButtonsControl.SetButtonVisible(UIC.AppWindows.ELeftSideDialogButton.OK, false);
                        // With no channels found, Cancel is the only button left visible and is
                        // relabelled Back; it then leaves without applying.
                        this.Creator.ButtonsControl.SetButtonText(UIC.AppWindows.ELeftSideDialogButton.Cancel, CPC.Loc.g.GetString("Button_Back"));
                    }
                });
                return;
            }
            // Reached, for example, when Cancel or the custom button set Finished before stopping
            // the scan.
            this.OwnerAppWindow.IUIMainApi_Back(UIC.AppWindows.EBackType.NotExit, UIC.AppWindows.ELeftSideDialogButton.OK, false);
        }

        public void IScannerProcessorOwner_BeforeScanTransponder(BaseTypes.TransponderInfo tr)
        {
            // Clears the lock state display before each transponder. _UIState is null in network
            // mode.
            if (this._UIState != null)
                this._UIState.SetValue(null);
        }

        /// <summary>
        /// Adds only channels from m_LastChannelsCount up to the current count, so each channel is
        /// listed once.
        /// </summary>
        private void UpdateFormDataProc()
        {
            // The processor sets this flag; it is cleared again at the end, so repeated calls with
            // no new data do no work.
            if (!this._ScannerProcessor.m_bDataChanged)
            {
                return;
            }
            BaseTypes.TransponderInfo transponderInfo = this._ScannerProcessor.CurrentTransponderInfo;
            if (transponderInfo != null)
            {
                // Network tuners show the transponder URL; other tuners show a composed summary
                // line.
                if (BaseTypes.TunerTypes.IsNet(this._ScannerProcessor.Provider.GetTunerType()))
                {
                    this._TransponderInfo.SetText(transponderInfo.m_Url);
                }
                else
                {
                    StringBuilder sb = new StringBuilder();
                    // Frequency and symbol rate are shown divided by 1000 with integer division.
                    sb.Append((transponderInfo.m_Frequency / 1000).ToString());
                    sb.Append(" - ");
                    if (this._ScannerProcessor.Provider.GetTunerType() == BaseTypes.ETunerType.Satellite)
                    {
                        sb.Append(transponderInfo.m_IsVertPol ? "Vertical" : "Horizontal");
                        sb.Append(" - ");
                    }
                    sb.Append((transponderInfo.m_SymbolRate / 1000).ToString());
                    // The S2 suffix is added only for satellite transponders whose modulation is
                    // DVB-S2.
                    if (this._ScannerProcessor.Provider.GetTunerType() == BaseTypes.ETunerType.Satellite && BaseTypes.Values.IsDvbS2(transponderInfo.m_DvbModulationPack.Modulation))
                    {
                        sb.Append(" - S2");
                    }
                    this._TransponderInfo.SetText(sb.ToString());
                }
            }

            int i = this._ScannerProcessor.CurrentTransponderIndex;
            this._ProgressBar.SetValue(i);

            List<ChList.Node> nodes = new List<ChList.Node>();
            int count = this._ScannerProcessor.ChannelsCount;
            // If 5 channels were listed before and the processor now has 8, indices 5, 6 and 7 are
            // read.
            for (int j = this.m_LastChannelsCount; j < count; j++)
            {
                BaseTypes.Channel channel = this._ScannerProcessor.GetChannel(j);
                // Ignored channels add no node, but they still count toward m_LastChannelsCount,
                // so they are never read again.
                if (channel.ChannelType != BaseTypes.EChannelType.IgnoreInChList)
                {
                    // Keeps the source index; the cast limits it to 0..65535.
                    channel.m_IndexInSourceList = (ushort)j;
                    ChList.Node node = new ChList.Node(channel);
                    nodes.Add(node);
                }
            }
            // Non-IPTV batches get a transponder header, taken from the batch's first channel.
            if (nodes.Count > 0 && (this._ScannerProcessor.Provider.GetAvailableFunctions() & BaseTypes.MyAvailableFunctions.MF_IsIptv) == BaseTypes.MyAvailableFunctions.MF_None)
            {
                // The header has an empty child collection and is placed before the batch's
                // channels, so each refresh that adds channels adds one header.
                ChList.Node headerNode = new ChList.Node(Tools.ChannelsInfoExt.GetTransponderCaption(nodes[0].Channel), new ChList.NodesCollection());
                nodes.Insert(0, headerNode);
            }
            // Keyboard navigation is created once, when the first channels appear.
            if (count > 0 && this.m_LastChannelsCount == 0)
            {
                this._BaseListKeyImp = new UIC.UIElementModels.BaseListKeyImp(this.OwnerAppWindow, this, true, false);
                this._ChannelListModel.EnableFocusable(true);
            }
            if (nodes.Count > 0)
            {
                this._ResultList.AddRange(nodes);
                // Nodes go both to _ResultList and to the model's own node list, and then the list
                // is refreshed at its last item.
                this._ChannelListModel.DirectNodesAccess.AddRange(nodes);
                this._ChannelListModel.RefreshList(this._ChannelListModel.GetItemCount() - 1);
                // Selection is posted so it runs after the refreshed list has been laid out.
                CPC.PlatformDepended.Sync.UIRunAsync(
                    delegate
                    {
                        this._ChannelListModel.SelectItem(this._ChannelListModel.GetItemCount() - 1, false, UIC.Helpers.EEnsureVisibleMode.MakeVisible);
                    });
            }
            // Advanced even when no node was added, so the next refresh starts after the channels
            // already seen.
            this.m_LastChannelsCount = count;
            this._ScannerProcessor.m_bDataChanged = false;
        }


        /// <summary>
        /// Stays null until the first channels appear, so GetBaseListKeyImp returns null before
        /// then.
        /// </summary>
        UIC.UIElementModels.BaseListKeyImp _BaseListKeyImp;

        public UIC.UIElementModels.BaseListKeyImp GetBaseListKeyImp()
        {
            return this._BaseListKeyImp;
        }

        public void OnClick(UIC.UIElementModels.List.ListItemBaseModel item, UIC.UIElementModels.List.EClickSource eClickSource)
        {
        }
        public void IBaseListKeyImpOwner_SelectItem(int index, UIC.Helpers.EEnsureVisibleMode evm)
        {
            if (this._ChannelListModel != null)
            {
                this._ChannelListModel.SelectItem(index, false, evm);
            }
        }
        /// <summary>
        /// Every index is reported as enabled, including transponder header rows.
        /// </summary>
        public bool IBaseListKeyImpOwner_IsEnabled(int index)
        {
            return true;
        }
        public bool IBaseListKeyImpOwner_IsBackButtonEnabled()
        {
            return true;
        }
        /// <summary>
        /// Moves focus to the window's back button when it has one; otherwise it does nothing.
        /// </summary>
        public void IBaseListKeyImpOwner_ToBackButton()
        {
            if (this.OwnerAppWindow.BackButton != null)
            {
                this.OwnerAppWindow.BackButton.FocusToBackButton();
            }
        }
        public int IBaseListKeyImpOwner_GetItemCount()
        {
            // Before the list model exists, the key handler sees an empty list. The methods below
            // likewise fall back to index -1 and a page step of 1.
            if (this._ChannelListModel == null)
            {
                return 0;
            }
            return this._ChannelListModel.GetItemCount();
        }
        public int IBaseListKeyImpOwner_GetCurrentItemIndex()
        {
            if (this._ChannelListModel != null)
            {
                return this._ChannelListModel.GetFocusIndex();
            }
            return -1;
        }
        public int IBaseListKeyImpOwner_GetPageUpDownCount()
        {
            if (this._ChannelListModel == null)
            {
                return 1;
            }
            return this._ChannelListModel.GetPageUpDownCount();
        }
    }
}
