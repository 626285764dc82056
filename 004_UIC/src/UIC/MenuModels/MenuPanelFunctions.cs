/*
 * Switches a window's left and right panels between the channel list, VOD and empty states,
 * choosing the target from the current video panel mode. Every switch goes through
 * IUIMainApi_SwitchMode with fresh init params.
 */
using BaseEngine;
using ChList;
using CPC.Engines;
using UIC.AppWindows;
using UIC.LeftSide;
using UIC.MenuModels.PageMenus;
using UIC.MenuModels.PlaybackMenusSubs;
using UIC.RightSide;

namespace UIC.MenuModels
{
	public class MenuPanelFunctions
	{
		/// <summary>
		/// In Video2 mode the left panel is closed and the video is kept. In either of the two none
		/// modes the EPG or channel list is shown. Any other mode does nothing.
		/// </summary>
		public static void LeftMenuItemTvRadioBack(AppWindow wnd)
		{
			ERightSideMode video = wnd.IUIMainApi_VideoPanel_GetMode();
			switch (video)
			{
				case ERightSideMode.Video2:
					wnd.IUIMainApi_SwitchMode(ELeftSideMode.None, ERightSideMode.NoChange, new UIC.DialogPanels.DlgPanelInitParams());
					break;

				case ERightSideMode.NoneExt2:
				case ERightSideMode.NoneNone:
					ShowEpgOrTvChannelList(wnd);
					break;
			}
		}

		public static ELeftSideMode GetChannelListModeOrNone(AppWindow wnd)
		{
			if (wnd.IUIMainApi_VideoPanel_GetMode() == ERightSideMode.NoneExt2 || wnd.IUIMainApi_VideoPanel_GetMode() == ERightSideMode.NoneNone)
			{
				return ELeftSideMode.None;
			}

			return ELeftSideMode.ChannelList_TvRadio;
		}

		/// <summary>
		/// When showing the channel list, video is hidden in full-screen mode. The extended panel
		/// is hidden unless a single-column list is forced. Otherwise the right side is left
		/// unchanged.
		/// </summary>
		private static ERightSideMode GetVideoPanelForChannelList(AppWindow wnd)
		{
			ERightSideMode video = wnd.IUIMainApi_VideoPanel_GetMode();

			if (video == ERightSideMode.Video2 && wnd.DisplayState.bAllScreenMode)
				return ERightSideMode.NoneNone;

			if (video == ERightSideMode.NoneExt2 && !Options.bForceOneColumnList)
				return ERightSideMode.NoneNone;

			return ERightSideMode.NoChange;
		}

		public static void ShowTvChannelList(AppWindow wnd)
		{
			wnd.IUIMainApi_SwitchMode(ELeftSideMode.ChannelList_TvRadio, GetVideoPanelForChannelList(wnd), new UIC.DialogPanels.DlgPanelInitParams());
		}

		/// <summary>
		/// Returns true only when a switch was requested. Movies mode takes precedence and opens
		/// VOD. The result is false when the window has no left-side manager or the TV/radio list
		/// is already shown.
		/// </summary>
		public static bool ShowEpgOrTvChannelList(AppWindow wnd)
		{
			if (wnd.LeftSideManager == null)
				return false;

			if (wnd.LeftSideManager.MoviesMode.bMoviesMode)
			{
				wnd.IUIMainApi_SwitchMode(ELeftSideMode.VOD, ERightSideMode.NoneNone, new UIC.DialogPanels.DlgPanelInitParams());
				return true;
			}

			if (wnd.LeftSideManager.LeftSideMode != ELeftSideMode.ChannelList_TvRadio)
			{
				wnd.IUIMainApi_SwitchMode(ELeftSideMode.ChannelList_TvRadio, GetVideoPanelForChannelList(wnd), new UIC.DialogPanels.DlgPanelInitParams());
				return true;
			}

			return false;
		}
	}
}
