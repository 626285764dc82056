using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using static CPC.PlatformDepended;
using Tools;
using UIC;
using UIC.Managers;
using CPC.Engines;
using CPC.Engines.Settings;
using ProgSharedRes;
using UIC.AppWindows;
using ElmeVex.bc;
using System.Drawing.Imaging;
using UIC.Actions;

namespace ElmeVex.OSD2
{
    /// <summary>
    /// Shows either scaled bitmap subtitles or colored text lines. While any bitmap is held,
    /// bitmaps are drawn and the text is ignored.
    /// </summary>
    class OSD2SubtitlesWindow : OSD2BaseWindow
    {
        string _LastLines = "";
        List<BaseEngine.BitmapSubtitlesParams> _Bitmaps = new List<BaseEngine.BitmapSubtitlesParams>();

        public override bool IsPossibleForAutoHide()
        {
            // Subtitles stay on screen until cleared rather than hiding with the other overlays.
            return false;
        }

        int _CharsPerLine = 0;
        public void SetLines3(int charsPerLine, string lines)
        {
            // Text always replaces bitmaps. An unchanged text still redraws if bitmaps were just
            // removed, so the text reappears in their place.
            bool existsBitmaps = _Bitmaps.Count > 0;
            DestroyBitmaps();

            if (lines == _LastLines && !existsBitmaps)
                return;

            _LastLines = lines;

            // A chars-per-line of zero falls back to 40.
            _CharsPerLine = charsPerLine == 0 ? 40 : charsPerLine;
            RaiseDrawOSD("SetLines3");
        }

        public void UpdateBitmap(BaseEngine.BitmapSubtitlesParams p)
        {
            lock(this)
            {
                // A null or non-ext entry clears the held bitmaps first. An ext entry is added
                // next to those already shown. Null only clears.
                if(p == null || !p.ext) DestroyBitmaps();
                if (p != null) 
                    _Bitmaps.Add(p);
            }
            RaiseDrawOSD("UpdateBitmap");
        }

        /// <summary>
        /// This list owns the images. Each is disposed here and its reference cleared, so it must
        /// not be used after removal.
        /// </summary>
        void DestroyBitmaps()
        {
            foreach(var b in _Bitmaps)
            {
                ((Image)b.FrameworkBitmap).Dispose();
                b.FrameworkBitmap = null;
            }
            _Bitmaps.Clear();
        }

        public override void OnDestroy()
        {
            DestroyBitmaps();

            base.OnDestroy();
        }

        public override Rectangle MeasureFormBounds(Size sz)
        {
            // A screen-wide Graphics is used for measuring, so no window handle is needed yet.
            using (Graphics gr = Graphics.FromHwnd(IntPtr.Zero))
            {
                return DoDraw(gr, new Rectangle(0, 0, sz.Width, sz.Height), false);
            }
        }

        public override void Draw(Graphics gr, Rectangle bounds, OSDClickRegions clickRegions)
        {
            DoDraw(gr, bounds, true);
        }

