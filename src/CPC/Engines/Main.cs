/*
 * Static front of playback. Start3 opens the engine log, creates one engine into Engines.Current,
 * and starts timeshift and the engine event wrappers. Later calls go through Engines.Current and
 * return empty results or do nothing while it is null. SetCurrentChannel is the one path for
 * stops, file playback and channels: it calls the engine first, then updates CurrentChannelStore,
 * history, the remote-control position, timeshift and the guide, and raises events in that order.
 * Stop and SwitchSubChannel route into it, and BeforeUseDVBOnCurrentEngine does so through Stop.
 * OnExit marks closing, clears the crash marker, stops every graph and then the engine.
 */
using System;
using System.Collections.Generic;
using BaseEngine;
using BaseTypes;
using CPC.Engines.ProgEngine;
using CPC.Engines.Settings;

namespace CPC.Engines
{
    /// <summary>
    /// The program's entry to playback: starts the engine, sets and stops channels and answers
    /// questions about the current graph. The engine itself is reached through
    /// EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.
    /// </summary>
    public static class Main
    {
        /// <summary>
        /// The engines of the program; graphs are asked for through them.
        /// </summary>
        public class EngineList
        {
            /// <summary>
            /// The only engine kept; every graph lookup goes to it.
            /// </summary>
            public IBaseEngine Current;

            public IBaseEngine GetEngineByIDOrCurrent(GraphID id)
            {
                // The id is not looked at: this always returns Current.
                return Current;
            }

            public void OnSelectGraph(GraphID id)
            {
                if (Current != null)
                    Current.OnSelectGraph(id);
            }

            public void OnCloseGraph(GraphID id)
            {
                if (Current != null)
                    Current.OnCloseGraph(id);
            }
        }

        /// <summary>
        /// Notes in the ini that a channel is being started, so a crash while starting it can be
        /// detected on the next run and that channel not started again automatically.
        /// </summary>
        public class ChannelCrashProtection
        {
            /// <summary>
            /// The crash marker is a bool under Controls/ChannelStarting in CpcEnginesOptions.Ini.
            /// </summary>
            const string SECTION = "Controls", KEY = "ChannelStarting";

            void Set(bool v)
            {
                if (CpcEnginesOptions.Ini != null)
                    CpcEnginesOptions.Ini.WriteBool(SECTION, KEY, v);
            }

            public bool IsNoCrashOnLastChannel()
            {
                // True when there is no ini or the marker is clear. A marker still set means the
                // last channel start was never cleared.
                return CpcEnginesOptions.Ini == null || !CpcEnginesOptions.Ini.ReadBool(SECTION, KEY, false);
            }

            /// <summary>
            /// Set before the engine is asked to play, so a crash during the start leaves it true.
            /// </summary>
            internal void OnSetChannel()
            {
                Set(true);
            }

            /// <summary> the channel has been playing for a while: it did not crash us </summary>
            public void OnTimer()
            {
                // Writes only when the marker is set, so repeated timer ticks do not rewrite the
                // ini.
                if (!IsNoCrashOnLastChannel())
                    Set(false);
            }

            public void OnAppExit()
            {
                Set(false);
            }
        }

        public delegate void OnPlaybackHandler(Channel channel, string fname, ESetChildChannelMode mode);
        public delegate void OnAfterChannelOrFileChangeHandler(GraphID graph, Channel ch, string fname, bool is_file, bool isCurrentChannel, bool usedEngine);
        public delegate void TryForecastVideoWindowBeforeSetChannelHandler(bool isRadio);
        public delegate void OnCreatePlaybackEngineHandler(bool ok, EPlaybackEngineType type);

        public static event OnPlaybackHandler OnSetChannelOrFile;
        public static event OnAfterChannelOrFileChangeHandler OnAfterChannelOrFileChange;
        public static event TryForecastVideoWindowBeforeSetChannelHandler TryForecastVideoWindowBeforeSetChannel;
        public static event OnCreatePlaybackEngineHandler OnCreatePlaybackEngine;

        public static EngineList Engines = new EngineList();
        public static ChannelCrashProtection CrashChannelProtection = new ChannelCrashProtection();
        /// <summary> the video window of the UI; set by the UI </summary>
        public static IVideoWindow g_IVideoWindow;
        public static bool bForceShowChannelInfoModeInLastSetChannel;

        /// <summary>
        /// Stays None until CreatePlaybackWayEngineIfNeed runs, which sets MeldaTraEngine.
        /// </summary>
        static EPlaybackEngineType _EngineMode = EPlaybackEngineType.None;
        static bool _bClosing;
        static bool _bChromecast;

