/*
 * Draws a red dot in the top-left corner of the video, as wide and high as the large OSD font.
 */
using CPC.UI;
using System.Drawing;

namespace ElmeVex.OSD2
{
	/// <summary>Record indicator: a red dot in the top-left corner, shown while recording.</summary>
	class OSD2RecordIndWindow : OSD2BaseWindow
	{
		public override bool IsRadioWindows() { return false; }
		/// <summary>
		/// Neither radio nor auto-hide, so the display timer does not close it.
		/// </summary>
		public override bool IsAutoHideMode() { return false; }

		public override Rectangle MeasureFormBounds(Size sz)
		{
			int border = (int)(DisplayState.Density * UIC.Dimentions.LeftRightBorder);
			int d = DisplayState.DipToPixels(UIC.Dimentions.Font_Large);
			// With Density 1.5 and a border of 10, border is 15, so the dot starts at (30, 30).
			return new Rectangle(border * 2, border * 2, d, d);
		}

		public override void Draw(Graphics gr, Rectangle bounds, OSDClickRegions clickRegions)
		{
			// Subtracting 1 keeps the ellipse's right and bottom edge inside the bounds.
			using (SolidBrush b = new SolidBrush(Color.Red))
				gr.FillEllipse(b, bounds.Left, bounds.Top, bounds.Width - 1, bounds.Height - 1);
		}
	}
}
