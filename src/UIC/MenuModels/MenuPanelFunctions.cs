/*
 * Switches the window's left and right panels between the channel list, VOD and hidden states,
 * picking a right-side mode from the current one. ShowTvChannelList and ShowEpgOrTvChannelList
 * both ask GetVideoPanelForChannelList which right-side mode to request. LeftMenuItemTvRadioBack
 * routes to ShowEpgOrTvChannelList when the right side is empty.
 */
using BaseEngine;
using CPC;
using UIC.AppWindows;
using UIC.LeftSide;
using UIC.RightSide;

namespace UIC.MenuModels {
	public class MenuPanelFunctions {
		/// <summary><inheritdoc cref="IUIACtion.ID.LeftMenuItemTvRadioBack"/></summary>
		public static void LeftMenuItemTvRadioBack (AppWindow wnd) {
			// With video on the right, the left panel is hidden. With the right side empty, the
			// channel list or VOD is brought up, and any other right-side mode does nothing.
			switch (wnd.IUIMainApi_VideoPanel_GetMode()) {
				case ERightSideMode.Video2: wnd.IUIMainApi_SwitchMode(ELeftSideMode.None, ERightSideMode.NoChange); break;
				case ERightSideMode.NoneExt2: case ERightSideMode.NoneNone:  ShowEpgOrTvChannelList(wnd); break;
			}
		}

		/// <summary>Текущий режим левой панели (None или LeftSideModeChannelList)</summary>
		public static ELeftSideMode GetChannelListModeOrNone (AppWindow wnd) {
			if (wnd.IUIMainApi_VideoPanel_GetMode() == ERightSideMode.NoneExt2 || wnd.IUIMainApi_VideoPanel_GetMode() == ERightSideMode.NoneNone) return ELeftSideMode.None;
			else return ELeftSideMode.ChannelList_TvRadio;
		}
		private static ERightSideMode GetVideoPanelForChannelList (AppWindow wnd) {
			ERightSideMode rightSideMode = wnd.IUIMainApi_VideoPanel_GetMode();
			// Full-screen video, and the NoneExt2 layout without the forced one-column option,
			// both request NoneNone. Every other case keeps the right side as it is.
			if (rightSideMode == ERightSideMode.Video2 && wnd.DisplayState.bAllScreenMode) return ERightSideMode.NoneNone;
			else if (rightSideMode == ERightSideMode.NoneExt2 && !Options.bForceOneColumnList) return ERightSideMode.NoneNone;
			else return ERightSideMode.NoChange;
		}
		public static void ShowTvChannelList(AppWindow wnd) {
			wnd.IUIMainApi_SwitchMode(ELeftSideMode.ChannelList_TvRadio, GetVideoPanelForChannelList(wnd));
		}
		public static bool ShowEpgOrTvChannelList(AppWindow wnd) {
			// Returns true only when a switch was requested. It returns false without a left side
			// manager or when the channel list already shows, and movies mode takes precedence by
			// opening VOD with the right side cleared.
			if (wnd.LeftSideManager == null) return false;
			else if (wnd.LeftSideManager.MoviesMode.bMoviesMode) {
				wnd.IUIMainApi_SwitchMode(ELeftSideMode.VOD, ERightSideMode.NoneNone);
				return true;
			} else {
				if (wnd.LeftSideManager.LeftSideMode != ELeftSideMode.ChannelList_TvRadio) {
					wnd.IUIMainApi_SwitchMode(ELeftSideMode.ChannelList_TvRadio, GetVideoPanelForChannelList(wnd));
					return true;
				} else {
					return false;
				}
			}
		}
	}
}
