using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Specialized;
using MinoBex;
using ECodePage = ProgDvbEngine.Teletext.ECodePage;

namespace ElmeVex
{
	public partial class TeletextForm : Form
	{
		TeletextRender m_TeletextRender = new TeletextRender();
		/// <summary>
		/// Set while SetPage writes the render's numbers back into the up-down controls, so their
		/// ValueChanged handler does not call SetPage again.
		/// </summary>
		bool m_DisablePageEvent = false;

		ECodePage m_CurrentCodePage = ECodePage.CODEPAGE_UNKNOWN;
		ListDictionary m_CodepageNames = new ListDictionary();

		public TeletextForm()
		{
			InitializeComponent();

            // инициализируем список code page
			m_CodepageNames.Add(ECodePage.CODEPAGE_UNKNOWN, "Unknown");
			m_CodepageNames.Add(ECodePage.CODEPAGE_CZECH, "Czech");
			m_CodepageNames.Add(ECodePage.CODEPAGE_DANISH, "Danish");
			m_CodepageNames.Add(ECodePage.CODEPAGE_ESTONIAN, "Estonian");
			m_CodepageNames.Add(ECodePage.CODEPAGE_FRENCH, "French");
			m_CodepageNames.Add(ECodePage.CODEPAGE_GERMAN, "German");
			m_CodepageNames.Add(ECodePage.CODEPAGE_ITALIAN, "Italian");
			m_CodepageNames.Add(ECodePage.CODEPAGE_LITHUANIAN, "Lithuanian");
			m_CodepageNames.Add(ECodePage.CODEPAGE_POLISH, "Polish");
			m_CodepageNames.Add(ECodePage.CODEPAGE_PORTUGUESE, "Portuguese");
			m_CodepageNames.Add(ECodePage.CODEPAGE_ROMAIAN, "Romaian");
			m_CodepageNames.Add(ECodePage.CODEPAGE_RUSSIAN, "Russian");
			m_CodepageNames.Add(ECodePage.CODEPAGE_SLOVAK, "Slovak");
			m_CodepageNames.Add(ECodePage.CODEPAGE_SPANISH_SWEDISH, "Finnish/Swedish");
			m_CodepageNames.Add(ECodePage.CODEPAGE_TURKISH, "Turkish");
			m_CodepageNames.Add(ECodePage.CODEPAGE_ARABIC, "Arabic");
		    
			ElmeVex.bc.DialogPositionStore.Registration(this);
		}

		private void SetPage(int page, int subpage, bool try_subpage)
		{
			m_TeletextRender.SetPageNumber(page, subpage);
			m_TeletextRender.RenderCurrentPage(
				Graphics.FromImage(TeletextPictureBox.Image),
                try_subpage ? 16 : 0);

			// обновляем значения контролов выбора страницы
			m_DisablePageEvent = true;
			// The controls show what the render settled on, not what was asked. NumericUpDown
			// throws if the value falls outside its range: 100..999 for pages, up to 79 for
			// subpages.
			PageUpDown.Value = m_TeletextRender.GetCurrentPageNumber();
			SubPageUpDown.Value = m_TeletextRender.GetCurrentSubPageNumber();
			m_DisablePageEvent = false;

			TeletextPictureBox.Invalidate();
		}


		string m_OldUpdateText;
		string m_OldPages;

		private void TeletextForm_Load(object sender, EventArgs e)
		{
			Teletext.OnPageUpdated += new Teletext.COnPageUpdated(OnTetelextUpdatePageProc);

			// определяем кодировку для текущего канала
			m_CurrentCodePage = CommonTeletextFunctions.GetCodePageByChannel(Engine.GetCurrentChannel());

			Teletext.EnableParser(true, m_CurrentCodePage);

			// Keeps the designer texts as a fixed prefix and suffix, so each update rebuilds the
			// label instead of appending to it.
			m_OldUpdateText = LastReceivedPageLabel.Text;
			m_OldPages = CountOfPages.Text;
			this.CountOfPages.Text = "";
		}

		void OnTetelextUpdatePageProc(int page, int subpage, int count)
		{
			// Only an update for the displayed page and subpage triggers a redraw. Other updates
			// just refresh the status labels.
			if (m_TeletextRender.GetCurrentPageNumber() == page &&
				m_TeletextRender.GetCurrentSubPageNumber() == subpage)
			{
                if (m_TeletextRender.UpdatePage())
                {
                    // перерендирум только если обновилась страница
                    m_TeletextRender.RenderCurrentPage(Graphics.FromImage(TeletextPictureBox.Image), 0);
                    TeletextPictureBox.Invalidate();
                }
			}

			if (subpage == 0)
			{
				// A subpage of 0 shows just the page, e.g. "150". Otherwise it shows "150/2".
				this.LastReceivedPageLabel.Text = m_OldUpdateText + page.ToString();
			}
			else
			{
				this.LastReceivedPageLabel.Text = m_OldUpdateText + 
					page.ToString() + "/" + subpage.ToString();
			}

			// обновляем кол-во страниц
			if (count > 0)
			{
				this.CountOfPages.Text = count.ToString() + " " + m_OldPages;
			}
			else
			{
				this.CountOfPages.Text = "";
			}
		}


		private void TeletextForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			// A new delegate with the same target and method compares equal, so this removes the
			// handler added in Load.
			Teletext.OnPageUpdated -= new Teletext.COnPageUpdated(OnTetelextUpdatePageProc);
			Teletext.EnableParser(false, 0);
		}


