/*
 * Caches the timeshift status of one graph for the UI; this is the current graph until
 * OnChannelChange3 names another. Init marks it ready and calls Refresh, which copies a fresh
 * TimeShiftStatus from the graph. Refresh raises PauseStateChanged and OnLimitedDurationChanged
 * only when those flags flip, and raises AfterTimeShiftStateChanged on every call.
 * NavChangePosition, Pause and Play act on the graph and then refresh, so the cache follows. After
 * Done, Enabled and IsPausePossible stay false until Init runs again.
 */
using System;
using BaseEngine;
using BaseTypes;

namespace CPC.Engines
{
    /// <summary>
    /// Timeshift state of the current graph as the UI shows it: buffer bounds, view position and
    /// pause. Refresh reads it from the graph; NavChangePosition and Pause act on the graph.
    /// </summary>
    public class HybridTimeShift
    {
        public delegate void OnPauseStateHandler(bool pause);
        public delegate void OnLimitedDurationChangedHandler(bool limited);
        public delegate void AfterTimeShiftStateChangedHandler(int generation);

        public static HybridTimeShift _m = new HybridTimeShift();

        /// <summary>
        /// This is the jump length used by Play "+" and "-".
        /// </summary>
        public static TimeSpan m_TimeshiftStep = TimeSpan.FromSeconds(30);
        public static TimeSpan m_TimeshiftLargeStep = TimeSpan.FromMinutes(5);
        /// <summary> longest span the time scale shows </summary>
        public static TimeSpan m_MaxScaleDuration = TimeSpan.FromHours(3);
        /// <summary> do not offer the provider archive on the time scale </summary>
        public static bool bDisableArchive;

        public event OnPauseStateHandler PauseStateChanged;
        public event OnLimitedDurationChangedHandler OnLimitedDurationChanged;
        public event AfterTimeShiftStateChangedHandler AfterTimeShiftStateChanged;

        /// <summary>
        /// Replaced with a fresh status on each Refresh and on Done.
        /// </summary>
        BaseEngine.TimeShiftStatus _Status = new BaseEngine.TimeShiftStatus(true);
        GraphID _Graph = GraphID.Current();
        bool _bInited;
        bool _bPaused;
        bool _bLimited;

        public DateTime UtcBeginTime { get { return _Status.m_UtcBeginTime; } }
        public DateTime UtcEndTime { get { return _Status.m_UtcEndTime; } }
        public DateTime UtcViewTime { get { return _Status.m_UtcViewTime; } }
        public DateTime UtcRecordTime { get { return _Status.m_UtcRecordTime; } }
        public float BufferUsedInPercent { get { return _Status.m_BufferUsedPercent; } }
        public int TimeShiftGeneration { get { return _Status.m_Generation; } }

        /// <summary> where the provider's buffer starts, else the buffer begin </summary>
        public DateTime ProviderBufferStartOrBegin
        {
            // DateTime.MinValue means the graph gave no provider start.
            get { return _Status.m_UtcProviderStartTime != DateTime.MinValue ? _Status.m_UtcProviderStartTime : _Status.m_UtcBeginTime; }
        }

        public bool Enabled
        {
            // Needs Init and a non-empty buffer. Example: begin 10:00 and end 10:00 gives false.
            get { return _bInited && _Status.m_UtcBeginTime != DateTime.MinValue && _Status.m_UtcEndTime > _Status.m_UtcBeginTime; }
        }

        public bool IsFile2 { get { return _Status.m_Type == BaseEngine.EPlaybackType.PT_File; } }
        public bool IsFile { get { return IsFile2; } }
        public bool IsFileOld { get { return IsFile2; } }
        public bool IsFileTimeShiftMode { get { return IsFile2; } }
        /// <summary>
        /// Files can pause even without a timeshift buffer.
        /// </summary>
        public bool IsPausePossible { get { return _bInited && (Enabled || IsFile2); } }
        public bool IsLastPausedState { get { return _bPaused; } }
        public bool IsLimitedDuration { get { return _bLimited; } }
        public bool IsPressentTimeShiftButNotArchive { get { return Enabled && !IsFile2; } }

        public string CurrentLongTime
        {
            // Empty string while there is no view time.
            get { return UtcViewTime == DateTime.MinValue ? "" : UtcViewTime.ToLocalTime().ToLongTimeString(); }
        }

        public string CurrentTimeAndDateText
        {
            // The "g" format is short date plus short time in the current culture.
            get { return UtcViewTime == DateTime.MinValue ? "" : UtcViewTime.ToLocalTime().ToString("g"); }
        }

