/*
 * Shows live format information for the current playback: transport, video, audio and subtitle
 * streams, traffic speed and lost bytes, plus renderer names when Windows codec mode is on.
 * UpdateInfo rewrites the stream labels once at construction and again whenever the engine reports
 * changed media properties or a new channel or file, each time posted to the UI thread. A
 * one-second timer separately posts UpdateTrafficInfo. The _Disposed flag, checked under
 * lock(this) on both the timer thread and the UI thread, stops traffic updates once BeforeDestroy
 * has run.
 */
using System.Text;
using UIC.UIElementModels;
using System.Threading;
using CPC.Engines;
using UIC.AppWindows;
using CPC.Customization;

namespace UIC.DialogPanels.Other
{
    class ChannelFormatInfoDlgPanel : BaseDlgPanel
    {
        LabelModel _TransportLabel;
        LabelModel _AudioLabel;
        LabelModel _VideoLabel;
        LabelModel _SubtitlesLabel;
        LabelModel _TrafficLabel;
        LabelModel _LostedTrafficLabel;

        /// <summary>
        /// Created only in Windows codec mode and null otherwise; UpdateInfo tests
        /// _VideoRendererLabel to cover both of them.
        /// </summary>
        LabelModel _AudioRendererLabel;
        LabelModel _VideoRendererLabel;

        /// <summary>
        /// Calls OnTimer on a thread-pool thread, first immediately and then every 1000 ms, until
        /// disposed.
        /// </summary>
        Timer _Timer;
        /// <summary>
        /// Set by BeforeDestroy and read under lock(this), so no traffic text is written after
        /// disposal.
        /// </summary>
        bool _Disposed;
        bool _bChildWindowMode;
        /// <summary>
        /// Localized prefix for the lost-bytes label, resolved once when the panel is created.
        /// </summary>
        string _LostedStd = CPC.Loc.g.GetString("BytesAreLost") + ": ";

        public ChannelFormatInfoDlgPanel(BaseDlgPanel.ContextParams cp)
            : base(cp)
        {
            
            _TransportLabel = new LabelModel(this, Creator.RootGroup, "", true, true, false);

            _VideoLabel = new LabelModel(this, Creator.RootGroup, "", true, true, false);

            _AudioLabel = new LabelModel(this, Creator.RootGroup, "", true, true, false);

            _SubtitlesLabel = new LabelModel(this, Creator.RootGroup, "", true, true, false);

            UIC.UIElementModels.UIElementModelsViewCreator.Factory.CreateVerticalDivForButtonsView(this.Creator.RootGroup);

            _TrafficLabel = new LabelModel(this, Creator.RootGroup, "", true, true, false);

            _LostedTrafficLabel = new LabelModel(this, Creator.RootGroup, "", true, true, false);

            if (CPC.Customization.GlobalCPC.IsWinCodecsMode)
            {
                UIC.UIElementModels.UIElementModelsViewCreator.Factory.CreateVerticalDivForButtonsView(this.Creator.RootGroup);

                _VideoRendererLabel = new LabelModel(this, Creator.RootGroup, "", true, true, false);

                _AudioRendererLabel = new LabelModel(this, Creator.RootGroup, "", true, true, false);
            }

            // True when the panel's owner is not the main window; IsNeedButtons returns it.
            _bChildWindowMode = (cp.OwnerAppWindow != AppWindowsManager.MainWindow);

            // Fills the labels once now; later refreshes come from the two event subscriptions
            // below.
            UpdateInfo();

            CPC.Engines.StaticEngineEvents.MediaPropertiesChanged += new StaticEngineEvents.OnMediaPropertiesHandler(StaticEngineEvents_MediaPropertiesChanged);

            Main.OnSetChannelOrFile += new Main.OnPlaybackHandler(Main_OnSetChannelOrFile);

            // A due time of 0 makes the first tick fire at once rather than after one second.
            _Timer = new Timer(OnTimer, this as object, 0, 1000);
        }

        private void Main_OnSetChannelOrFile(BaseTypes.Channel channel, string fname, BaseEngine.ESetChildChannelMode mode)
        {
            // Posts the refresh to the UI thread through UIRunAsync instead of touching labels
            // inside the handler.
            CPC.PlatformDepended.Sync.UIRunAsync(() => UpdateInfo());
        }

        public override void BeforeDestroy()
        {
            // The flag is set before taking the lock. A timer callback already inside the lock may
            // still post one update, and UpdateTrafficInfo then sees the flag and does nothing.
            _Disposed = true;

            lock(this)
            {
                // Disposing inside the lock means no OnTimer call is between its flag check and
                // its post while the timer goes away.
                _Timer.Dispose();
            }

            Main.OnSetChannelOrFile -= new Main.OnPlaybackHandler(Main_OnSetChannelOrFile);

            CPC.Engines.StaticEngineEvents.MediaPropertiesChanged -= new StaticEngineEvents.OnMediaPropertiesHandler(StaticEngineEvents_MediaPropertiesChanged);
        }

