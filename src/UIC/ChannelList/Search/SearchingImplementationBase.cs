/*
 * Common base for search behaviours bound to one SearchTextPanelController and one app window. The
 * constructor registers with the controller and its mode change event, then connects to the
 * window's AppWindowSearchManager, which forwards key, back and menu events here; OnDisconnect
 * undoes the link and clears the controller. Subclasses supply the text, Enter and search button
 * handling.
 */
using System;

using CPC;
using UIC.AppWindows;
using UIC.RightSide;
using UIC.LeftSide;
using UIC.DialogPanels;
using UIC.Helpers;

namespace UIC.ChannelList.Search
{
  public abstract class SearchingImplementationBase
  {
    protected SearchTextPanelController _SearchTextPanelController;

    public AppWindow OwnerAppWindow;

    /// <summary>
    /// Valid only while connected, since OnDisconnect sets the controller to null.
    /// </summary>
    public string CurrentText { get { return _SearchTextPanelController.Panel.SearchText.Text; } }



    //------------------------------------------------------------
    public SearchingImplementationBase(SearchTextPanelController sc, AppWindow ownerAppWindow)
    {
      OwnerAppWindow = ownerAppWindow;
      _SearchTextPanelController = sc;
      _SearchTextPanelController.SetOwner(this);
      _SearchTextPanelController.SearchModeChanged += new SearchTextPanelController.SearchModeChangedEventHandler(_SearchTextPanelController_SearchModeChanged);

      // Connecting comes last because the manager may call RestoreState at once, which needs the
      // controller already assigned.
      OwnerAppWindow.AppWindowSearchManager.ConnectSearchingImplementation(this);
    }

    public abstract void ISearchingImplementation_OnEnterKey(string txt);

    public abstract void ISearchingImplementation_OnTextChanged(string txt);

    /// <summary>
    /// Opens the keyboard type dialog; its result is applied by
    /// OnShowPopupKeyboardTypeDialogResult.
    /// </summary>
    public virtual void ISearchingImplementation_OnMenu()
    {
      _SearchTextPanelController.Panel.SearchText.ShowPopupKeyboardTypeDialog(new EventHandler(OnShowPopupKeyboardTypeDialogResult));

    }

    //----------------------------------------------
    private void OnShowPopupKeyboardTypeDialogResult(object sender, EventArgs ar)
    {
      // Maps the chosen keyboard type to a search mode: Voice to Voice, TextByRcNumbers to
      // RcChannelNumbers, anything else to NormalChars.
      SearchState.ESearchMode mode = UIC.Managers.InputTypeManager.RcKeyboardMode == UIC.Managers.InputTypeManager.ETextInputType.Voice ? SearchState.ESearchMode.Voice :
        (UIC.Managers.InputTypeManager.RcKeyboardMode == UIC.Managers.InputTypeManager.ETextInputType.TextByRcNumbers ? SearchState.ESearchMode.RcChannelNumbers : SearchState.ESearchMode.NormalChars);
      _SearchTextPanelController.SwitchSearchModeView(mode, UIC.Actions.MyKeycode.Unknown);


    }


    //---------------------------
    public virtual bool ISearchingImplementation_BackPressed()
    {
      if (_SearchTextPanelController != null)
        return _SearchTextPanelController.BackPressed();
      else
        return false;
    }

    //--------------------------------------
    public virtual void ISearchingImplementation_RestoreState(SearchState.ESearchMode mode, string text)
    {
      _SearchTextPanelController.Restore(mode, text);
    }

    //-----------------------------------------
    public virtual void ISearchingImplementation_OnDisconnect()
    {
      _SearchTextPanelController.SearchModeChanged -= new SearchTextPanelController.SearchModeChangedEventHandler(_SearchTextPanelController_SearchModeChanged);

      if (_SearchTextPanelController != null)
        _SearchTextPanelController.OnDisconnectOwner();
        
      // Clearing the controller makes later BackPressed calls return false.
      _SearchTextPanelController = null;
    }

    //------------------------------------
    public abstract bool ISearchingImplementation_IsNeedSearchButton();

    public abstract void ISearchingImplementation_OnSearchButton(UIC.Helpers.UICKeyEventArgs args);

    //------------------------------------------------------------------------------------------------------------
    private void _SearchTextPanelController_SearchModeChanged(SearchState.ESearchMode mode, string text)
    {
      // The manager ignores this report unless this instance is its connected implementation.
      OwnerAppWindow.AppWindowSearchManager.SearchModeChanged(this, mode, text);
    }
  }
}
