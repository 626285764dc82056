/*
 * Back button contract with a presence check, a focus attempt that returns a flag, and an image
 * refresh.
 */
namespace UIC.UIElementModels.TopButtons
{
    public interface IBackButton
    {
        bool FocusToBackButton();
        bool IsBackButtonPresent();
        void UpdateBackImage(bool resize);
    }
}
