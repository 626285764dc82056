/*
 * Keeps the list of playback panels for one app window and turns playback-mode changes reported by
 * a PlaybackChannelTypeDetector into window mode switches and into panels being created, reused or
 * closed. The constructor subscribes Main_OnVideoVideoRequest to the detector, and OnDestroy
 * unsubscribes it and calls Done, so the two calls belong together. A new panel request reuses a
 * matching panel of the same kind, closes a matching panel of the other kind, or adds a new one.
 * Closing the last panel refreshes the window background and raises IsTvPlaybackChanged. The
 * manager serves as its own pip page, creates a separate page that only records graph IDs for
 * background recording, and forwards resume, suspend, rotate and resize calls to each panel.
 */
using CPC.Customization;
using NoPCL;
using System;
using System.Collections.Generic;
using UIC.AppWindows;

namespace UIC.MultiChannel
{
	public class ProgTVMultiChannelManager : MultiChannelManagerBase, IMultiVideoWindowPage
	{
		/// <summary>
		/// Static instance read by PlaybackUI_LastPanelMode, which falls back to NoneExt2 while it
		/// is null.
		/// </summary>
		public static ProgTVMultiChannelManager _m;
		private AppWindow OwnerAppWindow;
		private PlaybackChannelTypeDetector _PlaybackChannelTypeDetector;
		/// <summary>
		/// List order matters: IsTvPlayback reads only element 0, and a new panel is created with
		/// its list position as its index.
		/// </summary>
		private List<IPlaybackPanelBase> _PlaybackPanels = new List<IPlaybackPanelBase>();
		/// <summary>
		/// Right-side mode last passed to CreatePanelIfNeed, set even when an existing panel is
		/// reused; it starts as NoneExt2.
		/// </summary>
		public UIC.RightSide.ERightSideMode LastPanelMode = UIC.RightSide.ERightSideMode.NoneExt2;

		/// <summary>
		/// Raised by CreatePanelIfNeed when the new panel changes the IsTvPlayback result, and by
		/// ClosePanel and CloseAllPanels when the list becomes empty.
		/// </summary>
		public SimpleEventHandler IsTvPlaybackChanged;

		static public bool bNeedSkipSwitchMode = false;

		//====================================================
		public ProgTVMultiChannelManager(AppWindow o)
		{
			OwnerAppWindow = o;
			_PlaybackChannelTypeDetector = new PlaybackChannelTypeDetector(o, this);
			// The detector reports playback modes through this handler, which is the only path
			// that reacts to them with UI changes.
			_PlaybackChannelTypeDetector.OnChannelTypePlaybackModeChange += new PlaybackChannelTypeDetector.OnChannelTypePlaybackModeChangeHandler(Main_OnVideoVideoRequest);
			InitEvents();
		}

		//====================================================
		public void OnDestroy()
		{
			// A new delegate for the same method and target compares equal, so this removes the
			// handler added in the constructor.
			_PlaybackChannelTypeDetector.OnChannelTypePlaybackModeChange -= new PlaybackChannelTypeDetector.OnChannelTypePlaybackModeChangeHandler(Main_OnVideoVideoRequest);
			_PlaybackChannelTypeDetector.Done();
			DoneEvents();
		}

		//====================================================
		public static UIC.RightSide.ERightSideMode PlaybackUI_LastPanelMode()
		{
			return _m != null ? _m.LastPanelMode : UIC.RightSide.ERightSideMode.NoneExt2;
		}

		//====================================================
		public bool RemoveGraphIfNeed(IPlaybackPanelBase panel, BaseEngine.GraphID gr)
		{
			// Acts only if the panel is still in the list and still bound to gr; otherwise it
			// returns false and changes nothing.
			bool bFound = false;
			foreach (IPlaybackPanelBase p in _PlaybackPanels)
			{
				if (p == panel)
					if (p.GetGraphID().Equals(gr))
						bFound = true;
			}

			if (!bFound)
				return false;

			// If the storage holds no non-empty graph for gr, the no-video path runs, which may
			// switch the window mode and then closes the panel found by graph ID; otherwise only
			// the panel is closed.
			if (!CPC.Engines.MultiChannel.GraphDescriptionListStorage._m.IsPresentNotEmptyGraphs(gr))
			{
				Main_OnVideoVideoRequest(BaseEngine.EChannelTypePlaybackMode.NoneVideoAvailableForPlayback, false, gr);
			}
			else
				ClosePanel(panel);

			return true;
		}