        void StaticEngineEvents_MediaPropertiesChanged(BaseEngine.GraphID graphID, BaseEngine.MediaProperties mp)
        {
            CPC.PlatformDepended.Sync.UIRunAsync(() => UpdateInfo());
        }

        public override string GetCaption()
        {
            return CPC.Loc.g.GetString("Information");
        }


        void OnTimer(object param)
        {
            lock (this)
            {
                if (! _Disposed)
                {
                    CPC.PlatformDepended.Sync.UIRunAsync(() => UpdateTrafficInfo());
                }
            }
        }

        /// <summary>
        /// Re-checks _Disposed because a call queued before BeforeDestroy can still run after it.
        /// The speed archive is asked for its value over 5 entries, formatted as a speed. The
        /// lost-bytes label is empty unless the error value is above 0; for example, 1200 gives the
        /// prefix followed by "1200".
        /// </summary>
        void UpdateTrafficInfo()
        {
            lock (this)
            {
                if (!_Disposed)
                {
                    _TrafficLabel.SetText(Tools.MyStrings.MyInt64SizeToStringSpeed(Tools.SpeedArchive.GetMiddleLastSpeedValue(5)));
                    _LostedTrafficLabel.SetText(Tools.SpeedArchive.LastErrorValue > 0L ? (_LostedStd + Tools.SpeedArchive.LastErrorValue.ToString()) : "");
                }
            }
        }

        /// <summary>
        /// With no media info, transport is cleared, video and subtitles are hidden, audio shows
        /// only "A: " and renderer labels are emptied. Otherwise each stream label is shown only
        /// when its PID is above 0.
        /// </summary>
        void UpdateInfo()
        {
            var state = GraphStatus.g_CurrentStatus;
            var channel = CurrentChannelStore.UI_GetCurrent_Channel();

            var mp = Main.CurrentGraph_GetMediaInfo();

            if (mp == null)
            {
                _TransportLabel.SetText("");
                _VideoLabel.SetVisible(false);
                _AudioLabel.SetText("A: ");
                _SubtitlesLabel.SetVisible(false);

                if (_VideoRendererLabel != null)
                {
                    _AudioRendererLabel.SetText("");
                    _VideoRendererLabel.SetText("");
                }
            }
            else
            {
                _TransportLabel.SetText(mp.m_Transport);
                // An empty transport string hides the label instead of leaving a blank row.
                _TransportLabel.SetVisible(!string.IsNullOrEmpty(mp.m_Transport));

                if (mp.m_VideoPid > 0)
                {
                    _VideoLabel.SetVisible(true);
                    string vid_format = CPC.Helpers.GetChannelDescription.GetVideoMaxFormatInfo(mp);
                    _VideoLabel.SetText("V: " + vid_format);
                }
                else
                {
                    _VideoLabel.SetVisible(false);
                }

                if (mp.m_AudioPid > 0)
                {
                    _AudioLabel.SetVisible(true);
                    _AudioLabel.SetText("A: " + CPC.Helpers.GetChannelDescription.GetAudioMaxFormatInfo(mp));
                }
                else
                {
                    _AudioLabel.SetVisible(false);
                }

                if (mp.m_SubtitlesPid > 0)
                {
                    _SubtitlesLabel.SetVisible(true);
                    // For example, PID 35 with the DVB subtype gives "S: #35 - DVB"; an unknown
                    // subtype leaves nothing after the dash.
                    _SubtitlesLabel.SetText("S: #" + mp.m_SubtitlesPid.ToString() + " - " + GetBitmapTypeCaption(mp.m_SubtitlesType));
                }
                else
                {
                    _SubtitlesLabel.SetVisible(false);
                }


                if (_VideoRendererLabel != null)
                {
                    // A null renderer name shows as the prefix alone.
                    _VideoRendererLabel.SetText("VR: " + (mp.m_VideoRenderer == null ? "" : mp.m_VideoRenderer));
                    _AudioRendererLabel.SetText("AR: " + (mp.m_AudioRenderer == null ? "" : mp.m_AudioRenderer));
                }
            }
        }

        /// <summary>
        /// Maps the subtitle subtype number to a short caption; any value not listed gives an empty
        /// string.
        /// </summary>
        string GetBitmapTypeCaption(int subType)
        {
            switch ((BaseTypes.ESubtitleSubTypes)subType)
            {
                case BaseTypes.ESubtitleSubTypes.Teletext: return "Teletext";
                case BaseTypes.ESubtitleSubTypes.DVB: return "DVB";
                case BaseTypes.ESubtitleSubTypes.CC: return "CC";
                case BaseTypes.ESubtitleSubTypes.CCArib: return "CC-Arib";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Buttons appear only in a window other than the main one; there the Cancel button reads
        /// OK and the OK button is suppressed.
        /// </summary>
        public override bool IsNeedButtons()
        {
            return _bChildWindowMode;
        }

        public override string GetCancelCaption()
        {
            return CPC.Loc.g.GetString("Button_OK");
        }

        public override string GetOKButtonCaptionOrNull()
        {
            return NO_OK_BUTTON;
        }
    }
}
