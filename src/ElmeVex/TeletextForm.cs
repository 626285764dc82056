/*
 * Shows teletext pages that the current engine receives and lets the user move between them. A 500
 * ms timer asks the engine's teletext API for updates newer than the last one seen, redraws only
 * when the page on screen changed, and refreshes the status labels. The page and subpage spinners,
 * Home, Back and clicks on page numbers in the picture all go through SetPage, which draws into
 * the picture box's bitmap. That bitmap is created in TeletextForm_ResizeEnd, so Shown runs it
 * before the first page is drawn. The code page is read per channel on load, can be changed from
 * two menus, and is saved back for that channel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Specialized;
using System.Collections.Generic;
using BaseEngine;
using UIC.Teletext;
using ECodePage = BaseEngine.TeletextApi.ECodePage;

namespace ElmeVex
{
	public partial class TeletextForm : Form
	{
		/// <summary>Teletext of the current engine; null without an engine.</summary>
		readonly TeletextApi m_Api = CPC.Engines.Main.Engines.Current == null ? null : CPC.Engines.Main.Engines.Current.Engine_GetTeletextAPI();
		/// <summary>
		/// Built in the constructor even when m_Api is null; it holds the current page, the
		/// history, the size and the last decoded page.
		/// </summary>
		TeletextRender m_TeletextRender;
		/// <summary>Polls the engine for received pages.</summary>
		readonly Timer m_UpdateTimer = new Timer();
		/// <summary>
		/// Update counter sent to GetTeletextState. After a good poll it becomes last + 1; for
		/// example, last = 41 makes the next poll ask from 42.
		/// </summary>
		uint m_LastNumberOfUpdate;
		/// <summary>
		/// Set while SetPage writes the spinners, so their ValueChanged handler does not call
		/// SetPage again.
		/// </summary>
		bool m_DisablePageEvent = false;

		ECodePage m_CurrentCodePage = ECodePage.Unknow;
		/// <summary>
		/// ListDictionary keeps insertion order, so the order of the Add calls below is the order
		/// of the code page menu items.
		/// </summary>
		ListDictionary m_CodepageNames = new ListDictionary();

		public TeletextForm()
		{
			InitializeComponent();
			m_TeletextRender = new TeletextRender(m_Api);
			m_UpdateTimer.Interval = 500;
			m_UpdateTimer.Tick += OnUpdateTimer;

            // инициализируем список code page
			m_CodepageNames.Add(ECodePage.Unknow, "Unknown");
			m_CodepageNames.Add(ECodePage.Czech, "Czech");
			m_CodepageNames.Add(ECodePage.Danish, "Danish");
			m_CodepageNames.Add(ECodePage.Estonian, "Estonian");
			m_CodepageNames.Add(ECodePage.French, "French");
			m_CodepageNames.Add(ECodePage.German, "German");
			m_CodepageNames.Add(ECodePage.Italian, "Italian");
			m_CodepageNames.Add(ECodePage.Lithuanian, "Lithuanian");
			m_CodepageNames.Add(ECodePage.Polish, "Polish");
			m_CodepageNames.Add(ECodePage.Portuguese, "Portuguese");
			m_CodepageNames.Add(ECodePage.Romaian, "Romaian");
			m_CodepageNames.Add(ECodePage.Russian, "Russian");
			m_CodepageNames.Add(ECodePage.Slovak, "Slovak");
			m_CodepageNames.Add(ECodePage.Swedish, "Finnish/Swedish");
			m_CodepageNames.Add(ECodePage.Turkish, "Turkish");
			m_CodepageNames.Add(ECodePage.Arabic, "Arabic");
		    
			ElmeVex.bc.DialogPositionStore.Registration(this);
		}

		/// <summary>
		/// Reads the current page (trying subpages below count when it is missing) and draws it.
		/// </summary>
		void RenderCurrentPage(Graphics gr, int count)
		{
			// With no API only the render step runs, drawing whatever the renderer already holds.
			if (m_Api != null)
				m_TeletextRender.UpdateLastPage(count);
			m_TeletextRender.Render(gr);
		}

		void OnUpdateTimer(object sender, EventArgs e)
		{
			uint last = 0;
			int count = 0;
			var pages = new List<int>();
			var subpages = new List<int>();
			// If there is no API or the call fails, m_LastNumberOfUpdate stays the same, so the
			// next tick asks for the same range again.
			if (m_Api == null || !m_Api.GetTeletextState(m_LastNumberOfUpdate, ref last, pages, subpages, ref count))
				return;
			m_LastNumberOfUpdate = last + 1;
			// pages and subpages are parallel lists: index i of each describes one received page.
			for (int i = 0; i < pages.Count; i++)
				OnTeletextUpdatePageProc(pages[i], subpages[i], count);
		}

		private void SetPage(int page, int subpage, bool try_subpage)
		{
			m_TeletextRender.SetPageNumber(page, subpage);
			// Home and page-number clicks pass true (16); Back passes false (0); the spinners pass
			// true only when the page spinner changed.
			RenderCurrentPage(
				Graphics.FromImage(TeletextPictureBox.Image),
                try_subpage ? 16 : 0);

			// обновляем значения контролов выбора страницы
			m_DisablePageEvent = true;
			// Values are read back from the renderer because it may have chosen another subpage.
			// Page stays within 100–999 and subpage within 0–79, the spinner limits set in the
			// designer.
			PageUpDown.Value = m_TeletextRender.GetCurrentPageNumber();
			SubPageUpDown.Value = m_TeletextRender.GetCurrentSubPageNumber();
			m_DisablePageEvent = false;

			TeletextPictureBox.Invalidate();
		}


		string m_OldUpdateText;
		string m_OldPages;

		private void TeletextForm_Load(object sender, EventArgs e)
		{
			// определяем кодировку для текущего канала
			m_CurrentCodePage = TeletextFunctions.GetCodePageByChannel(CPC.Engines.CurrentChannelStore.UI_GetCurrent_Channel());

			if (m_Api != null)
				m_Api.EnableParser(true, m_CurrentCodePage);
			m_UpdateTimer.Start();

			// The label texts from resources are kept as fixed parts; numbers are added to them
			// later.
			m_OldUpdateText = LastReceivedPageLabel.Text;
			m_OldPages = CountOfPages.Text;
			this.CountOfPages.Text = "";
		}

		void OnTeletextUpdatePageProc(int page, int subpage, int count)
		{
			// Redraws only when the received page is the one on screen and UpdatePage reports new
			// content.
			if (m_TeletextRender.GetCurrentPageNumber() == page &&
				m_TeletextRender.GetCurrentSubPageNumber() == subpage)
			{
                if (m_Api != null && m_TeletextRender.UpdatePage())
                {
                    // перерендирум только если обновилась страница
                    using (Graphics g = Graphics.FromImage(TeletextPictureBox.Image))
                        RenderCurrentPage(g, 0);
                    TeletextPictureBox.Invalidate();
                }
			}

			if (subpage == 0)
			{
				this.LastReceivedPageLabel.Text = m_OldUpdateText + page.ToString();
			}
			else
			{
				// Page 101 with subpage 3 gives the prefix followed by "101/3"; subpage 0 shows
				// only "101".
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
				// A count of zero or less clears the label.
				this.CountOfPages.Text = "";
			}
		}


		private void TeletextForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			m_UpdateTimer.Dispose();
			// Stops the parser, passing Unknow as the code page.
			if (m_Api != null)
				m_Api.EnableParser(false, ECodePage.Unknow);
		}


		private void PageUpDown_ValueChanged(object sender, EventArgs e)
		{
			if (m_DisablePageEvent) return;
			
			// Changing the page allows searching subpages; changing only the subpage asks for that
			// exact subpage.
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
				// Uses the current cursor position, not e.Location, and converts it to DIPs for
				// the renderer; a result of 0 or less means no page number was hit.
				Point pt = TeletextPictureBox.PointToClient(Control.MousePosition);
				// the render works in device independent pixels
				var ds = UIC.AppWindows.AppWindowsManager.ProgDVBWindow.DisplayState;
				int page = this.m_TeletextRender.GetNumberByClick(ds.PixelsToDip(pt.X), ds.PixelsToDip(pt.Y));
				if (page > 0)
				{
					SetPage(page, 0, true);
				}
			}
		}

		private void BackButton_Click(object sender, EventArgs e)
		{
            // When the history is empty, Back goes to page 100.
            if (m_TeletextRender.HistoryBack())
                SetPage(m_TeletextRender.GetCurrentPageNumber(), m_TeletextRender.GetCurrentSubPageNumber(), false);
            else
                SetPage(100, 0, false);
		}


		private void ContextMenu_Opening(object sender, CancelEventArgs e)
		{
			// формируем список code page
			codepageToolStripMenuItem.DropDownItems.Clear();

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
			// Called both from context menu items and from the status label's popup; each of them
			// has its ECodePage in Tag.
			ToolStripItem item = sender as ToolStripItem;

			m_CurrentCodePage = (ECodePage)item.Tag;
			if (m_Api != null)
				m_Api.SetCodePage(m_CurrentCodePage);

			// Stored for the channel, so TeletextForm_Load uses it next time.
			TeletextFunctions.SetCodePageByChannel(CPC.Engines.CurrentChannelStore.UI_GetCurrent_Channel(), m_CurrentCodePage);

			// перерисовываем
			if (m_Api != null)
				m_TeletextRender.UpdatePage();
			RenderCurrentPage(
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
				// Writes the page and subpage currently shown to the chosen file.
				TeletextRender.TeletextFileExport save_as = new TeletextRender.TeletextFileExport(m_TeletextRender);

				// save as
				save_as.SavePageAs(ExportFileDialog1.FileName,
					m_TeletextRender.GetCurrentPageNumber(),
					m_TeletextRender.GetCurrentSubPageNumber());
			}
		}

		private void TeletextForm_ResizeEnd(object sender, System.EventArgs e)
		{
			if (TeletextPictureBox.Image != null) TeletextPictureBox.Image.Dispose();
			// The renderer gets the client area minus the status strip and panel and picks the
			// image size. The form is then resized so the image fits exactly, counting the
			// non-client border.
			this.m_TeletextRender.SetSize(this.ClientSize.Width, this.ClientSize.Height - this.statusStrip1.Height - this.panel1.Height,this);

			TeletextPictureBox.Image = new Bitmap(m_TeletextRender.GetTeletextImageWidth(), m_TeletextRender.GetTeletextImageHeight());

			this.Width = TeletextPictureBox.Image.Width + this.Width - this.ClientRectangle.Width;
			this.Height = TeletextPictureBox.Image.Height + this.statusStrip1.Height + this.panel1.Height + this.Height - this.ClientRectangle.Height;

			RenderCurrentPage(
				Graphics.FromImage(TeletextPictureBox.Image), 0);

			TeletextPictureBox.Invalidate();
		}

		private void TeletextForm_MaximizedBoundsChanged(object sender, System.EventArgs e)
		{
			// A change of maximized bounds is handled as a finished resize.
			TeletextForm_ResizeEnd(sender, e);
		}

		private void TeletextForm_Shown(object sender, EventArgs e)
		{
			// Creates the bitmap before anything draws, then shows the code page name and opens
			// page 100.
			this.TeletextForm_ResizeEnd(null, null);
			
			CodePapeLabel1.Text = m_CodepageNames[m_CurrentCodePage] as string;
          
			HomeButton_Click(null, null);
		}

	}
}
