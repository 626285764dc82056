/*
 * Maps channel-list layout styles to localized captions and lists the styles that can be offered.
 * Grid is offered only when the UI reports grid lists as possible, and Compact has a caption but
 * is never in the offered list.
 */
using System.Collections.Generic;
using CPC.Customization;
using CPC;
using ChList;
using ChList.Tree;

namespace UIC.ChannelList
{
    internal class ChannelListStyles
    {
        public static string GetCaption(ETreeLayoutStyle v)
        {
            switch (v)
            {
                case ETreeLayoutStyle.Normal:
                    return Loc.g.GetString("StyleNormal");
                case ETreeLayoutStyle.Enlarge:
                    return Loc.g.GetString("StyleLarge");
                case ETreeLayoutStyle.Grid:
                    return Loc.g.GetString("StyleGrid");
                case ETreeLayoutStyle.Compact:
                    return Loc.g.GetString("StyleCompact");
                case ETreeLayoutStyle.NoLogos:
                    return Loc.g.GetString("No logos");
            }
            // Any style without a case gets an empty caption.
            return "";
        }

        public static List<ETreeLayoutStyle> GetPossibleStyles()
        {
            var list = new List<ETreeLayoutStyle>{ETreeLayoutStyle.Normal, ETreeLayoutStyle.Enlarge};
            if (GlobalUI.IsGridChannelListPossible) list.Add(ETreeLayoutStyle.Grid);
            list.Add(ETreeLayoutStyle.NoLogos);
            return list;
        }
    }
}
