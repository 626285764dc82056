/*
 * Defines nested style parts for channel tree nodes and scroll bars. A ChannelNodeStyle holds one
 * NodeStateStyle for the selected node and one for the unselected node. Each state has a
 * background, a font, text styles for the caption and description lines, and the favourite mark.
 * FolderNodeStyle adds images for a folder's collapsed and expanded state.
 */
using System.Drawing;

namespace DaldeRix.Skins.StyleModes.ChannelNodeStyleSettingsBase
{
	/// <summary>Look of one text line of a node.</summary>
	public class NodeTextStyle : SkinStylePart
	{
		public Font Font { get; set; }
		public Color ForeColor { get; set; }
		/// <summary>Colour of a one-pixel shadow; empty for none.</summary>
		public Color ShadowColor { get; set; }
	}

	/// <summary>Mark drawn for a node attribute (e.g. favourite).</summary>
	public class NodeAttrStyle : SkinStylePart
	{
		public Image Image { get; set; }
	}

	/// <summary>Look of a node in one state (selected or not).</summary>
	public class NodeStateStyle : SkinStylePart
	{
		/// <summary>
		/// The sub-parts are created here and have private setters, so they are never null and are
		/// edited in place rather than replaced.
		/// </summary>
		public NodeStateStyle()
		{
			Caption = new NodeTextStyle();
			Description = new NodeTextStyle();
			FavoriteAttr = new NodeAttrStyle();
		}

		public Color BackColor { get; set; }
		public Image BackgroundImage { get; set; }
		public Font Font { get; set; }
		public NodeTextStyle Caption { get; private set; }
		public NodeTextStyle Description { get; private set; }
		public NodeAttrStyle FavoriteAttr { get; private set; }
	}
}

namespace DaldeRix.Skins.StyleModes.ChannelNodeStyleSettings
{
	using DaldeRix.Skins.StyleModes.ChannelNodeStyleSettingsBase;

	public class ChannelNodeStyle : SkinStylePart
	{
		/// <summary>
		/// Both states exist from construction and cannot be swapped out, only edited.
		/// </summary>
		public ChannelNodeStyle()
		{
			Unselected = new NodeStateStyle();
			Selected = new NodeStateStyle();
		}

		public NodeStateStyle Unselected { get; private set; }
		public NodeStateStyle Selected { get; private set; }
	}

	public class FolderNodeStyle : ChannelNodeStyle
	{
		public Image CollapsedImage { get; set; }
		public Image ExpendedImage { get; set; }
	}
}

namespace DaldeRix.Skins.StyleModes.ScrollBarStyleSettings
{
	public class ScrollBarStyle : SkinStylePart
	{
		public ScrollBarVisibility HScrollBarVisibility { get; set; }
		public ScrollBarVisibility VScrollBarVisibility { get; set; }
	}
}
