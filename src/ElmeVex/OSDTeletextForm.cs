/*
 * Shows teletext pages from the current engine's teletext API in an OSD dialog and lets the remote
 * step through them. The constructor fetches the API and wraps it in a TeletextRender. Load sizes
 * the render, creates the bitmap it draws into, enables the parser with the current channel's code
 * page and opens page 100/0. Key presses go through SendRcKey to SetPage, which renders into that
 * bitmap, updates the page label and asks the overlay to redraw. A one-second timer polls the API
 * for updated pages and redraws only when the page on screen changed. The helper class at the end
 * creates the form and lists the keys it wants.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using PritaRio;
using CPC.Actions;

namespace ElmeVex
{
	/// <summary>
	/// Teletext overlay opened as a dialog window, with auto-hide turned off.
	/// </summary>
	public class OSDTeletextForm : ElmeVex.BaseOsdForm
	{
        public override bool IsDialogWnd()
        {
           return true;;
        }
        public override bool IsAutoHideMode()
        {
            return false;
        }

		private IContainer components = null;
        private TeletextRender m_TeletextRender;
        private DaldeRix.Skins.SkinLabel TeletextPictureBox;
        private DaldeRix.Skins.SkinLabel skinLabel1;
        private DaldeRix.Skins.SkinPanel skinPanel1;
        private DaldeRix.Skins.SkinLabel CodePageLabel1;
        private DaldeRix.Skins.SkinLabel PageLabel1;
        private DaldeRix.Skins.SkinLabel NumberLabel1;
        /// <summary>
        /// Designer text of PageLabel1, captured in the constructor before any page number is
        /// written into the label.
        /// </summary>
        private string m_OldPageLabel;
		/// <summary>
		/// Stays Unknow until Load reads the code page of the current channel.
		/// </summary>
		private BaseEngine.TeletextApi.ECodePage m_CurrentCodePage = BaseEngine.TeletextApi.ECodePage.Unknow;
        /// <summary>
        /// A Windows Forms timer, so Tick runs on the UI thread and can draw into the picture box
        /// and invalidate it directly.
        /// </summary>
        private Timer _Timer = new Timer();
        /// <summary>
        /// Sent to GetTeletextState on each tick as the previous update counter; it starts at 0.
        /// </summary>
        private UInt32 _LastNumberUfUpdate = 0;
        /// <summary>
        /// Null when no engine is current at construction time.
        /// </summary>
        private BaseEngine.TeletextApi _API;

		public OSDTeletextForm()
		{
			InitializeComponent();

            m_OldPageLabel = PageLabel1.Text;

            // Replaces the designer title " Teletext" with the localized string.
            skinLabel1.Text = CPC.Loc.g.GetString("Teletext");

            // With no current engine, both _API and the render's API are null.
            _API = CPC.Engines.Main.Engines.Current == null ? null : CPC.Engines.Main.Engines.Current.Engine_GetTeletextAPI();

            m_TeletextRender = new TeletextRender(_API);

            // The timer runs only when an engine supplied a teletext API.
            if (_API != null)
            {
                _Timer.Tick += new EventHandler(_Timer_Tick);
                _Timer.Interval = 1000;
                _Timer.Start();
            }
		}

        /// <summary>
        /// Moves the render to the page, draws it into the bitmap made in Load, and refreshes the
        /// label and the overlay; it must therefore not run before Load.
        /// </summary>
        private void SetPage(int page, int subpage)
        {
            m_TeletextRender.SetPageNumber(page, subpage);
            m_TeletextRender.UpdateLastPage(5);
            m_TeletextRender.Render(System.Drawing.Graphics.FromImage(TeletextPictureBox.Image));

            // The label reads the numbers back from the render rather than from the arguments;
            // page 101, subpage 2 shows as "101/2".
            PageLabel1.Text = m_TeletextRender.GetCurrentPageNumber().ToString() + "/" + m_TeletextRender.GetCurrentSubPageNumber().ToString();
            // The bitmap changed in place, so the control must be invalidated to repaint it.
            TeletextPictureBox.Invalidate();

            RaiseDrawOSD("SetPage");
        }

        private void OSDTeletextForm_Load(object sender, EventArgs e)
        {
            int d = TeletextPictureBox.Left;

            // The picture box's left offset serves as the margin on each side and at the bottom.
            // With the designer values (Left 4, Top 31, title 23, client 495x445) the render area
            // is 487 x 387.
            m_TeletextRender.SetSize(ClientSize.Width - (d * 2), ClientSize.Height - TeletextPictureBox.Top - skinLabel1.Height - d, this);
            // The bitmap must exist before SetPage below, because every render draws into
            // TeletextPictureBox.Image.
            TeletextPictureBox.Image = new Bitmap(m_TeletextRender.GetTeletextImageWidth(), m_TeletextRender.GetTeletextImageHeight());

            // The code page is chosen per channel, from the graph's current channel.
            m_CurrentCodePage = UIC.Teletext.TeletextFunctions.GetCodePageByChannel(BaseEngine.CurrentGraph.GetCurrentChannel());
            // The parser gets the current channel's code page before the first page is requested.
            _API.EnableParser(true, m_CurrentCodePage);
            // Shows the enum member's name.
            CodePageLabel1.Text = m_CurrentCodePage.ToString();

            // Each opening starts at page 100, subpage 0.
            SetPage(100, 0);
        }

        private void OSDTeletextForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Polling stops before the parser is turned off.
            _Timer.Stop();
            _API.EnableParser(false, BaseEngine.TeletextApi.ECodePage.Unknow);
        }

        void _Timer_Tick(object sender, EventArgs e)
        {
            // These four are filled by GetTeletextState: the new update counter, the updated page
            // and subpage numbers, and a count.
            UInt32 lastNumberOfUpdate = 0;
            int count = 0;
            List<int> pageList = new List<int>();
            List<int> subpageList = new List<int>();

            // Polled once a second. A false result means there is nothing to redraw on this tick.
            if (!_API.GetTeletextState(_LastNumberUfUpdate, ref lastNumberOfUpdate, pageList, subpageList, ref count))
                return;

            // pageList and subpageList are read as parallel lists, so entry i of each names one
            // updated page.
            for (int i = 0; i < pageList.Count; i++ )
            {
                // Redraws only when the page on screen is among the updates and UpdatePage reports
                // new content.
                if (m_TeletextRender.GetCurrentPageNumber() == pageList[i] && m_TeletextRender.GetCurrentSubPageNumber() == subpageList[i])
                {
                    if (m_TeletextRender.UpdatePage())
                    {
                        m_TeletextRender.UpdateLastPage(0);
                        // The using block disposes the Graphics after each redraw.
                        using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(TeletextPictureBox.Image))
                            m_TeletextRender.Render(g);
                        TeletextPictureBox.Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// Does for one page/subpage pair the same check and redraw as one pass of the _Timer_Tick
        /// loop; count is not read.
        /// </summary>
        void OnTeletextUpdatePageProc(int page, int subpage, int count)
        {
            if (m_TeletextRender.GetCurrentPageNumber() == page && m_TeletextRender.GetCurrentSubPageNumber() == subpage)
            {
                if (m_TeletextRender.UpdatePage())
                {
                    m_TeletextRender.UpdateLastPage(0);
                    using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(TeletextPictureBox.Image))
                        m_TeletextRender.Render(g);
                    TeletextPictureBox.Invalidate();
                }
            }
        }

        /// <summary>
        /// Maps remote keys to page moves; every move goes through SetPage, so each one redraws at
        /// once.
        /// </summary>
        public override bool SendRcKey(BaseAction.EOsdKeys key)
        {
            switch (key)
            {
                // OK returns to page 100, subpage 0.
                case BaseAction.EOsdKeys.OK:
                    SetPage(100, 0);
                    break;
                case BaseAction.EOsdKeys.Up:
                    // Next and Previous keep the page within 100 to 999 and carry the current
                    // subpage along.
                    if (m_TeletextRender.GetCurrentPageNumber() < 999)
                    {
                        // From 150/2, Up opens 151/2; at 999 the key does nothing.
                        SetPage(m_TeletextRender.GetCurrentPageNumber() + 1, m_TeletextRender.GetCurrentSubPageNumber());
                    }
                    break;
                case BaseAction.EOsdKeys.Down:
                    if (m_TeletextRender.GetCurrentPageNumber() > 100)
                    {
                        // From 150/2, Down opens 149/2; at 100 the key does nothing.
                        SetPage(m_TeletextRender.GetCurrentPageNumber() - 1, m_TeletextRender.GetCurrentSubPageNumber());
                    }
                    break;
                case BaseAction.EOsdKeys.Left:
                    // Left and Right keep the subpage within 0 to 70.
                    if (m_TeletextRender.GetCurrentSubPageNumber() > 0)
                    {
                        // From 150/2, Left opens 150/1; at subpage 0 the key does nothing.
                        SetPage(m_TeletextRender.GetCurrentPageNumber(), m_TeletextRender.GetCurrentSubPageNumber() - 1);
                    }
                    break;
                case BaseAction.EOsdKeys.Right:
                    if (m_TeletextRender.GetCurrentSubPageNumber() < 70)
                    {
                        // From 150/2, Right opens 150/3; at subpage 70 the key does nothing.
                        SetPage(m_TeletextRender.GetCurrentPageNumber(), m_TeletextRender.GetCurrentSubPageNumber() + 1);
                    }
                    break;
                default:
                    if (BaseAction.EOsdKeys.Num0 <= key && key <= BaseAction.EOsdKeys.Num9)
                    {
                        // Adding 48, the code of '0', turns the key into its digit character. This
                        // relies on evDigital0 to evDigital9 having the values 0 to 9.
                        NumberLabel1.Text = NumberLabel1.Text + ((char)((int)key + 48)).ToString();
                        // Three digits make a page number. That page is requested at subpage 0 and
                        // the entry is cleared.
                        if (NumberLabel1.Text.Length >= 3)
                        {
                            // Keys 1, 2, 3 build "123", which becomes page 123 at subpage 0, after
                            // which the entry starts over.
                            int iNumber = Tools.MyStrings.SafeToInt(NumberLabel1.Text);

                            SetPage(iNumber, 0);
                            NumberLabel1.Text = "";
                        }
                    }

                    break;					
            }
            GC.Collect();

            // Returns false for every key.
            return false;
        }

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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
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
            this.TeletextPictureBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.TeletextPictureBox.ImageOpacity = 0;
            this.TeletextPictureBox.ImageStretch = DaldeRix.Skins.ImageStretchType.Stretched;
            this.TeletextPictureBox.Location = new System.Drawing.Point(4, 31);
            this.TeletextPictureBox.Name = "TeletextPictureBox";
            this.TeletextPictureBox.Size = new System.Drawing.Size(486, 381);
            this.TeletextPictureBox.TabIndex = 0;
            // 
            // skinLabel1
            // 
            this.skinLabel1.BackColor = System.Drawing.Color.DeepSkyBlue;
            this.skinLabel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.skinLabel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.25F, System.Drawing.FontStyle.Bold);
            this.skinLabel1.ImageOpacity = 0;
            this.skinLabel1.ImageStretch = DaldeRix.Skins.ImageStretchType.Stretched;
            this.skinLabel1.Location = new System.Drawing.Point(0, 0);
            this.skinLabel1.Name = "skinLabel1";
            this.skinLabel1.Size = new System.Drawing.Size(495, 23);
            this.skinLabel1.TabIndex = 4;
            this.skinLabel1.Text = " Teletext";
            this.skinLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // skinPanel1
            // 
            this.skinPanel1.AutoScrollMargin = new System.Drawing.Size(0, 0);
            this.skinPanel1.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.skinPanel1.Controls.Add(this.CodePageLabel1);
            this.skinPanel1.Controls.Add(this.PageLabel1);
            this.skinPanel1.Controls.Add(this.NumberLabel1);
            this.skinPanel1.Location = new System.Drawing.Point(4, 415);
            this.skinPanel1.Name = "skinPanel1";
            this.skinPanel1.Size = new System.Drawing.Size(486, 24);
            this.skinPanel1.SkinRegions = skinRegionCollection1;
            this.skinPanel1.TabIndex = 5;
            // 
            // CodePageLabel1
            // 
            this.CodePageLabel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.CodePageLabel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.CodePageLabel1.ImageOpacity = 0;
            this.CodePageLabel1.ImageStretch = DaldeRix.Skins.ImageStretchType.Stretched;
            this.CodePageLabel1.Location = new System.Drawing.Point(141, 0);
            this.CodePageLabel1.Name = "CodePageLabel1";
            this.CodePageLabel1.Size = new System.Drawing.Size(139, 24);
            this.CodePageLabel1.TabIndex = 6;
            this.CodePageLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // PageLabel1
            // 
            this.PageLabel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.PageLabel1.Cursor = System.Windows.Forms.Cursors.Default;
            this.PageLabel1.Dock = System.Windows.Forms.DockStyle.Left;
            this.PageLabel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.PageLabel1.ImageOpacity = 0;
            this.PageLabel1.ImageStretch = DaldeRix.Skins.ImageStretchType.Stretched;
            this.PageLabel1.Location = new System.Drawing.Point(0, 0);
            this.PageLabel1.Name = "PageLabel1";
            this.PageLabel1.Size = new System.Drawing.Size(139, 24);
            this.PageLabel1.TabIndex = 5;
            this.PageLabel1.Text = "Current page : ";
            this.PageLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // NumberLabel1
            // 
            this.NumberLabel1.BackColor = System.Drawing.Color.White;
            this.NumberLabel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.NumberLabel1.Dock = System.Windows.Forms.DockStyle.Right;
            this.NumberLabel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.NumberLabel1.ImageOpacity = 0;
            this.NumberLabel1.ImageStretch = DaldeRix.Skins.ImageStretchType.Stretched;
            this.NumberLabel1.Location = new System.Drawing.Point(429, 0);
            this.NumberLabel1.Name = "NumberLabel1";
            this.NumberLabel1.Size = new System.Drawing.Size(57, 24);
            this.NumberLabel1.TabIndex = 4;
            this.NumberLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // OSDTeletextForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(495, 445);
            this.Controls.Add(this.skinPanel1);
            this.Controls.Add(this.skinLabel1);
            this.Controls.Add(this.TeletextPictureBox);
            this.Left = 60;
            this.Name = "OSDTeletextForm";
            this.Text = "OSDTeletextForm";
            this.Top = 40;
            this.FormClosed += new FormClosedEventHandler(OSDTeletextForm_FormClosed);
            this.Load += new EventHandler(OSDTeletextForm_Load);
            this.skinPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion
	}

    /// <summary>
    /// Registers the teletext form with the OSD window machinery under the name "OSDTeletext".
    /// </summary>
    class OSDWindowHelper_OSDTeletextForm : OSDWindowHelper
    {
        public override bool CreateForm()
        {
            // Each call builds a new form, which loads page 100/0 again when shown.
            m_Form = new OSDTeletextForm();
            return true;
        }
        public override string GetName()
        {
            return "OSDTeletext";
        }
        public override bool IsNeedThisKey(BaseAction.EOsdKeys key)
        {
            // Must stay in step with the keys SendRcKey handles.
            return (key >= BaseAction.EOsdKeys.Num0 && key <= BaseAction.EOsdKeys.Num9) ||
                   key == BaseAction.EOsdKeys.OK || key == BaseAction.EOsdKeys.Up ||
                   key == BaseAction.EOsdKeys.Down || key == BaseAction.EOsdKeys.Left || key == BaseAction.EOsdKeys.Right;
        }
    }

}