		//====================================================
		public void OnNotEngineSetChannel(bool notZeroChannel)
		{
			// On a non-zero channel each panel first resets its surface and then gets the current
			// channel with useEngine false.
			if (notZeroChannel)
			{
				BaseTypes.Channel ch = CPC.Engines.CurrentChannelStore.UI_GetCurrent_Channel();
				for (int i = 0; i < _PlaybackPanels.Count; i++)
				{
					_PlaybackPanels[i].ResetOfSurface();
					_PlaybackPanels[i].IBaseMultiChannelVideoWindow_OnSetChannel(ch, false);
				}
			}
		}

		//====================================================
		public void SelectPlaybackPanel(IPlaybackPanelBase panel)
		{
			// Runs later on the UI thread, so the panel may have been removed by then; the IndexOf
			// check drops the request in that case.
			CPC.PlatformDepended.Sync.UIRunAsync(delegate
			{
				if (_PlaybackPanels.IndexOf(panel) < 0)
					return;
				// The chosen panel gets index 0 and the others get 1, 2, … in list order; with
				// panels [A, B, C] and B chosen, A=1, B=0, C=2.
				int ic = 1;
				for (int i = 0; i < _PlaybackPanels.Count; i++)
				{
					_PlaybackPanels[i].SetIndex2(_PlaybackPanels[i] == panel ? 0 : ic++);
				}
			});
		}

		//====================================================
		public bool TryPipWindowClick(double X, double Y, bool LongClick)
		{
			// Only on Windows and iOS platforms; the first panel that accepts the click ends the
			// search with true.
			if (GlobalCPC.IsAnyWindowsCpcPlatform || GlobalCPC.IsAnyIOSPlatform)
				foreach (IPlaybackPanelBase p in _PlaybackPanels)
				{
					if (p.TryPipWindowClick(X, Y, LongClick))
						return true;
				}
			return false;
		}

