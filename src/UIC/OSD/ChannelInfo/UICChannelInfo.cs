/*
 * Drives the channel-info OSD for the current graph. MediaPropertiesState caches that graph's
 * media properties, filled from a static engine event or by polling on the timer, and turns them
 * into a format caption. Info2LinesManager chooses a one-line or two-line layout and routes format
 * text, network state and error text into the view, remembering the last values so a layout change
 * or a cleared status can redraw them. TrafficChartModel shows or hides the traffic chart from
 * error state, left-menu state and engine state. UICChannelInfoModel creates these helpers, wires
 * them to engine, EPG and channel events in AfterInit, and unwires them in OnDestroy. Most view
 * work is posted through Sync.UIRunAsync and checks _bWorking first, so it does nothing once the
 * model has stopped.
 */
using System;
using BaseEngine;
using BaseTypes;
using CPC;
using CPC.Customization;
using CPC.Engines;
using CPC.Helpers;
using CPC.PlatformDepended;
using EPG;
using EPG.Data;
using UIC.AppWindows;
using UIC.LeftSide;
using UIC.OSD.GuideInfo;
using UIC.RightSide;

namespace UIC.OSD.ChannelInfo
{
	public class MediaPropertiesState : IDisposable
	{
		public delegate void MediaPropertiesChangedHandler(MediaProperties mp);

		/// <summary>
		/// Lock shared with the owner; UICChannelInfoModel passes itself, so this handler and the
		/// model's lock(this) blocks use the same monitor.
		/// </summary>
		private object _Lock;

		private MediaProperties _LastMediaType;

		public event MediaPropertiesChangedHandler MediaPropertiesChanged;

		public MediaPropertiesState(object lck)
		{
			_Lock = lck;
			// A static event holds a reference to this handler, so Dispose is what releases this
			// object from the engine.
			StaticEngineEvents.MediaPropertiesChanged += OnMediaPropertiesChanged;
		}

		public void Dispose()
		{
			// Drops every subscriber at once instead of relying on each one to unsubscribe.
			MediaPropertiesChanged = null;
			StaticEngineEvents.MediaPropertiesChanged -= OnMediaPropertiesChanged;
		}

		private void OnMediaPropertiesChanged(GraphID graphID, MediaProperties mp)
		{
			lock (_Lock)
			{
				// Events for any graph other than the current one are ignored, so they cannot
				// overwrite the cached value.
				if (Main.IsCurrentGraphID(graphID))
				{
					_LastMediaType = mp;
					if (this.MediaPropertiesChanged != null)
					{
						this.MediaPropertiesChanged(mp);
					}
				}
			}
		}

		public void OnTimer()
		{
			// A null cache, or cached properties with zero audio channels, counts as incomplete,
			// so the graph is queried again on each tick until a value with audio channels is
			// cached.
			if (_LastMediaType == null || _LastMediaType.m_AudioChannels == 0)
			{
				MediaProperties mediaProperties = Main.CurrentGraph_GetMediaInfo();
				if (mediaProperties != null)
				{
					_LastMediaType = mediaProperties;
					MediaPropertiesChanged(mediaProperties);
				}
			}
		}

		public MediaProperties GetMediaInfo()
		{
			if (_LastMediaType == null)
			{
				// A null result is not kept, so the next call queries the graph again.
				_LastMediaType = Main.CurrentGraph_GetMediaInfo();
			}
			return _LastMediaType;
		}

		public void Reset()
		{
			lock (_Lock)
			{
				// After a reset, the next GetMediaInfo or OnTimer call reloads from the current
				// graph.
				_LastMediaType = null;
			}
		}

