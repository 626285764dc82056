/*
 * Declares a caption view with caption and visibility setters, two methods that take a parent
 * width, and a post-scale update.
 */
namespace UIC.UIElementModels.TopPanel;

public interface ILeftMenuCaptionView
{
    void SetCaption(string s);

    void SetVisible(bool visible);

    /// <summary>
    /// Because parentWidth is passed by ref, an implementation can change the caller's value.
    /// </summary>
    bool ITopPanelItem_UpdateWidthPull(ref double parentWidth);

    bool ApplyWidth(double parentWidth);

    void UpdateAfterScale();
}
