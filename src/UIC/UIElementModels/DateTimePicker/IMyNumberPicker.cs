/*
 * Declares three time-unit picker kinds and a number picker contract that takes its value as text.
 */
namespace UIC.UIElementModels.DateTimePicker
{
    public enum EMyNumberPickerType
    {
        Hours,
        Minuts,
        Seconds
    }

    public interface IMyNumberPicker
    {
        void IMyNumberPicker_SetValue(string s);
        void IMyNumberPicker_HideKeyboardRequestFocus();
    }
}