        public static EPlaybackEngineType EngineMode { get { return _EngineMode; } }
        public static bool IsClosing { get { return _bClosing; } }
        public static bool IsChromecast { get { return _bChromecast; } }
        public static bool IsProgEngineWorking { get { return Engines.Current != null && _EngineMode == EPlaybackEngineType.MeldaTraEngine; } }
        public static bool IsExternalPlayer { get { return _EngineMode == EPlaybackEngineType.ExternalPlayer; } }
        public static bool IsVideoInApp { get { return !IsExternalPlayer && !_bChromecast; } }
        public static bool IsEqualizerPossible { get { return Engines.Current != null && Engines.Current.Engine_IsEqualizerPossible(); } }

        public static bool StartLogsIfNeed()
        {
            // The log is created once; later calls change nothing and always return true.
            if (Log.g_EngineLog == null)
                Log.g_EngineLog = new Tools.Log(LogsManager.LogPath, "Engine.txt", CpcEnginesOptions.bLogEnabled);
            return true;
        }

        /// <summary>
        /// Creates and starts the platform engine.
        /// </summary>
        public static void Start3()
        {
            StartLogsIfNeed();
            // No forcing here, so an engine that already exists is kept.
            CreatePlaybackWayEngineIfNeed(DeviceID.Empty(), null, EPlayerWay.Default, false, false);
            HybridTimeShift._m.Init();
            // the engine's events: guide events from the stream, device busy, remote keys (Done at exit)
            ProgEngine.ProgEngineWrapperManager.Init();
        }

        public static void CreatePlaybackWayEngineIfNeed(DeviceID dev, Channel ch, EPlayerWay way, bool bForce, bool bTest)
        {
            // An existing engine is replaced only when bForce is set.
            if (Engines.Current != null && !bForce)
                return;
            bool ok;
            string err = "";
            IBaseEngine engine;
            // The host creates the engine when it has its own kind; else the platform engine.
            if (CpcApi2.Owner != null)
                engine = CpcApi2.Owner.Engines_CreatePlaybackEngine(GraphID.Current(), EPlaybackEngineType.MeldaTraEngine, ref err);
            else
                engine = new ProgDvbEngine2(GraphID.Current(), out ok, ref err, EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi);
            // ok is true only for a created engine whose Engine_Init succeeds.
            ok = engine != null && engine.Engine_Init(new EngineInitParams(), ref err);
            if (!ok)
                Log.WriteLine("Engine start failed: " + err);
            // The engine is stored and the mode set even when the start failed; listeners learn
            // the result through ok.
            Engines.Current = engine;
            _EngineMode = EPlaybackEngineType.MeldaTraEngine;
            if (OnCreatePlaybackEngine != null)
                OnCreatePlaybackEngine(ok, _EngineMode);
        }

