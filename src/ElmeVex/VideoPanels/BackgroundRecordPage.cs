/*
 * Shows background-recording channels as a scrolling stack of status panels, one per graph, and
 * keeps each panel paired with a state object held in the shared collection. AddGraph creates the
 * panel and its state, links them and registers the state; IMultiVideoWindowPage_RemoveGraphIfNeed
 * undoes this and removes the whole page once the collection is empty. The constructor turns
 * service-page mode on in the manager and RemovePage turns it off, so the two calls stay paired.
 * Per-second timer ticks are passed on to the collection.
 */
using UIC.MultiChannel;
using DaldeRix.Skins;
using BaseEngine;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using IxroTor.Tools;

namespace ElmeVex.VideoPanels
{
    internal class BackgroundRecordPage : ServicePage
    {
        public BackgroundRecordGraghCollection _BackgroundRecordGraghCollection;
        /// <summary>
        /// Guards DetectMediaServerModule; it is an instance field, so each new page runs the
        /// detection again.
        /// </summary>
        bool g_IsMediaServerDetected = false;
        public BackgroundRecordPage(Manager m, BackgroundRecordGraghCollection collection)
           : base(m, PLoc.P.GetString("BackgroundRecords"), "BackgroundPanel", null)
        {
            _BackgroundRecordGraghCollection = collection;
            DetectMediaServerModule();
            CPC.UILog.Log("VP: BackgroundRecords created");
            m_BlackPanel.BackColor = MainForm._m.BackColor;
            m_BlackPanel.ForeColor = MainForm._m.ForeColor;
            m_BlackPanel.AutoScroll = true;
            m_Manager.EnableServicePageMode();
        }
        public override void OnPageSelected()
        {
            // BringToFront in AddGraph moves each new panel to index 0, so Controls[0] is the most
            // recently added one. Selecting the page activates that panel's graph unless the
            // engine already reports it as the current graph.
            if (m_BlackPanel.Controls.Count > 0)
            {
                BackGroundChannelStatePanel backGroundChannelStatePanel = (BackGroundChannelStatePanel)m_BlackPanel.Controls[0];
                Graph g = CPC.Engines.Main.GetGraph(backGroundChannelStatePanel.m_GraphID);
                if (g != null)
                {
                    GraphDescriptionList graphDescriptionList = CPC.Engines.Main.Engines.Current.Engine_GetGraphDescriptionList();
                    if (graphDescriptionList != null)
                    {
                        if (!graphDescriptionList.m_CurrentGraphID.Equals(backGroundChannelStatePanel.m_GraphID))
                        {
                            g.Select();
                        }
                    }
                }
            }
        }
        public override EKMPreviewResult KMPreview_KeyboardKey(IntPtr wnd, Keys key)
        {
            // Keys are claimed for the GUI only while focus is somewhere inside this tab page.
            return m_TabPage.ContainsFocus ? EKMPreviewResult.RequiredByGui : EKMPreviewResult.NotRequired;
        }

        public override void Timer_PerSecond()
        {
            _BackgroundRecordGraghCollection.Timer_PerSecond();
        }
        private void UpdateMinSizeForScroller()
        {
            // Width is fixed at 440. Height assumes every panel is as tall as the first one, so 3
            // panels of 60 px give a minimum of 440×180. Controls must not be empty here, or
            // indexing Controls[0] throws.
            int scrW = 0;
            int scrH = 0;

            scrW += 440;
            scrH += m_BlackPanel.Controls[0].Height * m_BlackPanel.Controls.Count;

            m_BlackPanel.AutoScrollMinSize = new Size(scrW, scrH);
        }
        public override void RemovePage(bool closeGraphsInEngine)
        {
            m_Manager.DisableServicePageMode();
            // Passing false, as RemoveGraphIfNeed does, only takes the page down and leaves the
            // graphs running in the engine.
            if (closeGraphsInEngine)
            {
                _BackgroundRecordGraghCollection.CloseAllGraphs();
            }
            base.RemovePage(closeGraphsInEngine);
        }
        public override void AddGraph(GraphDescription descr)
        {
            BackGroundChannelStatePanel bfsp1 = new BackGroundChannelStatePanel(
                descr.m_GraphID,
                descr.m_Caption,
                this,
                m_Manager.m_GlobalStatusBar.StatusBar_ChannelStatus.ImageList);
            m_BlackPanel.Controls.Add(bfsp1);
            bfsp1.Dock = DockStyle.Top;
            bfsp1.BringToFront();
            // The panel and the state reference each other. The state gets the panel here, and the
            // panel gets the state on the next line, before the state is registered.
            var bfs = new BackGroundChannelState(bfsp1, descr.m_GraphID);

            bfsp1._BackGroundChannelState = bfs;
            _BackgroundRecordGraghCollection.Add(bfs);
            UpdateMinSizeForScroller();
        }

        public override List<IBaseMultiChannelVideoWindow> GetVideoWindows()
        {
            var ret = new List<IBaseMultiChannelVideoWindow>();
            // The foreach cast requires every child of m_BlackPanel to be a
            // BackGroundChannelStatePanel; any other control would throw InvalidCastException.
            foreach (BackGroundChannelStatePanel gsp in m_BlackPanel.Controls)
            {
                ret.Add(gsp);
            }
            return ret;
        }
        public override bool IMultiVideoWindowPage_SelectGraphOnPage(GraphID current)
        {
            var st = _BackgroundRecordGraghCollection.FindBgChannelPanel(current);
            // Graphs unknown to the collection are not handled here. Otherwise focus moves to the
            // matching panel and is cleared on all the others, and the result tells whether any
            // panel matched.
            if (st == null) return false;
            bool rr = false;
            foreach (BackGroundChannelStatePanel gsp in m_BlackPanel.Controls)
            {
                var id = gsp.m_GraphID;
                bool b = id.Equals(current);
                gsp.SetFocus(b);
                rr |= b;
            }
            return rr;
        }
        public override bool IMultiVideoWindowPage_RemoveGraphIfNeed(GraphID graph)
        {
            var st = _BackgroundRecordGraghCollection.FindBgChannelPanel(graph);
            if (st != null)
            {
                _BackgroundRecordGraghCollection.Remove(st);
                m_BlackPanel.Controls.Remove((BackGroundChannelStatePanel)st._UiPage);
                // Returns true only when the last graph went away and the page removed itself.
                // While panels remain, the scroll size is recomputed.
                if (_BackgroundRecordGraghCollection.Count > 0)
                {
                    UpdateMinSizeForScroller();
                }
                else
                {
                    RemovePage(false);
                    return true;
                }
            }
            return false;
        }
        private void DetectMediaServerModule()
        {
            if (g_IsMediaServerDetected) return;
            int c;
            var coll = CPC.Engines.ProgEngine.EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.Module_GetList(EModuleListType.Plugins, out c);
            // Cleared first so a choice from an earlier run never survives. A streamer plugin
            // always overwrites, so the last streamer wins, while a media server is taken only
            // while nothing is set yet. For the list [media server A, streamer B, media server C]
            // the result is B.
            CMyOptions._m.m_MediaServer = null;
            for (int k = 0; k < coll.Count; k++)
            {
                ModuleInfo mi = coll[k];
                if( mi.IsProgStreamer() || (mi.IsMediaServer() && CMyOptions._m.m_MediaServer == null) )
                {
                    CMyOptions._m.m_MediaServer = mi;
                }
            }
            g_IsMediaServerDetected = true;
        }
    }
}
