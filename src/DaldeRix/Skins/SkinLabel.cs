/*
 * A Label that can paint its image stretched or with an opacity setting, and that takes part in
 * skinning. OnPaint picks the image from ImageList or Image. It leaves painting to Label when
 * nothing custom is needed; otherwise it calls SkinDraw.Image and then draws the text itself with
 * flags from SkinTextFlags. Applying a skin sets its properties through
 * SkinObject.SetSkinForComponent and then repaints.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DaldeRix.Skins
{
	/// <summary>A label whose image can be stretched and colour-keyed by the skin.</summary>
	public class SkinLabel : Label, ISkinComponent
	{
		ImageStretchType _stretch;
		ImageOpacity _opacity;

		[DefaultValue(ImageStretchType.NoStretch)]
		public ImageStretchType ImageStretch
		{
			get { return _stretch; }
			// Invalidate makes a change show at once.
			set { _stretch = value; Invalidate(); }
		}

		[DefaultValue(ImageOpacity.Opaque)]
		public ImageOpacity ImageOpacity
		{
			get { return _opacity; }
			set { _opacity = value; Invalidate(); }
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// from a list by ImageIndex (which takes an index past the end as the last image): Mono's Image
			// getter and Label painting throw on such an index
			Image img = ImageList == null ? Image : ImageIndex >= 0 ? ImageList.Images[ImageIndex] : null;
			// A list with no image selected (a negative index) draws only the text, skipping
			// Label's own painting.
			if (img == null && ImageList != null) {
				DrawText(e.Graphics);
				return;
			}
			// Label paints by itself only when there is no image, or when a plain Image is used
			// with neither stretch nor opacity.
			if (img == null || (ImageList == null && _stretch == ImageStretchType.NoStretch && _opacity == ImageOpacity.Opaque)) {
				base.OnPaint(e);
				return;
			}
			SkinDraw.Image(e.Graphics, img, ClientRectangle, _stretch, _opacity);
			DrawText(e.Graphics);
		}

		protected virtual void DrawText(Graphics g)
		{
			// Disabled text is drawn in GrayText; WordBreak wraps long text, and an ellipsis is
			// added only with AutoEllipsis.
			TextFormatFlags f = SkinTextFlags.From(TextAlign) | (AutoEllipsis ? TextFormatFlags.EndEllipsis : 0) | TextFormatFlags.WordBreak;
			TextRenderer.DrawText(g, Text, Font, ClientRectangle, Enabled ? ForeColor : SystemColors.GrayText, f);
		}

		public Component[] GetSkinComponents()
		{
			// The label has no child components to skin.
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
			Invalidate();
		}
	}

	internal static class SkinTextFlags
	{
		/// <summary>
		/// NoPrefix keeps '&amp;' literal. Left and Top are the flag defaults, so TopLeft gives
		/// only NoPrefix and BottomRight gives Right | Bottom.
		/// </summary>
		public static TextFormatFlags From(ContentAlignment a)
		{
			TextFormatFlags f = TextFormatFlags.NoPrefix;
			if ((a & (ContentAlignment.TopCenter | ContentAlignment.MiddleCenter | ContentAlignment.BottomCenter)) != 0)
				f |= TextFormatFlags.HorizontalCenter;
			else if ((a & (ContentAlignment.TopRight | ContentAlignment.MiddleRight | ContentAlignment.BottomRight)) != 0)
				f |= TextFormatFlags.Right;
			if ((a & (ContentAlignment.MiddleLeft | ContentAlignment.MiddleCenter | ContentAlignment.MiddleRight)) != 0)
				f |= TextFormatFlags.VerticalCenter;
			else if ((a & (ContentAlignment.BottomLeft | ContentAlignment.BottomCenter | ContentAlignment.BottomRight)) != 0)
				f |= TextFormatFlags.Bottom;
			return f;
		}
	}
}
