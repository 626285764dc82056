/*
 * Renders the teletext page held by a TeletextRenderBase as a 25-row, 40-column grid in a WPF
 * Image, and keeps the base's text-copy arrays in step. Each Render computes the character and
 * border sizes from the control size and stores them on the base render. The base render then uses
 * them in GetNumberByClick, so a left click on a page number asks the view to open that page.
 * Control characters change the glyph and cell colours along a row. Codes in a reserved range are
 * drawn as 2×3 block mosaics by DrawPsevdo. The first eight cells of row 0 are replaced by the
 * current page and subpage numbers.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

using UIC.Teletext;

namespace PriroRel.WPF.Renderers
{
internal class NativeTeletextRendererRenderer : Xamarin.Forms.Platform.WPF.ViewRenderer<Xamarin.Forms.View, System.Windows.Controls.Image>, MyViews.TeletextView.INativeTeletextRenderer
{
    Typeface? _Font;
    UIC.Teletext.TeletextRenderBase _CommonRender;
    MyViews.TeletextView? _View;

    /// <summary>
    /// The eight-colour palette is created on first use and shared by all instances; the subtitle
    /// renderer uses it too.
    /// </summary>
    static SolidColorBrush[]? g_ColorBrushes;
    public static SolidColorBrush GetColor(int index)
    {
        if (g_ColorBrushes == null)
            g_ColorBrushes = new SolidColorBrush[] { Brushes.Black, Brushes.Red,
                         Brushes.Green, Brushes.Yellow,
                         Brushes.Blue, Brushes.Magenta,
                        Brushes.Cyan, Brushes.White };
        // Masking with 7 maps any index into the palette: 10 & 7 = 2 gives green.
        return g_ColorBrushes[index & 7];
    }

    public NativeTeletextRendererRenderer()
    {
        _Font = CreateMonoSpaceFont(true);
    }
    /// <summary>
    /// Shared with the subtitle renderer, which asks for the non-bold face.
    /// </summary>
    public static Typeface CreateMonoSpaceFont(bool bold)
    {
        if (!bold)        
            return new Typeface("Courier New");
        return new Typeface(new FontFamily("Courier New"),
            FontStyles.Normal, FontWeights.Bold, FontStretches.Normal);
    }

    protected override void OnElementChanged(Xamarin.Forms.Platform.WPF.ElementChangedEventArgs<Xamarin.Forms.View> e)
    {
        base.OnElementChanged(e);
        if (e.OldElement != null)
        {
            Control!.MouseDown -= Control_MouseDown;
            Control.MouseUp -= Control_MouseUp;
        }
        if (e.NewElement != null)
        {
            if (Control == null)
            {
                SetNativeControl(new System.Windows.Controls.Image());
                Control!.Stretch = Stretch.Fill;
            }

            _View = (MyViews.TeletextView)(Element);
            _View.Renderer = this;
            // A new base render is built for each attached element from the view's API and the
            // program window.
            _CommonRender = new UIC.Teletext.TeletextRenderBase(_View.API, UIC.AppWindows.AppWindowsManager.ProgDVBWindow);
            _CommonRender.LeftBorderDp = (float)UIC.Dimentions.LeftRightBorder;
            Control!.MouseDown += Control_MouseDown;
            Control.MouseUp += Control_MouseUp;

            // Uniform replaces the Fill set at creation, so the page keeps its aspect ratio inside
            // the control.
            Control.Stretch = Stretch.Uniform;
            Control.VerticalAlignment = VerticalAlignment.Stretch;
            Control.HorizontalAlignment = HorizontalAlignment.Stretch;
            Control.StretchDirection = System.Windows.Controls.StretchDirection.Both;
        }
    }

	private void Control_MouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
	{
        // Marked handled so the release does not also reach parent elements.
        e.Handled = true;
	}

	private void Control_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
	{
		if (e.ChangedButton == System.Windows.Input.MouseButton.Left)
		{
			Point p = e.GetPosition(Control);
			// The hit test uses the sizes and borders stored during the last Render; only a
			// positive result counts as a page number.
			int n = _CommonRender.GetNumberByClick((int)p.X, (int)p.Y);
			if (n > 0)
			{
				_View.OnSelectPageByTouch(n);
			}
		}
        e.Handled = true;
	}

	public TeletextRenderBase GetBaseRender() { return _CommonRender; }

    public void MyInvalidate()
    {
        // Nothing is drawn until the view has a positive size; each call redraws the whole page.
        if (_View.Width>0 && _View.Height>0)
            Render(_View.Width, _View.Height);
    }


    
    /// <summary>
    /// Packs the brush colour as 0xFFRRGGBB with full alpha, e.g. pure red gives 0xFFFF0000.
    /// Brushes that are not solid map to Black.
    /// </summary>
    private TeletextRenderBase.TxtColor BrushToColor(Brush? br)
    {
        SolidColorBrush? cc = br as SolidColorBrush;
        if (cc == null) return TeletextRenderBase.TxtColor.Black;
        var cr = cc.Color;
        return (TeletextRenderBase.TxtColor)(0xFF000000 + (((ulong)cr.R)<<16)
             + ((ulong)cr.G<<8) + cr.B);
    }
    private void Render(double ControlWidth, double ControlHeight)
    {
        const bool bUpdateScreen = true;
        _View._bFirstRendered = true;
        bool bFirstLine = true;

        var cult = System.Globalization.CultureInfo.CurrentCulture;

        double density = UIC.AppWindows.AppWindowsManager.ProgDVBWindow.DisplayState.Density;

        var drawingGroup = new DrawingGroup();
        using (var dc = drawingGroup.Open())
        {
            try
            {
                // The transparent rectangle fixes the drawing bounds to the control size, so cell
                // coordinates map straight to the view.
                dc.DrawRectangle(Brushes.Transparent, null, new Rect(0, 0, ControlWidth - 1, ControlHeight - 1));
                _CommonRender.ControlHeightDp = (float)ControlHeight;
                _CommonRender.ControlWidthDp = (float)ControlWidth;
                double w = ControlWidth;
                double h = ControlHeight;



                string? text = _CommonRender.m_LastPage;


                // Characters from C0 to C0+0x100 are treated as mosaic graphics rather than text.
                const int C0 = 42200 + 40;
                // Each of the 25 rows gets an equal height, and the font size is chosen so that
                // the font's line spacing equals that height. For example, h=500 gives rows of 20.
                double charHeightDp = ControlHeight / 25;
                double charSize = charHeightDp / _Font!.FontFamily.LineSpacing;

                double charSizeKoef = 1;
                FormattedText fn0 = new FormattedText("WWWWW"
                    , cult, FlowDirection.LeftToRight
                    , new Typeface(App.g_UiWindow.FontFamily.Source)
                     , charSize
                     , Brushes.White
                    , density);
                // The width of five W's times 8 estimates a 40-character row.
                double needWidthDp = fn0.Width * 8;
                // If the row is wider than the control, row height and font size shrink by the
                // ratio (e.g. 600/800 = 0.75), the font size is capped, and the width is measured
                // again.
                if (needWidthDp > w + 1)
                {
                    charSizeKoef = w / needWidthDp;
                    charHeightDp *= charSizeKoef;
                    charSize *= charSizeKoef;
                    // FontSize not so big 
                    charSize = Math.Min(charSize, ProgSharedRes.OSDValues.Subtitles.MaxSubtitlesSize);

                    fn0 = new FormattedText("WWWWW"
                        , cult, FlowDirection.LeftToRight
                        , new Typeface(App.g_UiWindow.FontFamily.Source)
                         , charSize
                    , Brushes.White
                    , density);
                    // check
                    needWidthDp = needWidthDp = fn0.Width * 8;
                }
                // Cell width is the row width divided by 40. The borders centre the 25×40 grid in
                // the control, and these values are what click hit-testing relies on.
                _CommonRender.CharHeightDp = (float)(charHeightDp);
                _CommonRender.CharWidthDp = (float)(needWidthDp / 40);
                _CommonRender.TopBorderDp = (float)(h - _CommonRender.CharHeightDp * 25) / 2;
                _CommonRender.LeftBorderDp = (float)(w - needWidthDp) / 2;

                Brush bkClr = Brushes.White;
                Brush fontClr = Brushes.Black;

                object? gr = dc;
                // With no page loaded, only a black rectangle of the grid's size is shown.
                if (text == null)
                {
                    if (bUpdateScreen)
                        dc.DrawRectangle(Brushes.Black, null, new Rect(_CommonRender.LeftBorderDp, _CommonRender.TopBorderDp,
                            needWidthDp, _CommonRender.CharHeightDp * 25));
                    Control!.Source = new DrawingImage(drawingGroup);
                    return;
                }
                int Start = 0;
                int Len = text.Length;
                double x1 = _CommonRender.LeftBorderDp;
                double y1 = _CommonRender.TopBorderDp;
                double yy = (_CommonRender.CharHeightDp - charSize) / 2;
                // The page number is padded with underscores to three characters and the subpage
                // with one leading zero. Page 5, subpage 3 thus shows as "__5/03" followed by two
                // spaces.
                string strPage = _CommonRender.m_CurrentPageNumber.ToString();
                while (strPage.Length < 3) strPage = '_' + strPage;
                string strSubPage = _CommonRender.m_CurrentSubPageNumber.ToString();
                if (strSubPage.Length < 2) strSubPage = '0' + strSubPage;
                while (text.Length < 1000)
                    text += "                                                     ";
                for (int Line = 0; Line < 25; Line++, y1 += _CommonRender.CharHeightDp)
                {
                    // Every row starts black-on-white. As used below, bkClr holds the glyph colour
                    // and fontClr the cell fill.
                    fontClr = Brushes.Black;
                    bkClr = Brushes.White;
                    x1 = _CommonRender.LeftBorderDp;
                    for (int i = 0; i < 40 && Start < Len; i++, Start++, x1 += _CommonRender.CharWidthDp)
                    {
                        int c = text[Start];
                        if (Line == 0 && i <= 7)
                        {
                            switch (i)
                            {
                                case 0: c = strPage[0]; break;
                                case 1: c = strPage[1]; break;
                                case 2: c = strPage[2]; break;
                                case 3: c = '/'; break;
                                case 4: c = strSubPage[0]; break;
                                case 5: c = strSubPage[1]; break;
                                default: c = ' '; break;
                            }
                        }
                        // Codes 0x10–0x17 set the glyph colour, 0x1C sets the cell fill to black,
                        // and 0x1D swaps glyph and fill colours. Any other control code changes
                        // nothing, and the cell still shows as blank with the current fill.
                        if (c < ' ')
                        {
                            switch (c)
                            {
                                case 0x10:
                                case 0x11:
                                case 0x12:
                                case 0x13:
                                case 0x14:
                                case 0x15:
                                case 0x16:
                                case 0x17:
                                    bkClr = GetColor(c & 7);
                                    break;

                                case 0x1C: // black background
                                    fontClr = Brushes.Black;
                                    break;

                                case 0x1D: // swap colors
                                    {
                                        Brush tmp;
                                        tmp = fontClr;
                                        fontClr = bkClr;
                                        bkClr = tmp;
                                    }
                                    break;


                                default: // other command
                                    break;
                            } // switch (c)
                        } // if (c<' ')

                        if (bUpdateScreen)
                        {
                            // Each cell's fill extends one unit past every edge so neighbouring
                            // cells overlap without gaps.
                            dc.DrawRectangle(fontClr, null, new Rect(x1 - 1, y1 - 1, _CommonRender.CharWidthDp + 2, _CommonRender.CharHeightDp + 2));
                        }
                        else
                        {
                            _CommonRender.m_TextCopyOfPageColors![Line, i] = BrushToColor(bkClr);
                            _CommonRender.m_TextCopyOfPageBkColors![Line, i] = BrushToColor(fontClr);
                            _CommonRender.m_TextCopyOfPagePsevdo![Line, i] = -1;
                        }

                        // The text copy defaults to a space and keeps the character only for
                        // ordinary glyphs; mosaic cells store their mask in the Psevdo array
                        // instead.
                        _CommonRender.m_TextCopyOfPage![Line, i] = (char)' ';
                        if (c >= ' ')
                        {
                            if (c >= C0 && c <= (C0 + 0x100))
                            {
                                // psevdographics
                                int psevdo = DrawPsevdo(c - C0, bkClr, gr, dc,
                                x1, y1);
                                _CommonRender.m_TextCopyOfPagePsevdo![Line, i] = psevdo;
                            }
                            else
                            {
                                // normal char
                                if (bUpdateScreen)
                                {
                                    FormattedText txt = new FormattedText(
                        $"{(char)c}"
                        , cult, FlowDirection.LeftToRight
                        , _Font!
                         , charSize
                    , bkClr
                    , density);
                                    dc.DrawText(txt, new Point(x1, y1 + yy));

                                }
                                _CommonRender.m_TextCopyOfPage[Line, i] = (char)c;
                            }
                        }
                    }
                }
            }
            catch
            {

            }
            Control!.Source = new DrawingImage(drawingGroup);
        }
    }
    /// <summary>
    /// Only codes 32–63 and 96–127 are mosaics; they map to a 6-bit mask in 0–63. Bits 1/2 are the
    /// top-left and top-right blocks, 4/8 the middle pair and 0x10/0x20 the bottom pair. Example:
    /// 100 becomes 68 and then 36 = 0x24, which draws middle-left and bottom-right. Other codes
    /// return -1 and draw nothing.
    /// </summary>
    private int DrawPsevdo(int code, Brush font_color, object? gr, DrawingContext dc, double x, double y)
    {
        int pflag = -1;
        if (code >= 32 && code <= 63 ||
            (code >= 96 && code <= 127))
        {
            if (code > 64)
                code -= 32;
            code -= 32;
            pflag = code;
            // The origin moves up and left by one, and each block is slightly larger than its
            // third or half of the cell, so adjacent blocks and cells meet without gaps.
            x -= 1;
            y -= 1;
            if (gr != null)
            {
                double hh = _CommonRender.CharHeightDp / 3;
                double ww = _CommonRender.CharWidthDp / 2;
                double h1 = (_CommonRender.CharHeightDp + 6) / 3;
                double w1 = (_CommonRender.CharWidthDp + 4) / 2;
                if ((code & 1) != 0)
                    dc.DrawRectangle(font_color, null, new Rect(x, y, w1, h1));
                if ((code & 2) != 0)
                    dc.DrawRectangle(font_color, null, new Rect(x + ww, y, w1, h1));
                if ((code & 4) != 0)
                    dc.DrawRectangle(font_color, null, new Rect(x, y + hh, w1, h1));
                if ((code & 8) != 0)
                    dc.DrawRectangle(font_color, null, new Rect(x + ww, y + hh, w1, h1));
                if ((code & 0x10) != 0)
                    dc.DrawRectangle(font_color, null, new Rect(x, y + hh * 2, w1, h1));
                if ((code & 0x20) != 0)
                    dc.DrawRectangle(font_color, null, new Rect(x + ww, y + hh * 2, w1, h1));
            }
        }


        return pflag;
    }
}
}
