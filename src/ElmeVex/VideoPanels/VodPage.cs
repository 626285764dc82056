using System.Collections.Generic;
using System.Windows.Forms;

namespace ElmeVex.VideoPanels
{
    /// <summary>
    /// The on-demand tab: a VodMainPage laid over the page's black panel.
    /// </summary>
    public class VodPage : ServicePage
    {
        internal VodMainPage VodMainPage;
        /// <summary>Channel played when the page opened; its tile is selected in a channel list.</summary>
        internal BaseTypes.Channel LastChannel;
        bool _bClosed = false;

        internal VodPage(Manager m, List<VOD.IVodSource> sources)
            : base(m, CPC.Loc.g.GetString("VOD"), "VodPage", null)
        {
            LastChannel = CPC.Engines.CurrentChannelStore.Engine_GetCurrentChannel();
            VodMainPage = new VodMainPage(this, sources);
            VodMainPage.Dock = DockStyle.Fill;
            m_TabPage.Controls.Add(VodMainPage);
            VodMainPage.BringToFront();
        }

        /// <summary>Opened by the user, so it is shown at once.</summary>
        protected override bool IsNeedAutoSelectPage()
        {
            return true;
        }

        internal bool Start()
        {
            return VodMainPage.Start();
        }

        /// <summary>Detaches from the catalogue; runs once.</summary>
        internal void Closing()
        {
            if (_bClosed)
                return;
            _bClosed = true;
            VodMainPage.OnClosing();
        }

        internal void Stop()
        {
            RemovePage(false);
            m_TabPage.Dispose();
        }

        public override void RemovePage(bool closeGraphsInEngine)
        {
            Closing();
            base.RemovePage(closeGraphsInEngine);
        }
    }
}