        Rectangle DoDraw(Graphics gr, Rectangle bounds, bool drawMode)
        {
            int formWidth = bounds.Width;
            int formHeight = bounds.Height;

            // Bitmap edges are fractions of the form size, and scale grows each box around its own
            // center. With Left 0.2, Right 0.8 and scale 1.5: width 0.9, left 0.05. On a 1000 px
            // form that gives x 50, width 900.
            if(_Bitmaps.Count > 0)
            {
                float scale = AVSettings.SubtitlesScale;
                if(drawMode)
                {
                    foreach (var b in _Bitmaps)
                    {
                        var rr = new Rectangle();
                        float newW = (b.Right - b.Left) * scale;
                        float newH = (b.Bottom - b.Top) * scale;
                        float newLeft = (b.Right + b.Left) / 2f - newW / 2f;
                        float newTop = (b.Bottom + b.Top) / 2f - newH / 2f;
                        rr = new Rectangle((int)(formWidth * newLeft), (int)(formHeight * newTop), (int)(formWidth * newW), (int)(formHeight * newH));
                        gr.DrawImage((Bitmap)(b.FrameworkBitmap), rr);
                    }
                    return Rectangle.Empty;
                }
                // When measuring with bitmaps, the whole available area is claimed.
                return bounds;
            }

            if (String.IsNullOrEmpty(_LastLines)) 
                return Rectangle.Empty;

            int fontDensityWidth = 0;

            float deltaY = 1;
            float fontDensity = 1;

            string[] lines = MyStrings.SplitLines(_LastLines);

            using (Font fo = HelperFunctions.CreateOsdSubtitlesFontDip(Dimentions.Font_Large * AVSettings.SubtitlesScale))
            {
                fontDensityWidth = _CharsPerLine == 0 ? 40 : _CharsPerLine;

                int maxline = MyStrings.SubsMaxLinesLen(lines);

                // The width basis becomes the larger of chars-per-line and the longest line. It is
                // capped at 40 below, so longer lines do not shrink the font further.
                if (maxline > fontDensityWidth) // to prevent deformation on real big lines
                {
                    fontDensityWidth = maxline;
                }

                // Pixel width of the basis line, from an average "W". If "WWWWW" measures 50 px
                // with a basis of 40, this is 400 px.
                float realWidthPixel = gr.MeasureString("WWWWW", fo).Width * Math.Min(40, fontDensityWidth) / 5f;

                // On an 802 px form with a 400 px basis, the density is 2, giving twice
                // Font_Large.
                fontDensity = (float)((formWidth - 2) / realWidthPixel);

                double flSize = Dimentions.Font_Large * fontDensity;

                // The cap applies before the user scale, so a scale above 1 can exceed
                // MaxSubtitlesSize.
                flSize = Math.Min(flSize, OSDValues.Subtitles.MaxSubtitlesSize) * AVSettings.SubtitlesScale;

                using (Font f = HelperFunctions.CreateOsdSubtitlesFontDip(flSize))
                {
                    // Box width follows the requested chars per line, not the longest line.
                    float charWidth = gr.MeasureString("WWWWW", f).Width * _CharsPerLine / 5f;

                    int lineHeight = f.Height + 1;

                    float top, left;
                    if (!drawMode)
                    {
                        // The box sits three lines above the bottom. With one or two lines it
                        // drops one line, and half a line of margin is added above.
                        top = bounds.Height - 3 * lineHeight - deltaY;
                        if (lines.Length <= 2) top += lineHeight;

                        left = (formWidth - charWidth) / 2f;
                        return new Rectangle((int)left, (int)(top - lineHeight / 2), (int)(charWidth + 0.9f), (int)(lines.Length * lineHeight + 0.9f));
                    }

                    left = bounds.Left;
                    top = bounds.Top;

                    using (SolidBrush colorBrush = new SolidBrush(Color.FromArgb((int)AVSettings.SubtitlesColor)))
                    {
                        // With the backing box enabled, the outline brush becomes the box fill.
                        uint outlineColor = AVSettings.bSubtitlesBackRect ? AVSettings.SubtitlesBackRectColorARGB : AVSettings.SubtitlesPerimeterColor;
                        using (SolidBrush outlineBrush = new SolidBrush(Color.FromArgb((int)outlineColor)))
                        {
                            foreach (string s in lines)
                            {
                                DrawLine(s, gr, f, colorBrush, outlineBrush, left, top);
                                top += lineHeight;
                            }
                        }
                    }
                }
            }
            return Rectangle.Empty;
        }

