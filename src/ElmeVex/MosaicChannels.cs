/*
 * Builds and runs a mosaic tab through one shared instance. Start removes duplicate channels,
 * creates or selects the tab with a scrolling panel, disposes old tiles, adds one tile per channel
 * in grid order, hooks the engine's image callback and requests images at the tile image size for
 * channels that have a source node. ReceiveNewImage routes each result to its tile and raises
 * m_OnMosaicStateChanged with completed and total tile counts. page_SizeChanged reflows the grid
 * when the column count changes, shortening rows with no EPG. Stop ends the requests and removes
 * the tab.
 */
using System;
using System.Collections.Generic;
using System.Text;

#region Ext usings

using System.Windows.Forms;

using DaldeRix.Skins;

using ProgDvbNet.Player;
using ElmeVex.Diseq;
using MinoBex;
using ElmeVex.Actions;
using System.Drawing;

#endregion Ext usings

namespace ElmeVex
{
    public class MosaicChannels
    {
        ///////////////////////////////////////////   M E M B E R S   //////////////////////////////////////////////
        #region M E M B E R S

        // --- Data members ------------------------------------------------------------------------------------------

        internal delegate void MosaicStateChanged(MosaicChannels mm, int current, int all);
        /// <summary>
        /// Raised with (completed, total): by Start with zero completed and by ReceiveNewImage
        /// after each arriving image.
        /// </summary>
        internal event MosaicStateChanged m_OnMosaicStateChanged = null;


        public static MosaicChannels _m = new MosaicChannels();

        private ToolTip m_MosaicToolTip = null;
        private SkinPanel m_MosaicPanel = null;

        /// <summary>
        /// Column count used by the last reflow; -1 makes the next size change lay the grid out
        /// again.
        /// </summary>
        private int m_LastPerRow = -1;
        /// <summary>
        /// Full tile height and EPG line height, taken from the first tile ever added and kept
        /// across Start calls, since they are set only while m_PanelHeight is not positive.
        /// </summary>
        private int m_PanelHeight = 0;
        private int m_EpgHeight = 0;


        #endregion M E M B E R S



        #region PROCESSOR

        private void ReceiveNewImage(MinoBex.Mosaic.EResult result, BaseTypes.ChannelID chID, Bitmap bmp)
        {
            // A result for a channel with no tile is ignored, but the progress event is still
            // raised.
            MosaicChannelPanel panel = FindPanel(chID);
            if(panel != null)
            {
                panel.SetImage(result, bmp);
            }

            if (m_MosaicPanel == null) return;

            int complited = 0;
            // Every control in the panel is cast to MosaicChannelPanel, since Start adds only
            // tiles here.
            foreach (MosaicChannelPanel p in m_MosaicPanel.Controls)
            {
                if (p.IsChannelCOmplited())
                    complited++;
            }

            if (m_OnMosaicStateChanged != null)
            {
                m_OnMosaicStateChanged(this, complited, m_MosaicPanel.Controls.Count);
            }
        }

        #endregion PROCESSOR
        /////////////////////////////////////////////////////////////////////////////////////////////////////////////
        #region MOSAIC

