/*
 * Receives text and bitmap subtitles from engine events for one playback graph and hands them to
 * overridable methods on the UI thread. Subtitles are cleared once they have been shown longer
 * than the configured time. The constructor subscribes to the engine and channel-change events and
 * starts a one-second timer, and OnDestroy undoes all of that. _LastShow holds when something was
 * last shown, with DateTime.MaxValue meaning nothing is waiting to be cleared.
 * _bApplicationNotStopped, read under lock, lets UI work queued before OnDestroy skip its drawing.
 * Subclasses draw by overriding SetLines3 and UpdateBitmap, whose base versions do nothing.
 */
using CPC;
using CPC.Engines;
using CPC.Engines.Settings;
using CPC.PlatformDepended;
using System;
using System.Timers;
using UIC.PlatformDepended.API;

namespace UIC.Managers
{
    public class BaseSubtitlesReceiverManager
    {
        /// <summary>
        /// Starts as default(DateTime), so the first timer tick finds it expired, clears once and
        /// parks it at MaxValue.
        /// </summary>
        private DateTime _LastShow; // when last set visible
        protected System.Timers.Timer _Timer;
        Boolean _bApplicationNotStopped = true;//for sure
        /// <summary>
        /// Only events for this graph are shown. OnCurrentGraphChanged replaces it when the channel
        /// or graph changes.
        /// </summary>
        BaseEngine.GraphID _GraphID;
        public BaseSubtitlesReceiverManager(BaseEngine.GraphID GraphID)
        {
            this._GraphID = GraphID;
            StaticEngineEvents.TextSubtitles += BackApi_TextSubtitles;
            StaticEngineEvents.BitmapSubtitles += BackApi_BitmapSubtitles;

            _Timer = new System.Timers.Timer();
            _Timer.Interval = 1000;
            _Timer.Elapsed += OnTimer;
            _Timer.Start();

            CurrentChannelStore.OnAfterCurrentChannelChangedOrSelectGraph += OnCurrentGraphChanged;
        }
        public void OnCurrentGraphChanged(BaseEngine.GraphID graph, BaseTypes.Channel ch)
        {
            _GraphID = graph;
            // Clears the old graph's text so it does not stay on screen for the new one.
            SetLines3(0, null);
        }
        public virtual void OnDestroy()
        {
            // Set under lock so a UI callback that is already queued sees the stop and skips
            // drawing.
            lock (this)
            {
                _bApplicationNotStopped = false;
            }

            CurrentChannelStore.OnAfterCurrentChannelChangedOrSelectGraph -= OnCurrentGraphChanged;
            // The null check makes a second OnDestroy call do nothing.
            if (_Timer != null)
            {
                StaticEngineEvents.BitmapSubtitles -= BackApi_BitmapSubtitles;
                StaticEngineEvents.TextSubtitles -= BackApi_TextSubtitles;
                _Timer.Stop();
                _Timer.Dispose();
                _Timer = null;
            }
        }

        private void BackApi_BitmapSubtitles(BaseEngine.GraphID graphID, BaseEngine.BitmapSubtitlesParams p)
        {
            if (!_GraphID.Equals(graphID)) return;
            if (!CPC.Engines.Settings.EnginesSettings.bEnableSubtitles) return;

            // The native bitmap is converted on the event's thread, before the work is queued to
            // the UI thread.
            if (p != null) p.FrameworkBitmap = UIC.PlatformDepended.API.FrameworkFunctions.ConvertNativeBitmapToPlatform(p);


            Sync.UIRunAsync(() =>
            {
                lock (this)
                {
                    if (_bApplicationNotStopped)
                    {
                        UpdateBitmap(p);
                        if (p != null)
                        {
                            _LastShow = DateTime.UtcNow;
                        }
                        else
                        {
                            // A null bitmap means a clear and parks the timer, which then has
                            // nothing to expire.
                            _LastShow = DateTime.MaxValue;
                        }
                    }
                    else
                    {
                        // After OnDestroy the bitmap is no longer drawn, so it is disposed here.
                        if (p != null) p.Dispose();
                    }
                }
            });
        }

        private void BackApi_TextSubtitles(BaseEngine.GraphID graphID, int charsPerLine, string lines)
        {
            if (!_GraphID.Equals(graphID)) return;
            if (!CPC.Engines.Settings.EnginesSettings.bEnableSubtitles) return;

            Sync.UIRunAsync(() =>
            {
                lock (this)
                {
                    if (_bApplicationNotStopped)
                    {
                        SetLines3(charsPerLine, lines);

                        // Null or empty text counts as a clear and parks the timer, like a null
                        // bitmap.
                        if (!String.IsNullOrEmpty(lines))
                        {
                            _LastShow = DateTime.UtcNow;
                        }
                        else
                        {
                            _LastShow = DateTime.MaxValue;
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Runs on a timer thread every second, while the age check and the clearing run on the UI
        /// thread. Example: if SubtitlesShowTime were 4 s, text shown just after a tick is cleared
        /// about 5 s later, by the first tick that finds it older than 4 s.
        /// </summary>
        public void OnTimer(object source, EventArgs e)
        {
            lock (this)
            {
                if (_LastShow == DateTime.MaxValue) return;

                Sync.UIRunAsync(() =>
                {
                    TimeSpan ts = DateTime.UtcNow - _LastShow;

                    if (ts > AVSettings.SubtitlesShowTime)
                    {
                        // Parked before clearing, so later ticks skip until new subtitles arrive.
                        _LastShow = DateTime.MaxValue;

                        lock (this)
                        {
                            if (_bApplicationNotStopped)
                            {
                                try
                                {
                                    // Exceptions from a subclass's clearing are swallowed, so the
                                    // queued timer action ends quietly.
                                    SetLines3(0, null);//clear
                                }
                                catch
                                {
                                }
                            }
                        }

                    }
                });
            }
        }

        protected virtual void SetLines3(int charsPerLine, String lines)
        {
        }
        protected virtual void UpdateBitmap(BaseEngine.BitmapSubtitlesParams p)
        {
        }
    }
}
