/*
 * Shows channel trees as pages of a skinned tab control and keeps one page for each tree held in
 * the base class's list. Load clears the pages, lets the base load the trees, then builds a page
 * for each tree. AddNewTree and DeleteTree call the base first and change pages only when it
 * succeeds. DeleteTree finds a tree's page through the TreeTabPage held in each page's Tag. A
 * comparer at the end orders channels by their own CompareTo.
 */
#region Using directives
using DaldeRix.Skins;
using DaldeRix.Skins.Channels;
using System;
using System.Collections.Generic;
#endregion


namespace EpgTabs
{
	public class TabbedTreeView : TreeTabBase
	{
		public TabbedTreeView(
        SkinTabControl tabControl, TreeTabBase.ChannelStateRequest eventChannelStateRequest)
		{
            m_TabControl = tabControl;
            m_EpgChannelStateRequest = eventChannelStateRequest;
		}

        public override bool Load(out bool pressent_old_format)
        {
            // Pages are cleared before the base load so that a repeated Load does not add
            // duplicate pages.
            m_TabControl.TabPages.Clear();
            bool res = base.Load(out pressent_old_format);
            for (int i = 0; i < m_TreeList.Count; i++)
            {
                SkinTabPage tabPage = new SkinTabPage();
                // Every loaded page gets the same default channels caption, not a caption taken
                // from its tree.
                tabPage.Text = (string)TabDefaults.ChannelsCaption();
                tabPage.Name = TreeTabPage.m_TabPageDefaultName;
                // The wrapper is built for its effect on the page; no reference to it is kept
                // here.
                new TreeTabPage(tabPage, m_TreeList[i]);
                m_TabControl.TabPages.Add(tabPage);
                m_TabControl.SizeMode = System.Windows.Forms.TabSizeMode.Normal;
            }
            // After a load with pages but no current container, the first page is made current.
            if (CurTabContainer == null && m_TabControl.TabPages.Count > 0) //activate something if no current tree
                SelectFirstContainer();
            return res;
        }//load

        public override ChannelTree GetCurrentTree()
        {
            if(m_CurrentTreeView != null)
                return m_CurrentTreeView.m_SourceTree;
            else
                return null;
        }//GetCurrentTree

        public override bool DeleteTree(ChannelTree tree)
        {
            // If the base refuses, the pages and the tree list stay untouched.
            if (base.DeleteTree(tree) == false)
                return false;
            TreeTabPage tabContainer = null;
            int selectedIndex = -1;
            for (int i = 0; i < m_TabControl.TabPages.Count; i++)
            {
                // Pages are matched by reference to the same tree object.
                if (((TreeTabPage)m_TabControl.TabPages[i].Tag).m_SourceTree == tree)
                {
                    selectedIndex = i;
                    tabContainer = (TreeTabPage)m_TabControl.TabPages[selectedIndex].Tag;
                    break;
                }
            }
            if (tabContainer != null)
            {
                System.Windows.Forms.TabPage page= m_TabControl.TabPages[selectedIndex];
                m_TabControl.TabPages.Remove(page);
                tabContainer.Dispose();
                //after deleting select a proper page
                if (selectedIndex >= 0)
                {
                    // Example: deleting index 2 of three pages leaves two, and since 2 is not
                    // below 2, index 1 is selected. Deleting the only page selects nothing.
                    if (selectedIndex < m_TabControl.TabPages.Count)
                        m_TabControl.SelectedIndex = selectedIndex;
                    else if (selectedIndex > 0)
                        m_TabControl.SelectedIndex = selectedIndex - 1;
                }
            }
            // The tree is removed from the list and saved even when no page matched it.
            m_TreeList.Remove(tree);
            Save();
            return true;
        }//DeleteTree

        public override bool AddNewTree(ChannelTree tree, string caption, bool select)
        {
            if (base.AddNewTree(tree, caption, select) == false)
                return false;
            SkinTabPage page = new SkinTabPage();
            page.Name = TreeTabPage.m_TabPageDefaultName;
            page.Text = caption;
            new TreeTabPage(page, tree);
            TabControl.TabPages.Add(page);
            TabControl.SizeMode = System.Windows.Forms.TabSizeMode.Normal;
            if (select == true)
                TabControl.SelectedTab = page;
            return true;
        }

        /// <summary>
        /// Returns true only when the current page has focus and a selected node, which is then
        /// opened as a double-click in StartNormal mode.
        /// </summary>
        public override bool DoClickIfFocused()
        {
            TreeTabPage c = CurTabContainer;
            if (c != null && c.Focused == true)
            {
                ChannelNode node = c.SelectedNode;
                if (node != null)
                {
                    c.DoDoubleClick(node, ChannelData.NodeSelectMode.StartNormal);
                    return true;
                }
            }
            return false;
        }//DoClickIfFocused

        public override bool SelectList(string name)
        {
            // Matching is case-insensitive against page captions, and the loop stops at the first
            // match.
            name = name.ToLower();
            int index = -1;
            for (int i = 0; i < TabControl.TabPages.Count && index == -1; i++)
            {
                if (m_TabControl.TabPages[i].Text.ToLower() == name)
                    index = i;
            }
            if (index > -1)
                m_TabControl.SelectedIndex = index;
            return index > -1;
        }//SelectList

    }//end class TabbedTreeView

#region Channel node comparer
internal partial class ChannelComparer : IComparer<ChannelData.Channel>
{
    public int Compare(ChannelData.Channel ch1, ChannelData.Channel ch2)
    {
        return (ch1).CompareTo(ch2);
    }
    /// <summary>
    /// Starts with an empty list of deleted channels.
    /// </summary>
    public ChannelComparer()
    {
        m_DeletedChannels = new List<ChannelData.Channel>();
    }
}//ChannelComparer
#endregion
}//EpgTabs
