/*
 * Runs a channel scan for one provider, shows live signal and progress, and then shows a report of
 * the channels it found. The constructor takes the provider either from the init params or from
 * the device ID in saved state, and builds the UI. AfterCreateLeftPanel starts a 300 ms timer and
 * posts the scanner start to the UI thread. Each timer tick reads tuner statistics off the UI
 * thread, then posts UI updates and pulls newly found channels into the list through
 * UpdateFormDataProc. _Status advances as OK, Cancel, the custom button or the processor's finish
 * callback fire, and work on the processor is done under the _csScan lock.
 */
using BaseEngine;
using BaseTypes;
using ChList;
using CPC;
using CPC.Engines;
using CPC.Loc;
using CPC.Math;
using CPC.PlatformDepended;
using CPC.Scanner;
using Providers;
using ProvidersEngine;
using SimpleInterfaces.BlindSearch;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using Tools;
using UIC.AppWindows;
using UIC.ChannelList;
using UIC.DialogPanels.TVSourcesDlgPanels.ProvidersDlg;
using UIC.Helpers;
using UIC.Layouts;
using UIC.LeftPanel.LeftDialog;
using UIC.MenuModels;
using UIC.MultiChannel;
using UIC.UIElementModels;
using UIC.UIElementModels.CheckBox;
using UIC.UIElementModels.List;
using UIC.UIElementModels.Scanner;
using UIC.UIElementModels.UIElementModelsViewCreator;
using static CPC.Loc.g;
using static UIC.AppWindows.LeftMenuPageOwnerApi;

namespace UIC.DialogPanels.Scanner
{
	public class ScannerPageModel : BaseDlgPanel, IChannelsScannerProcessorOwner, IChannelListModelOwner, BaseListKeyImp.IBaseListKeyImpOwner
	{
		/// <summary>
		/// Holds every node shown in the list, including transponder header nodes. It is handed to
		/// SetNodes once, and later batches are appended to it and to the list's DirectNodesAccess
		/// together.
		/// </summary>
		private readonly List<Node> _ResultList = new List<Node>();
		/// <summary>
		/// Number of processor channels already turned into nodes, so each pass reads only the new
		/// indexes; for example, going from 5 to 8 channels reads indexes 5, 6 and 7.
		/// </summary>
		private int m_LastChannelsCount;
		private EStatus _Status = EStatus.Scanning;
		/// <summary>
		/// When false, the page was restored from saved state, but InitScanner still creates a
		/// processor if none exists yet.
		/// </summary>
		private bool _bFirstStart = true;

		private bool _bIsNetworkMode;
		private Timer _Timer;
		private ChannelsScannerProcessor _ScannerProcessor;
		private ChannelsScannerParams _Params;
		private ScannerLayoutModel _MainLayout;
		private LabelModel _TransponderInfo;
		private ScanerSignalLevelModel _SignalLevel;
		private ScanerSignalLevelModel _QualityLevel;
		private LabelModel _NetStatus;
		private LabelModel _DebugStatus;
		private ScanerStateModel _UIState;
		private ProgressBarModel _ProgressBar;
		private ScanerRightLabelModel _LeftTime;
		private ScanerRightLabelModel _ElapsedTime;
		private LabelModel _ReportCaption;
		private ChannelListModel _ChannelListModel;
		/// <summary>
		/// Cleared in BeforeDestroy; every posted UI delegate checks it, so callbacks queued before
		/// destruction do nothing.
		/// </summary>
		private bool _bIsWorking;
		private BaseListKeyImp _BaseListKeyImp;
        /// <summary>
        /// Set only after the posted InitScanner call ran; until then the timer skips its
        /// zero-transponder finish check.
        /// </summary>
        private bool _bScannerInited;
		/// <summary>
		/// A boxed integer used only as the lock object for processor start, stop, finish and
		/// apply.
		/// </summary>
		private readonly object _csScan = 1;