		//====================================================
		void Main_OnVideoVideoRequest(BaseEngine.EChannelTypePlaybackMode mode, bool notChangeUI, BaseEngine.GraphID graphID)
		{
			// Runs on the UI thread and blocks the caller until it finishes; any exception inside
			// is caught and dropped.
			CPC.PlatformDepended.Sync.UIRunSyncAndWait(delegate
			{
				try
				{
					// Current left menu mode and its parameters; each case below may replace them
					// before the window mode is switched.
					UIC.LeftSide.ELeftSideMode lm = OwnerAppWindow.IUIMainApi_GetMenuMode();
					UIC.DialogPanels.DlgPanelInitParams p = OwnerAppWindow.LeftSideManager.CurrentMenuPanelParam;

					// While the right side shows the scheduler or the channel relations, the left
					// menu counts as None, so later code picks a default list or keeps the left
					// side closed.
					if (OwnerAppWindow.IUIMainApi_VideoPanel_GetMode() == UIC.RightSide.ERightSideMode.Scheduler ||
						OwnerAppWindow.IUIMainApi_VideoPanel_GetMode() == UIC.RightSide.ERightSideMode.ChannelsRelations
						)
					{
						lm = UIC.LeftSide.ELeftSideMode.None;
					}

					switch (mode)
					{
						case BaseEngine.EChannelTypePlaybackMode.NoneVideoAvailableForPlayback:
							// The window mode is left unchanged when the caller asks to keep the
							// UI or the customization flag forbids showing the list after a
							// channel closes.
							if (!notChangeUI && !Manager.Current.IsUicFlag(BaseCustom.EUicFlag.NotSetChannelListAfterCloseChannel))
							{
								UIC.RightSide.ERightSideMode rm = OwnerAppWindow.IUIMainApi_VideoPanel_GetMode();
								// Both None modes mean the right side is already empty. Otherwise
								// it switches to NoneExtOrRadio and opens the movies list or the
								// TV/radio channel list if no left menu is open.
								if (rm != UIC.RightSide.ERightSideMode.NoneExt2 && rm != UIC.RightSide.ERightSideMode.NoneNone)
								{
									if (lm == UIC.LeftSide.ELeftSideMode.None)
										lm = OwnerAppWindow.LeftSideManager.MoviesMode.bMoviesMode ? UIC.LeftSide.ELeftSideMode.MoviesList : UIC.LeftSide.ELeftSideMode.ChannelList_TvRadio;
									OwnerAppWindow.IUIMainApi_SwitchMode(lm, UIC.RightSide.ERightSideMode.NoneExtOrRadio, p);
								}
							}

							// The panel for this graph is closed even when notChangeUI kept the
							// window mode unchanged.
							IPlaybackPanelBase pp = FindPanel(graphID);
							if (pp != null)
								ClosePanel(pp);
							break;

						case BaseEngine.EChannelTypePlaybackMode.RadioLikeEmptyVideoAvailableForPlayback:
						case BaseEngine.EChannelTypePlaybackMode.RadioAvailableForPlayback:
							// The radio panel is created or reused before the window switches to
							// RadioOnTop2.
							CreatePanelIfNeed(true, UIC.RightSide.ERightSideMode.RadioOnTop2, graphID);

							if (!notChangeUI)
								OwnerAppWindow.IUIMainApi_SwitchMode(lm, UIC.RightSide.ERightSideMode.RadioOnTop2, p);
							break;

						case BaseEngine.EChannelTypePlaybackMode.VideoAvailableForPlayback:
						case BaseEngine.EChannelTypePlaybackMode.VideoAvailableForPlayback2:
							// With close-after-set-channel and video shown inside the app, the
							// channel list and VOD menus are closed by setting None; other menus
							// stay open.
							if (Options.CloseListAfterSetChannel == Options.ECloseListAfterSetChannelMode.Close)
								if (CPC.Engines.Main.IsVideoInApp)
									switch (lm)
									{
										case UIC.LeftSide.ELeftSideMode.ChannelList_TvRadio:
										case UIC.LeftSide.ELeftSideMode.VODInfo:
										case UIC.LeftSide.ELeftSideMode.VOD:
											lm = UIC.LeftSide.ELeftSideMode.None;
											break;
									}

							// Full-screen mode never keeps a left menu open.
							if (OwnerAppWindow.DisplayState.bAllScreenMode)
								lm = UIC.LeftSide.ELeftSideMode.None;

							if (lm == UIC.LeftSide.ELeftSideMode.None)
							{
								// With no left menu, the switch uses parameters without animation.
								p = new UIC.DialogPanels.DlgPanelInitParams(UIC.Managers.AnimationManager.EEffect.NoAnimation);
							}

							// In MMTV_ChannelList mode the panel is created but the window mode is
							// not switched, so the channel list stays on the right side.
							if (OwnerAppWindow.RightSideManager.RightSideMode == UIC.RightSide.ERightSideMode.MMTV_ChannelList)
							{
								CreatePanelIfNeed(false, UIC.RightSide.ERightSideMode.Video2, graphID);
							}
							else
							{
								CreatePanelIfNeed(false, UIC.RightSide.ERightSideMode.Video2, graphID);
								if (!notChangeUI)
								{
									OwnerAppWindow.IUIMainApi_SwitchMode(lm, UIC.RightSide.ERightSideMode.Video2, p);
									// VideoAvailableForPlayback2 also shows the OSD info panel
									// after the switch.
									if (mode == BaseEngine.EChannelTypePlaybackMode.VideoAvailableForPlayback2)
										if (OwnerAppWindow.OSD != null)
											OwnerAppWindow.OSD.OnManualShowInfoPanel(true);
								}
							}
							break;
					}
				}
				catch
				{
				}
			});
		}

		//====================================================
		public void OnResizeMainLayout()
		{
			foreach (IPlaybackPanelBase p in _PlaybackPanels)
			{
				p.OnResizeMainLayout();
			}
		}

		//====================================================

		//====================================================
		public bool IsTvPlayback
		{
			get
			{
				// lock(this) is re-entrant, so CreatePanelIfNeed can read this property while it
				// already holds the lock; with no panels the result is false.
				lock (this)
				{
					return _PlaybackPanels.Count > 0 ? _PlaybackPanels[0].IsTV() : false;
				}
			}
		}

		//====================================================
		public bool IsPlayback
		{
			get { lock (this) { return _PlaybackPanels.Count > 0; } }
		}

