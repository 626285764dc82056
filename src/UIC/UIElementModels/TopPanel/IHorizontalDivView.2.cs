/*
 * Declares one operation that sets the visibility of an IHorizontalDivView.
 */
namespace UIC.UIElementModels.TopPanel;

public interface IHorizontalDivView
{
    void IHorizontalDivView_SetVisible(bool visible);
}
