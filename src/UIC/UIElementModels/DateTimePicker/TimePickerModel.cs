using System;
using UIC.DialogPanels;

namespace UIC.UIElementModels.DateTimePicker
{
    /// <summary>
    /// Time of day or duration; the view shows it as a time on today's date.
    /// </summary>
    public class TimePickerModel : DateTimePickerModel
    {
        private DateTime _Base;

        public TimePickerModel(BaseDlgPanel context, IGroup group, string caption, TimeSpan value, string valueName, bool bSeconds)
            : base(context, group, caption, DateTime.Today + value, valueName, value.ToString(bSeconds ? @"hh\:mm\:ss" : @"hh\:mm"))
        {
            _Base = DateTime.Today;
        }

        public TimeSpan Value
        {
            get { return _View.GetDateTimeValue() - _Base; }
        }
    }
}
