using System.Drawing;

namespace DaldeRix.Skins
{
	/// <summary>A skinned form drawn over the video: it renders itself into a bitmap for the overlay.</summary>
	public class OSDForm : SkinForm
	{
		public event DrawOSDEventHandler DrawOSD;

		/// <summary>OSD forms take a see-through back colour (the designer's alpha-0 key colour).</summary>
		public OSDForm()
		{
			SetStyle(System.Windows.Forms.ControlStyles.SupportsTransparentBackColor, true);
		}

		/// <summary>Pixels of this colour (alpha ignored) come out transparent on the overlay; Empty: none.</summary>
		public Color ClearColor = Color.Empty;

		/// <summary>The bounds the overlay takes; the form is resized to them before drawing.</summary>
		protected virtual Rectangle MeasureFormBounds() { return Bounds; }

		/// <summary>Paints the form into the overlay picture.</summary>
		public virtual void DrawToBitmap(Bitmap bitmap)
		{
			DrawToBitmap(bitmap, new Rectangle(0, 0, bitmap.Width, bitmap.Height));
			if (ClearColor != Color.Empty)
				bitmap.MakeTransparent(Color.FromArgb(255, ClearColor));
		}

		/// <summary>A form that renders its own overlay picture (DrawToBitmap overridden) shows it in its window too.</summary>
		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			base.OnPaint(e);
			if (GetType().GetMethod("DrawToBitmap", new[] { typeof(Bitmap) }).DeclaringType == typeof(OSDForm) || Width <= 0 || Height <= 0)
				return;
			using (Bitmap bmp = new Bitmap(Width, Height)) {
				DrawToBitmap(bmp);
				e.Graphics.DrawImage(bmp, 0, 0);
			}
		}

		/// <summary>Renders the form and hands the picture to DrawOSD; dbg names the caller.</summary>
		public void RaiseDrawOSD(string dbg)
		{
			if (DrawOSD == null)
				return;
			Rectangle rc = MeasureFormBounds();
			if (rc.Size != Size)
				Size = rc.Size;
			if (Width <= 0 || Height <= 0)
				return;
			using (Bitmap bmp = new Bitmap(Width, Height)) {
				DrawToBitmap(bmp);
				DrawOSD(this, new DrawOSDEventArgs(bmp));
			}
		}
	}
}
