/*
 * Channel list page that shows the history list under a localized History caption instead of a
 * channel tree.
 */
using System.Collections.Generic;
using ChList;
using CPC.Utils;
using ProvidersEngine.Scheduler;
using UIC.Actions;
using UIC.MenuPanels;

namespace UIC.LeftMenuPages
{
    class ChannelListHistoryPageModel : ChannelListPageModel
    {
        public ChannelListHistoryPageModel(CreateParams p, bool bBeforeSearch) : base(p, bBeforeSearch)
        {
        }

        public override string GetCaption()
        {
            return CPC.Loc.g.GetString("History");
        }

        protected override List<Node> GetCurrentItems(out Node current, out ChannelTree curentTree)
        {
            current = null;
            curentTree = null;
            // No tree backs the history list, so curentTree stays null; the current node comes
            // from the history call.
            return ChListMenus.GetHistoryNodeList(out current);
        }

    }
}
