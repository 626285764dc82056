using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;

using ElmeVex.PEWrapper;
using ElmeVex.Properties;
using IxroTor.Tools;

using ChList;

namespace ElmeVex.MainFormParts
{
    //---------------------------------------------------------------------
    internal class MainFormChannelsTabs
    {
        //--- private ---
        private MainForm m_MainForm = null;
        
        /// <summary>
        /// Shortcut to the form's tab control; every handler here reads it fresh instead of caching
        /// it.
        /// </summary>
        private DaldeRix.Skins.SkinTabControl ChannelsTabControl
        {
            get
            {
                return m_MainForm.ChannelsTabControl;
            }
        }
        //-------------------------------------------------------------------------
        public MainFormChannelsTabs(MainForm mainForm)
        {
            m_MainForm = mainForm;

            // All tab drag handling is wired here; the MouseDown flag must be set before MouseMove
            // can start a drag.
            ChannelsTabControl.SelectedIndexChanged += new System.EventHandler(ChannelsTabControl_SelectedIndexChanged);
            ChannelsTabControl.DragDrop += new System.Windows.Forms.DragEventHandler(ChannelsTabControl_DragDrop);
            ChannelsTabControl.DragOver += new System.Windows.Forms.DragEventHandler(ChannelsTabControl_DragOver);
            ChannelsTabControl.MouseDown += new System.Windows.Forms.MouseEventHandler(ChannelsTabControl_MouseDown);
            ChannelsTabControl.MouseMove += new System.Windows.Forms.MouseEventHandler(ChannelsTabControl_MouseMove);
        }
        //--------------------------------------------------------------------------
        //--- Tabs Drag-Drop
        //--------------------------------------------------------------------------
        private void ChannelsTabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            m_MainForm.DisableChannelTreeMask();
            // The channel list may not exist yet, so the tree value is refreshed only when it
            // does; the cast assumes it is the Windows Forms list.
            if(ChannelList._m != null) ((ChannelListWF)ChannelList._m).UpdateCurrentTreeValue();

            // Open non-modal windows are told about the switch after the tree value is updated, so
            // they see the newly selected list.
            NotModalFormManager._m.OnChannelListChanged();
        }

		// Converts mouse pointer coords to the tab header clicked.
		// Null value means no tab header was clicked.
		private TabPage ChannelsTabControl_GetTabPageByTab(Point pt)
		{
			// Stays null when the point lies outside every header, including when there are no
			// tabs.
			TabPage tp = null;

			// Go through all tabs.
			for (int i = 0; i < ChannelsTabControl.TabPages.Count; i++)
			{
				// Does the tab header contains the point?
				if (ChannelsTabControl.GetTabRect(i).Contains(pt))
				{
					// Save this tab and exit loop.
					tp = ChannelsTabControl.TabPages[i];
					// Headers do not overlap, so the first match is the only one.
					break;
				}
			}

			// Return result.
			return tp;
		}
		
		// Converts a TabPage object to its index in the TabControl.TabPages collection.
		private int ChannelsTabControl_FindIndex(TabPage page)
		{
			// Go through all tabs.
			for (int i = 0; i < ChannelsTabControl.TabPages.Count; i++)
			{
				// Is this it?
				if (ChannelsTabControl.TabPages[i] == page)
					return i;
			}

			// Not found?
			return -1;
		}

		//-----------------------------------

		private bool m_LastClickForTabControlDD = false;

		// When a drag is in progress (DoDragDrop is called), the MouseMove event is no more fired. Therefore,
		// the initialization of the drag&drop process must be performed while the left mouse button is pressed.
		private void ChannelsTabControl_MouseDown(object sender, MouseEventArgs e)
		{
			// Design mode?
			if (ChannelsTabControl == null)
				return;

			// Get clicked tab.
			Point pt = new Point(e.X, e.Y);
			// Only a left press on a header arms the drag, so presses on the page body never start
			// one.
			TabPage tp = ChannelsTabControl_GetTabPageByTab(pt);

			// Left mouse click?
			if (tp != null && e.Button == MouseButtons.Left)
				m_LastClickForTabControlDD = true;
		}

