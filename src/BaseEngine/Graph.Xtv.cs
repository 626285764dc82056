using System;
using System.Collections.Generic;
using BaseTypes;
using CPC.Engines;
using CPC.Engines.ProgEngine;

namespace BaseEngine
{
    /// <summary>
    /// The playback part of a graph: identity, video window state and the calls engines
    /// override. The base keeps the video window values itself and plays nothing.
    /// </summary>
    public partial class Graph
    {
        GraphID _ID = GraphID.Invalid();
        Ratio _Ratio;
        ELetterBox _LetterBox;
        int _Zoom = 100;
        E3DFormat _3DFormat;
        bool _bPaused;
        bool _bParentControlDialog;
        Channel _SettingChannel;

        /// <summary> true while the graph switches channel; its state reports are not used then </summary>
        public bool bSkipStateUpdateInSetChannelTime;

        protected Graph(GraphID id)
            : this()
        {
            _ID = id;
        }

        public GraphID ID { get { return _ID; } }

        public GraphID GetID()
        {
            return _ID;
        }

        public void XtvSetGraphID(GraphID id)
        {
            _ID = id;
        }

        public virtual IBaseEngine XtvGraph_GetEngine()
        {
            return null;
        }

        public virtual bool IsPipSupported()
        {
            return false;
        }

        /// <summary> makes this graph the one the user sees and controls </summary>
        public virtual void Select(bool multiWindowControl = false)
        {
            IBaseEngine e = XtvGraph_GetEngine();
            if (e != null)
                e.OnSelectGraph(_ID);
        }

        public virtual bool Pause()
        {
            _bPaused = !_bPaused;
            return true;
        }

        public virtual bool IsPaused()
        {
            return _bPaused;
        }

        /// <summary> the engine moves this graph's timeshift view (as SetEngineVideoParam) </summary>
        public virtual bool NavChangePosition(TimeSpan delta_time, int generation)
        {
            EnginePlatformApiCPCImp a = EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi;
            return !_ID.IsMediaPlayer && a != null && a.OsWrapper != null && a.OsWrapper.EnAPI_Graph_ChangePosition(_ID, (int)delta_time.TotalSeconds, generation);
        }

        public virtual DateTime GetUtcStartChannelTime()
        {
            return DateTime.MinValue;
        }

        public virtual MediaProperties GetMediaProperties(bool isShort)
        {
            return null;
        }

        public virtual GraphPlaybackInfo XtvGraph_GetGraphPlaybackInfo(bool force)
        {
            return null;
        }

        public virtual void XtvGraph_UpdateTimeShiftStatus(ref TimeShiftStatus tss)
        {
        }

        public virtual void XtvGraph_SetVideoPanelInterface(IVideoPanelOfPlayer ipi)
        {
        }

        public virtual IVideoPanelOfPlayer XtvGraph_GetVideoPanelInterface()
        {
            return null;
        }

        public bool IsVideoWindowPressent()
        {
            return XtvGraph_GetVideoPanelInterface() != null;
        }

        public virtual IEqualizerImplementation XtvGraph_GetEqualizer(bool force, out bool isPossibleNow)
        {
            isPossibleNow = false;
            return null;
        }

        public virtual void Graph_SetVolume(float volumeLog, float volumeLine)
        {
        }

        public virtual List<StreamItem> Graph_GetAudioStreams(out int current)
        {
            current = -1;
            return new List<StreamItem>();
        }

        public virtual List<StreamItem> Graph_GetSubtitles(out int current)
        {
            current = -1;
            return new List<StreamItem>();
        }

        public virtual bool Graph_SetAudioTrack(StreamItem item)
        {
            return false;
        }

        public virtual bool Graph_SetSubtitlesTrack(StreamItem item)
        {
            return false;
        }

        /// <summary> called before the engine switches this graph to ch </summary>
        public virtual void XtvGraph_BeforeSetChannel(Channel ch)
        {
            _SettingChannel = ch;
            _bPaused = false;
            bSkipStateUpdateInSetChannelTime = true;
        }

