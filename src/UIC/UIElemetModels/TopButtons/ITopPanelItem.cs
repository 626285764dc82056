/*
 * Top panel item contract whose width argument is passed by ref, so it can be changed.
 */
namespace UIC.UIElemetModels.TopButtons
{
    public interface ITopPanelItem
    {
        bool ITopPanelItem_UpdateWidthPull(ref double parentWidth);
    }
}
