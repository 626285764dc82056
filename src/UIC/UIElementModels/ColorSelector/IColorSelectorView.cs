/*
 * Color selector view contract with a caption, visibility, and a color held as uint.
 */
namespace UIC.UIElementModels.ColorSelector
{
    public interface IColorSelectorView
    {
        void SetCaption(string s);
        void SetValue(uint s);
        uint GetValue();
        void SetVisible(bool en);
    }
}
