/*
 * Shows teletext for the current channel in an OSD window. On Load the renderer is sized to the
 * client area and a bitmap of the renderer's size becomes the picture label's image. The channel's
 * code page is applied, the teletext event is subscribed, teletext is started and page 100/0 is
 * drawn. FormClosed removes the subscription and stops teletext. Load and every key action go
 * through NextPage, which asks the renderer for a page, renders into the bitmap and updates the
 * page label.
 */
using System;



using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace ElmeVex
{
    public partial class OSDTeletextForm : DVBSetup.OSDBaseForm
    {
        #region WindowMethods

        public override bool IsDialogWnd()
        {
            return true;
        }

        public override bool IsAutoHideMode()
        {
            return false;
        }

        public OSDTeletextForm()
        {
            m_TeletextRender = new TeletextRenderClass();

            InitializeComponent();

            // Read after InitializeComponent so it holds the text applied from resources.
            m_OldPageLabel = PageLabel1.Text;
        }

        #endregion

        #region WindowMessages

        private void OSDTeletextForm_Load(object sender, EventArgs e)
        {
            // The picture's left offset is used as padding on both sides and at the bottom; with,
            // say, a 500×400 client, Left 6, Top 30 and a 24-pixel skinLabel1, the render area is
            // 488×340.
            int Pading = TeletextPictureBox.Left;

            m_TeletextRender.Init(this.ClientSize.Width- Pading * 2, this.ClientSize.Height - TeletextPictureBox.Top - skinLabel1.Height - Pading);
            // Init must run first, since the bitmap takes its size from the renderer's m_Width and
            // m_Height.
            TeletextPictureBox.Image = new Bitmap(m_TeletextRender.m_Width, m_TeletextRender.m_Height);

            // The value SetCodePage returns, not the channel's raw setting, is what gets started
            // and shown.
            m_CurrentCodePage = m_TeletextRender.SetCodePage(EngineApiWrapper.ChannelsNet.m_CurrentChannel.m_TeletextCodepage);

            EngineApiWrapper.TeletextNet.ChannelTeletextsServices +=
                new EngineApiWrapper.TeletextNet.ChannelTeletextHandler(TeletextNet_TestChannelTeletextsServices);

            EngineApiWrapper.TeletextNet.TeletextStarted(true, m_CurrentCodePage);

            CodePageLabel1.Text = m_CurrentCodePage.ToString();

            NextPage(100, 0);

        }

        void OSDTeletextForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // A new delegate instance still removes the handler because delegate removal matches
            // on target and method.
            EngineApiWrapper.TeletextNet.ChannelTeletextsServices -=
                new EngineApiWrapper.TeletextNet.ChannelTeletextHandler(TeletextNet_TestChannelTeletextsServices);

            EngineApiWrapper.TeletextNet.TeletextStarted(false, EngineApiWrapper.TeletextNet.TeletextCodePage.IgnoreParity);
        }
        #endregion

        private void NextPage(int page, int subpage)
        {
            m_TeletextRender.NextPage(page, subpage);
            m_TeletextRender.Render(Graphics.FromImage(TeletextPictureBox.Image), 5);

            // The label shows the renderer's m_Page and m_Subpage after the request, not the
            // arguments passed in.
            PageLabel1.Text = m_TeletextRender.m_Page.ToString() + "/" + m_TeletextRender.m_Subpage.ToString();

            TeletextPictureBox.Invalidate();

            RaiseDrawOSD();
        }

        #region TeletextEvents


        void TeletextNet_TestChannelTeletextsServices(int page, int subpage, int Pid)
        {
            // Updates for any other page or subpage are ignored; a matching one is redrawn only
            // when m_bIsTeletextPacked is set.
            if (m_TeletextRender.m_Page == page && m_TeletextRender.m_Subpage == subpage)
            {
                if (m_TeletextRender.m_bIsTeletextPacked)
                {
                    m_TeletextRender.Render(Graphics.FromImage(TeletextPictureBox.Image), 0);
                    TeletextPictureBox.Invalidate();
                }
            }
        }
        #endregion

        /// <summary>
        /// Always returns false. Up and Down keep the current subpage, and the guards keep arrow
        /// navigation within pages 100 to 999 and subpages 0 to 70.
        /// </summary>
        public override bool SendRcKey(DVBSetup.OSDManager.EKeys key)
        {
            switch (key)
            {
                case DVBSetup.OSDManager.EKeys.eKeyBack:
                    NextPage(100, 0);
                    break;

                case DVBSetup.OSDManager.EKeys.eKeyUp:
                    if (m_TeletextRender.m_Page < 999)
                        NextPage(m_TeletextRender.m_Page + 1, m_TeletextRender.m_Subpage);
                    break;

                case DVBSetup.OSDManager.EKeys.eKeyDown:
                    if (m_TeletextRender.m_Page > 100)
                        NextPage(m_TeletextRender.m_Page - 1, m_TeletextRender.m_Subpage);
                    break;

                case DVBSetup.OSDManager.EKeys.eKeyLeft:
                    if (m_TeletextRender.m_Subpage > 0)
                        NextPage(m_TeletextRender.m_Page, m_TeletextRender.m_Subpage - 1);
                    break;

                case DVBSetup.OSDManager.EKeys.eKeyRight:
                    if (m_TeletextRender.m_Subpage < 70)
                        NextPage(m_TeletextRender.m_Page, m_TeletextRender.m_Subpage + 1);
                    break;

                case DVBSetup.OSDManager.EKeys.eKey0:
                case DVBSetup.OSDManager.EKeys.eKey1:
                case DVBSetup.OSDManager.EKeys.eKey2:
                case DVBSetup.OSDManager.EKeys.eKey3:
                case DVBSetup.OSDManager.EKeys.eKey4:
                case DVBSetup.OSDManager.EKeys.eKey5:
                case DVBSetup.OSDManager.EKeys.eKey6:
                case DVBSetup.OSDManager.EKeys.eKey7:
                case DVBSetup.OSDManager.EKeys.eKey8:
                case DVBSetup.OSDManager.EKeys.eKey9:
                    // Relies on eKey0 to eKey9 being consecutive, so eKey7 minus eKey0 plus '0'
                    // gives '7'.
                    NumberLabel1.Text += (char)(key - DVBSetup.OSDManager.EKeys.eKey0 + '0');

                    // After three digits, e.g. 1, 2, 3, the text "123" is converted with StrToInt,
                    // page 123 subpage 0 is shown and the entry is cleared.
                    if (NumberLabel1.Text.Length >= 3)
                    {
                        int page = DVBSetup.DialogsInterface2.StrToInt(NumberLabel1.Text);

                        NextPage(page, 0);

                        NumberLabel1.Text = "";
                    }
                    break;

            }
            return false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OSDTeletextForm));
            DaldeRix.Skins.SkinRegionCollection skinRegionCollection1 = new DaldeRix.Skins.SkinRegionCollection(486, 24);
            this.TeletextPictureBox = new DaldeRix.Skins.SkinLabel();
            this.skinLabel1 = new DaldeRix.Skins.SkinLabel();
            this.skinPanel1 = new DaldeRix.Skins.SkinPanel();
            this.CodePageLabel1 = new DaldeRix.Skins.SkinLabel();
            this.PageLabel1 = new DaldeRix.Skins.SkinLabel();
            this.NumberLabel1 = new DaldeRix.Skins.SkinLabel();
            this.skinPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // TeletextPictureBox
            // 
            this.TeletextPictureBox.BackColor = System.Drawing.Color.Black;
            this.TeletextPictureBox.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.TeletextPictureBox, "TeletextPictureBox");
            this.TeletextPictureBox.Name = "TeletextPictureBox";
            // 
            // skinLabel1
            // 
            this.skinLabel1.BackColor = System.Drawing.Color.DeepSkyBlue;
            resources.ApplyResources(this.skinLabel1, "skinLabel1");
            this.skinLabel1.Name = "skinLabel1";
            // 
            // skinPanel1
            // 
            resources.ApplyResources(this.skinPanel1, "skinPanel1");
            this.skinPanel1.Controls.Add(this.CodePageLabel1);
            this.skinPanel1.Controls.Add(this.PageLabel1);
            this.skinPanel1.Controls.Add(this.NumberLabel1);
            this.skinPanel1.Name = "skinPanel1";
            this.skinPanel1.SkinRegions = skinRegionCollection1;
            // 
            // CodePageLabel1
            // 
            this.CodePageLabel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.CodePageLabel1, "CodePageLabel1");
            this.CodePageLabel1.Name = "CodePageLabel1";
            // 
            // PageLabel1
            // 
            this.PageLabel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.PageLabel1.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.PageLabel1, "PageLabel1");
            this.PageLabel1.Name = "PageLabel1";
            // 
            // NumberLabel1
            // 
            this.NumberLabel1.BackColor = System.Drawing.Color.White;
            this.NumberLabel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.NumberLabel1, "NumberLabel1");
            this.NumberLabel1.Name = "NumberLabel1";
            // 
            // OSDTeletextForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.skinPanel1);
            this.Controls.Add(this.skinLabel1);
            this.Controls.Add(this.TeletextPictureBox);
            this.Left = 60;
            this.Name = "OSDTeletextForm";
            this.Top = 40;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OSDTeletextForm_FormClosed);
            this.Load += new System.EventHandler(this.OSDTeletextForm_Load);
            this.skinPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }

    class OSDWindowHelper_OSDTeletextForm : DVBSetup.OSDWindowHelper
    {
        public override string GetName()
        {
            return "TeletextForm";
        }
        public override bool CreateForm()
        {
            m_Form = new ElmeVex.OSDTeletextForm();

            return true;
        }
    }
}
