/*
 * Names the dialog button that LeftMenuPanelManager.OnBackPressed passes on to the current page.
 */
namespace UIC.AppWindows
{
  public enum EMenuPanelDialogButton
  {
    Unknow,

    OK,
    Cancel, 
    Custom,
    SecondCustom
  }
}
