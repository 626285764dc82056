/*
 * Renders a teletext page held by the base class as a 40 by 25 grid of cells. It also fills
 * per-cell copies of the text, colours and block-graphic patterns. SetSize must run first: it
 * picks a Courier New size from the control width, measures one cell and shrinks the font if the
 * page would be taller than the control. Render walks the page string cell by cell, keeping
 * foreground and background brushes that control codes change, and draws characters or 2x3 block
 * patterns into an off-screen bitmap. It then stretches that bitmap onto the caller's Graphics,
 * while RenderBase runs the same pass without drawing.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ElmeVex
{
    internal class TeletextRender : UIC.Teletext.TeletextRenderBase
    {
        /// <summary>
        /// Pixel size of one cell as measured in SetSize; both stay zero until SetSize has been
        /// called, and Render sizes its bitmap from them.
        /// </summary>
        float _CharWidth, _CharHeight;
        /// <summary>
        /// Indexed by the low three bits of codes 0x10–0x17, e.g. 0x14 &amp; 7 = 4 gives Blue.
        /// </summary>
        protected Color[] m_ColorsTable = { Color.Black, Color.Red, Color.Green, Color.Yellow, Color.Blue, Color.Magenta, Color.Cyan, Color.White };
        Font m_TeletextFont = new Font("Courier New", (float)12, FontStyle.Bold);

        public TeletextRender(BaseEngine.TeletextApi api):base(api, UIC.AppWindows.AppWindowsManager.ProgDVBWindow)
        {
        }

        /// <summary>
        /// Width and height are in pixels; their DIP values are kept so Render can scale the bitmap
        /// back to the control's current pixel size.
        /// </summary>
        public void SetSize(int width, int height, Control c) // ширина, высота
        {
            var ds = UIC.AppWindows.AppWindowsManager.ProgDVBWindow.DisplayState;

            ControlWidthDp = ds.PixelsToDip(width);
            ControlHeightDp = ds.PixelsToDip(height);

            // A font size of width/40 lets 40 cells span the width, e.g. 800 px gives size 20;
            // below 40 px the previous font is kept.
            if ((int)(width / 40.0) > 0)
            {
                m_TeletextFont.Dispose();
                m_TeletextFont = new Font("Courier New", (int)(width / 40.0), FontStyle.Bold);
            }
            Graphics gr = c.CreateGraphics();
            // Measuring "W" gives the cell size used for every character and block.
            SizeF str_size = gr.MeasureString("W", m_TeletextFont, 1000, StringFormat.GenericDefault);
            CharWidthDp = ds.PixelsToDip(_CharWidth = str_size.Width);
            CharHeightDp = ds.PixelsToDip(_CharHeight = str_size.Height);
            // If the 25-row image would be taller than the control, the size is divided by the
            // overflow ratio: width 800, image 600, height 400 gives d_k 1.5 and font 13.
            if ((height > 0) && (GetTeletextImageHeight() > height))
            {
                double d_k = (double)GetTeletextImageHeight() / height;
                int new_font = (int)(width / 40.0 / d_k);
                // Sizes of 2 or less are not applied, so the larger, overflowing font stays.
                if (new_font > 2)
                {
                    m_TeletextFont.Dispose();
                    m_TeletextFont = new Font("Courier New", new_font, FontStyle.Bold);
                    str_size = gr.MeasureString("W", m_TeletextFont, 1000, StringFormat.GenericDefault);
                    CharWidthDp = ds.PixelsToDip(_CharWidth = str_size.Width);
                    CharHeightDp = ds.PixelsToDip(_CharHeight = str_size.Height);
                }
            }
            gr.Dispose();
        }
        //return block index if this symbol from psevdo_graphic table else return -1
        private int DrawPseudo(int code, Brush back_color, Brush font_color, Graphics gr, RectangleF rect)
        {
            // The offset is accepted only in 32–63 or 96–127.
            int ret = -1;
            if (((code >= 32) && (code <= 63)) ||
                ((code >= 96) && (code <= 127)))
            {
                // Folds both ranges into one 6-bit mask 0–63, e.g. 97 becomes 65 then 33, lighting
                // the top-left (1) and bottom-right (32) blocks.
                if (code > 64) code -= 32;
                code -= 32;
                ret = code;
                // With no Graphics only the mask index is returned, which is how RenderBase fills
                // the pseudo copy.
                if (gr != null)
                {
                    // The cell is split into 2 columns and 3 rows; adding 1 and 2 makes each block
                    // slightly larger than an exact half or third, so neighbouring blocks overlap.
                    float H = (rect.Height + 2.0f) / 3.0f;
                    float W = (rect.Width + 1.0f) / 2.0f;
                    var r = rect;
                    r.Width = W;
                    r.Height = H;

                    // Bits map to blocks row by row: 1 and 2 on top, 4 and 8 in the middle, 16 and
                    // 32 at the bottom.
                    if ((code & 1) != 0)
                    {
                        r.X = rect.X;
                        r.Y = rect.Y;
                        gr.FillRectangle(font_color, r);
                    }
                    if ((code & 2) != 0)
                    {
                        r.X = rect.X + W;
                        r.Y = rect.Y;
                        gr.FillRectangle(font_color, r);
                    }
                    if ((code & 4) != 0)
                    {
                        r.X = rect.X;
                        r.Y = rect.Y + H;
                        gr.FillRectangle(font_color, r);
                    }
                    if ((code & 8) != 0)
                    {
                        r.X = rect.X + W;
                        r.Y = rect.Y + H;
                        gr.FillRectangle(font_color, r);
                    }
                    if ((code & 16) != 0)
                    {
                        r.X = rect.X;
                        r.Y = rect.Y + H * 2;
                        gr.FillRectangle(font_color, r);
                    }
                    if ((code & 32) != 0)
                    {
                        r.X = rect.X + W;
                        r.Y = rect.Y + H * 2;
                        gr.FillRectangle(font_color, r);
                    }
                }
            }
            return ret;
        }

        public override void RenderBase() 
        {
            Render(null);
        }

        public void Render(Graphics gr2)
        {
            float imageWidth = _CharWidth * 40;
            float imageHeight = _CharHeight * 25;

            Bitmap image = null;
            Graphics gr = null;
            if (gr2 != null)
            {
                // The bitmap exists only when a target Graphics is given; otherwise all drawing
                // calls are skipped.
                image = new Bitmap((int)imageWidth, (int)imageHeight);
                gr = Graphics.FromImage(image);
            }

            // Taken into a local so the padding below leaves m_LastPage unchanged.
            string _page = m_LastPage;
            // Characters from this value upward carry block-graphic patterns, and their offset
            // from it goes to DrawPseudo.
            int pseudo_base = 0xa500;
            var font_brush = new SolidBrush(Color.White);
            var back_brush = new SolidBrush(Color.Black);
            var p = new PointF(0, 0);
            if (_page == null)
            {
                // With no page only a black image is drawn, and the text copies are left as they
                // were.
                if (gr != null) gr.FillRectangle(back_brush, 0, 0, imageWidth, imageHeight);
            }
            else
            {
                int n = 0;
                int p_len = _page.Length;
                RectangleF rect = new RectangleF(0, 0, _CharWidth, _CharHeight);
                // The page number is padded with underscores to three characters, e.g. 5 gives
                // "__5", and the subpage to two digits, e.g. 3 gives "03".
                string number = m_CurrentPageNumber.ToString();
                while (number.Length < 3) number = "_" + number;
                string s_number = m_CurrentSubPageNumber.ToString();
                if (s_number.Length < 2) s_number = "0" + s_number;
                // Padding to at least 1000 characters makes sure the 40x25 cells all have input.
                while (_page.Length < 1000)
                {
                    _page = _page + "                                                     ";
                }
                p_len = _page.Length;

                for (int y = 0; y < 25; ++y)
                {
                    // Colours reset to white on black at each row start, so attributes never carry
                    // into the next row.
                    back_brush.Color = System.Drawing.Color.Black;
                    font_brush.Color = System.Drawing.Color.White;
                    // n runs over the whole page, so row y starts at index 40*y; the cells past the
                    // original length take the padding blanks.
                    for (int x = 0; x < 40 && n < p_len; ++x, ++n)
                    {
                        int code = _page[n];
                        // The first eight cells of row 0 are replaced by the header "NNN/SS"
                        // followed by two spaces.
                        if ((y == 0) && (x <= 7))
                        {
                            switch (x)
                            {
                                case 0: code = (int)number[0]; break;
                                case 1: code = (int)number[1]; break;
                                case 2: code = (int)number[2]; break;
                                case 3: code = (int)'/'; break;
                                case 4: code = (int)s_number[0]; break;
                                case 5: code = (int)s_number[1]; break;
                                default: code = (int)' '; break;
                            }
                            ;
                        }
                        // Only the listed codes change colours; the other values below 0x2f leave
                        // the brushes as they are.
                        if (code < 0x2f)
                        {
                            switch (code)
                            {
                                case 0x10: // set font black   
                                case 0x11: // set font red   
                                case 0x12: // set font green
                                case 0x13: // set font yellow 
                                case 0x14: // set font blue
                                case 0x15: // set font magenta
                                case 0x16: // set font cyan
                                case 0x17: // set font white
                                    font_brush.Color = m_ColorsTable[code & 0x7];
                                    break;
                                case 0x1c:// set background is black
                                    back_brush.Color = System.Drawing.Color.Black;
                                    break;
                                case 0x1d:// set background is char_color color
                                    // Swaps the two colours, so red text on black becomes black
                                    // text on red.
                                    var tmp = back_brush.Color;
                                    back_brush.Color = font_brush.Color;
                                    font_brush.Color = tmp;
                                    break;
                            }
                        }

                        // Cell origins are truncated to whole pixels before the background is
                        // filled.
                        rect.X = (int)p.X; rect.Y = (int)p.Y;
                        if (gr != null) gr.FillRectangle(back_brush, rect);

                        // The cell is first recorded as blank with no block, using the colours in
                        // effect after any control code in this cell.
                        m_TextCopyOfPage[y, x] = ' ';
                        m_TextCopyOfPageColors[y, x] = (TxtColor)(uint)font_brush.Color.ToArgb();
                        m_TextCopyOfPageBkColors[y, x] = (TxtColor)(uint)back_brush.Color.ToArgb();
                        m_TextCopyOfPagePseudo[y, x] = -1;

                        // Codes below 0x20 show only the background.
                        if (code >= 0x20)
                        {
                            // Offsets outside DrawPseudo's two ranges return -1; such a cell shows
                            // only its background and keeps ' ' in the text copy.
                            if ((code >= pseudo_base) && (code <= (pseudo_base + 0x100)))
                            {
                                m_TextCopyOfPagePseudo[y, x] = DrawPseudo(code - pseudo_base, back_brush, font_brush, gr, rect);
                            }
                            else
                            {
                                if (gr != null)
                                    gr.DrawString(((char)code).ToString(), m_TeletextFont,
                                        font_brush, p);
                                m_TextCopyOfPage[y, x] = (char)code;
                            }
                        }
                        p.X += _CharWidth;
                    }
                    p.Y += _CharHeight;
                    p.X = 0;
                }
            }
            if (gr != null)
            {
                gr.Dispose();
                var ds = UIC.AppWindows.AppWindowsManager.ProgDVBWindow.DisplayState;
                // The bitmap is stretched to the control size, converted from DIP back to pixels.
                gr2.DrawImage(image, new Rectangle(0, 0, ds.DipToPixels(ControlWidthDp), ds.DipToPixels(ControlHeightDp)), 0, 0, imageWidth, imageHeight, GraphicsUnit.Pixel);
                image.Dispose();
            }
        }
    };
}
