/*
 * Builds a date/time view for one dialog field, in the given group or the dialog's root group, and
 * sets its caption and value. OnSaveInstanceState writes the view's current value as a ticks
 * string under valueName, and the constructor reads that string back when the dialog is rebuilt.
 */
using System;
using UIC.DialogPanels;

namespace UIC.UIElementModels.DateTimePicker
{
    /// <summary>
    /// Base of the date and time fields; the view holds a DateTime.
    /// </summary>
    public abstract class DateTimePickerModel : UIElementBaseModel
    {
        protected IDateTimePickerView _View;
        private string _ValueName;

        protected DateTimePickerModel(BaseDlgPanel context, IGroup group, string caption, DateTime value, string valueName, string text)
            : base(context)
        {
            _ValueName = valueName;
            if (group == null) group = context.Creator.RootGroup;
            _View = UIElementModelsViewCreator.Factory.CreateDateTimePicker(group, this);
            _View.SetCaption(caption);
            // Saved dialog state (ticks) wins over the given value.
            long t;
            // A missing or non-numeric saved entry makes TryParse fail, so the given value is
            // kept.
            if (context.State != null && long.TryParse(context.State.GetString(valueName, ""), out t)) value = new DateTime(t);
            _View.SetValue(text, value);
        }

        public void Leave()
        {
            _View.Leave();
        }

        public override void SetEnabled(bool en)
        {
            _View.SetEnabled(en);
        }

        public override void SetVisible(bool v)
        {
            _View.SetVisible(v);
        }

        public override void OnSaveInstanceState(MyBundle state)
        {
            state.PutString(_ValueName, _View.GetDateTimeValue().Ticks.ToString());
        }
    }
}
