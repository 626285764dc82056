using System;
using System.Collections.ObjectModel;
using System.Drawing;

namespace DaldeRix.Skins
{
	/// <summary>
	/// Regions of one control; Width/Height is the control size the regions were laid out for.
	/// </summary>
	[Serializable]
	public class SkinRegionCollection : Collection<SkinRegion>
	{
		public SkinRegionCollection()
		{
		}

		public SkinRegionCollection(int width, int height)
		{
			Width = width;
			Height = height;
		}

		public int Width { get; set; }
		public int Height { get; set; }

		public SkinRegion this[string name]
		{
			get
			{
				foreach (SkinRegion r in this)
					if (r.Name == name)
						return r;
				return null;
			}
		}

		/// <summary>Draws the normal regions scaled from the design size to the given size.</summary>
		public void Draw(Graphics g, Size size)
		{
			float kx = Width > 0 ? (float)size.Width / Width : 1f;
			float ky = Height > 0 ? (float)size.Height / Height : 1f;
			foreach (SkinRegion r in this) {
				if (r.RegionType != SkinRegionType.Normal || r.Bitmap == null)
					continue;
				g.DrawImage(r.Bitmap, new RectangleF(r.PositionX * kx, r.PositionY * ky, r.Width * kx, r.Height * ky));
			}
		}

		/// <summary>Outline of the Shape regions, or null when there is none.</summary>
		public Region GetShape(Size size)
		{
			Region rgn = null;
			float kx = Width > 0 ? (float)size.Width / Width : 1f;
			float ky = Height > 0 ? (float)size.Height / Height : 1f;
			foreach (SkinRegion r in this) {
				if (r.RegionType != SkinRegionType.Shape)
					continue;
				RectangleF rc = new RectangleF(r.PositionX * kx, r.PositionY * ky, r.Width * kx, r.Height * ky);
				if (rgn == null)
					rgn = new Region(rc);
				else
					rgn.Union(rc);
			}
			return rgn;
		}

		public SkinRegionCollection Clone()
		{
			SkinRegionCollection c = new SkinRegionCollection(Width, Height);
			foreach (SkinRegion r in this)
				c.Add(r.Clone());
			return c;
		}
	}
}
