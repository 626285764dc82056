/*
 * Three on-screen display forms. The subtitle form keeps its text lines and bitmap regions in
 * static fields shared by every instance. Its static handlers fill those fields for a graph ID,
 * hide that graph's caption and show its subtitle. UpdateImformation then copies the lines into
 * labels, and BeforDrawOSD paints the stored bitmaps onto each frame. The teletext form switches
 * teletext mode on at load and off at close, and sends every magazine or page change through
 * AttachToTeletext. The channel caption form shows signal bars, a clock refreshed by a one-second
 * timer, and now/next EPG lines that other code supplies.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using DaldeRix.Skins;
using Dialogs;
using Hardware;

namespace ElmeVex
{
	/// <summary>
	/// Summary description for OSDSubtitleForm.
	/// </summary>
	public partial class OSDSubtitleForm : BaseOsdForm
	{
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OSDSubtitleForm));
			this.SubtitleLine1 = new DaldeRix.Skins.OutlineLabel();
			this.SubtitleLine2 = new DaldeRix.Skins.OutlineLabel();
			this.SubtitleLine3 = new DaldeRix.Skins.OutlineLabel();
			this.SuspendLayout();
			// 
			// SubtitleLine1
			// 
			resources.ApplyResources(this.SubtitleLine1, "SubtitleLine1");
			this.SubtitleLine1.ForeColor = System.Drawing.Color.White;
			this.SubtitleLine1.Name = "SubtitleLine1";
			this.SubtitleLine1.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			// 
			// SubtitleLine2
			// 
			resources.ApplyResources(this.SubtitleLine2, "SubtitleLine2");
			this.SubtitleLine2.ForeColor = System.Drawing.Color.White;
			this.SubtitleLine2.Name = "SubtitleLine2";
			this.SubtitleLine2.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			// 
			// SubtitleLine3
			// 
			resources.ApplyResources(this.SubtitleLine3, "SubtitleLine3");
			this.SubtitleLine3.ForeColor = System.Drawing.Color.White;
			this.SubtitleLine3.Name = "SubtitleLine3";
			this.SubtitleLine3.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			// 
			// OSDSubtitleForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Fuchsia;
			this.Controls.Add(this.SubtitleLine3);
			this.Controls.Add(this.SubtitleLine2);
			this.Controls.Add(this.SubtitleLine1);
			this.Left = 20;
			this.Name = "OSDSubtitleForm";
			this.Opacity = 0;
			this.Top = 400;
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OSDSubtitleForm_FormClosed);
			this.Load += new System.EventHandler(this.OSDSubtitleForm_Load);
			this.Shown += new System.EventHandler(this.OSDSubtitleForm_Shown);
			this.ResumeLayout(false);

		}
		#endregion

		public override bool IsRadioMode()
		{
			return false;
		}

		/// <summary>
		/// InitializeComponent for this form creates no container, so components stays null and
		/// Dispose has nothing to release through it.
		/// </summary>
		public OSDSubtitleForm()
		{
			//
			// Required for Windows Form Designer support
			//
			components = null;

			InitializeComponent();
		}

		/// <summary>
		/// The labels are filled from the shared lines on load, so a form created after text
		/// arrived shows that text at once.
		/// </summary>
		private void OSDSubtitleForm_Load(object sender, System.EventArgs e)
		{
			this.UpdateImformation();
		}

		/// <summary>
		/// The lines are never null here, because the static constructor and both receive handlers
		/// only store non-null strings.
		/// </summary>
		public override void UpdateImformation()
		{
			this.SubtitleLine1.Text = m_Line1;
			this.SubtitleLine2.Text = m_Line2;
			this.SubtitleLine3.Text = m_Line3;

			base.UpdateImformation();
		}

		/// <summary>
		/// Closing any instance releases the shared bitmaps.
		/// </summary>
		private void OSDSubtitleForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			ClearBitmaps();
		}

		/// <summary>
		/// Bitmaps are drawn in arrival order, so where two rectangles overlap the later region
		/// paints over the earlier one.
		/// </summary>
		protected override void BeforDrawOSD(Bitmap bmp)
		{
			// With no stored bitmaps the frame is left untouched.
			if (m_BitmapCount > 0)
			{
				System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bmp);
				for (int i = 0; i < m_BitmapCount; i++)
					g.DrawImage(m_Bitmaps[i], m_BitmapRects[i]);

				g.Dispose();
			}
		} 

		/// <summary>
		/// The bitmaps are static, so closing any subtitle form empties the list shared by all
		/// instances.
		/// </summary>
		private static void ClearBitmaps()
		{
			// Only slots below m_BitmapCount hold bitmaps. Each is disposed and nulled, and the
			// count drops to 0, so a second call does nothing.
			for (int i = 0; i < m_BitmapCount; i++)
			{
				m_Bitmaps[i].Dispose();
				m_Bitmaps[i] = null;
			}
			m_BitmapCount = 0;
		}

		/// <summary>
		/// The bitmaps are dropped even when the graph ID is not registered and nothing is hidden.
		/// </summary>
		public static void OnHideSubtitleProc(UInt64 graphID)
		{
			OSDManager graphInfo = OsdRegistry.GetGraphInfo(graphID);
			if(graphInfo != null)
				graphInfo.osdSubtitle.Hide();

			ClearBitmaps();
		}

		/// <summary>
		/// A stored bitmap is kept until ClearBitmaps disposes it. For an unknown graph ID it is
		/// disposed at once.
		/// </summary>
		public static void OnReceiveBitmapSubtitleProc(
			UInt64 graphID,
			Bitmap bitmap,
			Rectangle rect,
			bool bFirstInBlock)
		{
			// When subtitles are disabled, the call returns before any shared state is touched.
			if(!OSDManager.manager.osdSubtitle.m_bEnabled)
				return;

			// Bitmap subtitles empty the text lines, so earlier text is not shown together with
			// the new bitmaps.
			m_Line3 = m_Line2 = m_Line1 = "";

			OSDManager graphInfo = OsdRegistry.GetGraphInfo(graphID);
			if(graphInfo != null)
			{
				// The first bitmap of a block disposes the previous block; later bitmaps of the
				// same block are added alongside it, so one subtitle can be made of several
				// regions.
				if (bFirstInBlock)
					ClearBitmaps();

				// At most MaxBitmapCount - 1 bitmaps are kept; past that, further bitmaps of the
				// block are not stored and not drawn.
				if(m_BitmapCount + 1 < MaxBitmapCount)
				{
					m_Bitmaps[m_BitmapCount] = bitmap;
					m_BitmapRects[m_BitmapCount] = rect;
					m_BitmapCount++;
				}

				// Showing the subtitle hides the same graph's channel caption first.
				graphInfo.osdCaption.Hide();
				graphInfo.osdSubtitle.Show();
			}
			else if(bitmap != null)
				bitmap.Dispose();
		}

		public static void OnReceiveStringsSubtitleProc(
			UInt64 graphID,
			string line1,
			string line2,
			string line3)
		{
			if(!OSDManager.manager.osdSubtitle.m_bEnabled)
				return;

			// Caption is more important
			if(OSDManager.manager.osdCaption.m_Form != null)
				return;

			// Unlike the bitmap path, strings for an unknown graph are dropped and the stored
			// lines and bitmaps stay as they were.
			OSDManager graphInfo = OsdRegistry.GetGraphInfo(graphID);
			if(graphInfo != null)
			{
				// Null becomes an empty string; for example, a call with line2 null stores "" so
				// that label is cleared.
				m_Line1 = (line1 == null ? "" : line1);
				m_Line2 = (line2 == null ? "" : line2);
				m_Line3 = (line3 == null ? "" : line3);

				// Text replaces any bitmap subtitle, because BeforDrawOSD paints every stored
				// bitmap onto the frame.
				ClearBitmaps();

				graphInfo.osdCaption.Hide();
				graphInfo.osdSubtitle.Show();
			}
		}

		/// <summary>
		/// Sets the same Fuchsia background again once the form has been shown.
		/// </summary>
		private void OSDSubtitleForm_Shown(object sender, System.EventArgs e)
		{
			this.BackColor = Color.Fuchsia;
		}

		/// <summary>
		/// The arrays are allocated once with MaxBitmapCount slots and shared by all instances. The
		/// lines start empty and the count at 0, so the first display is blank.
		/// </summary>
		static OSDSubtitleForm()
		{
			m_Line1 = "";
			m_Line2 = "";
			m_Line3 = "";
			m_BitmapCount = 0;
			m_BitmapRects = new Rectangle[MaxBitmapCount];
			m_Bitmaps = new Bitmap[MaxBitmapCount];
		}
	}

	public partial class OSDTeletextForm : BaseOsdForm
	{

		public override bool IsDialogWnd()
		{
			return true;
		}

		/// <summary>
		/// The renderer and font must exist before Load uses them. m_OldPageLabel can be read only
		/// after InitializeComponent has created PageLabel1.
		/// </summary>
		public OSDTeletextForm()
		{
			m_TeletextRender = new TeletextRenderer();

			m_TeletextFont = new Font(
				"Courier New",
				12,
				FontStyle.Bold);

			// Stays None until Load picks the default code page.
			m_CurrentCodePage = TeletextEvents.TeletextCodePage.None;

			components = null;

			InitializeComponent();

			m_OldPageLabel = PageLabel1.Text;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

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
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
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

		/// <summary>
		/// The filter is set before rendering, so both the image and the page label reflect the
		/// requested magazine and page.
		/// </summary>
		private void AttachToTeletext(int Magazine, int Page)
		{
			m_TeletextRender.SetPageFilter(Magazine, Page);
			m_TeletextRender.RenderTeletextData(
				System.Drawing.Graphics.FromImage(TeletextPictureBox.Image),
				m_TeletextFont,
				5);

			// The label shows magazine.page, e.g. magazine 100 and page 3 give "100.3".
			PageLabel1.Text = m_TeletextRender.GetCurrentMagazine().ToString() + "." + m_TeletextRender.GetCurrentPage().ToString();

			TeletextPictureBox.Invalidate ();
			ReiseDrawOSD();
		}

		private void OSDTeletextForm_Load(object sender, EventArgs e)
		{
			// The image must exist before AttachToTeletext, which draws into it.
			TeletextPictureBox.Image = new System.Drawing.Bitmap (
				m_TeletextRender.GetPageWidth(), 
				m_TeletextRender.GetPageHeight() );

			// The value returned by SetCodepage, not the default passed in, is what teletext mode
			// receives and what the label shows.
			m_CurrentCodePage = m_TeletextRender.SetCodepage(CodePageDefaults.GetDefaultCodePage());
			// The handler is attached before teletext mode is switched on.
			TeletextEvents.onTeletextChange += OnTeletextChanged;
			TeletextEvents.SetTeletextMode(true, m_CurrentCodePage);

			CodePageLabel1.Text = m_CurrentCodePage.ToString();

			// Opens on magazine 100, page 0, the same start that KEY_TELETEXT_OFF returns to.
			AttachToTeletext(100, 0);
		}

		private void OSDTeletextForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			// Detaching on close stops the event from drawing into this form's image after it has
			// closed.
			TeletextEvents.onTeletextChange -= OnTeletextChanged;
			// Switches teletext mode off with no code page, undoing the call made in Load.
			TeletextEvents.SetTeletextMode(false, TeletextEvents.TeletextCodePage.None);
		}

		private void OnTeletextChanged(int magazine, int page, int subpage)
		{
			// Redraws only for the magazine and page on screen; the subpage is ignored.
			if ((m_TeletextRender.GetCurrentMagazine() == magazine) &&
				(m_TeletextRender.GetCurrentPage() == page))
			{
				// When the page is not buffered the image is left as it is.
				if(m_TeletextRender.IsPageBuffered())
				{
					// A new Graphics is taken for each redraw and disposed by the using block.
					using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(TeletextPictureBox.Image))
						m_TeletextRender.RenderTeletextData(
							g,
							m_TeletextFont,
							0);
					TeletextPictureBox.Invalidate();
				}
			}
		}

		public override bool SendRcKey(OSDManager.EKeys key)
		{
			switch(key)
			{
				case OSDManager.EKeys.KEY_TELETEXT_OFF:
					AttachToTeletext(100, 0);
					break;

				// These keys keep the magazine between 100 and 999 and the page between 0 and 70;
				// at a bound the key does nothing.
				case OSDManager.EKeys.KEY_TELETEXT_UP:
					if(m_TeletextRender.GetCurrentMagazine() < 999)
						AttachToTeletext(
							m_TeletextRender.GetCurrentMagazine() + 1, 
							m_TeletextRender.GetCurrentPage());
					break;

				case OSDManager.EKeys.KEY_TELETEXT_DOWN:
					if(m_TeletextRender.GetCurrentMagazine() > 100)
						AttachToTeletext(
							m_TeletextRender.GetCurrentMagazine() - 1, 
							m_TeletextRender.GetCurrentPage());
					break;

				case OSDManager.EKeys.KEY_TELETEXT_LEFT:
					if(m_TeletextRender.GetCurrentPage() > 0)
						AttachToTeletext(
							m_TeletextRender.GetCurrentMagazine(), 
							m_TeletextRender.GetCurrentPage() - 1);
					break;

				case OSDManager.EKeys.KEY_TELETEXT_RIGHT:
					if(m_TeletextRender.GetCurrentPage() < 70)
						AttachToTeletext(
							m_TeletextRender.GetCurrentMagazine(), 
							m_TeletextRender.GetCurrentPage() + 1);
					break;

				// Digits accumulate in NumberLabel1 until three have been typed.
				case OSDManager.EKeys.KEY_RC_NUMBER_0:
				case OSDManager.EKeys.KEY_RC_NUMBER_1:
				case OSDManager.EKeys.KEY_RC_NUMBER_2:
				case OSDManager.EKeys.KEY_RC_NUMBER_3:
				case OSDManager.EKeys.KEY_RC_NUMBER_4:
				case OSDManager.EKeys.KEY_RC_NUMBER_5:
				case OSDManager.EKeys.KEY_RC_NUMBER_6:
				case OSDManager.EKeys.KEY_RC_NUMBER_7:
				case OSDManager.EKeys.KEY_RC_NUMBER_8:
				case OSDManager.EKeys.KEY_RC_NUMBER_9:

					// A key maps to its digit only when KEY_RC_NUMBER_0 to KEY_RC_NUMBER_9 have
					// the enum values 0 to 9.
					NumberLabel1.Text += (char)((uint)key + (uint)'0');

					// After three digits, the parsed number becomes the magazine with page 0;
					// typing 1, 2, 5 requests "125".
					if(NumberLabel1.Text.Length >= 3)
					{
						int newPage = ChannelImages.ParseNumber(NumberLabel1.Text);
						AttachToTeletext(newPage, 0);
						// Clearing the label starts the next three-digit entry from empty.
						NumberLabel1.Text = "";
					}
					break;

			}

			// Returns false for every key, including the ones handled here.
			return false;
		}
	}

	/// <summary>
	/// Summary description for OSDChannelCaptionForm.
	/// </summary>
	public partial class OSDChannelCaptionForm : BaseOsdForm
	{
		/// <summary>
		/// InitializeComponent creates a Container that owns timer1, so components is not null
		/// afterwards and Dispose stops the timer through it.
		/// </summary>
		public OSDChannelCaptionForm()
		{
			//
			// Required for Windows Form Designer support
			//
			components = null;

			InitializeComponent();
		}

		private void OSDChannelCaptionForm_Load(object sender, System.EventArgs e)
		{
			// In editor mode no live data is loaded, and the designer values stay.
			if(m_bInEditorMode)
				return;

			this.UpdateImformation();

			// The bars are set only when signal info exists; the clock is set either way.
			if(ChannelImages.m_SignalInfo != null)
			{
				LevelProgressBar.Value = ChannelImages.m_SignalInfo.SignalLevelPrc;
				QualityProgressBar.Value = ChannelImages.m_SignalInfo.SignalQualityPrc;
			}

			ClockLabel.Text = DateTime.Now.ToLongTimeString();
		}


		/// <summary>
		/// Runs once a second (Interval 1000): refreshes the signal bars and the clock, then
		/// redraws the OSD.
		/// </summary>
		private void timer1_Tick(object sender, System.EventArgs e)
		{
			if(m_bInEditorMode || ChannelImages.m_SignalInfo == null)
				return;

			// Both percentages go directly into bars whose designer range is 0 to 100.
			LevelProgressBar.Value = ChannelImages.m_SignalInfo.SignalLevelPrc;
			QualityProgressBar.Value = ChannelImages.m_SignalInfo.SignalQualityPrc;

			ClockLabel.Text = DateTime.Now.ToLongTimeString();

			// One redraw per tick, requested after the bars and clock are updated.
			ReiseDrawOSD();
		}

		/// <summary>
		/// Other code supplies the EPG text; this form only places it in the matching label.
		/// </summary>
		public void SendEpgLine(string line, bool current)
		{
			// True fills the "now" line, false fills the "next" line.
			if(current)
				EPGLineNowLabel.Text = line;
			else
				EPGLineNextLabel.Text = line;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OSDChannelCaptionForm));
			DaldeRix.Skins.SkinRegionCollection skinRegionCollection1 = new DaldeRix.Skins.SkinRegionCollection(450, 12);
			DaldeRix.Skins.SkinRegionCollection skinRegionCollection2 = new DaldeRix.Skins.SkinRegionCollection(450, 12);
			this.LevelProgressBar = new DaldeRix.Skins.SkinProgressBar();
			this.QualityProgressBar = new DaldeRix.Skins.SkinProgressBar();
			this.ChannelCaptioLabel = new DaldeRix.Skins.SkinLabel();
			this.ChannelNumberLabel = new DaldeRix.Skins.SkinLabel();
			this.EPGLineNowLabel = new DaldeRix.Skins.SkinLabel();
			this.EPGLineNextLabel = new DaldeRix.Skins.SkinLabel();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.ClockLabel = new DaldeRix.Skins.SkinLabel();
			this.SuspendLayout();
			// 
			// LevelProgressBar
			// 
			resources.ApplyResources(this.LevelProgressBar, "LevelProgressBar");
			this.LevelProgressBar.ImageTransparentColor = System.Drawing.Color.Empty;
			this.LevelProgressBar.Maximum = 100;
			this.LevelProgressBar.Minimum = 0;
			this.LevelProgressBar.Name = "LevelProgressBar";
			this.LevelProgressBar.ShowText = true;
			this.LevelProgressBar.SkinRegions = skinRegionCollection1;
			this.LevelProgressBar.StyleMode = default(DaldeRix.Skins.SkinProgressBarStyleMode);
			this.LevelProgressBar.TabStop = false;
			this.LevelProgressBar.Value = 0;
			// 
			// QualityProgressBar
			// 
			resources.ApplyResources(this.QualityProgressBar, "QualityProgressBar");
			this.QualityProgressBar.ImageTransparentColor = System.Drawing.Color.Empty;
			this.QualityProgressBar.Maximum = 100;
			this.QualityProgressBar.Minimum = 0;
			this.QualityProgressBar.Name = "QualityProgressBar";
			this.QualityProgressBar.ShowText = true;
			this.QualityProgressBar.SkinRegions = skinRegionCollection2;
			this.QualityProgressBar.StyleMode = default(DaldeRix.Skins.SkinProgressBarStyleMode);
			this.QualityProgressBar.TabStop = false;
			this.QualityProgressBar.Value = 0;
			// 
			// ChannelCaptioLabel
			// 
			this.ChannelCaptioLabel.BackColor = System.Drawing.Color.FromArgb(61, 181, 231);
			resources.ApplyResources(this.ChannelCaptioLabel, "ChannelCaptioLabel");
			this.ChannelCaptioLabel.Name = "ChannelCaptioLabel";
			// 
			// ChannelNumberLabel
			// 
			this.ChannelNumberLabel.BackColor = System.Drawing.Color.FromArgb(61, 181, 231);
			resources.ApplyResources(this.ChannelNumberLabel, "ChannelNumberLabel");
			this.ChannelNumberLabel.Name = "ChannelNumberLabel";
			// 
			// EPGLineNowLabel
			// 
			this.EPGLineNowLabel.BackColor = System.Drawing.Color.FromArgb(61, 181, 231);
			resources.ApplyResources(this.EPGLineNowLabel, "EPGLineNowLabel");
			this.EPGLineNowLabel.Name = "EPGLineNowLabel";
			// 
			// EPGLineNextLabel
			// 
			this.EPGLineNextLabel.BackColor = System.Drawing.Color.FromArgb(61, 181, 231);
			resources.ApplyResources(this.EPGLineNextLabel, "EPGLineNextLabel");
			this.EPGLineNextLabel.Name = "EPGLineNextLabel";
			// 
			// timer1
			// 
			this.timer1.Enabled = true;
			this.timer1.Interval = 1000;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// ClockLabel
			// 
			this.ClockLabel.BackColor = System.Drawing.Color.FromArgb(61, 181, 231);
			resources.ApplyResources(this.ClockLabel, "ClockLabel");
			this.ClockLabel.Name = "ClockLabel";
			// 
			// OSDChannelCaptionForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.ClockLabel);
			this.Controls.Add(this.EPGLineNextLabel);
			this.Controls.Add(this.EPGLineNowLabel);
			this.Controls.Add(this.ChannelNumberLabel);
			this.Controls.Add(this.ChannelCaptioLabel);
			this.Controls.Add(this.QualityProgressBar);
			this.Controls.Add(this.LevelProgressBar);
			this.Left = 35;
			this.Name = "OSDChannelCaptionForm";
			this.Top = 360;
			this.Load += new System.EventHandler(this.OSDChannelCaptionForm_Load);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
