using System;
using System.Drawing;

namespace DaldeRix.Skins
{
	/// <summary>
	/// A piece of skin art placed at (PositionX, PositionY) with the given size inside its control.
	/// </summary>
	[Serializable]
	public class SkinRegion
	{
		public SkinRegion()
		{
		}

		public SkinRegion(int x, int y, int width, int height)
		{
			PositionX = x;
			PositionY = y;
			Width = width;
			Height = height;
		}

		public string Name { get; set; }
		public int PositionX { get; set; }
		public int PositionY { get; set; }
		public int Width { get; set; }
		public int Height { get; set; }
		public Bitmap Bitmap { get; set; }
		public SkinRegionType RegionType { get; set; }

		public Rectangle Bounds
		{
			get { return new Rectangle(PositionX, PositionY, Width, Height); }
		}

		public void SetSize(int width, int height)
		{
			Width = width;
			Height = height;
		}

		public void Draw(Graphics g)
		{
			if (Bitmap != null && Width > 0 && Height > 0)
				g.DrawImage(Bitmap, Bounds);
		}

		public SkinRegion Clone()
		{
			return (SkinRegion)MemberwiseClone();
		}
	}
}
