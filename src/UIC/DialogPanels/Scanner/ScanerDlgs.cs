/*
 * Runs a channel scan across three dialog panels. The left panel owns a ChannelsScannerProcessor
 * and polls it from a 300 ms threading timer, sending every UI change through UIRunAsync. It
 * streams newly found channels to the right panel with the UpdateResult simple command. When the
 * scan ends, it pulls the gathered nodes back with GetNodes and switches to the report panel,
 * passing processor, nodes and provider in ReportParams. The report panel's OK applies the result
 * and opens the channel list, while the shared _csScan lock guards processor start, stop and the
 * final channel update.
 */
using CPC;
using CPC.Scanner;
using Providers;
using System;
using System.Collections.Generic;
using System.Text;
using UIC.AppWindows;
using UIC.ChannelList;
using UIC.DialogPanels.TVSourcesDlgPanels;
using UIC.Helpers;
using UIC.MultiChannel;
using UIC.UIElementModels;
using UIC.UIElementModels.List;
using UIC.UIElementModels.Scanner;

namespace UIC.DialogPanels.Scanner
{
    /// <summary>
    /// Implements IChannelsScannerProcessorOwner so the processor can report transponder count,
    /// skipped transponders and the end of the scan back to this panel.
    /// </summary>
    public class ScanerPageLeftPanel : BaseDlgPanel, IChannelsScannerProcessorOwner
    {
        /// <summary>
        /// Scanning is the first member and so the default of _Status, which means a new panel is
        /// in Scanning without any assignment. WaitReport is set by Stop, Finished by Cancel or by
        /// the end of the scan, and AfterFinish builds the report only from Scanning or WaitReport.
        /// </summary>
        enum EStatus
        {
            Scanning,
            WaitReport,
            Finished,
        }

        private EStatus _Status;
        /// <summary>
        /// Stays true when the panel opens with no saved state; InitScanner creates a processor and
        /// calls OnNewScan then, or whenever no processor exists yet.
        /// </summary>
        private bool _bFirstStart = true;
        private bool _bIsNetworkMode;
        private bool _bIsWorking;
        /// <summary>
        /// A boxed int used only as a monitor, shared by InitScanner, StopScaning, OnTimer and
        /// AfterFinish. Monitor locks are reentrant, so StopScaning can call AfterFinish, which
        /// locks again on the same thread.
        /// </summary>
        private object _csScan = 1;
        /// <summary>
        /// Its callback runs on a thread-pool thread, so OnTimer reaches the widgets only through
        /// UIRunAsync.
        /// </summary>
        private System.Threading.Timer _Timer;
        private ChannelsScannerProcessor _ScannerProcessor;
        private ChannelsScannerParams _Params;
        private LabelModel _TransponderInfo;
        private ScanerSignalLevelModel _SignalLevel;
        private ScanerSignalLevelModel _QualityLevel;
        private LabelModel _NetStatus;
        private LabelModel _DebugStatus;
        private ScanerStateModel _UIState;
        private ProgressBarModel _ProgressBar;
        private ScanerRightLabelModel _LeftTime;
        private ScanerRightLabelModel _ElapsedTime;
        private bool _bScannerInited;
        /// <summary>
        /// Number of processor channels already sent to the right panel; each update resumes from
        /// this index, so every channel is sent once.
        /// </summary>
        private int m_LastChannelsCount = 0;

