/*
 * Shows a teletext dialog OSD that renders pages into a bitmap held by a label, with
 * remote-control keys for navigation. On Load the render window is sized from the layout, the
 * channel's teletext data gives the code page, a callback is subscribed for page updates, and page
 * 100 is shown. ChangePage draws the page, updates the page label and raises an OSD redraw.
 * Closing the form unsubscribes the callback and reports code page 0. The form is not auto-hidden.
 */
using System;
using System.Globalization;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DaldeRix.Skins;

//*****************************************************************************

namespace ElmeVex
{
    //-------------------------------------------------------------------------

    public partial class OSDTeletextForm : OSDForm
    {
        public override bool IsDialogWnd()
        {
            return true;
        }
        
        public override bool IsAutoHideMode()
        {
            return false;
        }

        //---------------------------------------------------------------------

        public OSDTeletextForm()
        {
            // The renderer is created before InitializeComponent, so it exists before any handler
            // can reach it.
            m_TeletextRender = new TeletextRenderClass();
            m_CurrentCodePage = 0;

            // This call is required by the Windows Form Designer.
            components = null;
            InitializeComponent();

            // Saves PageLabel1's designer text before ChangePage overwrites it with "page /
            // subpage".
            m_OldPageLabel = PageLabel1.Text;
        }

        /// <summary>
        /// This needs TeletextPictureBox.Image, which is only created in Load, so it must not run
        /// before Load.
        /// </summary>
        private void ChangePage(int page, int subpage)
        {
            m_TeletextRender.ChangePage(page, subpage);
            m_TeletextRender.StartDraw(Graphics.FromImage(TeletextPictureBox.Image), 5);

            PageLabel1.Text = m_TeletextRender.GetPage().ToString(CultureInfo.InvariantCulture) + " / " + m_TeletextRender.GetSubpage().ToString(CultureInfo.InvariantCulture);

            TeletextPictureBox.Invalidate();
                       
            RaiseDrawOSD();
        }

        private void OSDTeletextForm_Load(object sender, EventArgs e)
        {
            // The picture's left offset is used as the margin on both sides and at the bottom. For
            // example, a 500x400 client area with Left 10, Top 40 and a 24-high skinLabel1 gives a
            // 480 by 326 window.
            int shift_width = TeletextPictureBox.Left;

            m_TeletextRender.SetWindow(ClientSize.Width - shift_width * 2, ClientSize.Height - TeletextPictureBox.Top - skinLabel1.Height - shift_width);
            TeletextPictureBox.Image = new Bitmap(m_TeletextRender.GetWindowWidth(), m_TeletextRender.GetWindowHeight());

            // The code page comes from the renderer after it takes the channel data; it is then
            // announced together with the callback subscription.
            m_CurrentCodePage = m_TeletextRender.SetTSData(TSHelperTools.ConvertChannel());

            TSHelperTools.TeletextSubtitlesCallback += new TSHelperTools.TeletextSubtitlesCallbackDelegate(this.TeletextReadyCallback);
            TSHelperTools.FireCodePageCallback(true, m_CurrentCodePage);

            CodePageLabel1.Text = m_CurrentCodePage.ToString();
            
            ChangePage(100, 0);
        }

        private void OSDTeletextForm_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            // Removing a new delegate works because delegates compare equal by target and method.
            TSHelperTools.TeletextSubtitlesCallback -= new TSHelperTools.TeletextSubtitlesCallbackDelegate(this.TeletextReadyCallback);
            TSHelperTools.FireCodePageCallback(false, 0);
        }

        private void TeletextReadyCallback(int page, int subpage, int subtitlespage)
        {
            // Redraws only when the updated page and subpage are the ones on display and the
            // renderer reports transparency; other updates are ignored.
            if (m_TeletextRender.GetPage() == page && m_TeletextRender.GetSubpage() == subpage)
            {
                if (m_TeletextRender.IsTransparent())
                {
                    m_TeletextRender.StartDraw(Graphics.FromImage(TeletextPictureBox.Image), 0);
                    TeletextPictureBox.Invalidate();
                }
            }
        }

