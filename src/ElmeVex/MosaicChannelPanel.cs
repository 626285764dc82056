/*
 * Shows one channel as a tile in a mosaic grid: a caption, an EPG text line over a progress bar,
 * and an image area. The constructor looks up the channel and fills the caption and EPG line, then
 * shows an hourglass and a wait cursor until SetImage delivers the grab result, marks the tile
 * complete and restores the cursor. Clicks and double clicks on the tile switch to its channel,
 * and the single-click option decides which of the two acts. The progress bar is painted by hand
 * from a percentage kept in the bar label's Tag.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DaldeRix.Skins;

using DiseqCListBox = ElmeVex.Diseq.CListBox.CListBox;
using DiseqTreeItem = ElmeVex.Diseq.CManager.CCmn;
using DiseqSource = ProgDvbEngine.CDiseqTreeItemSource;
using MinoBex;
using ElmeVex.Actions;


namespace ElmeVex
{
    public class MosaicChannelPanel : SkinUserControl
    {
        /// <summary>
        /// Cursor the image label had before the wait cursor was set; SetImage puts it back.
        /// </summary>
        private System.Windows.Forms.Cursor m_OldCursor;
        private SkinLabel MainCaption;
        private SkinLabel EpgLineskinLabel1;
        private SkinLabel ImageLabel;
        private SkinLabel EpgStateBackSkinLabel1;

        private ElmeVex.BaseTypes.Channel m_Channel = null;
        /// <summary>
        /// Set only by SetImage; MosaicChannels counts tiles with this flag to report how many
        /// images have arrived.
        /// </summary>
        private bool m_bComplited = false;

        private System.ComponentModel.IContainer components = null;

        public MosaicChannelPanel(BaseTypes.ChannelID chID, ToolTip ToolTip)
        {
            m_Channel = null;
            m_bComplited = false;

            components = null;

            InitializeComponent();

            ImageLabel.Image = ElmeVex.Properties.Resource_images.hourglass;
            m_OldCursor = ImageLabel.Cursor;
            ImageLabel.Cursor = Cursors.WaitCursor;


            // If the channel is not found, m_Channel stays null: the caption and EPG line keep
            // their designer text and both click handlers do nothing.
            m_Channel = ElmeVex.ChList.ChannelList._m.FindChannel(chID);

            // Stays hidden unless EPG state is found below; IsEpgPressent reports this visibility,
            // and MosaicChannels uses it to size rows.
            EpgStateBackSkinLabel1.Visible = false;

            if (m_Channel != null)
            {
                // settigns from epg
                MainCaption.Text = m_Channel.m_Caption;
                string sEpg = "";
                int progress = 0;

                if (ElmeVex.EpgHelper.MainStorage.GetCurrentStateOfChannel(m_Channel.m_ID, out sEpg, out progress))
                {
                    EpgLineskinLabel1.Text = sEpg;
                    // The Paint handler reads this Tag as a percentage of the bar width.
                    EpgStateBackSkinLabel1.Tag = progress;
                    EpgStateBackSkinLabel1.Visible = true;
                    if (!String.IsNullOrEmpty(sEpg))
                    {
                        // The tooltip is set only for non-empty text; the line uses AutoEllipsis,
                        // so long EPG text may be cut off on screen.
                        ToolTip.SetToolTip(EpgLineskinLabel1, EpgLineskinLabel1.Text);
                    }
                }
                else
                {
                    EpgLineskinLabel1.Text = "";
                }
            }

        }

        internal bool IsChannelCOmplited()
        {
            return m_bComplited;
        }

        internal bool IsEpgPressent()
        {
            return EpgStateBackSkinLabel1.Visible;
        }
        internal int GetEpgHeight()
        {
            // Height the EPG line adds below the caption; MosaicChannels subtracts it from the row
            // height when no tile in a row has EPG.
            return EpgLineskinLabel1.Bottom - MainCaption.Bottom;
        }

        /// <summary>
        /// Designer constructor: no channel is loaded, so m_Channel stays null and clicks do
        /// nothing.
        /// </summary>
        public MosaicChannelPanel(IContainer container)
        {
            ///
            /// Required for Windows.Forms Class Composition Designer support
            ///
            container.Add(this);

            InitializeComponent();
        }


        #region PostIni GUI control

        internal void SetImage(MinoBex.Mosaic.EResult result, Bitmap bmp)
        {
            // Set before the switch, so every result, including a failed grab, counts the tile as
            // done.
            m_bComplited = true;
            ImageLabel.Text = "";
            ImageLabel.Image = null;
            ImageLabel.Cursor = m_OldCursor;

            // Image and text were cleared above, so NotFound and NoSignal show only a background
            // color, Ok shows the grabbed bitmap and Scrambled shows a lock picture.
            switch (result)
            {
                case MinoBex.Mosaic.EResult.Ok:
                    ImageLabel.Image = bmp;
                    ImageLabel.Text = "";
                    break;
                case MinoBex.Mosaic.EResult.NotFound:
                    ImageLabel.Text = "";
                    ImageLabel.BackColor = Color.Black;
                    break;
                case MinoBex.Mosaic.EResult.Scrambled:
                    ImageLabel.Image = ElmeVex.Properties.Resource_images.lock2;
                    ImageLabel.BackColor = Color.Black;
                    break;
                case MinoBex.Mosaic.EResult.NoSignal:
                    ImageLabel.BackColor = Color.DarkGray;
                    break;
            }
        }
        /// <summary>
        /// MosaicChannels requests grabs at this size, so images fit the label.
        /// </summary>
        internal Size GetImageSize()
        {
            return ImageLabel.ClientSize;
        }

        #endregion  PostIni GUI control

        internal BaseTypes.Channel GetChannelID()
        {
            return m_Channel;
        }

        /// <summary>
        /// Acts only when the single-click option is off; ImageLabel_Click covers the opposite
        /// case, so one gesture selects the channel, not both.
        /// </summary>
        private void MosaicChannelPanel_DoubleClick(object sender, EventArgs e)
        {
            if (!CMyOptions._m.m_bSingleClickChannelSelect && m_Channel != null)
            {
                CActionList._m.m_pInterfaceApi.ActionList_SetChannel(new CSetChannelParams(m_Channel.m_ID));
            }
        }

        private void ImageLabel_Click(object sender, EventArgs e)
        {
            if (CMyOptions._m.m_bSingleClickChannelSelect && m_Channel != null)
            {
                CActionList._m.m_pInterfaceApi.ActionList_SetChannel(new CSetChannelParams(m_Channel.m_ID));
            }

        }

        private void EpgStateBackSkinLabel1_Paint(object sender, PaintEventArgs e)
        {
            SkinLabel l = (SkinLabel)sender;

            // Tag is null until EPG state is found, giving an empty bar. Integer math: width 80
            // and progress 25 give 80 * 25 / 100 = 20 blue pixels over a white background.
            int progress = l.Tag == null ? 0 : (int)l.Tag;

            e.Graphics.FillRectangle(Brushes.White, new Rectangle(0, 0, l.Width, l.Height));
            e.Graphics.FillRectangle(Brushes.Blue, new Rectangle(0, 0, l.Width * progress / 100, l.Height));

        }
        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MosaicChannelPanel));
            this.MainCaption = new DaldeRix.Skins.SkinLabel();
            this.EpgLineskinLabel1 = new DaldeRix.Skins.SkinLabel();
            this.ImageLabel = new DaldeRix.Skins.SkinLabel();
            this.EpgStateBackSkinLabel1 = new DaldeRix.Skins.SkinLabel();
            this.SuspendLayout();
            // 
            // MainCaption
            // 
            this.MainCaption.AutoEllipsis = true;
            resources.ApplyResources(this.MainCaption, "MainCaption");
            this.MainCaption.ImageOpacity = 0;
            this.MainCaption.ImageStretch = DaldeRix.Skins.ImageStretchType.Crop;
            this.MainCaption.Name = "MainCaption";
            this.MainCaption.DoubleClick += new System.EventHandler(this.MosaicChannelPanel_DoubleClick);
            this.MainCaption.Click += new System.EventHandler(this.ImageLabel_Click);
            // 
            // EpgLineskinLabel1
            // 
            this.EpgLineskinLabel1.AutoEllipsis = true;
            resources.ApplyResources(this.EpgLineskinLabel1, "EpgLineskinLabel1");
            this.EpgLineskinLabel1.ImageOpacity = 0;
            this.EpgLineskinLabel1.ImageStretch = DaldeRix.Skins.ImageStretchType.Crop;
            this.EpgLineskinLabel1.Name = "EpgLineskinLabel1";
            this.EpgLineskinLabel1.DoubleClick += new System.EventHandler(this.MosaicChannelPanel_DoubleClick);
            // 
            // ImageLabel
            // 
            this.ImageLabel.AutoEllipsis = true;
            resources.ApplyResources(this.ImageLabel, "ImageLabel");
            this.ImageLabel.ImageOpacity = 0;
            this.ImageLabel.ImageStretch = DaldeRix.Skins.ImageStretchType.Crop;
            this.ImageLabel.Name = "ImageLabel";
            this.ImageLabel.DoubleClick += new System.EventHandler(this.MosaicChannelPanel_DoubleClick);
            this.ImageLabel.Click += new System.EventHandler(this.ImageLabel_Click);
            // 
            // EpgStateBackSkinLabel1
            // 
            this.EpgStateBackSkinLabel1.AutoEllipsis = true;
            this.EpgStateBackSkinLabel1.BackColor = System.Drawing.Color.Gray;
            resources.ApplyResources(this.EpgStateBackSkinLabel1, "EpgStateBackSkinLabel1");
            this.EpgStateBackSkinLabel1.ImageOpacity = 0;
            this.EpgStateBackSkinLabel1.ImageStretch = DaldeRix.Skins.ImageStretchType.Crop;
            this.EpgStateBackSkinLabel1.Name = "EpgStateBackSkinLabel1";
            this.EpgStateBackSkinLabel1.Paint += new System.Windows.Forms.PaintEventHandler(this.EpgStateBackSkinLabel1_Paint);
            // 
            // MosaicChannelPanel
            // 
            this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Controls.Add(this.EpgStateBackSkinLabel1);
            this.Controls.Add(this.ImageLabel);
            this.Controls.Add(this.EpgLineskinLabel1);
            this.Controls.Add(this.MainCaption);
            this.Name = "MosaicChannelPanel";
            resources.ApplyResources(this, "$this");
            this.DoubleClick += new System.EventHandler(this.MosaicChannelPanel_DoubleClick);
            this.Click += new System.EventHandler(this.ImageLabel_Click);
            this.ResumeLayout(false);

        }

        #endregion Component Designer generated code

    }

}
