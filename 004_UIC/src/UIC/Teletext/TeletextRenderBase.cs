/*
 * Holds the state of one teletext view: the current page and subpage, a navigation history, the
 * last page text fetched from TeletextApi, and 25×40 character, colour and mosaic grids. Callers
 * set a page with SetPageNumber, fetch its text with UpdatePage or UpdateLastPage, then call the
 * virtual RenderBase. The grids are read afterwards by GetNumberByClick, which turns a tap on a
 * run of digits into a page number. They are also read by the nested TeletextFileExport, which
 * drives that same sequence to write one page or every present page as plain text or an HTML
 * table.
 */
using BaseEngine;
using CPC.Customization;
using System;
using System.Collections.Generic;
using System.IO;
using UIC.AppWindows;

namespace UIC.Teletext {
	public class TeletextRenderBase {
		/// <summary>
		/// The eight teletext colours, in the index order used by m_TxtColorsTable.
		/// </summary>
		public enum TxtColor : long {
			Black = 4278190080L,
			Red = 4294901760L,
			Green = 4278255360L,
			Yellow = 4294967040L,
			Blue = 4278190335L,
			Magenta = 4294902015L,
			Cyan = 4278255615L,
			White = 4294967295L
		}
		private TeletextApi _TeletextApi;
		public const int MAX_LINE_COUNT = 25;
		/// <summary>
		/// The index in this table plus one gives the CSS class number in exports, so Green at
		/// index 2 becomes "f3" or "b3".
		/// </summary>
		public static TeletextRenderBase.TxtColor[] m_TxtColorsTable = new TeletextRenderBase.TxtColor[]{ 
			TeletextRenderBase.TxtColor.Black, TeletextRenderBase.TxtColor.Red
			, TeletextRenderBase.TxtColor.Green, TeletextRenderBase.TxtColor.Yellow
			, TeletextRenderBase.TxtColor.Blue, TeletextRenderBase.TxtColor.Magenta
			, TeletextRenderBase.TxtColor.Cyan, TeletextRenderBase.TxtColor.White
		};
		public float LeftBorderDp;
		public float TopBorderDp;
		public float CharWidthDp = 12f;
		public float CharHeightDp = 15f;
		public float ControlWidthDp = 300f;
		public float ControlHeightDp = 300f;
		public int GetTeletextImageWidth() {
			return this.OwnerAppWindow.DisplayState.DipToPixels(this.ControlWidthDp);
		}
		public int GetTeletextImageHeight() {
			return this.OwnerAppWindow.DisplayState.DipToPixels(this.ControlHeightDp);
		}
		public int m_CurrentSubPageNumber;
		public int m_CurrentPageNumber = 100;
		private List<int> m_History = new List<int>();
		public string m_LastPage;
		/// <summary>
		/// Row and column order is [line, column]; 30 rows are allocated but only MAX_LINE_COUNT
		/// lines of 40 columns are read.
		/// </summary>
		public char[,] m_TextCopyOfPage = new char[30, 40];
		public TeletextRenderBase.TxtColor[,] m_TextCopyOfPageColors = new TeletextRenderBase.TxtColor[30, 40];
		public TeletextRenderBase.TxtColor[,] m_TextCopyOfPageBkColors = new TeletextRenderBase.TxtColor[30, 40];
		/// <summary>
		/// Per cell, -1 marks a normal character and values 0–63 a mosaic cell whose six low bits
		/// are the lit blocks.
		/// </summary>
		public int[,] m_TextCopyOfPagePsevdo = new int[30, 40];
		/// <summary>
		/// Passed by ref to every GetPage call so the API can update it.
		/// </summary>
		public int m_NumberOfUpdate = -1;
		private AppWindow OwnerAppWindow;
		public class TeletextFileExport {
			private TeletextRenderBase m_render;
			public TeletextFileExport(TeletextRenderBase render) {
				this.m_render = render;
			}
			/// <summary>
			/// The CSS defines classes f1–f8 and b1–b8 matching m_TxtColorsTable, plus a 6×6 px
			/// block size for mosaic sub-cells.
			/// </summary>
			private void htmlAddHeader(List<string> text, int page) {
				text.Add("<html><head>");
				text.Add(string.Format("<title>Teletext page {0}</title>", page));
				text.Add("<meta http-equiv=\"Content-Type\" content=\"text/html; charset=UTF-8\">");
				text.Add("<style type=\"text/css\">");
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
			private void htmlAddTail(List<string> text) {
				text.Add("<I> exported from <a href=\"https://www.tvviewer.example/\">MeldaTra</a></I>");
				text.Add("</body>");
				text.Add("</html>");
			}
			private string htmlColorToString(TeletextRenderBase.TxtColor c, bool is_back) {
				// Colours not in the table yield an empty string, so no class is emitted.
				int nn = Array.IndexOf<TeletextRenderBase.TxtColor>(TeletextRenderBase.m_TxtColorsTable, c);
				if (nn < 0) {
					return "";
				}
				return string.Format(" {0}{1}", is_back ? "b" : "f", nn + 1);
			}
			private string htmlAddChar(List<string> text, char ch, TeletextRenderBase.TxtColor font_Color, TeletextRenderBase.TxtColor back_Color) {
				// A space gets no foreground class and a black background gets no background
				// class, which keeps the default black cell.
				string s1 = ((ch == ' ') ? "" : this.htmlColorToString(font_Color, false));
				string s2 = ((back_Color == TeletextRenderBase.TxtColor.Black) ? "" : this.htmlColorToString(back_Color, true));
				return string.Format("<td><div class=\"tc{0}{1}\">{2}</div></td>", s1, s2, ch);
			}
			private string htmlAddNSpaceChar(List<string> text, int count, TeletextRenderBase.TxtColor back_Color) {
				return string.Format("<td class=\"tc{0}\" colspan=\"{1}\">&nbsp;</td>", this.htmlColorToString(back_Color, true), count);
			}
			/// <summary>
			/// Draws a mosaic cell as a 3×2 table consuming the low bit first, left to right and
			/// top to bottom; for example 5 (binary 101) lights the top-left and middle-left
			/// blocks.
			/// </summary>
			private string htmlAddGraphChar(List<string> text, int ch, TeletextRenderBase.TxtColor font_Color, TeletextRenderBase.TxtColor back_Color) {
				if (ch < 0) {
					return "";
				}
				string s = "<td><table cellspacing=\"0\" cellpadding=\"0\">";
				for (int y = 0; y < 3; y++) {
					s += "<tr>";
					for (int x = 0; x < 2; x++) {
						TeletextRenderBase.TxtColor cc = (((ch & 1) != 0) ? font_Color : back_Color);
						string s2 = ((cc == TeletextRenderBase.TxtColor.Black) ? "" : string.Format(" class=\"{0}\"", this.htmlColorToString(cc, true)));
						s += string.Format("<td><div{0}></div></td>", s2);
						ch >>= 1;
					}
					s += "</tr>";
				}
				return s + "</table></td>";
			}
			/// <summary>
			/// Writes each line's 40 characters exactly, including trailing spaces.
			/// </summary>
			private void textCreateTextPage(List<string> text) {
				for (int nn = 0; nn < TeletextRenderBase.MAX_LINE_COUNT; nn++) {
					string s = "";
					for (int i = 0; i < 40; i++) {
						s += this.m_render.m_TextCopyOfPage[nn, i].ToString();
					}
					text.Add(s);
				}
			}
			private void htmlCreateHmtlPage(List<string> text) {
				// This pre-pass changes the render's grids in place: an empty mosaic (0) becomes a
				// plain space, and a full one (63) becomes a space with foreground and background
				// swapped, so it is drawn as a solid background cell.
				for (int nn = 0; nn < TeletextRenderBase.MAX_LINE_COUNT; nn++) {
					for (int i = 0; i < 40; i++) {
						int ts = this.m_render.m_TextCopyOfPagePsevdo[nn, i];
						if (ts == 0) {
							this.m_render.m_TextCopyOfPagePsevdo[nn, i] = -1;
							this.m_render.m_TextCopyOfPage[nn, i] = ' ';
						}
						if (ts == 63) {
							this.m_render.m_TextCopyOfPagePsevdo[nn, i] = -1;
							this.m_render.m_TextCopyOfPage[nn, i] = ' ';
							TeletextRenderBase.TxtColor cc = this.m_render.m_TextCopyOfPageBkColors[nn, i];
							this.m_render.m_TextCopyOfPageBkColors[nn, i] = this.m_render.m_TextCopyOfPageColors[nn, i];
							this.m_render.m_TextCopyOfPageColors[nn, i] = cc;
						}
					}
				}
				text.Add("<table class=\"grid\" cellspacing=\"0\" cellpadding=\"0\">");
				for (int nn = 0; nn < TeletextRenderBase.MAX_LINE_COUNT; nn++) {
					text.Add("<tr>");
					for (int i = 0; i < 40; i++) {
						TeletextRenderBase.TxtColor font_Color = this.m_render.m_TextCopyOfPageColors[nn, i];
						TeletextRenderBase.TxtColor back_Color = this.m_render.m_TextCopyOfPageBkColors[nn, i];
						if (this.m_render.m_TextCopyOfPagePsevdo[nn, i] >= 0) {
							text.Add(this.htmlAddGraphChar(text, this.m_render.m_TextCopyOfPagePsevdo[nn, i], font_Color, back_Color));
						}
						else {
							char ch = this.m_render.m_TextCopyOfPage[nn, i];
							int count = 1;
							// Consecutive spaces with the same colours and no mosaic merge into
							// one cell with colspan; the loop advances i past the cells it
							// absorbs.
							if (ch == ' ') {
								for (int j = i + 1; j < 40; j++) {
									if (this.m_render.m_TextCopyOfPage[nn, j] != ' ' || this.m_render.m_TextCopyOfPagePsevdo[nn, j] != -1 || this.m_render.m_TextCopyOfPageColors[nn, j] != font_Color || this.m_render.m_TextCopyOfPageBkColors[nn, j] != back_Color) {
										break;
									}
									count++;
									i++;
								}
							}
							if (count != 1) {
								text.Add(this.htmlAddNSpaceChar(text, count, back_Color));
							}
							else {
								text.Add(this.htmlAddChar(text, ch, font_Color, back_Color));
							}
						}
					}
					text.Add("</tr>");
				}
				text.Add("</table><BR>");
			}
			/// <summary>
			/// The extension chooses the format: .html or .htm gives UTF-8 HTML, and anything else
			/// gives UTF-16 plain text.
			/// </summary>
			public void SavePageAs(string fname, int page, int subpage) {
				List<string> text = new List<string>();
				string fileExt = Path.GetExtension(fname).ToLower();
				bool is_html = fileExt == ".html" || fileExt == ".htm";
				if (is_html) {
					this.htmlAddHeader(text, page);
				}
				// This also records the page in the navigation history when it differs from the
				// current one, and the grids are read only after RenderBase has run.
				this.m_render.SetPageNumber(page, subpage);
				this.m_render.UpdatePage();
				// Fetches the page text again with no subpage fallback, because count is 0.
				this.m_render.UpdateLastPage(0);
				this.m_render.RenderBase();
				if (is_html) {
					this.htmlCreateHmtlPage(text);
				}
				else {
					this.textCreateTextPage(text);
				}
				if (is_html) {
					this.htmlAddTail(text);
					File.WriteAllLines(fname, text.ToArray(), System.Text.Encoding.UTF8);
					return;
				}
				File.WriteAllLines(fname, text.ToArray(), System.Text.Encoding.Unicode);
			}
			public void SaveAllPagesAs(string fname) {
				List<string> text = new List<string>();
				string fileExt = Path.GetExtension(fname).ToLower();
				bool is_html = fileExt == ".html" || fileExt == ".htm";
				// Uses the platform path separator. Each HTML page is written as name.<page>.ext,
				// for example out.101.html.
				string fileNoExt = Path.Combine(Path.GetDirectoryName(fname), Path.GetFileNameWithoutExtension(fname));
				// The API fills flags indexed by page number, and only pages 100–899 and subpages
				// 0–99 are visited.
				bool[] present_pg = new bool[1000];
				bool[] present_sub = new bool[1000];
				int cnt = 0;
				this.m_render._TeletextApi.GetPresentPageArray(present_pg);
				for (int pg = 100; pg < 900; pg++) {
					if (present_pg[pg]) {
						this.m_render._TeletextApi.GetPresentSubPageArray(pg, present_sub);
						// HTML output keeps all subpages of one page in a single file and clears
						// the buffer after writing it, while text output collects everything under
						// separator lines like "----[101/2]" and writes once at the end.
						if (is_html) {
							this.htmlAddHeader(text, pg);
						}
						for (int sub = 0; sub < 100; sub++) {
							if (present_sub[sub]) {
								this.m_render.SetPageNumber(pg, sub);
								this.m_render.UpdatePage();
								this.m_render.UpdateLastPage(0);
								this.m_render.RenderBase();
								cnt++;
								if (is_html) {
									this.htmlCreateHmtlPage(text);
								}
								else {
									text.Add(string.Format("----------------------------------------[{0}/{1}]", pg, sub));
									this.textCreateTextPage(text);
								}
							}
						}
						if (is_html) {
							string subpageFName = string.Format("{0}.{1}{2}", fileNoExt, pg, fileExt);
							this.htmlAddTail(text);
							File.WriteAllLines(subpageFName, text.ToArray(), System.Text.Encoding.UTF8);
							text.Clear();
						}
					}
				}
				if (!is_html) {
					File.WriteAllLines(fname, text.ToArray(), System.Text.Encoding.Unicode);
				}
			}
		}
		public TeletextRenderBase(TeletextApi api, AppWindow ownerAppWindow) {
			this.OwnerAppWindow = ownerAppWindow;
			this.CharHeightDp = 15f;
			this.CharWidthDp = 12f;
			this._TeletextApi = api;
		}
		public virtual void RenderBase() {
		}
		/// <summary>
		/// Encodes an entry as page*100+subpage, for example page 101 subpage 2 becomes 10102.
		/// </summary>
		private void History_Pust(int page, int subpage) {
			int newSubPageNumber = page * 100 + subpage;
			this.m_History.Add(newSubPageNumber);
		}
		public bool HistoryBack() {
			if (this.m_History.Count < 2) {
				return false;
			}
			// Removes the most recent entry and then navigates to the one before it.
			// SetPageNumber then appends the target again.
			this.m_History.RemoveAt(this.m_History.Count - 1);
			int subpage = this.m_History[this.m_History.Count - 1];
			this.m_History.RemoveAt(this.m_History.Count - 1);
			// Decodes the entry, for example 10102 gives page 101 and subpage 2.
			int page = subpage / 100;
			int num = subpage % 100;
			this.SetPageNumber(page, num);
			return true;
		}
		public void SetPageNumber(int page, int subpage) {
			// Clearing the text makes IsCurrentPagePresent false and makes click lookup return -1
			// until the page is fetched again.
			this.m_LastPage = null;
			// Re-selecting the current page adds no history entry.
			if (page != this.m_CurrentPageNumber || this.m_CurrentSubPageNumber != subpage) {
				this.History_Pust(page, subpage);
			}
			this.m_CurrentSubPageNumber = subpage;
			this.m_CurrentPageNumber = page;
		}
		public int GetCurrentPageNumber() {
			return this.m_CurrentPageNumber;
		}
		public int GetCurrentSubPageNumber() {
			return this.m_CurrentSubPageNumber;
		}
		/// <summary>
		/// Converts a tap in dp to a grid cell and returns the 100–999 number written there, or -1.
		/// </summary>
		public int GetNumberByClick(float xdib, float ydib) {
			xdib -= this.LeftBorderDp;
			ydib -= this.TopBorderDp;
			// On Android the control is scaled to the grid; with 12 dp characters the grid is 480
			// dp wide, so x=150 in a 300 dp control becomes 240 and lands in column 20.
			if (GlobalCPC.CpcPlatform == ECPCPlatforms.ANDROID) {
				float f1 = this.CharWidthDp * 40f;
				float f2 = this.CharHeightDp * (float)TeletextRenderBase.MAX_LINE_COUNT;
				xdib = xdib * f1 / this.ControlWidthDp;
				ydib = ydib * f2 / this.ControlHeightDp;
			}
			int x = (int)(xdib / this.CharWidthDp);
			int y = (int)(ydib / this.CharHeightDp);
			if (x >= 40 || x < 0 || y >= TeletextRenderBase.MAX_LINE_COUNT || y < 0) {
				return -1;
			}
			if (this.m_LastPage == null) {
				return -1;
			}
			if (this.m_TextCopyOfPage[y, x] < '0' || this.m_TextCopyOfPage[y, x] > '9') {
				return -1;
			}
			string s = "";
			// Walks left to the first digit of the run, then collects the digits rightward, so a
			// tap on any digit of "123" yields 123.
			while (x >= 0 && this.m_TextCopyOfPage[y, x] >= '0' && this.m_TextCopyOfPage[y, x] <= '9') {
				x--;
			}
			x++;
			while (x < 40 && this.m_TextCopyOfPage[y, x] >= '0' && this.m_TextCopyOfPage[y, x] <= '9') {
				s += this.m_TextCopyOfPage[y, x].ToString();
				x++;
			}
			int num = Tools.MyStrings.SafeToInt(s);
			// Runs shorter or longer than three digits fall outside 100–999 and are rejected.
			if (num < 100 || num > 999) {
				num = -1;
			}
			return num;
		}
		public bool UpdatePage() {
			// GetPage can also advance m_NumberOfUpdate through the ref argument.
			string s = this._TeletextApi.GetPage(this.m_CurrentPageNumber, this.m_CurrentSubPageNumber, ref this.m_NumberOfUpdate);
			// Returns true only when the page text changed. GetPage may return null when the page
			// is no longer present.
			if (this.m_LastPage != null && s != null && s.CompareTo(this.m_LastPage) == 0) {
				return false;
			}
			this.m_LastPage = s;
			return true;
		}
		public bool IsCurrentPagePresent() {
			return this.m_LastPage != null;
		}
		/// <summary>
		/// If the requested subpage is missing, tries subpages 0 to count-1 and switches to the
		/// first one found; with count 0 no fallback is tried.
		/// </summary>
		public void UpdateLastPage(int count) {
			this.m_LastPage = this._TeletextApi.GetPage(this.m_CurrentPageNumber, this.m_CurrentSubPageNumber, ref this.m_NumberOfUpdate);
			if (this.m_LastPage == null) {
				for (int nn = 0; nn < count && this.m_LastPage == null; nn++) {
					this.m_LastPage = this._TeletextApi.GetPage(this.m_CurrentPageNumber, nn, ref this.m_NumberOfUpdate);
					if (this.m_LastPage != null) {
						this.m_CurrentSubPageNumber = nn;
					}
				}
			}
		}
	}
}
