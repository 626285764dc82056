/*
 * Callbacks from the search text panel to its owner. In OnKeyPress, setting handled to true marks
 * the key as consumed.
 */
namespace UIC.UIElementModels
{
  public interface ISearchTextPanelOwner
  {
    void ISearchTextPanelOwner_OnEnterKey(string txt);
    void ISearchTextPanelOwner_OnMenu();
    void ISearchTextPanelOwner_OnTextChanged(string txt);
    void ISearchTextPanelOwner_OnKeyPress(Helpers.UICKeyEventArgs UicArgs, ref bool handled);
    void ISearchTextPanelOwner_OnTextBoxPanelFocus();
    bool ISearchTextPanelOwner_IsNeedSearchButton();
  }
}
