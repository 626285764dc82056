/*
 * Shows live information about current playback: transport, video, audio and subtitle streams, the
 * renderers in Windows codecs mode, and network speed with a lost-bytes count. UpdateInfo fills
 * the stream labels at construction, then again on media-property changes and channel or file
 * switches. Those events reach it through UIRunAsync. A one-second thread-pool timer posts
 * UpdateTrafficInfo the same way. BeforeDestroy raises _Disposed, disposes the timer under
 * lock(this) and unsubscribes both events.
 */
using UIC.AppWindows;
using UIC.UIElementModels;
using DisplayState = UIC.DisplayState;
using Loc = CPC.Loc.g;
using Tools;
using CPC.Engines;
using CPC.Helpers;
using CPC.Engines.Settings;
using ChList;
using static CPC.PlatformDepended;
using BaseTypes;

namespace UIC.DialogPanels.Other
{
	class ChannelFormatInfoDlgPanel : BaseDlgPanel
	{
		LabelModel _TransportLabel;
		LabelModel _AudioLabel ;
		LabelModel _VideoLabel;
		LabelModel _SubtitlesLabel;
		LabelModel _TrafficLabel;
		LabelModel _LostedTrafficLabel;
		/// <summary>
		/// Both renderer labels exist only in Windows codecs mode and are null otherwise. The code
		/// tests _VideoRendererLabel before touching either of them.
		/// </summary>
		LabelModel _AudioRendererLabel;
		LabelModel _VideoRendererLabel;
		System.Threading.Timer _Timer;
		/// <summary>
		/// True when the owning window is not the main window. In that case IsNeedButtons shows the
		/// dialog buttons.
		/// </summary>
		bool _bChildWindowMode;
		/// <summary>
		/// Read under lock(this) by OnTimer and UpdateTrafficInfo, so an update already posted does
		/// nothing after BeforeDestroy.
		/// </summary>
		bool _Disposed = false;
		/// <summary>
		/// Built once at construction, so the text stays in the language active when the panel
		/// opened.
		/// </summary>
		string _LostedStd = Loc.GetString("BytesAreLost") + ": ";

		public ChannelFormatInfoDlgPanel(ContextParams cp) :
			base(cp)
		{
			_TransportLabel = new LabelModel(this, Creator.RootGroup, "", true, true, false);
			_VideoLabel = new LabelModel(this, Creator.RootGroup, "", true, true, false);
			_AudioLabel = new LabelModel(this, Creator.RootGroup, "", true, true, false);
			_SubtitlesLabel = new LabelModel(this, Creator.RootGroup, "", true, true, false);

			UIElementModels.UIElementModelsViewCreator.Factory.CreateVerticalDivForButtonsView(Creator.RootGroup);

			_TrafficLabel = new LabelModel(this, Creator.RootGroup, "", true, true, false);
			_LostedTrafficLabel = new LabelModel(this, Creator.RootGroup, "", true, true, false);
			if (CPC.Customization.GlobalCPC.IsWinCodecsMode)
			{
				UIElementModels.UIElementModelsViewCreator.Factory.CreateVerticalDivForButtonsView(Creator.RootGroup);
				_VideoRendererLabel = new LabelModel(this, Creator.RootGroup, "", true, true, false);
				_AudioRendererLabel = new LabelModel(this, Creator.RootGroup, "", true, true, false);
			}

			_bChildWindowMode = cp.OwnerAppWindow != AppWindowsManager.MainWindow;
			UpdateInfo();

			CPC.Engines.StaticEngineEvents.MediaPropertiesChanged += new CPC.Engines.StaticEngineEvents.OnMediaPropertiesHandler(StaticEngineEvents_MediaPropertiesChanged);
			Main.OnSetChannelOrFile += new Main.OnPlaybackHandler(Main_OnSetChannelOrFile);

			// A due time of 0 makes the first tick run immediately, then it repeats every 1000 ms.
			_Timer = new System.Threading.Timer(OnTimer, this, 0, 1000);
		}

		void Main_OnSetChannelOrFile(Channel channel, string fname, BaseEngine.ESetChildChannelMode mode)
		{
			CPC.PlatformDepended.Sync.UIRunAsync(UpdateInfo);
		}

