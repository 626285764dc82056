/*
 * An on-screen teletext viewer that renders pages into a bitmap through a TeletextRenderClass and
 * steps through them with remote-control keys. On load it sizes the renderer to the free client
 * area and creates the bitmap. It then subscribes to MainForm.OnTeletextPageChanged, turns
 * teletext input mode on and shows page 100. Closing detaches the handler and turns input mode
 * off. Pages stay within 100 to 999 and subpages within 0 to 70, and three typed digits jump
 * straight to a page.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using ProgDvbNet.Win;

using DaldeRix.Skins;
using ElmeVex;

namespace ElmeVex {
public partial class OSDTeletextForm : OSDFormBase {
#region Designer
		private SkinLabel TeletextPictureBox;
		private SkinLabel skinLabel1;
		private SkinPanel skinPanel1;
		private SkinLabel PageLabel1;		
		private SkinLabel CodePageLabel1;
		private SkinLabel NumberLabel1;
#endregion
        /// <summary>
        /// Holds the current page and subpage; the key handlers read these back to compute their
        /// next target.
        /// </summary>
        private TeletextRenderClass m_TeletextRender;
       
        public override bool IsDialogWnd() { return true; }
        public override bool IsAutoHideMode() { return false; }

		public OSDTeletextForm()
		{
            
            m_TeletextRender = new TeletextRenderClass();         
            InitializeComponent();             
            m_OldPageLabel = PageLabel1.Text;
		}
		
		/// <summary>
		/// Draws into TeletextPictureBox.Image, so it must not run before RenderForm_Load has
		/// created the bitmap. The label shows the page as "page/subpage", for example "100/0".
		/// </summary>
		void UpdateTeletextImage(int page, int subpage) {
            m_TeletextRender.SetPage(page, subpage);
            m_TeletextRender.SetCanvas(Graphics.FromImage(TeletextPictureBox.Image), 5);
            PageLabel1.Text = m_TeletextRender.GetPage() + "/" + m_TeletextRender.GetSubPage().ToString();
            
            TeletextPictureBox.Invalidate();
            
            RaiseDrawOSD();
        }
		
		void RenderForm_Load(object sender, EventArgs e)
		{
			int pad = TeletextPictureBox.Left;
            // The renderer gets the client area less the padding and the bottom label. With a
            // 500x400 client, pad 5, top 30 and a label 20 high, that is 490 by 345.
            m_TeletextRender.SetSize(((Form)this).ClientSize.Width - pad * 2, ((Form)this).ClientSize.Height - TeletextPictureBox.Top - skinLabel1.Height - pad);
            TeletextPictureBox.Image = new Bitmap(m_TeletextRender.GetWidth(), m_TeletextRender.GetHeight());
            			
			m_CurrentCodePage = TeletextCodePages.FromEngineCodePage(EngineSettings.GetEngineDefaultTeletextCodePage());
			
            ElmeVex.Win.MainForm.OnTeletextPageChanged += new ElmeVex.Win.MainForm.TeletextPageEventHandler(UpdateTeletextImage);
            ElmeVex.Win.MainForm.SetTeletextInputMode(true, m_CurrentCodePage);
            
            CodePageLabel1.Text = m_CurrentCodePage.ToString();            
            UpdateTeletextImage(100, 0);
		}
		
		void RenderForm_FormClosed(object sender, FormClosedEventArgs e)
		{			
			// Detaching the handler here keeps the static MainForm event from calling into this
			// form after it has closed.
			ElmeVex.Win.MainForm.OnTeletextPageChanged -= UpdateTeletextImage;
            ElmeVex.Win.MainForm.SetTeletextInputMode(false);
		}

        /// <summary>
        /// Called on every page-change notification, but it redraws only when the changed page and
        /// subpage are the ones on screen and the renderer reports it needs a redraw.
        /// </summary>
        private void UpdateTeletextImage(int page, int subpage, int removed) {
            if (m_TeletextRender.GetPage() == page && m_TeletextRender.GetSubPage() == subpage && m_TeletextRender.NeedRedraw()) {
                m_TeletextRender.SetCanvas(Graphics.FromImage(TeletextPictureBox.Image), 0);
                TeletextPictureBox.Invalidate();
            }
        }

		/// <summary>
		/// Always returns false, so no key closes the form from here.
		/// </summary>
		public override bool SendRcKey(EKeys key)
		{
			int page;			
			switch(key) {
				case EKeys.Ok:
					UpdateTeletextImage(100, 0);
					break;
				case EKeys.Up:
                    if (m_TeletextRender.GetPage() < 999) {
                        UpdateTeletextImage(m_TeletextRender.GetPage() + 1, m_TeletextRender.GetSubPage());
                    }
					break;
				case EKeys.Down:
                    if (m_TeletextRender.GetPage() > 100) {
                        UpdateTeletextImage(m_TeletextRender.GetPage() - 1, m_TeletextRender.GetSubPage());                        
                    }
					break;
				case EKeys.Left:
                    if (m_TeletextRender.GetSubPage() > 0) {
                        UpdateTeletextImage(m_TeletextRender.GetPage(), m_TeletextRender.GetSubPage() - 1);                        
                    }
					break;
				case EKeys.Right:
                    if (m_TeletextRender.GetSubPage() < 70) {
                        UpdateTeletextImage(m_TeletextRender.GetPage(), m_TeletextRender.GetSubPage() + 1);
                    }
					break;
				case EKeys.Zero: case EKeys.One: case EKeys.Two:
				case EKeys.Three: case EKeys.Four: case EKeys.Five: 
				case EKeys.Six: case EKeys.Seven: case EKeys.Eight: 
				case EKeys.Nine:
					// A key whose value is 7 appends the character '7'.
					NumberLabel1.Text = NumberLabel1.Text + (char)((int)key + '0');					
					// After the third digit the text becomes a page number, for example
					// "1","2","3" gives 123. That page opens at subpage 0 and the digit entry is
					// cleared.
					if (NumberLabel1.Text.Length >= 3) {
						page = EngineAPIWrappers.Misc.ConvertToInt(NumberLabel1.Text);
						UpdateTeletextImage(page, 0);
						NumberLabel1.Text = "";						
					}
					break;
			}	
			return false;			
		}

		
		#region Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }				
		void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OSDTeletextForm));
			SkinRegionCollection skinRegions1 = new SkinRegionCollection(486, 24);
			this.TeletextPictureBox = new SkinLabel();
			this.skinLabel1 = new SkinLabel();
			this.skinPanel1 = new SkinPanel();
			this.CodePageLabel1 = new SkinLabel();
			this.PageLabel1 = new SkinLabel();
			this.NumberLabel1 = new SkinLabel();
			this.skinPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// TeletextPictureBox
			// 
			this.TeletextPictureBox.BackColor = Color.Black;
			this.TeletextPictureBox.BorderStyle = BorderStyle.Fixed3D;
			resources.ApplyResources(this.TeletextPictureBox, "TeletextPictureBox");
			this.TeletextPictureBox.Name = "TeletextPictureBox";
			// 
			// skinLabel1
			// 
			this.skinLabel1.BackColor = Color.DeepSkyBlue;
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
			this.NumberLabel1.BackColor = Color.White;
			this.NumberLabel1.BorderStyle = BorderStyle.Fixed3D;
			resources.ApplyResources(this.NumberLabel1, "NumberLabel1");
			this.NumberLabel1.Name = "NumberLabel1";
			// 
			// RenderForm
			// 
			resources.ApplyResources(this, "$this");
			((ContainerControl)this).AutoScaleMode = AutoScaleMode.None;
			((Control)this).Controls.Add(this.skinPanel1);
			((Control)this).Controls.Add(this.skinLabel1);
			((Control)this).Controls.Add(this.TeletextPictureBox);
            this.Left = 60;
			((Control)this).Name = "RenderForm";
            this.Top = 40;
			((Form)this).FormClosed += new FormClosedEventHandler(RenderForm_FormClosed);
			((Form)this).Load += new EventHandler(RenderForm_Load);
			this.skinPanel1.ResumeLayout(false);
			((Control)this).ResumeLayout(false);
		}
		#endregion

	}

    /// <summary>
    /// Registers the teletext dialog under the name "TeletextForm" and creates a new instance each
    /// time a form is requested.
    /// </summary>
    class OSDWindowHelper_OSDTeletextForm : OSDWindowHelperBase {
        public override string GetName() { return "TeletextForm"; }
        public override bool CreateForm() {
            m_Form = new OSDTeletextForm();            
            return true;
        }
    }
}
