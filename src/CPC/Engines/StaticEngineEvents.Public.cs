/*
 * Exposes engine notifications as static events whose accessors forward to paired _AddEvent and
 * _RemoveEvent methods, and adds two events managed here. FirstUpdateRecordState filters the
 * UpdateRecordState stream down to the first report per record, tracked in _Announced, which is
 * also that filter's lock. PlaybackFinished is a plain event raised through DoPlaybackFinished.
 */
using BaseEngine;

namespace CPC.Engines
{
    /// <summary>
    /// The engine events as plain events; each routes to the locked _AddEvent/_RemoveEvent pair.
    /// </summary>
    public partial class StaticEngineEvents
    {
        public static event OnMediaPropertiesHandler MediaPropertiesChanged
        {
            add { MediaPropertiesChanged_AddEvent(value); }
            remove { MediaPropertiesChanged_RemoveEvent(value); }
        }

        public static event OnTunerStatusHandler TunerStatusChanged
        {
            add { TunerStatusChanged_AddEvent(value); }
            remove { TunerStatusChanged_RemoveEvent(value); }
        }

        public static event OnUpdateRecordStateHandler UpdateRecordState
        {
            add { UpdateRecordState_AddEvent(value); }
            remove { UpdateRecordState_RemoveEvent(value); }
        }

        public static event OnTextSubtitlesHandler TextSubtitles
        {
            add { TextSubtitles_AddEvent(value); }
            remove { TextSubtitles_RemoveEvent(value); }
        }

        public static event OnDvbEpgPressentHandler DvbEpgPresent
        {
            add { OnDvbEpgPressent_AddEvent(value); }
            remove { OnDvbEpgPressent_RemoveEvent(value); }
        }

        static OnUpdateRecordStateHandler _FirstUpdateRecordState;
        static readonly System.Collections.Generic.List<RecordProcessID> _Announced = new System.Collections.Generic.List<RecordProcessID>();

        /// <summary> the first state report of each record </summary>
        public static event OnUpdateRecordStateHandler FirstUpdateRecordState
        {
            add
            {
                lock (_Announced)
                {
                    // The filter handler is added to UpdateRecordState whenever this event has no
                    // subscribers at the time of the add.
                    if (_FirstUpdateRecordState == null)
                        UpdateRecordState_AddEvent(OnFirstUpdate);
                    _FirstUpdateRecordState += value;
                }
            }
            remove { lock (_Announced) _FirstUpdateRecordState -= value; }
        }

        static void OnFirstUpdate(RecordProcessID id, ERecordUpdateType state, string fname, CPC.Scheduler.ESchedulerCommand finishCommand)
        {
            OnUpdateRecordStateHandler h;
            lock (_Announced)
            {
                // For one id, a non-end report is delivered and stored, later reports are dropped,
                // and Finished removes the id without being delivered, so a reused id is announced
                // again; an end report for an unseen id is delivered but not stored.
                bool end = state == ERecordUpdateType.Finished || state == ERecordUpdateType.RecordStopedFromEngine;
                if (_Announced.Contains(id))
                {
                    if (end)
                        _Announced.Remove(id);
                    return;
                }
                if (!end)
                    _Announced.Add(id);
                // Copies the handler inside the lock and calls it after release, so handlers run
                // without holding _Announced.
                h = _FirstUpdateRecordState;
            }
            if (h != null)
                h(id, state, fname, finishCommand);
        }

        public delegate void OnPlaybackFinishedHandler(GraphID graphID);
        public static event OnPlaybackFinishedHandler PlaybackFinished;

        /// <summary> a file or stream played to its end </summary>
        public static void DoPlaybackFinished(GraphID graphID)
        {
            // Takes a local copy so that an unsubscribe between the null check and the call cannot
            // leave a null delegate to invoke.
            OnPlaybackFinishedHandler h = PlaybackFinished;
            if (h != null)
                h(graphID);
        }
    }
}
