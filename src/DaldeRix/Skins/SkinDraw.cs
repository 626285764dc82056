using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace DaldeRix.Skins
{
	/// <summary>Drawing shared by the skinned controls.</summary>
	internal static class SkinDraw
	{
		/// <summary>Draws an image into rc as the stretch type says; Transparent keys out the top-left pixel colour.</summary>
		public static void Image(Graphics g, Image img, Rectangle rc, ImageStretchType stretch, ImageOpacity opacity)
		{
			if (img == null || rc.Width <= 0 || rc.Height <= 0)
				return;
			Rectangle dst;
			Rectangle src = new Rectangle(0, 0, img.Width, img.Height);
			switch (stretch) {
			case ImageStretchType.Center:
			case ImageStretchType.CenterImage:
				dst = new Rectangle(rc.X + (rc.Width - img.Width) / 2, rc.Y + (rc.Height - img.Height) / 2, img.Width, img.Height);
				break;
			case ImageStretchType.Stretched:
			case ImageStretchType.HorizontalVertical:
			case ImageStretchType.All:
				dst = rc;
				break;
			case ImageStretchType.ZoomTest:
			case ImageStretchType.Crop: {
					float kw = (float)rc.Width / img.Width, kh = (float)rc.Height / img.Height;
					if (stretch == ImageStretchType.ZoomTest) {
						float k = Math.Min(kw, kh);
						int w = (int)(img.Width * k), h = (int)(img.Height * k);
						dst = new Rectangle(rc.X + (rc.Width - w) / 2, rc.Y + (rc.Height - h) / 2, w, h);
					} else {
						float k = Math.Max(kw, kh);
						int w = (int)(rc.Width / k), h = (int)(rc.Height / k);
						src = new Rectangle((img.Width - w) / 2, (img.Height - h) / 2, w, h);
						dst = rc;
					}
					break;
				}
			default:
				dst = new Rectangle(rc.X, rc.Y, img.Width, img.Height);
				break;
			}
			ImageAttributes ia = null;
			Bitmap bmp = img as Bitmap;
			if (opacity == ImageOpacity.Transparent && bmp != null) {
				ia = new ImageAttributes();
				Color key = bmp.GetPixel(0, 0);
				ia.SetColorKey(key, key);
			}
			g.DrawImage(img, dst, src.X, src.Y, src.Width, src.Height, GraphicsUnit.Pixel, ia);
			if (ia != null)
				ia.Dispose();
		}
	}
}
