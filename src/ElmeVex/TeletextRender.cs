/*
 * Draws one 40×25 teletext page held by the base class, either into a bitmap scaled onto a
 * caller's Graphics or, with no Graphics, only into the base class's text, colour and
 * block-graphic arrays. SetSize must run before Render, since it picks the font and measures the
 * character cell that Render uses for every cell position and for the bitmap size. Render walks
 * the page string one cell at a time, updating the foreground and background brushes from control
 * codes. It sends a set code range to DrawPsevdo, which fills parts of a 2×3 grid inside the cell.
 */
using System.Windows.Forms;
using System.Drawing;
using UIC;
using UIC.Teletext;
using UIC.AppWindows;
using UIC.DotNetViewForms;

namespace ElmeVex
{
	internal class TeletextRender : TeletextRenderBase
	{
		public TeletextRender(BaseEngine.TeletextApi api) : base (api, AppWindowsManager.ProgDVBWindow)
		{
		}
		/// <summary>
		/// Pixel size of one cell, measured from "W" in the current font; the page is 40 of these
		/// wide and 25 high.
		/// </summary>
		float _CharWidth;
		float _CharHeight;
		/// <summary>
		/// Foreground control codes 0x10–0x17 index this table by their low three bits.
		/// </summary>
		protected Color[] m_ColorsTable = 
			new Color[8] {Color.Black, Color.Red, Color.Green, Color.Yellow, Color.Blue, Color.Magenta, Color.Cyan, Color.White};	
		private Font m_TeletextFont = 
			new Font("Courier New", 12.0f, FontStyle.Bold);
			/// <summary>
			/// Установка размера отображения телетекста
			/// </summary>
        public void SetSize(int width, int height, Control c)
        {
			DisplayState ds = AppWindowsManager.ProgDVBWindow.DisplayState;
			ControlWidthDp  = ds.PixelsToDip(width);
			ControlHeightDp = ds.PixelsToDip(height);
            // The font size is the width divided by the 40 columns, e.g. width 800 gives size 20;
            // a width under 40 gives 0, so the old font is kept.
            if ((int)(width / 40.0) > 0)
            {
                m_TeletextFont.Dispose();
                m_TeletextFont = new Font("Courier New", (int)(width / 40.0), FontStyle.Bold);
            }
			Graphics gr3 = c.CreateGraphics();
			SizeF ms = gr3.MeasureString("W", m_TeletextFont, 1000, StringFormat.GenericDefault);
			CharWidthDp =  ds.PixelsToDip((_CharWidth = ms.Width));
			CharHeightDp = ds.PixelsToDip((_CharHeight = ms.Height));
            if (height > 0)
            {
                // When GetTeletextImageHeight exceeds the height, the font shrinks by that ratio.
                // E.g. width 800, image height 600, height 400: koeff 1.5, radius
                // (int)(20/1.5)=13. Sizes of 2 or less are not applied.
                if ((GetTeletextImageHeight()) > (int)(height))
                {
                    double koeff = (double)(GetTeletextImageHeight()) / ((double)(height));
                    int radius = (int)(width / 40d / koeff);
                    if (radius > 2)
                    {
                        m_TeletextFont.Dispose();
                        m_TeletextFont = new Font("Courier New", radius, FontStyle.Bold);
						ms = gr3.MeasureString ("W", m_TeletextFont, 1000, StringFormat.GenericDefault);
						CharWidthDp = ds.PixelsToDip((_CharWidth = ms.Width));
						CharHeightDp = ds.PixelsToDip((_CharHeight = ms.Height));
                    }
                }
            }
            gr3.Dispose();
        }
		/// <summary>
        /// Рисование псевдографических символов
        /// </summary>
		private int DrawPsevdo(int code, Brush back_color, Brush font_color , Graphics gr, RectangleF rect)
		{
			int ch = -1;
			// Codes 32–63 map to 0–31 and 96–127 map to 32–63, e.g. 100 → 68 → 36. Any other code
			// returns -1 and draws nothing.
			if ((code >= 32 && code <= 63) || (code >= 96 && code <= 127))
			{
				if (code > 64)
					code -= 32;
				code -= 32;
				ch = code;
				if (gr != null)
				{
					// The cell is split into 2 columns and 3 rows. Bits 1 and 2 fill the top row,
					// 4 and 8 the middle row, and 16 and 32 the bottom row, each pair left then
					// right.
					float d3 = (rect.Height + 2.0f) / 3.0f;
					float d2 = (rect.Width + 1.0f) / 2.0f;
					RectangleF rect2 = rect;
					rect2.Width = d2;
					rect2.Height = d3;
					if ((code & 1) != 0)
					{
						rect2.X = rect.X;
						rect2.Y = rect.Y;
						gr.FillRectangle(font_color, rect2);
					}
					if ((code & 2) != 0)
					{
						rect2.X = rect.X + d2;
						rect2.Y = rect.Y;
						gr.FillRectangle(font_color, rect2);
					}
					if ((code & 4) != 0)
					{
						rect2.X = rect.X;
						rect2.Y = rect.Y + d3;
						gr.FillRectangle(font_color, rect2);
					}
					if ((code & 8) != 0)
					{
						rect2.X = rect.X + d2;
						rect2.Y = rect.Y + d3;
						gr.FillRectangle(font_color, rect2);
					}
					if ((code & 16) != 0)
					{
						rect2.X = rect.X;
						rect2.Y = rect.Y + d3 * 2.0f;
						gr.FillRectangle(font_color, rect2);
					}
					if ((code & 32) != 0)
					{
						rect2.X = rect.X + d2;
						rect2.Y = rect.Y + d3 * 2.0f;
						gr.FillRectangle(font_color, rect2);
					}
				}
			}
			return ch;
		}
	
