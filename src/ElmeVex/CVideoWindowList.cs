/*
 * Keeps a tab control in step with the list of playback graphs reported by CGraphDescriptionList.
 * RefreshGraphList fetches that list. UpdateTabControlWindowList then creates a tab page, a black
 * panel and a CVideoWindow for each new video graph, hands background-image graphs to the
 * BackgroundPanelsManager, and removes the tabs of graphs no longer listed. It also shows or drops
 * a shared "All" tab holding a MultiVideoControl, depending on whether two or more video windows
 * exist. Video tabs are told apart by a CVideoWindow in their Tag; tabs with a null Tag are the
 * All, background or mosaic pages. The remaining members answer queries over m_PlaybackGraphs,
 * route OSD, channel-change and record-status events, and cycle focus between graphs.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DaldeRix.Skins;
using MinoBex;
using ElmeVex.Actions;
using BaseTypes;

namespace ElmeVex
{
    /// <summary>
    /// m_PlaybackGraphs and m_TabControl must be changed together, because lookups such as
    /// FindPageByID and GetMultiVideoControl go through the tab pages while others go through the
    /// list.
    /// </summary>
    internal class CVideoWindowList
    {
        //Variables
        private CGraph m_CurrentGraph = null;
        /// <summary>
        /// Page added as the All tab. Its first control must be a MultiVideoControl, and it must be
        /// assigned before a refresh yields two or more video windows, since
        /// UpdateTabControlWindowList casts Controls[0] directly.
        /// </summary>
        public SkinTabPage m_AllTabPage = null;
        /// <summary>
        /// Graphs currently shown, in the order their descriptions first appeared. Background-image
        /// graphs are in it too, and ActionPipRealization cycles through it by index.
        /// </summary>
        public List<CGraph> m_PlaybackGraphs = new List<CGraph>();
        /// <summary>
        /// Descriptions from the last successful refresh. It is null before the first refresh or
        /// after one finds no list, and GetGraphCount then reports 0.
        /// </summary>
        protected CGraphDescription[] m_Graphs = null;
        /// <summary>
        /// Limit copied from the description list on each successful refresh; 0 until then.
        /// </summary>
        private int m_MaxCount = 0;
        public MainForm m_MainForm;
        public SkinTabControl m_TabControl;
        public StatusBarManagerClass m_GlobalStatusBar;
        //Mosaic support
        private Rectangle m_MainDisplayRectangle;
        /// <summary>
        /// Backing value of m_bMultiVindowControlTableStyle; true means Table mode.
        /// </summary>
        private bool m_bMultiVindowControlTableStyleValue = true;
        //BackGroung image
        private BackgroundPanelsManager m_Backgrounds = null;

        /// <summary>
        /// Static, so shared by every instance.
        /// </summary>
        public static CSimpleEpgEvent m_CurrentEpgEvent = new CSimpleEpgEvent();
        public static CSimpleEpgEvent m_NextEpgEvent = new CSimpleEpgEvent();

        public int GetGraphCount()
        {
            return m_Graphs == null ? 0 : m_Graphs.Length;
        }

        /// <summary>
        /// Setting it also pushes the mode to the MultiVideoControl already in the tabs, if any. An
        /// All tab added later takes the mode in UpdateTabControlWindowList.
        /// </summary>
        public bool m_bMultiVindowControlTableStyle
        {
            get { return m_bMultiVindowControlTableStyleValue; }
            set
            {
                m_bMultiVindowControlTableStyleValue = value;
                MultiVideoControl m = GetMultiVideoControl();
                if (m != null)
                    m.Mode = m_bMultiVindowControlTableStyleValue ? MultiVideoControlMode.Table : MultiVideoControlMode.Default;
            }
        }

        public CVideoWindowList(MainForm frm, StatusBarManagerClass sb)
        {
            // Starts as the invalid graph, so GetCurrrentGraph returns it rather than null until a
            // refresh finds the current graph.
            m_CurrentGraph = CGraph.GetInvalid();
            m_MainForm = frm;
            m_TabControl = m_MainForm.m_VideoTabControl;
            m_GlobalStatusBar = sb;
            // The manager is given this list, so it is created last, after the form and tab
            // control are set.
            m_Backgrounds = new BackgroundPanelsManager(this);
        }

        public void Init()
        {
            // Subscribes to a static event; calling Init twice would register the handler twice.
            COSD.OnHideWindow += OnHideWindowProc;
            // Disable background paint for MultiVideo mode (otherwise some parts of controls painted in default widow backgrounf instead of sow  background)
            if (CMyOptions._m.m_bNoGraphMode) m_TabControl.BackColor = SystemColors.Control;
        }

        public void OnHideWindowProc(CGraph graph, long ID)
        {
            //Only OSD for graphs which are presented in _PlaybackGraphs list should be displayed
            foreach (CGraph g in m_PlaybackGraphs)
            {
                if (g.IsSame(graph))
                {
                    // All graphs share the one COSDManager.manager, so only the window ID is
                    // passed on.
                    COSDManager.manager.OnHideWindowProc(ID);
                    return;
                }
            }
        }

        /// <summary>
        /// Wires a new video panel to the main form's context menu, resize and mouse handlers so it
        /// behaves like the form's own video panel.
        /// </summary>
        private void CopyPanelPropertes(CVideoWindow videoWnd,CBlackPanel new_panel)
        {
            new_panel.Dock = DockStyle.Fill;
            new_panel.Name = "VideoPanel";
            new_panel.ContextMenuStrip = m_MainForm.VideoPanelPopupMenu;
            // Correct resize event processing of video window
            new_panel.Resize += m_MainForm.m_VideoPanel_Resize;
            new_panel.MouseMove += m_MainForm.m_VideoPanel_MouseMove;
            new_panel.MouseDown += m_MainForm.m_VideoPanel_MouseDown;
            new_panel.MouseUp += m_MainForm.m_VideoPanel_MouseUp;
            new_panel.MouseDoubleClick += m_MainForm.m_VideoPanel_MouseDoubleClick;
            // update internal size of windows
            new_panel.VisibleChanged += m_MainForm.m_VideoPanel_Resize;
        }

        /// <summary>
        /// Counts only graphs that own a video window. This count, not m_PlaybackGraphs.Count,
        /// decides whether the All tab exists.
        /// </summary>
        private int CalcCountOfVideoWindows()
        {
            int count = 0;
            //Count video panels for GraphsList
            foreach (CGraph graphid in m_PlaybackGraphs)
            {
                if (graphid.GetVideoWindow() != null)
                    count++;
            }
            return count;
        }

        // Update 
        private void UpdateTabControlWindowList(CGraph current)
        {
            // Layout stays suspended for all adds and removes and is resumed at the end of the
            // method.
            m_TabControl.SuspendLayout();
            // lDeleted starts as every known graph, and each one still described is removed from
            // it in the loop below. Whatever remains is torn down afterwards.
            List<CGraph> lDeleted = new List<CGraph>();
            lDeleted.AddRange(m_PlaybackGraphs);
            // Count of graphs before the update. It is compared with the video-window count at the
            // end to decide whether an existing All tab needs RefreshItems.
            int oldcount = m_PlaybackGraphs.Count;
            //Mark deleted windows
            MultiVideoControl mult = GetMultiVideoControl();
            //Add not exists windows
            foreach (CGraphDescription des in m_Graphs)
            {
                int pos = -1;
                // Linear search by IsSame; pos stays -1 for a description not yet shown.
                for (int i = 0; i < m_PlaybackGraphs.Count && pos == -1; i++)
                {
                    if (m_PlaybackGraphs[i].IsSame(des.m_ID))
                    {
                        pos = i;
                    }
                }
                if (pos == -1)
                {
                    // Background images get no tab here, because the manager shows them. The graph
                    // is still added to m_PlaybackGraphs below.
                    if (des.m_Type == CGraphDescription.EType.eBackgroundImage)
                    {
                        m_Backgrounds.AddGraph(des);
                    }
                    else
                    {
                        if (m_Graphs.Length == 1 && m_Graphs[0].m_Type == CGraphDescription.EType.eMainDisplay && MosaicChannels._m.GetMosaicPanel(false) != null) continue; // Dirty hack: prevent create of graph for standart state of application with mosaic support (needed tp prevent strating of records and channel change before mosaic starts)
                        CVideoWindow new_wnd = new CVideoWindow(des.m_ID);
                        // Create new Tabpage
                        SkinTabPage tp = new SkinTabPage();
                        new_wnd.m_DefaultCaption = des.m_Caption;
                        tp.Text = des.m_Caption;
                        tp.BackColor = (des.m_Type == CGraphDescription.EType.eBackgroundImage) ? tp.BackColor : Color.Black;
                        tp.Tag = new_wnd;
                        tp.Name = "tabPage1";
                        tp.MouseMove += m_MainForm.m_VideoPanel_MouseMove;
                        tp.MouseDown += m_MainForm.m_VideoPanel_MouseDown;
                        tp.MouseUp += m_MainForm.m_VideoPanel_MouseUp;
                        tp.MouseDoubleClick += m_MainForm.m_VideoPanel_MouseDoubleClick;
                        // Create new panel
                        CBlackPanel panel = new CBlackPanel();
                        // The panel starts hidden; its VisibleChanged handler resizes the video
                        // window when it appears.
                        panel.Visible = false;
                        panel.BackColor = Color.Black;
                        panel.Tag = new_wnd;
                        CopyPanelPropertes(new_wnd, panel);
                        panel.BackColor = tp.BackColor;
                        tp.Controls.Add(panel);
                        if (mult == null)
                        {
                            m_TabControl.TabPages.Add(tp);
                        }
                        else
                        {
                            m_TabControl.TabPages.Add(tp);
                        }
                        // Created after the panel sits in a tab page. Reading panel.Handle forces
                        // the native window to exist, so the video window has a handle to attach
                        // to.
                        new_wnd.Create(panel.ClientRectangle, panel.Handle, panel);
                    }
                    // Reached for both background and video graphs; the continue above is the only
                    // way a new description is skipped.
                    m_PlaybackGraphs.Add(des.m_ID);
                }
                else
                {
                    // Still described, so the graph is kept and only its caption is refreshed. The
                    // tab is found by matching its Tag to the graph's video window by reference.
                    lDeleted.Remove(m_PlaybackGraphs[pos]);
                    //Update caption value in control
                    foreach (SkinTabPage tp in m_TabControl.TabPages)
                    {
                        if (tp.Tag != null && tp.Tag == m_PlaybackGraphs[pos].GetVideoWindow())
                        {
                            tp.Text = des.m_Caption;
                            break;
                        }
                    }
                }
            }
            // Unhooked while the selection is changed in code, so the form's Selected handler does
            // not run. It is hooked again just before ResumeLayout.
            m_TabControl.Selected -= m_MainForm.m_VideoTabControl_Selected;
            // When a video tab (or no tab) is selected, the tab of the current graph gets
            // selected. When a Tag-less page such as All, background or mosaic is showing, focus
            // is moved inside the background manager instead.
            if (m_TabControl.SelectedTab == null || m_TabControl.SelectedTab.Tag != null)
            {
                for (int i = 0; i < m_TabControl.TabPages.Count; i++)
                {
                    if (m_TabControl.TabPages[i].Tag != null && ((CVideoWindow)m_TabControl.TabPages[i].Tag).GetID().IsSame(current))
                    {
                        m_TabControl.SelectedIndex = i;
                        break;
                    }
                }
            }
            else
            {
                m_Backgrounds.SetFocus(current);
            }

            //BackGround Manager
            foreach (CGraph garbage in lDeleted)
            {
                // Each vanished graph is first dropped from the background manager; then its tabs
                // are removed and its video window disposed.
                m_Backgrounds.RemoveGraph(garbage);
                //Delete tab and video window
                if (garbage.GetVideoWindow() != null)
                {
                    CVideoWindow gw = garbage.GetVideoWindow();
                    //Find tab page
                    for (int i = 0; i < m_TabControl.TabPages.Count; i++)
                    {
                        CVideoWindow tpw = (CVideoWindow)m_TabControl.TabPages[i].Tag;
                        if (tpw != null && gw.GetID().IsSame(tpw.GetID()))
                        {
                            m_TabControl.TabPages.Remove(m_TabControl.TabPages[i]);
                            // Step back so the page that moved into slot i is not skipped.
                            i--;
                        }
                    }
                    gw.Dispose();
                }
                m_PlaybackGraphs.Remove(garbage);
            }
            lDeleted.Clear();
            //Delete all tab if only one windows left
            MultiVideoControl vc=null;
            int count=CalcCountOfVideoWindows();
            for (int i = 0; i < m_TabControl.TabPages.Count; i++)
            {
                // A Tag-less page whose first control is neither the background nor the mosaic
                // panel is taken as the All tab.
                if (m_TabControl.TabPages[i].Tag == null && m_TabControl.TabPages[i].Controls[0] != m_Backgrounds.GetBackgroundPanel(false) && m_TabControl.TabPages[i].Controls[0] != MosaicChannels._m.GetMosaicPanel(false))
                {
                    // With fewer than two video windows the All tab is removed; otherwise it is
                    // kept and remembered in vc.
                    if (count < 2)
                    {
                        m_TabControl.TabPages.Remove(m_TabControl.TabPages[i]);
                        i--;
                    }
                    else
                    {
                        vc = (MultiVideoControl)m_TabControl.TabPages[i].Controls[0];
                    }
                }
            }
            //Add all tab
            if (count>1)
            {
                // No All tab yet, so the prepared m_AllTabPage gets the current style and menu and
                // is appended. Example: graphs A and B now both have windows, count is 2, and All
                // is added as the last tab.
                if (vc == null && count>1)
                {
                    m_AllTabPage.Text = "All";
                    MultiVideoControl multi_control = (MultiVideoControl)m_AllTabPage.Controls[0];
                    multi_control.Mode = this.m_bMultiVindowControlTableStyle ? MultiVideoControlMode.Table : MultiVideoControlMode.Default;
                    multi_control.ContextMenuStrip = m_MainForm.MultiVideoWindowControlContextMenuStrip;
                    m_TabControl.TabPages.Add(m_AllTabPage);
                }
                else
                {
                    // The All tab is already present, so its items are refreshed only when the
                    // window count differs from oldcount.
                    if (oldcount != count)
                    {

                        vc.RefreshItems();
                    }
                }
            }
            m_TabControl.Selected += m_MainForm.m_VideoTabControl_Selected;
            m_TabControl.ResumeLayout();
        }

        public int GetMaxGraphCount()
        {
            return m_MaxCount;
        }

        /// <summary>
        /// Returns the first tab whose video window has the graph's ID. Tag-less pages are skipped,
        /// and null means there is no video tab for it.
        /// </summary>
        public TabPage FindPageByID(CGraph graphid)
        {
            foreach (TabPage tp in m_TabControl.TabPages)
                if (tp.Tag != null && ((CVideoWindow)tp.Tag).GetID().IsSame(graphid))
                {
                    return tp;
                }
            return null;
        }

        /// <summary>
        /// Searches the descriptions from the last refresh; null if none matches.
        /// </summary>
        public CGraphDescription GetDescription(CGraph graph)
        {
            foreach (CGraphDescription d in m_Graphs)
                if (d.m_ID.IsSame(graph))
                    return d;
            return null;
        }

        public System.Drawing.Rectangle GetMainDisplayRectangle()
        {
            return m_MainDisplayRectangle;
        }

        //Refresh List of graphs
        public void RefreshGraphList(CGraph currentGr)
        {
            CGraph current = new CGraph();
            CGraphDescriptionList list_of_graphs = CGraphDescriptionList.Get();
            // A missing list or missing m_List clears the graph list and descriptions, then
            // returns before touching the tabs or the current graph.
            if (list_of_graphs != null && list_of_graphs.m_List != null)
            {
                m_MainDisplayRectangle = list_of_graphs.m_MainDisplay;
                m_MaxCount = list_of_graphs.m_MaxGraphsCount;
                // The current graph is taken from the fetched list.
                current = list_of_graphs.m_CurrentGraph;
                m_Graphs = list_of_graphs.m_List;
                //Modify local TabControl
                UpdateTabControlWindowList(list_of_graphs.m_CurrentGraph);
            }
            else
            {
                m_MainDisplayRectangle = Rectangle.FromLTRB(0, 0, 0, 0);
                m_PlaybackGraphs.Clear();
                m_Graphs = null;
                return;
            }
            //Determine current graph in array
            int pos = -1;
            // The current graph must be among the playback graphs after the update; otherwise
            // m_CurrentGraph becomes the invalid graph. This happens, for example, when its
            // description was skipped by the mosaic case.
            for (int i = 0; pos == -1 && i < m_PlaybackGraphs.Count; i++)
            {
                if (m_PlaybackGraphs[i].IsSame(current))
                {
                    pos = i;
                }
            }
            m_CurrentGraph = (pos == -1) ? CGraph.GetInvalid() : m_PlaybackGraphs[pos];
        }

        public CGraph GetCurrrentGraph()
        {
            return m_CurrentGraph;
        }

        /// <summary>
        /// Returns the shared manager only when graphID is in the list and is also the current
        /// graph. Any other graph, listed or not, gets null.
        /// </summary>
        public COSDManager GetManagerOSD(CGraph graphID)
        {
            foreach (CGraph psGr in m_PlaybackGraphs)
            {
                if (psGr.IsSame(graphID))
                {
                    if (psGr.IsSame(GetCurrrentGraph()))
                    {
                        return COSDManager.manager;
                    }
                    break;
                }
            }
            return null;
        }

        public COSDManager GetCurrrentOSD()
        {
            return COSDManager.manager;
        }

        /// <summary>
        /// With no valid current graph this answers false without looking at the list.
        /// </summary>
        public bool IsOneOrMoreWindowInRecordingState()
        {
            if (GetCurrrentGraph().IsInvalid()) return false;

            foreach (CGraph playbackGraph in m_PlaybackGraphs)
            {
                if (playbackGraph.Record.IsRecording()) return true;
            }
            return false;
        }

        /// <summary>
        /// Matches channels by CompareID. With bSetFocusIfFound, the first matching graph is
        /// selected, in the multi-window sense when the All tab is showing.
        /// </summary>
        public bool IsPressentGraphForChannel(ChannelID id, bool bSetFocusIfFound)
        {
            if (GetCurrrentGraph().IsInvalid()) return false;
            foreach (CGraph graph in m_PlaybackGraphs)
            {
                Channel ch = graph.GetCurrentChannel();
                if (ch != null)
                    if (ch.m_ID.CompareID(id) == 0)
                    {
                        if (bSetFocusIfFound)
                        {
                            graph.Select(IsMultiWindowControl());
                        }
                        return true;
                    }
            }
            return false;
        }

        /// <summary>
        /// Number of pending record requests. Each MarkGraphFor adds one, and each
        /// IsMarkedForRecord call that answers true consumes one.
        /// </summary>
        private int m_MarkCounter = 0;

        public void MarkGraphFor()
        {
            m_MarkCounter++;
        }

        private bool IsMarkedForRecord()
        {
            if (m_MarkCounter > 0)
            {
                m_MarkCounter--;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Takes one of two paths. A graph with a background channel panel updates that panel and
        /// may start a recording; any other graph gets its tab title and multi-view selection
        /// updated.
        /// </summary>
        public void OnAfterChangeChannelProc(CGraph Graph, Channel ch, string fname, bool is_file)
        {
            //Background mmanager
            BackGroundChannelStatePanel bg = m_Backgrounds.FindBgChannelPanel(Graph);
            if (bg != null)
            {
                bg.AfterChannelChange(ch);
                m_Backgrounds.SetFocus(Graph);
                // Consumes one mark, so a single MarkGraphFor starts a recording on the next
                // channel change that reaches this branch.
                if (IsMarkedForRecord())
                {
                    string fileName = "";
                    Channel ch2 = Graph.GetCurrentChannel();
                    if (ch2 != null)
                    {
                        // The EPG item is looked up at UTC now, while the file name is built with
                        // local time.
                        RecordFileNameGenerator.EpgParams epg_ev =
                            (ch2 == null) ? null : CActionList._m.m_pInterfaceApi.ActionList_GetEpgItemForRecord(ch2.m_ID,
                                                                                                             DateTime.UtcNow);
                        fileName = RecordFileNameGenerator._m.Make(CMyOptions._m.m_RecordFormat, ch2, epg_ev, DateTime.Now);
                    }
                    Graph.Record.Start(fileName);
                }
            }
            else
            {
                //Change tab title
                TabPage tabPage = _m.FindPageByID(Graph);
                // The title is the file name for file playback, the channel caption for a channel,
                // or the window's default caption when there is no channel.
                string s = "";
                if (is_file)
                {
                    s = System.IO.Path.GetFileName(fname == null ? "" : fname);
                }
                else
                {
                    if (ch == null)
                    {
                        if (tabPage != null)
                        {
                            s = ((CVideoWindow)tabPage.Tag).m_DefaultCaption;
                        }
                    }
                    else
                    {
                        s = ch.m_Caption;
                    }
                }
                if (tabPage != null) tabPage.Text = s;
                // Goes through the static _m rather than this, so _m must already be set.
                MultiVideoControl vc = _m.GetMultiVideoControl();
                if (vc != null && tabPage!=null)
                {
                    // The window's tag is cast to Panel and made the selected panel of the
                    // multi-view.
                    vc.SelectedPanel = (Panel)((CVideoWindow)tabPage.Tag).GetTag();
                }
            }
        }

        /// <summary>
        /// True when the selected tab holds no video window in its Tag, meaning the All, background
        /// or mosaic page is showing.
        /// </summary>
        public bool IsMultiWindowControl()
        {
            return m_TabControl.SelectedTab != null && m_TabControl.SelectedTab.Tag == null;
        }

        public void ActionPipRealization()
        {
            // With a single graph that is playing a channel, picture-in-picture is turned off and
            // the channel list is opened instead of cycling.
            if (m_PlaybackGraphs.Count == 1 && m_PlaybackGraphs[0].GetCurrentChannel() != null)
            {
                Engine.SetChildChannel(null, null, ESetChildChannelMode.eDisable);
                CActionList._m.ExecCmdLine("ChannelList");
            }
            else
            {
                CGraph next = null;
                CGraph current = GetCurrrentGraph();
                int pos = -1;
                for (int i = 0; pos == -1 && i < m_PlaybackGraphs.Count; i++)
                {
                    if (m_PlaybackGraphs[i].IsSame(current))
                    {
                        pos = i;
                    }
                }
                if (pos >= 0)
                {
                    //Try to change graph from left to right ignored cureent.
                    for (int i = 1; next == null && i <= m_PlaybackGraphs.Count; i++)
                    {
                        // Walks right from the current graph and wraps around. i runs up to Count,
                        // so the current graph is checked last; for example, 3 graphs with pos 2
                        // give p = 0, 1, 2.
                        int p = (i + pos) % m_PlaybackGraphs.Count;
                        if (m_PlaybackGraphs[p].GetVideoWindow() != null)
                        {
                            next = m_PlaybackGraphs[p];
                        }
                    }
                    if (next != null)
                    {
                        Panel video_panel = (Panel)next.GetVideoWindow().GetTag();
                        // In the All tab the multi-view selection is moved first, then the graph
                        // itself is selected.
                        if (IsMultiWindowControl())
                        {
                            MultiVideoControl mwc = (MultiVideoControl)m_TabControl.SelectedTab.Controls[0];
                            mwc.SelectedPanel = video_panel;
                        }
                        next.Select(IsMultiWindowControl());
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same Tag-less, non-background, non-mosaic test as UpdateTabControlWindowList;
        /// returns null when no All tab exists.
        /// </summary>
        public MultiVideoControl GetMultiVideoControl()
        {
            for (int i = 0; i < m_TabControl.TabPages.Count; i++)
            {
                if (m_TabControl.TabPages[i].Tag == null && m_TabControl.TabPages[i].Controls[0] != m_Backgrounds.GetBackgroundPanel(false) && m_TabControl.TabPages[i].Controls[0]!=MosaicChannels._m.GetMosaicPanel(false))
                {
                    return (MultiVideoControl)m_TabControl.TabPages[i].Controls[0];
                }
            }
            return null;
        }

        /// <summary>
        /// Once per second, lets the background manager tick, then shows image 0 on the tabs of
        /// recording graphs and clears it on the rest.
        /// </summary>
        public void Timer_PerSecond()
        {
            m_Backgrounds.Timer_PerSecond();
            //Refresh marks on videowindows
            foreach (SkinTabPage tp in m_TabControl.TabPages)
            {
                CVideoWindow vw = (CVideoWindow)tp.Tag;
                if (vw != null && vw.GetID().Record.IsRecording())
                {
                    tp.ImageIndex = 0;
                }
                else
                {
                    // Assigned only when it actually changes.
                    if (tp.ImageIndex != -1) tp.ImageIndex = -1;
                }
            }
        }

        //Background panels
        public void UpdateRecordStatusOfCurrentGraph(CGraph graph, bool is_recording)
        {
            // Only graphs with a background channel panel get this update; others are ignored.
            BackGroundChannelStatePanel bg = m_Backgrounds.FindBgChannelPanel(graph);
            if (bg != null)
            {
                bg.UpdateRecordStatus(is_recording);
            }
        }

        /// <summary>
        /// Single shared instance used by OnAfterChangeChannelProc; it must be assigned before
        /// channel changes arrive.
        /// </summary>
        public static CVideoWindowList _m = null;
    };
}
