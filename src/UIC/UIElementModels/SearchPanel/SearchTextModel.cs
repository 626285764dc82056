/*
 * Links one search text box view to its search panel. Calls on the model go straight to the view.
 * Calls from the view for enter, menu, text change, key press and focus come back through the
 * ISearchTextPanelOwner methods and go either to the panel's SearchController or to its current
 * SearchingImplementation. Impl is read anew on each call, so a missing implementation is checked
 * every time, while key press and focus reach the controller without that check.
 */
using System;
using UIC.Helpers;
using UIC.UIElementModels.TopButtons;

namespace UIC.UIElementModels.SearchPanel
{
    /// <summary>
    /// Text box of a search panel; the view reports keys and text to it, and it passes them to the
    /// panel's SearchTextPanelController and its searching implementation.
    /// </summary>
    public class SearchTextModel : ITopPanelItem, UIElementModels.ISearchTextPanelOwner
    {
        public SearchTextPanelModel2 SearchTextPanelModel;
        public AppWindows.AppWindow OwnerAppWindow;
        private ISearchTextPanelView _View;

        public SearchTextModel(IGroup group, SearchTextPanelModel2 panel, AppWindows.AppWindow wnd)
        {
            SearchTextPanelModel = panel;
            OwnerAppWindow = wnd;
            _View = UIElementModelsViewCreator.Factory.CreateSearchTextPanelView(group, this);
            // The view gets this model as its owner right after creation, so its callbacks reach
            // the methods below.
            _View.ISearchTextPanelView_SetOwner(this);
        }

        public string Text
        {
            get { return _View.ISearchTextPanelView_GetText(); }
            // The false flag separates real search text from the hint that SetMessage sets with
            // true.
            set { _View.ISearchTextPanelView_SetText(value, false); }
        }

        // Shows a hint (not search text) in the box.
        public void SetMessage(string s)
        {
            _View.ISearchTextPanelView_SetText(s, true);
        }

        public void EnableSearchMode(bool en) { _View.ISearchTextPanelView_EnableSearchMode(en); }
        public void SelectLastChar() { _View.ISearchTextPanelView_SelectLastChar(); }
        public void ResetSelectionAndCursorToEnd() { _View.ISearchTextPanelView_ResetSelectionAndCursorToEnd(); }
        public void ShowKeyboard() { _View.ISearchTextPanelView_ShowKeyboard(); }
        public void HideKeyboard() { _View.ISearchTextPanelView_HideKeyboard(); }
        public void DoRequestFocus() { _View.ISearchTextPanelView_DoRequestFocus(); }
        public void SetNotShowVirtualKeyboard(bool v) { _View.ISearchTextPanelView_SetNotShowVirtualKeyboard(v); }
        public void ShowPopupKeyboardTypeDialog(EventHandler onOK) { _View.ISearchTextPanelView_ShowPopupKeyboardTypeDialog(onOK); }

        private ChannelList.Search.SearchingImplementationBase Impl
        {
            get { return SearchTextPanelModel.SearchController.SearchingImplementation; }
        }

        public void ISearchTextPanelOwner_OnEnterKey(string txt)
        {
            // With no searching implementation, enter, menu and text changes are dropped.
            if (Impl != null) Impl.ISearchingImplementation_OnEnterKey(txt);
        }

        public void ISearchTextPanelOwner_OnMenu()
        {
            if (Impl != null) Impl.ISearchingImplementation_OnMenu();
        }

        public void ISearchTextPanelOwner_OnTextChanged(string txt)
        {
            if (Impl != null) Impl.ISearchingImplementation_OnTextChanged(txt);
        }

        public void ISearchTextPanelOwner_OnKeyPress(UICKeyEventArgs UicArgs, ref bool handled)
        {
            SearchTextPanelModel.SearchController.OnKeyPress(UicArgs, ref handled);
        }

        public void ISearchTextPanelOwner_OnTextBoxPanelFocus()
        {
            SearchTextPanelModel.SearchController.OnTextBoxPanelFocus();
        }

        public bool ISearchTextPanelOwner_IsNeedSearchButton()
        {
            // No implementation means no search button.
            return Impl != null && Impl.ISearchingImplementation_IsNeedSearchButton();
        }

        // Gives the box the width left in the bar.
        public void ApplyWidth(ref double width)
        {
            _View.ApplyWidth(width);
        }

        public bool ITopPanelItem_UpdateWidthPull(ref double parentWidth)
        {
            return _View.ITopPanelItem_UpdateWidthPull(ref parentWidth);
        }

        public bool ITopPanelItem_RequestFocusIfVisible()
        {
            // Takes focus only in search mode; false tells the caller the box did not take it.
            if (!SearchTextPanelModel.IsSearchMode) return false;
            DoRequestFocus();
            return true;
        }

        public void ITopPanelItem_UpdateAfterScale()
        {
        }

        public void OnDestroy()
        {
        }
    }
}
