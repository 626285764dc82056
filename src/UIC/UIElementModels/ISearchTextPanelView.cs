/*
 * Control surface for a search text panel view, which is connected to its owner through SetOwner.
 * It covers the text and search mode, the cursor and selection, the virtual and popup keyboards,
 * and focus. It also has two width methods that take part in the top panel's layout.
 */
using System;

namespace UIC.UIElementModels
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
    /// The parent width is passed by reference, so the implementation can change the width the
    /// caller sees.
    /// </summary>
    bool ITopPanelItem_UpdateWidthPull(ref double parentWidth);
    bool ApplyWidth(double parentWidth);
  }
}
