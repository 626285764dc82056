/*
 * Holds the state a teletext renderer works on and exports pages to text or HTML files. The base
 * class fetches a page string through the teletext API, tracks the current page and subpage with a
 * back history, and maps clicks back to page numbers shown on screen. RenderBase is an empty
 * virtual that a derived renderer overrides to fill the four copy arrays with characters, colours
 * and mosaic codes. TeletextFileExport drives the cycle SetPageNumber, UpdatePage, UpdateLastPage,
 * RenderBase for each page it saves, then reads those arrays to write a plain-text grid or an HTML
 * table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;



using BaseEngine;

using UIC.AppWindows;


namespace UIC.Teletext
{
    /// <summary>
    /// This class is base class - need your own real RenderBase
    /// </summary>
    public class TeletextRenderBase
    {
        #region Colors
        /// <summary>
        /// Values are 32-bit ARGB with full alpha. The enum is based on long because 0xFF000000 and
        /// above do not fit in int. Green is the half-intensity 0x008000, matching the #008000 in
        /// the HTML styles.
        /// </summary>
        public enum TxtColor : long
        {
            Black   = 0xFF000000,
            Red     = 0xFFFF0000,
            Green   = 0xFF008000,
            Yellow  = 0xFFFFFF00,
            Blue    = 0xFF0000FF,
            Magenta = 0xFFFF00FF,
            Cyan    = 0xFF00FFFF,
            White   = 0xFFFFFFFF
        }

        /// <summary>
        /// Index order is the colour number 0 to 7. The HTML export turns index n into classes
        /// b(n+1) and f(n+1), so Cyan at index 6 becomes b7 or f7.
        /// </summary>
        public static TxtColor[] m_TxtColorsTable = new TxtColor[]
        {
            TxtColor.Black,
            TxtColor.Red,
            TxtColor.Green,
            TxtColor.Yellow,
            TxtColor.Blue,
            TxtColor.Magenta,
            TxtColor.Cyan,
            TxtColor.White
        };
        #endregion

        /// <summary>
        /// Writes the renderer's copy arrays out as files. It selects and renders each page itself,
        /// so exporting changes the renderer's current page and adds to its history.
        /// </summary>
        public class TeletextFileExport
        {
            private TeletextRenderBase m_render;
            public TeletextFileExport(TeletextRenderBase render)
            {
                m_render = render;
            }

            /// <summary>
            /// HTML support
            /// </summary>
            private void htmlAddHeader(List<string> text, int page)
            {
                text.Add("<html><head>");
                text.Add(string.Format("<title>Teletext page {0}</title>", page));
                text.Add("<meta http-equiv=\"Content-Type\" content=\"text/html; charset=UTF-8\">");
                text.Add("<style type=\"text/css\">");
                // A mosaic cell is a 2x3 table of 6px divs, 12x18 px in all. That matches the 12px
                // wide, 18px high text cell defined next, so graphic and text cells line up in the
                // grid.
                text.Add("\t.grid {margin: 0px; padding: 0px; border: none;}");
                text.Add("\t.grid td {background: #000000;}");
                text.Add("\t.grid td table td div {");
                text.Add("\t\theight: 6px;");
                text.Add("\t\twidth: 6px;");
                text.Add("\t}");
                text.Add("\t.tc {");
                text.Add("\t\ttext-align: center;");
                text.Add("\t\tfont-family: Courier New,Courier,monospace;");
                text.Add("\t\tfont-size: 16px; ");
                text.Add("\t\tfont-weight: normal;");
                text.Add("\t\theight: 18px;");
                text.Add("\t\tline-height: 18px;");
                text.Add("\t\twidth: 12px;");
                text.Add("\t\t}");
                // Classes b1..b8 and f1..f8 follow the order of m_TxtColorsTable.
                text.Add("\t.grid .b1 {background-color:black;}");
                text.Add("\t.grid .b2 {background-color:red;}");
                text.Add("\t.grid .b3 {background-color:#008000;} /* green */");
                text.Add("\t.grid .b4 {background-color:yellow;}");
                text.Add("\t.grid .b5 {background-color:blue;}");
                text.Add("\t.grid .b6 {background-color:magenta;}");
                text.Add("\t.grid .b7 {background-color:cyan;}");
                text.Add("\t.grid .b8 {background-color:white;}");
                text.Add("\t.grid .f1 {color:black;}");
                text.Add("\t.grid .f2 {color:red;}");
                text.Add("\t.grid .f3 {color:#008000;} /* green */");
                text.Add("\t.grid .f4 {color:yellow;}");
                text.Add("\t.grid .f5 {color:blue;}");
                text.Add("\t.grid .f6 {color:magenta;}");
                text.Add("\t.grid .f7 {color:cyan;}");
                text.Add("\t.grid .f8 {color:white;}");
                text.Add("</style>");
                text.Add("</head><body>");
            }
            private void htmlAddTail(List<string> text)
            {
                text.Add("<I> exported from <a href=\"https://www.tvsoftware.example/\">ProgDVB</a></I>");
                text.Add("</body>");
                text.Add("</html>");
            }
            private string htmlColorToString(TxtColor c, bool is_back)
            {
                // Green (index 2) gives " b3" or " f3". The leading space lets the result be
                // appended straight after another class name. A colour outside the table gives no
                // class at all.
                int index = Array.IndexOf(TeletextRenderBase.m_TxtColorsTable, c);
                if (index < 0)
                {
                    return "";
                }
                return string.Format(" {0}{1}", is_back ? 'b' : 'f', index+1);
            }
            private string htmlAddChar(List<string> text, char ch, TxtColor font_Color, TxtColor back_Color)
            {
                // A space draws no glyph, so it needs no foreground class. A black background
                // needs no class either, because grid cells already default to #000000.
                string str_f = ch != ' ' ? this.htmlColorToString(font_Color, false) : "";
                string str_b = back_Color != TxtColor.Black ? this.htmlColorToString(back_Color, true) : "";
                return string.Format("<td><div class=\"tc{0}{1}\">{2}</div></td>", str_f, str_b, ch);
            }
            private string htmlAddNSpaceChar(List<string> text, int count, TxtColor back_Color)
            {
                // One cell spans a whole run of equal spaces, so a blank stretch of a row costs
                // one element instead of count.
                return string.Format("<td class=\"tc{0}\" colspan=\"{1}\">&nbsp;</td>", this.htmlColorToString(back_Color, true), count);
            }
            private string htmlAddGraphChar(List<string> text, int ch, TxtColor font_Color, TxtColor back_Color)
            {
                // Text cells carry -1 and produce no output here.
                if (ch < 0) return "";
                string res = "<td><table cellspacing=\"0\" cellpadding=\"0\">";
                // The six low bits of ch form a 2x3 block, read low bit first: left then right,
                // top row down. For ch = 5 (binary 000101) the top-left and middle-left blocks
                // take the foreground colour and the other four take the background. Both colours
                // are written as background classes because each block is a filled div.
                for (int j = 0; j < 3; j++)
                {
                    res += "<tr>";
                    for (int i = 0; i < 2; i++)
                    {
                        TxtColor cl = ((ch & 1) != 0) ? font_Color : back_Color;
                        string cs = cl != TxtColor.Black ? string.Format(" class=\"{0}\"", this.htmlColorToString(cl, true)) : "";
                        res += string.Format("<td><div{0}></div></td>", cs);
                        ch >>= 1;
                    }
                    res += "</tr>";
                }
                return res + "</table></td>";
            }

            private void textCreateTextPage(List<string> text)
            {
                // Only the first MAX_LINE_COUNT rows are written, although the arrays hold five
                // more.
                for (int i = 0; i < MAX_LINE_COUNT; i++)
                {
                    string str = "";
                    for (int j=0;j<40;j++)
                    {
                        str += m_render.m_TextCopyOfPage[i, j];
                    }
                    text.Add(str);
                }
            }

            private void htmlCreateHtmlPage(List<string> text)
            {
                //prepare
                for(int i=0;i<MAX_LINE_COUNT;i++)
                {
                    for(int j=0;j<40;j++)
                    {
                        // This pass rewrites the renderer's arrays in place, so they stay changed
                        // until the next RenderBase. Code 0 lights no block and becomes a plain
                        // space. Code 63 lights all six; it becomes a space with foreground and
                        // background swapped, so the full block shows as background fill.
                        int ch = m_render.m_TextCopyOfPagePseudo[i, j];
                        if(ch==0) //simple space to not graph
                        {
                            m_render.m_TextCopyOfPagePseudo[i, j] = -1;
                            m_render.m_TextCopyOfPage[i, j] = ' ';
                        }
                        if(ch==63) //\u2588 invert!!!
                        { 
                            m_render.m_TextCopyOfPagePseudo[i, j] = -1;
                            m_render.m_TextCopyOfPage[i, j] = ' ';
                            TxtColor t= m_render.m_TextCopyOfPageBkColors[i, j];
                            m_render.m_TextCopyOfPageBkColors[i, j]= m_render.m_TextCopyOfPageColors[i, j];
                            m_render.m_TextCopyOfPageColors[i, j] = t;
                        }
                    }
                }

                //process
                text.Add("<table class=\"grid\" cellspacing=\"0\" cellpadding=\"0\">");
                for (int i = 0; i < MAX_LINE_COUNT; i++)
                {
                    text.Add("<tr>");
                    for (int j = 0; j < 40; j++)
                    {
                        TxtColor font_Color = m_render.m_TextCopyOfPageColors[i, j];
                        TxtColor back_Color = m_render.m_TextCopyOfPageBkColors[i, j];
                        int pseudo = m_render.m_TextCopyOfPagePseudo[i, j];
                        // Mosaic cells are written one by one; only text cells take part in
                        // merging.
                        if (pseudo >= 0)
                        {
                            text.Add(this.htmlAddGraphChar(text, m_render.m_TextCopyOfPagePseudo[i, j], font_Color, back_Color));
                            continue;
                        }
                        char ch = m_render.m_TextCopyOfPage[i, j];
                        int n = 1;
                        // A space starts a run, and each following cell joins it while it is a
                        // non-mosaic space with the same foreground and background. j is advanced
                        // past every joined cell. With spaces in columns 10 to 14, one cell with
                        // colspan 5 is written and the loop resumes at column 15.
                        if (ch == ' ')
                        {
                            for (int n1 = j + 1; n1 < 40; n1++)
                            {
                                if (m_render.m_TextCopyOfPage[i, n1] == ' ' 
                                    && m_render.m_TextCopyOfPagePseudo[i, n1] == -1 
                                    && m_render.m_TextCopyOfPageColors[i, n1] == font_Color
                                    && m_render.m_TextCopyOfPageBkColors[i, n1]== back_Color)
                                {
                                    n++;
                                    j++;
                                }
                                else
                                    break;
                            }
                        }
                        if (n == 1)
                        {
                            text.Add(this.htmlAddChar(text, ch, font_Color, back_Color));
                        }
                        else
                        {
                            text.Add(this.htmlAddNSpaceChar(text, n, back_Color));
                        }
                    }
                    text.Add("</tr>");
                }
                text.Add("</table><BR>");
            }

            /// <summary>
            /// The extension, compared without case, picks the format. .html or .htm gives HTML
            /// written as UTF-8; anything else gives plain text written with Encoding.Unicode
            /// (UTF-16).
            /// </summary>
            public void SavePageAs(string fname, int page, int subpage)
            {
                List<String> text = new List<String>();
                string ext = Path.GetExtension(fname).ToLower();
                bool isHtml = ext == ".html" || ext == ".htm";

                if (isHtml)
                {
                    this.htmlAddHeader(text, page);
                }

                // The order matters. SetPageNumber clears the cached page. UpdatePage and
                // UpdateLastPage(0) fetch it for exactly this subpage, since a count of 0 means no
                // fallback. Only then can RenderBase fill the arrays the writers read.
                m_render.SetPageNumber(page, subpage);
                m_render.UpdatePage();
                m_render.UpdateLastPage(0);
                m_render.RenderBase();
                if (isHtml)
                {
                    htmlCreateHtmlPage(text);
                }
                else
                {
                    textCreateTextPage(text);
                }

                if (isHtml)
                {
                    htmlAddTail(text);
                    File.WriteAllLines(fname, text.ToArray(), Encoding.UTF8);
                }
                else
                {
                    File.WriteAllLines(fname, text.ToArray(), Encoding.Unicode);
                }
            }
            /// <summary>
            /// Renders, in order, every page from 100 to 899 and every subpage from 0 to 99 that
            /// the API reports present. HTML goes to one file per page: dump.html gives
            /// dump.150.html holding every subpage of page 150. Text collects all subpages in the
            /// single file fname, each after a separator line ending in [150/3].
            /// </summary>
            public void SaveAllPagesAs(string fname)
            {
                List<String> text = new List<String>();
                string ext = Path.GetExtension(fname).ToLower();
                bool isHtml = ext == ".html" || ext == ".htm";
                string fname1 = Path.Combine(Path.GetDirectoryName(fname), Path.GetFileNameWithoutExtension(fname));

                bool[] presentPages = new bool[1000];
                bool[] presentSubPages = new bool[1000];

                int pages = 0;
                m_render._TeletextApi.GetPresentPageArray(presentPages);
                for (int i = 100; i < 900; i++)
                {
                    if (!presentPages[i])
                        continue;
                    m_render._TeletextApi.GetPresentSubPageArray(i, presentSubPages);

                    if (isHtml)
                    {
                        this.htmlAddHeader(text, i);
                    }

                    for (int j=0;j<100;j++)
                    {
                        if (!presentSubPages[j])
                            continue;
                        m_render.SetPageNumber(i, j);
                        m_render.UpdatePage();
                        m_render.UpdateLastPage(0);
                        m_render.RenderBase();
                        ++pages;

                        if (isHtml)
                        {
                            this.htmlCreateHtmlPage(text);
                        }
                        else
                        {
                            text.Add(String.Format("----------------------------------------[{0}/{1}]", i, j));
                            this.textCreateTextPage(text);
                        }
                    }
                    if (isHtml)
                    {
                        string fname2 = String.Format("{0}.{1}{2}", fname1, i, ext);
                        this.htmlAddTail(text);
                        File.WriteAllLines(fname2, text.ToArray(), Encoding.UTF8);
                        // Clearing here starts the next page's file from an empty list.
                        text.Clear();
                    }
                }

                if (!isHtml)
                {
                    File.WriteAllLines(fname, text.ToArray(), Encoding.Unicode);
                }
            }
        }


        /// <summary>
        /// Control size is kept in device-independent units; the owner window's display state
        /// converts it to pixels for the image.
        /// </summary>
        public int GetTeletextImageWidth()
        {
            return OwnerAppWindow.DisplayState.DipToPixels(ControlWidthDp);
        }

        public int GetTeletextImageHeight()
        {
            return OwnerAppWindow.DisplayState.DipToPixels(ControlHeightDp);
        }


        /// <summary>
        /// Size of one character cell in DIPs. At these values the full grid is 40 x 12 = 480 wide
        /// and 25 x 15 = 375 high.
        /// </summary>
        public float CharWidthDp = 12;
        public float CharHeightDp = 15;
        public float LeftBorderDp = 0;
        public float TopBorderDp = 0;
        public float ControlWidthDp = 300;
        public float ControlHeightDp = 300;
        /// <summary>
        /// Rows per page. The copy arrays below get five extra rows, which the code here never
        /// reads.
        /// </summary>
        public const int MAX_LINE_COUNT = 25;
        private TeletextApi _TeletextApi;
        private AppWindow OwnerAppWindow;

        public int m_CurrentPageNumber = 100;
        public int m_CurrentSubPageNumber = 0;
        /// <summary>
        /// Last page string fetched from the API. Null means the current page has not been fetched
        /// or is not present.
        /// </summary>
        public string m_LastPage = null;
        /// <summary>
        /// Per-cell data filled by RenderBase and indexed [row, column]. The four arrays hold the
        /// character, its foreground and background colours, and a mosaic code 0 to 63, or -1 for a
        /// text cell.
        /// </summary>
        public char[,] m_TextCopyOfPage = new char[MAX_LINE_COUNT + 5, 40];
        public TxtColor[,] m_TextCopyOfPageColors = new TxtColor[MAX_LINE_COUNT + 5, 40];
        public TxtColor[,] m_TextCopyOfPageBkColors = new TxtColor[MAX_LINE_COUNT + 5, 40];
        public int[,] m_TextCopyOfPagePseudo = new int[MAX_LINE_COUNT + 5, 40];

        /// <summary>
        /// Passed by reference to every GetPage call, so the API can read and update it.
        /// </summary>
        public int m_NumberOfUpdate = -1;

        /// <summary>
        /// Each entry is page * 100 + subpage, so page 150 subpage 3 is stored as 15003.
        /// </summary>
        private List<int> m_History = new List<int>();

        public TeletextRenderBase(TeletextApi api, AppWindow ownerAppWindow)
        {
            this.OwnerAppWindow = ownerAppWindow;
            this.CharHeightDp = 15;
            this.CharWidthDp = 12;
            this._TeletextApi = api;
        }

        public virtual void RenderBase()
        {
        }

        private void History_Push(int page, int subpage)
        {
            int res = page * 100 + subpage;
            m_History.Add(res);
        }

        /// <summary>
        /// History holds pages in the order they were visited; each step back drops the newest
        /// entry and moves to the one before it. The page it moves to is pushed again by
        /// SetPageNumber. Returns false when fewer than two entries exist.
        /// </summary>
        public bool HistoryBack()
        {
            if (m_History.Count < 2) return false;

            m_History.RemoveAt(m_History.Count - 1);
            int res = m_History[m_History.Count - 1];
            m_History.RemoveAt(m_History.Count - 1);

            // Decodes 15003 back into page 150, subpage 3.
            int first = res / 100;
            int second = res % 100;

            this.SetPageNumber(first, second);

            return true;
        }

        public void SetPageNumber(int page, int subpage)
        {
            // Clearing the cache makes the next UpdatePage report a change, even when the content
            // is the same. History grows only when the page or subpage differs, so reselecting the
            // current page adds no entry.
            m_LastPage = null;
            if(page!= m_CurrentPageNumber || m_CurrentSubPageNumber != subpage)
            {
                History_Push(page, subpage);
            }
            m_CurrentSubPageNumber = subpage;
            m_CurrentPageNumber = page;
        }

        public int GetCurrentPageNumber()
        {
            return m_CurrentPageNumber;
        }

        public int GetCurrentSubPageNumber()
        {
            return m_CurrentSubPageNumber;
        }

        /// <summary>
        /// Returns the page number under the click, or -1 in four cases: the click is outside the
        /// grid, no page is shown, the cell is not a digit, or the digit run is outside 100 to 999.
        /// </summary>
        public int GetNumberByClick(float xdib, float ydib)
        {
            xdib -= LeftBorderDp;
            ydib -= TopBorderDp;
            // The click comes in control DIPs; the render stretches the 40x25 character grid to the
            // control, so the click is scaled back to the grid.
            float width = CharWidthDp * 40;
            float height = CharHeightDp * MAX_LINE_COUNT;
            xdib = xdib * width / ControlWidthDp;
            ydib = ydib * height / ControlHeightDp;

            // With the default sizes, a click at (150, 30) scales to (240, 37.5) and lands in
            // column 20, row 2. Here i is the column and j the row, the reverse of the array
            // order.
            int i = (int)(xdib / CharWidthDp);
            int j = (int)(ydib / CharHeightDp);
            if (!(i < 40 && i >= 0 && j < MAX_LINE_COUNT && j>=0))
                return -1;
            if (m_LastPage == null) { return -1; }
            if (m_TextCopyOfPage[j, i] < '0' || m_TextCopyOfPage[j, i] > '9') return -1;

            // From the clicked digit the scan walks left to the start of the digit run, then
            // collects it to the right. In a row reading "see 201-205", a click on the 0 yields
            // 201. A run such as 1234 fails the range check.
            string res = "";
            while (i >= 0 && m_TextCopyOfPage[j, i] >= '0' && m_TextCopyOfPage[j, i] <= '9') i--;
            i++;
            while (i < 40 && m_TextCopyOfPage[j, i] >= '0' && m_TextCopyOfPage[j, i] <= '9')
            {
                res += m_TextCopyOfPage[j, i];
                i++;
            }
            int no = Tools.MyStrings.SafeToInt(res);
            if (no < 100 || no > 999) no = -1;
            return no;
        }

        public bool UpdatePage()
        {
            string page = _TeletextApi.GetPage(m_CurrentPageNumber, m_CurrentSubPageNumber, ref m_NumberOfUpdate);
            // Returns true only when the content changed. GetPage may return null when the page is
            // no longer present.
            if (m_LastPage != null && page != null && page.CompareTo(m_LastPage) == 0)
            {
                return false;
            }
            m_LastPage = page;
            return true;
        }

        public bool IsCurrentPagePresent()
        {
            return m_LastPage != null;
        }

        /// <summary>
        /// Refetches the current subpage. If it is missing, subpages 0 to count-1 are tried and the
        /// first present one becomes current, without a history entry. With count 3, subpage 5
        /// missing and subpage 1 present, it switches to 1. With count 0, m_LastPage may stay null.
        /// </summary>
        public void UpdateLastPage(int count)
        {
            m_LastPage = _TeletextApi.GetPage(m_CurrentPageNumber, m_CurrentSubPageNumber, ref m_NumberOfUpdate);
            if (m_LastPage == null)
            {
                for (int i = 0; i < count && m_LastPage == null; i++)
                {
                    m_LastPage = _TeletextApi.GetPage(m_CurrentPageNumber, i, ref m_NumberOfUpdate);
                    if (m_LastPage != null)
                        m_CurrentSubPageNumber = i;
                }
            }
        }
    }
}