        public void Init()
        {
            // The flag is set before Refresh, so Enabled can already be true when the listeners
            // run.
            _bInited = true;
            Refresh();
        }

        public void Done()
        {
            _bInited = false;
            _Status = new BaseEngine.TimeShiftStatus(true);
        }

        /// <summary>
        /// Restores the static steps, scale length and archive flag; the cached status is not
        /// touched.
        /// </summary>
        public void SetDefaultSettings()
        {
            m_TimeshiftStep = TimeSpan.FromSeconds(30);
            m_TimeshiftLargeStep = TimeSpan.FromMinutes(5);
            m_MaxScaleDuration = TimeSpan.FromHours(3);
            bDisableArchive = false;
        }

        Graph GetGraph()
        {
            return Main.GetGraph(_Graph);
        }

        /// <summary> reads the state from the graph and tells the listeners </summary>
        public void Refresh()
        {
            Graph g = GetGraph();
            // Starts from a fresh status each time, so with no graph the state is empty and
            // Enabled is false.
            BaseEngine.TimeShiftStatus s = new BaseEngine.TimeShiftStatus(true);
            if (g != null)
                g.XtvGraph_UpdateTimeShiftStatus(ref s);
            _Status = s;

            // A missing graph counts as not paused.
            bool paused = g != null && g.IsPaused();
            if (paused != _bPaused)
            {
                _bPaused = paused;
                if (PauseStateChanged != null)
                    PauseStateChanged(paused);
            }
            // Limited when the buffer end is known and the span is shorter than
            // m_MaxScaleDuration. Example: a 40 min buffer against 3 h gives true.
            bool limited = s.m_UtcEndTime != DateTime.MinValue && s.m_UtcEndTime - s.m_UtcBeginTime < m_MaxScaleDuration;
            if (limited != _bLimited)
            {
                _bLimited = limited;
                if (OnLimitedDurationChanged != null)
                    OnLimitedDurationChanged(limited);
            }
            // Raised on every refresh, even when nothing changed.
            if (AfterTimeShiftStateChanged != null)
                AfterTimeShiftStateChanged(s.m_Generation);
        }

        public void OnChannelChange3(GraphID graph, Channel ch)
        {
            _Graph = graph;
            // Clearing the flag first means PauseStateChanged fires with true if the new graph is
            // paused. If it is not paused, no event fires, even if the old graph was paused.
            _bPaused = false;
            Refresh();
        }

        /// <summary> moves the view to utcTime; false when the graph refused </summary>
        public bool NavChangePosition(DateTime utcTime, int generation)
        {
            Graph g = GetGraph();
            if (g == null)
                return false;
            // The graph gets an offset from the cached view time, not an absolute time. Example:
            // view 10:00:00 and target 10:00:30 give +30 s.
            bool ok = g.NavChangePosition(utcTime - UtcViewTime, generation);
            Refresh();
            return ok;
        }

        public void Pause()
        {
            Graph g = GetGraph();
            // Refreshes only when the graph reports success.
            if (g != null && g.Pause())
                Refresh();
        }

        /// <summary> continues after a pause, or jumps by the step named in param ("+", "-", "end") </summary>
        public void Play(string param)
        {
            // Each jump passes a generation one past the current one. "end" jumps to the buffer
            // end. Any other param calls Pause while paused and does nothing otherwise.
            if (param == "+")
                NavChangePosition(UtcViewTime + m_TimeshiftStep, TimeShiftGeneration + 1);
            else if (param == "-")
                NavChangePosition(UtcViewTime - m_TimeshiftStep, TimeShiftGeneration + 1);
            else if (param == "end")
                NavChangePosition(UtcEndTime, TimeShiftGeneration + 1);
            else if (_bPaused)
                Pause();
        }

        public void Stop()
        {
            // Goes through Main's stop-current path, which also clears the current graph's entry
            // in CurrentChannelStore.
            Main.SetCurrentChannel(SetChannelParams.ParamsForStopCurrent());
        }

        /// <summary>
        /// Archive range of a channel: from the archive depth of its record time to now.
        /// </summary>
        public static bool GetArchiveBounds(Channel ch, ref DateTime utcBegin, ref DateTime utcEnd)
        {
            // On false, the ref values are left unchanged.
            if (bDisableArchive || ch == null || ch.ArchiveRecordTime <= TimeSpan.Zero)
                return false;
            utcEnd = DateTime.UtcNow;
            // Example: an ArchiveRecordTime of 2 days gives a range from now minus 2 days to now.
            utcBegin = utcEnd - ch.ArchiveRecordTime;
            return true;
        }
    }
}
