/*
 * Date-time picker view contract. The value is set as text and a DateTime together, and can be
 * read back either way.
 */
using System;

namespace UIC.UIElementModels.DateTimePicker
{
    public interface IDateTimePickerView
    {
        void SetCaption(string s);
        void SetValue(string s, DateTime value);
        string GetValue();
        DateTime GetDateTimeValue();
        void SetTooltip(string s);
        void SetEnabled(bool en);
        void SetVisible(bool en);

        void SetMinWidthID(ESetMinWidthIDParam param);
        void Leave();
    }
}
