namespace UIC.PlatformDepended
{
    // Application header bar of a window (platform side); NoAppWindowHeader when there is none.
    public interface IAppWindowHeader
    {
        bool IsPossible();
        bool IsVisible();
        double GetHeight();
        bool FromOSD_SetVisible(bool visible);
        bool OnMenuButton(UIC.LeftSide.MenuEventParams menuEventParams);
        void OnAppWindowSize(double width, double height);
        void AddVisibleEvent(NoPCL.SimpleEventHandler ev);
        void RemoveVisibleEvent(NoPCL.SimpleEventHandler ev);
        void ResetBackButtonApi();
        UIC.UIElementModels.IGroup GetGroupForButtons();
    }
}
