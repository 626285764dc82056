using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace DaldeRix.Skins
{
	/// <summary>A label that draws its text with a dark outline, readable over video.</summary>
	public class OutlineLabel : SkinLabel
	{
		protected override void OnPaint(PaintEventArgs e)
		{
			if (Image != null) {
				base.OnPaint(e);
				return;
			}
			e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
			using (GraphicsPath path = new GraphicsPath())
			using (StringFormat sf = new StringFormat())
			using (Pen pen = new Pen(Color.Black, 3f))
			using (Brush brush = new SolidBrush(ForeColor)) {
				TextFormatFlags f = SkinTextFlags.From(TextAlign);
				sf.Alignment = (f & TextFormatFlags.HorizontalCenter) != 0 ? StringAlignment.Center : (f & TextFormatFlags.Right) != 0 ? StringAlignment.Far : StringAlignment.Near;
				sf.LineAlignment = (f & TextFormatFlags.VerticalCenter) != 0 ? StringAlignment.Center : (f & TextFormatFlags.Bottom) != 0 ? StringAlignment.Far : StringAlignment.Near;
				path.AddString(Text, Font.FontFamily, (int)Font.Style, e.Graphics.DpiY * Font.SizeInPoints / 72f, ClientRectangle, sf);
				pen.LineJoin = LineJoin.Round;
				e.Graphics.DrawPath(pen, path);
				e.Graphics.FillPath(brush, path);
			}
		}
	}
}
