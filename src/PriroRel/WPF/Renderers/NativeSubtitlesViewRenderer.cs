/*
 * Shows subtitles in a WPF Image, either as bitmap pieces placed by fractional coordinates or as
 * text lines in a monospace font. Text can hold codes 0x10–0x17 that switch the glyph colour
 * through the teletext palette, and each run is outlined by drawing it several times at small
 * offsets in the perimeter brush. SetLines3 and UpdateBitmap change the shared text and bitmap
 * state under lock(this), and MyInvalidate reads that state under the same lock. A long-touch
 * detector on the image forwards short and long taps to the callbacks set through
 * SetLongPressEvent. Brushes are rebuilt whenever the settings raise their subtitle-colour event.
 */
using NoPCL;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Xamarin.Forms.Platform.WPF;

namespace PriroRel.WPF.Renderers
{
internal class NativeSubtitlesViewRenderer : Xamarin.Forms.Platform.WPF.ViewRenderer<Xamarin.Forms.View, System.Windows.Controls.Image>, MyViews.SubtitlesView.INativeSubtitlesView
{
/// <summary>
/// Subtitle text with embedded colour codes; _CharsPerLine of 0 means the default of 40.
/// </summary>
string _TextLines;
int _CharsPerLine;
PriroRel.WPF.Renderers.Helpers.MyLongTouchDetector? _MyLongPressDetector;

Typeface? _Font;
double _LeftBorder;
MyViews.SubtitlesView? _View;
public Brush? Subtitles_FontColor;
public Brush? Subtitles_FontPerimeterColor;

/// <summary>
/// Bitmap pieces currently on screen; their Left/Top/Right/Bottom are fractions of the view size.
/// </summary>
List<BaseEngine.BitmapSubtitlesParams> _Bitmaps = new List<BaseEngine.BitmapSubtitlesParams>();

public NativeSubtitlesViewRenderer()
{
    _Font = NativeTeletextRendererRenderer.CreateMonoSpaceFont(false);
    _LeftBorder = UIC.Dimentions.LeftRightBorder;
}

protected override void OnElementChanged(Xamarin.Forms.Platform.WPF.ElementChangedEventArgs<Xamarin.Forms.View> e)
{
    base.OnElementChanged(e);
    if (e.OldElement != null)
    {
        // The detector is assumed to exist because it was created when the old element was
        // attached.
        _MyLongPressDetector!.OnLongClick -= CallLongClick;
        _MyLongPressDetector.OnTouch -= CallShortClick;
        _MyLongPressDetector.DoneEvents();
        Subtitles_FontColor = null;
        Subtitles_FontPerimeterColor = null;
        CPC.Engines.Settings.AVSettings.OnSubtitlesColorChanged -= UpdateColors;
    }
    if (e.NewElement != null)
    {
        if (Control == null)
        {
            SetNativeControl(new System.Windows.Controls.Image());
            Control.Stretch = Stretch.Fill;
        }
        _View = (MyViews.SubtitlesView)e.NewElement;
        _View.Renderer = this;
        // A new detector is created for each attached element and bound to the shared image.
        _MyLongPressDetector = new Helpers.MyLongTouchDetector(Control!);
        _MyLongPressDetector.OnLongClick += CallLongClick;
        _MyLongPressDetector.OnTouch += CallShortClick;
        // Brushes are built once before subscribing, so they are set even before any colour-change
        // event.
        UpdateColors();
        CPC.Engines.Settings.AVSettings.OnSubtitlesColorChanged += UpdateColors;
    }
}

private void UpdateColors()
{
    Subtitles_FontColor = new SolidColorBrush(MyViews.SubtitlesView.Subtitles_FontColor.ToMediaColor());
    Subtitles_FontPerimeterColor = new SolidColorBrush(MyViews.SubtitlesView.Subtitles_FontPerimeterColor.ToMediaColor());
}


SimpleEventHandler? _Click;
SimpleEventHandler? _LongClick;

private void CallLongClick(double x, double y)
{
    if (_LongClick != null) _LongClick();
}
private void CallShortClick(double x, double y)
{
    if (_Click != null) _Click();
}
/// <summary>
/// Drops each piece's FrameworkBitmap reference, then empties the list.
/// </summary>
private void DestoryBitmaps()
{
    foreach (var p in _Bitmaps)
    {
        p.FrameworkBitmap = null;
    }
    _Bitmaps.Clear();
}
public void OnDestroy()
{
    _Font = null;
    DestoryBitmaps();
}

/// <summary>
/// A piece whose ext flag is true is added to the pieces already shown; any other piece first
/// clears the list. Null only clears it. The redraw runs outside the lock.
/// </summary>
public void UpdateBitmap(BaseEngine.BitmapSubtitlesParams? p)
{
    lock (this)
    {
        if (p is null || !p.ext)
        {
            DestoryBitmaps();
        }
        if (p is not null)
            _Bitmaps.Add(p);
    }
    MyInvalidate();
}

public void SetLines3(int charsPerLine, string lines)
{
    lock (this)
    {
        // Bitmaps are always cleared; the redraw is skipped only when the text is unchanged and no
        // bitmaps were showing. The comparison uses the text alone.
        bool bWas = _Bitmaps.Count > 0;
        DestoryBitmaps();
        

        if (lines == _TextLines && !bWas) return;
        _TextLines = lines;
        _CharsPerLine = charsPerLine;
    }
    MyInvalidate();
}

public void SetLongPressEvent(SimpleEventHandler evClick, SimpleEventHandler evLong)
{
    _Click = evClick;
    _LongClick = evLong;
}

/// <summary>
/// If the view has no size yet, the parent's size is copied into WidthRequest/HeightRequest and the
/// method returns without drawing. A later call, after layout applies that size, does the drawing.
/// </summary>
public void MyInvalidate()
{
    double w = _View!.Width;
    double h = _View.Height;
    if (w <= 0 || h <= 0)
    {
        try
        {
            double ww = ((Xamarin.Forms.View)_View.Parent).Width;
            double hh = ((Xamarin.Forms.View)_View.Parent).Height;
            if (ww > 0 && hh > 0)
            {
                w = ww;
                h = hh;
                _View.WidthRequest = w;
                _View.HeightRequest = h;
            }
            else return;
        }
        catch
        {

        }
        return;
    }
    lock (this)
    {
        // With neither text nor bitmaps, the image source is cleared so nothing stays on screen.
        if (string.IsNullOrEmpty(_TextLines) && _Bitmaps.Count == 0)
        {
            Control!.Source = null;
            return;
        }
        var drawingGroup = new DrawingGroup();
        using (var dc = drawingGroup.Open())
        {
            try
            {
                // The transparent full-size rectangle fixes the drawing bounds to w×h, so
                // Stretch.Fill maps it one-to-one onto the view.
                dc.DrawRectangle(Brushes.Transparent, null, new Rect(0, 0, w, h));
                if (_Bitmaps.Count != 0)
                {
                    foreach (var p in _Bitmaps)
                    {
                        var g = p.FrameworkBitmap as BitmapSource;

                        // Example: with w=800, h=450 and fractions Left .1, Right .9, Top .8,
                        // Bottom .95, the rectangle is (80,360,640,67).
                        Rect r = new Rect((int)(w * p.Left), (int)(h * p.Top),
                            (int)(w * (p.Right - p.Left))
                                , (int)(h * (p.Bottom - p.Top)));
                        dc.DrawImage(g, r);
                    }
                }
                else
                {
                    // The font size is first the width divided by the column count, e.g. 800/40 =
                    // 20. Five W's are measured at that size and scaled to a full line: if they
                    // measure 60, the line needs 480.
                    int charsPerLine = _CharsPerLine == 0 ? 40 : _CharsPerLine;
                    double charWidthDp = w / charsPerLine;
                    float charHeightKoef = 1.0f;
                    FormattedText fn0 = new FormattedText("WWWWW"
                        , CultureInfo.CurrentCulture, FlowDirection.LeftToRight
                        , new Typeface(App.g_UiWindow.FontFamily.Source)
                         , charWidthDp
                         , Brushes.White
                         , UIC.AppWindows.AppWindowsManager.ProgDVBWindow.DisplayState.Density);
                    // 40 characters ( 8 for place timecode ) for 5 chars width
                    double needWidthDp = fn0.Width * charsPerLine / 5;
                    // FontSize not so big 
                    charWidthDp = Math.Min(charWidthDp, ProgSharedRes.OSDValues.Subtitles.MaxSubtitlesSize);
                    double width0 = charWidthDp;
                    double border = 2 * _LeftBorder;
                    // If the line is wider than the width minus both borders, a scale factor
                    // shrinks the font. Example: w=800, border 20, need 900 gives 800*0.9/920 ≈
                    // 0.78.
                    if (needWidthDp > w - border + 1)
                    {
                        charHeightKoef = (float)(w * 0.9f / (needWidthDp + border));
                        charWidthDp *= charHeightKoef;
                        var fn1 = new FormattedText("WWWWW"
                            , CultureInfo.CurrentCulture, FlowDirection.LeftToRight
                            , new Typeface(App.g_UiWindow.FontFamily.Source)
                             , charWidthDp
                             , Brushes.White
                            , UIC.AppWindows.AppWindowsManager.ProgDVBWindow.DisplayState.Density);
                        // check
                        needWidthDp = needWidthDp = fn1.Width * charsPerLine / 5;
                    }



                    // The line height uses the uncapped size width0 times the font family's
                    // LineSpacing and the shrink factor.
                    var oneCharHeightDp = width0 * _Font!.FontFamily.LineSpacing * charHeightKoef;

                    // position of first line
                    double y = h - (oneCharHeightDp * 3 + _LeftBorder);
                    // left of string
                    double x = (w - needWidthDp) / 2;


                    string[] lines = Tools.MyStrings.SplitLines(_TextLines!);
                    if (lines.Length <= 2) h += width0;
                    foreach (string Line in lines)
                    {
                        DrawLine(Line, dc, x, y, charWidthDp);
                        // Lines advance by the font size rather than by oneCharHeightDp.
                        y += charWidthDp;
                    }
                }
            }
            catch
            {


            }
            Control!.Source = new DrawingImage(drawingGroup);
        }
    }

}
/// <summary>
/// Splits the text at colour codes 0x10–0x17. Each run between codes is drawn with an outline and
/// then advances l by its width. A code is not drawn; it picks palette colour ch-0x10 for the
/// following runs, e.g. 0x12 selects green.
/// </summary>
private void DrawLine(string text, DrawingContext dc,
                      double l, double h, double fontSize)
{
    int Start;
    int End;
    Start = 0;
    End = 0;
    var S = text;
    int Len = S.Length;
    var color = Subtitles_FontColor;

    while (End < Len)
    {
        // search first color command
        End = Len;
        for (int P = Start; P < Len; P++)
        {
            char ch = text[P];
            if (ch >= 0x10 && ch <= 0x17)
            {
                End = P;
                break;
            }
        }

        if (End > Start)
        {
            // part of line with color before color command
            string str = text.Substring(Start, End - Start);

            var n = new FormattedText(str
                , CultureInfo.CurrentCulture, FlowDirection.LeftToRight
                , _Font!
                 , fontSize
                 , Subtitles_FontPerimeterColor!
                , UIC.AppWindows.AppWindowsManager.ProgDVBWindow.DisplayState.Density);

            // The outline offset is the smaller of 2 device pixels in DIPs and fontSize/15; at
            // size 20 the second limit is about 1.33.
            double peri = Math.Min(UIC.AppWindows.AppWindowsManager.ProgDVBWindow.DisplayState.PixelsToDip(2), fontSize / 15);
            // Four copies in the perimeter brush at the corners of a peri-sized square, then the
            // coloured text at its centre, give the outline.
            dc.DrawText(n, new Point(l, h));
            dc.DrawText(n, new Point(l + peri, h));
            dc.DrawText(n, new Point(l + peri, h + peri));
            dc.DrawText(n, new Point(l, h + peri));
            n = new FormattedText(str
                , CultureInfo.CurrentCulture, FlowDirection.LeftToRight
                , _Font!
                 , fontSize
                 , color!
                 , UIC.AppWindows.AppWindowsManager.ProgDVBWindow.DisplayState.Density);
            dc.DrawText(n, new Point(l + peri / 2, h + peri / 2));
            l += n.Width;
        } // if end > start

        if (End < Len)
        {
            // color command
            char ch = text[End];
            if (ch >= 0x10 && ch <= 0x17)
            {
                color = NativeTeletextRendererRenderer.GetColor(ch - 0x10);
            }
            // Skips the code character so the next run starts after it.
            Start = End + 1;
        }// if end < len
    }// while 
}
}
}
