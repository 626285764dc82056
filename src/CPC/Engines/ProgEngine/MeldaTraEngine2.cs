/*
 * Implements IBaseEngine by encoding engine requests as strings for the platform wrapper
 * (_EnginePlatformApi.OsWrapper) and tracking per-graph UI players in a MeldaTraEngineGraphList.
 * Channel changes go through Engine_SetChannel and SetChannelJniHelper, which records the request
 * in the _Last* fields. The handler registered on the back API's BeforeStopOldChannelOnGraph later
 * passes those fields to the target graph. Engine_Init subscribes that handler only after the
 * platform starts, and StopOrSuspend unsubscribes it and detaches the graphs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseEngine;
using BaseTypes;
using ProviderParams = BaseEngine.ProviderParams;
using CPC.Engines.Settings;
using CPC.Customization;
using CPC.Engines;

namespace CPC.Engines.ProgEngine
{
    public abstract class MeldaTraEngine2 : IBaseEngine
    {
        /// <summary>
        /// Every graph lookup in this class goes through this list; it starts empty.
        /// </summary>
        protected MeldaTraEngineGraphList _GraphList;

        /// <summary>
        /// Buffering time passed to ProviderParamsToJni for each provider param in
        /// SetChannelJniHelper; Engine_SetTransponder passes 0 instead.
        /// </summary>
        protected abstract int GetBufferingMSSettings();
        protected EnginePlatformApiCPCImp _EnginePlatformApi;

        /// <summary>
        /// ok is always set to true and err is left untouched. No graph exists until AddNewGraph or
        /// AddNewGraphsIfNeedAndSelectCurrent adds one.
        /// </summary>
        public MeldaTraEngine2(GraphID graphid, out bool ok, ref string err, bool bChromecastPlus, EnginePlatformApiCPCImp api)
        {
            _EnginePlatformApi = api;
            _GraphList = new MeldaTraEngineGraphList(graphid, api);
            { ok = true; }
            // When true, SetChannelJniHelper uses the ChromecastPlus tag and ignores both the
            // channel's own tag and forcePlaybackWay.
            _bChromecastPlus = bChromecastPlus;
        }

        #region public virtual GraphID Engine_SetChannel(..)

        private bool _bChromecastPlus = false;

        /// <summary>
        /// The _Last* fields hold the most recent SetChannelJniHelper request, stop requests
        /// included; BackApi_BeforeStopOldChannelOnGraph reads the channel and the tag.
        /// </summary>
        private BaseTypes.Channel _LastSetChannel;
        private List<ProviderParams> _LastSetChannelParams;
        private ESetChildChannelMode _LastSetChannelMode;
        private EChannelPlaybackModeTag _LastForcePlaybackWay;
        private DateTime _LastUtcStartTime;
        /// <summary>
        /// Updated only on the non-stop path, so after a stop it still holds the tag of the
        /// previous channel.
        /// </summary>
        private EChannelPlaybackModeTag _LastSetChannelTag;

        /// <summary>
        /// Resolves the target graph for the helper, falling back to the current graph.
        /// isChannelChanged from the platform is forwarded to the listener.
        /// </summary>
        public virtual GraphID Engine_SetChannel(GraphID graphID, BaseTypes.Channel ch, List<ProviderParams> pp, DateTime utcStartTime, ESetChildChannelMode mode, BaseTypes.EChannelPlaybackModeTag forcePlaybackWay)
        {
            MeldaTraGraph graph = this._GraphList.GetByIDorCurrent(graphID);
            bool isChannelChanged;
            var EEE = SetChannelJniHelper(graph, graphID, ch, pp, utcStartTime, mode, forcePlaybackWay, out isChannelChanged);
            // Resolves the graph again from the GraphID the platform returned, which can differ
            // from graphID (a stop returns GraphID.Current()).
            graph = this._GraphList.GetByIDorCurrent(EEE);
            if (graph != null)
                graph.XtvGraph_AfterSetChannel();

            // OnlyTestForChild requests never notify the listener.
            if (OnAfterChannelOrFileChange != null && mode != ESetChildChannelMode.OnlyTestForChild)
                OnAfterChannelOrFileChange(EEE, ch, null, false, isChannelChanged);
            return EEE;
        }
        #endregion

        #region Engine_PlaybackFile

        /// <summary>
        /// Returns false without notifying when the platform rejects the file. On success the
        /// listener gets the current graph ID, a null channel, and true for both is_file and
        /// isCurrentChannel. isTest is passed through, and a test run also notifies.
        /// </summary>
        public bool Engine_PlaybackFile(string fname, bool isTest)
        {
            if (!_EnginePlatformApi.OsWrapper.EnAPI_PlaybackFile(fname, isTest))
                return false;

            if (OnAfterChannelOrFileChange != null)
                OnAfterChannelOrFileChange(BaseEngine.GraphID.Current(), null, fname, true, true);

            return true;
        }

        #endregion

        #region Engine_SetTransponder

        /// <summary>
        /// Encodes the transponder, the provider params (buffering 0) and the EPG channel to
        /// strings, and returns the TimeSpan the platform call gives back.
        /// </summary>
        public TimeSpan Engine_SetTransponder(BaseTypes.TransponderInfo tr, ProviderParams p, Channel EpgChannel)
        {
            String sti = JniTextConvertor.TransponderInfoParamsToJni(tr);
            string pp = JniTextConvertor.ProviderParamsToJni(p, 0);
            string jniSelectedEPGChannelString = JniTextConvertor.JniFromChannel(EpgChannel);

            return _EnginePlatformApi.OsWrapper.EnAPI_SetTransponder(sti, pp, jniSelectedEPGChannelString);
        }
        #endregion

        #region Engine_GetCurrentGraph, Engine_GetGraph

        /// <summary>
        /// The list's Current falls back to the first graph when none is selected, so this is null
        /// only when there are no graphs.
        /// </summary>
        public Graph Engine_GetCurrentGraph2()
        {
            return _GraphList.Current;
        }

        /// <summary>
        /// Exact match only; returns null when no graph has this ID.
        /// </summary>
        public Graph Engine_GetGraph(GraphID grid)
        {
            return _GraphList.GetByID(grid);
        }

        /// <summary>
        /// Unknown IDs fall back to the current graph.
        /// </summary>
        public Graph Engine_GetGraphOrCurrent(GraphID grid)
        {
            return _GraphList.GetByIDorCurrent(grid);
        }
        #endregion

        #region management of list of graphs

        public void OnSelectGraph(GraphID id)
        {
            _GraphList.OnSelectGraph(id);
        }

        public void OnCloseGraph(GraphID id)
        {
            _GraphList.OnCloseGraph(id);
        }

        /// <summary>
        /// Passes this engine along with the descriptions; the list creates the missing graphs and
        /// selects the current one.
        /// </summary>
        public void AddNewGraphsIfNeedAndSelectCurrent(GraphDescription[] list, GraphID current)
        {
            _GraphList.AddNewGraphsIfNeedAndSelectCurrent(list, current, this);
        }

        public void AddNewGraph(MeldaTraGraph newgr)
        {
            _GraphList.AddNewGraph(newgr);
        }
        #endregion

        #region SetChannel helpers
        /// <summary>
        /// Takes one of two paths. A stop tells the graph's UI player first, then stops graphID on
        /// the platform and returns GraphID.Current(); isChannelChanged stays false. Otherwise the
        /// channel, its provider params and its extra fields are encoded and sent with a numeric
        /// playback mode, and the GraphID the platform returns is the result.
        /// </summary>
        protected GraphID SetChannelJniHelper(MeldaTraGraph graph, GraphID graphID, Channel ch, List<ProviderParams> pp, DateTime utcStartTime, ESetChildChannelMode mode, BaseTypes.EChannelPlaybackModeTag forcePlaybackWay, out bool isChannelChanged)
        {
            isChannelChanged = false;

            _LastSetChannel = ch;
            _LastSetChannelParams = pp;
            _LastSetChannelMode = mode;
            _LastUtcStartTime = utcStartTime;
            _LastForcePlaybackWay = forcePlaybackWay;

            var g = GraphID.Invalid();
            // For example, a channel with an empty m_Url and m_SID 0 in Normal mode stops
            // playback; the same channel in any other mode goes to EnAPI_SetChannel.
            if ((ch == null || (string.IsNullOrEmpty(ch.m_Url) && ch.m_ID.m_SID == 0)) && mode == ESetChildChannelMode.Normal)
            {
                if (graph != null)
                    graph._UIPlayerForProgEngineManager.OnStopChannel();

                _EnginePlatformApi.OsWrapper.EnAPI_StopChannel(graphID);
                g = GraphID.Current();
            }
            else
            {
                { _LastSetChannelTag = _bChromecastPlus ? EChannelPlaybackModeTag.ChromecastPlus : PlaybackEnginesManager.GetChannelPlaybackTag(ch, forcePlaybackWay); }

                // Several provider params are joined with "||||", so two params give "A||||B". A
                // null or empty list sends an empty string.
                string jniProviderParamsString = "";
                if (pp != null)
                    foreach (var p in pp)
                    {
                        if (jniProviderParamsString != "")
                            jniProviderParamsString += "||||";

                        jniProviderParamsString += JniTextConvertor.ProviderParamsToJni(p, GetBufferingMSSettings());
                    }
                string jniAddChannelString = JniTextConvertor.JniFromChannel(ch);
                // Only the first provider param, or null when there is none, feeds the extra
                // fields.
                string jniChannelExtFieldsParamsToJni = JniTextConvertor.ChannelExtFieldsParamsToJni(pp != null && pp.Count > 0 ? pp[0] : null, ch);

                // Maps the tag to the int mode sent to the platform. FFmpeg maps to FFmpegTV,
                // never to FFmpegRadio, and any tag without a case here sends None (0).
                EEnginePlayBackMode mod = EEnginePlayBackMode.None;
                switch (_LastSetChannelTag)
                {
                    case EChannelPlaybackModeTag.FFmpeg: mod = EEnginePlayBackMode.FFmpegTV; break;
                    case EChannelPlaybackModeTag.OpenMAX: mod = EEnginePlayBackMode.OpenMAX; break;
                    case EChannelPlaybackModeTag.MediaCodec: mod = EEnginePlayBackMode.MediaCodec; break;
                    case EChannelPlaybackModeTag.AMCodec: mod = EEnginePlayBackMode.AMCodec; break;
                    case EChannelPlaybackModeTag.MediaPlayerPlusTS: mod = EEnginePlayBackMode.MediaPlayerPlusTS; break;
                    case EChannelPlaybackModeTag.MediaPlayerPlusHLS: mod = EEnginePlayBackMode.MediaPlayerPlusHLS; break;
                    case EChannelPlaybackModeTag.ChromecastPlus: mod = EEnginePlayBackMode.ChromecastPlus; break;
                    case EChannelPlaybackModeTag.ExternalPlayerPlus: mod = EEnginePlayBackMode.ExternalPlayerPlus; break;
                }

                DateTime utcTime_TEST = DateTime.UtcNow;
                // DateTime.MinValue means no start time and is sent as 0; any other value goes as
                // a Windows file time (100 ns ticks since 1601 UTC).
                long llutcStartTime = utcStartTime == DateTime.MinValue ? 0 : utcStartTime.ToFileTimeUtc();

                // The counter is pre-incremented, so the first request is numbered 1.
                // BackApi_BeforeStopOldChannelOnGraph hands its latest value to the UI player.
                g = _EnginePlatformApi.OsWrapper.EnAPI_SetChannel(graphID, jniAddChannelString, jniProviderParamsString, jniChannelExtFieldsParamsToJni, llutcStartTime, mode, (int)mod, ++g_IDOfSetChannelOperation, out isChannelChanged);
            }
            return g;
        }
        #endregion

        #region bool IsSubtitlesPossible(), ...

        /// <summary>
        /// These answers are constants: subtitles, audio switching and the equalizer are always
        /// reported as possible.
        /// </summary>
        public bool Engine_IsSubtitlesPossible()
        {
            return true;
        }

        public bool Engine_IsAudioSwitchPossible()
        {
            return true;
        }

        public bool Engine_IsEqualizerPossible()
        {
            return true;
        }

        /// <summary>
        /// A total recreate is never requested.
        /// </summary>
        public bool Engine_IsRequestTotalRecreate()
        {
            return false;
        }

        #endregion

        #region void Engine_Stop(), ..., 

        /// <summary>
        /// Steps run in this order: unsubscribe the before-stop handler so later channel switches
        /// no longer reach the graphs, tear down each graph's UI part, then destroy the scanner API
        /// (whose base Destroy clears its AfterScanTransponder subscribers).
        /// </summary>
        protected virtual void StopOrSuspend(bool isStillWorkingInBackground)
        {
            this._EnginePlatformApi._BackApi.BeforeStopOldChannelOnGraph_RemoveEvent(BackApi_BeforeStopOldChannelOnGraph);
            this.DestroyUIPartOfEngineWithoutAPI(isStillWorkingInBackground);

            this._EnginePlatformApi._ScannerAPI.Destroy();
        }

        /// <summary>
        /// Iterates over a snapshot, so changes to the list made during DoneEvents do not affect
        /// the loop.
        /// </summary>
        public void DestroyUIPartOfEngineWithoutAPI(bool isStillWorkingInBackground)
        {
            List<MeldaTraGraph> temp = new List<MeldaTraGraph>();
            temp.AddRange(this._GraphList.All);
            foreach (var gr in temp)
            {
                gr.DoneEvents(isStillWorkingInBackground);
            }
        }

        /// <summary>
        /// Runs preinit with the log path and log flag, then Start, and stops at the first failure
        /// with err carrying the message. The before-stop handler is subscribed only after both
        /// succeed; StopOrSuspend removes it again.
        /// </summary>
        public virtual bool Engine_Init(EngineInitParams prm, ref string err)
        {
            bool ok = _EnginePlatformApi.PreinitIfNeed(prm, ProgEngineWrapperManager.GetLogPath(), CpcEnginesOptions.LogEnabled, ref err);

            if (ok)
            {
                ok = _EnginePlatformApi.Start(ref err);
                if (ok)
                {
                    this._EnginePlatformApi._BackApi.BeforeStopOldChannelOnGraph_AddEvent(BackApi_BeforeStopOldChannelOnGraph);
                }
            }

            return ok;
        }

        /// <summary>
        /// Looks up the graph by ID, then a graph whose own ID is the current marker, and does
        /// nothing if neither exists. It then gives that graph the last requested channel and tag
        /// together with the latest operation number.
        /// </summary>
        private void BackApi_BeforeStopOldChannelOnGraph(GraphID id)
        {
            var g = _GraphList.GetByIDorZeroGraphs(id);
            g = _GraphList.GetByIDorZeroGraphs(id);

            if (g != null)
            {
                g.XtvGraph_BeforeSetChannel(_LastSetChannel);
                g._UIPlayerForProgEngineManager.BeforeSetChannel(_LastSetChannelTag, (int)MeldaTraEngine2.g_IDOfSetChannelOperation, _LastSetChannel);
            }
        }

        /// <summary>
        /// Delegates to the static settings class; no engine state is involved.
        /// </summary>
        public void Engine_ApplySettings()
        {
            ProgDvbEngineSettings.ApplySettingsAndCodecs();
        }


        /// <summary>
        /// StopOrSuspend(false) clears the surface of every graph, the platform engine is stopped,
        /// and then each graph's video panel is told the engine disconnected. A snapshot of the
        /// list is iterated here as well.
        /// </summary>
        public void Engine_Stop()
        {
            this.StopOrSuspend(false);
            _EnginePlatformApi.OsWrapper.EnAPI_Stop();

            List<MeldaTraGraph> temp = new List<MeldaTraGraph>();
            temp.AddRange(this._GraphList.All);
            foreach (var gr in temp)
            {
                gr.DisconnectEngine();
            }
        }

        /// <summary>
        /// Notifies the platform only when the last suspend kept a background channel. The flag is
        /// static and is not cleared here, so a second resume without a new suspend notifies again.
        /// </summary>
        public virtual void Engine_OnResume()
        {
            if (_SuspendedWithBackgroundChannel)
            {
                this._EnginePlatformApi.OsWrapper.EnAPI_Engine_OnAppState(BaseEngine.EApplicationState.Resume);
            }
        }


        /// <summary>
        /// When isStillWorkingInBackground is true, surfaces are kept (DoneEvents skips clearing
        /// them) and the platform receives Suspend. When false, surfaces are cleared and no state
        /// is sent. In both cases the handler is unsubscribed, the scanner destroyed, and every
        /// graph's video panel disconnected.
        /// </summary>
        public void Engine_OnSuspend(bool isStillWorkingInBackground)
        {
            this.StopOrSuspend(isStillWorkingInBackground);
            if (isStillWorkingInBackground)
                this._EnginePlatformApi.OsWrapper.EnAPI_Engine_OnAppState(BaseEngine.EApplicationState.Suspend);

            // Exactly one of the two flags is true afterwards; Engine_OnResume reads the
            // background one.
            _SuspendedWithBackgroundChannel = isStillWorkingInBackground;
            _SuspendedWithNormalChannel = !isStillWorkingInBackground;


            foreach (MeldaTraGraph gr in this._GraphList.All)
            {
                gr.DisconnectEngine();
            }

        }

        #endregion

        #region Engine_GetScannerAPI, Engine_GetTeletextAPI
        public EngineScannerApi Engine_GetScannerAPI()
        {
            return this._EnginePlatformApi._ScannerAPI;
        }

        public TeletextApi Engine_GetTeletextAPI()
        {
            return this._EnginePlatformApi._TeletextAPI;
        }
        #endregion

        #region Engine_GetNotNetDevices(), Engine_StartDevices

        /// <summary>
        /// onlyStarted selects StartedNotNet; otherwise the full non-network list is requested.
        /// </summary>
        public List<BaseEngine.DeviceInfo.DeviceInfo> Engine_GetNotNetDevices(bool onlyStarted)
        {
            return _EnginePlatformApi.GetNotNetDevices(onlyStarted ? BaseEngine.EModuleListType.StartedNotNet : BaseEngine.EModuleListType.FullListNotNet);
        }

        public bool Engine_StartDevices(List<BaseEngine.DeviceInfo.DevDllNameID> list)
        {
            return _EnginePlatformApi.StartDevices(list);
        }

        #endregion

        #region Engine_GetGraphDescriptionList

        public GraphDescriptionList Engine_GetGraphDescriptionList()
        {
            return this._EnginePlatformApi.EnAPI_GraphsGetList2();
        }
        #endregion

        #region plugins
        /// <summary>
        /// Asks the platform for the plugin module list as text and parses it into a menu tree.
        /// </summary>
        public PluginMenuItem Plugins_GetMenu()
        {
            return JniTextConvertor.Text2PluginsMenus(_EnginePlatformApi.OsWrapper.EnAPI_Devices_GetList(EModuleListType.Plugins));
        }


        /// <summary>
        /// Sends WM_COMMAND (273) with the menu id as wParam; m_ShowWindowCounter is raised for the
        /// duration of the send and lowered afterwards.
        /// </summary>
        public void Plugins_SendMenuCmd(int id)
        {
            PluginMenuItem.m_ShowWindowCounter++;
            _EnginePlatformApi.OsWrapper.EnAPI_SendWmMessage(273, new IntPtr(id), IntPtr.Zero); //0x0111=WM_COMMAND
            PluginMenuItem.m_ShowWindowCounter--;
        }

        #endregion

        public static string MeldaTraEngineName = "MeldaTra Engine";

        #region OnAfterChannelOrFileChange
        /// <summary>
        /// For channels, isCurrentChannel carries the platform's isChannelChanged; for files it is
        /// always true.
        /// </summary>
        public delegate void OnAfterChannelOrFileChangeHandler(GraphID graph, BaseTypes.Channel ch, string fname, bool is_file, bool isCurrentChannel);
        /// <summary>
        /// A static delegate field rather than an event: assignment replaces the handler, it is
        /// shared by all engine instances, and null means no notification.
        /// </summary>
        public static OnAfterChannelOrFileChangeHandler OnAfterChannelOrFileChange = null;
        #endregion
        /// <summary>
        /// Incremented once per non-stop SetChannelJniHelper call.
        /// </summary>
        public static int g_IDOfSetChannelOperation = 0;
        private static bool _SuspendedWithNormalChannel = false;
        /// <summary>
        /// Static, so the suspend state spans engine instances.
        /// </summary>
        private static bool _SuspendedWithBackgroundChannel = false;
    }
}