		/// <summary>
		/// The order matters: the checks "&lt; EStatus.Report" treat Scanning and WaitReport as
		/// still in progress.
		/// </summary>
		private enum EStatus
		{
			Scanning,
			WaitReport,
			Report,
			Finished,
		}

		public ScannerPageModel(ContextParams cp, DlgPanelInitParams imps) :
			base(cp)
		{
			OwnerAppWindow.MouseManager.SetWaitingCursor(true);
			MultiChannelManagerBase._mBase.DoCloseAllGraphs();
			// With no saved state the provider comes from the init params; otherwise it is looked
			// up from the "Scanner_DevID" string written by OnSaveInstanceState.
			if (cp.State == null)
			{
				_bFirstStart = true;
				_Params = new ChannelsScannerParams(imps.Provider);
			}
			else
			{
				_bFirstStart = false;
				if (uint.TryParse(cp.State.GetString("Scanner_DevID", ""), out var val))
				{
					DeviceID id = new DeviceID(val);
					Provider provider = ProvidersManager._m.FindProviderForDeviceID(id);
					_Params = new ChannelsScannerParams(provider);
				}
				else
					UILog.Log("ChannelSearchPanel Error! no provider!");
			}

			// Network mode decides which status widgets CreateUI builds.
			_bIsNetworkMode = _Params.m_Provider.GetDeviceID().IsNetDevice;

			// For a blind IPTV provider, the transponder list is built from each band's multicast
			// and port ranges, limited by MAX_BLIND_STEPS.
			if (_Params.m_Provider is BlindSearchIPTVProvider biptv)
			{
				long res = 0;
				var trList = new List<TransponderInfo>();
				foreach (var b in biptv.Bands)
					BlindSearchFunctions.IPTV_UpdateStepsValue(trList, out res, b.FromMulticast, b.ToMulticast, b.FromPort, b.ToPort,
						ProvidersDlg.BlindSearchProperties.MAX_BLIND_STEPS, biptv);
				_Params.m_TransponderList = trList;
			}

			CreateUI();
			_bIsWorking = true;
		}

		/// <summary>
		/// In non-network mode only the signal, quality and state widgets are created, and in
		/// network mode only _NetStatus, so the others stay null and code using them checks
		/// _bIsNetworkMode or null.
		/// </summary>
		private void CreateUI()
		{
			_MainLayout = new ScannerLayoutModel(this);
			var leftPanel = _MainLayout.GetLeftPanelGroup();
			_TransponderInfo = new LabelModel(this, leftPanel, "", /*isMultiLine:*/ true, false, false);
			if (!_bIsNetworkMode)
			{
				UiElementModelsViewCreator.Factory.CreateVerticalDivForButtonsView(leftPanel);
				_SignalLevel = new ScanerSignalLevelModel(this, leftPanel, "L");
				_QualityLevel = new ScanerSignalLevelModel(this, leftPanel, "Q");
				_UIState = new ScanerStateModel(this, leftPanel);
				UiElementModelsViewCreator.Factory.CreateVerticalDivForButtonsView(leftPanel);
			}
			else
				_NetStatus = new LabelModel(this, leftPanel, "", false, false, false);
			_ProgressBar = new ProgressBarModel(this, leftPanel);
			UiElementModelsViewCreator.Factory.CreateVerticalDivForButtonsView(leftPanel);
			_ElapsedTime = new ScanerRightLabelModel(this, leftPanel, Loc.g.GetString("Scanner_Elapsed"));
			_LeftTime = new ScanerRightLabelModel(this, leftPanel, Loc.g.GetString("Scanner_Left"));

			var rightPanel = _MainLayout.GetRightPanelGroup();
			_ReportCaption = new LabelModel(this, rightPanel, "", /*isMultiLine*/ false, false, false);
			_ReportCaption.SetVisible(false);

			var ccmp = new ChannelListModel.ChannelListModelParams();
			ccmp.OwnerAppWindow = OwnerAppWindow;
			ccmp.Group = rightPanel;
			ccmp.Owner = this;
			ccmp.ReadOnly = true;
			ccmp.ColumnMode = ChannelListModel.EColumnMode.AlwaysOne;
			ccmp.NeedPackToGrid = true;
			_ChannelListModel = new ChannelListModel(ccmp, Creator);

			Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_AddButtonsTo(this, leftPanel);
		}

