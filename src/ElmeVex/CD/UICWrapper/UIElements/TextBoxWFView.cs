/*
 * Shows a text option through TextBoxLayoutWFHelper. The editor is a TextBox or, when the model
 * asks, a ComboBox whose list is refilled from the model each time it drops down. SetValue and
 * GetValue move the text in and out. The model hears text changes only after
 * ITextBox_EnableChangedEvent, and Enter raises the done-and-next handler once one is set.
 * Subclasses replace the editor by overriding CreateTextView.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using NoPCL;
using UIC.UIElementModels;

namespace ElmeVex.CD.UICWrapper.UIElements
{
    /// <summary>
    /// Text option: caption and an edit field (a drop-down with the model's list when the model asks for one).
    /// </summary>
    class TextBoxWFView : ITextBoxBaseView
    {
        protected TextBoxLayoutWFHelper _Helper;
        protected TextBoxBaseModel _Model;
        /// <summary>
        /// Null until ITextBox_SetDoneAndNextEventFromKeybaord sets it; until then, Enter does
        /// nothing.
        /// </summary>
        SimpleEventHandler _DoneAndNextEvent;

        public TextBoxWFView(Control parentFrame, TextBoxBaseModel model)
        {
            // Assigned before the helper is built, because the helper calls CreateTextView, which
            // reads the model, during its own construction.
            _Model = model;
            _Helper = new TextBoxLayoutWFHelper(CreateTextView, null, this, parentFrame, model.IsCaptionOnTop());
            _Helper._Text.KeyDown += Text_KeyDown;
        }

        protected virtual Control CreateTextView(Control place, ref int rightSpaceForButton)
        {
            if (!_Model.IsComboBoxNeeded())
                return new TextBox();
            ComboBox c = new ComboBox();
            c.DropDown += delegate { FillList(c); };
            return c;
        }

        protected void FillList(ComboBox c)
        {
            int selected;
            List<string> list = _Model.GetItemsList(out selected);
            // The current text is saved before the list is rebuilt and put back afterwards, so
            // refilling does not change what the field shows.
            string text = c.Text;
            c.Items.Clear();
            // A model with nothing to offer (no satellite tables yet) gives no list.
            if (list != null) c.Items.AddRange(list.ToArray());
            c.Text = text;
        }

        void Text_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter && _DoneAndNextEvent != null)
                _DoneAndNextEvent();
        }

        public void SetCaption(string s)
        {
            _Helper._Caption.Text = s;
            _Helper.UpdateTextAndCaptionPositions();
        }

        public void SetValue(string s)
        {
            _Helper._Text.Text = s;
            // a drop-down list keeps its old pick for a value not in it (the age limit's "0+"): none is shown
            ComboBox c = _Helper._Text as ComboBox;
            if (c != null && c.DropDownStyle == ComboBoxStyle.DropDownList && c.FindStringExact(s) < 0) c.SelectedIndex = -1;
        }

        public string GetValue()
        {
            return _Helper._Text.Text;
        }

        public void SetTooltip(string s)
        {
            _Helper._Description.SetTextAndHideIfEmpty(s);
            _Helper.UpdateTextAndCaptionPositions();
        }

        public void SetEnabled(bool en)
        {
            _Helper._MainLayout.Enabled = en;
        }

        public void SetVisible(bool en)
        {
            _Helper._MainLayout.Visible = en;
        }

        public void OnSkinChanged()
        {
        }

        public void SetMinWidthID(ESetMinWidthIDParam param)
        {
            _Helper.SetMinWidthID(param);
        }

        public void ITextBox_EnableChangedEvent()
        {
            // From here on, the model's OnTextChanged follows every text change, including the
            // ones SetValue makes.
            _Helper._Text.TextChanged += delegate { _Model.OnTextChanged(); };
        }

        public void ITextBox_SetDoneAndNextEventFromKeybaord(SimpleEventHandler ev)
        {
            _DoneAndNextEvent = ev;
        }

        public void ITextBox_RequestFocusOnEditor()
        {
            _Helper._Text.Focus();
        }

        public void ITextBox_RequestFocusInMainLayout()
        {
            _Helper._Text.Focus();
        }
    }
}