		/// <summary>
		/// Passing null updates only the text copy arrays and draws nothing.
		/// </summary>
		public override void RenderBase()
		{
			Render(null);
		}
	
	
		
		/// <summary>
		/// Отображение страницы телетекста
		/// </summary>
		public void Render(Graphics gr2)
		{
			float width  = _CharWidth * 40.0f;
			float height = _CharHeight * 25.0f;
			Bitmap telx_bmp = null;
			    Graphics gr = null;
			// Drawing goes to an off-screen bitmap of 40×25 cells, and the bitmap is scaled onto
			// gr2 at the end.
			if (gr2 != null)
			{
				telx_bmp = new Bitmap((int)width, (int)height);
				gr = Graphics.FromImage(telx_bmp);
			}
			/// Копируем в локальную переменную ссылку на последнюю заполненую страницу
			string pg = m_LastPage;
			// Characters from this value up to 0x100 above it are sent to DrawPsevdo as offsets.
			int psevdo_pos = 0xA500;
			///	Кисти рисования	
			SolidBrush br = new SolidBrush(Color.White);
			SolidBrush bk = new SolidBrush(Color.Black);
			PointF pos = new PointF(0.0f, 0.0f);
			if (pg == null)
			{
				if (gr != null)
				{
					gr.FillRectangle(bk, (float)0, 0, width, height); ///фон заполняем черным цветом
				}
			}
			else
			{
				int cnt = 0;
				int max = pg.Length;
				RectangleF rect = new RectangleF(0.0f, 0.0f, _CharWidth, _CharHeight);
				string pgn = m_CurrentPageNumber.ToString();
				while (pgn.Length < 3)
					pgn = "_" + pgn;
				string spn = m_CurrentSubPageNumber.ToString();
				if (spn.Length < 2)
					spn = "0" + spn;
				// Padding to at least 1000 characters (40×25) keeps the index within the string
				// for every cell.
				while (pg.Length < 1000)
					pg += "                                                     ";
				max = pg.Length;
				for (int row = 0; row < 25; row++)
				{
					// Colours reset at the start of each row, so control codes only affect the
					// rest of their own row.
					bk.Color = Color.Black;
					br.Color = Color.White;
					for (int col = 0; col < 40  &&  cnt < max; col++, cnt++)
					{
						/// Заполняем начало строки номером страницы
						int ch = pg[cnt];
						// The first 8 cells of row 0 show the page and subpage numbers. E.g. page
						// 5, subpage 1 becomes "__5/01" followed by two spaces.
						if (row == 0 && col <= 7)
						{
							switch (col)
							{
								case 0:
									ch = pgn[0];
									break;
								case 1:
									ch = pgn[1];
									break;
								case 2:
									ch = pgn[2];
									break;
								case 3:
									ch = '/';
									break;
								case 4:
									ch = spn[0];
									break;
								case 5:
									ch = spn[1];
									break;
								default:
									ch = ' ';
									break;
							}
						}
						// Codes below 32 still get a background fill, but nothing is drawn on
						// them.
						if (ch < 47)
						{
							switch (ch)
							{
								case 0x10:
								case 0x11:
								case 0x12:
								case 0x13:
								case 0x14:
								case 0x15:
								case 0x16:
								case 0x17:
									br.Color = m_ColorsTable[ch & '\x0007'];
									break;
								case 0x1c:
									bk.Color = Color.Black;
									break;
								case 0x1d:
									// 0x1d swaps foreground and background, so the next cells draw
									// in reverse colours.
									Color tcl = bk.Color;
									bk.Color = br.Color;
									br.Color = tcl;
									break;
							}
						}
						rect.X = (int)pos.X;
						rect.Y = (int)pos.Y;
						if (gr != null)
						{
							gr.FillRectangle(bk, rect);
						}
						// Заполняем текстовую копию страницы телетекста
						m_TextCopyOfPage[row, col] = ' ';
						m_TextCopyOfPageColors[row, col] = (TxtColor)(uint)(br).Color.ToArgb();
						m_TextCopyOfPageBkColors[row, col] = (TxtColor)(uint)(bk.Color.ToArgb());
						m_TextCopyOfPagePsevdo[row, col] = -1;
						/// Проверяем знан символа на диапазон рисуемых символов
						if (ch >= 32)
						{
							if (ch >= psevdo_pos && ch <= (psevdo_pos + 0x100))
							{
								// The 0–63 index, or -1, is stored so text consumers can rebuild
								// the block graphic.
								int p = DrawPsevdo(ch - psevdo_pos, bk, br, gr, rect);
								m_TextCopyOfPagePsevdo[row, col] = p;
							}
							else
							{
								if (gr != null)
								{
									/// Рисуем символ
									gr.DrawString(((char)ch).ToString(), m_TeletextFont, br, pos);
								}
								m_TextCopyOfPage[row, col] = (char)ch;
							}
						}
						pos.X += _CharWidth;
					}
					pos.Y += _CharHeight;
					pos.X = 0.0f;
				}
			}
			if (gr != null)
			{
				gr.Dispose();
				DisplayState ds = AppWindowsManager.ProgDVBWindow.DisplayState;
				// The bitmap is stretched to the control size stored in DIP, converted back to
				// pixels.
				gr2.DrawImage(telx_bmp, 
					new Rectangle(0, 0, ds.DipToPixels(ControlWidthDp), ds.DipToPixels(ControlHeightDp)),
					0f, 0f, width, height, GraphicsUnit.Pixel); 
				telx_bmp.Dispose();
			}
		}
	}
}