        void DrawLine(string text, Graphics gr, Font font, SolidBrush mainColor, SolidBrush backColor,
                      float l, float t)
        {
            int prevColorPos = 0;

            int pos = 0;
            while (pos < text.Length)
            {
                pos = text.Length;

                for (int i = prevColorPos; i < text.Length; i++)
                {
                    char ch = text[i];
                    // Chars 0x10 to 0x17 are inline color codes for indexes 0 to 7. Indexes 4 to 7
                    // get a black outline, the rest a white one.
                    if (ch >= 0x10 && ch <= 0x10 + 8 - 1)
                    {
                        mainColor.Color = GetColor(ch - 0x10);
                        backColor.Color = ch - 0x10 >= 4 ? Color.Black : Color.White;
                        pos = i;
                        break;
                    }
                }

                string drawText = "";

                if (pos > prevColorPos)
                {
                    drawText = text.Substring(prevColorPos, pos - prevColorPos);
                    if (AVSettings.bSubtitlesBackRect)
                    {
                        SizeF textSize = gr.MeasureString(drawText, font);
                        // Box extends 1 px beyond the text on every side.
                        gr.FillRectangle(backColor, new RectangleF(l - 1, t - 1, textSize.Width + 2, font.Height + 2));
                    }
                    else
                    {
                        // Four copies offset by up to 1 px, with the main text drawn at -1,-1,
                        // form the outline down and to the right.
                        gr.DrawString(drawText, font, backColor, l, t);
                        gr.DrawString(drawText, font, backColor, l + 1, t);
                        gr.DrawString(drawText, font, backColor, l + 1, t + 1);
                        gr.DrawString(drawText, font, backColor, l, t + 1);
                    }
                    gr.DrawString(drawText, font, mainColor, l - 1, t - 1);
                }

                if (pos < text.Length)
                {
                    // Advance past the drawn segment plus 1 px. The code char itself is skipped,
                    // never drawn.
                    l += gr.MeasureString(drawText, font).Width + 1;

                    char ch = text[pos];
                    if (ch >= 0x10 && ch <= 0x10 + 8 - 1)
                    {
                        mainColor.Color = GetColor(ch - 0x10);
                    }
                    prevColorPos = pos + 1;
                }
            }

        }

        static Color[] g_Colors = null;
        public static Color GetColor(int index)
        {
            //black, red, green, yellow, blue, magenta, cyan, white
            if (g_Colors == null) 
                g_Colors = new Color[] { Color.Black, Color.Red, Color.Green, Color.Yellow, Color.Blue, Color.Magenta, Color.Cyan, Color.White};
            // Masking with 7 keeps any index inside the eight entries.
            return g_Colors[index & 7]; 
        }
    }

#if DUPLICATE // built from src/ElmeVex/OSD2/OSD2SubtitlesPanel.Receiver.cs
    class OSD2SubtitlesPanel : BaseSubtitlesReceiverManager
    {
        System.Windows.Forms.Timer _ProgDVBTimer = new System.Windows.Forms.Timer();

        OSD2SubtitlesWindow _OSD2SubtitlesWindow = null;

        public OSD2SubtitlesPanel(BaseEngine.GraphID GraphID)
            : base(GraphID)
        {
            // The base timer is replaced by a WinForms timer, so OnTimer ticks run on the UI
            // message loop.
            _Timer.Dispose();

            _ProgDVBTimer.Interval = 1000;
            _ProgDVBTimer.Tick += _ProgDVBTimer_Tick;
        }

        void _ProgDVBTimer_Tick(object sender, EventArgs e)
        {
            base.OnTimer(null, null);
        }

        void CreateWindowIfNeed()
        {
            if (_OSD2SubtitlesWindow == null)
            {
                _OSD2SubtitlesWindow = new OSD2SubtitlesWindow();
                // The timer runs only while a subtitles window exists.
                OSD2WindowsManager._m.SubtitlesWindow = _OSD2SubtitlesWindow;
                _ProgDVBTimer.Start();
            }
        }

        void DestroyWindowIfNeed()
        {
            if (_OSD2SubtitlesWindow != null)
            {
                OSD2WindowsManager._m.SubtitlesWindow = null;
                _OSD2SubtitlesWindow = null;
                _ProgDVBTimer.Stop();
            }
        }
        protected override void SetLines3(int charsPerLine, string lines)
        {
            // Only null tears the window down. An empty string keeps it with nothing drawn.
            if (lines == null) DestroyWindowIfNeed();
            else
            {
                CreateWindowIfNeed();
                _OSD2SubtitlesWindow.SetLines3(charsPerLine, lines);
            }
        }

        protected override void UpdateBitmap(BaseEngine.BitmapSubtitlesParams p)
        {
            // Any bitmap update creates the window, even a null clear.
            CreateWindowIfNeed();
            _OSD2SubtitlesWindow.UpdateBitmap(p);
        }

        public override void OnDestroy()
        {
            _ProgDVBTimer.Stop();
            DestroyWindowIfNeed();
            base.OnDestroy();
        }
    }
#endif
}
