/*
 * Builds and maintains video windows for engine graphs on top of GraphListManager. On each
 * refresh, UpdateTabControlWindowList compares the new descriptions with m_PlaybackGraphs. New
 * background graphs go to a shared background page; other new graphs go to a PIP panels page or a
 * page of their own, depending on GetPipMode. Graphs already shown get caption updates, and IDs no
 * longer reported are removed from every page and closed in the engine. A derived class creates
 * the pages through the IMultiChannelCreater methods and exposes them through the TabControl_
 * overrides. Channel changes update captions and start recording on background-record graphs.
 */
namespace CPC.Engines.MultiChannel
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using BaseEngine;
    using BaseTypes;
    using EngineWrapper;
    using EngineWrapper.ProgEngine;
    using Tools;
    using CPC.Engines.Storage;
    using PritaRio.MultiChannel;

    /// <summary>
    /// Factory used by the page holders below to create pages lazily, and to find out whether PIP
    /// mode is active.
    /// </summary>
    public interface IMultiChannelCreater
    {
        IBackgroundRecordPage IMultiChannelCreater_CreateBackgroundRecordPage(MultiChannelManagerBase m, BackgroundPageStatic recStatic);

        IPipPanelsPage IMultiChannelCreater_CreatePipPanelsPage(MultiChannelManagerBase m, PipPanelsPageStatic pipStatic);

        IVideoPage IMultiChannelCreater_ChannelVideoPage(MultiChannelManagerBase m, GraphID id, string caption);

        EPipMode GetPipMode();
    }

    public abstract class MultiChannelManagerBase: GraphListManager, IMultiChannelCreater
    {
        /// <summary>
        /// Raised on the UI thread when the current graph is present in a refresh; isNew is true
        /// when its window was created in that refresh.
        /// </summary>
        public delegate void OnUpdateCurrentGraphHandler(GraphDescription graphDescr, bool isNew);
        public event OnUpdateCurrentGraphHandler OnUpdateCurrentGraph2;

        /// <summary>
        /// Set by each constructor call, so it refers to the most recently created manager.
        /// </summary>
        public static MultiChannelManagerBase g_MultiChannelManagerBase;

        protected PipPanelsPageStatic m_PipPanelsPageStatic;
        protected BackgroundPageStatic m_BackgroundPageStatic;
        public MultiChannelManagerBase()
        {
            g_MultiChannelManagerBase = this;
            m_PipPanelsPageStatic = new PipPanelsPageStatic(this);
            m_BackgroundPageStatic = new BackgroundPageStatic(this);
        }

        public abstract IBackgroundRecordPage IMultiChannelCreater_CreateBackgroundRecordPage(MultiChannelManagerBase m, BackgroundPageStatic recStatic);

        public abstract IPipPanelsPage IMultiChannelCreater_CreatePipPanelsPage(MultiChannelManagerBase m, PipPanelsPageStatic pipStatic);

        public abstract IVideoPage IMultiChannelCreater_ChannelVideoPage(MultiChannelManagerBase m, GraphID id, string caption);

        public abstract void RemoveEmptyBlackPanel();

        /// <summary>
        /// Must be paired with DoneEvents. Removal there works with new delegate instances because
        /// C# delegates compare equal by target and method.
        /// </summary>
        public virtual void InitEvents()
        {
            CPC.Engines.ProgEngine.MeldaTraEngine2.OnAfterChannelOrFileChange += new CPC.Engines.ProgEngine.MeldaTraEngine2.OnAfterChannelOrFileChangeHandler(OnAfterChangeChannelProc);
            CPC.Engines.ProgEngine.EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi._BackApi.AfterChangeGraph_AddEvent(this.RefreshGraphList2);
            ChannelsHistory._m.InitEvents();
        }

        public virtual void DoneEvents()
        {
            ChannelsHistory._m.DoneEvents();
            CPC.Engines.ProgEngine.MeldaTraEngine2.OnAfterChannelOrFileChange -= new CPC.Engines.ProgEngine.MeldaTraEngine2.OnAfterChannelOrFileChangeHandler(OnAfterChangeChannelProc);
            CPC.Engines.ProgEngine.EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi._BackApi.AfterChangeGraph_RemoveEvent(this.RefreshGraphList2);
        }

        protected override void UpdateTabControlWindowList(GraphID current)
        {
            // Starts as every known ID; each ID the engine still reports is struck off, and
            // whatever remains is removed at the end.
            List<GraphID> removeList = new List<GraphID>();
            removeList.AddRange(m_PlaybackGraphs);
            UILog.Log("VP: Update #" + current.UnsafeID.ToString() + " count=" + this.m_Graphs.Length.ToString());

            // Добавление новых графсов
            foreach (GraphDescription descr in m_Graphs)
            {
                int index = -1;
                for (int i = 0; i < m_PlaybackGraphs.Count && index == -1; i++)
                {
                    if (m_PlaybackGraphs[i].Equals(descr.m_GraphID))
                        index = i;
                }

                if (index == -1)
                {//Not pressent graph
                    // Called before any new window is created.
                    RemoveEmptyBlackPanel();
                    if (descr.m_Type == GraphDescription.EType.BackgroundRecord || descr.m_Type == GraphDescription.EType.Background2)
                    {
                        m_BackgroundPageStatic.AddGraph(this, descr);
                    }
                    else if (this.GetPipMode() == EPipMode.Pip)
                    {
                        m_PipPanelsPageStatic.AddGraph(this, descr, descr.m_GraphID);
                    }
                    else
                    {
                        IMultiChannelCreater_ChannelVideoPage(this, descr.m_GraphID, descr.m_Caption);
                    }

                    // The ID is recorded only after its window has been created, so a later
                    // refresh treats the graph as already present.
                    m_PlaybackGraphs.Add(descr.m_GraphID);
                }
                else
                {//Pressent graph
                    removeList.Remove(descr.m_GraphID);

                    // Every page is offered the caption; the index found above maps back to the
                    // same ID.
                    for (int i = 0; i < TabControl_GetCount(); i++)
                    {
                        TabControl_GetVideoPage(i).IBaseVideoWindow_UpdateCaptionIfPresent(m_PlaybackGraphs[index], descr.m_Caption);
                    }

                }

                if (descr.m_GraphID.Equals(current))
                {
                    // Posted to the UI thread; the handler is checked again inside because
                    // subscribers may be gone by the time it runs.
                    if (OnUpdateCurrentGraph2 != null)
                        CpcApi2.Owner.Threads_UIRun(() =>
                        {
                            if (OnUpdateCurrentGraph2 != null)
                                OnUpdateCurrentGraph2(descr, index == -1);
                        });
                }
            }

            // Selection runs after all new windows exist; stale graphs are removed last.
            this.UpdateCurrentGraphInPages(current);
            ClearListOfGraphs(removeList);
        }

        void ClearListOfGraphs(List<GraphID> listForRemove)
        {
            foreach (GraphID g in listForRemove)
            {
                for (int index = 0; index < TabControl_GetCount(); index++)
                {
                    // When a page reports a removal, the index is stepped back so the same
                    // position is visited again.
                    if (TabControl_GetVideoPage(index).IBaseVideoWindow_RemoveGraphIfNeed(g))
                    {
                        index--;
                    }
                }

                // Each ID is closed in the engine and dropped from m_PlaybackGraphs after all
                // pages have been asked to remove it.
                Main.Engines.OnCloseGraph(g);
                m_PlaybackGraphs.Remove(g);
            }
        }

        public override void ClearAllGraphs()
        {
            // A copy is needed because ClearListOfGraphs removes from m_PlaybackGraphs, and
            // enumerating that list directly while it changes would throw.
            List<GraphID> removeList = new List<GraphID>();
            removeList.AddRange(m_PlaybackGraphs);
            this.ClearListOfGraphs(removeList);
            base.ClearAllGraphs();
        }

        /// <summary>
        /// Приходит из UI потока.
        /// </summary>
        public virtual void OnAfterChangeChannelProc(GraphID graph, Channel ch, string fname, bool is_file, bool isCurrentChannel)
        {
            if (Main.IsClosing)
                return;

            // A file gives its file name part (empty when the path is null), a channel gives its
            // caption, and no channel gives null.
            string name = "";
            if (is_file)
                name = Path.GetFileName(fname == null ? "" : fname);
            else if (ch == null) name = null;
            else
                name = ch.m_Caption;

            // Эту проверку нельзя развернуть и сделать UpdateChannelName по всем объектам.
            for (int index = 0; index < TabControl_GetCount(); index++)
            {
                // Every page visited gets the new channel; the loop stops at the first page that
                // reports a caption update for this graph.
                IBaseVideoWindow vid = TabControl_GetVideoPage(index);
                vid.IBaseVideoWindow_NotEngineModes_OnSetChannel(graph, ch);
                vid.IBaseVideoWindow_UpdateCaptionIfPresent(graph, name);
                if (vid.IBaseVideoWindow_UpdateCaptionIfPresent(graph, name))
                    break;
            }

            // For a background-record graph matched by UnsafeID, recording starts at once, into a
            // file name built from the record format, the channel and its EPG item at the current
            // time.
            if (m_Graphs != null)
            {
                foreach (GraphDescription g in m_Graphs)
                {
                    if (g.m_GraphID.UnsafeID == graph.UnsafeID)
                    {
                        if (g.m_Type == GraphDescription.EType.BackgroundRecord)
                        {
                            string fName = "";
                            var graphObj = Main.GetGraph(graph);
                            // Stops without recording when the graph object no longer exists.
                            if (graphObj == null)
                                break;
                            Channel _ch = graphObj.GetCurrentChannel();
                            if (_ch != null)
                            {
                                RecordFileNameGenerator.EpgParams epgParams = null;

                                if (_ch != null)
                                    epgParams = EPG.EpgInstance.GetEpgItemForRecord(_ch.m_ID, CrossPlatformCpp.ChannelTime.UtcNow());

                                fName = RecordFileNameGenerator._m.Make(CPC.Engines.Settings.CpcEnginesOptions.RecordFormat,
                                    _ch, epgParams, DateTime.Now);
                            }

                            // When the graph has no current channel, recording starts with an
                            // empty file name.
                            ERecordResult recError = ERecordResult.OK;

                            string screenshot;
                            graphObj.StartRecord(fName, out screenshot, ref recError, true, CPC.Customization.GlobalCPC.IsMediaStoreRecordingMode, default(DateTime), 0);
                        }

                        break;
                    }
                }
            }
        }

        protected void UpdateCurrentGraphInPages(GraphID graph)
        {
            // The current page is tried first so that no tab switch happens; otherwise the first
            // page holding the graph becomes current, and nothing changes if no page holds it.
            IBaseVideoWindow basePage = TabControl_GetCurrentPageOrNull();
            if (basePage != null)
            {
                if (basePage.IBaseVideoWindow_SelectGraphOnPage(graph))
                    return;
            }

            for (int index = 0; index < TabControl_GetCount(); index++)
            {
                basePage = TabControl_GetVideoPage(index);
                if (basePage.IBaseVideoWindow_SelectGraphOnPage(graph))
                {
                    TabControl_SetCurrentPage(index);
                    return;
                }
            }
        }


        /// <summary>
        /// Counts only playback graphs that still exist and report a video window.
        /// </summary>
        protected int CalcCountOfVideoWindows()
        {
            int i = 0;
            foreach (GraphID g in m_PlaybackGraphs)
            {
                var gr = Main.GetGraph(g);
                if (gr != null && gr.IsVideoWindowPressent())
                    i++;
            }

            return i;
        }

        #region TabControlMethodsForOverride
        /// <summary>
        /// Derived classes override these to expose their pages; the loops in this class call
        /// members on every page returned for indexes below TabControl_GetCount.
        /// </summary>
        protected virtual int TabControl_GetCount() { return 1; }
        protected virtual IBaseVideoWindow TabControl_GetVideoPage(int index) { return null; }

        protected virtual IBaseVideoWindow TabControl_GetCurrentPageOrNull() { return null; }
        protected virtual void TabControl_SetCurrentPage(int index) { }
        #endregion

        /// <summary>
        /// Read by UpdateTabControlWindowList and PipPanelsPageStatic to choose where new graphs
        /// go.
        /// </summary>
        public virtual EPipMode GetPipMode()
        {
            return EPipMode.Pip;
        }

    }

    /// <summary>
    /// Holds at most one PIP panels page. It creates the page on the first add made in Pip mode and
    /// forgets it in OnRemovePage, so the next add creates a new one.
    /// </summary>
    public class PipPanelsPageStatic
    {
        private IPipPanelsPage m_PipPanelsPage;
        private IMultiChannelCreater m_Creater;

        public PipPanelsPageStatic(IMultiChannelCreater cr)
        {
            this.m_Creater = cr;
        }

        /// <summary>
        /// A null descr only makes sure the page exists; in any mode but Pip nothing happens.
        /// </summary>
        public void AddGraph(MultiChannelManagerBase m2, GraphDescription descr, GraphID wnd)
        {
            if (m_Creater.GetPipMode() == EPipMode.Pip)
            {
                if (m_PipPanelsPage == null)
                {
                    m_PipPanelsPage = m_Creater.IMultiChannelCreater_CreatePipPanelsPage(m2, this);
                }

                if (descr != null)
                {
                    m_PipPanelsPage.AddGraph(descr, wnd);
                }
            }
        }

        /// <summary>
        /// Same lazy creation, then hands the whole object to the page in one AddGraphs call.
        /// </summary>
        public void AddGraph(MultiChannelManagerBase m2, Object bpList)
        {
            if (m_Creater.GetPipMode() == EPipMode.Pip)
            {
                if (m_PipPanelsPage == null)
                {
                    m_PipPanelsPage = m_Creater.IMultiChannelCreater_CreatePipPanelsPage(m2, this);
                }

                m_PipPanelsPage.AddGraphs(bpList);
            }
        }

        public void OnRemovePage(IBaseVideoWindow b)
        {
            // Matched by reference, so only the page this holder created clears it.
            if ((object)b == (object)m_PipPanelsPage)
            {
                UILog.Log("VP: PipPanelsPage removed");
                m_PipPanelsPage = null;
            }
        }
    }
}
