/*
 * Shows a numeric option as a row built by TextBoxLayoutWFHelper, whose editor is a NumericUpDown
 * made by the CreateTextView callback during the helper's construction. Values come in through
 * SetValue, which reapplies the model's Min, Max and Step before setting the number. User edits go
 * out to the model's ValueChanged. The _Setting flag keeps the two directions apart, so a value
 * set from code is not sent back to the model.
 */
using System;
using System.Windows.Forms;
using UIC.UIElementModels;
using UIC.UIElementModels.NumberUpDownPanel;

namespace ElmeVex.CD.UICWrapper.UIElements
{
    /// <summary>
    /// Number option: caption and an up-down field in the model's range; a user change goes to the model's ValueChanged.
    /// </summary>
    class NumberUpDownWFView : INumberUpDownPanelView
    {
        TextBoxLayoutWFHelper _Helper;
        NumericUpDown _Num;
        BaseModel _Model;
        /// <summary>
        /// True only while SetValue writes to the control, so the ValueChanged handler ignores
        /// those changes.
        /// </summary>
        bool _Setting;

        public NumberUpDownWFView(Control parentFrame, BaseModel model)
        {
            _Model = model;
            // The helper calls CreateTextView inside its constructor, so _Num exists once this
            // line returns.
            _Helper = new TextBoxLayoutWFHelper(CreateTextView, null, this, parentFrame, false);
            _Helper.SetMinWidthID(ESetMinWidthIDParam.TextBoxShortWidth);
        }

        Control CreateTextView(Control place, ref int rightSpaceForButton)
        {
            _Num = new NumericUpDown();
            _Num.ValueChanged += delegate
            {
                if (!_Setting)
                    _Model.ValueChanged((int)_Num.Value);
            };
            return _Num;
        }

        public void SetCaption(string s)
        {
            _Helper._Caption.Text = s;
            _Helper.UpdateTextAndCaptionPositions();
        }

        public void SetToolTip(string s)
        {
            _Helper._Description.SetTextAndHideIfEmpty(s);
            _Helper.UpdateTextAndCaptionPositions();
        }

        /// <summary>
        /// The range is read from the model here: its limits can depend on fields set after the view is made.
        /// </summary>
        public void SetValue(int v)
        {
            _Setting = true;
            _Num.Minimum = _Model.Min;
            // An inverted range collapses to Min: Min 10 and Max 5 give the range 10..10 and the
            // value 10.
            _Num.Maximum = Math.Max(_Model.Min, _Model.Max);
            _Num.Increment = Math.Max(1, _Model.Step);
            // NumericUpDown rejects a Value outside Minimum..Maximum, so v is clamped first: with
            // the range 0..100, 150 shows 100 and -3 shows 0.
            _Num.Value = Math.Max(_Num.Minimum, Math.Min(_Num.Maximum, v));
            _Setting = false;
        }

        public int GetValue()
        {
            return (int)_Num.Value;
        }

        public void SetEnabled(bool en)
        {
            _Helper._MainLayout.Enabled = en;
        }

        public void SetMinWidthID(ESetMinWidthIDParam param)
        {
            _Helper.SetMinWidthID(param);
        }

        public void RequestFocus()
        {
            _Num.Focus();
        }

        public void OnChangeMaxValue()
        {
            // Re-runs SetValue with the current number, so a new Max from the model takes effect
            // and the shown value is clamped into it.
            SetValue(GetValue());
        }

        public void OnChangeActive(bool active)
        {
            _Num.Enabled = active;
        }

        public void SetVisible(bool en)
        {
            _Helper._MainLayout.Visible = en;
        }

        public void OnSkinChanged()
        {
        }
    }
}