		// Perform drag&drop initialization.
		private void ChannelsTabControl_MouseMove(object sender, MouseEventArgs e)
		{
			// Design mode?
			if (ChannelsTabControl == null)
				return;

			// Get clicked tab.
			Point pt = new Point(e.X, e.Y);
			// The flag is cleared before DoDragDrop, because that call blocks until the drop ends;
			// one press gives one drag.
			TabPage tp = ChannelsTabControl_GetTabPageByTab(pt);

			// Left mouse button is pressed?
			if (tp != null && e.Button == MouseButtons.Left)
			{
				// The last click (MouseDown) occured on a tab page header?
				if (m_LastClickForTabControlDD)
				{
					// Prevent next drag&drop.
					m_LastClickForTabControlDD = false;
					// Do drag&drop for selected tab page.
					m_MainForm.DoDragDrop(tp, DragDropEffects.Move);
				}
			}
		}

		// When the mouse is moved with an item being dragged over the TabControl,
		// check if we are over a tab or not.
		private void ChannelsTabControl_DragOver(object sender, DragEventArgs e)
		{
			// Move only allowed.
			e.Effect = DragDropEffects.None;

			// Is a TabPage being dragged?
			if (e.Data.GetDataPresent(typeof(DaldeRix.Skins.SkinTabPage)))
			{
				// Get tab page object.
				TabPage tp = (TabPage)e.Data.GetData(typeof(DaldeRix.Skins.SkinTabPage));

				// The tab page being dragged is from the TabControl?
				if (tp.Parent == ChannelsTabControl)
				{
					// Convert screen coords to client coords for the TabControl.
					Point pt = ChannelsTabControl.PointToClient(new Point(e.X, e.Y));

					// Get the tab page under the mouse event.
					TabPage tpOver = ChannelsTabControl_GetTabPageByTab(pt);

					// Not the same page dragged away?
					if (!(tpOver == tp))
					{
						// Allow dropping.
						e.Effect = DragDropEffects.Move;
					}
				}
			}
		}

		// Order in the TabControl has changed using drag&drop.
		private void ChannelsTabControl_DragDrop(object sender, DragEventArgs e)
		{
			// Is a TabPage being dragged?
			if (e.Data.GetDataPresent(typeof(DaldeRix.Skins.SkinTabPage)))
			{
				// Get tab page object.
				TabPage tp = (TabPage)e.Data.GetData(typeof(DaldeRix.Skins.SkinTabPage));

				// The tab page being dragged is from the TabControl?
				if (tp.Parent == ChannelsTabControl)
				{
					// Convert screen coords to client coords for the TabControl.
					Point pt = ChannelsTabControl.PointToClient(new Point(e.X, e.Y));

					// Get the tab page under the mouse event.
					TabPage tpOver = ChannelsTabControl_GetTabPageByTab(pt);

					// Over a tab page and not the same dragged away?
					if (tpOver != tp && tpOver != null )
					{
						// Get index for the TabPage under the drag.
						int iOver = ChannelsTabControl.TabPages.IndexOf(tpOver);
						// Get size of this tab page header.
						Rectangle rTab = ChannelsTabControl.GetTabRect(iOver);
						/* Is mouse over the left half of the header?
						 * true: place dragged page before this page.
						 * false: place dragged page after this page.
						 */
						bool bLeft = (pt.X < rTab.Left + (rTab.Width / 2)) ? true : false;
						// Calc new index for dragged page.
						int iNew = iOver + (bLeft == true ? 0 : 1);
						// Adjust index, if dragged page is left from new index.
						if (iNew > ChannelsTabControl.TabPages.IndexOf(tp))
							iNew--;
						// Remove dragged page
						ChannelsTabControl.TabPages.Remove(tp);
						// Insert dragged page at new location.
						ChannelsTabControl.TabPages.Insert(iNew, tp);
						// Rearrange the TabControl to see the moved tab header.
						ChannelsTabControl.SelectedTab = tp;

                        // Persist the new visual order: collect each page's channel tree left to
                        // right and hand the list over, so the saved order matches the tab
                        // headers. Pages without a tree are skipped, so the list can be shorter
                        // than the tab count.
                        List<ChannelTree> trees = new List<ChannelTree>(); 
                        for (int i = 0; i < ChannelsTabControl.TabPages.Count; i++)
                        {
                            ChannelTree tree = ChannelListWF.GetTabPageChannelTree(ChannelsTabControl.TabPages[i]);
                            if (tree != null)
                            {
                                trees.Add(tree);
                            }
                        }
                        // Example: moving the third tab to the front gives trees [C, A, B], and
                        // that order is applied to the channel list.
                        ChannelList._m.ApplyTreesOrder(trees);
					}
				}
			}
		}
    }
    //---------------------------------------------------------------------
}
