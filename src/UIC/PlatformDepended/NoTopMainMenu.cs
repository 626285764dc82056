/*
 * Null-object ITopMainMenu: every call does nothing and IsSomeSubMenusOpened is false, so code can
 * hold a menu reference without null checks.
 */
namespace UIC.PlatformDepended
{
    public class NoTopMainMenu : ITopMainMenu
    {
        public void OnMouseMove(double y)
        {
        }

        public void ClickInMiddlePanel()
        {
        }

        public void OnMainMenuSubMenuClick()
        {}

        public void RefreshMainMenu()
        {
        }
        public bool IsSomeSubMenusOpened()
        {
            return false;
        }
        public void SetVisible(bool visible)
        {}

        public void OnDestroy()
        {}


    }
}