        public ScanerPageLeftPanel(ContextParams cp, DlgPanelInitParams imps)
            : base(cp)
        {
            // Closes every playback graph before the scan, so no other playback is left running
            // during the search.
            MultiChannelManagerBase._mBase.DoCloseAllGraphs();

            // A null State means a fresh open; otherwise the provider is rebuilt from the device
            // ID that OnSaveInstanceState stored as decimal text.
            if (cp.State == null)
            {
                _bFirstStart = true;
                _Params = new ChannelsScannerParams(imps.Provider);
            }
            else
            {
                _bFirstStart = false;
                var s = cp.State.GetString("Scanner_DevID", "");
                uint u;
                if (uint.TryParse(s, out u))
                {
                    var devID = new BaseTypes.DeviceID(u);
                    var Provider = ProvidersManager._m.FindProviderForDeviceID(devID);
                    _Params = new ChannelsScannerParams(Provider);
                }
                else
                    UILog.Log("ChannelSearchPanel Error! no provider!");
            }

            {
                // Network mode decides which widgets CreateUI builds: a status label for network
                // devices, and signal, quality and state indicators otherwise.
                _bIsNetworkMode = _Params.m_Provider.GetDeviceID().IsNetDevice;

                // For a blind-search IPTV provider, the transponder list is built from each band's
                // multicast and port range, and all bands append to the same list.
                if (_Params.m_Provider is BlindSearchIPTVProvider Provider)
                {
                    Int64 ReadyPercents = 0;
                    var Transponders = new List<BaseTypes.TransponderInfo>();
                    var Bands = Provider.Bands;
                    foreach (var Band in Bands)
                    {

                        BlindSearchFunctions.IPTV_UpdateStepsValue(Transponders, out ReadyPercents,
                                   Band.FromMulticast, Band.ToMulticast, Band.FromPort, Band.ToPort, ProvidersDlg.BlindSearchProperties.MAX_BLIND_STEPS, Provider);
                    }
                    _Params.m_TransponderList = Transponders;
                }
                CreateUI();
            }
            // Gates every queued UI callback; BeforeDestroy clears it, so callbacks still queued
            // at that point do nothing.
            _bIsWorking = true;
        }

        private void CreateUI()
        {
            var cob = Creator.RootGroup;
            // Filled by UpdateFormDataProc with the URL or the frequency line of the current
            // transponder.
            _TransponderInfo = new LabelModel(this, cob, "", true, false, false);

            if (!_bIsNetworkMode)
            {
                UIC.UIElementModels.UIElementModelsViewCreator.Factory.CreateVerticalDivForButtonsView(cob);
                _SignalLevel = new ScanerSignalLevelModel(this, cob, "L");
                _QualityLevel = new ScanerSignalLevelModel(this, cob, "Q");
                _UIState = new ScanerStateModel(this, cob);
                UIC.UIElementModels.UIElementModelsViewCreator.Factory.CreateVerticalDivForButtonsView(cob);
            }
            else
            {
                _NetStatus = new LabelModel(this, cob, "", false, false, false);
            }

            // Its maximum is the transponder count and its value the current transponder index,
            // both set by the processor callbacks.
            _ProgressBar = new ProgressBarModel(this, cob);
            UIC.UIElementModels.UIElementModelsViewCreator.Factory.CreateVerticalDivForButtonsView(cob);

            _ElapsedTime = new ScanerRightLabelModel(this, cob, CPC.Loc.g.GetString("Scanner_Elapsed"));
            _LeftTime = new ScanerRightLabelModel(this, cob, CPC.Loc.g.GetString("Scanner_Left"));
        }

        public override void AfterCreateLeftPanel()
        {
            if (_Timer == null)
            {
                // First tick after 100 ms, then every 300 ms; the null check keeps a repeated call
                // from creating a second timer.
                _Timer = new System.Threading.Timer(OnTimer, this, 100, 300);
            }

            CPC.Engines.StaticEngineEvents.TunerStatusChanged += OnTunerStatus;

            // Starts the scanner on the UI thread after the panel is shown. _bScannerInited is set
            // only after that, so OnTimer's auto-finish check ignores the count before the start.
            CPC.PlatformDepended.Sync.UIRunAsync(() =>
            {
                if (_bIsWorking)
                {
                    InitScanner();
                    _bScannerInited = true;
                    base.OwnerAppWindow.MouseManager.SetWaitingCursor(true);
                }
            }
            );
        }

        public override string GetCaption()
        {
            return CPC.Loc.g.GetString("Scanner_Caption");
        }

        public override string GetOKButtonCaptionOrNull()
        {
            return CPC.Loc.g.GetString("Button_Stop");
        }

        public override string GetCancelCaption()
        {
            return CPC.Loc.g.GetString("Button_Cancel");
        }

        public override bool IsNoSleep()
        {
            return true;
        }

