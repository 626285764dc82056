namespace UIC.UIElementModels.DateTimePicker
{
    // One number field (hours, minutes, seconds) of a date/time view; see IUIElementsFactory.CreateMyNumberPickerView.
    public class MyNumberPicker
    {
    }
}
