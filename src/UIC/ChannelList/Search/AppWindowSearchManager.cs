/*
 * Tracks channel list search for one app window. One SearchingImplementationBase is connected at a
 * time, and SearchState keeps the mode and text across reconnections so a new implementation can
 * resume a search. Implementations connect from their constructors and report mode changes here;
 * key, back and menu events from the window are forwarded to whichever is connected.
 */
using System;

using UIC.AppWindows;
using UIC.RightSide;
using UIC.LeftSide;
using UIC.Helpers;

namespace UIC.ChannelList.Search
{
  public class AppWindowSearchManager
  {
    SearchState _SearchState = new SearchState();
    internal SearchTextPanelController CreatedButNotUsedSearchTextPanelController;

    /// <summary>
    /// Hands out the pending controller once; later calls return null until the field is set again.
    /// </summary>
    public SearchTextPanelController TakeCreatedButNotUsedSearchTextPanelController()
    {
      SearchTextPanelController c = CreatedButNotUsedSearchTextPanelController;
      CreatedButNotUsedSearchTextPanelController = null;
      return c;
    }

    SearchingImplementationBase SearchingImplementation = null;


    Type _TypeOfLastSearchingImplementation = null;

    AppWindow OwnerAppWindow;

    //------------------------------------------------------------------------
    public AppWindowSearchManager(AppWindow o)
    {
      OwnerAppWindow = o;
    }

    //----------------------------------------------------------
    public void ConnectSearchingImplementation(SearchingImplementationBase si)
    {
      Type t = si.GetType();
      // A different implementation type clears the stored search, so only one of the same type
      // gets the previous mode and text restored below.
      if (t != _TypeOfLastSearchingImplementation)
      {
        _SearchState.OnStopSearch();
      }
      _TypeOfLastSearchingImplementation = t;

      SearchingImplementation = si;

      SearchState.ESearchMode m;

      string txt;
      bool wasSearchingMode = _SearchState.OnStartUISearch(out txt, out m);
      if (wasSearchingMode)
        SearchingImplementation.ISearchingImplementation_RestoreState(m, txt);
    }

    //---------------------------------------
    public void OnBeforeDestroySearchTextPanelModel(SearchingImplementationBase si)
    {
      // Calls for an implementation that was already replaced leave the current one connected.
      if (si != null && SearchingImplementation == si)
      {
        SearchingImplementation.ISearchingImplementation_OnDisconnect();
        SearchingImplementation = null;
      }

    }

    //-------------------------------------
    public void SearchModeChanged(SearchingImplementationBase si, SearchState.ESearchMode mode, string text)
    {
      // Reports from anything but the connected implementation are dropped; switching to Disabled
      // also closes the stored UI state.
      if (si == SearchingImplementation)
      {
        _SearchState.OnModeChange(mode, text);

        if (mode == SearchState.ESearchMode.Disabled)
          _SearchState.OnCloseUI();

      }

    }

    //------------------------
    public bool IsSearchModeVisible()
    {
      return SearchingImplementation != null && _SearchState.CurrentMode != SearchState.ESearchMode.Disabled;
    }

    //-------------------
    public void StopSearch()
    {
      if (SearchingImplementation != null)
        SearchingImplementation.ISearchingImplementation_BackPressed();
        
      
    }

    //---------------------------
    public bool BackPressed()
    {
      bool backPressedWorks = SearchingImplementation != null && SearchingImplementation.ISearchingImplementation_BackPressed();

      // The stored search is cleared only when the implementation actually consumed the back
      // press.
      if (backPressedWorks)
      {
        _SearchState.OnStopSearch();
      }

      return backPressedWorks;
    }

    //-----------------------------------------
    public void CommonDoSearch(UICKeyEventArgs args)
    {
      // SearchingImplementation is tested again after opening the channel list, not in an else
      // branch, so the key is still forwarded if an implementation is connected by then.
      if (SearchingImplementation == null && IsGoodLeftAndRightModesForChannelsSearch())
      {
        UIC.MenuModels.MenuPanelFunctions.ShowEpgOrTvChannelList(OwnerAppWindow);
      }

      if (SearchingImplementation != null)
      {
        SearchingImplementation.ISearchingImplementation_OnSearchButton(args);
      }
    }

    //----------------------
    public void OnCloseByTimer()
    {
    }

    //---------------
    public void OnAnyKey()
    {
    }

    //----------------------------
    public bool IsNeedSearchOptionsButton()
    {
      // Two platforms never get the options button; elsewhere it depends on a remote control being
      // present.
      if ( CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.Dratetia ) return false;
      if ( CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.ZentevikTv ) return false;
      return Managers.InputTypeManager.bRcPresent;
    }

    //---------------------
    public bool OnMenu()
    {
      if (!IsSearchModeVisible())
        return false;
        
      SearchingImplementation.ISearchingImplementation_OnMenu();
      return true;
    }

    //------------------------------------------------------------------------------------------
    public bool IsGoodLeftAndRightModesForChannelsSearch()
    {
      // && binds tighter than ||, so any playback mode suffices on its own, while NoneNone and
      // NoneExt2 also need the left side to be a channel list.
      return RightSideMode.IsPlayback(OwnerAppWindow.LeftSideManager.FutureVideoModeInSetMenuMode) ||
        (OwnerAppWindow.LeftSideManager.FutureVideoModeInSetMenuMode == UIC.RightSide.ERightSideMode.NoneNone || OwnerAppWindow.LeftSideManager.FutureVideoModeInSetMenuMode == UIC.RightSide.ERightSideMode.NoneExt2) && LeftSideMode.IsChannelList(OwnerAppWindow.LeftSideManager.LeftSideMode);
    }
  }
}
