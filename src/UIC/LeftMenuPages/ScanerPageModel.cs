/*
 * Runs a channel scan and shows its results on one page. The constructor finds the provider,
 * either the one passed in or the one matching the device ID in saved state, and builds a left
 * panel of tuner readouts and a right panel with a result list. AfterCreateLeftPanel starts a 300
 * ms poll timer, then stops playback on the UI thread and starts the ChannelsScannerProcessor.
 * Each timer tick reads signal data off the UI thread and posts updates to the labels, times and
 * progress bar, and UpdateFormDataProc appends new channels to the list. A status machine
 * (Scanning, WaitReport, Report, Finished) decides what the OK, Cancel and custom buttons do, and
 * IScannerProcessorOwner_AfterFinish switches the page to its report view. _csScan guards scanner
 * processor calls made from both the timer thread and button handlers.
 */
using System;
using System.Collections.Generic;
using System.Text;
using BaseTypes;
using ProvidersEngine;
using Providers;
using ChList;
using CPC.Scanner;
using UIC.UIElementModels;
using UIC.UIElementModels.UIElementModelsViewCreator;
using UIC.UIElementModels.Scanner;
using UIC.MultiChannel;
using UIC.TVSources;
using UIC.MenuModels;
using UIC.AppWindows;
using UIC.Tools;
using UIC.Helpers;
using CPC;
using CPC.Loc;
using CPC.Engines;
using CPC.PlatformDepended;

