using System.ComponentModel;
using System.Drawing;

namespace DaldeRix.Skins
{
	/// <summary>Look of a menu row in one state.</summary>
	public class MenuItemStyle : SkinStylePart
	{
		public MenuItemStyle()
		{
			Font = SystemFonts.MenuFont;
			DigitFont = SystemFonts.MenuFont;
			ForeColor = SystemColors.ControlText;
			DigitColor = SystemColors.ControlText;
			Height = 20;
			SeparatorHeight = 6;
		}

		public Font Font { get; set; }
		public Color ForeColor { get; set; }
		public Color BackColor { get; set; }
		public Font DigitFont { get; set; }
		public Color DigitColor { get; set; }
		/// <summary>Text gets a dark shadow one pixel down-right.</summary>
		public bool Shadow { get; set; }
		public int Height { get; set; }
		public int SeparatorHeight { get; set; }
	}

	/// <summary>Looks of the rows of one menu level.</summary>
	public class MenuLevelStyle : SkinStylePart
	{
		public MenuLevelStyle()
		{
			Normal = new MenuItemStyle();
			Selected = new MenuItemStyle();
			Selected.BackColor = SystemColors.Highlight;
			Selected.ForeColor = SystemColors.HighlightText;
			Disabled = new MenuItemStyle();
			Disabled.ForeColor = SystemColors.GrayText;
		}

		public MenuItemStyle Normal { get; private set; }
		public MenuItemStyle Selected { get; private set; }
		public MenuItemStyle Disabled { get; private set; }
	}

	public class MenuViewStyle : SkinStylePart
	{
		public MenuViewStyle()
		{
			MainMenu = new MenuLevelStyle();
			SubMenu = new MenuLevelStyle();
			SmallMenu = new MenuLevelStyle();
		}

		public MenuLevelStyle MainMenu { get; private set; }
		public MenuLevelStyle SubMenu { get; private set; }
		public MenuLevelStyle SmallMenu { get; private set; }
	}
}
