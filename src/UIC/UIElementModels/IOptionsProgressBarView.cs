/*
 * Progress bar view contract that sets an integer value, an integer maximum, and visibility.
 */
namespace UIC.UIElementModels
{
    public interface IOptionsProgressBarView
    {
        void SetValue(int v);
        void SetVisible(bool v);
        void SetMax(int v);
    }
}