namespace UIC.LeftMenuPages
{
    public class ScanerPageModel : LeftMenuPageModelContext,
        IChannelsScannerProcessorOwner, IChannelListModelOwner, BaseListKeyImp.IBaseListKeyImpOwner
    {
        /// <summary>
        /// Comparisons such as _Status &lt; EStatus.Report depend on this declaration order, so
        /// Scanning and WaitReport both count as before the report.
        /// </summary>
        enum EStatus
        {
            Scanning,
            WaitReport,
            Report,
            Finished
        }

        /// <summary>
        /// Defaults to Scanning, the first member, so a new page starts in the scanning state
        /// without setting it.
        /// </summary>
        EStatus _Status;
        /// <summary>
        /// True when the page is built without saved state; InitScanner then always makes a new
        /// processor, while a restored page makes one only if none exists.
        /// </summary>
        bool _bFirstStart = true;

        /// <summary>
        /// Count of scanner channels already examined; UpdateFormDataProc processes only indices
        /// from here up to the current ChannelsCount, so each channel is added once.
        /// </summary>
        int m_LastChannelsCount = 0;
        /// <summary>
        /// Nodes shown in the result list; handed to the list model in AfterCreateLeftPanel and
        /// extended as channels arrive.
        /// </summary>
        List<Node> _ResultList = new List<Node>();

        /// <summary>
        /// _bIsWorking is cleared in BeforeDestroy, so UI callbacks still queued after teardown do
        /// nothing; _BaseListKeyImp stays null until the first channel appears.
        /// </summary>
        bool _bIsNetworkMode; bool _bIsWorking; BaseListKeyImp _BaseListKeyImp;
        /// <summary>
        /// Fires on a thread-pool thread; disposed when the scan finishes or the page is destroyed.
        /// </summary>
        System.Threading.Timer _Timer;
        ChannelsScannerProcessor _ScannerProcessor;
        ChannelsScannerParams _Params;
        /// <summary>
        /// Lock for scanner processor calls that can come from both the timer thread and UI
        /// handlers.
        /// </summary>
        object _csScan = new object();

        ScannerLayoutModel _MainLayout;
        LabelModel _TransponderInfo;
        ScanerSignalLevelModel _SignalLevel;
        ScanerSignalLevelModel _QualityLevel;
        LabelModel _NetStatus;
        LabelModel _DebugStatus;
        ScanerStateModel _UIState;
        ProgressBarModel _ProgressBar;
        ScanerRightLabelModel _LeftTime, _ElapsedTime;
        LabelModel _ReportCaption;
        ChannelListModel _ChannelListModel;

        /// <summary>
        /// Set once InitScanner has been called on the UI thread; until then the timer skips its
        /// zero-transponder finish check.
        /// </summary>
        bool _bScannerInited;

        public ScanerPageModel(object parentView, ContextParams cp, MenuPanelInitParams imps)
            : base(cp)
        {
            // The waiting cursor stays on until the deferred InitScanner call in
            // AfterCreateLeftPanel.
            OwnerAppWindow.MouseManager.SetWaitingCursor(true);

            // Closes all open graphs before any scanner work begins.
            MultiChannelManagerBase._mBase.DoCloseAllGraphs();

            // No saved state means a fresh start with the provider passed in; otherwise the device
            // ID stored by OnSaveInstanceState is parsed back and mapped to its provider.
            if (cp.State == null)
            {
                _bFirstStart = true;
                _Params = new ChannelsScannerParams(imps.Provider);
            }
            else
            {
                _bFirstStart = false;

                //преобразуем из DevID в Provider
                uint n;
                // The stored value is the DeviceID's All field as a decimal string; if it does not
                // parse, _Params is left null.
                if (uint.TryParse(cp.State.GetString("Scanner_DevID", ""), out n))
                {
                    DeviceID ldevid = new DeviceID(n);

                    Provider fp = ProvidersManager._m.FindProviderForDeviceID(ldevid);

                    _Params = new ChannelsScannerParams(fp);
                }
                else _Params = null;
            }                

            if (_Params == null)
            {
                CPC.UILog.Log("ChannelSearchPanel Error! no provider!");
            }

            // Network devices get a single status label in CreateUI instead of the signal, quality
            // and state readouts.
            _bIsNetworkMode = (_Params.m_Provider.GetDeviceID().IsNetDevice);

            //Добавляем все транспорндеры…
            if (_Params.m_Provider is BlindSearchIPTVProvider)
            {
                long ls = 0;
                List<TransponderInfo> allLines = new List<TransponderInfo>();
                BlindSearchIPTVProvider p = (BlindSearchIPTVProvider)_Params.m_Provider;
                // Each band's multicast and port ranges are passed with the shared allLines list
                // and MAX_BLIND_STEPS; the list built over all bands becomes the scan's
                // transponder list.
                foreach (BlindSearchIPTVProvider.Band ham in p.Bands)
                {
                    BlindSearchFunctions.IPTV_UpdateStepsValue(allLines, out ls, ham.FromMulticast, ham.ToMulticast, ham.FromPort, ham.ToPort, BlindSearchProperties.MAX_BLIND_STEPS, p);
                }
                _Params.m_TransponderList = allLines;
            }
            CreateUI();

            // Enables the deferred scanner start in AfterCreateLeftPanel and the queued UI
            // callbacks; BeforeDestroy clears it.
            _bIsWorking = true;
        }
        //--------------------------------------------------------------------------------
        void CreateUI()
        {
            {
                // The left group holds the live scan readouts; the right group holds the report
                // caption and the channel list.
                _MainLayout = new ScannerLayoutModel(this);

                IGroup g = _MainLayout.GetLeftPanelGroup();

                _TransponderInfo = new LabelModel(this, g, "", true, false, false);
                // Signal, quality and state widgets are built only for non-network devices, so
                // OnTimer branches on the mode and IScannerProcessorOwner_BeforeScanTransponder
                // null-checks before using them.
                if (!_bIsNetworkMode)
                {
                    Factory.CreateVerticalDivForButtonsView(g);
                    _SignalLevel = new ScanerSignalLevelModel(this, g, "L");
                    _QualityLevel = new ScanerSignalLevelModel(this, g, "Q");
                    _UIState = new ScanerStateModel(this, g);
                    Factory.CreateVerticalDivForButtonsView(g);
                }
                else
                {
                    _NetStatus = new LabelModel(this, g, "", false, false, false);
                }
                _ProgressBar = new ProgressBarModel(this, g);
                Factory.CreateVerticalDivForButtonsView(g);
                _ElapsedTime = new ScanerRightLabelModel(this, g, CPC.Loc.g.GetString("Scanner_Elapsed"));
                _LeftTime = new ScanerRightLabelModel(this, g, CPC.Loc.g.GetString("Scanner_Left"));

                IGroup rg = _MainLayout.GetRightPanelGroup();
                // Hidden until IScannerProcessorOwner_AfterFinish fills it with the report header.
                _ReportCaption = new LabelModel(this, rg, "", false, false, false);
                _ReportCaption.SetVisible(false);

                var lmp = new ChannelListModel.ChannelListModelParams();
                lmp.OwnerAppWindow = this.OwnerAppWindow;
                lmp.Group = rg;
                lmp.Owner = this;
                // A read-only, single-column list packed to a grid; this page is its owner for
                // click and key callbacks.
                lmp.ReadOnly = true;
                lmp.ColumnMode = ChannelListModel.EColumnMode.AlwaysOne;
                lmp.NeedPackToGrid = true;

                _ChannelListModel = new ChannelListModel(lmp, Creator);

                

                // Dialog buttons start in the left group; AfterFinish adds them again to the right
                // group.
                this.Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_AddButtonsTo(this, g);
            }
        }

        public override void AfterCreateLeftPanel()
        {
            // The list is bound to _ResultList, still empty here, and focus stays off until
            // UpdateFormDataProc sees the first channel.
            _ChannelListModel.AfterCreate();
            _ChannelListModel.SetNodes(_ResultList, 0, -1, true, false, null, false, ChList.Tree.ETreeLayoutStyle.TvList_Style, false, false);
            _ChannelListModel.EnableFocusable(false);

            if (_Timer == null)
            {
                // First tick after 100 ms, then every 300 ms; the null check keeps a second timer
                // from being created.
                _Timer = new System.Threading.Timer(OnTimer, this, 100, 300);
            }

            // Unsubscribed in BeforeDestroy.
            StaticEngineEvents.TunerStatusChanged += OnTunerStatus;

            // The scanner start is posted to the UI thread rather than run inline; the _bIsWorking
            // check skips it if the page was destroyed before the post ran.
            _ = Sync.UIRunAsync(() => 
            {
                if (_bIsWorking)
                {
                    InitScanner();
                    _bScannerInited = true;
                    OwnerAppWindow.MouseManager.SetWaitingCursor(false);
                }
            });
        }
        //--------------------------------------------------------------------------------
        public override object GetViewObjectForListMode()
        {
            return _MainLayout._View.GetViewObjectForListMode();
        }
        //--------------------------------------------------------------------------------
        public override bool IsCancelBackButton()
        {
            // True while Scanning or WaitReport, false once the status reaches Report or Finished.
            return (_Status < EStatus.Report);
        }
        //--------------------------------------------------------------------------------
        public override string GetCaption()
        {
            return g.GetString("Scanner_Caption");
        }
        //--------------------------------------------------------------------------------
        public override string GetOKButtonCaptionOrNull()
        {
            // Stop is the initial OK caption; AfterFinish changes it to OK when channels were
            // found.
            return g.GetString("Button_Stop");
        }
        //--------------------------------------------------------------------------------
        public override string GetCancelCaption()
        {
            return g.GetString("Button_Cancel");
        }
        //--------------------------------------------------------------------------------
        public override string GetCustomButtonCaptionOrNull()
        {
            return null;
        }
        //--------------------------------------------------------------------------------
        public override bool IsNoSleep()
        {
            return true;
        }
        //--------------------------------------------------------------------------------
        public override void OnSaveInstanceState(MyBundle state)
        {
            base.OnSaveInstanceState(state);
            // Stores the provider's DeviceID All value in decimal under the key the constructor
            // reads back.
            state.PutString("Scanner_DevID", _Params.m_Provider.GetDeviceID().All.ToString());
        }
        //--------------------------------------------------------------------------------
        public override void BeforeDestroy()
        {
             // Cleared first so UI callbacks already queued by the timer or tuner events see it
             // and do nothing.
             _bIsWorking = false;
            
            StaticEngineEvents.TunerStatusChanged -= this.OnTunerStatus;
            
            //остановим таймер
            if (_Timer != null)
            {
                _Timer.Dispose();
                _Timer = null;
            }

            if (_ScannerProcessor != null)
            {
                // Destroy is called whatever the status, including after a completed scan.
                _ScannerProcessor.Destroy();
            }

            base.BeforeDestroy();
        }
        //--------------------------------------------------------------------------------
        public override EResult DoSelfOK(bool isHardwareKey)
        {
            switch (_Status)
            {
                // OK while scanning acts as Stop: the status becomes WaitReport before
                // StopScaning, so AfterFinish still sees a status below Report, builds the report,
                // and the page stays open.
                case EStatus.Scanning:
                    _Status = EStatus.WaitReport;

                    StopScaning();

                    return EResult.NoClose;

                // OK on the report applies the scanner result, selects that provider's channel
                // list, opens the EPG or channel list and clears menu history.
                case EStatus.WaitReport:
                case EStatus.Report:
                    lock (_csScan)
                    {
                        _ScannerProcessor.ApplayScannerResult(null, true);
                    }
                    OwnerAppWindow.UIChListState.SetChannelListByProvider(_Params.m_Provider.GetDeviceID());
                    MenuPanelFunctions.ShowEpgOrTvChannelList(OwnerAppWindow);
                    OwnerAppWindow.MenuHistory.Clear();
                    return EResult.NoClose;
            }
            // Finished falls through to the default result.
            return EResult.Normal;
        }

        void StopScaning()
        {
            // OK is hidden first; AfterFinish shows it again only when channels were found.
            Creator.ButtonsControl.SetButtonVisible(EMenuPanelDialogButton.OK, false);
            // The stop flag and the finish run under one lock; AfterFinish takes _csScan again,
            // which works because a C# lock is reentrant on the same thread.
            lock (_csScan)
            {
                if (_ScannerProcessor != null)
                {
                    _ScannerProcessor.SetStopFlag(true);
                }
                this.IScannerProcessorOwner_AfterFinish();
            }
        }
        //--------------------------------------------------------------------------------
        public override bool OnCancel()
        {
            switch (_Status)
            {
                // Cancel while scanning sets Finished before StopScaning, so the report is
                // skipped: Scanning becomes Finished, StopScaning calls AfterFinish, which sees a
                // status not below Report and goes back.
                case EStatus.Scanning:

                    _Status = EStatus.Finished;
                    StopScaning();

                    return true;

                // From the report, cancel goes back without applying the scanner result and
                // returns false.
                case EStatus.Report:
                case EStatus.WaitReport:

                    _Status = EStatus.Finished;
                    OwnerAppWindow.IUIMainApi_Back(EBackType.NotExit, EMenuPanelDialogButton.OK, false);
                    return false;

                default:
                    return base.OnCancel();
            }
        }
        //--------------------------------------------------------------------------------
        public override bool DoCustomButton()
        {
            switch (_Status)
            {
                // As with cancel, the status is already Finished when StopScaning runs, so
                // AfterFinish goes back instead of building the report.
                case EStatus.Scanning:
                    _Status = EStatus.Finished;
                    StopScaning();
                    return true;

                // Unlike cancel, the custom button applies the scanner result before going back.
                case EStatus.Report:
                case EStatus.WaitReport:
                    _Status = EStatus.Finished;
                    lock (_csScan)
                    {
                        _ScannerProcessor.ApplayScannerResult(null, true);
                    }
                    OwnerAppWindow.IUIMainApi_Back(EBackType.NotExit, EMenuPanelDialogButton.OK, false);
                    return true;
            }

            return base.DoCustomButton();
        }
        //------------------------------------------------------------------------
        void OnTunerStatus(BaseEngine.GraphID grID, BaseEngine.ENetworkConnectionStatus s, int bufferLevel, int peers)
        {
            // Raised from engine code; the update is posted to the UI thread and touches only the
            // network label, which exists only in network mode.
            _ = Sync.UIRunAsync(() =>
            {
                if (_bIsWorking)
                {
                    if (_bIsNetworkMode)
                    {
                        GraphStatus es = GraphStatus.g_CurrentStatus;
                        if (_NetStatus != null)
                        {
                            // Empty text when no current graph status is available.
                            _NetStatus.SetText((es == null) ? "" : GraphStatus.GetNetworkTextState(s, bufferLevel, peers, es._Extra));
                        }
                    }
                }
            });
        }
        //---------------------------------------------------------
        bool InitScanner()
        {
            //выключим всё, если было какое ТВ
            SetChannelParams scp = SetChannelParams.ParamsForStopAll();
            // Stops whatever channel is playing before the scan starts.
            Main.SetCurrentChannel(scp);

            Main.BeforeUseDVBOnCurrentEngine();

            lock (_csScan)
            {
                // A restored page reuses an existing processor; a first start always makes a new
                // one bound to these params and this owner.
                if (_bFirstStart || _ScannerProcessor == null)
                {
                    _ScannerProcessor = new ChannelsScannerProcessor();
                    _ScannerProcessor.OnNewScan(_Params, this);
                }

                // A failed Start returns false, but AfterCreateLeftPanel ignores the result and
                // still sets _bScannerInited.
                if (!_ScannerProcessor.Start())
                {
                    return false;
                }
            }
            return true;
        }
        //------------------------------------------------------------------------
        internal void OnTimer(object v)
        {
            // Runs on a thread-pool thread and does nothing until InitScanner has created the
            // processor.
            if (_ScannerProcessor == null) return;
            //получим данные
            try
            {
                // Signal info is refreshed only for non-network devices; exceptions from the
                // refresh are swallowed so the rest of the tick still runs.
                if (!_ScannerProcessor.Provider.GetDeviceID().IsNetDevice)
                {
                    GraphPlaybackInfo.UpdateStaticByTimer(null);
                }
            }
            catch { }

            // Read on the timer thread, so the UI post works on this tick's value.
            var state = GraphPlaybackInfo.LastValue;
            _ = Sync.UIRunAsync(() =>
                {
                    if (_bIsWorking)
                    {
                        if (state != null)
                        {
                            if (_bIsNetworkMode)
                            {
                                GraphStatus es = GraphStatus.g_CurrentStatus;
                                if (_NetStatus != null)
                                {
                                    _NetStatus.SetText((es == null) ? "" : GraphStatus.GetNetworkTextState(state.Signal.m_NetworkStatus, state.Signal.m_LevelOrBufferingPercent, state.Signal.m_Peers, es._Extra));
                                }
                            }
                            else
                            {
                                _SignalLevel.SetValue(state.Signal.m_LevelOrBufferingPercent, 0, true);
                                // A negative quality value is passed with the third flag false.
                                _QualityLevel.SetValue(state.Signal.m_QualityOrMinus, 0, state.Signal.m_QualityOrMinus >= 0);
                                _UIState.SetValue(state.Signal);

                                if (_DebugStatus != null)
                                {
                                    // Shows the traffic counter when locked and the counter is
                                    // positive, "Locked" when locked with no traffic, and empty
                                    // text otherwise.
                                    if (state.Signal.m_bSignalLockedOrMinus > 0)
                                    {
                                        if (state.Signal.m_TrafficCounter > 0)
                                        { _DebugStatus.SetText(state.Signal.m_TrafficCounter.ToString()); }
                                        else { _DebugStatus.SetText(@"Locked"); }
                                    }
                                    else { _DebugStatus.SetText(""); }
                                }
                            }
                        }
                        else
                        {
                            if (_NetStatus != null) _NetStatus.SetText("");
                        }

                        TimeSpan left, elapsed;
                        _ScannerProcessor.GetLeftAndElapsedTime(out left, out elapsed);
                        // Built from Hours, Minutes and Seconds, so days are dropped: 25 h 3 min 4
                        // s shows as 01:03:04.
                        _ElapsedTime.SetValueText(String.Format("{0:00}:{1:00}:{2:00}", elapsed.Hours, elapsed.Minutes, elapsed.Seconds));

                        // A zero left time blanks and hides the label.
                        _LeftTime.SetValueText(left == TimeSpan.Zero ? "" : String.Format("{0:00}:{1:00}:{2:00}", left.Hours, left.Minutes, left.Seconds));
                        _LeftTime.SetVisible(left != TimeSpan.Zero);

                        UpdateFormDataProc();
                    }
                }
            );

            // Once the scanner is inited and reports no current transponders, the timer finishes
            // the scan itself; AfterFinish disposes the timer on its first pass, so this normally
            // fires once.
            if (_bScannerInited && _ScannerProcessor != null && _ScannerProcessor.CurrentTransponderCount == 0)
            {
                lock (_csScan)
                {
                    IScannerProcessorOwner_AfterFinish();
                }
            }

        }
        //------------------------------------------------------------------------
        #region IScannerProcessorOwner Members

        public void IScannerProcessorOwner_ShowSimpleDeviceListForm()
        {
        }

        /// <summary>
        /// Sets the progress bar range to the transponder count; UpdateFormDataProc sets the
        /// position from CurrentTransponderIndex.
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
        /// Moves into Report only once; any later call, or a call after Cancel set Finished,
        /// navigates back instead.
        /// </summary>
        public void IScannerProcessorOwner_AfterFinish()
        {
            if (_Status < EStatus.Report)
            {
                _Status = EStatus.Report;

                lock (_csScan)
                {
                    // Channel data is updated under the lock before the report view is built.
                    _ScannerProcessor.UpdateChannelsAfterScanner();
                }

                if (_Timer != null)
                {
                    _Timer.Dispose();
                    _Timer = null;
                }

                // Report view: hides the left panel, shows the caption, adds the buttons to the
                // right group and forces one more UpdateFormDataProc by setting m_bDataChanged.
                _ = Sync.UIRunAsync(() =>
                {
                    _MainLayout.SetLeftVisible(false);
                    _ReportCaption.SetVisible(true);
                    _ReportCaption.SetText(_ScannerProcessor.ChannelsCount > 0 ? g.GetString("Scanner_ReportHeader") : g.GetString("Scanner_ReportHeader_NoChannels"));
                    this.Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_AddButtonsTo(this, _MainLayout.GetRightPanelGroup());
                    this.OwnerAppWindow.IUIMainApi_SetMenuCaption(g.GetString("Scanner_Finished"));
                    _ScannerProcessor.m_bDataChanged = true;
                    UpdateFormDataProc();

                    // With channels found, OK accepts the result; with none, only Cancel remains,
                    // relabelled Back.
                    if (_ScannerProcessor.ChannelsCount > 0)
                    {
                        Creator.ButtonsControl.SetButtonText(EMenuPanelDialogButton.OK, g.GetString("Button_OK"));
                        Creator.ButtonsControl.SetButtonText(EMenuPanelDialogButton.Custom, g.GetString("Button_Back"));
                        Creator.ButtonsControl.SetButtonVisible(EMenuPanelDialogButton.Custom, false);
                        Creator.ButtonsControl.SetButtonVisible(EMenuPanelDialogButton.OK, true);
                    }
                    else
                    {
                        Creator.ButtonsControl.SetButtonVisible(EMenuPanelDialogButton.Custom, false);
                        Creator.ButtonsControl.SetButtonVisible(EMenuPanelDialogButton.OK, false);
                        Creator.ButtonsControl.SetButtonText(EMenuPanelDialogButton.Cancel, g.GetString("Button_Back"));
                    }
                }
                );
            }
            else
            {
                OwnerAppWindow.IUIMainApi_Back(EBackType.NotExit, EMenuPanelDialogButton.OK, false);
            }
        }

        public void IScannerProcessorOwner_BeforeScanTransponder(TransponderInfo tr)
        {
            // Null in network mode, where no state widget is built; otherwise cleared before each
            // transponder.
            if (_UIState != null)
            {
                _UIState.SetValue(null);
            }
        }

        #endregion
        //----------------------------------------------------
        void UpdateFormDataProc()
        {
            // Does nothing unless the scanner flagged new data; the flag is cleared at the end.
            if (!_ScannerProcessor.m_bDataChanged) return;

            TransponderInfo ti = _ScannerProcessor.CurrentTransponderInfo;
            if (ti != null)
            {
                // Net tuners show the URL. Others show frequency and symbol rate divided by 1000,
                // with polarisation and an S2 marker for DVB-S: 11766000 and 27500000, vertical,
                // DVB-S2 gives "11766 - Vertical - 27500 - S2".
                if (_ScannerProcessor.Provider.GetTunerType().IsNet())
                {
                    _TransponderInfo.SetText(ti.m_Url);
                }
                else
                {
                    StringBuilder sb = new StringBuilder();
                    sb.Append((ti.m_Frequency / 1000).ToString());
                    sb.Append(@" - ");
                    if (_ScannerProcessor.Provider.GetTunerType() == ETunerType.ETT_DVBS)
                    {
                        sb.Append(ti.m_IsVertPol ? @"Vertical" : @"Horizontal");
                        sb.Append(@" - ");
                    }
                    sb.Append((ti.m_SymbolRate / 1000).ToString());
                    if (_ScannerProcessor.Provider.GetTunerType() == ETunerType.ETT_DVBS && ti.m_DvbModulationPack.Modulation.IsDvbS2())
                    {
                        sb.Append(" - S2");
                    }
                    _TransponderInfo.SetText(sb.ToString());     
                }
            }

            int cti = _ScannerProcessor.CurrentTransponderIndex;
            _ProgressBar.SetValue(cti);

            List<Node> newChList = new List<Node>();
            int n = _ScannerProcessor.ChannelsCount;
            // Only indices from m_LastChannelsCount to ChannelsCount - 1 are new: with 5 already
            // seen and 8 now, indices 5, 6 and 7 are examined. EPG channels are skipped, and each
            // kept channel records its scanner index, cast to ushort.
            for (int i = m_LastChannelsCount; i < n; i++)
            {
                Channel ch = _ScannerProcessor.GetChannel(i);
                if(ch.ChannelType == EChannelType.EPG) { continue; }
                ch.m_IndexInSourceList = (ushort)(i);
                Node n2 = new Node(ch);
                newChList.Add(n2);
            }
            if (newChList.Count > 0)
            {
                // Outside simple scan mode, a caption node named after the first new channel's
                // transponder is put ahead of the batch.
                if (!_ScannerProcessor.Provider.GetAvailableFunctions().HasFeature(EProviderFunctions.ESimpleScanMode))
                    {
                    Node nN = new Node(Tools.ChannelsInfoExt.GetTransponderCaption(newChList[0].Channel), new NodesCollection());
                    newChList.Insert(0, nN);
                }
            }

            if (n > 0)
            {
                // The key handler and list focus are created once, on the first update that sees
                // any channel; ChannelsCount includes EPG entries here.
                if (m_LastChannelsCount == 0)
                {
                    _BaseListKeyImp = new BaseListKeyImp(OwnerAppWindow, this, true, false);
                    _ChannelListModel.EnableFocusable(true);
                }
            }

            if (newChList.Count > 0)
            {
                // New nodes go into both _ResultList and the list model's nodes, then the list
                // refreshes and the last item is selected in a later UI post.
                _ResultList.AddRange(newChList);

                _ChannelListModel.DirectNodesAccess.AddRange(newChList);
                _ChannelListModel.RefreshList(_ChannelListModel.GetItemCount() - 1);
                _ = Sync.UIRunAsync(() => _ChannelListModel.SelectItem(_ChannelListModel.GetItemCount() - 1, false, EEnsureVisibleMode.MakeVisible));
            }

            // Advanced even when every new channel was EPG, so those indices are not examined
            // again.
            m_LastChannelsCount = n;

            _ScannerProcessor.m_bDataChanged = false;
        }

        #region IChannelListModelOwner Members

        /// <summary>
        /// Null until the first channel arrives.
        /// </summary>
        public BaseListKeyImp GetBaseListKeyImp()
        {
            return _BaseListKeyImp;
        }

        /// <summary>
        /// Clicks do nothing on this read-only list.
        /// </summary>
        public void OnClick(int position)
        {
        }

        public void OnLongClick(int position, bool byKey)
        {
        }

        #endregion

        #region IBaseListKeyImpOwner Members

        public void IBaseListKeyImpOwner_SelectItem(int index, EEnsureVisibleMode evm)
        {
            // Ignores the call when there is no list model.
            if (_ChannelListModel == null)
            {
                return;
            }
            _ChannelListModel.SelectItem(index, false, evm);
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
            // Moves focus to the window's back button when there is one.
            if (this.OwnerAppWindow.BackButton != null)
                this.OwnerAppWindow.BackButton.FocusToBackButton();
        }

        public int IBaseListKeyImpOwner_GetItemCount()
        {
            if (_ChannelListModel == null)
                return 0;
            return _ChannelListModel.GetItemCount();
        }

        public int IBaseListKeyImpOwner_GetCurrentItemIndex()
        {
            // Returns -1 when there is no list model.
            if (_ChannelListModel != null)
                return _ChannelListModel.GetFocusIndex();
            else return -1;
        }

        public int IBaseListKeyImpOwner_GetPageUpDownCount()
        {
            // Falls back to 1 when there is no list model.
            if (_ChannelListModel == null)
                return 1;
            return _ChannelListModel.GetPageUpDownCount();
        }

        #endregion
    }

}
