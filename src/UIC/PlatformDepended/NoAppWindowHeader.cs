/*
 * Null-object IAppWindowHeader for windows without a header: never possible or visible, zero
 * height, no button group. FromOSD_SetVisible and OnMenuButton return false, so callers treat
 * those inputs as not taken here, and the visible-event methods ignore their handlers.
 */
namespace UIC.PlatformDepended
{
    public class NoAppWindowHeader : IAppWindowHeader
    {
        public bool IsPossible()
        {
            return false;
        }
        public bool IsVisible()
        {
            return false;
        }

        public double GetHeight()
        {
            return 0;
        }

        public bool FromOSD_SetVisible(bool visible)
        {
            return false;
        }
        public bool OnMenuButton(UIC.LeftSide.MenuEventParams menuEventParams)
        {
            return false;
        }
        public void OnAppWindowSize(double width, double height)
        { }

        public void AddVisibleEvent(NoPCL.SimpleEventHandler ev)
        {
        }
        public void RemoveVisibleEvent(NoPCL.SimpleEventHandler ev)
        {
        }

        public void ResetBackButtonApi()
        {
        }

        public UIC.UIElementModels.IGroup? GetGroupForButtons()
        {
            return null;
        }
    }

}