		//====================================================
		public bool CreatePanelIfNeed(bool isRadio, UIC.RightSide.ERightSideMode m, BaseEngine.GraphID graphID)
		{
			// A panel matches if multi-channel support is off (then every panel matches), if it
			// has the same graph ID, or if its media-player flag differs from graphID's.
			lock (this)
			{
				LastPanelMode = m;
				// Snapshot taken before any change, so the event fires only if the added panel
				// changes the result.
				bool isTvPlayback = IsTvPlayback;
				for (int i = 0; i < _PlaybackPanels.Count; i++)
					if (!GlobalCPC.bSupportMultiChannel2 || _PlaybackPanels[i].GetGraphID().Equals(graphID) || graphID.IsMediaPlayer != _PlaybackPanels[i].GetGraphID().IsMediaPlayer)
					{
						// A matching panel of the other kind (IsTV equal to isRadio) is closed;
						// one of the requested kind is bound to graphID, updated in place, and
						// ends the call.
						if (_PlaybackPanels[i].IsTV() == isRadio)
						{
							ClosePanel(_PlaybackPanels[i]);
						}
						else
						{
							_PlaybackPanels[i].SetGraphID(graphID);
							_PlaybackPanels[i].OnUpdateInPlaceOfCreate();
							return true;
						}
					}

				// The window builds a panel of the requested kind; with two panels already listed,
				// the new one is created with index 2.
				IPlaybackPanelBase p = OwnerAppWindow.CreatePlaybackPanel(isRadio);
				p.Create(graphID, _PlaybackPanels.Count);
				_PlaybackPanels.Add(p);
				// Adding a TV panel to an empty list turns IsTvPlayback from false to true and
				// raises the event; adding a radio panel to an empty list leaves it false and
				// raises nothing.
				if (IsTvPlayback != isTvPlayback)
				{
					if (IsTvPlaybackChanged != null) IsTvPlaybackChanged();
				}
			}
			return true;
		}

		//====================================================
		private IPlaybackPanelBase FindPanel(BaseEngine.GraphID graphID)
		{
			// Returns the first panel bound to graphID, or null if no panel is.
			foreach (IPlaybackPanelBase p in _PlaybackPanels)
			{
				if (p.GetGraphID().Equals(graphID))
					return p;
			}
			return null;
		}

		//====================================================
		public void ClosePanel(IPlaybackPanelBase p)
		{
			// Takes no lock of its own. When the removal empties the list, the background is
			// refreshed for the current right-side mode and IsTvPlaybackChanged is raised.
			if (_PlaybackPanels.Count > 0)
			{
				_PlaybackPanels.Remove(p);
				p.Destroy();
				if (_PlaybackPanels.Count == 0)
				{
					OwnerAppWindow.BackgroundManager_OnChangeMode(OwnerAppWindow.IUIMainApi_VideoPanel_GetMode());
					if (IsTvPlaybackChanged != null) IsTvPlaybackChanged();
				}
			}
		}

		//====================================================
		public void CloseAllPanels()
		{
			lock (this)
			{
				// Each panel is destroyed before the list is cleared; the background refresh and
				// the event happen only if at least one panel existed.
				if (_PlaybackPanels.Count > 0)
				{
					for (int i = 0; i < _PlaybackPanels.Count; i++)
					{
						_PlaybackPanels[i].Destroy();
					}
					_PlaybackPanels.Clear();
					OwnerAppWindow.BackgroundManager_OnChangeMode(OwnerAppWindow.IUIMainApi_VideoPanel_GetMode());
					if (IsTvPlaybackChanged != null) IsTvPlaybackChanged();
				}
			}
		}

		//====================================================
		public void OnResume()
		{
			lock (this)
			{
				// Forwarded under the lock; the panels' OnResume return values are ignored.
				foreach (IPlaybackPanelBase p in _PlaybackPanels)
					p.OnResume();
			}
		}

		//====================================================
		public void OnSuspend()
		{
			lock (this)
			{
				foreach (IPlaybackPanelBase p in _PlaybackPanels)
					p.OnSuspend();
			}
		}

		//====================================================
		public void OnRotate()
		{
			lock (this)
			{
				foreach (IPlaybackPanelBase p in _PlaybackPanels)
					p.OnRotate();
			}
		}

		///////////////////////////////////////////////////////////////////////////
		public interface IPlaybackPanelBase : IBaseMultiChannelVideoWindow
		{
			/// <summary>
			/// The index is the panel's position in the manager's list at creation time.
			/// </summary>
			void Create(BaseEngine.GraphID graphID, int index);
			/// <summary>
			/// True for a TV/video panel; CreatePanelIfNeed compares this against its isRadio
			/// argument to decide between closing and reusing.
			/// </summary>
			bool IsTV();
			void Destroy();
			bool OnResume();
			void OnSuspend();
			void OnRotate();
			bool TryPipWindowClick(double X, double Y, bool LongClick);
			void OnResizeMainLayout();
			/// <summary>
			/// 0 marks the selected panel, as set by SelectPlaybackPanel.
			/// </summary>
			void SetIndex2(int index);
			void ResetOfSurface();
			/// <summary>
			/// Called right after SetGraphID when an existing panel is reused instead of creating a
			/// new one.
			/// </summary>
			void OnUpdateInPlaceOfCreate();
			void SetGraphID(BaseEngine.GraphID grID);
			BaseEngine.GraphID GetGraphID();
			void UpdatePipstate(bool fullscreen);
			void RemoveVideoPanel();
		}

