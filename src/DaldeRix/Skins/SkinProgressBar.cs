using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace DaldeRix.Skins
{
	/// <summary>
	/// A progress bar drawn from skin regions: the first Normal region is the background, the second
	/// the bar, cut at the current value. With no art and no text it is a plain progress bar.
	/// </summary>
	public class SkinProgressBar : ProgressBar, ISkinComponent
	{
		SkinRegionCollection _regions = new SkinRegionCollection();
		bool _showText;

		public SkinRegionCollection SkinRegions
		{
			get { return _regions; }
			set { _regions = value ?? new SkinRegionCollection(); UpdateStyle(); }
		}

		/// <summary>Colour keyed out of the region images.</summary>
		public Color ImageTransparentColor { get; set; }

		[DefaultValue(false)]
		public bool ShowText
		{
			get { return _showText; }
			set { _showText = value; UpdateStyle(); }
		}

		[DefaultValue(SkinProgressBarStyleMode.Normal)]
		public SkinProgressBarStyleMode StyleMode { get; set; }

		public Size AutoScrollMargin { get; set; }
		public Size AutoScrollMinSize { get; set; }

		public new int Value
		{
			get { return base.Value; }
			set { base.Value = Math.Max(Minimum, Math.Min(Maximum, value)); Invalidate(); }
		}

		void UpdateStyle()
		{
			bool own = _showText || _regions.Count > 0;
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, own);
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			Rectangle rc = ClientRectangle;
			int range = Maximum - Minimum;
			float k = range > 0 ? (float)(base.Value - Minimum) / range : 0f;
			SkinRegion back = null, bar = null;
			foreach (SkinRegion r in _regions) {
				if (r.RegionType != SkinRegionType.Normal || r.Bitmap == null)
					continue;
				if (back == null)
					back = r;
				else if (bar == null)
					bar = r;
			}
			ImageAttributes ia = new ImageAttributes();
			if (!ImageTransparentColor.IsEmpty)
				ia.SetColorKey(ImageTransparentColor, ImageTransparentColor);
			if (back != null)
				g.DrawImage(back.Bitmap, rc, 0, 0, back.Bitmap.Width, back.Bitmap.Height, GraphicsUnit.Pixel, ia);
			else
				g.Clear(BackColor);
			int w = (int)(rc.Width * k);
			if (bar != null)
				g.DrawImage(bar.Bitmap, new Rectangle(0, 0, w, rc.Height), 0, 0, (int)(bar.Bitmap.Width * k), bar.Bitmap.Height, GraphicsUnit.Pixel, ia);
			else
				using (Brush b = new SolidBrush(ForeColor))
					g.FillRectangle(b, 0, 0, w, rc.Height);
			ia.Dispose();
			if (_showText) {
				string s = StyleMode == SkinProgressBarStyleMode.Percentage || string.IsNullOrEmpty(Text) ? (int)(k * 100) + "%" : Text;
				TextRenderer.DrawText(g, s, Font, rc, SystemColors.ControlText, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
			}
		}

		public Component[] GetSkinComponents()
		{
			return new Component[0];
		}

		public SkinObject GetSkinObject()
		{
			return SkinObject.CreateSkinObject(Name, GetType(), this);
		}

		public void SetSkinObject(SkinObject skin)
		{
			SkinObject.SetSkinForComponent(this, skin);
			OnSkined();
		}

		protected virtual void OnSkined()
		{
			UpdateStyle();
		}
	}
}
