/*
 * View contract behind the left menu caption: text, visibility, pause and resume, and width
 * handling, where it either pulls a share from a parent width passed by reference or applies a
 * given width.
 */
namespace UIC.UIElementModels.TopPanel
{
    public interface ILeftMenuCaptionlView
    {
        void SetCaption(string s);
        void SetVisible(bool visible);
        void OnPause();
        void OnResume();
        bool ITopPanelItem_UpdateWidthPull(ref double parentWidth);
        bool ApplyWidth(double parentWidth);

        void UpdateAfterScale();
    }
}
