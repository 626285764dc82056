/*
 * Shows a color parameter as an on-screen bar: the frame is filled in proportion to the current
 * value, a line marks the centre, and the number is drawn to the right. The constructor subscribes
 * to the parameter's change event and OnDestroy removes it, so each change calls UpdateInformation
 * to refresh the window. Draw records the bar width that DoZoom later uses, so a click maps
 * correctly only after a Draw.
 */
using NoPCL;
using ProgSharedRes;
using UIC.OSD;
using System.Drawing;

namespace ElmeVex.OSD2
{
internal class OSD2BrightnessWindow : OSD2BaseWindow
{
	private UIC.Managers.VideoColorsController.ColorParameter _ColorParameter;

	/// <summary>
	/// Scales density-independent units by the display density; with density 2, an input of 10
	/// gives 20f.
	/// </summary>
	private float ToFlt(double v) { return (float)(UIC.AppWindows.AppWindowsManager.ProgDVBWindow.DisplayState.Density * v); }

	private float _LineWidth = 1;

	private float m_DrawWidth = 1f;

	public OSD2BrightnessWindow(UIC.Managers.VideoColorsController.ColorParameter cp)
	{
		_ColorParameter = cp;
		_ColorParameter.OnChanged += OnChanged;
	}

	public override void OnDestroy()
	{
		_ColorParameter.OnChanged -= OnChanged;
	}

	private void OnChanged()
	{
		UpdateInformation(null);
	}

	public override Rectangle MeasureFormBounds(Size sz)
	{
		int h = (int)ToFlt(System.Math.Max(UIC.Dimentions.Font_Large, UIC.Dimentions.ToolBarVolumeHeight));
		int hide = (int)ToFlt(UIC.Dimentions.LeftRightBorder);
		// Places the window near the bottom-left, two borders in from the left and one border plus
		// its height above the bottom.
		return new Rectangle(hide * 2, sz.Height - h - 2 * hide,
			(int)ToFlt(OSD2ZoomWindow.ValueIndicatorViewWidthDP + UIC.Dimentions.LeftRightBorder * 2d + UIC.Dimentions.ToolBarVolumeMinWidth * 2), h + 2);
	}

	public override void Draw(Graphics gr, Rectangle bounds, OSDClickRegions clickRegions)
	{
		HelperFunctions.ClearBackgroundIfNeed(gr);
		float w = ToFlt(OSD2ZoomWindow.ValueIndicatorViewWidthDP), h = bounds.Height - 1;
		float left, top, right, bottom;
		OsdHelperFunctions.CalcRect(w, h, out left, out top, out right, out bottom);
		left += bounds.Left;
		top += bounds.Top;
		right += bounds.Left;
		bottom += bounds.Top;
		int value = _ColorParameter.GetValue();
		// Maps the value to an x position; if ToFloat gives 0.5 with left 10 and right 110, p is
		// 60.
		float p = (right - left) * UIC.Managers.VideoColorsController.ToFloat(value) + left;
		using (Pen p7color = new Pen(MyColors.OsdZoomFrameColor))
		{
			// Kept so DoZoom can turn a click x into a fraction.
			m_DrawWidth = right - left;
			gr.DrawRectangle(p7color, left, top, m_DrawWidth, bottom - top);
			if (clickRegions != null) clickRegions.AddRegion(new RectangleF(left, top, m_DrawWidth, bottom - top), DoZoom);

			int l = 0;
			float r = right - l - _LineWidth, le = left + l + _LineWidth;
			// Clamps the fill so it stays within the inner edge of the frame.
			if (p > r) p = r;

			if (p > le)
			{
				using (SolidBrush sb = new SolidBrush(MyColors.OsdZoomValueColor))
				{
					gr.FillRectangle(sb, le, top + l, p - le, bottom - l - l - top);
				}
			}
			// Midpoint between the inner edges, where the centre marker is drawn.
			float c = (r + le) / 2;
			SolidBrush brush;
			using (brush = new SolidBrush((p > c) ? MyColors.OsdZoomBackgroundColor : MyColors.OsdZoomFrameColor))
			{
				p7color.Width = 2;
				gr.DrawLine(p7color, c, bottom, c, top);
			}
		}
		using (Font f = HelperFunctions.CreateOsdFontDip(UIC.Dimentions.Font_Large))
		{
			using (SolidBrush br = new SolidBrush(MyColors.MainColor))
				gr.DrawString(value.ToString(), f, br, right + ToFlt(UIC.Dimentions.LabelLeft), top + (bottom - top - f.Height) / 2f);
		}
	}

	private void DoZoom(int x, int y)
	{
		UIC.AppWindows.AppWindowsManager.CurrentWindow.AutoHideLeftSide.OnKeyEvent();
		// Divides the click x by the last drawn width to get the new value as a fraction.
		float l = (float)x / m_DrawWidth;
		_ColorParameter.SetValue(UIC.Managers.VideoColorsController.FromFloat(l));
	}
}
}
