/*
 * Declares a label view with a text setter, two methods that take a parent width, and a post-scale
 * update.
 */
namespace UIC.UIElementModels.TopPanel;

public interface IToolBarLabelView
{
    void SetText(string s);

    bool ITopPanelItem_UpdateWidthPull(ref double parentWidth);

    bool ApplyWidth(double parentWidth);

    void UpdateAfterScale();
}
