/*
 * Opens, toggles and tears down a single Vod page for the Manager. The m_VodPage reference is the
 * only state that marks the page as open, and Show, Stop, Closing and OnRemovePage each set or
 * clear it. The constructor subscribes a handler to the OSD cancel-key switch event, so BeforeExit
 * must be called to detach it. PanelTag pairs a graph id with a default caption.
 */
using System.Collections.Generic;

namespace ElmeVex.VideoPanels
{
    public class VodStatic
    {
        public  bool IsVisible
        {
            get
            {
                return (m_VodPage != null);
            }
        }
        public VodPage m_VodPage = null;
        Manager m_Manager = null;

        public VodStatic()
        {
            Actions.CkeyOsdCancel.TrySwitchVodChannelList += TrySwitchVodChannelList;
        }
        public void BeforeExit()
        {
            Actions.CkeyOsdCancel.TrySwitchVodChannelList -= TrySwitchVodChannelList;
        }

        /// <summary>
        /// Static handler that acts on the global Manager._m.m_VodStatic, not on the instance that
        /// subscribed it. It returns false, leaving the key unhandled, when the channel-list option
        /// is off.
        /// </summary>
        static bool TrySwitchVodChannelList()
        {
            if ( ! bc.Options.UIOptions.bChannelListListVod) return false;

            Manager._m.m_VodStatic.StartOrStop();
            return true;
        }

        internal void StartOrStop()
        {
            if (m_VodPage == null)
            {
                Show(Manager._m);
            }
            else
            {
                Stop();
            }
        }

        public bool Show(Manager m)
        {
            if (m_VodPage == null)
            {
                m_Manager = m;
                // Service panels are closed before sources are gathered, so they stay closed even
                // when Show returns false because the list is empty.
                m_Manager.CloseAllServicePanels();

                List<VOD.IVodSource> sourceList = new List<VOD.IVodSource>();

                if (bc.Options.UIOptions.bChannelListListVod)
                {
                    sourceList.Add(new VOD.VodSources.ChListVodSource());
                }
                else
                {
                    //* merge all providers to one list
                    sourceList = Providers.ProvidersManager._m.GetVodSourceList( bc.Options.UIOptions.bChannelListListVod );
                }
                // With no sources m_VodPage stays null, so IsVisible stays false.
                if (sourceList.Count == 0) return false;

                // The page is kept even if Start returns false, so Stop or OnRemovePage must clear
                // it.
                m_VodPage = new VodPage(m, sourceList );
                return m_VodPage.Start();
            }

            return false;
        }

        public void Stop()
        {
            if (m_VodPage != null)
            {
                // Unlike Closing, Stop also leaves service page mode and calls the page's own
                // Stop.
                m_Manager.DisableServicePageMode();
                if (m_VodPage != null)
                {
                    m_VodPage.Closing();
                    m_VodPage.Stop();
                    m_VodPage = null;
                }
            }
        }


        public void ShowFilmDetails(VOD.VodNode item)
        {
            if (m_VodPage != null)
            {
                m_VodPage.VodMainPage.ShowDetailsPanel(true, item);
            }
        }

        public void Closing()
        {
            if (m_VodPage != null)
            {
                m_VodPage.Closing();
                m_VodPage = null;
            }
        }

        public void OnRemovePage( BaseVideoPage b )
        {
            // Reference comparison: removal of any page other than the current one is ignored.
            if ( b == m_VodPage )
            {
                CPC.UILog.Log("VP: VodPage removed");
                m_VodPage = null;
            }
        }
    }

    //*---------------------------------------------------------------------------
    class PanelTag
    {
        public BaseEngine.GraphID GraphID;
        public string DefaultCaption;

        public PanelTag(BaseEngine.GraphID id, string defaultCaption)
        {
            GraphID = id;
            DefaultCaption = defaultCaption;
        }
    }
}