        public static GraphID SetCurrentChannel(SetChannelParams p)
        {
            IBaseEngine e = Engines.Current;
            // A null request or no engine returns Invalid and changes nothing.
            if (p == null || e == null)
                return GraphID.Invalid();
            bForceShowChannelInfoModeInLastSetChannel = p.bForceShowChannelInfo;
            var pp = new List<BaseEngine.ProviderParams>();

            switch (p.Operation)
            {
                // Each graph in the engine's description list gets a null channel, so all of them
                // stop.
                case SetChannelParams.EOperation.StopAll:
                    // every graph stops its channel; the engine runs on (OnExit stops it)
                    GraphDescriptionList all = e.Engine_GetGraphDescriptionList();
                    if (all != null && all.m_List != null)
                        foreach (GraphDescription d in all.m_List)
                            e.Engine_SetChannel(d.m_GraphID, null, pp, DateTime.MinValue, ESetChildChannelMode.Normal, EChannelPlaybackModeTag.None);
                    // The store is cleared before listeners hear of the stop.
                    CurrentChannelStore.OnStop(p, true);
                    // Listeners get null for both channel and file.
                    DnSetChannelOrFile(null, null);
                    return GraphID.Invalid();
                case SetChannelParams.EOperation.StopCurrent:
                    // Only the current graph stops, using the request's child-channel mode.
                    e.Engine_SetChannel(GraphID.Current(), null, pp, DateTime.MinValue, p.SetChildChannelMode, EChannelPlaybackModeTag.None);
                    CurrentChannelStore.OnStop(p, false);
                    DnSetChannelOrFile(null, null);
                    // Returns the Current marker rather than a concrete graph id.
                    return GraphID.Current();
            }

            GraphID g;
            // File or URL playback needs a non-empty Url; the speed-test operation is passed on as
            // a flag.
            if (p.Channel == null)
            {
                if (string.IsNullOrEmpty(p.Url))
                    return GraphID.Invalid();
                // If the engine refuses, this returns Invalid before the store, history or events
                // are touched.
                if (!e.Engine_PlaybackFile(p.Url, p.Operation == SetChannelParams.EOperation.FileSpeedTest))
                    return GraphID.Invalid();
                g = GraphID.Current();
            }
            else
            {
                // a protected channel plays only after the parental password (the dialog sets it again)
                if (!Storage.ParentControlBC._m.PCCheckChannel(p.Channel.m_ID, p))
                    return GraphID.Invalid();
                // Listeners learn whether the channel is radio before the engine starts it.
                if (TryForecastVideoWindowBeforeSetChannel != null)
                    TryForecastVideoWindowBeforeSetChannel(p.Channel.GetChannelType() == EChannelType.Radio);
                // The marker stays set until ChannelCrashProtection.OnTimer or OnAppExit clears
                // it, including when the engine then fails.
                CrashChannelProtection.OnSetChannel();
                // the engine gets the parameters of the channel's source (a copy)
                Providers.Provider prov = Providers.ProvidersManager._m.FindProviderForDeviceID(p.Channel.m_ID.m_DevID);
                if (prov != null && prov.ProviderParams != null)
                    pp.Add(prov.ProviderParams.Clone());
                // The channel's playback tag is cast to the engine's mode tag.
                g = e.Engine_SetChannel(GraphID.Current(), p.Channel, pp, p.utcTime, p.SetChildChannelMode, (EChannelPlaybackModeTag)p.Channel.m_PlaybackTag);
                // An invalid graph returns here, skipping the store, history, timeshift, guide and
                // events.
                if (g.IsInvalid)
                    return g;
            }

            // The store is updated first, so every step and handler after this sees the new
            // channel.
            CurrentChannelStore.OnSetChannel(p, g);
            // the history (back/forward, last channel) and the list position Ch+/- steps from
            if (p.Channel != null) Storage.ChannelsHistory._m.OnChannelChange(p.Channel.m_ID);
            else Storage.ChannelsHistory._m.OnFilePlayback(p.Url);
            // Updates the remote-control list position that Ch+/- steps from.
            Storage.RemoteControlPosition.OnSetChListPosition(p);
            // Timeshift switches to the new graph and refreshes from it.
            HybridTimeShift._m.OnChannelChange3(g, p.Channel);
            // the guide follows the channel (its current event, the status line), as the graph list refresh does
            if (p.Channel != null && EPG.EpgInstance.MainStorage.CurrentChannelID2.CompareIDes(p.Channel.m_ID) != 0)
                EPG.EpgInstance.OnChannelChange(p.Channel.m_ID, p.Channel.m_TunerType);
            if (OnSetChannelOrFile != null)
                OnSetChannelOrFile(p.Channel, p.Url, p.SetChildChannelMode);
            if (OnAfterChannelOrFileChange != null)
                OnAfterChannelOrFileChange(g, p.Channel, p.Url, p.Channel == null, true, true);
            return g;
        }

        /// <summary> plays another sub channel (stream variant) of the channel on the graph </summary>
        public static void SwitchSubChannel(GraphID graph, ushort subID, bool save)
        {
            // Returns without action when the graph has no stored channel.
            Channel ch = CurrentChannelStore.UI_GetCurrent_Channel(graph);
            if (ch == null)
                return;
            // A clone carries the new sub channel, so the stored channel changes only through the
            // normal set-channel path.
            ch = ch.CloneMe();
            ch.m_SubChannelID = subID;
            SetCurrentChannel(new SetChannelParams(ch, false));
        }

        public static void Stop(bool all)
        {
            // All stops every graph; otherwise only the current graph stops.
            SetCurrentChannel(all ? SetChannelParams.ParamsForStopAll() : SetChannelParams.ParamsForStopCurrent());
        }

        public static void DnSetChannelOrFile(Channel ch, string fname)
        {
            if (OnSetChannelOrFile != null)
                OnSetChannelOrFile(ch, fname, ESetChildChannelMode.Normal);
        }

        /// <summary> the DVB device is about to be used: a media player graph gives way </summary>
        public static void BeforeUseDVBOnCurrentEngine()
        {
            // Stops the current graph only when the engine mode is not the platform engine and
            // something is playing.
            if (!IsProgEngineWorking && IsAnyPlayback())
                Stop(false);
        }

        public static bool IsAnyPlayback()
        {
            // A request that is not playback, or no request after a stop, gives false.
            SetChannelParams p = CurrentChannelStore.GetCurrentPlaybackParams();
            return p != null && p.IsPlayback;
        }

        public static void OnExit()
        {
            // The closing flag is set before anything is torn down.
            _bClosing = true;
            CrashChannelProtection.OnAppExit();
            HybridTimeShift._m.Done();
            if (Engines.Current != null)
            {
                // Every graph is stopped before the engine itself is stopped.
                Stop(true);
                Engines.Current.Engine_Stop();
            }
        }

