/*
 * Horizontal divider view contract with only a visibility setter.
 */
namespace UIC.UIElemetModels.TopPanel
{
    public interface IHorizontalDivView
    {
        void IHorizontalDivView_SetVisible(bool visible);
    }
}