        public virtual void XtvGraph_AfterSetChannel()
        {
            _SettingChannel = null;
            bSkipStateUpdateInSetChannelTime = false;
        }

        public virtual void XtvGraph_BeforeStop()
        {
            _bPaused = false;
        }

        /// <summary> null when the graph plays nothing </summary>
        public virtual MediaChannelStatus GetMediaChannelStatus()
        {
            GraphPlaybackInfo i = XtvGraph_GetGraphPlaybackInfo(false);
            if (i == null)
                return null;
            return new MediaChannelStatus
            {
                m_bTrafficPresent = i.Signal != null && i.Signal.m_TrafficCounter > 0,
                m_bCrypted = i.bIsCrypted2,
                m_bNoKey = i.bNoKey
            };
        }

        /// <summary>
        /// Records to name (newName: the file used); a set utcEndOfClip ends the record and then
        /// runs finalAction. A manual record becomes the graph's manual record.
        /// </summary>
        public virtual RecordProcessID StartRecord(string name, out string newName, ref ERecordResult result, bool isManual, bool mediaStoreMode, DateTime utcEndOfClip, int finalAction)
        {
            newName = name;
            RecordProcessID id = utcEndOfClip > DateTime.UtcNow
                ? StartRecord(name, utcEndOfClip, finalAction, ref result)
                : StartRecord(name, ref result);
            if (id != null && isManual)
                m_ManualRecordProcessID = id;
            return id;
        }

        /// <summary> saves the current picture to fname; the file written, or null </summary>
        public virtual string CreateScreenShot(string fname)
        {
            return null;
        }

        public RecordProcessID GetManualRecordProcessID()
        {
            return m_ManualRecordProcessID;
        }

        /// <summary> while the password dialog is up the engine hides this graph's video </summary>
        public void ParentControlDialogMode(bool on)
        {
            _bParentControlDialog = on;
            EnginePlatformApiCPCImp a = EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi;
            if (!_ID.IsMediaPlayer && a != null && a.OsWrapper != null)
                a.OsWrapper.EnAPI_Video_SetParam(_ID, IEnginePlatformApi.EVideoParamID.ParentControlDialogMode, on ? 1 : 0);
        }

        public virtual Ratio VideoWindow_GetRatio()
        {
            return _Ratio;
        }

        public virtual void VideoWindow_SetRatio(Ratio r)
        {
            _Ratio = r;
            SetEngineVideoParam(IEnginePlatformApi.EVideoParamID.Ratio, r.Value);
        }

        public virtual ELetterBox VideoWindow_GetLetterBox()
        {
            return _LetterBox;
        }

        public virtual void VideoWindow_SetLetterBox(ELetterBox lb)
        {
            _LetterBox = lb;
            SetEngineVideoParam(IEnginePlatformApi.EVideoParamID.LetterBox, (int)lb);
        }

        public virtual int VideoWindow_GetZoom()
        {
            return _Zoom;
        }

        public virtual void VideoWindow_SetZoom2(int percent)
        {
            _Zoom = percent;
            SetEngineVideoParam(IEnginePlatformApi.EVideoParamID.Zoom, percent);
        }

        /// <summary> the engine's video window of this graph takes the value (as ParentControlDialogMode) </summary>
        void SetEngineVideoParam(IEnginePlatformApi.EVideoParamID id, int value)
        {
            EnginePlatformApiCPCImp a = EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi;
            if (!_ID.IsMediaPlayer && a != null && a.OsWrapper != null)
                a.OsWrapper.EnAPI_Video_SetParam(_ID, id, value);
        }

        public virtual E3DFormat VideoWindow_Get3DFormat()
        {
            return _3DFormat;
        }

        public virtual void VideoWindow_Set3DFormat(E3DFormat f)
        {
            _3DFormat = f;
        }
    }
}
