/*
 * Runs a channel scan for one provider and shows its progress and the channels it finds on a
 * two-panel page. The constructor resolves the provider, either from the caller or from a device
 * ID saved in state, and builds the UI. AfterCreateLeftPanel then starts a 300 ms timer and, on
 * the UI thread, creates and starts a ChannelsScannerProcessor, which reports back through the
 * IScannerProcessorOwner_ methods. Each timer tick reads the latest signal snapshot on the timer
 * thread and queues indicator, time and list updates to the UI thread, where UpdateFormDataProc
 * appends newly found channels. Stop, Cancel and the custom button move an EStatus value forward;
 * IScannerProcessorOwner_AfterFinish switches to the report view, and OK then applies the results.
 * The start, stop, finish and apply steps lock _csScan, and the init, timer and tuner-status
 * callbacks check _bIsWorking so they do nothing after destroy.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using ChList;
using CPC;
using CPC.Engines;
using CPC.PlatformDepended;
using CPC.Scanner;
using CPC.Scheduler;
using Tools;
using UIC.AppWindows;
using UIC.Helpers;
using UIC.LeftSide;
using UIC.LeftSide.ServicePages.Sheduler;
using UIC.MenuModels;
using UIC.MultiChannel;
using UIC.PlatformDepended;
using UIC.PlatformDepended.API;
using UIC.PopupDialogs;
using UIC.UIElementModels;
using UIC.UIElementModels.List;
using UIC.UIElementModels.Scanner;
using Providers;
using BaseTypes;
using BaseEngine;
using ProvidersEngine;

namespace UIC.LeftSide.OtherPages
{
    public class ScannerPageModel : LeftSideBasePage, IChannelsScannerProcessorOwner, IChannelListModelOwner, BaseListKeyImp.IBaseListKeyImpOwner
    {
        /// <summary>
        /// States are compared with &lt;, so declaration order matters: Scanning and WaitReport
        /// count as still running, and Report and Finished as done. IsCancelBackButton and
        /// IScannerProcessorOwner_AfterFinish both depend on this order.
        /// </summary>
        private enum EStatus
        {
            Scanning,
            WaitReport,
            Report,
            Finished,
        };

        /// <summary>
        /// Stays true on a fresh open. After a restore from saved state it is false, and InitScanner
        /// creates the processor only when none exists yet.
        /// </summary>
        bool _bFirstStart = true;

        /// <summary>
        /// Starts at Scanning, the enum default, and every assignment in this class moves it
        /// forward, never back.
        /// </summary>
        EStatus _Status;

        /// <summary>
        /// Number of processor channels already turned into list nodes; UpdateFormDataProc reads
        /// only the indices from here up to ChannelsCount, so each channel is added once.
        /// </summary>
        int m_LastChannelsCount = 0;

        /// <summary>
        /// Taken from the provider's device ID; decides whether the left panel gets the level,
        /// quality and state widgets or a single network-status label, and only the matching fields
        /// are created.
        /// </summary>
        bool _bIsNetworkMode = false;

        /// <summary>
        /// Set at the end of the constructor and cleared first thing in BeforeDestroy; the init,
        /// timer and tuner-status UI callbacks test it so they skip work once the page is gone.
        /// </summary>
        bool _bIsWorking = false;
        BaseListKeyImp _BaseListKeyImp;
        /// <summary>
        /// Drives OnTimer on a thread-pool thread; it is disposed either when the report view
        /// appears or on destroy.
        /// </summary>
        Timer _Timer;

        /// <summary>
        /// Гарантированно создаётся только в UI-потоке - можно обращаться без проблем
        /// </summary>
        ChannelsScannerProcessor _ScannerProcessor;

        /// <summary>
        /// Scan settings built around the provider; also the source of the device ID written by
        /// OnSaveInstanceState.
        /// </summary>
        ChannelsScannerParams _Params;

        /// <summary>
        /// Nodes shown on the right; UpdateFormDataProc adds every batch both here and to the list
        /// model's DirectNodesAccess, so the two keep the same content.
        /// </summary>
        List<Node> _ResultList = new List<Node>();

        private ScannerLayoutModel _MainLayout;
        LabelModel _TransponderInfo;
        ScanerSignalLevelModel _SignalLevel;
        ScanerSignalLevelModel _QualityLevel;
        LabelModel _NetStatus;
        LabelModel _DebugStatus;
        ScanerStateModel _UIState;
        ProgressBarModel _ProgressBar;

        ScanerRightLabelModel _LeftTime;
        ScanerRightLabelModel _ElapsedTime;
        LabelModel _ReportCaption;

        ChannelListModel _ChannelListModel;

        /// <summary>
        /// The int is boxed once in this initializer, so every lock uses the same object; Monitor
        /// locks are reentrant, which lets StopScaning call IScannerProcessorOwner_AfterFinish,
        /// which locks again.
        /// </summary>
        object _csScan = 1; //При употреблении не должно производиться обращения к прогам в боковых окнах

        public ScannerPageModel(object parentView, ContextParams cp, LeftSideInitParams imps) : base(cp)
        {
            // The waiting cursor set here is cleared by the init callback in AfterCreateLeftPanel;
            // all graphs are closed before any scanner setup.
            OwnerAppWindow.MouseManager.SetWaitingCursor(true);
            MultiChannelManagerBase._mBase.DoCloseAllGraphs();

            if (cp.State == null)
            {
                _bFirstStart = true;
                // Fresh open: the parameters come from the provider the caller passed in.
                _Params = new ChannelsScannerParams(imps.Provider);
            }
            else
            {
                _bFirstStart = false;
                uint u;
                // Restore path: the saved string is the device ID's All value; when it does not
                // parse as uint, _Params is not assigned here.
                if (uint.TryParse(cp.State.GetString("Scanner_DevID", ""), out u))
                {
                    DeviceID deviceID = new DeviceID(u);

                    Provider p = ProvidersManager._m.FindProviderForDeviceID(deviceID);
                    _Params = new ChannelsScannerParams(p);
                }
                else
                {
                    UILog.Log("ChannelSearchPanel Error! no provider!");
                }
            }

            _bIsNetworkMode = _Params.m_Provider.GetDeviceID().IsNetDevice;

            // For blind IPTV search, the transponder list is generated instead of taken from the
            // provider. Each band's multicast and port ranges go to IPTV_UpdateStepsValue, which
            // appends to one shared list; the out id is not used.
            if (_Params.m_Provider is BlindSearchIPTVProvider)
            {
                List<TransponderInfo> newTrList = new List<TransponderInfo>();
                long dummyDid;

                BlindSearchIPTVProvider btc = (BlindSearchIPTVProvider) _Params.m_Provider;

                foreach (var b in btc.Bands)
                {
                    BlindSearchFunctions.IPTV_UpdateStepsValue(newTrList, out dummyDid, b.FromMulticast, b.ToMulticast,
                        b.FromPort, b.ToPort, TVSources.BlindSearchProperties.MAX_BLIND_STEPS, btc);
                }

                _Params.m_TransponderList = newTrList;
            }

            CreateUI();
            _bIsWorking = true;
        }

        /// <summary>
        /// The left panel shows the current transponder, signal or network status, progress, and
        /// elapsed and remaining time. The right panel holds the report caption, hidden until the
        /// scan ends, and the channel list. Dialog buttons start in the left group;
        /// IScannerProcessorOwner_AfterFinish later adds them to the right group.
        /// </summary>
        void CreateUI()
        {
            _MainLayout = new ScannerLayoutModel(this);

            var gLeft = _MainLayout.GetLeftPanelGroup();

            _TransponderInfo = new LabelModel(this, gLeft, "", true, false, false);

            if (_bIsNetworkMode == false)
            {
                UIElementModelsViewCreator.Factory.CreateVerticalDivForButtonsView(gLeft);

                _SignalLevel = new ScanerSignalLevelModel(this, gLeft, "L");
                _QualityLevel = new ScanerSignalLevelModel(this, gLeft, "Q");

                _UIState = new ScanerStateModel(this, gLeft);

                UIElementModelsViewCreator.Factory.CreateVerticalDivForButtonsView(gLeft);
            }
            else
            {
                _NetStatus = new LabelModel(this, gLeft, "", false, false, false);
            }

            _ProgressBar = new ProgressBarModel(this, gLeft);

            UIElementModelsViewCreator.Factory.CreateVerticalDivForButtonsView(gLeft);

            _ElapsedTime = new ScanerRightLabelModel(this, gLeft, Loc.g.GetString("Scanner_Elapsed"));
            _LeftTime = new ScanerRightLabelModel(this, gLeft, Loc.g.GetString("Scanner_Left"));

            var gRight = _MainLayout.GetRightPanelGroup();

            _ReportCaption = new LabelModel(this, gRight, "", false, false, false);
            _ReportCaption.SetVisible(false);

            ChannelListModel.ChannelListModelParams clmParams = new ChannelListModel.ChannelListModelParams();
            clmParams.OwnerAppWindow = OwnerAppWindow;
            clmParams.Group = gRight;
            clmParams.Owner = this;
            clmParams.ReadOnly = true;
            clmParams.ColumnMode = UIElementModels.ChannelListModel.EColumnMode.AlwaysOne;
            clmParams.NeedPackToGrid = true;
            // Read-only, always one column and packed to grid; it starts empty and only
            // UpdateFormDataProc fills it.
            _ChannelListModel = new ChannelListModel(clmParams, Creator);

            Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_AddButtonsTo(this, gLeft);
        }

        /// <summary>
        /// Runs once the left panel exists. It primes the list, starts the timer with a 100 ms
        /// delay and a 300 ms period, subscribes to tuner status, and queues the scanner start to
        /// the UI thread.
        /// </summary>
        public override void AfterCreateLeftPanel()
        {
            _ChannelListModel.AfterCreate();

            ChannelListViewSetNodesParams parSetNodes = new ChannelListViewSetNodesParams(); //пустой список - но это настраивает режим readonly и колоночность
            parSetNodes.Selected = 0;
            parSetNodes.Focusable = true;
            parSetNodes.bReadOnly = true;
            _ChannelListModel.SetNodes(_ResultList, parSetNodes, -1, null, false);

            // Focus stays off until the first channel arrives; UpdateFormDataProc turns it on
            // then.
            _ChannelListModel.EnableFocusable(false);
            
            // The null check keeps a second timer from being created if this runs again.
            if (_Timer == null)
                _Timer = new Timer(OnTimer, this, 100, 300);

            StaticEngineEvents.TunerStatusChanged += OnTunerStatus;

            // Запускаем скан

            Sync.UIRunAsync(() =>
            {
                if(_bIsWorking)
                {
                    // The processor is created and started only here, inside a UI-thread callback,
                    // and only while the page is still live.
                    InitScanner();
                    _bScannerInited = true;
                    OwnerAppWindow.MouseManager.SetWaitingCursor(false);
                }

            });
        }

        public override object GetViewObjectForListMode()
        {
            return _MainLayout._View.GetViewObjectForListMode();
        }

        public override bool IsCancelBackButton()
        {
            // True while Scanning or WaitReport, that is, before the report view appears.
            return _Status < EStatus.Report; //Это условие отображения продолжения работы и Back
        }

        public override string GetCaption()
        {
            return Loc.g.GetString("Scanner_Caption");
        }

        public override string GetOKButtonCaptionOrNull()
        {
            // OK acts as Stop while scanning; IScannerProcessorOwner_AfterFinish relabels it once
            // channels were found.
            return Loc.g.GetString("Button_Stop");
        }

        public override string GetCancelCaption()
        {
            return Loc.g.GetString("Button_Cancel");
        }

        public override string GetCustomButtonCaptionOrNull()
        {
            return null;
        }

        public override bool IsNoSleep()
        {
            return true;
        }

        public override void OnSaveInstanceState(MyBundle state)
        {
            base.OnSaveInstanceState(state);

            // Only the device ID is saved. On restore the constructor rebuilds the parameters from
            // it, and InitScanner creates a processor because the new page has none.
            state.PutString("Scanner_DevID", _Params.m_Provider.GetDeviceID().All.ToString());
        }

        /// <summary>
        /// Clearing _bIsWorking first makes callbacks already queued on the UI thread skip their
        /// work; the event and timer are released before the processor is destroyed.
        /// </summary>
        public override void BeforeDestroy()
        {
            _bIsWorking = false;
            StaticEngineEvents.TunerStatusChanged -= OnTunerStatus;

            if (_Timer != null)
            {
                _Timer.Dispose();
                _Timer = null;
            }

            if (_ScannerProcessor != null)
                _ScannerProcessor.Destroy(); //Если proc инициализировался - нужно корректно выйти
            

            base.BeforeDestroy();


        }

        public override EResult DoSelfOK(bool isHardwareKey)
        {
            // While scanning, OK moves to WaitReport, and StopScaning then moves to Report through
            // IScannerProcessorOwner_AfterFinish. In the report states OK applies the scanned
            // channels, makes this provider's channel list current, opens the guide or channel
            // list and clears menu history. Both branches keep the page open.
            switch (_Status)
            {
                case EStatus.Scanning:

                    _Status = EStatus.WaitReport;
                    StopScaning();
                    return EResult.NoClose;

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

            return EResult.Normal;
        }

        /// <summary>
        /// Hides OK, raises the processor's stop flag and runs the finish step at once, all under
        /// the lock. What the finish step does depends on _Status: from WaitReport it shows the
        /// report, from Finished it leaves the page.
        /// </summary>
        void StopScaning()
        {
            Creator.ButtonsControl.SetButtonVisible(ELeftSideDialogButton.OK, false);
            
            lock (_csScan)
            {
                if (_ScannerProcessor != null)
                    _ScannerProcessor.SetStopFlag(true);
                IScannerProcessorOwner_AfterFinish();
            }
        }

        public override bool OnCancel()
        {
            // While scanning, the status becomes Finished before StopScaning, so
            // IScannerProcessorOwner_AfterFinish skips the report and navigates back, and no
            // results are applied. In the report states Cancel also leaves without applying; only
            // OK and DoCustomButton apply.
            switch (_Status)
            {
                case EStatus.Scanning:

                    _Status = EStatus.Finished;
                    StopScaning();
                    return true;

                case EStatus.WaitReport:
                case EStatus.Report:

                    _Status = EStatus.Finished;
                    OwnerAppWindow.IUIMainApi_Back(EBackType.NotExit, ELeftSideDialogButton.OK, false); //Imitate OK which hide this page
                    return false;
            }

            return base.OnCancel();
        }

        public override bool DoCustomButton()
        {
            // Same as Cancel while scanning. In the report states it applies the results before
            // leaving, unlike Cancel.
            switch (_Status)
            {
                case EStatus.Scanning:

                    _Status = EStatus.Finished;
                    StopScaning();
                    return true;

                case EStatus.WaitReport:
                case EStatus.Report:

                    _Status = EStatus.Finished;

                    lock (_csScan)
                    {
                        _ScannerProcessor.ApplayScannerResult(null, true);
                    }
                    OwnerAppWindow.IUIMainApi_Back(EBackType.NotExit, ELeftSideDialogButton.OK, false); //Imitate OK which hide this page

                    return true;
            }

            return base.DoCustomButton();
        }

        void OnTunerStatus(GraphID grID, ENetworkConnectionStatus s, int bufferLevel, int peers)
        {
            // The engine event is handled on the UI thread. It only updates the network label,
            // only while the page is live in network mode, and the text stays blank when there is
            // no current graph status.
            Sync.UIRunAsync(() =>
            {
                if (_bIsWorking && _bIsNetworkMode)
                {
                    GraphStatus bgStatus = GraphStatus.g_CurrentStatus;
                    _NetStatus.SetText(bgStatus != null ? GraphStatus.GetNetworkTextState(s, bufferLevel, peers, bgStatus._Extra) : "");
                }
            });
        }

        /// <summary>
        /// Set once InitScanner has run; until then OnTimer does not treat a zero transponder count
        /// as the end of the scan.
        /// </summary>
        bool _bScannerInited = false;

        /// <summary>
        /// Returns false only when Start fails. Creation and start happen under one lock, and a
        /// restored page reuses an existing processor instead of creating one.
        /// </summary>
        bool InitScanner()
        {
            Main.SetCurrentChannel(SetChannelParams.ParamsForStopAll()); //Даже если это не нужно - это делается ради release всех ресурсов!
            Main.BeforeUseDVBOnCurrentEngine();

            lock (_csScan)
            {
                if (_bFirstStart || _ScannerProcessor == null)
                {
                    _ScannerProcessor = new ChannelsScannerProcessor();
                    _ScannerProcessor.OnNewScan(_Params, this);
                }

                if (_ScannerProcessor.Start() == false)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Проверка состояния и обновление в соответствии с ним
        /// </summary>
        internal void OnTimer(object v)
        {
            // Runs on the timer thread and returns early until InitScanner has created the
            // processor. After queuing the UI work, a tick that sees zero transponders once init
            // is done ends the scan through IScannerProcessorOwner_AfterFinish.
            if (_ScannerProcessor == null)
                return;

            // Static playback info is refreshed only for non-network devices, and any exception it
            // throws is swallowed, so a failed read does not end the tick.
            try
            {
                if (_ScannerProcessor.Provider.GetDeviceID().IsNetDevice == false)
                    GraphPlaybackInfo.UpdateStaticByTimer(null);
            }
            catch
            {
            }

            // A snapshot taken on the timer thread and captured by the UI closure; when it is
            // null, only the network label is blanked.
            GraphPlaybackInfo state = GraphPlaybackInfo.LastValue;

            Sync.UIRunAsync(() =>
            {
                if(_bIsWorking)
                {
                    if (state != null)
                    {
                        if (_bIsNetworkMode)
                        {
                            GraphStatus bgStatus = GraphStatus.g_CurrentStatus;
                            _NetStatus.SetText(bgStatus == null ? "" : GraphStatus.GetNetworkTextState(state.Signal.m_NetworkStatus, state.Signal.m_LevelOrBufferingPercent, state.Signal.m_Peers, bgStatus._Extra));
                        }
                        else
                        {
                            GraphStatus bgStatus = GraphStatus.g_CurrentStatus;

                            _SignalLevel.SetValue(state.Signal.m_LevelOrBufferingPercent, 0, true);
                            // A negative quality value is passed with the visible flag false.
                            _QualityLevel.SetValue(state.Signal.m_QualityOrMinus, 0, state.Signal.m_QualityOrMinus >= 0);
                            _UIState.SetValue(state.Signal);

                            if (_DebugStatus != null)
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
                    else
                    {
                        if (_NetStatus != null)
                            _NetStatus.SetText("");
                    }

                    // Times are formatted as hh:mm:ss from the Hours, Minutes and Seconds parts,
                    // so 1 h 5 min 7 s gives "01:05:07" and whole days are dropped. A zero
                    // remaining time blanks and hides the Left row.
                    TimeSpan lt, et;
                    _ScannerProcessor.GetLeftAndElapsedTime(out lt, out et);

                    _ElapsedTime.SetValueText(string.Format("{0:00}:{1:00}:{2:00}", et.Hours, et.Minutes, et.Seconds));
                    _LeftTime.SetValueText(lt == TimeSpan.Zero ? "" : string.Format("{0:00}:{1:00}:{2:00}", lt.Hours, lt.Minutes, lt.Seconds));
                    _LeftTime.SetVisible(lt != TimeSpan.Zero);

                    UpdateFormDataProc();
                }
            });

            // Periodic check  of count of tuners sources
            if (_bScannerInited == true && _ScannerProcessor != null)
                if (_ScannerProcessor.CurrentTransponderCount == 0)
                    lock (_csScan)
                        IScannerProcessorOwner_AfterFinish();
        }

        public void IScannerProcessorOwner_ShowSimpleDeviceListForm()
        {
        }

        public void IScannerProcessorOwner_UpdateTranspondersCount(int count)
        {
            // The bar's maximum is the transponder count; UpdateFormDataProc sets its value to the
            // current transponder index.
            _ProgressBar.SetMax(count);
        }

        public void IScannerProcessorOwner_UpdateAfterSkipTransponder()
        {
            UpdateFormDataProc();
        }

        /// <summary>
        /// Called by the processor, by StopScaning and by OnTimer's zero-transponder check, and it
        /// chooses its work by _Status. Before Report it switches to the report view once. In
        /// Report or Finished it navigates back instead, which is how Cancel during a scan leaves
        /// the page.
        /// </summary>
        public void IScannerProcessorOwner_AfterFinish()
        {
            if (_Status < EStatus.Report)
            {
                _Status = EStatus.Report;

                lock (_csScan)
                {
                    // Channels are finalised under the lock, and the timer is stopped so no
                    // further ticks update the hidden left panel.
                    _ScannerProcessor.UpdateChannelsAfterScanner();
                }

                if (_Timer != null)
                {
                    _Timer.Dispose();
                    _Timer = null;
                }

                // The view changes run on the UI thread. Forcing m_bDataChanged makes
                // UpdateFormDataProc append any channels found since the last tick.
                Sync.UIRunAsync(() =>
                {
                    _MainLayout.SetLeftVisible(false);
                    _ReportCaption.SetVisible(true);
                    _ReportCaption.SetText(_ScannerProcessor.ChannelsCount > 0 ? Loc.g.GetString("Scanner_ReportHeader") : Loc.g.GetString("Scanner_ReportHeader_NoChannels"));

                    Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_AddButtonsTo(this, _MainLayout.GetRightPanelGroup()); //Кнопки в другом блоке

                    OwnerAppWindow.IUIMainApi_SetMenuCaption(Loc.g.GetString("Scanner_Finished"));
                    _ScannerProcessor.m_bDataChanged = true;
                    UpdateFormDataProc();

                    // With channels found, OK becomes "OK" and applies them through DoSelfOK,
                    // while Custom is relabelled Back but stays hidden. With none, both are hidden
                    // and Cancel, relabelled Back, is the only way out.
                    if (_ScannerProcessor.ChannelsCount > 0)
                    {
                        Creator.ButtonsControl.SetButtonText(ELeftSideDialogButton.OK, Loc.g.GetString("Button_OK"));
                        Creator.ButtonsControl.SetButtonText(ELeftSideDialogButton.Custom, Loc.g.GetString("Button_Back"));
                        Creator.ButtonsControl.SetButtonVisible(ELeftSideDialogButton.Custom, false);
                        Creator.ButtonsControl.SetButtonVisible(ELeftSideDialogButton.OK, true);
                    }
                    else
                    {
                        Creator.ButtonsControl.SetButtonVisible(ELeftSideDialogButton.Custom, false);
                        Creator.ButtonsControl.SetButtonVisible(ELeftSideDialogButton.OK, false);
                        Creator.ButtonsControl.SetButtonText(ELeftSideDialogButton.Cancel, Loc.g.GetString("Button_Back"));
                    }

                });
                return;
            }

            // Автоматический выход из страницы не работает!

            OwnerAppWindow.IUIMainApi_Back(EBackType.NotExit, ELeftSideDialogButton.OK, false); //Imitate OK which hide this page
        }

        public void IScannerProcessorOwner_BeforeScanTransponder(TransponderInfo tr)
        {
            // Clears the state indicator before each transponder; it exists only outside network
            // mode, hence the null check.
            if(_UIState != null)
                _UIState.SetValue(null);
        }

        void UpdateFormDataProc()
        {
            // Does nothing unless the processor flagged a change, and clears that flag at the end.
            if (_ScannerProcessor.m_bDataChanged == false)
                return;

            TransponderInfo triForTune = _ScannerProcessor.CurrentTransponderInfo;
            if (triForTune != null)
            {
                // Network tuners show the transponder URL.
                if (TunerTypes.IsNet(_ScannerProcessor.Provider.GetTunerType()))
                {
                    _TransponderInfo.SetText(triForTune.m_Url);
                }
                else
                {
                    // Other tuners join frequency and symbol rate, each integer-divided by 1000,
                    // adding polarisation and an S2 mark for satellite only. For example, 11727000
                    // and 27500000, vertical and DVB-S2, give "11727 - Vertical - 27500 - S2".
                    StringBuilder sb = new StringBuilder();
               
                    sb.Append((triForTune.m_Frequency / 1000).ToString());
                    sb.Append(" - ");

                    if (_ScannerProcessor.Provider.GetTunerType() == ETunerType.Sat)
                    {
                        sb.Append(triForTune.m_IsVertPol ? "Vertical" : "Horizontal");
                        sb.Append(" - ");
                    }

                    sb.Append((triForTune.m_SymbolRate / 1000).ToString());

                    if (_ScannerProcessor.Provider.GetTunerType() == ETunerType.Sat)
                    {
                        if (Values.IsDvbS2(triForTune.m_DvbModulationPack.Modulation))
                        {
                            sb.Append(" - S2");
                        }
                    }

                    _TransponderInfo.SetText(sb.ToString());
                }
            }

            int index = _ScannerProcessor.CurrentTransponderIndex;
            _ProgressBar.SetValue(index);

            List<Node> added = new List<Node>();
            int total = _ScannerProcessor.ChannelsCount; //в глобальном списке
            // Only channels past m_LastChannelsCount are new. Log_Channel entries are skipped, and
            // each added channel records its index in the processor's list.
            for (int u = m_LastChannelsCount; u < total; u++)
            {
                BaseTypes.Channel ch = _ScannerProcessor.GetChannel(u);
                if(ch.ChannelType != EChannelType.Log_Channel)
                {
                    ch.m_IndexInSourceList = (ushort)u;
                    Node n = new Node(ch);
                    added.Add(n);
                }
            }

            // Each batch gets one group header, captioned from the first new channel's transponder
            // and inserted before it, unless the provider sets NoTransponderCaption. For example,
            // with 3 already shown and a total of 7 including one log channel, three channel nodes
            // plus the header are added.
            if (added.Count > 0) //Добавим группу транспондера перед каналами
            {
                if ((_ScannerProcessor.Provider.GetAvailableFunctions() & EProviderAvailableFunctions.NoTransponderCaption) == 0)
                {
                    NodesCollection nc = new NodesCollection();
                    Node groupNode = new Node(ChannelsInfoExt.GetTransponderCaption(added[0].Channel), nc);
                    added.Insert(0, groupNode);
                }
            }

            // True only on the batch where the count first becomes non-zero; it creates the key
            // handler and makes the list focusable.
            if (total > 0 && m_LastChannelsCount == 0)
            {
                _BaseListKeyImp = new BaseListKeyImp(OwnerAppWindow, this, true, false);
                _ChannelListModel.EnableFocusable(true);
            }

            if (added.Count > 0)
            {
                _ResultList.AddRange(added);
                _ChannelListModel.DirectNodesAccess.AddRange(added); //Список на который указывает модель должен совпадать с общимы
                _ChannelListModel.RefreshList(_ChannelListModel.GetItemCount()-1);

                // Selecting the last item in a later UI callback keeps the newest channel in view
                // after the refresh.
                Sync.UIRunAsync(() =>
                {
                    _ChannelListModel.SelectItem(_ChannelListModel.GetItemCount() - 1, false, EEnsureVisibleMode.MakeVisible);
                });
            }

            m_LastChannelsCount = total;

            _ScannerProcessor.m_bDataChanged = false;
        }

        public BaseListKeyImp GetBaseListKeyImp()
        {
            return _BaseListKeyImp;
        }

        public void OnClick(ListItemBaseModel item, EClickSource eClickSource)
        {
        }

        #region IBaseListKeyImpOwner Members

        /// <summary>
        /// The list-key handler queries the page through these members; without a list model, the
        /// item count, current index and page step fall back to 0, -1 and 1.
        /// </summary>
        public void IBaseListKeyImpOwner_SelectItem(int index, EEnsureVisibleMode evm)
        {
            if (_ChannelListModel != null)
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
                return _ChannelListModel.GetFocusIndex();

            return -1;
        }

        public int IBaseListKeyImpOwner_GetPageUpDownCount()
        {
            if (_ChannelListModel != null)
                return _ChannelListModel.GetPageUpDownCount();

            return 1;
        }

        #endregion
    }
}
