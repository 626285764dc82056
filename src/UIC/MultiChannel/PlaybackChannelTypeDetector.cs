/*
 * Works out whether the current playback is TV or radio and reports it through
 * OnChannelTypePlaybackModeChange. It runs on several triggers: the engine's forecast before a
 * channel switch, the manager's current-graph notice, graphs added to or removed from the
 * picture-in-picture page, and media property changes. It remembers the last reported graph, type
 * and channel so that repeated notices for the same graph are dropped. It also keeps the static
 * IsCurrentChannelInRadioMode flag up to date for other code. Done must be called to undo the
 * subscriptions the constructor makes.
 */
using System;
using BaseTypes;
using BaseEngine;
using CPC.Engines;
using CPC.Customization;
using UIC.DialogPanels;
using UIC.AppWindows;
using UIC.RightSide;
using CPC;
using UIC.LeftSide;

namespace UIC.MultiChannel
{
	public class PlaybackChannelTypeDetector
	{
		public delegate void OnChannelTypePlaybackModeChangeHandler(EChannelTypePlaybackMode mode, bool notChangeUI, GraphID graphID);
		/// <summary>
		/// Arguments are the detected mode, whether the UI layout should stay as it is, and the
		/// graph that was checked.
		/// </summary>
		public OnChannelTypePlaybackModeChangeHandler OnChannelTypePlaybackModeChange = null;

		AppWindow OwnerAppWindow;
		MultiChannelManagerBase Owner;

		GraphID _PrevGraphID = GraphID.Invalid();
		GraphDescription.EType _PrevGraphType = GraphDescription.EType.None;
		ChannelID _PrevChannelID;
		public static bool IsCurrentChannelInRadioMode;
		/// <summary>
		/// While set, the forecast handler does nothing and every mode change is reported with the
		/// UI left as it is.
		/// </summary>
		public static bool bSkipSwitchMode = false;

		public PlaybackChannelTypeDetector(AppWindow ownerAppWindow, MultiChannelManagerBase owner)
		{
			OwnerAppWindow = ownerAppWindow;
			Owner = owner;
			CPC.Engines.Main.TryForecastVideoWindowBeforeSetChannel += new CPC.Engines.Main.TryForecastVideoWindowBeforeSetChannelHandler(TryForecastVideoWindowBeforeSetChannel);
			owner.OnUpdateCurrentGraph1 += new MultiChannelManagerBase.OnUpdateCurrentGraphHandler(UpdateCurrentPlayback);
			owner.VideoPipPage.OnAddGraph += new MultiVideoWindowPageOwner.OnAddGraphHandler(UpdateCurrentPlayback);
			owner.VideoPipPage.OnRemoveGraph += new MultiVideoWindowPageOwner.OnRemoveGraphHandler(OnRemoveGraph);
			StaticEngineEvents.MediaPropertiesChanged += StaticEngineEvents_MediaPropertiesChanged;
		}

		public void Done()
		{
			// Removing freshly built delegates works because delegates compare equal by target and
			// method.
			StaticEngineEvents.MediaPropertiesChanged -= StaticEngineEvents_MediaPropertiesChanged;
			Owner.VideoPipPage.OnRemoveGraph -= new MultiVideoWindowPageOwner.OnRemoveGraphHandler(OnRemoveGraph);
			Owner.VideoPipPage.OnAddGraph -= new MultiVideoWindowPageOwner.OnAddGraphHandler(UpdateCurrentPlayback);
			Owner.OnUpdateCurrentGraph1 -= new MultiChannelManagerBase.OnUpdateCurrentGraphHandler(UpdateCurrentPlayback);
			CPC.Engines.Main.TryForecastVideoWindowBeforeSetChannel -= new CPC.Engines.Main.TryForecastVideoWindowBeforeSetChannelHandler(TryForecastVideoWindowBeforeSetChannel);
		}

		void TryForecastVideoWindowBeforeSetChannel(bool isRadio)
		{
			if (bSkipSwitchMode)
				return;
			IsCurrentChannelInRadioMode = isRadio;
			ERightSideMode mode = OwnerAppWindow.IUIMainApi_VideoPanel_GetMode();
			// The layout is switched only while the video panel shows none of its modes. Radio
			// gets RadioOnFull in portrait and RadioOnRight otherwise; TV gets Video2.
			if (mode == ERightSideMode.Unknow || mode == ERightSideMode.NoneExt2 || mode == ERightSideMode.NoneNone){
				OwnerAppWindow.IUIMainApi_SwitchMode(isRadio ? ELeftSideMode.Radio : ELeftSideMode.Tv, isRadio ? (OwnerAppWindow.DisplayState.IsPortrait ? ERightSideMode.RadioOnFull : ERightSideMode.RadioOnRight) : ERightSideMode.Video2, new DlgPanelInitParams());
			}
		}

		public void OnRemoveGraph(GraphID id)
		{
			if (_PrevGraphID.UnsafeID == id.UnsafeID){
				// Clearing the remembered channel makes the next update for the same graph ID fail
				// the repeat check, so it is reported again.
				_PrevChannelID = new ChannelID();
			}
		}