        public override void OnSaveInstanceState(UIC.UIElementModels.MyBundle state)
        {
            base.OnSaveInstanceState(state);
            // Read back by the constructor when the panel is recreated.
            state.PutString("Scanner_DevID", _Params.m_Provider.GetDeviceID().All.ToString());
        }

        public override void BeforeDestroy()
        {
            // Cleared first so that UI callbacks queued by the timer or by tuner events skip their
            // work, before the event, the timer and the processor are released.
            _bIsWorking = false;

            CPC.Engines.StaticEngineEvents.TunerStatusChanged -= OnTunerStatus;

            if (_Timer != null)
            {
                _Timer.Dispose();
                _Timer = null;
            }

            if (_ScannerProcessor != null)
                _ScannerProcessor.Destroy();

            base.BeforeDestroy();
        }

        /// <summary>
        /// Stop during a scan marks WaitReport and stops. NoClose is always returned because
        /// AfterFinish replaces this panel with the report.
        /// </summary>
        public override BaseDlgPanel.EResult DoSelfOK(bool isHardwareKey)
        {
            switch (_Status)
            {
                case EStatus.Scanning:
                    {
                        _Status = EStatus.WaitReport;
                        StopScaning();
                    }
                    break;
            }
            return EResult.NoClose;
        }

        private void StopScaning()
        {
            // Hides Stop so it cannot be pressed twice. It then sets the stop flag and calls
            // AfterFinish directly under the lock, without waiting for the processor to finish on
            // its own.
            Creator.ButtonsControl.SetButtonVisible(ELeftSideDialogButton.OK, false);
            lock(_csScan)
            {
                if (_ScannerProcessor != null)
                    _ScannerProcessor.SetStopFlag(true);
                IScannerProcessorOwner_AfterFinish();
            }                
        }

        /// <summary>
        /// Cancel during a scan sets Finished before stopping, so AfterFinish takes its default
        /// branch and navigates back instead of showing the report. In any other state, base
        /// handling applies.
        /// </summary>
        public override bool OnCancel()
        {
            switch (_Status)
            {
                case EStatus.Scanning:
                    {
                        _Status = EStatus.Finished;
                        StopScaning();
                    }
                    return false;
            }

            return base.OnCancel();
        }

        /// <summary>
        /// Used only in network mode; the text is empty while GraphStatus has no current status.
        /// </summary>
        private void OnTunerStatus(BaseEngine.GraphID grID, BaseEngine.ENetworkConnectionStatus s, int bufferLevel, int peers)
        {
            CPC.PlatformDepended.Sync.UIRunAsync(() =>
            {
                if (_bIsWorking)
                {
                    if (_bIsNetworkMode)
                    {
                        var Last = CPC.Engines.GraphStatus.g_CurrentStatus;
                        _NetStatus.SetText(Last == null ? "" : CPC.Engines.GraphStatus.GetNetworkTextState(s, bufferLevel, peers, Last._Extra));
                    }
                }
            }
            );
        }

