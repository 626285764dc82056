using System;
using System.Drawing;

namespace DaldeRix.Skins
{
	/// <summary>Nine-part image: corners keep their size, edges and centre stretch.</summary>
	[Serializable]
	public class SizingImage
	{
		public Image TopLeft { get; set; }
		public Image Top { get; set; }
		public Image TopRight { get; set; }
		public Image Left { get; set; }
		public Image Center { get; set; }
		public Image Right { get; set; }
		public Image BottomLeft { get; set; }
		public Image Bottom { get; set; }
		public Image BottomRight { get; set; }

		public void Draw(Graphics g, Rectangle rc)
		{
			int l = Math.Max(W(TopLeft), Math.Max(W(Left), W(BottomLeft)));
			int r = Math.Max(W(TopRight), Math.Max(W(Right), W(BottomRight)));
			int t = Math.Max(H(TopLeft), Math.Max(H(Top), H(TopRight)));
			int b = Math.Max(H(BottomLeft), Math.Max(H(Bottom), H(BottomRight)));
			int cw = Math.Max(0, rc.Width - l - r), ch = Math.Max(0, rc.Height - t - b);
			Put(g, TopLeft, rc.X, rc.Y, l, t);
			Put(g, Top, rc.X + l, rc.Y, cw, t);
			Put(g, TopRight, rc.Right - r, rc.Y, r, t);
			Put(g, Left, rc.X, rc.Y + t, l, ch);
			Put(g, Center, rc.X + l, rc.Y + t, cw, ch);
			Put(g, Right, rc.Right - r, rc.Y + t, r, ch);
			Put(g, BottomLeft, rc.X, rc.Bottom - b, l, b);
			Put(g, Bottom, rc.X + l, rc.Bottom - b, cw, b);
			Put(g, BottomRight, rc.Right - r, rc.Bottom - b, r, b);
		}

		static int W(Image i) { return i == null ? 0 : i.Width; }
		static int H(Image i) { return i == null ? 0 : i.Height; }

		static void Put(Graphics g, Image i, int x, int y, int w, int h)
		{
			if (i != null && w > 0 && h > 0)
				g.DrawImage(i, new Rectangle(x, y, w, h));
		}
	}
}
