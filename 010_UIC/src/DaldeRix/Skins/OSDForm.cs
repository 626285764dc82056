using System.Drawing;

namespace DaldeRix.Skins
{
	/// <summary>A skinned form drawn over the video: it renders itself into a bitmap for the overlay.</summary>
	public class OSDForm : SkinForm
	{
		public event DrawOSDEventHandler DrawOSD;

		/// <summary>Renders the form and hands the picture to DrawOSD; dbg names the caller.</summary>
		public void RaiseDrawOSD(string dbg)
		{
			if (DrawOSD == null || Width <= 0 || Height <= 0)
				return;
			using (Bitmap bmp = new Bitmap(Width, Height)) {
				DrawToBitmap(bmp, new Rectangle(0, 0, Width, Height));
				DrawOSD(this, new DrawOSDEventArgs(bmp));
			}
		}
	}
}
