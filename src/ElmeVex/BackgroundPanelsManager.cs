/*
 * Keeps a single tab page of background-record status panels, one per graph, inside the parent
 * video window list's tab control. AddGraph creates the tab on first use, stacks a new panel in it
 * and resizes the scroll area. RemoveGraph drops the matching panel and removes the whole tab once
 * none are left. The list m_BackGroundPanels mirrors the tab's child panels, and focus changes and
 * the per-second refresh are applied to every panel in that list.
 */
using System;
using System.Windows.Forms;
using MinoBex;

using DaldeRix.Skins;


namespace ElmeVex
{
	internal class BackgroundPanelsManager
	{
		CVideoWindowList m_Parent = null;
		System.Collections.Generic.List<BackGroundChannelStatePanel> m_BackGroundPanels = new System.Collections.Generic.List<BackGroundChannelStatePanel>();
		SkinPanel m_BackgroundPanel = null;

		public BackgroundPanelsManager(Object p)
		{
			m_Parent = (CVideoWindowList) p;
		}

		/// <summary>
		/// Returns the cached panel, building a tab with a fill-docked scrolling panel first only
		/// when create_if_not_founded is true, so with false it can return null.
		/// </summary>
		public SkinPanel GetBackgroundPanel(bool create_if_not_founded)
		{
			if (create_if_not_founded && m_BackgroundPanel == null)
			{
				SkinTabPage tabPage1;
				SkinPanel panel;
				// tabPage1
				tabPage1 = new SkinTabPage();
				((System.Windows.Forms.Control)(tabPage1)).Text = GlobalResources.Strings.GetString("BackgroundRecords");//"Фоновые записи";
				((System.Windows.Forms.Control)(tabPage1)).Name = "tabPage1";
				((System.Windows.Forms.Control)(tabPage1)).BackColor = System.Drawing.SystemColors.Control;
				// panel
				panel = new SkinPanel();
				((System.Windows.Forms.Control)(panel)).Name = "BackgroundPanel";
				((System.Windows.Forms.Control)(panel)).Dock = System.Windows.Forms.DockStyle.Fill;
				panel.TransparentForMouse = false;
				((System.Windows.Forms.ScrollableControl)(panel)).AutoScroll = true;
				tabPage1.Controls.Add((System.Windows.Forms.Control)(panel));

				// добавляем
				m_Parent.m_TabControl.TabPages.Add((System.Windows.Forms.TabPage)(tabPage1));
				m_BackgroundPanel = panel;
				((System.Windows.Forms.Control)(tabPage1)).BackColor = System.Drawing.SystemColors.Control;
			}

			return m_BackgroundPanel;
		}

		void RemoveBackgroundRecordsPanel()
		{
			SkinPanel bgPanel = GetBackgroundPanel(false);
			if (bgPanel!=null)
			{
				// The panel was created inside its tab page, so removing its parent removes the
				// whole tab.
				m_Parent.m_TabControl.TabPages.Remove((TabPage)(bgPanel.Parent));
				m_BackgroundPanel = null;
			}
		}

		/// <summary>
		/// Needs at least one panel because it reads the first one's height; e.g. three panels 60
		/// high give a 440 by 180 minimum scroll size.
		/// </summary>
		void UpdateMinSizeForScroller()
		{
			int x = 0;
			int y = 0;
			
			x += 440;
			y += m_BackGroundPanels[0].Height * m_BackGroundPanels.Count;

			m_BackgroundPanel.AutoScrollMinSize = new System.Drawing.Size(x,y);
		}

		public void AddGraph(CGraphDescription descr)
		{
			BackGroundChannelStatePanel panel = new BackGroundChannelStatePanel(descr.m_ID, descr.m_Caption,
																				this, m_Parent.m_GlobalStatusBar.StatusBar_ChannelStatus.ImageList);

			SkinPanel bgPanel = GetBackgroundPanel(true);
			bgPanel.Controls.Add(panel);
			panel.Dock = DockStyle.Top;
			// BringToFront puts the panel first in z-order, which WinForms docks last, so each new
			// panel stacks below the existing ones.
			panel.BringToFront();

			m_BackGroundPanels.Add(panel);

			UpdateMinSizeForScroller();
		}

		public BackGroundChannelStatePanel FindBgChannelPanel(CGraph graph)
		{
			foreach (BackGroundChannelStatePanel bgCS in m_BackGroundPanels)
			{
				if (bgCS.m_Graph.IsSame(graph))
				{
					return bgCS;
				}
			}
			
			return null;
		}

		public void RemoveGraph(CGraph graph)
		{
			BackGroundChannelStatePanel BackGroundChannelStatePanelForDelete = FindBgChannelPanel(graph);
			if (BackGroundChannelStatePanelForDelete != null)
			{
				SkinPanel bgPanel = GetBackgroundPanel(false);
				bgPanel.Controls.Remove(BackGroundChannelStatePanelForDelete);
				m_BackGroundPanels.Remove(BackGroundChannelStatePanelForDelete);

				// The next AddGraph recreates the tab through GetBackgroundPanel(true).
				if (m_BackGroundPanels.Count == 0 && GetBackgroundPanel(false) != null)
				{
					RemoveBackgroundRecordsPanel();
				}

				if (m_BackGroundPanels.Count > 0)
				{
					UpdateMinSizeForScroller();
				}
			}
		}

		public void SetFocus(CGraph graph)
		{
			foreach (BackGroundChannelStatePanel bgCS in m_BackGroundPanels)
			{
				bgCS.SetFocus(bgCS.m_Graph.IsSame(graph));
			}
		}

		public CGraph GetFocused()
		{
			foreach (BackGroundChannelStatePanel bgCS in m_BackGroundPanels)
			{
				if (bgCS.IsFocused()) return bgCS.m_Graph;
			}
			// With no focused panel, an invalid graph is returned rather than null.
			return CGraph.GetInvalid();
		}

		public void Timer_PerSecond()
		{
			foreach (BackGroundChannelStatePanel bgCS in m_BackGroundPanels)
			{
				bgCS.UpdatePanelStatus();
			}
		}
	}
}
