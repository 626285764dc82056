/*
 * Maps channel-tree layout styles to localized captions and lists the styles offered for
 * selection: Normal and Large always, Grid only when GlobalUI.IsGridChannelListPossible is true,
 * then NoLogos.
 */
using System.Collections.Generic;
using System.Text;

namespace UIC.ChannelList
{
	class ChannelListStyles
	{
		public static string GetCaption(ChList.Tree.ETreeLayoutStyle v)
		{
			switch (v)
			{
				case ChList.Tree.ETreeLayoutStyle.Normal:
					return CPC.Loc.g.GetString("StyleNormal");
				case ChList.Tree.ETreeLayoutStyle.Large:
					return CPC.Loc.g.GetString("StyleLarge");
				case ChList.Tree.ETreeLayoutStyle.Grid:
					return CPC.Loc.g.GetString("StyleGrid");
				case ChList.Tree.ETreeLayoutStyle.Compact:
					return CPC.Loc.g.GetString("StyleCompact");
				case ChList.Tree.ETreeLayoutStyle.NoLogos:
					return CPC.Loc.g.GetString("No logos");
			}
			// A style without a case gets an empty caption. Compact has a caption, but
			// GetPossibleStyles never offers it.
			return "";
		}

		public static List<ChList.Tree.ETreeLayoutStyle> GetPossibleStyles()
		{
			List<ChList.Tree.ETreeLayoutStyle> styles = new List<ChList.Tree.ETreeLayoutStyle>() { 
				ChList.Tree.ETreeLayoutStyle.Normal, ChList.Tree.ETreeLayoutStyle.Large };
			if (CPC.Customization.GlobalUI.IsGridChannelListPossible)
			{
				styles.Add(ChList.Tree.ETreeLayoutStyle.Grid); 
			}
			styles.Add(ChList.Tree.ETreeLayoutStyle.NoLogos);
			return styles;
		}
	}
}
