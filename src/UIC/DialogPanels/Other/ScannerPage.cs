/*
 * Runs a channel scan inside a dialog page, then shows a report of the channels found. The
 * constructor closes all graphs and builds ScannerParams from the init provider on a first start,
 * or from the device id saved in state on a restore; AfterCreateLeftPanel starts a 300 ms timer
 * and posts InitScanner. Each tick refreshes readouts and progress, and UpdateFormDataProc appends
 * new channels to the list. The OK, Cancel and custom buttons branch on EStatus, which moves from
 * Scanning to WaitReport or Report, then Finished; _csScan serializes calls into the scanner
 * processor. Two small waiting pages follow.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using System.Text;
using UIC.AppWindows;
using UIC.LeftSide;
using UIC.Helpers;
using UIC.UIElementModels;
using UIC.UIElementModels.Scanner;
using BaseTypes;
using BaseEngine;
using static CPC.PlatformDepended;
using CPC.Customization;
using ChList;
using UIC.DialogPanels;
using CPC.Scanner;
using CPC.Engines;
using UIC.UIElementModels.List;
using UIC.ChannelList;
using Providers;
using UIC.MultiChannel;
using UIC.MenuModels;
using Tools;
using ChannelListModel = UIC.ChannelList.ChannelListModel;

namespace UIC.DialogPanels.Other
{

    /// <summary>
    /// Встроенный в средний клиентский раздел сканер каналов
    /// </summary>
    public class ScannerPageModel : BaseDlgPanel, IChannelsScannerProcessorOwner, IChannelListModelOwner, BaseListKeyImp.IBaseListKeyImpOwner
    {
        /// <summary>
        /// The declared order matters: IsCancelBackButton and IScannerProcessorOwner_AfterFinish
        /// compare with &lt; EStatus.Report, so Scanning and WaitReport count as not yet reported.
        /// </summary>
        enum EStatus
        {
            Scanning,
            WaitReport,
            Report,
            Finished
        }

        public ScannerPageModel(BaseDlgPanel.ContextParams cp, DlgPanelInitParams imps)
            : base(cp)
        {

            // The waiting cursor set here is cleared in the UI callback posted by
            // AfterCreateLeftPanel once InitScanner has run.
            OwnerAppWindow.MouseManager.SetWaitingCursor(true);
            // Every open graph is closed before any scanner setup.
            MultiChannelManagerBase._mBase.DoCloseAllGraphs();
            
            
            //если вместо сплитов не заполнено - считаем что это первый старт.
            if (cp.State == null)
            {
                _bFirstStart = true;
                
                // A first start scans with the provider passed in the init params.
                _Params = new ScannerParams(imps.Provider);
            }
            else
            {
                _bFirstStart = false;
                uint id;
                // A restored page finds its provider through the device id that
                // OnSaveInstanceState stored as a string; when that string does not parse, the
                // error is only logged.
                if (uint.TryParse(cp.State.GetString("Scanner_DevID", ""), out id))
                {
                    BaseTypes.DeviceID DevID = new BaseTypes.DeviceID(id);
                    Provider p = ProvidersManager._m.FindProviderForDeviceID(DevID);
                    _Params = new ScannerParams(p);
                }
                else
                {
                    CPC.UILog.Log("ChannelSearchPanel Error! no provider!");
                }
            }

            // Network mode is fixed here from the provider's device id; it decides which readouts
            // CreateUI builds and which branch the timer and tuner-status handlers take.
            _bIsNetworkMode = _Params.m_Provider.GetDeviceID().IsNetDevice;

            // For a blind-search IPTV provider the transponder list is built up front from each
            // band's multicast and port ranges, with the same list passed for every band and
            // MAX_BLIND_STEPS passed along.
            if (_Params.m_Provider is BlindSearchIPTVProvider)
            {
                long cc = 0;
                List<TransponderInfo> trList = new List<TransponderInfo>();
                BlindSearchIPTVProvider iptv = (BlindSearchIPTVProvider)_Params.m_Provider; ;
                foreach(BlindSearchIPTVProvider.Band b in iptv.Bands)
                {
                    CPC.Scanner.BlindSearchFunctions.IPTV_UpdateStepsValue(trList, out cc, b.FromMulticast, b.ToMulticast, b.FromPort, b.ToPort, 
                        UIC.DialogPanels.TVSourcesDlgPanels.ProvidersDlg.BlindSearchProperties.MAX_BLIND_STEPS, iptv);
                }
                _Params.m_TransponderList = trList;
            }

            CreateUI();

            // _bIsWorking gates every UI callback this page posts; BeforeDestroy clears it.
            _bIsWorking = true;
        }

        void CreateUI()
        {
            // Left group: transponder text, then either signal level, quality and tuner-state
            // readouts in tuner mode or one network-status label in network mode, then progress
            // and elapsed and remaining time. Right group: a report caption hidden until the scan
            // finishes, and the channel list.
            _MainLayout = new ScannerLayoutModel(this);

            IGroup lg = _MainLayout.GetLeftPanelGroup();
            

            _TransponderInfo = new LabelModel(this, lg, "", true,false,false);

            if (!_bIsNetworkMode)
            {
                UIElementModelsViewCreator.Factory.CreateVerticalDivForButtonsView(lg);
                _SignalLevel = new ScanerSignalLevelModel(this, lg, "L");
                _QualityLevel = new ScanerSignalLevelModel(this, lg, "Q");

                _UIState = new ScanerStateModel(this, lg);
                UIElementModelsViewCreator.Factory.CreateVerticalDivForButtonsView(lg);
            }
            else
            {
                _NetStatus = new LabelModel(this, lg,"",false,false,false);
            }

            _ProgressBar = new ProgressBarModel(this, lg);
            UIElementModelsViewCreator.Factory.CreateVerticalDivForButtonsView(lg);
            _ElapsedTime = new ScanerRightLabelModel(this, lg, Loc.g.GetString("Scanner_Elapsed"));
            _LeftTime = new ScanerRightLabelModel(this, lg, Loc.g.GetString("Scanner_Left"));
            

            IGroup rg = _MainLayout.GetRightPanelGroup();
            _ReportCaption = new LabelModel(this, rg, "",false,false,false);
            _ReportCaption.SetVisible(false);

            ChannelListModel.ChannelListModelParams clmp = new ChannelListModel.ChannelListModelParams();
            clmp.OwnerAppWindow = OwnerAppWindow;
            clmp.Group = rg;
            clmp.Owner=this;
            // The list is read-only and one column; it starts unfocusable and is made focusable
            // when the first channel arrives.
            clmp.ReadOnly = true;
            clmp.ColumnMode=ChannelListModel.EColumnMode.AlwaysOne;
            clmp.NeedPackToGrid = true;

            _ChannelListModel = new ChannelListModel(clmp,Creator);

            // The page's buttons go to the left group here; IScannerProcessorOwner_AfterFinish
            // adds them to the right group when the left one is hidden.
            Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_AddButtonsTo(this, lg);
        }

        public override void AfterCreateLeftPanel()
        {
            _ChannelListModel.AfterCreate();

            UIC.ChannelList.ChannelListViewSetNodesParams p = new UIC.ChannelList.ChannelListViewSetNodesParams();
            p.Selected = 0;
            p.Focusable = true;
            p.bReadOnly = true;
            // The list is bound to _ResultList, which UpdateFormDataProc later extends alongside
            // the model's own nodes.
            _ChannelListModel.SetNodes(_ResultList,p, -1, null, false);
            _ChannelListModel.EnableFocusable(false);
            
            
            if (_Timer == null)
            {
                // First tick after 100 ms, then every 300 ms, on a thread-pool thread.
                _Timer = new Timer(new TimerCallback(OnTimer), this, 100, 300);
            }

            // Unsubscribed in BeforeDestroy; the handler only changes anything in network mode.
            StaticEngineEvents.TunerStatusChanged += OnTunerStatus;

            // InitScanner runs on a later UI pass and is skipped if the page was destroyed first.
            // _bScannerInited is set even when Start fails, and it lets OnTimer begin checking for
            // a finished scan.
            CPC.PlatformDepended.Sync.UIRunAsync(() =>
            {
                if (_bIsWorking)
                {
                    InitScanner();
                    _bScannerInited = true;
                    OwnerAppWindow.MouseManager.SetWaitingCursor(false);
                }
            }
            );
        }

        public override object GetViewObjectForListMode()
        {
            return _MainLayout._View.GetViewObjectForListMode();
        }

        public override bool IsCancelBackButton()
        {
            // True only in Scanning and WaitReport, before the report appears.
            return _Status < EStatus.Report;
        }

        public override string GetCaption()
        {
            return Loc.g.GetString("Scanner_Caption");
        }

        public override string GetOKButtonCaptionOrNull()
        {
            // During scanning OK stops the scan; IScannerProcessorOwner_AfterFinish relabels it
            // when the report has channels.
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
            // Only the device id is saved; the constructor's restore path rebuilds ScannerParams
            // from it.
            state.PutString("Scanner_DevID", _Params.m_Provider.GetDeviceID().All.ToString());
        }

        public override void BeforeDestroy()
        {
            // Cleared first so UI callbacks already posted by the timer, the tuner event or the
            // finish handler do nothing.
            _bIsWorking = false;

            StaticEngineEvents.TunerStatusChanged -= OnTunerStatus;
            if (_Timer != null)
            {
                _Timer.Dispose();
                _Timer = null;
            }

            // The processor is destroyed last, after the timer that polls it has been disposed.
            if (_ScannerProcessor != null) _ScannerProcessor.Destroy();
            
            base.BeforeDestroy();
        }



        public override BaseDlgPanel.EResult DoSelfOK(bool isHardwareKey)
        {
            // Scanning: OK stops the scan and moves to WaitReport, so the finish handler shows the
            // report and NoClose keeps the page. WaitReport or Report: the results are applied
            // under _csScan, the channel list switches to this provider, EPG or the TV list is
            // shown and menu history is cleared; the result is NoClose on the Main window class
            // and Normal otherwise. Finished returns Normal.
            switch (_Status)
            {
                case EStatus.Scanning:
                    _Status = EStatus.WaitReport;
                    StopScaning();

                    return BaseDlgPanel.EResult.NoClose;

                case EStatus.WaitReport:
                case EStatus.Report:

                    lock (_csScan)
                    {
                        _ScannerProcessor.ApplyScannerResult(null);
                    }
                    OwnerAppWindow.ChannelListState.SetChannelListByProvider(_Params.m_Provider.GetDeviceID());
                    MenuPanelFunctions.ShowEpgOrTvChannelList(OwnerAppWindow);

                    OwnerAppWindow.MenuHistory.Clear();
                    return OwnerAppWindow.WindowClassID == AppWindows.MultiAppWindow.EWCID.Main ? BaseDlgPanel.EResult.NoClose : BaseDlgPanel.EResult.Normal;
            }
            return BaseDlgPanel.EResult.Normal;

            
        }

        /// <summary>
        /// Hides OK, raises the processor's stop flag and calls IScannerProcessorOwner_AfterFinish
        /// at once, without waiting for the timer; below Report that handler shows the report,
        /// otherwise it calls IUIMainApi_Back.
        /// </summary>
        private void StopScaning()
        {
            Creator.ButtonsControl.SetButtonVisible(UIC.AppWindows.ELeftSideDialogButton.OK, false);
            lock (_csScan)
            {
                if (_ScannerProcessor != null) _ScannerProcessor.SetStopFlag(true);
                IScannerProcessorOwner_AfterFinish();
            }
        }

        public override bool OnCancel()
        {
            // Cancel while scanning: _Status becomes Finished before StopScaning, so
            // IScannerProcessorOwner_AfterFinish takes its back branch and no report is shown. In
            // WaitReport or Report the page goes back without calling ApplyScannerResult; only
            // Finished falls through to the base handling.
            switch(_Status)
            {
                case  EStatus.Scanning:
                    _Status = EStatus.Finished;
                    StopScaning();
                    break;

                case EStatus.WaitReport:
                case EStatus.Report:
                    _Status = EStatus.Finished;
                    OwnerAppWindow.IUIMainApi_Back(EBackType.NotExit, ELeftSideDialogButton.OK, false);
                    return false;

                case EStatus.Finished:
                    return base.OnCancel();
                    
            }
            return true;
        }

        public override bool DoCustomButton()
        {
            // Same as Cancel while scanning; in WaitReport or Report, unlike Cancel,
            // ApplyScannerResult is called under _csScan before going back.
            switch (_Status)
            {
                case EStatus.Scanning:
                    _Status = EStatus.Finished;
                    StopScaning();
                    break;
                case EStatus.WaitReport:
                case EStatus.Report:
                    _Status = EStatus.Finished;
                    lock (_csScan)
                    {
                        _ScannerProcessor.ApplyScannerResult(null);
                    }
                    
                    OwnerAppWindow.IUIMainApi_Back(EBackType.NotExit, ELeftSideDialogButton.OK, false);
                    break;
                case EStatus.Finished:
                    return base.DoCustomButton(); 
            }
            return true;
        }

        private void OnTunerStatus(GraphID grID, ENetworkConnectionStatus s, int bufferLevel, int peers)
        {
            // The event may come from another thread, so the update is posted to the UI thread;
            // only network mode shows it, with extra text from the current graph status, or empty
            // text when there is none.
            Sync.UIRunAsync(() =>
            {
                if (_bIsWorking)
                {
                    if (_bIsNetworkMode)
                    {
                        var gs = GraphStatus.g_CurrentStatus;
                        _NetStatus.SetText( gs!= null ? GraphStatus.GetNetworkTextState(s, bufferLevel, peers, gs._Extra) : "");
                    }
                    else
                    {
                    }
                }
            });
        }

        /// <summary>
        /// Clears the current channel first so the tuner is free. A processor is created on the first
        /// start, and also on a restored page that has none yet.
        /// </summary>
        bool InitScanner()
        {


            // The engine is prepared for DVB use before the processor is created or started.
            Main.SetCurrentChannel(SetChannelParams.ParamsForStopAll());
            Main.BeforeUseDVBOnCurrentEngine();
            lock (_csScan)
            {
                
                if (_bFirstStart || _ScannerProcessor == null)
                {
                    _ScannerProcessor = new ChannelsScannerProcessor();
                    _ScannerProcessor.OnNewScan(_Params, this);
                }

                // Start is called under _csScan; on failure InitScanner returns false and the
                // processor is kept.
                if (!_ScannerProcessor.Start())
                {
                    return false;
                }
            }
            return true;
            
        }
  
        #region ChannelsScanner Events

        internal void OnTimer(object v)
        {
            // Ticks that come before InitScanner has created a processor do nothing.
            if (_ScannerProcessor == null) return;
            try
            {
                // GraphPlaybackInfo.UpdateStaticByTimer is called only for non-network devices;
                // any exception is swallowed so the UI update below still runs.
                if (!_ScannerProcessor.Provider.GetDeviceID().IsNetDevice)
                {
                    GraphPlaybackInfo.UpdateStaticByTimer();//!!!! пересекается с обычной инфой сигнала, которая бежит в DlgPanel
                }
            }
            catch { }

            // The last signal snapshot is captured on the timer thread and handed to the UI
            // callback.
            var state = GraphPlaybackInfo.LastValue;
            Sync.UIRunAsync(() =>
            {
                if (_bIsWorking)
                {
                    if (state != null)
                    {
                        if (_bIsNetworkMode)
                        {
                            var s = GraphStatus.g_CurrentStatus;
                            _NetStatus.SetText(s == null ? "" : GraphStatus.GetNetworkTextState(state.Signal.m_NetworkStatus, state.Signal.m_LevelOrBufferingPercent, state.Signal.m_Peers, s._Extra));
                        }
                        else
                        {
                            var s = GraphStatus.g_CurrentStatus;
                            _SignalLevel.SetValue(state.Signal.m_LevelOrBufferingPercent, 0, true);
                            // The quality readout gets true as its third argument only when
                            // m_QualityOrMinus is zero or more; the level readout always gets
                            // true.
                            _QualityLevel.SetValue(state.Signal.m_QualityOrMinus, 0, state.Signal.m_QualityOrMinus >= 0);
                            _UIState.SetValue(state.Signal);
                            if (_DebugStatus != null)
                            {
                                if (state.Signal.m_bSignalLockedOrMinus > 0)
                                {
                                    if (state.Signal.m_TrafficCounter > 0) _DebugStatus.SetText(state.Signal.m_TrafficCounter.ToString());
                                    else _DebugStatus.SetText("Locked");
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
                        if (_NetStatus != null) _NetStatus.SetText("");
                    }

                    TimeSpan left, elapsed;
                    _ScannerProcessor.GetLeftAndElapsedTime(out left, out elapsed);
                    // Times are built from the TimeSpan's hour, minute and second components, so 1
                    // h 2 min 5 s gives 01:02:05; a zero remaining time empties and hides the
                    // remaining-time label.
                    _ElapsedTime.SetValueText(string.Format("{0:00}:{1:00}:{2:00}", elapsed.Hours, elapsed.Minutes, elapsed.Seconds));
                    _LeftTime.SetValueText(left == TimeSpan.Zero ? "" : string.Format("{0:00}:{1:00}:{2:00}", left.Hours, left.Minutes, left.Seconds));
                    _LeftTime.SetVisible(left != TimeSpan.Zero);

                    UpdateFormDataProc();
                }
            });

            // After init, a processor whose CurrentTransponderCount is zero is treated as
            // finished. The nested lock on _csScan inside IScannerProcessorOwner_AfterFinish does
            // not block, since C# Monitor locks are re-entrant on the same thread.
            if (_bScannerInited)
            {
                if (_ScannerProcessor != null)
                {
                    if (_ScannerProcessor.CurrentTransponderCount == 0)
                    {
                        lock (_csScan)
                        {
                            IScannerProcessorOwner_AfterFinish();
                        }
                    }
                }
            }
        }

        public void IScannerProcessorOwner_ShowSimpleDeviceListForm()
        {
        }

        public void IScannerProcessorOwner_UpdateTranspondersCount(int count)
        {
            // The bar's maximum is the transponder count; UpdateFormDataProc sets its value to
            // CurrentTransponderIndex.
            _ProgressBar.SetMax(count);
        }

        public void IScannerProcessorOwner_UpdateAfterSkipTransponder()
        {
            UpdateFormDataProc();
        }

        public void IScannerProcessorOwner_AfterFinish()
        {
            // Reports once: the first call made below Report with a processor switches to Report;
            // any later call, or one with no processor, calls IUIMainApi_Back instead. The timer
            // is disposed so polling stops.
            if (_Status < EStatus.Report && _ScannerProcessor != null)
            {
                _Status = EStatus.Report;
                lock (_csScan)
                {
                    _ScannerProcessor.UpdateChannelsAfterScanner();
                }
                if (_Timer != null)
                {
                    _Timer.Dispose();
                    _Timer = null;
                }

                Sync.UIRunAsync(
                    () =>
                    {
                        _MainLayout.SetLeftVisible(false);
                        _ReportCaption.SetVisible(true);
                        // The report UI is built on the UI thread: left panel hidden, caption
                        // chosen by whether any channels were found, buttons added to the right
                        // group.
                        _ReportCaption.SetText( _ScannerProcessor.ChannelsCount > 0 ? Loc.g.GetString("Scanner_ReportHeader") : Loc.g.GetString("Scanner_ReportHeader_NoChannels"));
                        Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_AddButtonsTo(this, _MainLayout.GetRightPanelGroup());

                        OwnerAppWindow.IUIMainApi_SetMenuCaption(Loc.g.GetString("Scanner_Finished"), Layouts.ToolBarLayoutCaptionModelController.ECaptionSource.ChannelList);
                        // The flag is forced so UpdateFormDataProc adds any channels found since
                        // the last tick.
                        _ScannerProcessor.m_bDataChanged = true;
                        UpdateFormDataProc();

                        // With channels, OK becomes the apply button and the custom button stays
                        // hidden; with none, OK and custom are hidden and Cancel becomes Back.
                        if (_ScannerProcessor.ChannelsCount > 0)
                        {
                            Creator.ButtonsControl.SetButtonText( ELeftSideDialogButton.OK, Loc.g.GetString("Button_OK"));
                            Creator.ButtonsControl.SetButtonText(ELeftSideDialogButton.Custom, Loc.g.GetString("Button_Back"));
                            Creator.ButtonsControl.SetButtonVisible( ELeftSideDialogButton.Custom,false);
                            Creator.ButtonsControl.SetButtonVisible( ELeftSideDialogButton.OK, true);
                            
                        }
                        else
                        {
                            Creator.ButtonsControl.SetButtonVisible(ELeftSideDialogButton.Custom, false);
                            Creator.ButtonsControl.SetButtonVisible(ELeftSideDialogButton.OK, false);
                            Creator.ButtonsControl.SetButtonText(ELeftSideDialogButton.Cancel, Loc.g.GetString("Button_Back"));
                        }

                    }
                );
                
            }
            else
            {
                OwnerAppWindow.IUIMainApi_Back(EBackType.NotExit, ELeftSideDialogButton.OK, false);
            }
            
        }

        public void IScannerProcessorOwner_BeforeScanTransponder(TransponderInfo tr)
        {
            // The tuner-state readout exists only in tuner mode, hence the null check; it is
            // cleared before each transponder.
            if (_UIState != null) _UIState.SetValue(null);
        }
        #endregion



        void UpdateFormDataProc()
        {
            // Does nothing unless the processor flagged new data; the flag is cleared at the end.
            if (!_ScannerProcessor.m_bDataChanged) return;
            TransponderInfo tr = _ScannerProcessor.CurrentTransponderInfo;
            if (tr != null)
            {
                // Network tuner types show the transponder URL. Others show frequency / 1000,
                // polarization for DVB-S, symbol rate / 1000 and an S2 marker for DVB-S2
                // modulation, with integer division: frequency 11766000, vertical, symbol rate
                // 27500000 gives "11766 - Vertical - 27500".
                if (BaseTypes.TunerTypes.IsNet(_ScannerProcessor.Provider.GetTunerType()))
                {
                    //не IPTV а может только IP!
                    _TransponderInfo.SetText(tr.m_Url);
                }
                else
                {
                    
                    StringBuilder sb = new StringBuilder();
                    sb.Append((tr.m_Frequency/1000).ToString());
                    sb.Append(" - ");
                    if (_ScannerProcessor.Provider.GetTunerType() == BaseTypes.ETunerTypes.DVB_S)
                    {
                        sb.Append(tr.m_IsVertPol ? "Vertical" : "Horizontal");
                        sb.Append(" - ");
                    }
                    sb.Append((tr.m_SymbolRate/1000).ToString());
                    if (_ScannerProcessor.Provider.GetTunerType() == BaseTypes.ETunerTypes.DVB_S)
                    {
                        if (Values.IsDvbS2(tr.m_DvbModulationPack.Modulation))
                        {
                            sb.Append(" - S2");
                        }
                    }
                    _TransponderInfo.SetText(sb.ToString());
                }
            }

            int index = _ScannerProcessor.CurrentTransponderIndex;
            _ProgressBar.SetValue(index);

            var chs = new List<Node>();
            
            int count = _ScannerProcessor.ChannelsCount;
            // Only channels added since the previous call are read, from m_LastChannelsCount up to
            // count - 1; channels of type Other are skipped, and each kept one records its
            // processor index in m_IndexInSourceList.
            for (int i = m_LastChannelsCount; i < count; ++i)
            {
                Channel ch=
                _ScannerProcessor.GetChannel(i);
                if (ch.ChannelType != BaseTypes.EChannelType.Other)
                {
                    ch.m_IndexInSourceList = (UInt16)i;
                    Node n = 
                        new Node(ch);

                    
                    chs.Add(n);
                }
            }

            if (chs.Count > 0)
            {
                // When the provider lacks the EpgWithChannels flag, a header node named after the
                // first new channel's transponder is put before the batch, so three new channels
                // give four nodes.
                if ((_ScannerProcessor.Provider.GetAvailableFunctions() & Providers.AvailableFunctions.EFlags.EpgWithChannels) == 0)
                {
                    string name = ChannelsInfoExt.GetTransponderCaption(chs[0].Channel);

                    Node n = new Node(name, new NodesCollection());
                    chs.Insert(0, n);
                }
            }

            // The first time the processor reports any channel, the key handler is created and the
            // list becomes focusable; count includes skipped Other channels, so this can happen
            // with no visible node.
            if (count > 0 && m_LastChannelsCount == 0)
            {
                _BaseListKeyImp = new BaseListKeyImp(OwnerAppWindow, this, true,false);
                _ChannelListModel.EnableFocusable(true);
            }

            if (chs.Count > 0)
            {
                // New nodes go both into _ResultList and into the model's node list, then the list
                // refreshes and the last item is selected on a later UI pass.
                _ResultList.AddRange(chs);
                _ChannelListModel.DirectNodesAccess.AddRange(chs);
                _ChannelListModel.RefreshList(_ChannelListModel.GetItemCount() - 1);
                Sync.UIRunAsync(() =>
                {
                    _ChannelListModel.SelectItem(_ChannelListModel.GetItemCount() - 1, false, EEnsureVisibleMode.MakeVisible);
                }
                    );
            }

            // m_LastChannelsCount advances past every channel read, including skipped ones.
            m_LastChannelsCount = count;
            _ScannerProcessor.m_bDataChanged = false;
        }
        int m_LastChannelsCount = 0;
        
        #region IChannelListModelOwner Members

        public BaseListKeyImp GetBaseListKeyImp()
        {
            return _BaseListKeyImp;
        }

        
        #endregion


        bool _bFirstStart = true;

        EStatus _Status = EStatus.Scanning;
        /// <summary>
        /// A boxed int serves as this page's lock object; it guards calls into _ScannerProcessor
        /// from the timer and UI threads.
        /// </summary>
        Object _csScan = 1;
        ChannelsScannerProcessor _ScannerProcessor = null;
        ScannerParams _Params = null;
        Timer _Timer = null;

        ScannerLayoutModel _MainLayout;

        LabelModel _TransponderInfo;
        LabelModel _DebugStatus = null;

        ScanerSignalLevelModel _SignalLevel;
        ScanerSignalLevelModel _QualityLevel;
        LabelModel _NetStatus;

        ScanerStateModel _UIState;
        ProgressBarModel _ProgressBar;
        ScanerRightLabelModel _LeftTime;
        ScanerRightLabelModel _ElapsedTime;

        LabelModel _ReportCaption;
        ChannelListModel _ChannelListModel;
        List<Node> _ResultList = new List<Node>();
        BaseListKeyImp _BaseListKeyImp;
        /// <summary>
        /// Set once InitScanner has run; until then OnTimer skips its finish check.
        /// </summary>
        bool _bScannerInited = false;

        bool _bIsNetworkMode;

        #region IBaseListKeyImpOwner Members

        public void OnClick(ListItemBaseModel item, EClickSource eClickSource)
        {
            
        }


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

            if (OwnerAppWindow.BackButton != null) OwnerAppWindow.BackButton.FocusToBackButton();

        }



        /// <summary>
        /// Without a list model these report zero items, focus index -1 and a page step of 1.
        /// </summary>
        public int IBaseListKeyImpOwner_GetItemCount()
        {
            return _ChannelListModel != null ? _ChannelListModel.GetItemCount() : 0;
        }

        public int IBaseListKeyImpOwner_GetCurrentItemIndex()
        {
            return _ChannelListModel == null ? -1 : _ChannelListModel.GetFocusIndex();
        }

        public int IBaseListKeyImpOwner_GetPageUpDownCount()
        {
            return _ChannelListModel == null ? 1 : _ChannelListModel.GetPageUpDownCount();
        }

        #endregion

        /// <summary>
        /// False until the constructor finishes and again after BeforeDestroy; each posted UI
        /// callback checks it.
        /// </summary>
        bool _bIsWorking;
    }

    /// <summary>
    /// Страница ожидания загрузки списка каналов.
    /// </summary>
    internal class WaitingOfChannelListUpdateDlgPanel : BaseDlgPanel
    {
        public WaitingOfChannelListUpdateDlgPanel(ContextParams cp) :
            base(cp)
        {
        }

        public override EResult DoSelfOK(bool isHardwareKey)
        {
            // With the NoExitFromWaitingOfChannelListUpdatePage customization flag set, OK never
            // closes the page, the menu button is consumed without calling base, the Cancel
            // caption is null and no buttons are shown.
            if (CPC.Customization.Manager.Current.GetDefault_BoolValue(BaseCustom.EBool.NoExitFromWaitingOfChannelListUpdatePage)) return EResult.NoClose;
            return base.DoSelfOK(isHardwareKey);
        }

        public override bool OnMenuButton(MenuEventParams menuEventParams, ref MenuListResult result)
        {
            if (CPC.Customization.Manager.Current.GetDefault_BoolValue(BaseCustom.EBool.NoExitFromWaitingOfChannelListUpdatePage)) return true;
            return base.OnMenuButton(menuEventParams, ref result);
        }

        public override string GetOKButtonCaptionOrNull()
        {
            return NO_OK_BUTTON;
        }

        public override string GetCancelCaption()
        {
            return CPC.Customization.Manager.Current.GetDefault_BoolValue(BaseCustom.EBool.NoExitFromWaitingOfChannelListUpdatePage) ? null : Loc.g.GetString("Button_Skip");
        }

        public override bool IsNeedButtons()
        {
            return !CPC.Customization.Manager.Current.GetDefault_BoolValue(BaseCustom.EBool.NoExitFromWaitingOfChannelListUpdatePage);
        }


        public override string GetCaption()
        {
            return Loc.g.GetString("This process can take time");
        }
    }

    /// <summary>
    /// Страница ожидания записи данных, и их перечитывания.
    /// </summary>
    internal class WaitingSavingDataPage : BaseDlgPanel
    {
        public WaitingSavingDataPage(ContextParams cp) :
            base(cp)
        {

            // With Cancel hidden and no OK button, the page offers no button to leave it.
            Creator.ButtonsControl.SetButtonVisible(UIC.AppWindows.ELeftSideDialogButton.Cancel, false);
        }

        public override string GetOKButtonCaptionOrNull() { return NO_OK_BUTTON; }

        
        public override string GetCaption()
        {
            return Loc.g.GetString("This process can take time");
        }
    }
}
