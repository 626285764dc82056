/*
 * Rebuilds the group-by, sort-by and renumber submenus each time one opens, asking
 * DFOS_Menus.CreateMenu for items built from the channel list's current tree, and runs the clicked
 * item's UicMenuItem action. The opening handlers and click handlers share no state except the
 * stored MainForm. Each click looks up the current tree again rather than reusing the tree the
 * menu was built from.
 */
using System;
using System.Windows.Forms;
using DaldeRix.Skins;
using ChList;
using static CPC.Loc;
using ElmeVex.PEWrapper;
using BaseTypes.ChannelsTreeFormat;
using UIC.MenuModels;

namespace ElmeVex.Menu
{
    internal class ProgTVMenuHelper
    {
        MainForm m_MainForm;
        internal ProgTVMenuHelper(MainForm mf)
        {
            m_MainForm = mf;
        }
        #region GroupBy
        internal void GroupByDropDownOpening(object sender, EventArgs e)
        {
            SkinToolStripMenuItem mi = (SkinToolStripMenuItem)sender;
            // Clearing first stops items from the previous opening piling up, since the menu is
            // rebuilt on every opening and the current tree may have changed in between.
            mi.DropDownItems.Clear();
            ChannelTree linkedTree = ChannelList._m.GetCurrentTree();
            // With no current tree, CreateMenu is not called and the submenu stays empty until the
            // check below.
            if (linkedTree != null)
            {                
                UIC.DialogPanels.DlgPanelInitParams initParam = new UIC.DialogPanels.DlgPanelInitParams() { ChannelTree = linkedTree };
                ElmeVex.Code.DFOS_Menus.CreateMenu(mi.DropDownItems, UIC.LeftSide.EMenuMode.ChannelList_GroupBy2, initParam, GroupByClick);
            }
            // Fewer than two items counts as nothing to choose: zero or one generated item is
            // discarded and replaced by a single disabled "None" entry.
            if (mi.DropDownItems.Count <= 1)
            {
                mi.DropDownItems.Clear();
                SkinToolStripMenuItem item = MenuBaseFunctions.CreateAndSetup();
                item.Text = g.GetString("None");
                item.Enabled = false;
                mi.DropDownItems.Add(item);
            }
        }

        private void GroupByClick(object sender, EventArgs e)
        {
            // The item was built for the tree current at opening time; if no tree is current when
            // clicked, the click does nothing.
            ChannelTree linkedTree = ChannelList._m.GetCurrentTree();
            if (linkedTree == null) 
                return;
            // Items without a UicMenuItem tag are ignored; the item carries its own action.
            UicMenuItem info = ((ToolStripMenuItem)sender).Tag as UicMenuItem;
            if (info != null)
            {
                // The action is raised on the item's own UicMenuItem, passing -1 unchanged.
                info.RaiseAction(-1);
            }
        }
        #endregion

        #region SortBy

        internal void SortByDropDownOpening(object sender, EventArgs e)
        {
            SkinToolStripMenuItem mi = (SkinToolStripMenuItem)sender;
            mi.DropDownItems.Clear();
            ChannelTree linkedTree = ChannelList._m.GetCurrentTree();
            if (linkedTree != null)
            {
                UIC.DialogPanels.DlgPanelInitParams initParam = new UIC.DialogPanels.DlgPanelInitParams() { ChannelTree = linkedTree };
                // Unlike group-by, there is no "None" fallback, so without a tree this submenu
                // opens empty.
                ElmeVex.Code.DFOS_Menus.CreateMenu(mi.DropDownItems, UIC.LeftSide.EMenuMode.ChannelList_SortBy, initParam, SortByClick);
            }
        }

        private void SortByClick(object sender, EventArgs e)
        {
            ChannelTree linkedTree = ChannelList._m.GetCurrentTree();
            if (linkedTree == null)
                return;
            UicMenuItem info = ((ToolStripMenuItem)sender).Tag as UicMenuItem;
            if (info != null)
            {
                info.RaiseAction(-1);
            }
        }

        #endregion


        #region Renumber

        internal void NumberByDropDownOpening(object sender, EventArgs e)
        {
            SkinToolStripMenuItem mi = (SkinToolStripMenuItem)sender;
            mi.DropDownItems.Clear();
            ChannelTree linkedTree = ChannelList._m.GetCurrentTree();
            if (linkedTree != null)
            {
                UIC.DialogPanels.DlgPanelInitParams initParam = new UIC.DialogPanels.DlgPanelInitParams() { ChannelTree = linkedTree };
                // Only the menu mode and click handler differ from the sort-by and group-by
                // builders.
                ElmeVex.Code.DFOS_Menus.CreateMenu(mi.DropDownItems, UIC.LeftSide.EMenuMode.ChannelList_Numbers, initParam, NumberByClick);
            }
        }

        private void NumberByClick(object sender, EventArgs e)
        {
            ChannelTree linkedTree = ChannelList._m.GetCurrentTree();
            // Same guard as GroupByClick: no current tree at click time means no action.
            if (linkedTree == null)
                return;
            UicMenuItem info = ((ToolStripMenuItem)sender).Tag as UicMenuItem;
            if (info != null)
            {
                info.RaiseAction(-1);
            }
        }
        #endregion
    }
}