        public bool Start(System.Collections.Generic.List<BaseTypes.Channel> channels)
        {

            if (this.m_MosaicToolTip == null)
            {
                this.m_MosaicToolTip = new ToolTip();
                this.m_MosaicToolTip.AutoPopDelay = 5000;
                this.m_MosaicToolTip.InitialDelay = 1000;
                this.m_MosaicToolTip.ReshowDelay = 500;
                this.m_MosaicToolTip.ShowAlways = true;
                this.m_MosaicToolTip.Active = true;
            }
            else
            {
                this.m_MosaicToolTip.RemoveAll();
            }

            m_LastPerRow = -1;

            // An empty list stops the mosaic instead of building an empty tab.
            if (channels.Count > 0)
            {
                // remove dublicate channels
                for (int i = 0; i < channels.Count; i++ )
                {
                    // Keeps the first occurrence of each ID; j-- re-checks the item shifted into
                    // the removed slot. Example: A,B,A,A becomes A,B, because at i=0 both later
                    // A's are removed one after another. The caller's list is changed.
                    for (int j = i + 1; j < channels.Count; j++)
                    {
                        if (channels[i].m_ID.CompareID(channels[j].m_ID) == 0)
                        {
                            channels.RemoveAt(j);
                            j--;
                        }
                    }
                }


                //Clear receiver panels
                SkinPanel panel = this.GetMosaicPanel(true);

                // Ends as the image size of the last tile added; tiles share their designer
                // layout.
                System.Drawing.Size mosaicImageSize = new Size(1,1);

                // Old tiles go before new ones are added, so AddPanelToNextPosition starts
                // counting grid positions from zero.
                DisposeAllPanels();

                //Add receiver panels
                for (int i = 0; i < channels.Count; i++)
                {
                    MosaicChannelPanel mp = new MosaicChannelPanel(channels[i].m_ID, m_MosaicToolTip);
                    mp.Name = "MosaicChannelPanel";

                    AddPanelToNextPosition(mp);

                    mosaicImageSize = mp.GetImageSize();
                }

                // Installs the callback only when none is set, so repeated Start calls do not
                // replace it.
                if (Engine.OnMosaicImageReceive == null)
                {
                    Engine.OnMosaicImageReceive = new MinoBex.Engine.CMosaicImageReceive(this.ReceiveNewImage);
                }


                // Lets pending window messages, such as painting the new tab and tiles, run before
                // images are requested.
                Application.DoEvents();

                List<CDiseqTreeItem> diseqItems = new List<CDiseqTreeItem>();

                // Channels without a source node are removed, and i-- keeps the next channel from
                // being skipped, so channels and diseqItems stay aligned index for index.
                for (int i = 0; i < channels.Count; i++)
                {
                    TvSourceNode node = ElmeVex.Diseq.CManager._m.FindNodeForChannel(channels[i].m_ID, Diseq.EObjectFindMode.None);
                    if (node != null)
                    {
                        diseqItems.Add(node.DiseqTreeItem);
                    }else
                    {
                        channels.RemoveAt(i--);
                    }
                }

                MinoBex.Mosaic.Request(mosaicImageSize.Width, mosaicImageSize.Height, channels, diseqItems);

                if (m_OnMosaicStateChanged != null)
                {
                    // The total is the tile count, which includes tiles for channels removed in
                    // the loop above.
                    m_OnMosaicStateChanged(this, 0, m_MosaicPanel.Controls.Count);
                }

            }
            else
            {
                // clear all
                Stop();
            }
            return(true);
        }

        public void Stop()
        {
            if(m_MosaicToolTip != null)
            {
                this.m_MosaicToolTip.RemoveAll();
            }
            MinoBex.Mosaic.Terminate();

            if(m_MosaicPanel != null)
            {
                // The panel's parent is the tab page made in GetMosaicPanel; after it is removed,
                // m_MosaicPanel is cleared so the next GetMosaicPanel(true) builds a fresh tab.
                int index = CVideoWindowList._m.m_TabControl.TabPages.IndexOf((TabPage)m_MosaicPanel.Parent);
                if (index >= 0)
                {
                    CVideoWindowList._m.m_TabControl.TabPages.RemoveAt(index);
                }

                m_MosaicPanel = null;
            }
        }
        #endregion MOSAIC
        ///////////////////////////////////////////////////////////////////////////////////////////////

        #region PANELS


        private void AddPanelToNextPosition(MosaicChannelPanel panel)
        {
            SkinPanel parentPanel = this.GetMosaicPanel(true);

            int count = parentPanel.Controls.Count;

            // Columns that fit, at least one. Example: client width 500 and tile width 160 give 3
            // columns, so the seventh tile (count 6) lands at row 2, column 0.
            int xCount = Math.Max(1, parentPanel.ClientSize.Width / panel.Width);

            int y = count / xCount;
            int x = count - (y * xCount);

            if(m_PanelHeight <= 0)
            {
                m_PanelHeight = panel.Height;
                m_EpgHeight = panel.GetEpgHeight();
            }

            panel.Left = x * panel.Width;
            // Rows are spaced by the stored full height, not by the tile's own height, so
            // placement matches the grid laid out by page_SizeChanged.
            panel.Top = y * m_PanelHeight;

            parentPanel.Controls.Add(panel);
        }

   
        internal void MyMouseWheel(int delta)
        {
            // Subtracting delta makes a positive wheel delta scroll up; the value is clamped
            // because VerticalScroll.Value rejects values outside Minimum..Maximum. Needs an
            // existing mosaic panel.
            int val = m_MosaicPanel.VerticalScroll.Value - delta;

            if (val < m_MosaicPanel.VerticalScroll.Minimum) val = m_MosaicPanel.VerticalScroll.Minimum;
            if (val > m_MosaicPanel.VerticalScroll.Maximum) val = m_MosaicPanel.VerticalScroll.Maximum;

            m_MosaicPanel.VerticalScroll.Value = val;
        }
        public SkinPanel GetMosaicPanel(bool create_if_not_founded)
        {
            // Builds a tab page holding a docked, auto-scrolling panel, adds and selects it, and
            // subscribes to its size changes for reflow.
            if (create_if_not_founded && m_MosaicPanel == null)
            {
                m_LastPerRow = -1;

                SkinTabPage newTabPage = new SkinTabPage();
                newTabPage.Text = GlobalResources.Strings.GetString("MosaicPanel");
                newTabPage.Name = "tabPage1";
                newTabPage.BackColor = System.Drawing.SystemColors.Control;

                SkinPanel newPanel = new SkinPanel();
                newPanel.Name = "MosaicPanel";
                newPanel.Dock = DockStyle.Fill;
                newPanel.TransparentForMouse = false;

                newPanel.AutoScroll = true;

                newTabPage.Controls.Add(newPanel);

                // --- Update GUI ---
                // Add new page to Tab control.
                CVideoWindowList._m.m_TabControl.TabPages.Add(newTabPage);
                m_MosaicPanel = newPanel;

                newTabPage.BackColor = System.Drawing.SystemColors.Control;
                // Select new tab.
                CVideoWindowList._m.m_TabControl.SelectedTab = newTabPage;

                newTabPage.SizeChanged += new EventHandler(page_SizeChanged);
            }
            else if (create_if_not_founded && m_MosaicPanel !=null)
            {
                // select existing tab
                CVideoWindowList._m.m_TabControl.SelectedTab = (TabPage)m_MosaicPanel.Parent;
            }
            return m_MosaicPanel;
        }