		public string GetInfoText(Channel channel, MediaProperties emi, bool isFile, GetChannelDescription.EAmountOrInformation aoi)
		{
			string text = "";
			// When the customization hides the format, the result is the empty string.
			if (!Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.ChannelFormatInOSDChannelInfo))
			{
				GraphStatus g_CurrentStatus = GraphStatus.g_CurrentStatus;
				if (emi == null)
				{
					emi = GetMediaInfo();
				}
				text = GetChannelDescription.MakeChannelFormatDescription(channel, "", emi, aoi);
				// The playback-mode suffix is added only for Detailed output or for a known
				// non-radio channel; a Summary for a radio channel or a null channel gets the
				// format text alone.
				if (aoi >= GetChannelDescription.EAmountOrInformation.Detailed || (channel != null && channel.ChannelType != EChannelType.ctRadio))
				{
					EPlayerWay eWay = PlaybackEnginesManager.GetCurrentPlaybackMode();
					if (channel != null)
					{
						// For TV, Rec and Play count as the default mode and add nothing; for
						// other channel types only RecRadio does. For example, a radio channel in
						// Rec mode still gets the Rec caption.
						if (channel.ChannelType == EChannelType.ctTV)
						{
							if (eWay == EPlayerWay.Rec || eWay == EPlayerWay.Play)
							{
								eWay = EPlayerWay.Default;
							}
						}
						else if (eWay == EPlayerWay.RecRadio)
						{
							eWay = EPlayerWay.Default;
						}
					}
					if (eWay != EPlayerWay.Default)
					{
						string playbackModeCaption = PlaybackModesConsts.GetPlaybackModeCaption(eWay, Settings.EChannelCodecClass.Any, false);
						if (!string.IsNullOrEmpty(playbackModeCaption))
						{
							if (!string.IsNullOrEmpty(text))
							{
								text += ", ";
							}
							text += playbackModeCaption;
							// An asterisk marks a channel with a playback tag; it is added only
							// when a mode caption was added.
							if (channel != null && channel.m_PlaybackTag != EPlaybackTag.None)
							{
								text += "*";
							}
						}
					}
				}
			}
			return text;
		}
	}

	/// <summary>
	/// Both lines share two view slots. In two-line mode the format or error text goes in the first
	/// slot and the network state or error hint in the second. In one-line mode the network state
	/// takes the first slot, and the format shows only while the network state is empty.
	/// </summary>
	internal class Info2LinesManager
	{
		private enum E2LinesMode
		{
			/// <summary>
			/// The starting value matches neither real mode, so the first UpdateLinesMode call
			/// always applies a layout.
			/// </summary>
			Unknow,
			OneLine,
			TwoLines
		}

		private E2LinesMode _2LinesMode;

		private readonly IUICChannelInfoView _Views;

		private readonly UICChannelInfoModel _Owner;

		private bool bErrorMode;

		/// <summary>
		/// The last texts are kept so that a layout switch or a cleared network state can show them
		/// again without a new request.
		/// </summary>
		private string _LastChannelFormatText = "";

		private string _LastChannelFormatToolTip = "";

		private string _LastNetworkStateText = "";

		private const bool bForceSecondLineForError = false;

		public Info2LinesManager(IUICChannelInfoView views, UICChannelInfoModel owner)
		{
			_Views = views;
			_Owner = owner;
		}

		public void OnSetChannel()
		{
			bErrorMode = false;
			_LastChannelFormatText = "";
			_LastChannelFormatToolTip = "";
			_LastNetworkStateText = "";
			Sync.UIRunAsync(delegate
			{
				_Views.SetNetworkStateOrHintText("");
				_Views.SetChFormatOrErrorText("", "");
				_Views.SetChFormatOrErrorColor(isAlarm: false);
			});
		}

		public bool UpdateLinesMode(ChannelInfoSizeMode.EChannelInfoSizeMode sizeMode, bool epg, bool isRadio, bool isFile)
		{
			// Two lines are used for RadioRight, for Undefined, or for Normal without EPG, and the
			// owner flag forces two lines on. File mode always wins with one line. For example,
			// Normal with EPG and the flag off gives OneLine.
			bool flag = sizeMode == ChannelInfoSizeMode.EChannelInfoSizeMode.RadioRight || sizeMode == ChannelInfoSizeMode.EChannelInfoSizeMode.Undefined || (!epg && sizeMode == ChannelInfoSizeMode.EChannelInfoSizeMode.Normal);
			if (_Owner.bVideoChInfoAndTransponderInfoForMoreThenSmallSize)
			{
				flag = true;
			}
			if (isFile)
			{
				flag = false;
			}
			E2LinesMode e2LinesMode = (flag ? E2LinesMode.TwoLines : E2LinesMode.OneLine);
			if (e2LinesMode == _2LinesMode)
			{
				// Returns false when the layout is unchanged, so callers can skip relayout.
				return false;
			}
			_2LinesMode = e2LinesMode;
			if (bErrorMode)
			{
				// In error mode both slots are cleared rather than restored; the error text is not
				// written again here.
				_Views.SetChFormatOrErrorText("", "");
				_Views.SetNetworkStateOrHintText("");
			}
			else
			{
				SetNetworkStateText(_LastNetworkStateText);
				SetChannelFormatText(_LastChannelFormatText, _LastChannelFormatToolTip);
			}
			UpdateChFormatOrErrorTextVisible(bErrorMode);
			UpdateNetworkStateOrHintTextVisible();
			return true;
		}

		public void EnableErrorMode(string s)
		{
			bErrorMode = true;
			_Views.SetChFormatOrErrorColor(isAlarm: true);
			UpdateChFormatOrErrorTextVisible(isError: true);
			_Views.SetChFormatOrErrorText(s, "");
		}

		public void SetChannelFormatText(string s, string tooltip)
		{
			if (!bErrorMode)
			{
				_Views.SetChFormatOrErrorColor(isAlarm: false);
				UpdateChFormatOrErrorTextVisible(isError: false);
				// In one-line mode a pending network state owns the shared slot, so the format
				// text waits until it is cleared.
				if (string.IsNullOrEmpty(_LastNetworkStateText) || _2LinesMode == E2LinesMode.TwoLines)
				{
					if (!string.IsNullOrEmpty(s))
					{
						_Views.SetChFormatOrErrorVisible(visible: true);
					}
					_Views.SetChFormatOrErrorText(s, tooltip);
				}
			}
		}

		private void UpdateChFormatOrErrorTextVisible(bool isError)
		{
			// The first slot is forced visible only in error or under the owner flag; otherwise
			// SetChannelFormatText shows it again when the text is not empty.
			_Views.SetChFormatOrErrorVisible(_Owner.bVideoChInfoAndTransponderInfoForMoreThenSmallSize || isError);
		}

		public void SetNetworkStateText(string s)
		{
			if (_2LinesMode == E2LinesMode.TwoLines)
			{
				// An empty state becomes a single space, so the second line stays shown instead of
				// being hidden.
				_Views.SetNetworkStateOrHintTextOrHideIfEmpty((string.IsNullOrEmpty(s) && _2LinesMode == E2LinesMode.TwoLines) ? " " : s);
			}
			else
			{
				// In one-line mode the network state overwrites the format text in the first slot.
				_Views.SetChFormatOrErrorText(s, "");
			}
		}

		public void SetErrorHintText(string s)
		{
			if (bErrorMode && _2LinesMode == E2LinesMode.TwoLines)
			{
				_Views.SetNetworkStateOrHintTextOrHideIfEmpty((string.IsNullOrEmpty(s) && _2LinesMode == E2LinesMode.TwoLines) ? " " : s);
			}
		}

		private void UpdateNetworkStateOrHintTextVisible()
		{
			_Views.SetNetworkStateOrHintVisible(_2LinesMode == E2LinesMode.TwoLines);
		}

		public void SetNotErrorNetStatusText(string netState)
		{
			bErrorMode = false;
			// The state and the cached text change at once, while the view changes later on the UI
			// thread.
			_LastNetworkStateText = netState;
			Sync.UIRunAsync(delegate
			{
				if (_Owner._bWorking)
				{
					try
					{
						SetNetworkStateText(netState);
						// When the status clears in one-line mode, the cached format text is put
						// back into the shared slot.
						if (!bErrorMode && string.IsNullOrEmpty(netState) && _2LinesMode == E2LinesMode.OneLine)
						{
							SetChannelFormatText(_LastChannelFormatText, _LastChannelFormatToolTip);
						}
					}
					catch
					{
					}
				}
			});
		}

		public void OnError(bool errorState)
		{
			bErrorMode = errorState;
			if (errorState)
			{
				// The hint is read on the calling thread; the view shows it only in two-line mode
				// while error mode is still on.
				string hint = ChannelInfoFunctions.GetErrorHintStr();
				Sync.UIRunAsync(delegate
				{
					try
					{
						SetErrorHintText(hint);
					}
					catch
					{
					}
				});
			}
			else
			{
				Sync.UIRunAsync(delegate
				{
					try
					{
						SetNetworkStateText(_LastNetworkStateText);
					}
					catch
					{
					}
				});
			}
		}

		/// <summary>
		/// Handler for MediaPropertiesChanged, and also called directly on a channel change.
		/// </summary>
		public void ApplyMediaProperties(MediaProperties emi)
		{
			string text = "";
			Channel channel = CurrentChannelStore.UI_GetCurrent_Channel();
			try
			{
				// Options select the Summary or Detailed caption. An empty result becomes a single
				// space, so later checks see text as present.
				text = _Owner.MediaPropertiesState.GetInfoText(channel, emi, _Owner.IsFileMode, Options.bMoreFormatInformation ? GetChannelDescription.EAmountOrInformation.Detailed : GetChannelDescription.EAmountOrInformation.Summary);
				if (text == "")
				{
					text = " ";
				}
				// The format text is cached even in error mode, so it can be restored when the
				// error clears.
				_LastChannelFormatText = text;
				_LastChannelFormatToolTip = "";
				if (!bErrorMode)
				{
					// The tooltip is always the Detailed caption. It is built only outside error
					// mode and otherwise stays empty.
					_LastChannelFormatToolTip = _Owner.MediaPropertiesState.GetInfoText(channel, emi, _Owner.IsFileMode, GetChannelDescription.EAmountOrInformation.Detailed);
					Sync.UIRunAsync(delegate
					{
						if (_Owner._bWorking)
						{
							SetChannelFormatText(text, _LastChannelFormatToolTip);
						}
					});
				}
			}
			catch (Exception ex)
			{
				UILog.Log("Exception in UpdateFormatInfo " + ex.Message);
			}
		}
	}

	/// <summary>
	/// Tracks the inputs that decide the traffic chart's visibility and refreshes the chart when
	/// the speed archive reports a new value while the chart is visible.
	/// </summary>
	internal class TrafficChartModel
	{
		private readonly IUICChannelInfoView _Views;

		private AppWindow OwnerAppWindow;

		private bool _LastLeftMenuVisible;

		private bool _LastError;

		private bool _LastVisible;

		private bool _FirstCheck = true;

		internal TrafficChartModel(AppWindow o, IUICChannelInfoView views)
		{
			OwnerAppWindow = o;
			OwnerAppWindow.OSD.LeftMenuVisibleChanged += OnLeftMenuVisibleChange;
			_Views = views;
		}

		internal void AdditionCreateInUiThread()
		{
			Tools.SpeedArchive.LastValueUpdatedChanged += MeldaTraEngine_LastValueUpdatedChanged;
			if (OwnerAppWindow.LeftSideManager == null)
			{
				_LastLeftMenuVisible = false;
			}
			else
			{
				// The left menu counts as covering the chart only when the right side is in Video2
				// mode.
				_LastLeftMenuVisible = OwnerAppWindow.LeftSideManager.LeftSideMode != ELeftSideMode.None && OwnerAppWindow.RightSideManager.RightSideMode == ERightSideMode.Video2;
			}
			UpdateVisibility();
		}

		internal void OnDestroy()
		{
			OwnerAppWindow.OSD.LeftMenuVisibleChanged -= OnLeftMenuVisibleChange;
			// Unsubscribing under the same lock as the refresh callback waits for any refresh that
			// is already running.
			lock (this)
			{
				Tools.SpeedArchive.LastValueUpdatedChanged -= MeldaTraEngine_LastValueUpdatedChanged;
			}
		}

		private void MeldaTraEngine_LastValueUpdatedChanged()
		{
			Sync.UIRunAsync(delegate
			{
				lock (this)
				{
					if (_LastVisible)
					{
						_Views.RefreshGraphChart();
					}
				}
			});
		}

		/// <summary>
		/// Returns false when the chart is hidden by customization, when the time-shift file is
		/// old, or when the engine is not running. Otherwise it returns true for any size mode
		/// ordered after Undefined, or in landscape.
		/// </summary>
		public bool IsTrafficGraphVisibleMode()
		{
			if (Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.TrafficGraphInOSDChannelInfo))
			{
				return false;
			}
			if (HybridTimeShift._m.IsFileOld)
			{
				return false;
			}
			if (!Main.IsProgEngineWorking)
			{
				return false;
			}
			if (OwnerAppWindow.DisplayState.SizeMode > ChannelInfoSizeMode.EChannelInfoSizeMode.Undefined || !OwnerAppWindow.DisplayState.IsPortrait)
			{
				return true;
			}
			return false;
		}

		private void OnLeftMenuVisibleChange(bool leftMenuVisible)
		{
			_LastLeftMenuVisible = leftMenuVisible && OwnerAppWindow.RightSideManager.RightSideMode == ERightSideMode.Video2;
			UpdateVisibility();
		}

		public void OnError(bool err)
		{
			if (_LastError != err)
			{
				_LastError = err;
				UpdateVisibility();
			}
		}

		private void UpdateVisibility()
		{
			// The chart is shown only with no error, no covering left menu, a running engine and
			// no old time-shift file.
			bool flag = !_LastError && !_LastLeftMenuVisible && Main.IsProgEngineWorking && !HybridTimeShift._m.IsFileOld;
			// _FirstCheck makes the first call push a state to the view even when it equals the
			// default false.
			if (_LastVisible != flag || _FirstCheck)
			{
				_FirstCheck = false;
				_Views.SetVisibleGraphChart(flag);
				_LastVisible = flag;
			}
		}
	}

	/// <summary>
	/// Channel-info model that owns the media, two-line, record-info and traffic-chart helpers and
	/// keeps them in step with channel, status, size and error changes.
	/// </summary>
	public class UICChannelInfoModel : UICChannelGuideInfoModel
	{
		public delegate void OnUpdateTimeshiftVisibleAfterErrorChangeHandler();

		private MediaPropertiesState _MediaPropertiesState;

		protected UICIndicatorsManager _IndicatorsManager;

		private Info2LinesManager _Info2LinesManager;

		private ChannelInfoRecordInfoModel _RecordInfoModel;

		private TrafficChartModel _TrafficChart;

		/// <summary>
		/// Shared with ChannelInfoRecordInfoModel, so both see the same error and recording flags.
		/// </summary>
		private ChannelInfoModelState _State = new ChannelInfoModelState();

		private bool bUpdateChannelFieldsInited;

		protected bool bLastErrorState => _State.bLastErrorState;

		public bool bVideoChInfoAndTransponderInfoForMoreThenSmallSize => _EpgFields.bVideoChInfoAndTransponderInfoForMoreThenSmallSize;

		internal MediaPropertiesState MediaPropertiesState => _MediaPropertiesState;

		public event OnUpdateTimeshiftVisibleAfterErrorChangeHandler UpdateTimeshiftVisibleAfterErrorChange;

		public UICChannelInfoModel(IUICChannelInfoView views, AppWindow appWindow)
			: base(views, appWindow)
		{
			_MediaPropertiesState = new MediaPropertiesState(this);
			_Info2LinesManager = new Info2LinesManager(views, this);
			_RecordInfoModel = new ChannelInfoRecordInfoModel(_Views, _State, this);
			_TrafficChart = new TrafficChartModel(appWindow, views);
		}

		/// <summary>
		/// AfterInit wires ApplyMediaProperties to whichever object is set at that moment, and
		/// OnDestroy unwires and disposes whichever object is set at destroy time.
		/// </summary>
		public void MeldaTra_SetMediaPropertiesState(MediaPropertiesState s)
		{
			_MediaPropertiesState = s;
		}

		public virtual void AfterInit()
		{
			GraphStatus.OnPlaybackStatusChanged += PlaybackStatusChanged;
			EpgInstance.MainStorage.ActiveTelecastChanged += OnActiveTelecastChanged;
			_MediaPropertiesState.MediaPropertiesChanged += _Info2LinesManager.ApplyMediaProperties;
			_TrafficChart.AdditionCreateInUiThread();
			CurrentChannelStore.OnUpdateCurrentChannelFields += UpdateChannelFields;
			// Lets OnDestroy remove the channel-fields handler only if AfterInit ran.
			bUpdateChannelFieldsInited = true;
			// Runs after every subscription, so the first display uses the newly wired helpers.
			OnSetChannel();
		}

		public override void OnDestroy()
		{
			_MediaPropertiesState.MediaPropertiesChanged -= _Info2LinesManager.ApplyMediaProperties;
			EpgInstance.MainStorage.ActiveTelecastChanged -= OnActiveTelecastChanged;
			GraphStatus.OnPlaybackStatusChanged -= PlaybackStatusChanged;
			if (bUpdateChannelFieldsInited)
			{
				CurrentChannelStore.OnUpdateCurrentChannelFields -= UpdateChannelFields;
			}
			base.OnDestroy();
			_TrafficChart.OnDestroy();
			if (_IndicatorsManager != null)
			{
				_IndicatorsManager.OnDestroy();
			}
			_RecordInfoModel.OnDestroy();
			_MediaPropertiesState.Dispose();
		}

		private void OnActiveTelecastChanged(EpgDataStorage storage, EpgDataChangedEventArgs e)
		{
			Sync.UIRunAsync(delegate
			{
				if (_bWorking && IsTimeShiftControlNoTrackingMode())
				{
					_EpgFields.UpdateGuide2(null, DateTime.MinValue, null, true);
				}
			});
		}

		public virtual void OnTimer()
		{
			_MediaPropertiesState.OnTimer();
			// Record size is refreshed only while recording; the flag is checked again inside,
			// because recording may stop before the posted call runs.
			if (_State.bRecording)
			{
				Sync.UIRunAsync(delegate
				{
					lock (this)
					{
						if (_bWorking && _State.bRecording)
						{
							_RecordInfoModel.SetRecordSize();
						}
					}
				});
			}
		}

		protected virtual bool IsTimeShiftControlNoTrackingMode()
		{
			return false;
		}

		protected virtual void UpdateTimeShiftSize()
		{
		}

		public void RecordSize_Click()
		{
			Options.bRecordSizeinBytes = !Options.bRecordSizeinBytes;
			_RecordInfoModel.SetRecordSize();
		}

		public void OnSetChannel()
		{
			Channel channel = CurrentChannelStore.UI_GetCurrent_Channel();
			// Passing false first and then the real status means a channel that stays in error
			// goes through false and then true, so the error views are applied again for the new
			// channel.
			UiOnError(errorState: false);
			UpdateSizeMode();
			GraphStatus g_CurrentStatus = GraphStatus.g_CurrentStatus;
			UiOnError(g_CurrentStatus != null && g_CurrentStatus.IsError);
			LogoModel_OnSetChannel(channel);
			if (_IndicatorsManager != null)
			{
				_IndicatorsManager.OnSetChannel();
			}
			// The line texts are cleared before the new media properties are applied, so texts
			// from the previous channel are not restored.
			_Info2LinesManager.OnSetChannel();
			MediaProperties mediaInfo = _MediaPropertiesState.GetMediaInfo();
			if (mediaInfo != null)
			{
				_Info2LinesManager.ApplyMediaProperties(mediaInfo);
			}
			UpdateStatus();
			Sync.UIRunAsync(delegate
			{
				if (_bWorking)
				{
					_EpgFields.UIOnSetChannel(channel, bNoEpgIsOk: true);
					Graph currentGraph = Main.GetCurrentGraph();
					RecordProcessID recordProcessID = ((currentGraph != null) ? currentGraph.IsAnyRecordingInGraph() : null);
					_RecordInfoModel.SetRecordMode(recordProcessID != null, bCanRequestForO9: true);
					string text = ChannelInfoFunctions.PrepareChannelCaption(channel);
					// The second argument marks captions longer than 33 characters.
					_Views.SetChannelCaptionText(text, text.Length > 33);
				}
			});
		}

		private void UpdateChannelFields(Channel ch)
		{
			Sync.UIRunAsync(delegate
			{
				OnSetChannel();
			});
		}

		public override void UpdateSizeMode()
		{
			_SizeMode.UpdateSizeMode(OwnerAppWindow);
			GraphStatus g_CurrentStatus = GraphStatus.g_CurrentStatus;
			bool isError = g_CurrentStatus != null && g_CurrentStatus.IsError;
			_EpgFields.UpdateSizeMode(CurrentChannelStore.UI_GetCurrent_Channel(), isError, _SizeMode.SizeMode);
			Sync.UIRunAsync(delegate
			{
				lock (this)
				{
					if (_bWorking)
					{
						try
						{
							_Info2LinesManager.UpdateLinesMode(_SizeMode.SizeMode, _EpgFields.bCurrentEpgPresent, IsRadioMode, IsFileMode);
							UpdateTimeShiftSize();
						}
						catch
						{
						}
					}
				}
			});
		}

		protected void UpdateStatus()
		{
			try
			{
				bool isFileMode = IsFileMode;
				GraphStatus g_CurrentStatus = GraphStatus.g_CurrentStatus;
				string networkConnectionStatusAsText = ((g_CurrentStatus == null) ? "" : g_CurrentStatus.GetNetworkConnectionStatusAsText(isFileMode));
				bool isError = g_CurrentStatus != null && g_CurrentStatus.IsError;
				// UiOnError is posted only when the status differs from the stored error state;
				// the line texts are updated on every call.
				if (isError != _State.bLastErrorState)
				{
					Sync.UIRunAsync(delegate
					{
						if (_bWorking)
						{
							UiOnError(isError);
						}
					});
				}
				if (isError)
				{
					_Info2LinesManager.EnableErrorMode(networkConnectionStatusAsText);
					_RecordInfoModel.SetRecordSize();
				}
				else
				{
					string netState = ((g_CurrentStatus == null) ? "" : g_CurrentStatus.GetNetworkConnectionStatusAsText(isFileMode));
					// Outside error mode this both clears the two-line error flag and publishes
					// the status text.
					_Info2LinesManager.SetNotErrorNetStatusText(netState);
				}
			}
			catch (Exception ex)
			{
				UILog.Log("Exception in UpdateStatus " + ex.Message);
			}
		}

		public void UiOnError(bool errorState)
		{
			// Returns at once when the state is unchanged, so repeated status events cost nothing.
			if (_State.bLastErrorState != errorState)
			{
				_State.OnError(errorState);
				Sync.UIRunAsync(delegate
				{
					try
					{
						if (_bWorking)
						{
							UiUpdateViewsOnErrorState(errorState);
							_TrafficChart.OnError(errorState);
							if (!IsTimeShiftControlNoTrackingMode())
							{
								_EpgFields.UpdateGuide2(null, DateTime.MinValue, null, true);
							}
							if (this.UpdateTimeshiftVisibleAfterErrorChange != null)
							{
								this.UpdateTimeshiftVisibleAfterErrorChange();
							}
						}
					}
					catch
					{
					}
				});
				_Info2LinesManager.OnError(errorState);
				if (!errorState)
				{
					// On recovery the record mode comes back from the stored recording flag;
					// during an error recording is shown as off and no request is made.
					_RecordInfoModel.SetRecordMode(_RecordInfoModel.IsRecordingState, bCanRequestForO9: true);
				}
				else
				{
					_RecordInfoModel.SetRecordMode(isRecordingState: false, bCanRequestForO9: false);
				}
			}
		}

		private void PlaybackStatusChanged(ENetworkConnectionStatus status)
		{
			Sync.UIRunAsync(delegate
			{
				if (_bWorking)
				{
					UpdateStatus();
				}
			});
		}

		/// <summary>
		/// True for a portrait screen (height greater than width) with the default display format
		/// and the right side in Video2 mode.
		/// </summary>
		public static bool IsPhoneIndicatorMode(AppWindow wnd)
		{
			float screenWidthDip = wnd.DisplayState.ScreenWidthDip;
			float screenHeightDip = wnd.DisplayState.ScreenHeightDip;
			if (screenHeightDip > screenWidthDip && DisplayState.DisplayFormat2 == BaseCustom.EDisplayFormat2.Default && wnd.RightSideManager.RightSideMode == ERightSideMode.Video2)
			{
				return true;
			}
			return false;
		}

		public override void SetNextEpgFrameVisible(bool v)
		{
		}

		public override bool UpdateLinesMode(bool epg, out bool errorState)
		{
			// Returns whether the layout changed and reports the stored error state through
			// errorState.
			bool result = _Info2LinesManager.UpdateLinesMode(_SizeMode.SizeMode, epg, IsRadioMode, IsFileMode);
			errorState = _State.bLastErrorState;
			return result;
		}
	}
}