		///////////////////////////////////////////////////////////////////////////
		private class FtvBackgroundRecordPage : IMultiVideoWindowPage
		{
			/// <summary>
			/// Only the graph ID is kept, and adding the same ID twice stores two items.
			/// </summary>
			public void AddGraph(BaseEngine.GraphDescription descr)
			{
				_List.Add(new Item(descr.m_GraphID));
			}

			public List<IBaseMultiChannelVideoWindow> GetVideoWindows()
			{
				// Returns a new list on each call, so callers can change it without touching
				// _List.
				List<IBaseMultiChannelVideoWindow> res = new List<IBaseMultiChannelVideoWindow>();
				foreach (Item i in _List)
					res.Add(i);
				return res;
			}

			public bool IMultiVideoWindowPage_SelectGraphOnPage(BaseEngine.GraphID current)
			{
				// Selection is never handled on this page.
				return false;
			}

			public bool IMultiVideoWindowPage_RemoveGraphIfNeed(BaseEngine.GraphID gr)
			{
				// Removes only the first item with a matching graph ID.
				for (int i = 0; i < _List.Count; i++)
				{
					if (_List[i].GraphID.Equals(gr))
					{
						_List.RemoveAt(i);
						return true;
					}
				}
				return false;
			}

			List<Item> _List = new List<Item>();

			//===================================================
			private class Item : IBaseMultiChannelVideoWindow
			{
				public BaseEngine.GraphID GraphID;

				public Item(BaseEngine.GraphID graphID)
				{
					GraphID = graphID;
				}

				public BaseEngine.GraphID IBaseMultiChannelVideoWindow_GetGraphID()
				{
					return GraphID;
				}

				/// <summary>
				/// Items hold only a graph ID, so setting a channel has no effect on them.
				/// </summary>
				public void IBaseMultiChannelVideoWindow_OnSetChannel(BaseTypes.Channel ch, bool useEngine)
				{

				}
			}
			//===================================================
		}

		//====================================================
		public override IMultiVideoWindowPage IMultiChannelCreator_CreateBackgroundRecordPage(MultiChannelManagerBase m, MultiVideoWindowPageOwner multiVideoWindowPageOwner)
		{
			// Returns a new page on each call; the arguments are not used.
			return new FtvBackgroundRecordPage();
		}

		//====================================================
		public void AddGraph(BaseEngine.GraphDescription descr)
		{

		}

		//====================================================
		public List<IBaseMultiChannelVideoWindow> GetVideoWindows()
		{
			List<IBaseMultiChannelVideoWindow> res = new List<IBaseMultiChannelVideoWindow>();
			// A copy, so callers cannot change the manager's panel list through it.
			res.AddRange(_PlaybackPanels);
			return res;
		}

		//====================================================
		public bool IMultiVideoWindowPage_SelectGraphOnPage(BaseEngine.GraphID current)
		{
			// The first panel bound to current is selected, and the selection itself is applied
			// later on the UI thread.
			foreach (IPlaybackPanelBase p in _PlaybackPanels)
			{
				if (p.IBaseMultiChannelVideoWindow_GetGraphID().Equals(current))
				{
					SelectPlaybackPanel(p);
					return true;
				}
			}
			return false;
		}

		//====================================================
		public bool IMultiVideoWindowPage_RemoveGraphIfNeed(BaseEngine.GraphID gr)
		{
			// The panel is looked up on the calling thread; only when one is found does the
			// removal run on the UI thread.
			IPlaybackPanelBase panel = null;
			foreach (IPlaybackPanelBase p in _PlaybackPanels)
			{
				if (p.GetGraphID().Equals(gr))
				{
					panel = p;
					break;
				}
			}

			if (panel == null)
				return false;

			// Blocks until the panel has removed its video and the graph check has run; exceptions
			// are dropped, so true is returned even if that step fails.
			CPC.PlatformDepended.Sync.UIRunSyncAndWait(delegate
			{
				try
				{
					if (panel != null)
					{
						panel.RemoveVideoPanel();
						RemoveGraphIfNeed(panel, gr);
					}
				}
				catch
				{
				}
			});
			return true;
		}

		//====================================================
		public override IMultiVideoWindowPage IMultiChannelCreator_CreatePipPanelsPage(MultiChannelManagerBase m, MultiVideoWindowPageOwner multiVideoWindowPageOwner)
		{
			// The manager serves as its own pip panels page.
			return this;
		}

		//====================================================
		public override void RemoveEmptyBlackPanel()
		{
		}



	}
}
