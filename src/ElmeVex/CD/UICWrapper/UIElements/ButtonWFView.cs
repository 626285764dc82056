/*
 * Hosts one option button in its own panel and sends its clicks to the model. The model sets the
 * caption, tooltip, visibility and enabled state through the view methods.
 */
using System.Windows.Forms;
using UIC.UIElementModels;
using ElmeVex.OSD2;

namespace ElmeVex.CD.UICWrapper.UIElements
{
    /// <summary>
    /// Button option; a click goes to the model's OnClick.
    /// </summary>
    class ButtonWFView : IOptionsButtonView, IWfUiElementSize
    {
        /// <summary>
        /// One ToolTip component serves every instance, and SetToolTip stores the text per button,
        /// so each button keeps its own.
        /// </summary>
        static ToolTip s_ToolTip = new ToolTip();
        Panel _MainLayout = new Panel();
        Button _Button = new Button();

        public ButtonWFView(Control parentFrame, ButtonModel model)
        {
            HelperFunctions.SetTopOfControl(parentFrame, _MainLayout);
            _MainLayout.Tag = this;
            _Button.AutoSize = true;
            _Button.Left = CPC.UI.DisplayState.DipToPixels(UIC.Dimentions.LabelLeft);
            _Button.Top = 2;
            _Button.Click += delegate { model.OnClick(); };
            _MainLayout.Controls.Add(_Button);
            IWfUiElementSize_UpdateSize(-1);
        }

        public void IOptionsButtonView_SetCaption(string c)
        {
            _Button.Text = c;
        }

        public void IOptionsButtonView_SetTooltip(string tt)
        {
            s_ToolTip.SetToolTip(_Button, tt);
        }

        /// <summary>
        /// Visibility is set on the panel, so the whole row hides. Enabled applies only to the
        /// button.
        /// </summary>
        public void IOptionsButtonView_SetVisible(bool v)
        {
            _MainLayout.Visible = v;
        }

        public void IOptionsButtonView_SetEnabled(bool v)
        {
            _Button.Enabled = v;
        }

        public void IOptionsButtonView_RequestFocus()
        {
            _Button.Focus();
        }

        public int IWfUiElementSize_UpdateSize(int top)
        {
            // The button sits 2 pixels below the panel top, and the row adds 2 more under it: a
            // 23-pixel button gives a height of 2 + 23 + 2 = 27.
            int h = _Button.Bottom + 2;
            _MainLayout.Height = h;
            if (top >= 0)
                _MainLayout.Top = top;
            return h;
        }
    }
}