        public override bool SendRcKey(LocalVideoWindowItem.EKeys key)
        {
            switch (key)
            {
            case LocalVideoWindowItem.EKeys.RC_0:
            case LocalVideoWindowItem.EKeys.RC_1:
            case LocalVideoWindowItem.EKeys.RC_2:
            case LocalVideoWindowItem.EKeys.RC_3:
            case LocalVideoWindowItem.EKeys.RC_4:
            case LocalVideoWindowItem.EKeys.RC_5:
            case LocalVideoWindowItem.EKeys.RC_6:
            case LocalVideoWindowItem.EKeys.RC_7:
            case LocalVideoWindowItem.EKeys.RC_8:
            case LocalVideoWindowItem.EKeys.RC_9:
                // The typed digit is the key's integer value added to the character code of '0'.
                NumberLabel1.Text += (char)((int)(key) + (int)'0');
                if (NumberLabel1.Text.Length >= 3)
                {
                    // Three digits are read as decimal: typing 1, 2, 3 gives page 123.
                    // Input then restarts.
                    int newpage = Convert.ToInt32(NumberLabel1.Text, 10);
                    ChangePage(newpage, 0);
                    NumberLabel1.Text = "";
                }
                break;

            case LocalVideoWindowItem.EKeys.RC_Ok:
                // OK returns to page 100, subpage 0.
                ChangePage(100, 0);
                break;

            case LocalVideoWindowItem.EKeys.RC_Page_Up:
                // Page navigation stays within 100 to 999 and keeps the current subpage; pressing
                // Page Up on 999 does nothing.
                if (m_TeletextRender.GetPage() < 999)
                {
                    ChangePage(m_TeletextRender.GetPage() + 1, m_TeletextRender.GetSubpage());
                }
                break;

            case LocalVideoWindowItem.EKeys.RC_Page_Down:
                if (m_TeletextRender.GetPage() > 100)
                {
                    ChangePage(m_TeletextRender.GetPage() - 1, m_TeletextRender.GetSubpage());
                }
                break;

            case LocalVideoWindowItem.EKeys.RC_Down:
                // Subpage navigation stays within 0 to 70.
                if (m_TeletextRender.GetSubpage() > 0)
                {
                    ChangePage(m_TeletextRender.GetPage(), m_TeletextRender.GetSubpage() - 1);
                }
                break;

            case LocalVideoWindowItem.EKeys.RC_Up:
                if (m_TeletextRender.GetSubpage() < 70)
                {
                    ChangePage(m_TeletextRender.GetPage(), m_TeletextRender.GetSubpage() + 1);
                }
                break;
            }
            // Returns false for every key, including the keys handled above.
            return false;
        }

        #region Designer generated code

        protected override void Dispose( bool disposing )	
        {
            if( disposing && components != null )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        } 

        //---------------------------------------------------------------------

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OSDTeletextForm));
            this.TeletextPictureBox = new DaldeRix.Skins.SkinLabel();
            this.skinLabel1 = new DaldeRix.Skins.SkinLabel();
            this.skinPanel1 = new DaldeRix.Skins.SkinPanel();
            this.CodePageLabel1 = new DaldeRix.Skins.SkinLabel();
            this.PageLabel1 = new DaldeRix.Skins.SkinLabel();
            this.NumberLabel1 = new DaldeRix.Skins.SkinLabel();
            SkinRegionCollection skinRegionCollection1 = new SkinRegionCollection(486, 24);
            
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

        #endregion
    }

    // -----------------------------------------------------------------------

    class OSDWindowHelper_OSDTeletextForm : OSDWindowHelper
    {
        public override string GetName()
        {
            return "OSDTeletextForm";
        }

        public override bool CreateForm()
        {
            m_Form = new OSDTeletextForm();
            return true;
        }
    }

    //-------------------------------------------------------------------------
}
