/*
 * Shows a teletext page as a dialog overlay and lets the remote control change it. The constructor
 * creates the renderer, the drawing font and a Latin default code page. Load then builds a bitmap
 * sized by the renderer, stores the code page it gets back from the renderer, subscribes to the
 * renderer's static draw notification and opens page 100. Key presses and the first page go
 * through ChangeTeletextPage, which sets the page, draws into the bitmap, updates the label and
 * repaints. Draw notifications redraw only the page on screen, and FormClosed undoes the
 * subscription and notification from Load.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

using BDADotNet;
using DirectShow;
using DaldeRix.Skins;

namespace ElmeVex
{
    public partial class OSDTeletextForm : OSDFormBase
    {
        public override bool IsDialogWnd()
        {
            return true;
        }

        //////////////////////////////////////////////////////////////////////
        public OSDTeletextForm()
        {
            // The renderer and font are created before InitializeComponent so that Load and every
            // later handler can use them.
            m_TeletextRender = new TeletextRenderClass();
            // This bold 12 point font is passed to every DrawTeletextPage call in the form.
            m_TeletextFont = new Font("MS Gothic", 12, FontStyle.Bold);
            // Latin stays the code page only until Load replaces it with the renderer's return
            // value.
            m_CurrentCodePage = ETeletextCodePage.CP_Latin;

            components = null;

            InitializeComponent();

            // The designer text of PageLabel1 is kept as the separator between page and subpage.
            // With text T, page 100 subpage 0 shows "100" + T + "0".
            m_OldPageLabel = PageLabel1.Text;
        }
        //////////////////////////////////////////////////////////////////////
        void ChangeTeletextPage(int page, int subpage)
        {
            // The page is set before drawing, and the label below reads the page and subpage back
            // from the renderer.
            m_TeletextRender.SetPage(page, subpage);
            // Draws into the bitmap that Load creates, so this method must not run before Load.
            m_TeletextRender.DrawTeletextPage(Graphics.FromImage(TeletextPictureBox.Image), m_TeletextFont, 5);

            PageLabel1.Text = m_TeletextRender.Page().ToString() + m_OldPageLabel + m_TeletextRender.Subpage().ToString();
            TeletextPictureBox.Invalidate();

            // RaiseDrawOSD is called after the picture is invalidated so the OSD is repainted with
            // the new page.
            RaiseDrawOSD();
        }
        //////////////////////////////////////////////////////////////////////
        private void OSDTeletext_Load(object sender, EventArgs e)
        {
            // The image must exist before ChangeTeletextPage draws into it. Its size comes from
            // the renderer.
            TeletextPictureBox.Image = new Bitmap(m_TeletextRender.ImageWidth(), m_TeletextRender.ImageHeight());

            // FormatPageNowLocked receives the manager's TeletextViewTTSubtitlePages setting, and
            // its return value replaces the Latin default.
            m_CurrentCodePage = m_TeletextRender.FormatPageNowLocked(CManager.Instance.TeletextViewTTSubtitlePages);

            // This is a static event, so the handler must be removed in FormClosed, or the
            // renderer keeps calling into a closed form.
            TeletextRenderClass.DrawPageNotifyHandler += OnTeletextDrawPage;
            // Passing true with the current code page switches the notification on. FormClosed
            // calls it with false.
            TeletextRenderClass.NotifyFormatPageCodePage(true, m_CurrentCodePage);

            // The chosen code page is announced and shown before the first page is drawn.
            CodePageLabel1.Text = m_CurrentCodePage.ToString();

            // Opening page 100 draws the first image and fills the page label, so the form never
            // shows an empty picture after loading.
            ChangeTeletextPage(100, 0);
        }
        //////////////////////////////////////////////////////////////////////
        private void OSDTeletext_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Removing the same method group on the same instance removes the delegate added in
            // Load, because the two delegates compare equal.
            TeletextRenderClass.DrawPageNotifyHandler -= OnTeletextDrawPage;
            // On close the code page notification is switched off and reset to Latin.
            TeletextRenderClass.NotifyFormatPageCodePage(false, ETeletextCodePage.CP_Latin);
        }
        //////////////////////////////////////////////////////////////////////
        void OnTeletextDrawPage(int page, int subpage, int updateMode)
        {
            // Notifications for any other page or subpage are ignored. The picture is redrawn only
            // when all subpages of the shown page are dirty.
            if (m_TeletextRender.Page() == page && m_TeletextRender.Subpage() == subpage)
            {
                // The notification carries no picture. The renderer draws its own state into the
                // bitmap.
                if (m_TeletextRender.AllSubpagesInPageAreDirty())
                {
                    // The using block disposes the Graphics as soon as the redraw ends.
                    using (Graphics g = Graphics.FromImage(TeletextPictureBox.Image))
                    {
                        m_TeletextRender.DrawTeletextPage(g, m_TeletextFont, 0);
                    }
                    // Only the picture box is invalidated here. Unlike ChangeTeletextPage, this
                    // path does not call RaiseDrawOSD.
                    TeletextPictureBox.Invalidate();
                }
            }
        }
        //////////////////////////////////////////////////////////////////////
        public override bool SendRcKey(RemoteControlKeys.EKeys key)
        {
            // Keys with no case leave the page and the digit entry unchanged.
            switch (key)
            {
                case RemoteControlKeys.EKeys.Ok: //Enter
                    {
                        // Ok returns to page 100, subpage 0.
                        ChangeTeletextPage(100, 0);
                        break;
                    }
                // Right moves forward one page and keeps the subpage, so page 998 subpage 3
                // becomes 999 subpage 3. At 999 the key does nothing.
                case RemoteControlKeys.EKeys.Right: // RightArrow
                    {
                        // Arrow paging keeps the page within 100..999 and keeps the current
                        // subpage.
                        if (m_TeletextRender.Page() < 999)
                        {
                            ChangeTeletextPage(m_TeletextRender.Page() + 1, m_TeletextRender.Subpage());
                        }
                        break;
                    }
                // Left at page 100 does nothing. Otherwise the page drops by one and the subpage
                // is kept.
                case RemoteControlKeys.EKeys.Left: // LeftArrow
                    {
                        if (m_TeletextRender.Page() > 100)
                        {
                            ChangeTeletextPage(m_TeletextRender.Page() - 1, m_TeletextRender.Subpage());
                        }
                        break;
                    }
                // Up lowers the subpage and Down raises it, so Up at subpage 0 does nothing.
                case RemoteControlKeys.EKeys.Up: // UpArrow
                    {
                        // Arrow stepping keeps the subpage within 0..70.
                        if (m_TeletextRender.Subpage() > 0)
                        {
                            ChangeTeletextPage(m_TeletextRender.Page(), m_TeletextRender.Subpage() - 1);
                        }
                        break;
                    }
                // Down at subpage 70 does nothing.
                case RemoteControlKeys.EKeys.Down: // DownArrow
                    {
                        if (m_TeletextRender.Subpage() < 70)
                        {
                            ChangeTeletextPage(m_TeletextRender.Page(), m_TeletextRender.Subpage() + 1);
                        }
                        break;
                    }
                case RemoteControlKeys.EKeys.D0: // 0
                case RemoteControlKeys.EKeys.D1: // 1
                case RemoteControlKeys.EKeys.D2: // 2
                case RemoteControlKeys.EKeys.D3: // 3
                case RemoteControlKeys.EKeys.D4: // 4
                case RemoteControlKeys.EKeys.D5: // 5
                case RemoteControlKeys.EKeys.D6: // 6
                case RemoteControlKeys.EKeys.D7: // 7
                case RemoteControlKeys.EKeys.D8: // 8
                case RemoteControlKeys.EKeys.D9: // 9
                    {
                        // The digit is the enum value plus '0', which gives the right character
                        // only if D0..D9 have the values 0..9.
                        NumberLabel1.Text += (char)((int)key + '0');
                        // After three digits the page is opened at subpage 0 and the entry is
                        // cleared. For example, 1, 2, 3 opens page 123.
                        if (NumberLabel1.Text.Length >= 3)
                        {
                            // Leading zeros are dropped when the text is parsed, so 0, 4, 5 gives
                            // 45.
                            int newpage = Convert.ToInt32(NumberLabel1.Text);
                            ChangeTeletextPage(newpage, 0);
                            // Clearing the entry lets the next three digits form a new page
                            // number.
                            NumberLabel1.Text = "";
                        }
                        break;
                    }
            }

            // Returns false for every key, whether or not a case handled it.
            return false;
        }

        /// <summary>
        /// Designer components are disposed only when disposing is true. The base class then
        /// releases its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Layout and text come from the form's resources through ApplyResources. The last lines
        /// wire up Load and FormClosed, so the subscription, the first draw and the cleanup depend
        /// on them.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OSDTeletextForm));
            SkinRegionCollection skinRegionCollection1 = new SkinRegionCollection(486, 24);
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
            this.TeletextPictureBox.BorderStyle = BorderStyle.Fixed3D;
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
            this.CodePageLabel1.BorderStyle = BorderStyle.Fixed3D;
            resources.ApplyResources(this.CodePageLabel1, "CodePageLabel1");
            this.CodePageLabel1.Name = "CodePageLabel1";
            // 
            // PageLabel1
            // 
            this.PageLabel1.BorderStyle = BorderStyle.Fixed3D;
            this.PageLabel1.Cursor = Cursors.Default;
            resources.ApplyResources(this.PageLabel1, "PageLabel1");
            this.PageLabel1.Name = "PageLabel1";
            // 
            // NumberLabel1
            // 
            this.NumberLabel1.BackColor = System.Drawing.Color.White;
            this.NumberLabel1.BorderStyle = BorderStyle.Fixed3D;
            resources.ApplyResources(this.NumberLabel1, "NumberLabel1");
            this.NumberLabel1.Name = "NumberLabel1";
            // 
            // OSDTeletextForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.skinPanel1);
            this.Controls.Add(this.skinLabel1);
            this.Controls.Add(this.TeletextPictureBox);
            this.Left = 60;
            this.Name = "OSDTeletextForm";
            this.Top = 40;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OSDTeletext_FormClosed);
            this.Load += new System.EventHandler(this.OSDTeletext_Load);
            this.skinPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
    //////////////////////////////////////////////////////////////////////////////////////////////
    //////////////////////////////////////////////////////////////////////////////////////////////
    //////////////////////////////////////////////////////////////////////////////////////////////
    //////////////////////////////////////////////////////////////////////////////////////////////

    //////////////////////////////////////////////////////////////////////////////////////////////
    //////////////////////////////////////////////////////////////////////////////////////////////
    //////////////////////////////////////////////////////////////////////////////////////////////
    //////////////////////////////////////////////////////////////////////////////////////////////

    //////////////////////////////////////////////////////////////////////////////////////////////
    class OSDWindowHelper_OSDTeletextForm : OSDWindowHelper
    {
        //////////////////////////////////////////////////////////////////////////////////////////
        public override string GetName()
        {
            return "OSDTeletextForm";
        }
        //////////////////////////////////////////////////////////////////////////////////////////
        public override bool CreateForm()
        {
            // Each call builds a new teletext form and replaces whatever m_Form held.
            m_Form = new OSDTeletextForm();
            // Always reports success once the form object is constructed.
            return true;
        }
        //////////////////////////////////////////////////////////////////////////////////////////
    }
}