		// ----

		public void UpdateCurrentPlayback(GraphDescription descr)
		{
			if (descr == null)
				return;

			// The update is a repeat only when graph, type and channel all match and the current
			// engine exists and does not request a total recreate. With no current engine the
			// update is always reported.
			if (descr.m_GraphID.UnsafeID == _PrevGraphID.UnsafeID){
				if (_PrevGraphType == descr.m_Type){
					if (_PrevChannelID.CompareIDes(descr.m_ChannelID) == 0){
						if (CPC.Engines.Main.Engines.Current != null){
							if (CPC.Engines.Main.Engines.Current.Engine_IsRequestTotalRecreate() == false){
								return;
							}
						}
					}
				}
			}
			_PrevGraphID = descr.m_GraphID;
			_PrevGraphType = descr.m_Type;
			_PrevChannelID = descr.m_ChannelID;

			// The layout is kept as it is in skip mode, in EPG mode, for background records or
			// while the left side is locked.
			bool notChangeUI = bSkipSwitchMode || OwnerAppWindow.ChannelListState.bEpgMode;
			notChangeUI = notChangeUI || descr.m_Type == GraphDescription.EType.BackgroundRecord;
			notChangeUI = notChangeUI || OwnerAppWindow.AutoHideLeftSide.bLockMode; 

			EChannelTypePlaybackMode channelTypePlaybackMode = EChannelTypePlaybackMode.None;
			switch (descr.m_Type){
			case GraphDescription.EType.None:
				channelTypePlaybackMode = EChannelTypePlaybackMode.None;
				break;
			// ---
			case GraphDescription.EType.RadioBackgroundRecord:
				channelTypePlaybackMode = EChannelTypePlaybackMode.RadioChannelBackgroundRecord;
				break;
			case GraphDescription.EType.RadioBackgroundPlayback:
				channelTypePlaybackMode = EChannelTypePlaybackMode.RadioChannelBackgroundPlayback;
				break;
			// ---
			default:
				// Falls back to the graph's own current channel when the channel list no longer
				// knows the ID; a null result counts as TV unless customization hides TV mode.
				Channel0 ch = ChList.ChannelList._m.FindChannel(descr.m_ChannelID);
				if (ch == null){
					Graph graph = CPC.Engines.Main.GetGraph(descr.m_GraphID);
					if (graph != null){
						ch = graph.GetCurrentChannel();
					}
				}
				bool isRadio = (ch != null && ch.ChannelType == EChannelType.Radio);
				if (CPC.Customization.Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.HideTvModeOnlyRadio)){
					isRadio = true;
				}
				// ---
				channelTypePlaybackMode = isRadio ? EChannelTypePlaybackMode.RadioChannel : EChannelTypePlaybackMode.TvChannel;
				break;
			}
			// Background radio playback does not set the flag; only radio and background radio
			// record do.
			IsCurrentChannelInRadioMode = (channelTypePlaybackMode == EChannelTypePlaybackMode.RadioChannel
											|| channelTypePlaybackMode == EChannelTypePlaybackMode.RadioChannelBackgroundRecord);

			if (OnChannelTypePlaybackModeChange != null){
				OnChannelTypePlaybackModeChange(channelTypePlaybackMode, notChangeUI, descr.m_GraphID);
			}
		}

		public static ERightSideMode GetPlaybackVideoPanelModeOrNone()
		{
			// Returns NoneExt2 when nothing is playing, a mode that the forecast handler treats as
			// having no panel.
			if (ProgTVMultiChannelManager._m.IsTvPlayback)
				return ERightSideMode.Video2;
			else
			if (ProgTVMultiChannelManager._m.IsPlayback)
				return ERightSideMode.RadioOnRight;
			else
				return ERightSideMode.NoneExt2;
		}

		void StaticEngineEvents_MediaPropertiesChanged(GraphID graphID, MediaProperties mp)
		{
			if (_PrevGraphID.Equals(graphID)){
				// A video PID of zero or below means radio. Properties with both PIDs at zero or
				// below are ignored, so audio PID 100 with video PID 0 switches to radio, while 0
				// and 0 changes nothing.
				bool _IsCurrentChannelInRadioMode = (mp.m_VideoPid <= 0);
				if (_IsCurrentChannelInRadioMode != IsCurrentChannelInRadioMode && (mp.m_AudioPid > 0 || mp.m_VideoPid > 0)){
					IsCurrentChannelInRadioMode = _IsCurrentChannelInRadioMode;
					if (OnChannelTypePlaybackModeChange != null){
						EChannelTypePlaybackMode mode = _IsCurrentChannelInRadioMode ? EChannelTypePlaybackMode.RadioChannel : EChannelTypePlaybackMode.TvChannel;
						// Reported without changing the layout; the OSD hears of the switch only
						// when it goes to radio and a handler is attached.
						OnChannelTypePlaybackModeChange(mode, true, graphID);
						if (_IsCurrentChannelInRadioMode)
							OwnerAppWindow.OSD.OnSwitchToRadioChannel();
					}
				}
			}
		}
	}
}
