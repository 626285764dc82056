/*
 * Wraps a WinForms DateTimePicker in a shared text-box layout helper that owns the main panel, the
 * caption and the description. CreateEditorAndNumbers is passed to the helper so the picker can be
 * built inside the place control it supplies. The model type chooses between a date picker and a
 * time-only picker. The value travels as a DateTime: SetValue ignores its string and GetValue
 * returns an empty string, while caption, tooltip, enabled, visible and min-width calls are
 * forwarded to the helper.
 */
using System;
using System.Windows.Forms;
using UIC.UIElementModels.DateTimePicker;
using UIC;

namespace ElmeVex.CD.UICWrapper.UIElements
{
    class DateTimePickerWFView : UIC.UIElementModels.DateTimePicker.IDateTimePickerView, ISkinAndSizeUpdate,MyViews.ISkinUpdate
    {
        private TextBoxLayoutWFHelper _Helper = null;
        private DateTimePicker _DateTimePicker = null;
        private DateTimePickerModel _Model;

        public DateTimePickerWFView(Control c, DateTimePickerModel model)
        {
            // _Model must be set before the helper is built, because CreateEditorAndNumbers reads
            // it.
            _Model = model;
            _Helper = new TextBoxLayoutWFHelper(CreateEditorAndNumbers, null, this, c, false);
        }

        /// <summary>
        /// rightSpaceForButton is left unchanged.
        /// </summary>
        private Control CreateEditorAndNumbers(Control place, ref int rightSpaceForButton)
        {
            _DateTimePicker = new DateTimePicker();
            // Time format with up-down arrows edits only the time of day, without a calendar
            // drop-down; a date field (DatePickerModel) shows the date with the calendar.
            bool date = _Model is DatePickerModel;
            _DateTimePicker.Format = date ? DateTimePickerFormat.Short : DateTimePickerFormat.Time;
            _DateTimePicker.ShowUpDown = !date;
            place.Controls.Add(_DateTimePicker);
            return _DateTimePicker;
        }

        public System.DateTime GetDateTimeValue()
        {
            return _DateTimePicker.Value;
        }

        /// <summary>
        /// The real value is read through GetDateTimeValue.
        /// </summary>
        public string GetValue()
        {
            return "";
        }

        public void Leave()
        {
            
        }

        public void SetCaption(string s)
        {
            _Helper._Caption.Text  = s;
        }

        public void SetEnabled(bool en)
        {
            _Helper._MainLayout.Enabled = en;
        }

        public void SetMinWidthID(UIC.UIElementModels.ESetMinWidthIDParam param)
        {
            _Helper.SetMinWidthID(param);
        }

        public void SetTooltip(string s)
        {
            _Helper._Description.SetTextAndHideIfEmpty(s);
        }

        public void SetValue(string s, DateTime value)
        {
            // Only the DateTime is applied; s is not used.
            _DateTimePicker.Value = value;
        }

        public void SetVisible(bool en)
        {
            _Helper._MainLayout.Visible = en;
        }

        public int SetTextFieldWidth2(int wPixels)
        {
            // Adds the picker's height to leave room for its button, for example 100 px plus a 23
            // px height gives 123. The returned value is the width actually applied.
            wPixels += _DateTimePicker.Height;
            _DateTimePicker.Width = wPixels;
            return wPixels;
        }

        public void SetHelper(TextBoxLayoutWFHelper p)
        {
            // Later caption, tooltip and layout calls go to this helper.
            _Helper = p;
        }

        public void ISkinUpdate_Update()
        {
        }
    }
}
