namespace UIC.PlatformDepended
{
    // Main menu bar at the top of a window; NoTopMainMenu when there is none.
    public interface ITopMainMenu
    {
        void OnMouseMove(double y);
        void ClickInMiddlePanel();
        void OnMainMenuSubMenuClick();
        void RefreshMainMenu();
        bool IsSomeSubMenusOpened();
        void SetVisible(bool visible);
        void OnDestroy();
    }
}
