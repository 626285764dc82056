/*
 * Shows a check box option in a panel, with a description label under it that adds height only
 * when it has text. The model pushes caption, value, state and tooltip through the interface
 * methods and reads the value back. User toggles go to OnChanged2, and the panel height is worked
 * out again whenever the description changes.
 */
using System.Windows.Forms;
using UIC.UIElementModels.CheckBox;
using ElmeVex.OSD2;

namespace ElmeVex.CD.UICWrapper.UIElements
{
    /// <summary>
    /// Check box option with its description below; a user toggle goes to the model's OnChanged2.
    /// </summary>
    class CheckBoxWFView : ICheckPanelView, IWfUiElementSize
    {
        Panel _MainLayout = new Panel();
        CheckBox _Check = new CheckBox();
        DescriptionLabel _Description = new DescriptionLabel();
        BaseModel _Model;

        public CheckBoxWFView(Control parentFrame, BaseModel model)
        {
            _Model = model;
            HelperFunctions.SetTopOfControl(parentFrame, _MainLayout);
            _MainLayout.Tag = this;
            int left = CPC.UI.DisplayState.DipToPixels(UIC.Dimentions.LabelLeft);
            _Check.AutoSize = true;
            _Check.Left = left;
            _Description.AutoSize = true;
            _Description.Left = left;
            // The description starts hidden and adds no height while its text is empty.
            _Description.Visible = false;
            _MainLayout.Controls.Add(_Check);
            _MainLayout.Controls.Add(_Description);
            // Click comes only from the user (mouse or space), after the box has toggled.
            _Check.Click += delegate { _Model.OnChanged2(_Check.Checked); };
            IWfUiElementSize_UpdateSize(-1);
        }

        public void ICheckPanelView_SetText(string caption)
        {
            _Check.Text = caption;
        }

        public void ICheckPanelView_SetValue(bool v)
        {
            // Setting Checked raises CheckedChanged but not Click, so a value pushed by the model
            // is not sent back to it.
            _Check.Checked = v;
        }

        public void ICheckPanelView_Enable(bool v)
        {
            // Disabling the panel disables the box and the description together.
            _MainLayout.Enabled = v;
        }

        public bool ICheckPanelView_GetValue()
        {
            return _Check.Checked;
        }

        public void ICheckPanelView_SetToolTip(string s)
        {
            _Description.SetTextAndHideIfEmpty(s);
            IWfUiElementSize_UpdateSize(-1);
        }

        public void ICheckPanelView_RequestFocus()
        {
            _Check.Focus();
        }

        public void SetVisible(bool en)
        {
            _MainLayout.Visible = en;
        }

        public void OnSkinChanged()
        {
        }

        public int IWfUiElementSize_UpdateSize(int top)
        {
            // The description sits just under the box. A 17-pixel box at top 0 with a 15-pixel
            // description gives 17 + 15 + 2 = 34, or 19 when the description is empty.
            _Description.Top = _Check.Bottom;
            int h = _Check.Bottom + (string.IsNullOrEmpty(_Description.Text) ? 0 : _Description.Height) + 2;
            _MainLayout.Height = h;
            if (top >= 0)
                _MainLayout.Top = top;
            return h;
        }
    }
}
