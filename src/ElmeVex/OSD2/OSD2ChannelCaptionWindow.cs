using CPC.UI;
using System;
using System.Drawing;

namespace ElmeVex.OSD2
{
	/// <summary>
	/// Channel banner at the bottom of the video: number and name of the current channel and the
	/// clock. It hides after the OSD display time like the other radio windows.
	/// </summary>
	class OSD2ChannelCaptionWindow : OSD2BaseWindow
	{
		Color _BackColor;

		private double FontSize { get { return UIC.Dimentions.Font_Large; } }
		private int ToPxl(double v) { return (int)(DisplayState.Density * v); }

		public OSD2ChannelCaptionWindow()
		{
			_BackColor = ProgSharedRes.WFBackgroudManager.CreateGradientBackgroundColor(ProgSharedRes.WFBackgroudManager.GetOsdTransparency())[0];
		}

		/// <summary>Repaints the banner (indicator changes).</summary>
		public void DoRedraw() { RaiseDrawOSD("DoRedraw"); }

		public override Rectangle MeasureFormBounds(Size sz)
		{
			int border = ToPxl(UIC.Dimentions.LeftRightBorder);
			int height = DisplayState.DipToPixels(FontSize) * 2 + border * 2;
			return new Rectangle(border * 2, sz.Height - height - border * 2, sz.Width - border * 4, height);
		}

		public override void Draw(Graphics gr, Rectangle bounds, OSDClickRegions clickRegions)
		{
			BaseTypes.Channel ch = BaseEngine.CurrentGraph.GetCurrentChannel();
			int border = ToPxl(UIC.Dimentions.LeftRightBorder);
			using (Font font = HelperFunctions.CreateOsdFontDip(FontSize))
			using (SolidBrush b = new SolidBrush(ProgSharedRes.MyColors.ClockColor))
			using (SolidBrush backBrush = new SolidBrush(_BackColor))
			{
				gr.FillRectangle(backBrush, bounds);
				string time = Tools.TimeFormat.ShortTimeStringUtc(DateTime.UtcNow);
				SizeF ts = gr.MeasureString(time, font);
				gr.DrawString(time, font, b, bounds.Right - border - ts.Width, bounds.Top + border);
				if (ch != null)
					gr.DrawString((ch.m_ChannelNumber > 0 ? ch.m_ChannelNumber + "  " : "") + ch.m_Caption, font, b, bounds.Left + border, bounds.Top + border);
			}
		}
	}
}
