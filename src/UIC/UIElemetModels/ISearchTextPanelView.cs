/*
 * Search text panel view contract. An ISearchTextPanelOwner is attached through SetOwner to
 * receive the panel's events. The view itself handles text, selection, keyboard display, focus and
 * width fitting.
 */
using System;

namespace UIC.UIElemetModels
{
    public interface ISearchTextPanelView
    {
        void ISearchTextPanelView_SetOwner(ISearchTextPanelOwner o);
        void ISearchTextPanelView_EnableSearchMode(bool en);
        void ISearchTextPanelView_SelectLastChar();
        void ISearchTextPanelView_ResetSelectionAndCursorToEnd();
        void ISearchTextPanelView_SetText(string s, bool msgMode);
        string ISearchTextPanelView_GetText();

        void ISearchTextPanelView_ShowKeyboard();
        void ISearchTextPanelView_HideKeyboard();
        void ISearchTextPanelView_DoRequestFocus();

        void ISearchTextPanelView_SetNotShowVirtualKeyboard(bool v);
        void ISearchTextPanelView_ShowPopupKeyboardTypeDialog(EventHandler OnOK);
        /// <summary>
        /// The parent width is passed by ref, so an implementation can change the caller's value;
        /// ApplyWidth below takes the width by value.
        /// </summary>
        bool ITopPanelItem_UpdateWidthPull(ref double parentWidth);

        bool ApplyWidth(double parentWidth);

    }




}
