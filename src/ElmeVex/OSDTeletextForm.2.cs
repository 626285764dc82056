/*
 * Shows teletext pages in an on-screen window that is driven by remote-control keys. On load the
 * form sizes a shared renderer to its client area and creates a bitmap of the renderer's size. It
 * then subscribes DrawTeletext to the renderer's static update event, invokes that event with true
 * and the configured code page, and draws page 100/0. Keys change the page or subpage, or type a
 * three-digit page number, and each change repaints through DrawTeletext. On close the handler is
 * removed and the event is invoked with false and CP_UNDEF.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using DaldeRix.Skins;

namespace ElmeVex
{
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
        public OSDTeletextForm()
        {
            m_TeletextRender = new TeletextRender();
            InitializeComponent();
            // Saves the designer text of PageLabel1 before DrawTeletext overwrites it with page
            // numbers.
            m_OldPageLabel = PageLabel1.Text;
        }
        private void DrawTeletext(int iPageNumber, int iSubPageNumber)
        {
            // Requests the page first, so the label below shows the renderer's page and subpage,
            // such as "100/0", rather than the requested values.
            m_TeletextRender.SetTeletextNumber(iPageNumber, iSubPageNumber);
            m_TeletextRender.DrawTeletext(Graphics.FromImage(TeletextPictureBox.Image), 5);
            PageLabel1.Text = m_TeletextRender.GetPageNum().ToString() + "/" + m_TeletextRender.GetSubPageNum().ToString();
            TeletextPictureBox.Invalidate();
            RaiseDrawOSD();
        }

        private void OSDTeletextForm_Load(object sender, EventArgs e)
        {
            int offs = TeletextPictureBox.Left;
            // Example: client 500x400, picture box at left 10 and top 30, skinLabel1 24 high gives
            // a render area of 480 by 400-30-24-10=336.
            m_TeletextRender.SetScreenRect(ClientSize.Width - offs * 2, ClientSize.Height - TeletextPictureBox.Top - skinLabel1.Height - offs, this);
            // Must exist before DrawTeletext runs, because Graphics.FromImage draws into this
            // bitmap.
            TeletextPictureBox.Image = new Bitmap(m_TeletextRender.GetTeletextWidth(), m_TeletextRender.GetTeletextHeight());
            // The configured value is converted to an int and then cast to the CodePage enum.
            m_CurrentCodePage = (OSDTeletextForm.TeletextRender.CodePage)System.Convert.ToInt32(m_ProgConfig.TTXCodePage);
            OSDTeletextForm.TeletextRender.OnTelexUpdateEvent += new OSDTeletextForm.TeletextRender.TelexUpdateHandler(this.DrawTeletext);
            OSDTeletextForm.TeletextRender.OnTelexUpdateEvent(true, m_CurrentCodePage);
            CodePageLabel1.Text = m_CurrentCodePage.ToString();
            DrawTeletext(100, 0);
        }
        private void OSDTeletextForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Removal works with a new delegate instance because delegates compare equal by target
            // and method.
            OSDTeletextForm.TeletextRender.OnTelexUpdateEvent -= new OSDTeletextForm.TeletextRender.TelexUpdateHandler(this.DrawTeletext);
            OSDTeletextForm.TeletextRender.OnTelexUpdateEvent(false, OSDTeletextForm.TeletextRender.CodePage.CP_UNDEF);
        }
    
        private void DrawTeletext(int iPageNumber, int iSubPageNumber, int iNbPages)
        {
            // Repaints only when the update matches the displayed page and subpage and the
            // renderer allows page-count updates.
            if ((m_TeletextRender.GetPageNum() == iPageNumber) && (m_TeletextRender.GetSubPageNum() == iSubPageNumber) && m_TeletextRender.NbPagesUpdateEnabled())
            {
                m_TeletextRender.DrawTeletext(Graphics.FromImage(TeletextPictureBox.Image), 0);
                TeletextPictureBox.Invalidate();
            }
        }

        /// <summary>
        /// Always returns false, whichever key arrives.
        /// </summary>
        public override bool SendRcKey(IPTVTypes.EKeys key)
        {
            IPTVTypes.EKeys eKey = key;
            switch (eKey)
            {
                case IPTVTypes.EKeys.OSDCtrl_Menu:
                    {
                        DrawTeletext(100, 0);
                        break;
                    }
                case IPTVTypes.EKeys.OSDCtrl_Right:
                    {
                        // Page stepping stays within 100 to 999; the subpage is kept.
                        if (m_TeletextRender.GetPageNum() < 999)
                            DrawTeletext(m_TeletextRender.GetPageNum() + 1, m_TeletextRender.GetSubPageNum());
                        break;
                    }
                case IPTVTypes.EKeys.OSDCtrl_Left:
                    {
                        if (m_TeletextRender.GetPageNum() > 100)
                            DrawTeletext(m_TeletextRender.GetPageNum() - 1, m_TeletextRender.GetSubPageNum());
                        break;
                    }
                case IPTVTypes.EKeys.OSDCtrl_Down:
                    {
                        // Subpages step within 0 to 70; the page is kept.
                        if (m_TeletextRender.GetSubPageNum() > 0)
                            DrawTeletext(m_TeletextRender.GetPageNum(), m_TeletextRender.GetSubPageNum() - 1);
                        break;
                    }
                case IPTVTypes.EKeys.OSDCtrl_Up:
                    {
                        if (m_TeletextRender.GetSubPageNum() < 70)
                            DrawTeletext(m_TeletextRender.GetPageNum(), m_TeletextRender.GetSubPageNum() + 1);
                        break;
                    }
                case IPTVTypes.EKeys.OSDCtrl_Num0:
                case IPTVTypes.EKeys.OSDCtrl_Num1:
                case IPTVTypes.EKeys.OSDCtrl_Num2:
                case IPTVTypes.EKeys.OSDCtrl_Num3:
                case IPTVTypes.EKeys.OSDCtrl_Num4:
                case IPTVTypes.EKeys.OSDCtrl_Num5:
                case IPTVTypes.EKeys.OSDCtrl_Num6:
                case IPTVTypes.EKeys.OSDCtrl_Num7:
                case IPTVTypes.EKeys.OSDCtrl_Num8:
                case IPTVTypes.EKeys.OSDCtrl_Num9:
                    {
                        // Turns the key into its digit by its offset from Num0, so Num7 appends
                        // '7'; this needs Num0 to Num9 to be consecutive enum values.
                        NumberLabel1.Text += (char)(key - IPTVTypes.EKeys.OSDCtrl_Num0 + '0');
                        // After three digits, such as 1, 2, 5, the form shows page 125 subpage 0
                        // and clears the entry.
                        if (NumberLabel1.Text.Length >= 3)
                        {
                            int number = Convert.ToInt32(NumberLabel1.Text);
                            DrawTeletext(number, 0);
                            NumberLabel1.Text = "";
                        }
                        break;
                    }
            }
			return false;
        }

        /// <summary>
        /// Disposes the designer's components before the base form.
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
        /// Builds the skinned controls, places the form at 60,40 and wires the Load and FormClosed
        /// handlers.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OSDTeletextForm));
            DaldeRix.Skins.SkinRegionCollection skinRegions1 = new DaldeRix.Skins.SkinRegionCollection(486, 24);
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
            this.skinPanel1.SkinRegions = skinRegions1;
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

    /// <summary>
    /// Gives the OSD framework the form's name, creates the form and declares which remote keys it
    /// consumes.
    /// </summary>
    class OSDWindowHelper_OSDTeletextForm : OSDWindowHelper
    {
        override public string GetName()
        {
            return "OSDTeletextForm";
        }
        public override bool CreateForm()
        {
            m_Form = new OSDTeletextForm();
            return true;
        }
        public override bool IsNeedThisKey(IPTVTypes.EKeys key)
        {
            // Accepts exactly the keys that SendRcKey handles; the digit range relies on the same
            // consecutive enum order.
            return (key == IPTVTypes.EKeys.OSDCtrl_Menu || key == IPTVTypes.EKeys.OSDCtrl_Down || key == IPTVTypes.EKeys.OSDCtrl_Up || key == IPTVTypes.EKeys.OSDCtrl_Right || key == IPTVTypes.EKeys.OSDCtrl_Left || (key >= IPTVTypes.EKeys.OSDCtrl_Num0 && key <= IPTVTypes.EKeys.OSDCtrl_Num9));
        }
    }
}
