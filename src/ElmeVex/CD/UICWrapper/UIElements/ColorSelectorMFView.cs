/*
 * Builds a WinForms row with a caption label and a bordered color swatch inside a panel placed on
 * the parent control. Clicking the swatch opens a color dialog that starts at the current color
 * and keeps the new pick only when the user confirms with OK. The color moves in and out as a
 * packed ARGB UInt32 through SetValue and GetValue. The row's height follows the label, and a
 * hidden row reports a height of 0.
 */
using System;
using System.Windows.Forms;

using CPC.UI;
using PriroRel;
using UIC;
using ElmeVex.OSD2;
using UIC.UIElementModels.ColorSelector;

namespace ElmeVex.CD.UICWrapper.UIElements
{
    class ColorSelectorMFView : IColorSelectorView, IWfUiElementSize
    {
        private Panel _MainLayout = new Panel();
        private Label _Label = new Label();
        private Label _ColorFrame = new Label();
        private bool _Visible = true;

        public ColorSelectorMFView(Control parentFrame, BaseModel m)
        {
            var inputWidth = CPC.UI.DisplayState.DipToPixels(Dimentions.TextBoxShortWidth);
            HelperFunctions.SetTopOfControl(parentFrame, _MainLayout);

            _ColorFrame.Width = CPC.UI.DisplayState.DipToPixels(Dimentions.TextBoxShortWidth);
            // The label gets the parent's client width minus the swatch width, so the swatch
            // starts at the right edge, and the anchors keep it there when the parent resizes.
            _Label.Width      = parentFrame.ClientRectangle.Width - _ColorFrame.Width;
            _MainLayout.Controls.Add(_Label);
            _MainLayout.Controls.Add(_ColorFrame);

            _Label.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            _ColorFrame.Left = _Label.Width;
            _ColorFrame.BorderStyle = BorderStyle.FixedSingle;
            _ColorFrame.Anchor = AnchorStyles.Top | AnchorStyles.Right;

            _ColorFrame.Click += new System.EventHandler(_ColorFrame_Click);
            _MainLayout.Tag = this;

            // A negative top sizes the panel but leaves its position unchanged.
            IWfUiElementSize_UpdateSize(-1);
        }

        private void _ColorFrame_Click(object sender, EventArgs e)
        {
            using(ColorDialog colorDialog = new ColorDialog())
            {
                colorDialog.Color = _ColorFrame.BackColor;
                if(colorDialog.ShowDialog(_MainLayout.FindForm()) == DialogResult.OK)
                {
                    _ColorFrame.BackColor = colorDialog.Color;
                }
            }
        }

        public void SetCaption(string s)
        {
            _Label.Text = s;
        }

        public void SetValue(UInt32 s)
        {
            // The cast keeps the bits, so 0xFF0000FF becomes a negative int but still gives opaque
            // blue.
            _ColorFrame.BackColor = System.Drawing.Color.FromArgb((int)s);
        }

        public UInt32 GetValue()
        {
            // ToArgb returns the same packed form, so a value passed to SetValue comes back from
            // GetValue unchanged.
            return (UInt32)_ColorFrame.BackColor.ToArgb();
        }

        public void SetVisible(bool en)
        {
            // This flag keeps the requested state, which UpdateSize checks so that a hidden row
            // takes up no height.
            _Visible = en;
            _MainLayout.Visible = en;
        }

        public int IWfUiElementSize_UpdateSize(int top)
        {
            if(!_Visible)
            {
                return 0;
            }
            int uiElementHeight = _Label.Height;

            _MainLayout.Height = uiElementHeight;
            if(top >= 0)
                _MainLayout.Top = top;

            return uiElementHeight;
        }
    }
}
