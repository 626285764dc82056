/*
 * Lets a popup's elements ask their owner to close the popup.
 */
namespace UIC.PopupDialogs
{
  public interface IPopupPopupUIElemetsContextOwner
  {
    void IPopupPopupUIElementsContextOwner_Close();
  }
}
