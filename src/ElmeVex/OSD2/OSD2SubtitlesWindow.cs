/*
 * Renders subtitles on the OSD, either as bitmaps placed by their own coordinates or as text lines
 * with inline colour codes. SetLines3 and UpdateBitmap store content and request a redraw. Draw
 * and MeasureFormBounds share DoDraw: one mode paints, the other only computes the form rectangle.
 * While any bitmaps are held, they take priority and the text is not drawn.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace ElmeVex.OSD2
{
	internal class OSD2SubtitlesWindow : OSD2BaseWindow
	{
		/// <summary>
		/// Returns false, so the subtitles window is never auto-hidden.
		/// </summary>
		public override bool IsPossibleForAutoHide()
		{
			return false;
		}

		public void SetLines3(int charsPerLine, string lines)
		{
			// If bitmaps were showing, they are cleared below, so the same text must still redraw
			// instead of returning early.
			var blAchtung = _Bitmaps.Count > 0;

			DestoryBitmaps();
			if ( lines == _LastLines && !blAchtung) { return; }
			_LastLines = lines;
			// A value of 0 falls back to 40 characters, the width that DoDraw sizes the font for.
			_CharsPerLine = charsPerLine == 0 ? 40 : charsPerLine;

			RaiseDrawOSD("SetLines3");
		}

		public void UpdateBitmap(BaseEngine.BitmapSubtitlesParams p)
		{
			lock (this)
			{
				// A null or non-ext parameter starts a new set and disposes the earlier bitmaps;
				// with ext set, the bitmap is added beside those already held.
				if (p == null || !p.ext)
				{
					DestoryBitmaps();
				}

				if (p != null) _Bitmaps.Add(p);
			}
			RaiseDrawOSD("UpdateBitmap");
		}

		private void DestoryBitmaps()
		{
			// Each image is disposed and its reference cleared, so the params no longer point at a
			// disposed image.
			foreach (var p in _Bitmaps)
			{
				((Image)p.FrameworkBitmap).Dispose();
				p.FrameworkBitmap = null;
			}

			_Bitmaps.Clear();
		}

		public override void OnDestroy()
		{
			DestoryBitmaps();
			base.OnDestroy();
		}

		#region Изменение размеров

		public override Rectangle MeasureFormBounds(Size sz)
		{
			// A screen graphics context from a zero handle serves only for text measuring, since
			// measure mode draws nothing.
			using (Graphics gr = System.Drawing.Graphics.FromHwnd(System.IntPtr.Zero) )
			{
				return DoDraw(gr, new Rectangle(0, 0, sz.Width, sz.Height), false);
			}
		}

		#endregion Изменение размеров

		#region Рисовалка

		private string _LastLines = "";
		private List<BaseEngine.BitmapSubtitlesParams> _Bitmaps = new List<BaseEngine.BitmapSubtitlesParams>();
		public override void Draw(Graphics gr, Rectangle bounds, OSDClickRegions clickRegions)
		{
			DoDraw(gr, bounds, true);
		}

		//Рисует или вычисляет размер
		private Rectangle DoDraw(Graphics gr, Rectangle bounds, bool drawMode)
		{
			int cx = bounds.Width;
			int cy = bounds.Height;

			// In measure mode bitmaps take the whole given area; in draw mode each is placed
			// separately.
			if (_Bitmaps.Count > 0)
			{
				float subscale = CPC.Engines.Settings.AVSettings.SubtitlesScale;

				if (drawMode)
				{
					foreach (BaseEngine.BitmapSubtitlesParams p in _Bitmaps)
					{
						Rectangle rect;

						// çå÷åíèå ïðîöåíòîâ äëÿ íîâûõ âèíäåð ðàçìåðîâ
						float width = (p.Right - p.Left) * subscale;
						float height = (p.Bottom - p.Top) * subscale;
						// Coordinates act as fractions of the window, scaled by SubtitlesScale
						// around their centre. Example: Left 0.25, Right 0.75, scale 1.2 gives
						// width 0.6, centre 0.5 and left 0.2, so in a 1000-pixel window x is 200
						// and the width is 600.
						float left = ((p.Right + p.Left) / 2f - width / 2);
						float top = ((p.Bottom + p.Top) / 2f - height / 2);
						rect = new Rectangle((int)(cx * left), (int)(cy * top), (int)(cx * width), (int)(cy * height));

						gr.DrawImage((Bitmap)p.FrameworkBitmap, rect);
					}
					return Rectangle.Empty;
				}
				else
				{
					return bounds;
				}
			}

			if (string.IsNullOrEmpty(_LastLines)) return Rectangle.Empty;
			string[] lines = Tools.MyStrings.SplitLines(_LastLines);

			float minSize = 1;
			float fMulti = 1;

			// 40 символов должны вместиться во входящий битмап
			using (Font font1 = HelperFunctions.CreateOsdSubtitlesFontDip((UIC.Dimentions.Font_Large) * CPC.Engines.Settings.AVSettings.SubtitlesScale))
			{
				int charsPerLine = _CharsPerLine == 0 ? 40 : _CharsPerLine;
				int maxLineLen = Tools.MyStrings.SubsMaxLinesLen(lines);
				// A longer real line raises the count, but the cap of 40 below stops it shrinking
				// the font further.
				if (maxLineLen > charsPerLine)
				{
					charsPerLine = maxLineLen;
				}
				// fMulti is how much the font must grow so the reference width fills the window
				// minus two pixels. Example: five Ws at 100 px and 40 chars give 800 px, and a
				// 1602-pixel window gives fMulti 2.
				float fwidth1 = gr.MeasureString("WWWWW", font1).Width * Math.Min(40, charsPerLine) / 5;
				fMulti = (float)((cx - 2) / fwidth1);

				double dsize = (UIC.Dimentions.Font_Large) * fMulti;
				// The cap applies before the user scale, so the scale can still push the size past
				// it.
				dsize = Math.Min(dsize, ProgSharedRes.OSDValues.Subtitles.MaxSubtitlesSize) * CPC.Engines.Settings.AVSettings.SubtitlesScale;

				using (Font font = HelperFunctions.CreateOsdSubtitlesFontDip(dsize))
				{
					float fwidth = gr.MeasureString("WWWWW", font).Width * _CharsPerLine / 5;

					int iFHeight = font.Height + 1;
					float x;
					if (drawMode == false )
					{
						// The block sits three line pitches above the bottom edge, one line lower
						// for two lines or fewer, centred horizontally and lifted half a line.
						float y = bounds.Height - 3 * iFHeight - minSize;
						if (lines.Length <= 2) y += iFHeight;
						x = (cx - fwidth) / 2;

						return new Rectangle((int)x, (int)(y - iFHeight / 2), (int)(fwidth + 0.9f),(int) (lines.Length * iFHeight + 0.9f));
					}
					else
					{
						x = bounds.Left;
						float y = bounds.Top;

						using (SolidBrush s1 = new SolidBrush(Color.FromArgb((int)CPC.Engines.Settings.AVSettings.SubtitlesColor)))
						{
							// The background brush uses the box colour when a background rectangle
							// is enabled, otherwise the outline colour.
							uint back = CPC.Engines.Settings.AVSettings.bSubtititlesBackRect ? CPC.Engines.Settings.AVSettings.SubtitlesBackRectColorARGB : CPC.Engines.Settings.AVSettings.SubtitlesPerimeterColor;
							using (SolidBrush s2 = new SolidBrush(Color.FromArgb((int)back)))
							{
								foreach (string s in lines)
								{
									DrawLine(s, gr, font, s1, s2, x, y);
									y += iFHeight;
								}
							}
						}
					}
				}
			}
			return Rectangle.Empty;
		}

		/// <summary>
		/// Splits the text at control characters 16–23. Each such character sets the colour of the
		/// text after it and is not itself drawn.
		/// </summary>
		private void DrawLine(string text, Graphics gr, Font font, SolidBrush mainColor, SolidBrush backColor, float l, float t)
		{
			int prev_pos = 0;
			int next_pos = 0;
			int len = text.Length;

			while (next_pos < len)
			{
				next_pos = len;

				for (int i = prev_pos; i < len; i++)
				{
					char c = text[i];
					// Example: code 17 gives index 1, red on white. Codes 16–19 get a white
					// background, 20–23 a black one.
					if (c >= 16 && c <= 23)
					{
						mainColor.Color = GetColor(c - 16);
						backColor.Color = (c - 16) < 4 ? Color.White : Color.Black;
						next_pos = i;
						break;
					}
				}


				string s = "";
				if (next_pos > prev_pos)
				{
					s = text.Substring(prev_pos, next_pos - prev_pos);

					// Without a box, the text is drawn four times at one-pixel offsets as an
					// outline, then overlaid in the main colour one pixel up-left.
					if (CPC.Engines.Settings.AVSettings.bSubtititlesBackRect)
					{
						SizeF size = gr.MeasureString(s, font);
						gr.FillRectangle(backColor, new RectangleF(l - 1, t - 1, size.Width + 2, font.Height + 2));
					}
					else
					{
						gr.DrawString(s, font, backColor, l, t);
						gr.DrawString(s, font, backColor, l + 1, t);
						gr.DrawString(s, font, backColor, l + 1, t + 1);
						gr.DrawString(s, font, backColor, l, t + 1);
					}
					gr.DrawString(s, font, mainColor, l - 1, t - 1);
				}

				// Moves x past the drawn segment plus one pixel and resumes after the code
				// character.
				if (next_pos < len)
				{
					l += (gr.MeasureString(s, font).Width + 1);
					char c = text[next_pos];
					if (c >= 16 && c <= 23)
					{
						mainColor.Color = GetColor(c - 16);
					}
					prev_pos = next_pos + 1;
				}
			}
		}

		private static Color[] g_Colors;
		public static Color GetColor(int index)
		{
			// The palette is built on first use. index & 7 keeps any index within the eight
			// colours; for example, 9 gives Red.
			if (g_Colors == null) g_Colors = new Color[] { Color.Black, Color.Red, Color.Green, Color.Yellow, Color.Blue, Color.Magenta, Color.Cyan, Color.White, };

			return g_Colors[index & 7];
		}

		/// <summary>
		/// Set by SetLines3; it stays 0 until then.
		/// </summary>
		private int _CharsPerLine;
		#endregion
	}
}