        public static void EngineSuspend()
        {
            if (Engines.Current != null)
                Engines.Current.Engine_OnSuspend(!CpcEnginesOptions.bStopEngineInBackground);
        }

        public static void OnResume()
        {
            if (Engines.Current != null)
                Engines.Current.Engine_OnResume();
        }

        public static Graph GetCurrentGraph()
        {
            return Engines.Current == null ? null : Engines.Current.Engine_GetCurrentGraph2();
        }

        public static Graph GetCurrentGraphForRedesign()
        {
            return GetCurrentGraph();
        }

        public static Graph GetGraph(GraphID id)
        {
            IBaseEngine e = Engines.GetEngineByIDOrCurrent(id);
            if (e == null)
                return null;
            // The Current marker asks for the engine's current graph; any other id is looked up by
            // id.
            return id.IsCurrent ? e.Engine_GetCurrentGraph2() : e.Engine_GetGraph(id);
        }

        public static bool IsCurrentGraphID(GraphID id)
        {
            // The Current marker always counts as the current graph.
            if (id.IsCurrent)
                return true;
            Graph g = GetCurrentGraph();
            return g != null && g.ID.Equals(id);
        }

        public static void AddNewGraphsIfNeedAndSelectCurrent(GraphDescription[] list, GraphID current)
        {
            if (Engines.Current != null)
                Engines.Current.AddNewGraphsIfNeedAndSelectCurrent(list, current);
        }

        public static bool Engine_IsSubtitlesPossible()
        {
            return Engines.Current != null && Engines.Current.Engine_IsSubtitlesPossible();
        }

        public static bool Engine_IsAudioSwitchPossible()
        {
            return Engines.Current != null && Engines.Current.Engine_IsAudioSwitchPossible();
        }

        public static MediaProperties CurrentGraph_GetMediaInfo()
        {
            Graph g = GetCurrentGraph();
            return g == null ? null : g.GetMediaProperties(false);
        }

        /// <summary> aspect ratio of the picture as the stream gives it </summary>
        public static Ratio CurrentGraph_GetAutoRatio()
        {
            MediaProperties mp = CurrentGraph_GetMediaInfo();
            // With no media info, Ratio(0) is returned.
            return mp == null ? new Ratio(0) : mp.m_AspectRatio;
        }

        public static GraphPlaybackInfo CurrentGraph_GetGraphPlaybackInfo()
        {
            Graph g = GetCurrentGraph();
            return g == null ? null : g.XtvGraph_GetGraphPlaybackInfo(false);
        }

        public static List<StreamItem> CurrentGraph_GetAudioStreams(out int current)
        {
            // With no graph, current stays -1 and the list is empty.
            current = -1;
            Graph g = GetCurrentGraph();
            return g == null ? new List<StreamItem>() : g.Graph_GetAudioStreams(out current);
        }

        public static List<StreamItem> CurrentGraph_GetSubtitles(out int current)
        {
            current = -1;
            Graph g = GetCurrentGraph();
            return g == null ? new List<StreamItem>() : g.Graph_GetSubtitles(out current);
        }

        public static IEqualizerImplementation GetEqualizer(bool force, out bool isPossibleNow)
        {
            // With no graph, isPossibleNow stays false and null is returned.
            isPossibleNow = false;
            Graph g = GetCurrentGraph();
            return g == null ? null : g.XtvGraph_GetEqualizer(force, out isPossibleNow);
        }

        public static bool IsPossibleRecord(GraphID id, ref RecordPossibility rp, bool clip, bool start)
        {
            Graph g = GetGraph(id);
            // rp is set to null when there is no graph or no possibility info. clip picks download
            // rather than record possibility.
            rp = g == null ? null : g.GetRecordPossibility();
            if (rp == null)
                return false;
            return clip ? rp.m_bPossibleDownload : rp.m_bPossibleRecord;
        }

        public static void DoRequestRecreateOfSurface(GraphID id)
        {
            Graph g = GetGraph(id);
            // The request is skipped when there is no graph or no video panel.
            IVideoPanelOfPlayer v = g == null ? null : g.XtvGraph_GetVideoPanelInterface();
            if (v != null)
                v.IVideoPanelOfPlayer_RequestRecreateOfSurface();
        }

        public static MySurfaceWrapper RequestSendOfSurface(GraphID id)
        {
            Graph g = GetGraph(id);
            IVideoPanelOfPlayer v = g == null ? null : g.XtvGraph_GetVideoPanelInterface();
            // Returns null when there is no graph or no video panel.
            return v == null ? null : v.IVideoPanelOfPlayer_RequestResendOfSurface();
        }
    }
}