		public override void BeforeDestroy()
		{
			// _Disposed is set before the lock is taken, so a timer callback waiting on the lock
			// sees it and posts nothing.
			_Disposed = true;
			lock (this) // эти строки чтобы не вызвался таймер после _Timer.Dispose()
			{
				_Timer.Dispose();
			}

			Main.OnSetChannelOrFile -= new Main.OnPlaybackHandler(Main_OnSetChannelOrFile);
			CPC.Engines.StaticEngineEvents.MediaPropertiesChanged -= new CPC.Engines.StaticEngineEvents.OnMediaPropertiesHandler(StaticEngineEvents_MediaPropertiesChanged);
		}

		void StaticEngineEvents_MediaPropertiesChanged(BaseEngine.GraphID graphID, BaseEngine.MediaProperties mp)
		{
			CPC.PlatformDepended.Sync.UIRunAsync(UpdateInfo);
		}

		public override string GetCaption()
		{
			return Loc.GetString("Information");
		}

		void OnTimer(object param)
		{
			lock (this)
			{
				if (_Disposed == false)
					CPC.PlatformDepended.Sync.UIRunAsync(UpdateTrafficInfo);
			}
		}

		void UpdateTrafficInfo()
		{
			lock (this)
			{
				if (_Disposed == false)
				{
					// Shows the middle value of the last 5 speed samples formatted as a rate. The
					// lost-bytes text is empty while LastErrorValue is 0 or less.
					_TrafficLabel.SetText(MyStrings.MyInt64SizeToStringSpeed(SpeedArchive.GetMiddleLastSpeedValue(5)));
					_LostedTrafficLabel.SetText(SpeedArchive.LastErrorValue > 0 ? _LostedStd + SpeedArchive.LastErrorValue.ToString() : "");
				}
			}
		}

		void UpdateInfo()
		{
			GraphStatus gs = GraphStatus.g_CurrentStatus;
			Channel current_val = CurrentChannelStore.UI_GetCurrent_Channel();
			BaseEngine.MediaProperties mp = Main.CurrentGraph_GetMediaInfo();
			// With no media info, transport is blanked and video and subtitles are hidden. The
			// audio label keeps its visibility and shows just "A: ".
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
				_TransportLabel.SetVisible(!string.IsNullOrEmpty(mp.m_Transport));

				// A PID above zero means the stream is present; zero or below hides its label.
				if (mp.m_VideoPid > 0)
				{
					_VideoLabel.SetVisible(true);
					_VideoLabel.SetText("V: " + GetChannelDescription.GetVideoMaxFormatInfo(mp));
				}
				else
					_VideoLabel.SetVisible(false);

				if (mp.m_AudioPid > 0)
				{
					_AudioLabel.SetVisible(true);
					_AudioLabel.SetText("A: " + GetChannelDescription.GetAudioMaxFormatInfo(mp));
				}
				else
				{
					_AudioLabel.SetVisible(false);
				}

				if (mp.m_SubtitlesPid > 0)
				{
					_SubtitlesLabel.SetVisible(true);
					// For example, PID 5 of the Teletext type gives "S: #5 - Teletext".
					_SubtitlesLabel.SetText("S: #" + mp.m_SubtitlesPid.ToString() + " - " + GetBitmapTypeCaption(mp.m_SubtitlesType));
				}
				else
				{
					_SubtitlesLabel.SetVisible(false);
				}

				if (_VideoRendererLabel != null)
				{
					_VideoRendererLabel.SetText("VR: " + (mp.m_VideoRenderer == null ? "" : mp.m_VideoRenderer));
					_AudioRendererLabel.SetText("AR: " + (mp.m_AudioRenderer == null ? "" : mp.m_AudioRenderer));
				}
			}
		}

		/// <summary>
		/// Maps the subtitle subtype to a short name. Unlisted values give "", as in "S: #5 - ".
		/// </summary>
		private string GetBitmapTypeCaption(int subType)
		{
			switch ((ESubtitleSubTypes)subType)
			{
				case ESubtitleSubTypes.Teletext: return "Teletext";
				case ESubtitleSubTypes.Bitmap: return "DVB";
				case ESubtitleSubTypes.ClosedCaptioning: return "CC";
				case ESubtitleSubTypes.Arib: return "CC-Arib";
			}

			return "";
		}

		public override bool IsNeedButtons()
		{
			return _bChildWindowMode;
		}

		public override string GetCancelCaption()
		{
			return Loc.GetString("Button_OK");
		}

		/// <summary>
		/// No OK button; the cancel button, captioned OK, closes the dialog.
		/// </summary>
		public override string GetOKButtonCaptionOrNull()
		{
			return BaseDlgPanel.NO_OK_BUTTON;
		}
	}
}
