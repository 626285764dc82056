/*
 * Shows a caption label beside a bordered color swatch inside a panel placed at the top of the
 * parent control. The swatch's background color is the stored value: SetValue and GetValue convert
 * it to and from a packed ARGB uint, and clicking the swatch lets the user pick a new color.
 * IWfUiElementSize_UpdateSize sizes the panel to the label's height and reports that height to
 * whoever stacks the elements.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using UIC.UIElementModels.ColorSelector;

namespace ElmeVex.CD.UICWrapper.UIElements
{
    class ColorSelectorMFView : IColorSelectorView, IWfUiElementSize
    {
        Panel _MainLayout = new Panel();
        Label _Label = new Label();
        Label _ColorFrame = new Label();
        bool _Visible = true;
        /// <summary>
        /// The label takes the parent's client width minus the swatch width, and the swatch sits
        /// right after it with a right anchor, so it stays on the right edge when the parent is
        /// resized. Tag links the panel back to this view, and UpdateSize(-1) sets the height
        /// without moving the panel.
        /// </summary>
        public ColorSelectorMFView(Control parentFrame, BaseModel m)
        {
            UIC.DisplayState d = UIC.AppWindows.AppWindowsManager.ProgDVBWindow.DisplayState;
            int twidth = d.DipToPixels(UIC.Dimentions.TextBoxShortWidth);
            HelperFunctions.SetTopOfControl(parentFrame, _MainLayout);
            _ColorFrame.Width = d.DipToPixels(UIC.Dimentions.TextBoxShortWidth);
            _Label.Width = parentFrame.ClientRectangle.Width - _ColorFrame.Width;
            _MainLayout.Controls.Add(_Label);
            _MainLayout.Controls.Add(_ColorFrame);
            _Label.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
            _ColorFrame.Left = _Label.Width;
            _ColorFrame.BorderStyle = BorderStyle.FixedSingle;
            _ColorFrame.Anchor = AnchorStyles.Right | AnchorStyles.Top;
            _ColorFrame.Click += _ColorFrame_Click;
            _MainLayout.Tag = this;
            IWfUiElementSize_UpdateSize(-1);
        }

        void _ColorFrame_Click(object sender, EventArgs e)
        {
            using (ColorDialog d = new ColorDialog())
            {
                d.Color = _ColorFrame.BackColor;
                // Only OK applies the pick; Cancel leaves the previous color. The dialog is owned
                // by the form that contains the panel.
                if(d.ShowDialog(_MainLayout.FindForm()) == DialogResult.OK)
                {
                    _ColorFrame.BackColor = d.Color;
                }
            }    
        }

        public void SetCaption(string s)
        {
            _Label.Text = s;
        }

        public void SetValue(uint s)
        {
            // The uint-to-int cast keeps all 32 bits, so the alpha byte comes from the top:
            // 0xFF0000FF gives opaque blue.
            _ColorFrame.BackColor = Color.FromArgb((int)s);
        }

        public uint GetValue()
        {
            return (uint)_ColorFrame.BackColor.ToArgb();
        }

        public void SetVisible(bool en)
        {
            _Visible = en;
            _MainLayout.Visible = en;
        }

        /// <summary>
        /// A negative top keeps the current position. A hidden element returns 0, so it adds no
        /// height to the stack.
        /// </summary>
        public int IWfUiElementSize_UpdateSize(int top)
        {
            if (!_Visible )
                return 0;
            int h = _Label.Height;
            _MainLayout.Height = h;
            if(top >= 0) _MainLayout.Top = top;
            return h;
        }
    }
}
