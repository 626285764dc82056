/*
 * Keeps a skinned tab control in step with the tree list held by the base manager, with one tab
 * page per tree, each wrapped in a ChannelTabPage view. Each override calls the base first for
 * list bookkeeping and then adds, removes or selects tab pages. Deletion also removes the tree
 * from the list and saves. The current tree is read from the active view.
 */
using System;
using System.Collections.Generic;
using DaldeRix.Skins;
using System.Windows.Forms;
using Data;

namespace ChannelGuide
{
    public partial class TabbedTreeManager : TreeManager
    {
        /// <summary>
        /// Stores the tab control that every page operation acts on and the state-request object;
        /// the tree list itself is created by the base constructor.
        /// </summary>
        public TabbedTreeManager(SkinTabControl tc, TreeManager.IEpgStateRequest ecr)
        {
            m_TabControl = tc;
            m_EpgChannelStateRequest = ecr;
        }

        public override bool Load(out bool pressent_old_format)
        {
            // Pages are cleared before the base reload so that no tabs are left over from the
            // previous load.
            m_TabControl.TabPages.Clear();
            bool ret = base.Load(out pressent_old_format);
            // This loop runs after the base load, so only trees that loaded successfully get a
            // tab, in list order.
            for (int i = 0; i < m_TreeList.Count; i++)
            {
                SkinTabPage stp = new SkinTabPage();
                stp.Text = m_TreeList[i].m_Parameters.m_Caption;
                stp.Name = ChannelTabPage.m_TabPageDefaultName;
                // The view is tied to the page here; DeleteTree later finds a tree by casting each
                // page's Tag to ChannelTabPage and comparing its m_SourceTree.
                ChannelTabPage cv = new ChannelTabPage(stp, m_TreeList[i]);
                m_TabControl.TabPages.Add(stp);
                m_TabControl.SizeMode = TabSizeMode.Normal;
            }

            // If loading left nothing selected, the first tab becomes active; with no trees,
            // nothing is selected.
            if (GetSelectedTreeView() == null && m_TabControl.TabPages.Count > 0)
            {
                SelectFirstTreeView();
            }
            return ret;
        }

        public override ChannelTree GetCurrentTree()
        {
            if (m_CurrentTreeView != null)
            {
                return m_CurrentTreeView.m_SourceTree;
            }
            return null;
        }

        public override bool DeleteTree(ChannelTree tree)
        {
            // The base rejects trees that are not in the list and turns off the display flags for
            // special tree types.
            if (!base.DeleteTree(tree))
            {
                return false;
            }
            //find tab page with the tree, and close it
            ChannelTabPage cv = null;
            int pi = -1;
            for (int i = 0; i < m_TabControl.TabPages.Count; i++)
            {
                if (((ChannelTabPage)m_TabControl.TabPages[i].Tag).m_SourceTree == tree)
                {
                    pi = i;
                    cv = (ChannelTabPage)m_TabControl.TabPages[pi].Tag;
                    break;
                }
            }
            if (cv != null)
            {
                TabPage tp = m_TabControl.TabPages[pi];
                m_TabControl.TabPages.Remove(tp);
                cv.Dispose();
                // The selection stays at the same position if possible, else moves to the previous
                // page. With four tabs, deleting index 3 selects index 2, and deleting index 1
                // selects the tab that was at index 2. Deleting the only tab selects nothing.
                if (pi >= 0)
                {
                    if (pi < m_TabControl.TabPages.Count)
                    {
                        m_TabControl.SelectedIndex = pi;
                    }
                    else
                    {
                        if (pi > 0)
                        {
                            m_TabControl.SelectedIndex = pi - 1;
                        }
                    }
                }
            }
            // The base leaves the tree in the list, so removal and saving happen here, after the
            // tab is gone.
            m_TreeList.Remove(tree);
            Save();
            return true;
        }

        public override bool AddNewTree(ChannelTree tree, string caption, bool select)
        {
            // The base adds the tree to the list and sets its caption before the tab is built.
            if (!base.AddNewTree(tree, caption, select))
            {
                return false;
            }
            SkinTabPage stp = new SkinTabPage();
            stp.Name = ChannelTabPage.m_TabPageDefaultName;
            stp.Text = caption;
            ChannelTabPage cv = new ChannelTabPage(stp, tree);
            GetTabControl().TabPages.Add(stp);
            GetTabControl().SizeMode = TabSizeMode.Normal;

            // Without select, the new tab is added but the current selection is kept.
            if (select)
            {
                GetTabControl().SelectedTab = (TabPage)stp;

            }
            return true;
        }

        public override bool DoClickIfFocused()
        {
            // A focused view with a selected node is treated as a left click on that node; the
            // result is false when there is no view, no focus or no node.
            ChannelTabPage cv = GetSelectedTreeView();
            if (cv != null)
            {
                if (cv.Focused)
                {
                    DaldeRix.Skins.Channels.ChannelNode cn = cv.SelectedNode;
                    if (cn != null)
                    {
                        cv.OnNodeMouseClick(cn, ChannelSortMode.Left);
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