		/// <summary>
		/// The list starts from the empty _ResultList and is not focusable until the first channel
		/// arrives. The timer first fires after 100 ms, then every 300 ms.
		/// </summary>
		public override void AfterCreateLeftPanel()
		{
			_ChannelListModel.AfterCreate();

			var lvp = new ChannelListViewSetNodesParams();
			lvp.Selected = 0;
			lvp.Focusable = true;
			lvp.bReadOnly = true;
			_ChannelListModel.SetNodes(_ResultList, lvp, -1, null, false);

			_ChannelListModel.EnableFocusable(false);

			if (_Timer == null)
				_Timer = new Timer(new TimerCallback(OnTimer), this, 100, 300);

			StaticEngineEvents.TunerStatusChanged += OnTunerStatus;

			// Posted so the scanner starts after layout, and skipped if the page was already
			// destroyed.
			Sync.UIRunAsync(delegate
			{
				if (_bIsWorking)
				{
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

		/// <summary>
		/// Back counts as cancel while scanning or waiting for the report.
		/// </summary>
		public override bool IsCancelBackButton()
		{
			return _Status < EStatus.Report;
		}

		public override string GetCaption()
		{
			return Loc.g.GetString("Scanner_Caption");
		}

		public override string GetOKButtonCaptionOrNull()
		{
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
			state.PutString("Scanner_DevID", _Params.m_Provider.GetDeviceID().All.ToString());
		}

		/// <summary>
		/// _bIsWorking is cleared first, so pending UI delegates become no-ops before the timer and
		/// processor are torn down.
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
				_ScannerProcessor.Destroy();
			base.BeforeDestroy();
		}

		/// <summary>
		/// While scanning, OK means Stop: the status becomes WaitReport, the stop leads into the
		/// report, and the page stays open. In WaitReport or Report, OK applies the results,
		/// switches the channel list to this provider and clears the menu history; on the home
		/// window the page is not closed.
		/// </summary>
		public override EResult DoSelfOK(bool isHardwareKey)
		{
			switch (_Status)
			{
				case EStatus.Scanning:
					_Status = EStatus.WaitReport;
					StopScaning();
					return EResult.NoClose;
				case EStatus.WaitReport:
				case EStatus.Report:
					lock( _csScan )
					_ScannerProcessor.ApplyScannerResult(null);
					OwnerAppWindow.ChannelListState.SetChannelListByProvider(_Params.m_Provider.GetDeviceID());
					MenuPanelFunctions.ShowEpgOrTvChannelList(OwnerAppWindow);
					OwnerAppWindow.MenuHistory.Clear();
					return OwnerAppWindow.WindowClassID == EWindowClassID.WM_UIHome ? EResult.NoClose : EResult.Normal;
			}

			return EResult.Normal;
		}

		/// <summary>
		/// AfterFinish takes _csScan again inside this lock; that works because Monitor locks are
		/// reentrant on the same thread.
		/// </summary>
		private void StopScaning()
		{
			Creator.ButtonsControl.SetButtonVisible( ELeftSideDialogButton.OK, false );
			lock( _csScan )
			{
				if( _ScannerProcessor != null )
					_ScannerProcessor.SetStopFlag(true);
				IScannerProcessorOwner_AfterFinish();
			}
		}

		/// <summary>
		/// Cancel during a scan sets Finished before stopping, so AfterFinish sees a status past
		/// Report and navigates back instead of showing the report, and no results are applied.
		/// After the scan, Cancel also goes back without applying.
		/// </summary>
		public override bool OnCancel()
		{
			switch (_Status)
			{
				case EStatus.Scanning:
					_Status = EStatus.Finished;
					StopScaning();
					return true;
				case EStatus.WaitReport:
				case EStatus.Report:
					_Status = EStatus.Finished;
					OwnerAppWindow.IUIMainApi_Back(EBackType.NotExit, ELeftSideDialogButton.OK, false);
					return false;
			}

			return base.OnCancel();
		}

		/// <summary>
		/// Unlike OnCancel, after the scan this button applies the results before going back.
		/// </summary>
		public override bool DoCustomButton()
		{
			switch (_Status)
			{
				case EStatus.Scanning:
					_Status = EStatus.Finished;
					StopScaning();
					return true;
				case EStatus.WaitReport:
				case EStatus.Report:
					_Status = EStatus.Finished;
					lock( _csScan )
						_ScannerProcessor.ApplyScannerResult(null);
					OwnerAppWindow.IUIMainApi_Back(EBackType.NotExit, ELeftSideDialogButton.OK, false);
					return true;
			}

			return base.DoCustomButton();
		}

		private void OnTunerStatus( GraphID grID, ENetworkConnectionStatus s, int bufferLevel, int peers )
		{
			Sync.UIRunAsync(delegate
			{
				if (_bIsWorking) // Workaround for race conditions with StopScaning()
				{
					if( _bIsNetworkMode )
					{
						var gs = GraphStatus.g_CurrentStatus;
						_NetStatus.SetText(gs == null ? "" : GraphStatus.GetNetworkTextState(s, bufferLevel, peers, gs._Extra));
					}
				}
			});
		}

		/// <summary>
		/// Stops all playback and prepares DVB before the processor starts; returns false if Start
		/// fails.
		/// </summary>
		private bool InitScanner()
		{
			Main.SetCurrentChannel(SetChannelParams.ParamsForStopAll());
			Main.BeforeUseDVBOnCurrentEngine();
			lock (_csScan)
			{
				if (_bFirstStart || _ScannerProcessor == null)
				{
					_ScannerProcessor = new ChannelsScannerProcessor();
					_ScannerProcessor.OnNewScan(_Params, this);
				}
				if (!_ScannerProcessor.Start())
					return false;
			}
			return true;
		}

		/// <summary>
		/// Runs on a timer thread. Statistics are read here, and all widget changes are posted to
		/// the UI thread. A failing statistics update is swallowed, so the rest of the tick still
		/// runs.
		/// </summary>
		internal void OnTimer(object v)
		{
			if (_ScannerProcessor == null)
				return;
			try
			{
				if (_ScannerProcessor.Provider.GetDeviceID().IsNetDevice == false)
					GraphPlaybackInfo.UpdateStaticByTimer(null);
			}
			catch
			{ }

			// The value is captured here, so the posted delegate uses this tick's snapshot.
			var state = GraphPlaybackInfo.LastValue;

			Sync.UIRunAsync(delegate
			{
				if (_bIsWorking)
				{
					if (state != null)
					{
						if (_bIsNetworkMode)
						{
							var gs = GraphStatus.g_CurrentStatus;
							_NetStatus.SetText(gs == null ? "" : GraphStatus.GetNetworkTextState(state.Signal.m_NetworkStatus, state.Signal.m_LevelOrBufferingPercent, state.Signal.m_Peers, gs._Extra));
						}
						else
						{
							var gs = GraphStatus.g_CurrentStatus;
							int level = state.Signal.m_LevelOrBufferingPercent;
							int qua = state.Signal.m_QualityOrMinus;
							_SignalLevel.SetValue(level, 0, true);
							// A negative quality means no value, and the bar is then drawn as
							// invalid.
							_QualityLevel.SetValue(qua, 0, qua >= 0);
							_UIState.SetValue(state.Signal);

							if (_DebugStatus != null)
								if (state.Signal.m_bSignalLockedOrMinus > 0)
								{
									if (state.Signal.m_TrafficCounter > 0)
										_DebugStatus.SetText(state.Signal.m_TrafficCounter.ToString());
									else
										_DebugStatus.SetText("Locked");
								}
								else
									_DebugStatus.SetText("");
						}
					}
					else if (_NetStatus != null)
						_NetStatus.SetText("");

					// Only the hour, minute and second parts are shown; for example, 75 seconds
					// elapsed shows "00:01:15". A zero time left hides that label.
					_ScannerProcessor.GetLeftAndElapsedTime(out var left, out var elapsed);
					_ElapsedTime.SetValueText(string.Format("{0:00}:{1:00}:{2:00}", elapsed.Hours, elapsed.Minutes, elapsed.Seconds));
					_LeftTime.SetValueText(left == TimeSpan.Zero ? "" : string.Format("{0:00}:{1:00}:{2:00}", left.Hours, left.Minutes, left.Seconds));
					_LeftTime.SetVisible(left != TimeSpan.Zero);

					UpdateFormDataProc();
				}
			});

			// Checked only after InitScanner ran, so the count is not read before Start.
			if (_bScannerInited)
				if (_ScannerProcessor != null)
					if (_ScannerProcessor.CurrentTransponderCount == 0) // Die Hardware bzw. das Plugin kann auch sofort in den Finish-Zustand gehen.
					lock( _csScan )
						IScannerProcessorOwner_AfterFinish();
		}

		public void IScannerProcessorOwner_ShowSimpleDeviceListForm()
		{
		}

		/// <summary>
		/// Sets the bar's maximum; UpdateFormDataProc then sets its value to the current
		/// transponder index.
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
		/// The first call while the status is before Report switches into report mode: it stores
		/// the channels, stops the timer and posts the report UI. Any later call, when the status
		/// is already Report or Finished, navigates back, and this is how Cancel during a scan
		/// closes the page.
		/// </summary>
		public void IScannerProcessorOwner_AfterFinish()
		{
			if (_Status < EStatus.Report)
			{
				_Status = EStatus.Report;
				lock (_csScan)
					_ScannerProcessor.UpdateChannelsAfterScanner();

				if (_Timer != null)
				{
					_Timer.Dispose();
					_Timer = null;
				}

				Sync.UIRunAsync(delegate
				{
					_MainLayout.SetLeftVisible(false);
					_ReportCaption.SetVisible(true);
					_ReportCaption.SetText(_ScannerProcessor.ChannelsCount > 0 ? Loc.g.GetString("Scanner_ReportHeader") : Loc.g.GetString("Scanner_ReportHeader_NoChannels"));
					Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_AddButtonsTo(this, _MainLayout.GetRightPanelGroup());
					OwnerAppWindow.IUIMainApi_SetMenuCaption(Loc.g.GetString("Scanner_Finished"), ToolBarLayoutCaptionModelController.ECaptionSource.ChannelList);
					// Forces one last UpdateFormDataProc pass, so the final channels reach the
					// list even if the processor raised no flag.
					_ScannerProcessor.m_bDataChanged = true;
					UpdateFormDataProc();
					// With channels found, OK is labelled for applying them; with none, OK and
					// Custom are hidden and Cancel is relabelled Back.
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
			}
			else
				OwnerAppWindow.IUIMainApi_Back(EBackType.NotExit, ELeftSideDialogButton.OK, false);
		}

		public void IScannerProcessorOwner_BeforeScanTransponder(TransponderInfo tr)
		{
			if (_UIState != null)
				_UIState.SetValue(null); // Need for Plugins
		}

		/// <summary>
		/// Does nothing unless the processor flagged a change, and clears that flag at the end.
		/// </summary>
		private void UpdateFormDataProc()
		{
			if (_ScannerProcessor.m_bDataChanged == false)
				return;

			var t = _ScannerProcessor.CurrentTransponderInfo;
			if (t != null)
			{
				if (_ScannerProcessor.Provider.GetTunerType().IsNet())
					_TransponderInfo.SetText(t.m_Url);
				else
				{
					var sb = new StringBuilder();
					// Frequency and symbol rate use integer division by 1000; for example,
					// 11778500 becomes "11778" and the remainder is dropped.
					sb.Append((t.m_Frequency / 1000).ToString());
					sb.Append(" - ");
					if (_ScannerProcessor.Provider.GetTunerType() == ETunerType.DVB_S)
					{
						sb.Append(t.m_IsVertPol ? "Vertical" : "Horizontal");
						sb.Append(" - ");
					}

					sb.Append((t.m_SymbolRate / 1000).ToString());

					if (_ScannerProcessor.Provider.GetTunerType() == ETunerType.DVB_S && t.m_DvbModulationPack.Modulation.IsDvbS2())
						sb.Append(" - S2");

					_TransponderInfo.SetText(sb.ToString());
				}
			}

			int curTransponderIndex = _ScannerProcessor.CurrentTransponderIndex;
			_ProgressBar.SetValue(curTransponderIndex);

			var newItems = new List<Node>();

			int count = _ScannerProcessor.ChannelsCount;
			// Slave channels get no node but still count toward m_LastChannelsCount, so they are
			// not read again.
			for (int i = m_LastChannelsCount; i < count; i++)
			{
				var c = _ScannerProcessor.GetChannel(i);

				if (c.ChannelType != EChannelType.SlaveChannel)
				{
					c.m_IndexInSourceList = (ushort)i;
					var n = new Node(c);
					newItems.Add(n);
				}
			}

			// One header node, captioned from the first new channel's transponder, goes before
			// each batch unless the provider reports OnlyTransponders.
			if ((newItems.Count > 0) && ((_ScannerProcessor.Provider.GetAvailableFunctions() & ProvidersManager.EIFunc.OnlyTransponders) == 0))
			{
				var ex = new Node(ChannelsInfoExt.GetTransponderCaption(newItems[0].Channel),
					new NodesCollection());
				newItems.Insert(0, ex);
			}

			// On the first pass that sees any channel, the keyboard list handler is created and
			// the list becomes focusable.
			if ((count > 0) && (m_LastChannelsCount == 0))
			{
				_BaseListKeyImp = new BaseListKeyImp(OwnerAppWindow, this, true, false);
				_ChannelListModel.EnableFocusable(true);
			}

			if (newItems.Count > 0)
			{
				_ResultList.AddRange(newItems);
				_ChannelListModel.DirectNodesAccess.AddRange(newItems);
				_ChannelListModel.RefreshList(_ChannelListModel.GetItemCount() - 1);
				// Selecting the last item is posted, so it runs after the refresh.
				Sync.UIRunAsync(delegate
				{
					_ChannelListModel.SelectItem(_ChannelListModel.GetItemCount() - 1, false, EEnsureVisibleMode.MakeVisible);
				});
			}

			m_LastChannelsCount = count; // ChannelsCount

			_ScannerProcessor.m_bDataChanged = false;
		}

		/// <summary>
		/// Returns null until the first channel has appeared.
		/// </summary>
		public BaseListKeyImp GetBaseListKeyImp()
		{
			return _BaseListKeyImp;
		}

		public void OnClick(ListItemBaseModel item, EClickSource eClickSource)
		{
		}

		public void IBaseListKeyImpOwner_SelectItem(int index, EEnsureVisibleMode evm)
		{
			_ChannelListModel?.SelectItem(index, false, evm);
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
			OwnerAppWindow.BackButton?.FocusToBackButton();
		}

		/// <summary>
		/// These list-handler callbacks fall back to 0 items, index -1 and a page size of 1 while
		/// no list model exists.
		/// </summary>
		public int IBaseListKeyImpOwner_GetItemCount()
		{
			if (_ChannelListModel == null)
				return 0;
			return _ChannelListModel.GetItemCount();
		}

		public int IBaseListKeyImpOwner_GetCurrentItemIndex()
		{
			return _ChannelListModel?.GetFocusIndex() ?? -1;
		}

		public int IBaseListKeyImpOwner_GetPageUpDownCount()
		{
			if (_ChannelListModel != null)
				return _ChannelListModel.GetPageUpDownCount();
			return 1;
		}
	}
}
