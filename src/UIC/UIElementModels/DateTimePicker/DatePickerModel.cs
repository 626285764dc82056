/*
 * Date-only picker that hands the base the value's short-date string as its display text.
 */
using System;
using UIC.DialogPanels;

namespace UIC.UIElementModels.DateTimePicker
{
    public class DatePickerModel : DateTimePickerModel
    {
        public DatePickerModel(BaseDlgPanel context, IGroup group, string caption, DateTime value, string valueName)
            : base(context, group, caption, value, valueName, value.ToShortDateString())
        {
        }

        /// <summary>
        /// Reads the view's current selection, not the constructor's value.
        /// </summary>
        public DateTime Value
        {
            get { return _View.GetDateTimeValue(); }
        }
    }
}