        /// <summary>
        /// Stops all channels and prepares the DVB engine first. It then creates the processor on a
        /// first start or when none exists, and starts it, returning false if Start fails.
        /// </summary>
        private bool InitScanner()
        {
            CPC.Engines.Main.SetCurrentChannel(CPC.Engines.SetChannelParams.ParamsForStopAll());
            CPC.Engines.Main.BeforeUseDVBOnCurrentEngine();
            lock(_csScan)
            {
                if (_bFirstStart || _ScannerProcessor == null)
                {
                    _ScannerProcessor = new ChannelsScannerProcessor();
                    _ScannerProcessor.OnNewScan(_Params, this);
                }

                if (!_ScannerProcessor.Start())
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Runs on a timer thread. For non-network devices it refreshes the static playback info
        /// and swallows any exception, so one failed refresh does not stop the later ticks.
        /// LastValue is read once before queueing, so the UI callback works on that snapshot.
        /// </summary>
        internal void OnTimer(object v)
        {
            if (_ScannerProcessor == null)
                return;
            try
            {
                if (!_ScannerProcessor.Provider.GetDeviceID().IsNetDevice)
                {
                    CPC.Engines.GraphPlaybackInfo.UpdateStaticByTimer(null);
                }
            }
            catch { }

            var state = CPC.Engines.GraphPlaybackInfo.LastValue;
            CPC.PlatformDepended.Sync.UIRunAsync(() =>
            {
                if (_bIsWorking)
                {
                    if (state != null)
                    {
                        if (_bIsNetworkMode)
                        {
                            var Last = CPC.Engines.GraphStatus.g_CurrentStatus;
                            _NetStatus.SetText(Last == null ? "" : CPC.Engines.GraphStatus.GetNetworkTextState(state.Signal.m_NetworkStatus, state.Signal.m_LevelOrBufferingPercent, state.Signal.m_Peers, Last._Extra));
                        }
                        else
                        {
                            var Last = CPC.Engines.GraphStatus.g_CurrentStatus;
                            // Level is always shown; for quality, the third argument is true only
                            // when m_QualityOrMinus is zero or more.
                            _SignalLevel.SetValue(state.Signal.m_LevelOrBufferingPercent, 0, true);

                            _QualityLevel.SetValue(state.Signal.m_QualityOrMinus, 0, state.Signal.m_QualityOrMinus >= 0);
                            _UIState.SetValue(state.Signal);
                            if(_DebugStatus != null)
                            {
                                if (state.Signal.m_bSignalLockedOrMinus > 0)
                                {
                                    if (state.Signal.m_TrafficCounter > 0)
                                    {
                                        _DebugStatus.SetText(state.Signal.m_TrafficCounter.ToString());
                                    }
                                    else
                                    {
                                        _DebugStatus.SetText("Locked");
                                    }
                                }
                                else
                                {
                                    _DebugStatus.SetText("");
                                }
                            }
                        }
                    }
                    else if (_NetStatus != null)
                    {
                        _NetStatus.SetText("");
                    }

                    TimeSpan Left, OverallElapsed;
                    _ScannerProcessor.GetLeftAndElapsedTime(out Left, out OverallElapsed);
                    // Shows hh:mm:ss from the Hours, Minutes and Seconds parts. TimeSpan.Hours
                    // excludes whole days, so 1 day 2 h 5 min 9 s shows as 02:05:09.
                    _ElapsedTime.SetValueText(string.Format("{0:00}:{1:00}:{2:00}", OverallElapsed.Hours, OverallElapsed.Minutes, OverallElapsed.Seconds));
                    // A zero remaining time gives empty text and hides the label.
                    _LeftTime.SetValueText(Left == TimeSpan.Zero ? "" : string.Format("{0:00}:{1:00}:{2:00}", Left.Hours, Left.Minutes, Left.Seconds));
                    _LeftTime.SetVisible(Left != TimeSpan.Zero);

                    UpdateFormDataProc();
                }
            }
            );

            // A processor with zero transponders after start ends the scan from the timer thread
            // without user action.
            if (_bScannerInited && _ScannerProcessor != null && _ScannerProcessor.CurrentTransponderCount == 0)
            {
                lock (_csScan)
                {
                    IScannerProcessorOwner_AfterFinish();      
                }
            }
        }

        #region IChannelsScannerProcessorOwner
        public void IScannerProcessorOwner_ShowSimpleDeviceListForm()
        {
        }
        /// <summary>
        /// Sets the progress bar maximum; UpdateFormDataProc sets its value from the transponder
        /// index.
        /// </summary>
        public void IScannerProcessorOwner_UpdateTranspondersCount(int count)
        {
            _ProgressBar.SetMax(count);
        }
        public void IScannerProcessorOwner_UpdateAfterSkipTransponder()
        {
            UpdateFormDataProc();
        }
        /// <summary>
        /// From Scanning or WaitReport it marks Finished, updates the channels under the lock and
        /// disposes the timer. Then, on the UI thread, it clears the wait cursor, drops this screen
        /// from the menu history, collects the nodes from the right panel and switches to the
        /// report with them. From any other state it only navigates back.
        /// </summary>
        public void IScannerProcessorOwner_AfterFinish()
        {
            switch (_Status)
            {
                case EStatus.Scanning:
                case EStatus.WaitReport:
                    {
                        _Status = ScanerPageLeftPanel.EStatus.Finished;
                        lock (_csScan)
                        {
                            _ScannerProcessor.UpdateChannelsAfterScanner();
                        }
                        if (_Timer != null)
                        {
                            _Timer.Dispose();
                            _Timer = null;
                        }
                        CPC.PlatformDepended.Sync.UIRunAsync(() =>
                        {
                            base.OwnerAppWindow.MouseManager.SetWaitingCursor(false);
                            base.OwnerAppWindow.MenuHistory.RemoveLastItemInStack();

                            var nodesCommand = new ScanerPageRightPanel.UICSGetNodesCommandsArgs();
                            base.OwnerAppWindow.RightSideManager.SendSimpleCommand(EUICSimpleCommands.GetNodes, nodesCommand);

                            var v = new ScanerReportDlgPanel.ReportParams();
                            v.ScannerProcessor = _ScannerProcessor;
                            v.Nodes = nodesCommand.Nodes;
                            v.Provider = _Params.m_Provider;

                            base.OwnerAppWindow.IUIMainApi_SwitchMode(UIC.LeftSide.ELeftSideMode.ChannelSearchingReport, UIC.RightSide.ERightSideMode.NoneExt2, new DlgPanelInitParams() { ObjectParam = v });
                        }
                        );
                        break;
                    }
                default:
                    {
                        OwnerAppWindow.IUIMainApi_Back(EBackType.NotExit, ELeftSideDialogButton.OK, false);
                    }
                    break;
            }
        }
        /// <summary>
        /// Clears the state indicator before each transponder; _UIState is null in network mode,
        /// hence the check.
        /// </summary>
        public void IScannerProcessorOwner_BeforeScanTransponder(BaseTypes.TransponderInfo tr)
        {
            if (_UIState != null)
                _UIState.SetValue(null);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Does nothing unless the processor set m_bDataChanged, and resets that flag at the end,
        /// so each change is shown once.
        /// </summary>
        private void UpdateFormDataProc()
        {
            if (!_ScannerProcessor.m_bDataChanged)
                return;

            // update transponder info
            {
                var tr = _ScannerProcessor.CurrentTransponderInfo;
                if (tr != null)
                {
                    if (BaseTypes.TunerTypes.IsNet(_ScannerProcessor.Provider.GetTunerType()))
                    {
                        _TransponderInfo.SetText(tr.m_Url);
                    }
                    else
                    {
                        var sb = new StringBuilder();
                        // Both values are divided by 1000 before printing. For example, frequency
                        // 11727000, vertical polarization and symbol rate 27500000 on DVB-S2 give
                        // "11727 - Vertical - 27500 - S2"; polarization and the S2 suffix appear
                        // only for DVBS.
                        sb.Append((tr.m_Frequency / 1000).ToString());
                        sb.Append(" - ");
                        if (_ScannerProcessor.Provider.GetTunerType() == BaseTypes.ETunerType.DVBS)
                        {
                            sb.Append(tr.m_IsVertPol ? "Vertical" : "Horizontal");
                            sb.Append(" - ");
                        }
                        sb.Append((tr.m_SymbolRate / 1000).ToString());
                        if (_ScannerProcessor.Provider.GetTunerType() == BaseTypes.ETunerType.DVBS && BaseTypes.Values.IsDvbS2(tr.m_DvbModulationPack.Modulation))
                        {
                            sb.Append(" - S2");
                        }
                        _TransponderInfo.SetText(sb.ToString());
                    }
                }
            }

            // update transponder index
            int TransponderIndex = _ScannerProcessor.CurrentTransponderIndex;
            _ProgressBar.SetValue(TransponderIndex);

            {
                var ci = new ScanerPageRightPanel.UICSTransponderCommandsArgs();
                ci.Nodes = new List<ChList.Node>();
                ci.ProcessorChannelsCount = _ScannerProcessor.ChannelsCount;
                // Reads only channels added since the last call. WebVideo channels are skipped but
                // still counted, because m_LastChannelsCount takes the processor count, not the
                // node count. Each sent channel keeps its processor index in m_IndexInSourceList.
                for (int i = m_LastChannelsCount; i < ci.ProcessorChannelsCount; i++)
                {
                    BaseTypes.Channel ch = _ScannerProcessor.GetChannel(i);
                    if(((BaseTypes.Channel0)ch).ChannelType != BaseTypes.EChannelType.WebVideo)
                    {
                        ch.m_IndexInSourceList = (UInt16)i;
                        var n = new ChList.Node(ch);
                        ci.Nodes.Add(n);
                    }
                }
                // When the provider lacks transponder support, a header node captioned from the
                // first new channel is inserted before the batch.
                if (ci.Nodes.Count > 0 && ((_ScannerProcessor.Provider.GetAvailableFunctions() & BaseTypes.ProviderFunctionsEnum.SupportTransponders) == 0))
                {
                    var tp = new ChList.Node(Tools.ChannelsInfoExt.GetTransponderCaption(ci.Nodes[0].Channel), new ChList.NodesCollection());
                    ci.Nodes.Insert(0, tp);
                }
                OwnerAppWindow.RightSideManager.SendSimpleCommand(EUICSimpleCommands.UpdateResult, ci);
                m_LastChannelsCount = ci.ProcessorChannelsCount;
            }
            _ScannerProcessor.m_bDataChanged = false;
        }
        #endregion
    }

    /// <summary>
    /// Read-only list on the right that grows as the left panel sends batches of found channels,
    /// and that hands the whole list back on request.
    /// </summary>
    public class ScanerPageRightPanel : BaseDlgPanel, IChannelListModelOwner, BaseListKeyImp.IBaseListKeyImpOwner
    {
        public class UICSTransponderCommandsArgs : UICSimpleCommandsArgs
        {
            public List<ChList.Node> Nodes;
            public int ProcessorChannelsCount;
        }

        public class UICSGetNodesCommandsArgs : UICSimpleCommandsArgs
        {
            public List<ChList.Node> Nodes;
        }

        BaseListKeyImp _BaseListKeyImp;
        ChannelListModel _ChannelListModel;
        LabelModel _ReportCaption;
        /// <summary>
        /// Grows with every UpdateResult batch and is returned by reference through GetNodes, so
        /// the report gets the same list object.
        /// </summary>
        List<ChList.Node> _ResultList = new List<ChList.Node>();

        private int m_LastChannelsCount = 0;
        public ScanerPageRightPanel(ContextParams cp, DlgPanelInitParams imps)
            : base(cp)
        {
            MultiChannelManagerBase._mBase.DoCloseAllGraphs();
            CreateUI();
        }

        private void CreateUI()
        {
            var cob = Creator.RootGroup;
            _ReportCaption = new LabelModel(this, cob, "", false, false, false);
            _ReportCaption.SetVisible(false);

            var p = new ChannelListModel.ChannelListModelParams();
            p.OwnerAppWindow = OwnerAppWindow;
            p.Group = cob;
            p.Owner = this;
            p.ReadOnly = true;
            p.ColumnMode = ChannelListModel.EColumnMode.AlwaysOne;
            p.NeedPackToGrid = true;
            _ChannelListModel = new ChannelListModel(p, Creator);
        }

        public override void AfterCreateLeftPanel()
        {
            _ChannelListModel.AfterCreate();
            var cols = new UIC.ChannelList.ChannelListViewSetNodesParams();
            cols.Selected = 0;
            cols.Focusable = true;
            cols.bReadOnly = true;
            // The list starts empty and unfocusable; UpdateFormDataProc enables focus once
            // channels arrive.
            _ChannelListModel.SetNodes(_ResultList, cols, -1, null,false);
            _ChannelListModel.EnableFocusable(false);
        }

        public override string GetCaption()
        {
            return null;
        }

        public override bool IsNeedButtons()
        {
            return false;
        }

        /// <summary>
        /// Returns true for both handled commands even when the args are of another type, and false
        /// for any other command.
        /// </summary>
        public override bool SendSimpleCommand(EUICSimpleCommands cmd, UICSimpleCommandsArgs args)
        {
            switch (cmd)
            {
                case EUICSimpleCommands.UpdateResult:
                    {
                        var a = args as UICSTransponderCommandsArgs;
                        if (a != null)
                        {
                            UpdateFormDataProc(a);
                        }
                        return true;
                    }
                case EUICSimpleCommands.GetNodes:
                    {
                        var a = args as UICSGetNodesCommandsArgs;
                        if (a != null)
                        {
                            a.Nodes = _ResultList;
                        }
                        return true;
                    }
            }

            return false;
        }

        private void UpdateFormDataProc(UICSTransponderCommandsArgs p)
        {
            // Keyboard navigation is created and focus enabled only on the first batch with
            // channels, when the previous count was zero.
            if(p.ProcessorChannelsCount > 0 && m_LastChannelsCount == 0)
            {
                _BaseListKeyImp = new BaseListKeyImp(OwnerAppWindow, this, true, false);
                _ChannelListModel.EnableFocusable(true);
            }
            if (p.Nodes.Count > 0)
            {
                _ResultList.AddRange(p.Nodes);
                _ChannelListModel.DirectNodesAccess.AddRange(p.Nodes);
                // Refreshes toward the last item, then selects it in a later UI callback, so the
                // list keeps following the newest channel.
                _ChannelListModel.RefreshList(_ChannelListModel.GetItemCount() - 1);
                CPC.PlatformDepended.Sync.UIRunAsync(() =>
                {
                 _ChannelListModel.SelectItem(_ChannelListModel.GetItemCount() - 1, false,EEnsureVisibleMode.MakeVisible);
                }
                );
            }
            m_LastChannelsCount = p.ProcessorChannelsCount;
        }

        #region BaseListKeyImp
        public BaseListKeyImp GetBaseListKeyImp()
        {
            return _BaseListKeyImp;
        }
        public void OnClick(ListItemBaseModel item, EClickSource eClickSource)
        {
        }
        public void IBaseListKeyImpOwner_SelectItem(int index, EEnsureVisibleMode evm)
        {
            if (_ChannelListModel != null)
            {
                _ChannelListModel.SelectItem(index, false, evm);            
            }
        }
        public bool IBaseListKeyImpOwner_IsEnabled(int index)
        {
            return true;
        }
        public bool IBaseListKeyImpOwner_IsBackButtonEnabled()
        {
            return true;
        }
        public void IBaseListKeyImpOwner_ToBackButton()
        {
            if (OwnerAppWindow.BackButton != null)
                OwnerAppWindow.BackButton.FocusToBackButton();
        }
        public int IBaseListKeyImpOwner_GetItemCount()
        {
            if (_ChannelListModel == null)
                return 0;
            return _ChannelListModel.GetItemCount();
        }
        public int IBaseListKeyImpOwner_GetCurrentItemIndex()
        {
            if (_ChannelListModel != null)
            {
                return _ChannelListModel.GetFocusIndex();
            }
            return -1;
        }
        public int IBaseListKeyImpOwner_GetPageUpDownCount()
        {
            if (_ChannelListModel != null)
            {
                return _ChannelListModel.GetPageUpDownCount();
            }
            return 1; 
        }
        #endregion
    }

    /// <summary>
    /// Shows the scan result and, on OK, saves the found channels for the provider and opens the
    /// channel list.
    /// </summary>
    public class ScanerReportDlgPanel : BaseDlgPanel, IChannelListModelOwner, BaseListKeyImp.IBaseListKeyImpOwner
    {
        public class ReportParams
        {
            public ChannelsScannerProcessor ScannerProcessor;
            public List<ChList.Node> Nodes;
            public Provider Provider;
        }
        BaseListKeyImp _BaseListKeyImp;
        ChannelListModel _ChannelListModel;
        ReportParams _ReportParams;
        public ScanerReportDlgPanel(BaseDlgPanel.ContextParams cp, DlgPanelInitParams imps) : base(cp)
        {
            MultiChannelManagerBase._mBase.DoCloseAllGraphs();

            // settings params
            _ReportParams = imps.ObjectParam as ReportParams;
            var cob = Creator.RootGroup;

            // header
            {
                var l = new LabelModel(this, cob, "", false, false, false);
                // The header depends only on whether the processor found any channel, including
                // ones the list does not show.
                l.SetText(_ReportParams.ScannerProcessor.ChannelsCount > 0 ? CPC.Loc.g.GetString("Scanner_ReportHeader") : CPC.Loc.g.GetString("Scanner_ReportHeader_NoChannels"));
            }

            // list
            {
                var p = new ChannelListModel.ChannelListModelParams();
                p.OwnerAppWindow = OwnerAppWindow;
                p.Group = cob;
                p.Owner = this;
                p.ReadOnly = true;
                p.ColumnMode = ChannelListModel.EColumnMode.AlwaysOne;
                p.NeedPackToGrid = true;
                _ChannelListModel = new ChannelListModel(p, Creator);

                _ChannelListModel.DirectNodesAccess.AddRange(_ReportParams.Nodes);

                _BaseListKeyImp = new BaseListKeyImp(OwnerAppWindow, this, true, false);
                _ChannelListModel.EnableFocusable(true);
            }
        }

        public override void AfterCreateLeftPanel()
        {
            _ChannelListModel.AfterCreate();
            var cols = new UIC.ChannelList.ChannelListViewSetNodesParams();
            cols.Selected = 0;
            cols.Focusable = true;
            cols.bReadOnly = true;
            _ChannelListModel.SetNodes(_ReportParams.Nodes, cols, -1, null, false);
            _ChannelListModel.EnableFocusable(false);
        }

        public override string GetCaption()
        {
            return CPC.Loc.g.GetString("Scanner_Finished");
        }

        public override string GetCancelCaption()
        {
            // With an empty node list this returns NO_OK_BUTTON instead of the base caption.
            if (_ReportParams.Nodes.Count <= 0)
                return NO_OK_BUTTON;
            return base.GetCancelCaption();
        }
        public override bool IsNoSleep()
        {
            return true;
        }

        /// <summary>
        /// Applies the scan result, selects this provider's channel list, shows the EPG or TV list
        /// and clears the menu history. The panel closes except in a MultiScreen window.
        /// </summary>
        public override EResult DoSelfOK(bool isHardwareKey)
        {
            _ReportParams.ScannerProcessor.ApplyScannerResult(null);
            OwnerAppWindow.ChannelListState.SetChannelListByProvider(_ReportParams.Provider.GetDeviceID());
            MenuModels.MenuPanelFunctions.ShowEpgOrTvChannelList(OwnerAppWindow);
            OwnerAppWindow.MenuHistory.Clear();
            if (OwnerAppWindow.WindowClassID != UIS.ModesEnum.EWindowClassId.MultiScreen)
                return EResult.Normal;
            return EResult.NoClose;
        }

        #region BaseListKeyImp
        public BaseListKeyImp GetBaseListKeyImp()
        {
            return _BaseListKeyImp;
        }
        public void OnClick(ListItemBaseModel item, EClickSource eClickSource)
        {
        }
        public void IBaseListKeyImpOwner_SelectItem(int index, EEnsureVisibleMode evm)
        {
            if (_ChannelListModel != null)
            {
                _ChannelListModel.SelectItem(index, false, evm);
            }
        }
        public bool IBaseListKeyImpOwner_IsEnabled(int index)
        {
            return true;
        }
        public bool IBaseListKeyImpOwner_IsBackButtonEnabled()
        {
            return true;
        }
        public void IBaseListKeyImpOwner_ToBackButton()
        {
            if (OwnerAppWindow.BackButton != null)
                OwnerAppWindow.BackButton.FocusToBackButton();
        }
        public int IBaseListKeyImpOwner_GetItemCount()
        {
            if (_ChannelListModel == null)
                return 0;
            return _ChannelListModel.GetItemCount();
        }
        public int IBaseListKeyImpOwner_GetCurrentItemIndex()
        {
            if (_ChannelListModel != null)
            {
                return _ChannelListModel.GetFocusIndex();
            }
            return -1;
        }
        public int IBaseListKeyImpOwner_GetPageUpDownCount()
        {
            if (_ChannelListModel != null)
            {
                return _ChannelListModel.GetPageUpDownCount();
            }
            return 1;
        }
        #endregion
    }
}
