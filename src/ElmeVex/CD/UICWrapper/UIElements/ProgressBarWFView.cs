/*
 * Shows a progress bar at the top of the parent frame, driven only by SetMax and SetValue.
 */
using System;
using System.Windows.Forms;
using UIC.UIElementModels;
using ElmeVex.OSD2;

namespace ElmeVex.CD.UICWrapper.UIElements
{
    class ProgressBarWFView : IOptionsProgressBarView
    {
        ProgressBar _Bar = new ProgressBar();

        public ProgressBarWFView(Control parentFrame, ProgressBarModel model)
        {
            HelperFunctions.SetTopOfControl(parentFrame, _Bar);
        }

        public void SetValue(int v)
        {
            // ProgressBar rejects values outside Minimum..Maximum, so the value is clamped: after
            // SetMax(50), SetValue(80) shows 50.
            _Bar.Value = Math.Max(_Bar.Minimum, Math.Min(_Bar.Maximum, v));
        }

        public void SetVisible(bool v)
        {
            _Bar.Visible = v;
        }

        public void SetMax(int v)
        {
            _Bar.Maximum = v;
        }
    }
}
