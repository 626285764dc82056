/*
 * Draws a 40-column, 25-row teletext page, taken as a string from MeldaTraEngine.Teletext, onto an
 * off-screen bitmap and stretches it over the control. It also keeps a plain-character copy of
 * each drawn cell for click lookup and text export. SetSize picks the font and cell size,
 * SetPageNumber selects a page and records history, and UpdatePage or RenderCurrentPage fetch the
 * page text into m_LastPage. Render then walks that text cell by cell, applying colour control
 * codes and mosaic graphics. Only Render writes m_TextCopyOfPage, so GetNumberByClick and
 * SavePageAsText reflect the most recent Render call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;

namespace ElmeVex
{
    class TeletextRenderClass
    {
        /// <summary>
        /// Pixel size of one character cell; the render bitmap is CharWidth*40 by
        /// CharHeight*max_line_count before it is stretched to the control size.
        /// </summary>
        public int CharWidth = 12;
        public int CharHeight = 15;
        int m_ControlWidth = 300;
        int m_ControlHeight = 300;
        const int max_line_count = 25;
        public int GetTeletextImageWidth () { return m_ControlWidth; }
        public int GetTeletextImageHeight() { return m_ControlHeight; }

        /// <summary>
        /// The start page 100/0 is never pushed to history, so HistoryBack cannot return to it
        /// unless it is selected again later.
        /// </summary>
        int m_CurrentPageNumber = 100;
        int m_CurrentSubPageNumber = 0;
        /// <summary>
        /// Raw text of the page being shown; null means no page data is available for the current
        /// page number.
        /// </summary>
        string m_LastPage = null;
        /// <summary>
        /// Plain text of each rendered cell, indexed [row, column]; only rows 0 to 24 are used.
        /// </summary>
        char[,] m_TextCopyOfPage = new char[30, 40];
        /// <summary>
        /// Holds history entries packed as page*100+subpage; the top entry is the page currently
        /// selected.
        /// </summary>
        Stack m_History = new Stack();

        Font m_TeletextFont = new Font ("Courier New", 12, FontStyle.Bold);

        public TeletextRenderClass ()
        {
            CharHeight = 15;
            CharWidth = 12;
        }
        public void SetSize (int width, int height, Control c)
        {
            m_ControlWidth = width;
            m_ControlHeight = height;
            m_TeletextFont.Dispose();
            // The font size is the control width divided by 40 columns, so a 480-pixel control
            // gets a 12-point font; the size of a measured "W" then sets the cell width and
            // height.
            m_TeletextFont = new Font("Courier New", (int)(width / 40.0), FontStyle.Bold);
            var g = c.CreateGraphics();
            SizeF sz = g.MeasureString("W", m_TeletextFont, 1000, StringFormat.GenericDefault);
            CharWidth = (int)sz.Width;
            CharHeight = (int)sz.Height;
            if (height > 0 && GetTeletextImageHeight() > height)
            {
                var r1 = (double)GetTeletextImageHeight() / height;
                var fontsize = (int)(width / 40.0 / r1);
                if (fontsize > 2)
                {
                    m_TeletextFont.Dispose();
                    m_TeletextFont = new Font("Courier New", fontsize, FontStyle.Bold);
                    sz = g.MeasureString("W", m_TeletextFont, 1000, StringFormat.GenericDefault);
                    CharWidth = (int)sz.Width;
                    CharHeight = (int)sz.Height;
                }
            }
            g.Dispose();
        }

        /// <summary>
        /// Packs page and subpage into one int, for example 123/4 becomes 12304; this only
        /// round-trips while subpage is below 100.
        /// </summary>
        void History_Pust (int page, int subpage)
        {
            int data = page * 100 + subpage;
            m_History.Push(data);
        }
        /// <summary>
        /// The first Pop discards the current page and the second gets the previous one.
        /// SetPageNumber pushes it back because it differs from the current page. With [12304,
        /// 20000] on the stack, going back leaves [12304] and selects 123/4.
        /// </summary>
        public bool HistoryBack()
        {
            if (m_History.Count < 2) return false;
            m_History.Pop();
            int data = (int)m_History.Pop();
            int page = data / 100;
            int subpage = data % 100;
            SetPageNumber (page, subpage);
            return true;
        }
        public void SetPageNumber(int page, int subpage)
        {
            // Clearing the cached text means nothing from the old page is drawn until the new page
            // is fetched.
            m_LastPage = null;
            // A push happens only on a real change, so selecting the same page again adds no
            // duplicate entry.
            if (page != m_CurrentPageNumber || m_CurrentSubPageNumber != subpage)
            {
                History_Pust (page, subpage);
            }
            m_CurrentSubPageNumber = subpage;
            m_CurrentPageNumber = page;
        }
        public int GetCurrentPageNumber() { return m_CurrentPageNumber; }
        public int GetCurrentSubPageNumber () { return m_CurrentSubPageNumber; }

        /// <summary>
        /// Draws a 2x3 block mosaic. Codes 32–63 and 96–127 both fold to 0–63, whose six bits fill
        /// top-left, top-right, middle-left, middle-right, bottom-left and bottom-right. Other
        /// codes draw nothing.
        /// </summary>
        private void DrawPsevdo(int code, System.Drawing.Brush back_color, 
            System.Drawing.Brush font_color, System.Drawing.Graphics gr, Rectangle rect)
        {
            if (   (code >= 32 && code <= 63) 
                || (code >= 96 && code <= 127)
                )
            {
                if (code > 64) code -= 32;
                code -= 32;
                // Thirds and halves round up so the blocks cover the whole cell; a 12x15 cell
                // gives 6x5 blocks. Code 37 folds to 5, so bits 0 and 2 fill the top-left and
                // middle-left blocks.
                int hh = (rect.Height + 2)/3;
                int ww = (rect.Width + 1) / 2;
                Rectangle m_rect = rect;
                m_rect.Width = ww;
                m_rect.Height = hh;
                if ((code & 0x01) != 0)
                {
                    m_rect.X = rect.X;
                    m_rect.Y = rect.Y;
                    gr.FillRectangle (font_color, m_rect);
                }
                if ((code & 0x02) != 0)
                {
                    m_rect.X = rect.X + ww;
                    m_rect.Y = rect.Y;
                    gr.FillRectangle(font_color, m_rect);
                }

                if ((code & 0x04) != 0)
                {
                    m_rect.X = rect.X;
                    m_rect.Y = rect.Y + hh;
                    gr.FillRectangle(font_color, m_rect);
                }
                if ((code & 0x08) != 0)
                {
                    m_rect.X = rect.X + ww;
                    m_rect.Y = rect.Y + hh;
                    gr.FillRectangle(font_color, m_rect);
                }

                if ((code & 0x10) != 0)
                {
                    m_rect.X = rect.X;
                    m_rect.Y = rect.Y + hh * 2;
                    gr.FillRectangle(font_color, m_rect);
                }
                if ((code & 0x20) != 0)
                {
                    m_rect.X = rect.X + ww;
                    m_rect.Y = rect.Y + hh * 2;
                    gr.FillRectangle(font_color, m_rect);
                }
            }
        }
        /// <summary>
        /// A null gr2 is a text-only pass: no bitmap is made and nothing is drawn, but
        /// m_TextCopyOfPage is still filled. SaveAllPagesAsText relies on this.
        /// </summary>
        private void Render(System.Drawing.Graphics gr2)
        {
            int width = CharWidth * 40;
            int height = CharHeight * max_line_count;
            Bitmap renderBmp = null;
            Graphics gr = null;
            if (gr2 != null)
            {
                renderBmp = new Bitmap(width, height);
                gr = Graphics.FromImage(renderBmp);
            }
            string page = m_LastPage;
            // Offset in the page string where mosaic graphic characters begin.
            int psevdo_code = MeldaTraEngine.Teletext.GetPsevdoCodepage();
            SolidBrush font_brush = new SolidBrush (Color.White);
            SolidBrush back_brush = new SolidBrush (Color.Black);
            Point point = new Point(0, 0);
            if (page == null)
            {
                if (gr != null)
                {
                    gr.FillRectangle(back_brush, 0, 0, width, height);
                    gr.Dispose();
                    renderBmp.Dispose();
                }
            }
            else
            {
                int pos = 0;
                int len = page.Length;
                Rectangle m_rect = new Rectangle(0, 0, CharWidth, CharHeight);
                // Builds the header: the page is padded on the left with underscores to three
                // characters, and the subpage is zero-padded to two. Page 5, subpage 3 shows as
                // "__5/03".
                string tmp = m_CurrentPageNumber.ToString();
                while (tmp.Length < 3)
                {
                    tmp = "_" + tmp;
                }
                string stmp = m_CurrentSubPageNumber.ToString();
                if (stmp.Length < 2) stmp = "0" + stmp;
                // The page is padded with spaces to at least 1000 characters, so a short page
                // fills its remaining cells with blanks instead of reading past its end.
                while (page.Length < 1000)
                {
                    page += "                                                     ";
                }
                for (int l = 0; l < max_line_count; l++)
                {
                    // Colours reset to white on black at each row start, so colour codes never
                    // carry into the next line.
                    back_brush.Color = Color.Black;
                    font_brush.Color = Color.White;
                    // pos runs on across rows, so row l reads characters 40*l to 40*l+39. The
                    // padding to 1000 characters covers all 25 rows.
                    for (int i = 0; i < 40 && pos < page.Length; i++, pos++)
                    {
                        int ch = page[pos];
                        // The first eight cells of row 0 are replaced by the header: cells 0–2
                        // hold the page, cell 3 holds '/', cells 4–5 hold the subpage, and cells
                        // 6–7 are blank.
                        if (l == 0 && i <= 7)
                        {
                            switch (i)
                            {
                                case 0: ch = tmp[0]; break;
                                case 1: ch = tmp[1]; break;
                                case 2: ch = tmp[2]; break;
                                case 3: ch = '/'; break;
                                case 4: ch = stmp[0]; break;
                                case 5: ch = stmp[1]; break;
                                default:
                                    ch = ' ';
                                    break;
                            }
                        }
                        // Control codes change the state for the rest of the row. For codes
                        // 0x10–0x17 the low three bits pick the foreground from the table, so 0x11
                        // gives red. Code 0x1c sets a black background, and 0x1d swaps foreground
                        // and background. The code's own cell is filled with the new background.
                        if (ch < '/')
                        {
                            Color[] _colors = new Color[]
                            {
				                Color.Black
                                ,Color.Red
                                ,Color.Green
                                ,Color.Yellow
                                ,Color.Blue
                                ,Color.Magenta
                                ,Color.Cyan
                                ,Color.White
                            };
                            switch (ch)
                            {
                                case 0x10:
                                case 0x11:
                                case 0x12:
                                case 0x13:
                                case 0x14:
                                case 0x15:
                                case 0x16:
                                case 0x17: font_brush.Color = _colors[ch & 7]; break;
                                case 0x1c: back_brush.Color = Color.Black; break;
                                case 0x1d:
                                    {
                                        Color tmpc = back_brush.Color;
                                        back_brush.Color = font_brush.Color;
                                        font_brush.Color = tmpc;
                                    }
                                    break;
                            }
                        }
                        m_rect.X = point.X;
                        m_rect.Y = point.Y;
                        if (gr != null)
                        {
                            gr.FillRectangle(back_brush, m_rect);
                        }
                        // The copy defaults to a space, so control codes and mosaic cells appear
                        // as blanks in the text copy and in saved text.
                        m_TextCopyOfPage[l, i] = ' ';
                        if (ch >= 32)
                        {
                            // Characters in the mosaic range go to DrawPsevdo with their offset
                            // and never enter the text copy; all other printable characters are
                            // drawn with the font.
                            if (ch >= psevdo_code && ch <= psevdo_code + 256)
                            {
                                if (gr != null)
                                {
                                    DrawPsevdo(ch - psevdo_code, back_brush, font_brush, gr, m_rect);
                                }
                            }
                            else
                            {
                                if (gr != null)
                                {
                                    gr.DrawString(((char)ch).ToString(), m_TeletextFont, font_brush, point);
                                }
                                m_TextCopyOfPage[l, i] = (char)ch;
                            }
                        }
                        point.X += CharWidth;
                    }
                    point.Y += CharHeight;
                    point.X = 0;
                }
                if (gr != null)
                {
                    gr.Dispose();
                    // The bitmap, sized in cells, is stretched to the control's current width and
                    // height.
                    gr2.DrawImage(renderBmp, new Rectangle(0, 0, m_ControlWidth, m_ControlHeight),
                        0, 0, width, height, GraphicsUnit.Pixel);
                    renderBmp.Dispose();
                }
            }
        }
        /// <summary>
        /// Returns the three-digit page number under a click, or -1. The click is scaled from
        /// control pixels to bitmap pixels and then to a cell. With a 480-wide control and 12-pixel
        /// cells, x=250 lands in column 20. The code moves left to the start of the digit run and
        /// then collects digits rightwards.
        /// </summary>
        public int GetNumberByClick(int x, int y)
        {
            int width = CharWidth * 40;
            int height = CharHeight * max_line_count;

            x = x * width / m_ControlWidth;
            y = y * height / m_ControlHeight;
            x /= CharWidth;
            y /= CharHeight;
            if (x >= 40 || x < 0 || y >= max_line_count || y < 0) return -1;
            if (m_LastPage == null) return -1;
            if (m_TextCopyOfPage[y, x] < '0' || m_TextCopyOfPage[y, x] > '9') return -1;
            string str = "";
            while (x >= 0 && m_TextCopyOfPage[y, x] >= '0' && m_TextCopyOfPage[y, x] <= '9')
                x--;
            x++;
            while (x < 40 && m_TextCopyOfPage[y, x] >= '0' && m_TextCopyOfPage[y, x] <= '9')
            {
                str += m_TextCopyOfPage[y, x];
                x++;
            }
            int val = GlobalResources.SafeToInt (str);
            // Only values from 100 to 999 count as page numbers; any other parsed value gives -1.
            if (val < 100 || val > 999) val = -1;
            return val;
        }
        /// <summary>
        /// Returns false only when the fetched text equals the cached page. A null fetch returns
        /// true and leaves m_LastPage null.
        /// </summary>
        public bool UpdatePage ()
        {
            string page = MeldaTraEngine.Teletext.GetPage(m_CurrentPageNumber, m_CurrentSubPageNumber);
            if (m_LastPage != null && page != null && page.CompareTo (m_LastPage) == 0) return false;
            m_LastPage = (string)page;
            return true;

        }
        public bool IsCurrentPagePressent()
        {
            return m_LastPage == null ? false : true;
        }
        /// <summary>
        /// If the requested subpage is missing, subpages 0 to count-1 are tried and the first
        /// present one is adopted without a history entry. Returns true when no page text was found
        /// at all.
        /// </summary>
        public bool RenderCurrentPage(System.Drawing.Graphics gr, int count)
        {
            m_LastPage = MeldaTraEngine.Teletext.GetPage(m_CurrentPageNumber, m_CurrentSubPageNumber);
            if (m_LastPage == null)
            {
                for (int i = 0; i < count && m_LastPage == null; i++)
                {
                    m_LastPage = MeldaTraEngine.Teletext.GetPage(m_CurrentPageNumber, i);
                    if (m_LastPage!= null)
                        m_CurrentSubPageNumber = i;
                }
            }
            Render(gr);
            return m_LastPage == null;
        }
        /// <summary>
        /// Writes the text copy from the last Render as 25 lines of 40 characters each, separated
        /// by CRLF, in UTF-16.
        /// </summary>
        public void SavePageAsText(string fname)
        {
            string text = "";
            for (int l = 0; l < max_line_count; l++)
            {
                for (int i = 0; i < 40; i++)
                {
                    text += m_TextCopyOfPage[l, i];
                }
                text += "\r\n";
            }
            System.IO.File.WriteAllText(fname, text, Encoding.Unicode);
        }
        /// <summary>
        /// Uses a separate renderer so this instance's page, history and text copy are not changed.
        /// Each present subpage is fetched and rendered text-only, and its 25 rows are written
        /// after a separator line showing page/subpage.
        /// </summary>
        public void SaveAllPagesAsText(string fname)
        {
            List<string> tot = new List<string>();
            TeletextRenderClass TeletextRender = new TeletextRenderClass();
            // The engine fills these flag arrays, indexed by page number and by subpage number.
            bool[] ttp = new bool[1000];
            bool[] ttsp = new bool[1000];
            MeldaTraEngine.Teletext.GetPresentPageArray(ttp);
            for (int page = 100; page < 900; page++)
            {
                if (ttp[page])
                {
                    MeldaTraEngine.Teletext.GetPresentSubPageArray(page, ttsp);
                    // Subpages 0..99 of pages 100..899 are included.
                    for (int subpage = 0; subpage < 100; subpage++)
                    {
                        if (ttsp[subpage])
                        {
                            tot.Add(string.Format ("----------------------------------------[{0}/{1}]", page, subpage));
                            TeletextRender.SetPageNumber(page, subpage);
                            TeletextRender.UpdatePage ();
                            TeletextRender.Render (null);
                            for (int l = 0; l < max_line_count; l++)
                            {
                                string text = "";
                                for (int i = 0; i < 40; i++)
                                {
                                    // Private fields of another instance of the same class can be
                                    // read directly in C#; this reads the grid filled by the
                                    // Render(null) call above.
                                    text += TeletextRender.m_TextCopyOfPage[l, i];
                                }
                                tot.Add(text);
                            }
                        }
                    }
                }
            }
            System.IO.File.WriteAllLines(fname, tot.ToArray(), Encoding.Unicode);
        }
    }
}