        void page_SizeChanged(object sender, EventArgs e)
        {
            if (m_MosaicPanel == null) return;

            // A single tile needs no reflow; the first tile's width is the column step for every
            // tile.
            if (m_MosaicPanel.Controls.Count < 2) return;

            int count = m_MosaicPanel.Controls.Count;
            int xStep = m_MosaicPanel.Controls[0].Width;

            int xCount = Math.Max(1, m_MosaicPanel.ClientSize.Width / xStep);


            // Reflows only when the column count changes, so resizes that keep the same columns
            // skip the layout work.
            if (xCount != m_LastPerRow)
            {
                m_LastPerRow = xCount;

                int y = 0;

                int i = 0, j=0;
                // j counts rows and caps the layout at 500 rows.
                for (; i < count && j < 500; j++)
                {
                    bool found = false;
                    int x;
                    // First pass: checks whether any tile in this row has EPG, without advancing
                    // i.
                    for (x = 0; i + x < count && x < xCount; x++ )
                    {
                        found = found ? found : ((MosaicChannelPanel)m_MosaicPanel.Controls[i + x]).IsEpgPressent();
                    }

                    // Rows without EPG are shortened. Example: m_PanelHeight 150 and m_EpgHeight
                    // 20 give 130 for such a row and 150 otherwise.
                    int yStep = found ? m_PanelHeight : m_PanelHeight - m_EpgHeight;

                    // Second pass places and resizes the row's tiles, and advances i to the next
                    // row.
                    for (x = 0; i < count && x < xCount; x++, i++)
                    {
                        m_MosaicPanel.Controls[i].Left = x * xStep;
                        m_MosaicPanel.Controls[i].Top = y;
                        m_MosaicPanel.Controls[i].Height = yStep;
                    }
                    y += yStep;
                }



            }
        }

        private void DisposeAllPanels()
        {
            // Passing false keeps this from creating or selecting a tab when none exists.
            SkinPanel panel = this.GetMosaicPanel(false);
            if (panel == null) return;

            System.Collections.Generic.List<Control> toDispose = new System.Collections.Generic.List<Control>();

            // Controls are copied and cleared first, so disposing them does not change the
            // collection while it is being walked.
            foreach (Control p in panel.Controls)
            {
                toDispose.Add(p);
            }

            panel.Controls.Clear();

            foreach (Control p in toDispose)
            {
                p.Dispose();
            }
        }
        #endregion PANELS

        #region FUNCTION SUPPORT
        /// <summary>
        /// Linear scan returning the first tile whose channel ID matches; tiles with no channel are
        /// skipped.
        /// </summary>
        private MosaicChannelPanel FindPanel(BaseTypes.ChannelID id)
        {
            SkinPanel panel = GetMosaicPanel(false);

            if (panel == null) return null;
            foreach (MosaicChannelPanel mp in panel.Controls)
            {
                BaseTypes.Channel chID = mp.GetChannelID();

                if (chID != null && id.CompareID(chID.m_ID) == 0)
                {
                    return mp;
                }
            }
            return null;
        }

        #endregion FUNCTION SUPPORT
        ///////////////////////////////////////////////////////////////////////////////////////////////
    }
}
