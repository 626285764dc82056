/*
 * Connects a native playback engine to the application through the abstract IEnginePlatformApi, a
 * command surface whose methods mostly take GraphID handles and exchange strings.
 * MeldaTraEngineCPC extends the base engine: it keeps a one-second timer that refreshes the shared
 * GraphPlaybackInfo snapshot and tells SpeedArchive about channel changes. MeldaTraGraphCPC is one
 * playback graph: it registers engine callbacks when constructed, turns engine answers into
 * recording, pause, state and stream objects, and moves any UI work onto the UI thread through
 * CpcApi2.Owner.Threads_UIRun. ProgEngineWrapperManager hooks the static engine events to UI
 * handlers in Init and unhooks them in Done, and creates graphs for a GraphID.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Threading;

using PritaRio; 
using NoPCL;
using BaseTypes;
using BaseEngine;
using ProviderParams = BaseEngine.ProviderParams;
using TimeShiftStatus = BaseEngine.TimeShiftStatus;
using CrossPlatformCpp;
using Tools;
using CPC;
using CPC.Engines.Settings;
using CPC.Engines.AP;
using CPC.Engines.ProgEngine;
using CPC.Customization;
using ChList;
using Providers;
using Providers.OTTBase;

namespace CPC.Engines.ProgEngine
{
  /// <summary>
  /// Platform-specific bridge to the native engine. Abstract members must be implemented by every
  /// platform; virtual members have fallbacks that report "not supported": false, null,
  /// IntPtr.Zero, 0, or no action.
  /// </summary>
  public abstract class IEnginePlatformApi
  {
    /// <summary>
    /// Process-wide instance, null until assigned; GetUtcStartChannelTime calls through it
    /// directly, so it must be set before a graph asks for its start time.
    /// </summary>
    public static IEnginePlatformApi g_EnginePlatformApi = null;
    public abstract bool IsPossible();
    public abstract void EnAPI_EnableLog(string logPath, int loglevel);
    public abstract bool EnAPI_Preinit(bool bNoGraphMode, string configPath, bool bRestartApplication, bool bEnableCrashReport, bool bServiceMode, int customMode, string customParams, bool isMeldaTra);
    /// <summary>
    /// The virtual members below are optional for a platform; without an override they return
    /// IntPtr.Zero or do nothing.
    /// </summary>
    public virtual IntPtr EnAPI_Graph_GetTimeshiftIconUtc(DateTime st) { return IntPtr.Zero; }
    public virtual void EnAPI_Graph_UpdatePmtAgain(GraphID graphID) { }
    /// <summary> the engine reports each channel's stream text info as new again </summary>
    public virtual void EnAPI_ResetChannelTextInfoHistory() { }
    public virtual bool EnAPI_Graph_SetECMPid(GraphID graphID, int pid) { return false; }

    public abstract bool EnAPI_Start();
    public abstract bool EnAPI_UnregistrationBackApi();
    public abstract string GetAboutEngineInfo();
    public abstract void EnAPI_Stop();
    public abstract void EnAPI_UiCommandResult(int cmd, string s);
    public abstract void EnAPI_Engine_OnAppState(EApplicationState state);
    public abstract void EnAPI_UIThreadCall(int param);
    public abstract IntPtr EnAPI_Graph_SetSurfaceOrParentWnd(GraphID id, MySurfaceWrapper v, string debugStr);
    public abstract void EnAPI_Graph_Video_MoveWindow(GraphID id, int x, int y, int w, int h, bool needToForeground);
    public abstract void EnAPI_SetDisplaySize(int w, int h);
    /// <summary>
    /// Returns the graph that handles the channel and reports through isChannelChanged whether the
    /// channel actually changed.
    /// </summary>
    public abstract GraphID EnAPI_SetChannel(GraphID graphID, string chParams, string provParams, string extFields, long utcStartTime, ESetChildChannelMode setmode, int forcePlaybackMode, int IDOfSetChannelOperation, out bool isChannelChanged);
    public abstract bool EnAPI_PlaybackFile(string fname, bool isTest);//BackApi_OnPlaybackFinished
    public abstract TimeSpan EnAPI_SetTransponder(string trInfo, string provParams, string EpgChannel);
    public abstract bool EnAPI_SetSubtitles(bool en, int pid, bool isTeletext);
    public abstract bool EnAPI_SetAudioPid(GraphID graphID, int type, int pid);
    public abstract string EnAPI_Graph_GetChannel(GraphID graphID);
    public abstract string EnAPI_Graph_GetSubChannels(int graphID);
    public abstract void EnAPI_StopChannel(GraphID graphID);
    public abstract bool EnAPI_Graph_Pause(GraphID graphID);
    public abstract bool EnAPI_Graph_IsPaused(GraphID graphID);
    public abstract string EnAPI_Graph_CreateScreenShot(GraphID graphID, string fname);
    public abstract string EnAPI_GetMemoryReport();
    /// <summary>
    /// Fills criticalMessage alongside the returned state text; callers check it for null before
    /// showing it.
    /// </summary>
    public abstract string EnAPI_ThGetAllState(ref string criticalMessage);
    /// <summary>
    /// Takes the graph or device id as a UInt32 and an EStateMode that selects which piece of state
    /// comes back as text; GetUtcStartChannelTime reads UtcStartTime this way.
    /// </summary>
    public abstract string EnAPI_ThGetState(UInt32 graphOfDevID, EStateMode sm);
    public virtual IntPtr EnAPI_SendWmMessage(int msg, IntPtr wParam, IntPtr lParam) { return IntPtr.Zero; }


    public enum EPlatform
    {
      Unknown = 0,
      Linux = 1,
      Windows = 2,
      NoOne = 3,
      Android = 4,
    }


    public abstract void EnAPI_SetNetworkConnectionStatusFromUI(DeviceID devID, ENetworkConnectionStatus status); 
    public abstract bool EnAPI_Graph_ChangePosition(GraphID graphID, int deltaSeconds, int generation);
    public abstract void EnAPI_MediaPlayerPlusPlayState(int bufferingOrMinusForPlay);
    /// <summary>
    /// StartRecord passes -1 as durationSecondsOrMinus for an open-ended record and expects the
    /// record number back as decimal text; any other answer is treated as failure.
    /// </summary>
    public abstract string EnAPI_Record_ThStart(GraphID graphID, string filename, bool isManual, int durationSecondsOrMinus, int finishAction, bool useUiReceiver);
    public abstract void EnAPI_Record_ThStop(GraphID graphID, int recordID);
    /// <summary>
    /// Answered as tab-separated 1/0 flags that GetRecordPossibility parses.
    /// </summary>
    public abstract string EnAPI_Record_GetPossibility(GraphID graphID);
    public abstract string EnAPI_Record_GetState(GraphID graphID, int recordID); 
    public abstract bool EnAPI_Record_SetClipParameters(RecordProcessID id, string fname, DateTime endTime, int finishaction);

    /// <summary>
    /// Stores or reads a per-graph raw value chosen by EObjectType; the IntPtr carries whatever
    /// that type needs.
    /// </summary>
    public abstract void EnAPI_Graph_SetObject(GraphID graphid, EObjectType objectType, IntPtr v);
    public abstract IntPtr EnAPI_Graph_GetObject(GraphID graphid, EObjectType objectType);

    public enum EObjectType
    {
      AnyRecordID = 0,
      ManualRecordID = 1,
      Tag = 2,
      IsVideoWindowPresentTmp = 3,
      DeviceID = 4,
    }



    public abstract string EnAPI_Devices_GetList(EModuleListType typeofList);
    public abstract bool EnAPI_Devices_StartDevices(string devices);
    public abstract int EnApi_Device_StaticCheckAttributes(DeviceID dev, BaseEngine.DeviceInfo.EAttributes attr);


    //UIPLAYER
    public abstract void EnAPI_SetVolume_loc(int v);

    /// <summary>
    /// Selector values for EnAPI_ThGetState; each one requests a different piece of state text for
    /// a graph or device.
    /// </summary>
    public enum EStateMode
    {
      CriticalMessage = 0,
      MediaParamsShort = 1,
      MediaParamsLong = 2,
      Timeshift = 3,
      TunerStateForGraph = 4,
      TunerStateForDevice = 5,
      PlaybackFileName = 6,
      MediaChannelStatus = 7,
      BuffersInfo = 8,
      IsSyncRecording = 9,
      InpurtTraffic = 10,
      UtcStartTime = 11,
    }
    public abstract string EnAPI_ThMediaProperties(GraphID graphID);

    public virtual bool EnAPI_SetSyncRecordMode(bool en) { return false; }

    public abstract void EnAPI_AP_SetSettings(bool enabled, bool equalizerEnabled, int agcPeriudMS, bool agcFirstPeriud);
    public abstract bool EnAPI_AP_Equalizer_SetBands(int master, int b0, int b1, int b2, int b3, int b4, int b5, int b6, int b7, int b8, int b9);
    public abstract EAPState EnAPI_AP_IsPressent();
    public enum EAPState { None, PresentButWaitChannel, Present };
    public abstract bool EnAPI_AP_Specter_Enable(bool en);
    public abstract string EnAPI_AP_Specter_GetValues(int count, int max);

    //DEVICES + PROVIDERS
    public virtual bool EnAPI_Devices_ShowDialog(IntPtr wndOr0, DeviceID devID) { return false; }
    public virtual string EnAPI_Devices_GetMisInfo(DeviceID devID) { return null; }
    public virtual bool EnApi_Device_Diseq_DoCommand(DeviceID devid, EDiseq12PositionerCmd cmd, Int32 param) { return false; }
    public virtual bool EnApi_Device_PlaytimeParser_PatParserScanNewChannels(DeviceID devid, Dictionary<int, int> list) { return false; }


    //MODULES
    public virtual bool Module_ShowDialog(IntPtr wndOr0, EModuleListType type, string id, GraphID graphID) { return false; }
    public virtual bool Module_Set(EModuleListType type, string id) { return false; }
    public virtual bool Module_Set(EModuleListType type, List<ModuleInfo> list) { return false; }
    /// <summary>
    /// Without an override, every render id is reported as supported.
    /// </summary>
    public virtual EVideoRenderCaps EnAPI_Video_GetRenderSupportedCaps(string renderIDor0) { return EVideoRenderCaps.VRC_Supported; }
    public virtual void EnAPI_Video_SetParam(GraphID graphid, EVideoParamID paramID, int value) { }
    public enum EVideoParamID
    {
      Zoom = 1,
      Ratio = 2,
      LetterBox = 3,
      Format3D = 4,
      Brightness = 5,
      Contrast = 6,
      Saturation = 7,
      Hue = 8,
      Parallax = 9,
      ParentControlDialogMode = 10,

      MultiChannelRendering = 11,
    }
    public virtual int EnAPI_Video_GetParam(GraphID graphid, EVideoParamID paramID) { return 0; }


    ///BLIND SAN GETTER
    public virtual string EnAPI_Scanner_BlindStep(string provParam, string stepParams) { return null; }


    //CAM
    public virtual bool EnAPI_CIMenuCommand(ECIMenuCmd cmd, int slot, int answer_imenu, string answer_string) { return false; }
    public enum ECIMenuCmd
    {
      OpenMenu = 0,
      CloseMenu = 1,
      Answer = 2,
    }



    //MOSAIC 
    public virtual bool EnApi_MosaicRequest(int width, int height, int ChannelsCount, string channels) { return false; }

    //CPC
    public abstract bool EnAPI_SetSettings(string rec, string av, string dvb, string ts, string other, string lng);
    public abstract void EnAPI_SetCodecs(int possibility, string codecs, bool bRemuxForOpenMAX, bool bSavePictureFromPreviousChannel);
    public abstract string EnAPI_EnumCodecs(string type);
    public abstract bool EnAPI_ShowCodecProperties(IntPtr wndHandleOrNull, bool graph, string caption, string id);
    public abstract EEngineCodecsCaps EnAPI_GetEngineCodecsCaps();
    /// <summary>
    /// The values are distinct bits (1, 2, 4, 8), so a single result can combine several codec
    /// capabilities; None means none of them.
    /// </summary>
    public enum EEngineCodecsCaps
    {
      None = 0,
      Amcodec = 1,
      FFmpegAC3 = 2,
      FFmpegH265 = 4,
      FFmpeg = 8,
    }




    //GRAPHS
    public abstract bool EnAPI_Graph_Select(GraphID graphID);
    public abstract bool EnAPI_Graph_Close(GraphID graphID);
    public abstract string EnAPI_GraphsGetList();


    //DEVICES + PROVIDERS
    public abstract bool EnAPI_Scanner_Create(string providerParams, bool blindSearchMode);
    public abstract void EnAPI_Scanner_Destroy();
    public abstract bool EnAPI_Scanner_ScanTransponder(TransponderInfo tr);
    public abstract string EnAPI_Scanner_GetChannels(int fromIndex);
    public abstract string EnAPI_Scanner_GetDeliverySystemInfo();
    public abstract bool EnAPI_Scanner_DoAbort();
    public abstract string EnAPI_Scanner_UpdateChannel(string oldChannel);


    //TELETEXT
    public abstract bool EnAPI_Teletext_SetSettings(bool enableParser, int codepage);
    public abstract string EnAPI_Teletext_GetPage(int page, int subpage);
    public abstract string EnAPI_Teletext_GetPagesAccessMask();
    public abstract string EnAPI_Teletext_GetSubPagesAccessMask(int pagenum);
    public abstract string EnAPI_Teletext_GetState(long numberofupdate);
    public abstract void CPP_SaveText(string fname, string text, bool isAppnedOrNew);
    public abstract string CPP_GetMAC();


    public enum ECPDialogs
    {
      None = 0,
      Reg = 1,
      BDA = 2,
      Proxy = 3,
      NetworkRecommendations = 4,
    }
    public enum EDialogResult
    {
      OK = 0,
      OkRequestRestart = 1,
      ParamsNotCorrect = 2,
    }
    /// <summary>
    /// Fallback returns null, meaning there is no dialog data for this dialog and device.
    /// </summary>
    public virtual string Dialogs_Get(ECPDialogs dialogID, DeviceID devID) { return null; }
    /// <summary>
    /// Fallback rejects every submitted dialog with ParamsNotCorrect, so a platform without dialogs
    /// never accepts settings.
    /// </summary>
    public virtual EDialogResult Dialogs_Set(ECPDialogs dialogID, DeviceID devID, string data) { return EDialogResult.ParamsNotCorrect; }
  }
}

namespace CPC.Engines.ProgEngine
{
	/// <summary>
	/// Engine used by this application. Adds a one-second status timer and an equalizer built from
	/// the audio processor settings on top of the base engine.
	/// </summary>
	public class MeldaTraEngineCPC : MeldaTraEngine2
	{
		/// <summary>
		/// Exists only while the engine runs. Created by StartTimer, disposed and set to null by
		/// StopOrSuspend.
		/// </summary>
		private System.Timers.Timer _Timer;
		/// <summary>
		/// Built once in the constructor; graphs pass it to the UI player when asked for an
		/// equalizer.
		/// </summary>
		internal AndroidEngineEqualizer _AndroidEngineEqualizer;
		public MeldaTraEngineCPC(GraphID graphid, out bool ok, ref string err, bool bChromecastPlus, EnginePlatformApiCPCImp ap)
      : base(graphid, out ok, ref err, bChromecastPlus, ap)
		{
			// Created even when the base constructor reports ok == false.
			_AndroidEngineEqualizer = new AndroidEngineEqualizer(AudioProcessorSettings.APSettings);
		}
    public override bool Engine_Init(EngineInitParams prm, ref string err)
    {
			// On Windows_MeldaTra, base initialisation and AfterStartEngine are skipped
			// completely; the timer still starts and the method returns true.
			if (GlobalCPC.CpcPlatform != ECpcPlatform.Windows_MeldaTra) //to speed up for new start in native android
			{
				if (!base.Engine_Init(prm, ref err))
				{
					return false;
				}
				AudioProcessorSettings.APSettings.AfterStartEngine();
			}
			// Runs only after a successful base init or on the platform that skips it; when the
			// base init fails, the method returns false before any timer exists.
			StartTimer();
			return true;
    }
		public override void Engine_OnResume()
		{
			base.Engine_OnResume();
			// StopOrSuspend disposed the timer, so resuming has to create it again; StartTimer
			// does nothing if one still exists.
			StartTimer();
		}
		protected override void StopOrSuspend(bool isStillWorkingInBackground)
		{
			if (_Timer != null)
			{
				// Stops the timer before handing over to the base, so no tick can fire while the
				// engine shuts down or suspends.
				_Timer.Stop(); _Timer.Dispose(); _Timer = null;
			}

			base.StopOrSuspend(isStillWorkingInBackground);
		}
    protected override int GetBufferingMSSettings()
    {
      return EnginesSettings.BufferingMS;
    }

		public override GraphID Engine_SetChannel(GraphID graphID, Channel ch, List<ProviderParams> pp, DateTime utcStartTime, ESetChildChannelMode mode, EChannelPlaybackModeTag forcePlaybackWay)
		{
			GraphID r = base.Engine_SetChannel(graphID, ch, pp, utcStartTime, mode, forcePlaybackWay);
			// SpeedArchive is notified after the base call and regardless of the GraphID it
			// returns; that GraphID is passed back unchanged.
			SpeedArchive.OnSetChannel();
			return r;
		}

		/// <summary>
		/// Safe to call repeatedly; a second call while a timer exists neither creates a new one
		/// nor adds another handler.
		/// </summary>
		void StartTimer()
		{
			if (_Timer == null)
			{
				_Timer = new System.Timers.Timer();
				// Interval is in milliseconds, so the tick fires once per second.
				// System.Timers.Timer raises Elapsed on a thread-pool thread, not on the UI
				// thread.
				_Timer.Interval = 1000;
				_Timer.Elapsed += new System.Timers.ElapsedEventHandler(OnTimer);
				_Timer.Start();
			}
		}

		/// <summary>
		/// Runs on the timer's thread and refreshes the shared GraphPlaybackInfo snapshot that
		/// XtvGraph_GetGraphPlaybackInfo(true) returns.
		/// </summary>
		internal void OnTimer(Object source, System.EventArgs e)
		{
			GraphPlaybackInfo.UpdateStaticByTimer();
		}
	}
}

namespace CPC.Engines.ProgEngine
{
	/// <summary>
	/// One playback graph on MeldaTraEngine2. Turns engine string answers and back-API callbacks
	/// into application state, and routes dialogs and channel updates through the UI thread.
	/// </summary>
	class MeldaTraGraphCPC : MeldaTraGraph
	{
		/// <summary>
		/// Static, so it is shared by all graphs of this class; it serialises EnAPI_ThGetAllState2
		/// calls across every graph.
		/// </summary>
		static object g_csGet = new object();
		/// <summary>
		/// Written from the MediaPropertiesChanged callback and stays null until the first matching
		/// event arrives.
		/// </summary>
		MediaProperties _MediaProperties;

		public MeldaTraGraphCPC(MeldaTraEngine2 engine, GraphID graphID)
			: base(graphID)
		{
			// The engine registers the graph before its events are wired, and event handlers stay
			// subscribed until DoneEvents is called.
			engine.AddNewGraph(this);
			InitEvents(engine);
		}


		public override void XtvGraph_BeforeSetChannel(Channel ch)
		{
			base.XtvGraph_BeforeSetChannel(ch);
		}

		public override IUIPlayerForProgEngineManager CreatePlayerForProgEngineManager()
		{
			return CpcApi2.Owner.CreatePlayerForProgEngineManager(this, this._EnginePlatformApi.OsWrapper);
		}

		/// <summary> the engine answers "recording now[TAB]record possible" as 1/0 </summary>
		public override RecordPossibility GetRecordPossibility()
		{
			// Example answers: "1\t0" means recording now but no new record possible; "0" alone
			// gives false for both flags; a null answer gives null instead of an object.
			string s = this._EnginePlatformApi.OsWrapper.EnAPI_Record_GetPossibility(this.ID);
			if (s == null)
				return null;
			string[] a = s.Split('\t');
			RecordPossibility rp = new RecordPossibility();
			rp.m_bIsRecodingNow = a[0] == "1";
			// The length check keeps a one-field answer from indexing past the end of the array.
			rp.m_bPossibleRecord = a.Length > 1 && a[1] == "1";
			return rp;
		}

		/// <summary> what the engine last reported of this graph's media (MediaPropertiesChanged) </summary>
		public override MediaProperties GetMediaProperties(bool isShort)
		{
			// The isShort flag is ignored; both variants return the same stored object.
			return _MediaProperties;
		}

		public override string CreateScreenShot(string fname)
		{
			return this._EnginePlatformApi.OsWrapper.EnAPI_Graph_CreateScreenShot(this.ID, fname);
		}

		public override RecordProcessID StartRecord(string name, ref ERecordResult result)
		{
			// DateTime.MinValue as the end time marks the record as manual and open-ended.
			return StartRecord(name, DateTime.MinValue, 0, ref result);
		}

		/// <summary>
		/// The engine records on its own thread and answers the record number; a record without an
		/// end time is the manual one.
		/// </summary>
		public override RecordProcessID StartRecord(string name, DateTime utcEndOfClip, int finalAction, ref ERecordResult result)
		{
			// The remaining time is truncated and floored at zero. Example: an end 90.7 s from now
			// gives 90, and an end already in the past gives 0.
			bool open = utcEndOfClip == DateTime.MinValue;
			int seconds = open ? -1 : (int)Math.Max(0, (utcEndOfClip - DateTime.UtcNow).TotalSeconds);
			// The last argument is false, so useUiReceiver is never requested from here.
			string id = this._EnginePlatformApi.OsWrapper.EnAPI_Record_ThStart(this.ID, name, open, seconds, finalAction, false);
			int n;
			// A null or non-numeric answer sets Error and returns null; the caller must check
			// result as well as the returned id.
			if (id == null || !int.TryParse(id, out n))
			{
				result = ERecordResult.Error;
				return null;
			}
			result = ERecordResult.OK;
			// The parsed number together with this graph's ID identifies the record for later stop
			// and state calls.
			return new EngineWrapper.ProgEngine.XtvRecordProcessID(this.ID, n);
		}

		public override void InitEvents(MeldaTraEngine2 ownerEngine)
		{
			// The base handlers are registered first, then this class's back-API and static-event
			// handlers; DoneEvents removes them in a mirrored block.
			base.InitEvents(ownerEngine);

			//BACK API
			this._EnginePlatformApi._BackApi.NotSupportedChannel_AddEvent(new EngineBackApi.OnNotSupportedChannelHandler(BackApi_NotSupportedChannel));
			this._EnginePlatformApi._BackApi.RadioStatusText_AddEvent(new EngineBackApi.OnRadioStatusTextHandler(BackApi_RadioStatusText));

			// Static events reach every graph, so this handler and the media-properties handler
			// filter on the GraphID themselves.
			StaticEngineEvents.TunerStatusChanged_AddEvent(this.BackApi_TunerStatusChanged);

			//CPC
		  StaticEngineEvents.MediaPropertiesChanged_AddEvent(new StaticEngineEvents.OnMediaPropertiesHandler(BackApi_MediaPropertiesChanged));
			this._EnginePlatformApi._BackApi.UpdateDynamicUrl_AddEvent(new EngineBackApi.OnUpdateDynamicUrlHandler(BackApi_UpdateDynamicUrl));
			this._EnginePlatformApi._BackApi.OnPlaybackFinished_AddEvent(new EngineBackApi.OnPlaybackFinishedHandler(BackApi_OnPlaybackFinished));
			this._EnginePlatformApi._BackApi.ChannelTextInfo_AddEvent(new EngineBackApi.OnChannelTextInfoHandler(BackApi_OnChannelTextInfo));
		}

		public override void DoneEvents(bool isStillWorkingInBackground)
		{
			// The base handlers are removed first, then the handlers added in InitEvents.
			base.DoneEvents(isStillWorkingInBackground);

			//BACK API
			this._EnginePlatformApi._BackApi.NotSupportedChannel_RemoveEvent(new EngineBackApi.OnNotSupportedChannelHandler(BackApi_NotSupportedChannel));
			StaticEngineEvents.TunerStatusChanged_RemoveEvent(this.BackApi_TunerStatusChanged);

			//CPC
			this._EnginePlatformApi._BackApi.NotSupportedChannel_RemoveEvent(new EngineBackApi.OnNotSupportedChannelHandler(BackApi_NotSupportedChannel));
			this._EnginePlatformApi._BackApi.RadioStatusText_RemoveEvent(new EngineBackApi.OnRadioStatusTextHandler(BackApi_RadioStatusText));
		  StaticEngineEvents.MediaPropertiesChanged_RemoveEvent(new StaticEngineEvents.OnMediaPropertiesHandler(BackApi_MediaPropertiesChanged));
			this._EnginePlatformApi._BackApi.UpdateDynamicUrl_RemoveEvent(new EngineBackApi.OnUpdateDynamicUrlHandler(BackApi_UpdateDynamicUrl));
			this._EnginePlatformApi._BackApi.OnPlaybackFinished_RemoveEvent(new EngineBackApi.OnPlaybackFinishedHandler(BackApi_OnPlaybackFinished));
			this._EnginePlatformApi._BackApi.ChannelTextInfo_RemoveEvent(new EngineBackApi.OnChannelTextInfoHandler(BackApi_OnChannelTextInfo));
		}

		public override void XtvGraph_UpdateTimeShiftStatus(ref TimeShiftStatus tss)
		{
			// Reads the time-shift status of BaseEngine.CurrentGraph, not of this graph, and
			// replaces the caller's object when one exists.
			TimeShiftStatus t = BaseEngine.CurrentGraph.GetTimeShiftStatus();
			if (t != null)
			{
				tss = t;
			}
			else
			{
				// Without status only the view time is refreshed to now; all other fields of the
				// caller's object stay as they were.
				tss.m_UtcViewTime = DateTime.UtcNow;
			}
		}

		/// <summary>
		/// Pulls the full playback state from the engine, mirrors the signal into the current
		/// GraphStatus, feeds SpeedArchive and shows any critical message. Returns null while a
		/// channel change suppresses updates, or when the engine has no state.
		/// </summary>
		GraphPlaybackInfo TakeStateFromEngine(bool force)
		{
			// While a channel is being set, nothing is read and neither GraphStatus nor
			// SpeedArchive is touched.
			if (this.bSkipStateUpdateInSetChannelTime)
			{
				return null;
			}


			string criticalMessage = null;
			GraphPlaybackInfo info;
			lock (g_csGet)
			{
				info = this._EnginePlatformApi.EnAPI_ThGetAllState2(ref criticalMessage);
			}
			if (info != null)
			{
				if (!force)
				{
					GraphStatus current = GraphStatus.g_CurrentStatus;
					// GraphStatus is shared, so it is updated only when it refers to the current
					// graph or to this graph; with force set it is not updated at all.
					if (current.GraphID.IsCurrent || current.GraphID.Equals(this.ID))
					{
						current.SetState(info.Signal.m_NetworkStatus, info.Signal.m_LevelOrBufferingPercent);
					}
				}
				SpeedArchive.OnUpdate(info.Signal, force);
			}
			else
			{
				if (!force)
				{
					GraphStatus current = GraphStatus.g_CurrentStatus;
					if (current.GraphID.IsCurrent || current.GraphID.Equals(this.ID))
					{
						// No state from the engine is shown as Offline with a level of 0.
						current.SetState(ENetworkConnectionStatus.Offline, 0);
					}
				}
				// SpeedArchive receives null when there is no state, so it learns about a gap as
				// well as about values.
				SpeedArchive.OnUpdate(null, force);
			}
			if (criticalMessage != null)
			{
				// The engine's message may contain these placeholder tokens; they are removed so
				// they do not appear in the error dialog.
				criticalMessage = criticalMessage.Replace("@AUD_CODEC@", "");
				criticalMessage = criticalMessage.Replace("@AUD_RENDER@", "");
				criticalMessage = criticalMessage.Replace("@VID_CODEC@", "");
				criticalMessage = criticalMessage.Replace("@VID_RENDER@", "");
				criticalMessage = criticalMessage.Replace("#graphbuilder#", "");
				// The dialog is opened through Threads_UIRun because this method may run off the
				// UI thread.
				CpcApi2.Owner.Threads_UIRun(delegate() { CpcApi2.Owner.Dlg_ErrorText(criticalMessage); });
			}
			return info;
		}

		public override GraphPlaybackInfo XtvGraph_GetGraphPlaybackInfo(bool force)
		{
			// A forced request refreshes the shared snapshot and returns it; a plain request goes
			// to the engine through TakeStateFromEngine with force false.
			if (force)
			{
				GraphPlaybackInfo.UpdateStaticByTimer();
				return GraphPlaybackInfo.LastValue;
			}
			else
			{
				return TakeStateFromEngine(false);
			}
		}

    public override System.DateTime GetUtcStartChannelTime()
    {
      // Uses the static platform instance and the graph's unsafe id cast to UInt32; an empty or
      // null answer becomes DateTime.MinValue.
      String s = IEnginePlatformApi.g_EnginePlatformApi.EnAPI_ThGetState((UInt32)this.ID.UnsafeID, CPC.Engines.ProgEngine.IEnginePlatformApi.EStateMode.UtcStartTime);
      if (!String.IsNullOrEmpty(s)) { return JniTextConvertor.DateTimeFromStateString(s); }
      return DateTime.MinValue;
    }

		/// <summary> Pause goes to the engine, so its pause state is read there </summary>
		public override bool IsPaused()
		{
			return this._EnginePlatformApi.OsWrapper.EnAPI_Graph_IsPaused(this.ID);
		}

		public override BaseEngine.IEqualizerImplementation XtvGraph_GetEqualizer(bool force, out bool isPossibleNow)
		{
			// A direct cast, so an engine of another type raises an exception instead of giving
			// null; only a null engine reports that no equalizer is possible now.
			MeldaTraEngineCPC e = (MeldaTraEngineCPC)this.XtvGraph_GetEngine();
			if (e == null)
			{
				isPossibleNow = false;
				return null;
			}
			// The engine's equalizer is handed to the UI player, which decides what is returned
			// and sets isPossibleNow.
			return this._UIPlayerForProgEngineManager.Engine_GetEqualizer(force, out isPossibleNow, e._AndroidEngineEqualizer);
		}

		public override List<BaseEngine.StreamItem> Graph_GetAudioStreams(out int current)
		{
			// Set to -1 before the lookup so that an out value exists even if the lookup does not
			// assign one.
			current = -1;

			Channel ch = this.GetCurrentChannel();

			// Extra stream URLs for this graph's current channel are gathered without filtering
			// and merged with the channel's own streams.
			AdditionStreamUrlCollection c = AdditionStreamUrlManager.GetAdditionStreamUrlCollection(ch, this.ID, AdditionStreamUrlManager.EFilter.All);
			
			return AudioTypes.GetAllAudioStreamsOfChannel(ch, c, out current, false, false);
		}

		public override List<BaseEngine.StreamItem> Graph_GetSubtitles(out int current)
		{
			current = -1;
			
			Channel ch = this.GetCurrentChannel();

			AdditionStreamUrlCollection c = AdditionStreamUrlManager.GetAdditionStreamUrlCollection(ch, this.ID, AdditionStreamUrlManager.EFilter.All);
			
			// The same lookup as Graph_GetAudioStreams, with the fourth argument set to true.
			return AudioTypes.GetAllAudioStreamsOfChannel(ch, c, out current, true, false);
		}

		void BackApi_RadioStatusText(String text)
		{
			Channel ch = this.GetCurrentChannel();
			// When no channel is current, the text is filed under a default ChannelID.
			EPG.EpgInstance.MainStorage.AfterChannelTextInfo(ch == null ? default(ChannelID) : ch.m_ID, text);
		}

		void BackApi_NotSupportedChannel(String url, String typeOrNull, EngineBackApi.ENotSupportOperation operation, bool permanent)
		{
			// In screenshot mode, engine requests to switch players are ignored.
			if (GlobalCPC.bScreenShortMode)
			{
				return;
			}
			// The engine's permanent flag is overwritten, so every switch made here passes false.
			permanent = false;
			CpcApi2.Owner.Threads_UIRun(delegate()
				{
					// The playback parameters are read on the UI thread when the delegate runs,
					// not when the engine raised the event; if none exist, the player-switch cases
					// do nothing.
					SetChannelParams scp = CurrentChannelStore.GetCurrentPlaybackParams();
					switch (operation)
					{
						case EngineBackApi.ENotSupportOperation.TryMediaPlayer:
							if (scp != null)
							{
								PlaybackEnginesManager.SetPlaybackTagOfChannelAndSetChannel(scp, EChannelPlaybackModeTag.MediaPlayer, permanent, true);
							}
							break;
						case EngineBackApi.ENotSupportOperation.TryMediaPlayerPlus2:
							if (scp != null)
							{
								PlaybackEnginesManager.SetPlaybackTagOfChannelAndSetChannel(scp, EChannelPlaybackModeTag.MediaPlayerPlusTS, permanent, true);
							}
							break;
						case EngineBackApi.ENotSupportOperation.ExternalPlayer:
							if (scp != null)
							{
								// Picks one of two external-player tags depending on
								// EnginesSettings.bUseEngineForExternalPlayer.
								PlaybackEnginesManager.SetPlaybackTagOfChannelAndSetChannel(scp, EnginesSettings.bUseEngineForExternalPlayer ? EChannelPlaybackModeTag.uiMXPlayerPro : EChannelPlaybackModeTag.uiVlcPlayerDecoder, permanent, true);
							}
							break;
						case EngineBackApi.ENotSupportOperation.TryExoPlayer:
							if (scp != null)
							{
								PlaybackEnginesManager.SetPlaybackTagOfChannelAndSetChannel(scp, EChannelPlaybackModeTag.UiExoPlayer, permanent, true);
							}
							break;
						case EngineBackApi.ENotSupportOperation.ErrorMessageAc3:
						case EngineBackApi.ENotSupportOperation.ErrorMessageDts:
							// The first argument is true for AC3 and false for DTS. Operations not
							// listed here are ignored.
							CpcApi2.Owner.Dlg_NotSupportError(operation == EngineBackApi.ENotSupportOperation.ErrorMessageAc3, typeOrNull);
							break;
					}
				}
			);
		}

		void BackApi_TunerStatusChanged(GraphID graphID, ENetworkConnectionStatus s, int bufferLevel, int peers)
		{
      // Static tuner events arrive for every graph, so events for other graphs are dropped.
      if (!graphID.Equals(this.ID))
      {
        return;
      }
			GraphPlaybackInfo l = GraphPlaybackInfo.LastValue;
			if (l != null)
			{
				// Changes the shared LastValue snapshot in place, so readers see the new signal
				// before the next timer refresh.
				l.Signal.m_Peers = peers;
				l.Signal.m_NetworkStatus = s;
				l.Signal.m_LevelOrBufferingPercent = bufferLevel;
			}
			GraphStatus current = GraphStatus.g_CurrentStatus;
			if (current.GraphID.IsCurrent || current.GraphID.Equals(this.ID))
			{
				current.SetState(s, bufferLevel);
			}
		}

		void BackApi_MediaPropertiesChanged(GraphID graphID, MediaProperties mp)
		{
			if (!graphID.Equals(this.ID))
			{
				return;
			}
			// Stored before the UI work so GetMediaProperties sees the new value at once.
			_MediaProperties = mp;

			CpcApi2.Owner.Threads_UIRun(delegate()
				{
					// Skipped once the application is stopping, because the channel store may
					// already be torn down.
					if (CpcApi2.Owner.Threads_IsAppNotStoped())
					{
						Channel old = CurrentChannelStore.UI_GetCurrent_Channel(graphID);
						// The engine's current channel reflects the latest PMT; it is merged with
						// the stored channel's ID and written back only if both channels exist.
						Channel newPmt = this._EnginePlatformApi.EnAPI_Graph_GetChannel(this.ID);

						if (old != null && newPmt != null)
						{
							Channel c = newPmt;
							c = EngineFunctions.UpdateOldChannelAfterPmtScan(newPmt, old.m_ID);

							CurrentChannelStore.UpdateCurrentChannelAfterPmtParse(newPmt, c);
						}
					}
				}
			);
		}

		/// <summary>
		/// Does not filter on the graph id; the id is only passed on when file playback finishes.
		/// </summary>
		void BackApi_OnPlaybackFinished(BaseEngine.GraphID id, int frames, int durationMS, int scale100ms)
		{
			CpcApi2.Owner.Threads_UIRun(delegate()
				{
					// A non-negative frame count stops all playback and shows the speed result; a
					// negative count ends normal file playback.
					if (frames >= 0)
					{
						Main.SetCurrentChannel(SetChannelParams.ParamsForStopAll());
						CpcApi2.Owner.Dlg_SpeedResult(frames, durationMS, scale100ms);
					}
					else
					{
						CpcApi2.Owner.OnFinishFilePlayback(id);
					}
				}
			);
		}

		void BackApi_OnChannelTextInfo(BaseEngine.ChannelTextInfo info)
		{
			// Ignores text info for other graphs; accepted info is handed over on the UI thread
			// while the application is still running.
			if (!info.m_GraphID.Equals(this.ID))
			{
				return;
			}

			CpcApi2.Owner.Threads_UIRun(delegate()
				{
					if (CpcApi2.Owner.Threads_IsAppNotStoped())
					{
						EngineFunctions.OnChannelInformationFromStream(info);
					}
				}
			);
		}

		/// <summary>
		/// On the UI thread, asks the channel's provider for a fresh URL and, on success, sets the
		/// channel again on the engine for that graph.
		/// </summary>
		void BackApi_UpdateDynamicUrl(GraphID graphID, Channel ch)
		{
			CpcApi2.Owner.Threads_UIRun(delegate()
				{
					// The provider is found through the device part of the channel ID; without
					// one, only a log line is written.
					Provider p = ProvidersManager._m.FindProviderForDeviceID(ch.m_ID.m_DevID);
					if (p == null)
					{
						UILog.Log("OnUpdateDynamicUrl Error! No provider!");
					}
					else
					{
						Channel fromList = ChannelList._m.FindChannel(ch.m_ID);
						// The channel-list entry is cloned when present, so changes made by the
						// provider do not touch the list itself.
						if (fromList != null) { ch = fromList.CloneMe();  }
						DateTime st = CrossPlatformCpp.ChannelTime.GetTimeForOtt();
						if (p.UpdateDynamicUrlBeforeOpenChannel(new GetUrlBaseParams(graphID, ch, fromList, st, BaseTypes.EChannelPlaybackModeTag.None), new GetUrlBaseCommandResultImpl(), true))
						{
							ProviderParams pParams = p.ProviderParams;
							if (pParams!=null)
							{
								// The provider's parameters are cloned so the engine gets its own
								// copy; if the provider has none, the channel is not set again.
								pParams = pParams.Clone();
								List<ProviderParams> list = new List<ProviderParams>();
								list.Add(pParams);
								// Keeps the channel's own playback tag and uses the OTT time from
								// ChannelTime as the start time.
								Main.Engines.GetEngineByIDOrCurrent(graphID).Engine_SetChannel(graphID, ch, list, st, ESetChildChannelMode.Normal, (EChannelPlaybackModeTag)ch.m_PlaybackTag);
							}
						}
					}
				}
			);
		}

	}
}

namespace CPC.Engines.ProgEngine
{
  /// <summary>
  /// Static glue between the engine's static events and the application, plus helpers for creating
  /// graphs and reaching the engine's log.
  /// </summary>
  public class ProgEngineWrapperManager
  {
    public static void ResetChannelTextInfoHistory()
    {
      // Goes through the default platform instance, which must already exist.
      EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.OsWrapper.EnAPI_ResetChannelTextInfoHistory();
    }

    public static void Init()
    {
      // Remote-control and SendRemoteControlKey/System_TryRunAceStreamEngine handlers are hooked
      // only when an owner exists; the DVB-busy and EPG handlers are always hooked.
      if (CpcApi2.Owner != null)
      {
        StaticEngineEvents.OnRemoteControl += new StaticEngineEvents.OnRemoteControlKeyHandler(CpcApi2.Owner.SendRemoteControlKey);
        StaticEngineEvents.OnStartAceStream += new StaticEngineEvents.OnStartAceStreamHandler(CpcApi2.Owner.System_TryRunAceStreamEngine);
      }
      StaticEngineEvents.OnDVBDeviceBusy += OnDVBBusy;
      StaticEngineEvents.OnAddNewEvent += EPG.EpgInstance.AddNewEvent2;
    }

    /// <summary>
    /// Mirrors Init; the owner handlers are removed only if an owner exists at this point, so it
    /// should be the same owner that Init saw.
    /// </summary>
    public static void Done()
    {
      if (CpcApi2.Owner != null)
      {
        StaticEngineEvents.OnRemoteControl -= new StaticEngineEvents.OnRemoteControlKeyHandler(CpcApi2.Owner.SendRemoteControlKey);
        StaticEngineEvents.OnStartAceStream -= new StaticEngineEvents.OnStartAceStreamHandler(CpcApi2.Owner.System_TryRunAceStreamEngine);
      }
      StaticEngineEvents.OnDVBDeviceBusy -= OnDVBBusy;
      StaticEngineEvents.OnAddNewEvent -= EPG.EpgInstance.AddNewEvent2;
    }

    private static void OnDVBBusy()
    {
      // Shows the localized DVBDevice_Busy text on the UI thread.
      CpcApi2.Owner.Threads_UIRun(delegate () { CpcApi2.Owner.Dlg_ErrorText(Loc.g.GetString("DVBDevice_Busy")); });
    }

    public static void LogLine(string s)
    {
      // Writes nothing when no UI log exists.
      if (UILog._m != null) { UILog._m.WriteLine(s); }
    }

    public static BaseEngine.Graph CreateMeldaTraEngineGraph(GraphID graphID, IEnginePlatformApi api)
    {
      // Uses the engine that owns the id, or the current engine, and returns null when there is
      // none.
      IBaseEngine engine = Main.Engines.GetEngineByIDOrCurrent(graphID);
      if (engine == null)
      {
        return null;
      }
      // The constructor registers the graph with the engine and subscribes its event handlers.
      MeldaTraGraphCPC graph = new MeldaTraGraphCPC((MeldaTraEngine2)engine, graphID);
      if (!graphID.IsCurrent)
      {
        ((MeldaTraEngine2)engine).AddNewGraph(graph);
      }
      return graph;
    }

    public static string GetLogPath()
    {
      var r = LogsManager.LogPath;
      // Returns null when no log path is configured.
      return r?.GetPath();
    }
  }
}
