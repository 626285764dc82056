using System.Drawing;
using System.Windows.Forms;

namespace DaldeRix.Skins
{
	/// <summary>
	/// Draws skinned tool strips: item colours and images from the items (or their DefaultMenuItem),
	/// or, in g_bProgTVColorsMode, the g_* colours. Whatever has no skin value is drawn as usual.
	/// </summary>
	public class SkinToolStripRenderer : ToolStripProfessionalRenderer
	{
		public static bool g_bProgTVColorsMode;
		public static Color g_FocusColor = SystemColors.Highlight;
		public static Color g_MenuColor = SystemColors.Menu;
		public static Color g_BorderColor = SystemColors.ControlDark;
		public static Color g_TextColor = SystemColors.MenuText;
		public static Color g_PressedColor = SystemColors.ControlDark;
		public static Image g_RadioBoxImage;
		public static Image g_CheckOnImage;
		public static Image g_CheckOffImage;

		static SkinToolStripMenuItem Style(ToolStripItem item)
		{
			SkinToolStripMenuItem s = item as SkinToolStripMenuItem;
			return s != null ? s.StyleItem : null;
		}

		protected override void OnRenderToolStripBackground(ToolStripRenderEventArgs e)
		{
			Color c = g_bProgTVColorsMode ? g_MenuColor : e.ToolStrip.BackColor;
			using (Brush b = new SolidBrush(c))
				e.Graphics.FillRectangle(b, e.AffectedBounds);
		}

		protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
		{
			if (!g_bProgTVColorsMode) {
				base.OnRenderToolStripBorder(e);
				return;
			}
			if (e.ToolStrip is ToolStripDropDown)
				using (Pen p = new Pen(g_BorderColor))
					e.Graphics.DrawRectangle(p, 0, 0, e.ToolStrip.Width - 1, e.ToolStrip.Height - 1);
		}

		protected override void OnRenderImageMargin(ToolStripRenderEventArgs e)
		{
			if (!g_bProgTVColorsMode && e.ToolStrip.BackColor == SystemColors.Control)
				base.OnRenderImageMargin(e);
		}

		protected override void OnRenderMenuItemBackground(ToolStripItemRenderEventArgs e)
		{
			ToolStripMenuItem item = e.Item as ToolStripMenuItem;
			SkinToolStripMenuItem s = Style(e.Item);
			bool pressed = item != null && item.Pressed, selected = e.Item.Selected;
			Color c;
			if (g_bProgTVColorsMode)
				c = pressed ? g_PressedColor : selected ? g_FocusColor : Color.Empty;
			else if (s != null)
				c = pressed ? s.ItemPressedColor : selected ? s.ItemActiveColor : s.ItemNormalColor;
			else
				c = Color.Empty;
			if (c.IsEmpty && (pressed || selected) && !g_bProgTVColorsMode) {
				base.OnRenderMenuItemBackground(e);
				return;
			}
			Rectangle rc = new Rectangle(Point.Empty, e.Item.Size);
			if (s != null)
				rc = new Rectangle(s.BackgroundPadding.Left, s.BackgroundPadding.Top, rc.Width - s.BackgroundPadding.Horizontal, rc.Height - s.BackgroundPadding.Vertical);
			if (!c.IsEmpty)
				using (Brush b = new SolidBrush(c))
					e.Graphics.FillRectangle(b, rc);
			if (s != null && selected && !s.ItemBorderColor.IsEmpty)
				using (Pen p = new Pen(s.ItemBorderColor))
					e.Graphics.DrawRectangle(p, rc.X, rc.Y, rc.Width - 1, rc.Height - 1);
		}

		protected override void OnRenderItemText(ToolStripItemTextRenderEventArgs e)
		{
			ToolStripMenuItem item = e.Item as ToolStripMenuItem;
			SkinToolStripMenuItem s = Style(e.Item);
			bool pressed = item != null && item.Pressed, selected = e.Item.Selected;
			Color c = Color.Empty;
			if (g_bProgTVColorsMode)
				c = g_TextColor;
			else if (s != null)
				c = pressed ? s.ItemPressedTextColor : selected ? s.ItemActiveTextColor : s.ItemNormalTextColor;
			if (c.IsEmpty && s != null)
				c = s.ItemNormalTextColor.IsEmpty ? SkinToolStripMenuItem.g_DefaultForeColor : s.ItemNormalTextColor;
			if (!c.IsEmpty && e.Item.Enabled)
				e.TextColor = c;
			base.OnRenderItemText(e);
		}

		protected override void OnRenderItemCheck(ToolStripItemImageRenderEventArgs e)
		{
			SkinToolStripMenuItem s = Style(e.Item);
			Image img = g_bProgTVColorsMode ? g_CheckOnImage : s != null ? s.ItemCheckImage : null;
			if (img == null) {
				base.OnRenderItemCheck(e);
				return;
			}
			e.Graphics.DrawImage(img, e.ImageRectangle);
		}

		protected override void OnRenderArrow(ToolStripArrowRenderEventArgs e)
		{
			SkinToolStripMenuItem s = Style(e.Item);
			if (s == null || s.ItemArrowImage == null) {
				base.OnRenderArrow(e);
				return;
			}
			Rectangle r = e.ArrowRectangle;
			Image img = s.ItemArrowImage;
			e.Graphics.DrawImage(img, r.X + (r.Width - img.Width) / 2, r.Y + (r.Height - img.Height) / 2, img.Width, img.Height);
		}

		protected override void OnRenderSeparator(ToolStripSeparatorRenderEventArgs e)
		{
			SkinToolStripSeparator s = e.Item as SkinToolStripSeparator;
			Color c = g_bProgTVColorsMode ? g_BorderColor : s != null ? s.SeparatorTransparentColor : Color.Empty;
			if (c.IsEmpty) {
				base.OnRenderSeparator(e);
				return;
			}
			using (Pen p = new Pen(c)) {
				if (e.Vertical)
					e.Graphics.DrawLine(p, e.Item.Width / 2, 2, e.Item.Width / 2, e.Item.Height - 2);
				else
					e.Graphics.DrawLine(p, 2, e.Item.Height / 2, e.Item.Width - 2, e.Item.Height / 2);
			}
		}
	}
}
