/*
 * Declares what a top-panel item supplies: pulling width from a parent width, requesting focus,
 * updating after scaling and teardown.
 */
namespace UIC.UIElementModels.TopButtons;

public interface ITopPanelItem
{
    bool ITopPanelItem_UpdateWidthPull(ref double parentWidth);

    bool ITopPanelItem_RequestFocusIfVisible();

    void ITopPanelItem_UpdateAfterScale();

    void OnDestroy();
}
