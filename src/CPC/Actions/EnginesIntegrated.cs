/*
 * Defines the action categories and numbered action codes, plus static helpers that start a
 * recording and apply video, stream and volume settings. The video helpers share one pattern: they
 * apply the setting to a graph's video window first, then find the current channel's entry in the
 * shared channel list by its ID, write the same setting onto that entry and quick-save it, so the
 * choice is kept per channel. When there is no current channel or no list entry, the window still
 * changes but nothing is saved. Record returns a process ID only when the graph actually starts
 * recording.
 */
using System;
using BaseEngine;
using BaseEngineCP;
using BaseTypes;
using ChList;
using EngineWrapper;
using ExchangeHub;
using ProvidersEngine;
using CPC.Customization;
using CPC.Engines;
using CPC.Engines.Settings;

namespace CPC.Actions
{
    public enum EActionType
    {
        None = 0,
        Cursor = 1,
        Numbers = 2,
        Sound = 3,
        Video = 4,
        Navigation = 5,
        ChangeChannel = 6,
        Service = 7,
        System = 8,
        Record = 9
    }
    /// <summary>
    /// Numbers are assigned by hand and are not in declaration order (TimeShiftStart is 42 while
    /// Stop is 4), and 58 to 67 are unused. Give a new member a number no member already has, and
    /// leave existing numbers unchanged wherever they are stored or cast as integers.
    /// </summary>
    public enum EAction
    {
        None = 0,
        Pause = 1,
        TimeShiftLeft = 2,
        TimeShiftRight = 3,
        TimeShiftStart = 42,
        TimeShiftEnd = 43,
        Stop = 4,
        VolumeUp = 5,
        VolumeDown = 6,
        Mute = 7,
        SwitchAudioTrack = 8,
        Subtitles = 9,
        SwitchRecord = 10,
        StartRecord = 11,
        StopRecord = 12,
        ChannelPlus = 13,
        ChannelMinus = 14,
        FavoriteStateSwitch = 26,
        LastChannel = 27,
        PIP = 44,
        ZoomIn = 15,
        ZoomOut = 16,
        SwitchRatio = 17,
        SwitchLetterBox = 18,
        Guide = 19,
        ChannelInfo = 20,
        ContextMenu = 21,
        ChannelList = 22,
        Exit = 23,
        Sleep = 24,
        UpdateCurrentChannelList = 25,
        Teletext = 28,
        History = 29,
        ToFavoritesChannelList = 30,
        PageUp = 31,
        PageDown = 32,
        AppWindowFullScreen = 33,
        AppWindowWindowedFullScreen = 34,
        Back = 35,
        OK = 36,
        Up = 37,
        Down = 38,
        Left = 39,
        Right = 40,
        PowerOff = 41,
        BrightnessPlus = 45,
        BrightnessMinus = 46,
        GuideDescriptionInfo = 47,
        SetChannelList = 48,
        SetChannel = 49,
        NewChannel = 50,
        BackgroudChannel = 51,
        BackgroudRecordChannel = 52,
        Hibernate = 53,
        V3DSwapLR = 54,
        V3DParallaxPlus = 55,
        Switch3D = 56,
        Num = 57, // цифры

        TogglePIP = 68,
        MeldaTra_ChannelListGui = 69,
        MeldaTra_OSDMenu = 70,
        TimeshiftPlay = 71,
        NormalWindowFullscreenMode = 72,
        NormalWindow = 73,
        TvModeWindow = 74,

        Screenshot = 75,
        SubtitlesOnOff = 76,
        CancelRecord = 77,
        HistoryForward = 78,
        HistoryBack = 79,
        V3DParallaxMinus = 80,
        Zoom = 81,
        MeldaTraSwitch = 82,
        DownloadVOD = 83
    }
    public class ActionsHelperFunctions
    {
        /// <summary>
        /// Returns null whenever no recording is started. rr starts at -1 cast to the enum and
        /// keeps that value on the null paths, except the limit case and a successful clip
        /// download; on the StartRecord path the graph sets it through the ref argument.
        /// </summary>
        public static BaseEngine.RecordProcessID Record(bool IsScheduler, Graph graph, ref string FileName, DateTime utcEndOfClip, BaseEngineCP.ESchedulerCommand finalAction, string fnameFormat, out ERecordResult rr, bool needDownload)
        {
            rr = (ERecordResult)(-1);

            var recDir = ProvidersEngineInterface.BackApi.GetRecordDirectoryAndAsk();
            if (recDir == null)
                return null;

            var ch = graph.GetCurrentChannel();

            // An empty FileName is replaced by one built from fnameFormat, the current channel,
            // its EPG item at the current UTC channel time (none when there is no channel) and the
            // local time. This happens before the limit check, so the caller's FileName is filled
            // in even when the method then returns null.
            if (string.IsNullOrEmpty(FileName))
            {
                Tools.RecordFileNameGenerator.EpgParams epgi = null;

                if (ch != null)
                    epgi = EPG.EpgInstance.GetEpgItemForRecord(ch.m_ID, CrossPlatformCpp.ChannelTime.UtcNow());

                FileName = Tools.RecordFileNameGenerator._m.Make(fnameFormat, ch, epgi, DateTime.Now);
            }

            if (!CpcApi2.Owner.CheckAndShowLimitMessage(false))
            {
                rr = ERecordResult.GRAPH_RECORD_LIMIT_NOTIFICATION_CLIPS_SAVE;
                return null;
            }

            {
                // A download request never starts a recording: a current channel whose clip
                // download succeeds yields GRAPH_RECORD_NEED_JUST_DOWNLOAD, and every other case
                // returns null with rr still at -1.
                if (needDownload)
                {
                    if (ch != null)
                    {
                        if (ClipsDownloadManager.TryRecordOverClipDownload(graph, ch, out _)) {
                            rr = ERecordResult.GRAPH_RECORD_NEED_JUST_DOWNLOAD;
                            return null;
                        }
                        else
                        {
                          return  null;
                        }
                   } //ch != null
                    return null;
                } //needDownload

                // FileName goes in as the requested name and comes back replaced by the name the
                // graph reports. Recordings started by the scheduler pass false for the argument
                // after rr.
                var recordID = graph.StartRecord(FileName, out FileName, ref rr, !IsScheduler, GlobalCPC.IsMediaStoreRecordingMode, utcEndOfClip, (int)finalAction);
                
                return recordID;
            }
        }
                
