/*
 * Keeps a tab control in step with the list of graphs that CGraphDescription.Enum reports. Each
 * graph gets a CVideoWindow drawn on a black SkinPanel inside its own tab, and the tab's Tag holds
 * that window. A tab with a null Tag is the shared "All" page, whose first control is a
 * MultiVideoControl; it is shown only while two or more windows exist. RefreshGraphList drives the
 * updates, and the lookup, recording and OSD helpers read the resulting tabs and the m_Windows2
 * list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Collections;
using DaldeRix.Skins;
using MeldaTraEngine;

using CGraphDescription = MeldaTraEngine.CGraphDescription;
using CVideoWindow = MeldaTraEngine.CVideoWindow; 

namespace ElmeVex
{
    class CVideoWindowListClass
    {
        /// <summary>
        /// Must be assigned before two or more graphs appear, and its first control must be a
        /// MultiVideoControl, because UpdateTabControlWindowList casts Controls[0] when it adds the
        /// page.
        /// </summary>
        public SkinTabPage m_AllTabPage;
        private MainForm m_MainForm;
        private SkinTabControl m_TabControl;
        /// <summary>
        /// Graph list from the last successful enumeration, or null after an empty one.
        /// </summary>
        public CGraphDescription[] m_Graphs = null;
        private int m_MaxCount;
        /// <summary>
        /// Holds one CVWindowItem per live video window; matching against graphs is by GetID, not
        /// by position.
        /// </summary>
        private ArrayList m_Windows2=new ArrayList();
        /// <summary>
        /// True selects List mode for the multi-window control and false selects Grid.
        /// </summary>
        private bool m_bMultiVindowControlTableStyleValue = true;
        private class CVWindowItem
        {
            public CVideoWindow m_VideoWindow;
            public CVWindowItem(CVideoWindow wnd) { m_VideoWindow = wnd; }
        }
        public static CVideoWindowListClass VideoWindowList;
        /// <summary>
        /// Only stores the form and its tab control; Init must be called separately to receive OSD
        /// hide events.
        /// </summary>
        public CVideoWindowListClass(MainForm frm)
        {
            m_MainForm = frm;
            m_TabControl = m_MainForm.m_VideoTabControl;
        }

        public void Init()
        {
            COSD.OnHideWindow += new COSD.COnHideWindow(OnHideWindowProc);
        }
        /// <summary>
        /// Sends panel resizes and visibility changes to the form's resize handler, and the
        /// window's mouse and key events to the form's handlers, so new tabs behave like the form's
        /// own video panel.
        /// </summary>
        private void CopyPanelPropertes(CVideoWindow videoWnd,SkinPanel new_panel)
        {
            new_panel.Dock = DockStyle.Fill;
            new_panel.Name = "VideoPanel";
            new_panel.ContextMenuStrip = m_MainForm.VideoPanelPopupMenu;
            new_panel.BackColor = System.Drawing.Color.Black;
            new_panel.Resize += new System.EventHandler(this.m_MainForm.m_VideoPanel_Resize);
            new_panel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.m_MainForm.m_VideoPanel_MouseMove);
            new_panel.VisibleChanged += new System.EventHandler(this.m_MainForm.m_VideoPanel_Resize);
            videoWnd.OnMouseDown += new System.Windows.Forms.MouseEventHandler(this.m_MainForm.m_VideoPanel_MouseDown);
            videoWnd.OnMouseUp += new System.Windows.Forms.MouseEventHandler(this.m_MainForm.m_VideoPanel_MouseUp);
            videoWnd.OnMouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.m_MainForm.m_VideoPanel_MouseDoubleClick);
            videoWnd.OnKeyDown += new System.Windows.Forms.KeyEventHandler(m_MainForm.MainForm_KeyDown);
        }

        /// <summary>
        /// Merges m_Graphs into the tabs. removedList starts as a copy of every window, and each
        /// window still matched by a graph ID is struck off, so whatever is left afterwards is
        /// disposed. For example, windows A and B with graphs B and C: B's caption is updated, C is
        /// added, and A is disposed. The count is back at 2 but removedCount is 1, so the
        /// multi-window control still refreshes.
        /// </summary>
        private void UpdateTabControlWindowList(int current)
        {
            m_TabControl.SuspendLayout();

            ArrayList removedList = new ArrayList();
            removedList.AddRange(m_Windows2);
            // Count before any adds or removals, compared at the end to decide whether the
            // multi-window control needs RefreshItems.
            int c = m_Windows2.Count;
            foreach (CGraphDescription description in m_Graphs)
            {
                int index = -1;
                for (int i = 0; i < m_Windows2.Count && index==-1; i++) if (((CVWindowItem)m_Windows2[i]).m_VideoWindow.GetID() == description.m_ID) index = i;
                if (index == -1)//add
                {
                    CVideoWindow videoWnd = new CVideoWindow(description.m_ID);
                    SkinTabPage tab_page = new SkinTabPage();
                    videoWnd.m_DefaultCaption = description.m_Caption;
                    tab_page.Text = description.m_Caption;
                    tab_page.BackColor = System.Drawing.Color.Black;
                    tab_page.Tag = videoWnd;
                    tab_page.Name = "tabPage1";
                    SkinPanel new_panel = new SkinPanel();
                    new_panel.BackColor = System.Drawing.Color.Black;
                    new_panel.Tag = videoWnd;
                    CopyPanelPropertes(videoWnd,new_panel);
                    tab_page.Controls.Add(new_panel);
                    m_TabControl.TabPages.Add(tab_page);
                    m_Windows2.Add(new CVWindowItem(videoWnd));
                    // Create runs only after the panel sits in a tab, so it gets the panel's
                    // laid-out client rectangle.
                    videoWnd.Create(new_panel.ClientRectangle,new_panel);
                }
                else//update
                {
                    removedList.Remove(m_Windows2[index]);
                    foreach (SkinTabPage tabPage in m_TabControl.TabPages)
                    {
                        if (tabPage.Tag == ((CVWindowItem)m_Windows2[index]).m_VideoWindow)
                        {
                            tabPage.Text = description.m_Caption;
                            break;
                        }
                    }
                }
            }

            // The form's Selected handler is detached so that the programmatic selection and tab
            // removals below do not fire it; it is attached again just before ResumeLayout.
            m_TabControl.Selected -= new System.Windows.Forms.TabControlEventHandler(this.m_MainForm.m_VideoTabControl_Selected);

            // Leaves the "All" page selected if the user is on it; otherwise selects the tab of
            // the graph that Enum reported as current.
            if (m_TabControl.SelectedTab == null || m_TabControl.SelectedTab.Tag != null)//select window with current graph
            {
                for (int i = 0; i < m_TabControl.TabPages.Count; i++)
                    if (m_TabControl.TabPages[i].Tag!=null && 
                        ((CVideoWindow)m_TabControl.TabPages[i].Tag).GetID() == m_Graphs[current].m_ID)
                    {
                        m_TabControl.SelectedIndex = i;
                        break;
                    }
            }

            foreach (CVWindowItem item in removedList)
            {
                item.m_VideoWindow.Dispose();

                for (int i = 0; i < m_TabControl.TabPages.Count; i++)//remove tab item
                    if (m_TabControl.TabPages[i].Tag == item.m_VideoWindow)
                    {
                        m_TabControl.TabPages.RemoveAt(i); i--; 
                    }

                m_Windows2.Remove(item);
            }
            int removedCount = removedList.Count;
            removedList.Clear();

            MultiVideoControl mvc = null;


            // Drops the "All" page once fewer than two windows remain, and otherwise remembers its
            // control; the decrement keeps the index valid after RemoveAt.
            for (int i = 0; i < m_TabControl.TabPages.Count; i++)//remove tab item
                if (m_TabControl.TabPages[i].Tag == null)
                {
                    if (m_Windows2.Count < 2)
                    {
                        m_TabControl.TabPages.RemoveAt(i--);
                        continue;
                    }
                    mvc = (MultiVideoControl)m_TabControl.TabPages[i].Controls[0];
                }
            if (m_Windows2.Count > 1)
            {
                // No existing "All" page means it is added now with the current List or Grid mode;
                // an existing one is refreshed only if windows were added or removed.
                if (mvc == null && m_Windows2.Count > 1)
                {
                    m_AllTabPage.Text = "All"; 
                    MultiVideoControl panel_all = (MultiVideoControl)m_AllTabPage.Controls[0];
                    panel_all.Mode = m_bMultiVindowControlTableStyle ? MultiVideoControlMode.List : MultiVideoControlMode.Grid;
                    panel_all.ContextMenuStrip = m_MainForm.MultiVideoWindowControlContextMenuStrip;
                    m_TabControl.TabPages.Add(m_AllTabPage);
                }
                else if(c!=m_Windows2.Count || removedCount > 0) mvc.RefreshItems();
            }


            m_TabControl.Selected += new System.Windows.Forms.TabControlEventHandler(this.m_MainForm.m_VideoTabControl_Selected);

            m_TabControl.ResumeLayout();
        }
        public int GetMaxGraphCount()
        {
            return m_MaxCount;
        }
        /// <summary>
        /// Linear scan that skips the "All" page; returns null when no tab shows that graph.
        /// </summary>
        public TabPage FindPageByID(ulong graphid)
        {
            foreach (TabPage pg in m_TabControl.TabPages)
                if (pg.Tag != null && ((CVideoWindow)pg.Tag).GetID() == graphid) return pg;
            return null;
        }

        /// <summary>
        /// Enum fills in the current graph's index and m_MaxCount by reference. A null result tears
        /// everything down: every window is disposed and every tab removed, the "All" page
        /// included, with the Selected handler detached meanwhile.
        /// </summary>
        public void RefreshGraphList()
        {
            int current=0;
            CGraphDescription[] graphs =CGraphDescription.Enum(ref current,ref m_MaxCount);
            if (graphs != null)
            { 
                m_Graphs = graphs;
                UpdateTabControlWindowList(current);
            }
            else
            {
                m_TabControl.Selected -= new System.Windows.Forms.TabControlEventHandler(this.m_MainForm.m_VideoTabControl_Selected);
                foreach (CVWindowItem item in m_Windows2)
                {
                    item.m_VideoWindow.Dispose();
                    for (int i = m_TabControl.TabPages.Count - 1; i >= 0; i--)
                        if (m_TabControl.TabPages[i].Tag == item.m_VideoWindow) m_TabControl.TabPages.RemoveAt(i);
                }
                for (int i = m_TabControl.TabPages.Count - 1; i >= 0; i--)
                    if (m_TabControl.TabPages[i].Tag == null) m_TabControl.TabPages.RemoveAt(i);
                m_TabControl.Selected += new System.Windows.Forms.TabControlEventHandler(this.m_MainForm.m_VideoTabControl_Selected);
                m_Windows2.Clear();
                m_Graphs = null;
            }
        }

        /// <summary>
        /// On a video tab, returns its window. On the "All" page, returns the window stored in the
        /// Tag of the multi-video control's selected panel. Returns null when nothing is selected.
        /// </summary>
        public CVideoWindow GetCurrrent()
        {
            if (m_TabControl == null || m_TabControl.SelectedTab==null) return null;

            if (m_TabControl.SelectedTab.Tag != null)
                return (CVideoWindow)m_TabControl.SelectedTab.Tag;
            MultiVideoControl mvc = (MultiVideoControl)m_TabControl.SelectedTab.Controls[0];
            return (CVideoWindow)mvc.SelectedPanel.Tag;
        }

        /// <summary>
        /// Returns the single shared manager only when graphID belongs to a known window that is
        /// also the current one; any other case returns null.
        /// </summary>
        public COSDManager GetManagerOSD(ulong graphID)
        {
            foreach (CVWindowItem item in m_Windows2)
            {
                if (item.m_VideoWindow.GetID() == graphID)
                {
                    if (item.m_VideoWindow != GetCurrrent()) break;
                    return COSDManager.manager;
                }
            }
            return null;
        }

        public COSDManager GetCurrrentOSD()
        {
            return COSDManager.manager;
        }

        /// <summary>
        /// Returns false whenever no window is current, without looking at the others; otherwise
        /// true if any window is recording.
        /// </summary>
        public bool IsOneOrMoreWindowInRecordingState()
        {
            if (GetCurrrent() == null) return false;
            foreach (CVWindowItem item in m_Windows2)
                if (item.m_VideoWindow.m_Record.IsRecording())
                {
                    return true;
                }
            return false;
        }
        public MultiVideoControl GetMultiVideoControl()
        {
            for (int i = 0; i < m_TabControl.TabPages.Count; i++)
                if (m_TabControl.TabPages[i].Tag == null) return (MultiVideoControl)m_TabControl.TabPages[i].Controls[0];
            return null;
        }
        /// <summary>
        /// Each call flips a recording tab's image between 1 and 0, so repeated calls alternate the
        /// icon. Tabs that are not recording, and the "All" page, get -1, which means no image.
        /// </summary>
        public void UpdateRecordIcons()
        {
            foreach (SkinTabPage pg in m_TabControl.TabPages)
            {
                CVideoWindow videowindow = (CVideoWindow)pg.Tag;
                if (videowindow != null && videowindow.m_Record.IsRecording())
                {
                    pg.ImageIndex = pg.ImageIndex < 1 ? 1 : 0;
                }
                else pg.ImageIndex = -1;
            }
        }
        /// <summary>
        /// The setter also applies the mode at once to an existing multi-window control; a later
        /// "All" page reads this value when it is created.
        /// </summary>
        public bool m_bMultiVindowControlTableStyle 
        {
            get 
            {
                return m_bMultiVindowControlTableStyleValue;
            }
            set 
            {
                m_bMultiVindowControlTableStyleValue = value;
                MultiVideoControl mvc = GetMultiVideoControl();
                if (mvc != null)
                    mvc.Mode =m_bMultiVindowControlTableStyleValue? MultiVideoControlMode.List : MultiVideoControlMode.Grid;
            }
        }
        /// <summary>
        /// Subscribed in Init; forwards the hide request to the shared OSD manager at most once,
        /// and only when graphID belongs to one of this list's windows.
        /// </summary>
        public void OnHideWindowProc(ulong graphID,long ID)
        {
            foreach (CVWindowItem item in m_Windows2)
                if (item.m_VideoWindow.GetID() == graphID)
                {
                    COSDManager.manager.OnHideWindowProc(ID);
                    return;
                }
        }
    }
}