		private void PageUpDown_ValueChanged(object sender, EventArgs e)
		{
			if (m_DisablePageEvent) return;
			
			// Only a change of the page number passes true. A subpage change asks for that exact
			// subpage.
			SetPage((int)PageUpDown.Value, (int)SubPageUpDown.Value, sender == PageUpDown);
		}

		private void HomeButton_Click(object sender, EventArgs e)
		{
			SetPage(100, 0, true);
		}

		private void TeletextPictureBox_MouseClick(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				Point pt = TeletextPictureBox.PointToClient(Control.MousePosition);
				int page = this.m_TeletextRender.GetNumberByClick(pt.X, pt.Y);
				// Zero or less means the click hit no page number.
				if (page > 0)
				{
					SetPage(page, 0, true);
				}
			}
		}

		private void BackButton_Click(object sender, EventArgs e)
		{
            if (m_TeletextRender.HistoryBack())
                SetPage(m_TeletextRender.GetCurrentPageNumber(), m_TeletextRender.GetCurrentSubPageNumber(), false);
            else
                SetPage(100, 0, false);
		}


		private void ContextMenu_Opening(object sender, CancelEventArgs e)
		{
			// формируем список code page
			codepageToolStripMenuItem.DropDownItems.Clear();

			// ListDictionary enumerates in insertion order, so the menu follows the order of the
			// constructor's Add calls.
			foreach(ECodePage code_page in m_CodepageNames.Keys)
			{
				ToolStripItem item = this.codepageToolStripMenuItem.DropDownItems.Add(
					m_CodepageNames[code_page] as string);

				item.Click+=new EventHandler(codepage1ToolStripMenuItem_Click);
				item.Tag = code_page;
			}
		}

		private void codepage1ToolStripMenuItem_Click(object sender, EventArgs e)
		{
			ToolStripItem item = sender as ToolStripItem;

			m_CurrentCodePage = (ECodePage)item.Tag;
			Teletext.SetCodePage(m_CurrentCodePage);

			// Stored per channel so that the next Load picks it up through GetCodePageByChannel.
			CommonTeletextFunctions.SetCodePageByChannel(Engine.GetCurrentChannel(), m_CurrentCodePage);

			// перерисовываем
			m_TeletextRender.UpdatePage();
			m_TeletextRender.RenderCurrentPage(
				Graphics.FromImage(TeletextPictureBox.Image), 0);

			TeletextPictureBox.Invalidate();

			CodePapeLabel1.Text = m_CodepageNames[m_CurrentCodePage] as string;
		}

		private void CodePapeLabel1_Click(object sender, EventArgs e)
		{
			// формируем список code page
			codepageToolStripMenuItem.DropDownItems.Clear();

			// создаем контекстное меню
			ContextMenuStrip menu = new ContextMenuStrip();

			foreach(ECodePage code_page in m_CodepageNames.Keys)
			{
				ToolStripItem item = menu.Items.Add(m_CodepageNames[code_page] as string);

				item.Click+=new EventHandler(codepage1ToolStripMenuItem_Click);
				item.Tag = code_page;
			}

			// отображаем меню
			Point pt = statusStrip1.PointToScreen(
				new Point(CodePapeLabel1.Bounds.Left,CodePapeLabel1.Bounds.Bottom));
			
			menu.Show(pt.X, pt.Y);
		}

		private void savePageAsTextToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (ExportFileDialog1.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
			{
				TeletextRender.TeletextFileExport save_as = new TeletextRender.TeletextFileExport();

				// save as
				save_as.SavePageAs(ExportFileDialog1.FileName,
					m_TeletextRender.GetCurrentPageNumber(),
					m_TeletextRender.GetCurrentSubPageNumber());
			}
		}

		private void TeletextForm_ResizeEnd(object sender, System.EventArgs e)
		{
			// The bitmap size comes from the render, so SetSize must run before the new bitmap is
			// made.
			if (TeletextPictureBox.Image != null) TeletextPictureBox.Image.Dispose();
			this.m_TeletextRender.SetSize(this.ClientSize.Width, this.ClientSize.Height - this.statusStrip1.Height - this.panel1.Height,this);

			TeletextPictureBox.Image = new Bitmap(m_TeletextRender.GetTeletextImageWidth(), m_TeletextRender.GetTeletextImageHeight());

			// Grows the form so the client area fits the image exactly. For example, a 480-pixel
			// image with 16 pixels of frame gives a width of 496.
			this.Width = TeletextPictureBox.Image.Width + this.Width - this.ClientRectangle.Width;
			// The height also adds the status strip and button panel, which sit outside the
			// picture.
			this.Height = TeletextPictureBox.Image.Height + this.statusStrip1.Height + this.panel1.Height + this.Height - this.ClientRectangle.Height;

			m_TeletextRender.RenderCurrentPage(
				Graphics.FromImage(TeletextPictureBox.Image), 0);

			TeletextPictureBox.Invalidate();
		}

		private void TeletextForm_MaximizedBoundsChanged(object sender, System.EventArgs e)
		{
			TeletextForm_ResizeEnd(sender, e);
		}

		private void TeletextForm_Shown(object sender, EventArgs e)
		{
			// ResizeEnd is not raised for the first showing, so the bitmap is built here before
			// anything is rendered.
			this.TeletextForm_ResizeEnd(null, null);
			
			CodePapeLabel1.Text = m_CodepageNames[m_CurrentCodePage] as string;
          
			// Must follow the resize call, because SetPage draws into the bitmap that the resize
			// creates.
			HomeButton_Click(null, null);
		}

	}
}
