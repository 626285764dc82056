/*
 * Connects the search text panel to the TV and radio channel list. Typed text runs a channel
 * search in the window's channel list state and Enter is passed to that state. The search key
 * either starts channel search, switching the left side to the channel list if needed, or hands
 * over to EPG search when an EPG or scheduler panel is shown.
 */
using System;

using CPC;
using UIC.AppWindows;
using UIC.RightSide;
using UIC.LeftSide;
using UIC.DialogPanels;
using UIC.Helpers;
using UIC.Actions;
using ChList;
using ChList.Tree;
using BaseTypes;

namespace UIC.ChannelList.Search
{
  class ChannelsSearchingImplementation : SearchingImplementationBase
  {
    //---------------------------------------------------------------------------------------------------------------------------
    public ChannelsSearchingImplementation(SearchTextPanelController c, AppWindow ownerAppWindow) :
      base(c, ownerAppWindow)
    {
    }

    //---------------------------------
    public override void ISearchingImplementation_OnEnterKey(string t)
    {
      OwnerAppWindow.ChannelListState.OnKeyEnter();
    }
    //---------------------------------------------------
    public override void ISearchingImplementation_OnTextChanged(string txt)
    {
      if (_SearchTextPanelController != null)
      {
        try
        {
          OwnerAppWindow.IUIMainApi_AnyEventForNotSleep();
          bool wasFinded = false;

          // In RcChannelNumbers mode the text is searched as channel numbers; whether anything was
          // found is passed back to the controller.
          OwnerAppWindow.ChannelListState.OnSearchOrNull(txt, _SearchTextPanelController.SearchMode == SearchState.ESearchMode.RcChannelNumbers, out wasFinded);

          _SearchTextPanelController.OnAfterTextChanged(wasFinded);
        }
        catch (Exception ex)
        {
          UILog.Log("ISearchingImplementation_OnTextChanged Error " + ex.ToString());
        }
      }
    }

    //----------------------------------
    public override bool ISearchingImplementation_IsNeedSearchButton()
    {
      AppWindow appWnd = OwnerAppWindow;
      ELeftSideMode lsm = appWnd.IUIMainApi_GetMenuMode();
      ERightSideMode rsm = appWnd.IUIMainApi_VideoPanel_GetMode();

      // The button shows only in the TV and radio channel list with neither the relations nor the
      // EPG list panel open, when channel search is not hidden, edit mode is off and no search is
      // running yet.
      bool showOps = (lsm == ELeftSideMode.ChannelList_TvRadio && rsm != ERightSideMode.ChannelsRelations && rsm != ERightSideMode.EPG_List);

      return showOps && !CPC.Customization.Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.SearchChannels)
        && !OwnerAppWindow.EditModeManager.Enabled
        && _SearchTextPanelController != null && !_SearchTextPanelController.IsSearchMode;
    }

    //------------------------------------------------
    public override void ISearchingImplementation_OnSearchButton(UIC.Helpers.UICKeyEventArgs args)
    {
      if (RightSideMode.IsEpgPanel(OwnerAppWindow.RightSideManager.RightSideMode)
        || OwnerAppWindow.RightSideManager.RightSideMode == ERightSideMode.Scheduler
        )
      {
        OwnerAppWindow.IUIMainApi_SendSimpleCommand(EUICSimpleCommands.SearchMode);
        return;
      }


      // With search by number hidden, the key only works while a search is already open.
      if (CPC.Customization.Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.SearchByNumber))
        if (!OwnerAppWindow.IUIMainApi_IsSearchMode())
          return;

      if (!LeftSideMode.IsChannelList(OwnerAppWindow.IUIMainApi_GetMenuMode()))
      {
        DlgPanelInitParams initParam = new DlgPanelInitParams();
        initParam.BoolParam = true;
        
        OwnerAppWindow.IUIMainApi_SwitchMode(ELeftSideMode.ChannelList_TvRadio, ERightSideMode.NoChange, initParam);

      }

      // _SearchTextPanelController is checked again inside the callback because OnDisconnect can
      // clear it; errors are logged, not thrown.
      CPC.PlatformDepended.Sync.UIRunAsync(() =>
      {
        UILog.Log(" >OnSearchButton");
        try
        {
          if (_SearchTextPanelController != null)
            _SearchTextPanelController.OnSearchButton(args);
        }
        catch (Exception ex)
        {
          UILog.Log("OnSearchButton Error " + ex.ToString());
        }
      });

    }
  }
}
