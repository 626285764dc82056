/*
 * Lets the menu caption panel ask its owner about search mode and main-menu state, and switch
 * search on.
 */
namespace UIC.Layouts
{
  public interface IMenuCaptionPanelOwner
  {
    bool IMenuCaptionPanelOwner_IsSearchMode();
    bool IMenuCaptionPanelOwner_IsMainMenuNow();
    void IMenuCaptionPanelOwner_DoSearchMode();
    bool IMenuCaptionPanelOwner_IsMainActivity();
  }
}
