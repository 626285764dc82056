/*
 * Draws a separator line across a panel whose height is the vertical gap between groups.
 */
using System.Drawing;
using System.Windows.Forms;
using UIC.UIElementModels;
using ElmeVex.OSD2;

namespace ElmeVex.CD.UICWrapper.UIElements
{
    /// <summary>
    /// Horizontal line between groups of a dialog.
    /// </summary>
    class DivLineWFView : IDivLineView
    {
        Panel _Line = new Panel();

        public DivLineWFView(Control parentFrame)
        {
            _Line.Height = CPC.UI.DisplayState.DipToPixels(UIC.Dimentions.VerticalGroupsDiv);
            // The line spans the full width at half the panel height and is drawn with the
            // control-dark system pen.
            _Line.Paint += (s, e) => e.Graphics.DrawLine(SystemPens.ControlDark, 0, _Line.Height / 2, _Line.Width, _Line.Height / 2);
            HelperFunctions.SetTopOfControl(parentFrame, _Line);
        }

        public void IDivLineView_SetVisible(bool v)
        {
            _Line.Visible = v;
        }
    }
}