        public static void SetVideoWindowRatio(Graph gr, Ratio vr)
        {
            gr.VideoWindow_SetRatio(vr);

            Channel ch = gr.GetCurrentChannel();
            if (ch != null)
            {
                Channel chn = ChannelList._m.FindChannel(ch.m_ID);
                if (chn != null)
                {
                    chn.m_Ratio = vr;
                    ChannelList._m.TryQuickChannelSave(chn, chn.m_ID);
                }
            }
        }

        public static void SetVideoWindowZoom(Graph gr, int zoom)
        {
            // The saved zoom is read back from the window after the set, so the channel stores the
            // window's own value rather than the argument.
            gr.VideoWindow_SetZoom2(zoom);

            Channel ch = gr.GetCurrentChannel();
            if (ch != null)
            {
                Channel chn = ChannelList._m.FindChannel(ch.m_ID);
                if (chn != null)
                {
                    zoom = gr.VideoWindow_GetZoom();
                    chn.m_Zoom = zoom;
                    ChannelList._m.TryQuickChannelSave(chn, chn.m_ID);
                }
            }
        }
        public static void SetLetterBox(Graph gr, ELetterBox lb)
        {
            gr.VideoWindow_SetLetterBox(lb);

            // The channel comes from CurrentGraph, not from gr, so the letterbox is saved to
            // whichever channel CurrentGraph reports.
            Channel ch = CurrentGraph.GetCurrentChannel();
            if (ch != null)
            {
                Channel chn = ChannelList._m.FindChannel(ch.m_ID);
                if (chn != null)
                {
                    chn.m_LetterBox = lb;
                    ChannelList._m.TryQuickChannelSave(chn, chn.m_ID);
                }
            }
        }
        public static void Set3DFormat(Graph gr, E3DFormat v)
        {
            gr.VideoWindow_Set3DFormat(v);

            Channel ch = CurrentGraph.GetCurrentChannel();
            if (ch != null)
            {
                Channel chn = ChannelList._m.FindChannel(ch.m_ID);
                if (chn != null)
                {
                    // Right-left is applied to the window but stored as left-right.
                    if (v == E3DFormat.m3D_RL)
                        v = E3DFormat.m3D_LR;
                    chn.m_3DFormat = v;
                    // Among the helpers here, only this one also marks the channel's setting as
                    // user-changed.
                    chn.SetUserChangedFlag(EUserChangedFlags.Video3D, true);
                    ChannelList._m.TryQuickChannelSave(chn, chn.m_ID);
                }
            }
        }
        public static void IncreaseChannelCounter(Channel ch)
        {
            if (ch != null)
            {
                ch = ChannelList._m.FindChannel(ch.m_ID);
                if (ch != null)
                {
                    // The counter stops below ushort.MaxValue: at 65533 it becomes 65534, but at
                    // 65534 the test 65535 < 65535 fails and it stays, with no save and no
                    // popularity update.
                    if (ch.m_ChCounter + 1 < ushort.MaxValue)
                    {
                        ch.m_ChCounter++;
                        ChannelList._m.TryQuickChannelSave(ch, ch.m_ID);
                        MostPoularTreeView.stAfterChannelClick(ch);
                    }
                }
            }
        }
        public static void SetCurrentStream(StreamItem item)
        {
            // Both kinds of stream go to Tools.AudioTypes first, then IsSubtitles decides whether
            // the current graph gets a subtitle track or an audio track; item is used without a
            // null check.
            Tools.AudioTypes.SetCurrentStream(item);
            if (item.IsSubtitles)
                ProgEngineWrapper.Owner.FindGraphByID(GraphID.Current()).Graph_SetSubtitlesTrack(item);
            else
                ProgEngineWrapper.Owner.FindGraphByID(GraphID.Current()).Graph_SetAudioTrack(item);
        }
        public static void SetVolume2(int v, bool mute)
        {
            CpcEnginesOptions.Mute = mute;
            CpcEnginesOptions.Volume = v;
            // Muting sends 0 to the engine but keeps the stored volume: v = 40 with mute true
            // saves Volume 40 and sets the engine to 0, so clearing mute can send 40 again.
            CPC.Engines.ProgEngine.IEnginePlatformApi.g_EnginePlatformApi.EnAPI_SetVolume_loc(CpcEnginesOptions.Mute ? 0 : CpcEnginesOptions.Volume);
        }
    }
}
