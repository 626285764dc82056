/*
 * Builds one scanner row in its own panel: a caption at the label indent, an auto-sized value
 * label and, when a bar range is given, a progress bar between them. One view serves the
 * signal-level, state and right-label rows through its three interfaces. Signal level sets both
 * the bar and a percent text. The step setter moves only the bar, and SetValueText sets only the
 * text.
 */
using System;
using System.Windows.Forms;
using UIC.UIElementModels.Scanner;
using ElmeVex.OSD2;

namespace ElmeVex.CD.UICWrapper.UIElements
{
    /// <summary>
    /// Row of the scanner page: a caption, a bar (signal level or scan step) and a value text.
    /// </summary>
    class ScannerIndicatorWFView : IScanerSignalLevelView, IScanerStateView, IScanerRightLabelView
    {
        Panel _MainLayout = new Panel();
        Label _Caption = new Label();
        Label _Value = new Label();
        ProgressBar _Bar;

        /// <param name="barMax">Bar range 0..barMax; 0 for a row with text only.</param>
        public ScannerIndicatorWFView(Control parentFrame, string caption, int barMax)
        {
            int left = CPC.UI.DisplayState.DipToPixels(UIC.Dimentions.LabelLeft);
            _Caption.AutoSize = true;
            _Caption.Text = caption;
            _Caption.Left = left;
            _Value.AutoSize = true;
            _Value.Left = left + CPC.UI.DisplayState.DipToPixels(UIC.Dimentions.TextBoxShortWidth);
            _MainLayout.Controls.Add(_Caption);
            _MainLayout.Controls.Add(_Value);
            // The row is the caption's height plus 4 pixels, and the bar sits 2 pixels down at the
            // caption's height, so it is centred in the row.
            _MainLayout.Height = _Caption.Height + 4;
            if (barMax > 0)
            {
                _Bar = new ProgressBar();
                _Bar.Maximum = barMax;
                _Bar.SetBounds(_Value.Left, 2, CPC.UI.DisplayState.DipToPixels(UIC.Dimentions.TextBoxShortWidth), _Caption.Height);
                // With a bar, the value label moves past it by one more indent: with an indent of
                // 10 and a short width of 100, the bar spans 110..210 and the value starts at 220.
                _Value.Left = _Bar.Right + left;
                _MainLayout.Controls.Add(_Bar);
            }
            HelperFunctions.SetTopOfControl(parentFrame, _MainLayout);
        }

        public void SetValueText(string s)
        {
            _Value.Text = s;
        }

        public void SetVisible(bool v)
        {
            _MainLayout.Visible = v;
        }

        public void SetValue(int value, int lockedOrMinus, bool visible)
        {
            _MainLayout.Visible = visible;
            // The bar is clamped to 0..barMax, but the text shows the raw value, so 120 gives a
            // full bar and "120%".
            _Bar.Value = Math.Max(0, Math.Min(_Bar.Maximum, value));
            _Value.Text = value + "%";
        }

        public void SetValue(int step)
        {
            _Bar.Value = Math.Max(0, Math.Min(_Bar.Maximum, step));
        }
    }
}
