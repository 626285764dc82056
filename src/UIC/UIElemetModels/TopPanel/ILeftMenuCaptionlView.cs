/*
 * Left menu caption view contract for caption, visibility, pause and resume, and width fitting.
 * Its width method matches ITopPanelItem's signature, but the interface does not inherit it.
 */
using UIC.UIElemetModels.TopButtons;

namespace UIC.UIElemetModels.TopPanel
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
