/*
 * Keeps one search session per app window while search text panels come and go. Each
 * SearchingImplementationBase registers itself through ConnectSearchingImplementation when it is
 * constructed. At that point the text and mode saved in SearchState are restored, but a different
 * implementation type clears the saved state first. Mode changes from the active implementation
 * are recorded, and OnBeforeDestroySearchTextPanelModel detaches it. Back, menu and search-button
 * events are passed to the current implementation when one is connected.
 */
using CPC;
using CPC.Customization;
using System;
using UIC.AppWindows;
using UIC.Helpers;
using UIC.LeftSide;
using UIC.Managers;
using UIC.MenuModels;
using UIC.RightSide;

namespace UIC.ChannelList.Search
{
	public class AppWindowSearchManager
	{
		private SearchingImplementationBase SearchingImplementation;

		private Type _TypeOfLastSearchingImplementation;

		/// <summary>
		/// Taking the controller clears this field, so the same controller is handed out at most
		/// once.
		/// </summary>
		internal SearchTextPanelController CreatedButNotUsedSearchTextPanelController;

		private AppWindow OwnerAppWindow;

		public SearchTextPanelController TakeCreatedButNotUsedSearchTextPanelController()
		{
			SearchTextPanelController createdButNotUsedSearchTextPanelController = CreatedButNotUsedSearchTextPanelController;
			CreatedButNotUsedSearchTextPanelController = null;
			return createdButNotUsedSearchTextPanelController;
		}

		private SearchState _SearchState = new SearchState();

		public AppWindowSearchManager(AppWindow o)
		{
			OwnerAppWindow = o;
		}

		public void ConnectSearchingImplementation(SearchingImplementationBase si)
		{
			Type type = si.GetType();
			// Reconnecting the same implementation type keeps the saved text and mode; a new type
			// drops them.
			if (type != _TypeOfLastSearchingImplementation)
			{
				_SearchState.OnStopSearch();
			}
			_TypeOfLastSearchingImplementation = type;
			SearchingImplementation = si;
			// Restores only when OnStartUISearch reports saved state.
			if (_SearchState.OnStartUISearch(out string t, out SearchState.ESearchMode m))
			{
				SearchingImplementation.ISearchingImplementation_RestoreState(m, t);
			}
		}

		public void OnBeforeDestroySearchTextPanelModel(SearchingImplementationBase si)
		{
			// Only the currently connected implementation is detached; an older one destroyed
			// after a newer one connected is ignored.
			if (si != null && SearchingImplementation == si)
			{
				SearchingImplementation.ISearchingImplementation_OnDisconnect();
				SearchingImplementation = null;
			}
		}

		public void SearchModeChanged(SearchingImplementationBase si, SearchState.ESearchMode mode, string text)
		{
			// Events from an implementation that is no longer current are ignored.
			if (si == SearchingImplementation)
			{
				_SearchState.OnModeChange(mode, text);
				if (mode == SearchState.ESearchMode.None)
				{
					// Mode None means the search UI closed, so the close is recorded after the
					// mode change.
					_SearchState.OnCloseUI();
				}
			}
		}

		public bool IsSearchModeVisible()
		{
			if (SearchingImplementation != null)
			{
				return _SearchState.CurrentMode != SearchState.ESearchMode.None;
			}
			return false;
		}

		public void StopSearch()
		{
			if (SearchingImplementation != null)
			{
				// Reuses the back-press path, but unlike BackPressed it does not clear the saved
				// state here.
				SearchingImplementation.ISearchingImplementation_BackPressed();
			}
		}

		public bool BackPressed()
		{
			bool flag = SearchingImplementation != null && SearchingImplementation.ISearchingImplementation_BackPressed();
			if (flag)
			{
				// Saved state is cleared only when the implementation actually consumed the back
				// press.
				_SearchState.OnStopSearch();
			}
			return flag;
		}

		public void CommonDoSearch(UICKeyEventArgs args)
		{
			// With nothing connected and suitable panel modes, this opens the channel list first.
			// The field is then read again, so an implementation connected by that call receives
			// the button press.
			if (SearchingImplementation == null && IsGoodLeftAndRightModesForChannelsSearch())
			{
				MenuPanelFunctions.ShowEpgOrTvChannelList(OwnerAppWindow);
			}
			if (SearchingImplementation != null)
			{
				SearchingImplementation.ISearchingImplementation_OnSearchButton(args);
			}
		}

		public void OnCloseByTimer()
		{
		}

		public void OnAnyKey()
		{
		}

		public bool IsNeedSearchOptionsButton()
		{
			// Hidden on Android phones and in the browser; elsewhere shown only when a remote
			// control is present.
			if (GlobalCPC.CpcPlatform == GlobalCPC.EPlatform.PhoneAndroid)
			{
				return false;
			}
			if (GlobalCPC.CpcPlatform == GlobalCPC.EPlatform.Browser)
			{
				return false;
			}
			return InputTypeManager.bRcPressent;
		}

		public bool OnMenu()
		{
			if (!IsSearchModeVisible())
			{
				return false;
			}
			SearchingImplementation.ISearchingImplementation_OnMenu();
			return true;
		}

		public bool IsGoodLeftAndRightModesForChannelsSearch()
		{
			// A playback mode allows search. Otherwise the right side must be NoneNone or NoneExt2
			// and the left side a channel list.
			if (RightSideMode.IsPlayback(OwnerAppWindow.LeftSideManager.FutureVideoModeInSetMenuMode))
			{
				return true;
			}
			if (OwnerAppWindow.LeftSideManager.FutureVideoModeInSetMenuMode != ERightSideMode.NoneNone && OwnerAppWindow.LeftSideManager.FutureVideoModeInSetMenuMode != ERightSideMode.NoneExt2)
			{
				return false;
			}
			if (!LeftSideMode.IsChannelList(OwnerAppWindow.LeftSideManager.LeftSideMode))
			{
				return false;
			}
			return true;
		}
	}
}
