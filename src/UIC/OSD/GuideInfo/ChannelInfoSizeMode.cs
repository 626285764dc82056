/*
 * Chooses a layout variant for the channel-info overlay from the window's size and right-side
 * panel mode. It also decides whether the overlay is wide enough for the next-event panel.
 */
using CPC.Customization;
using CPC.Engines;
using UIC.AppWindows;
using UIC.RightSide;

namespace UIC.OSD.GuideInfo
{
	public class ChannelInfoSizeMode
	{
		public EChannelInfoSizeMode SizeMode = EChannelInfoSizeMode.Normal;
		
		public enum EChannelInfoSizeMode
		{
			RadioTop2,
			RadioRight,
			SmallTv,
			Normal
		}

		public void UpdateSizeMode(AppWindow wnd)
		{
			SizeMode = EChannelInfoSizeMode.Normal;

			// A small or smaller window first selects SmallTv. Either radio panel mode then
			// overrides that choice.
			if (wnd.DisplayState.SizeMode <= DisplayState.ESizeMode.Small)
			{
				SizeMode = EChannelInfoSizeMode.SmallTv;
			}
			switch (wnd.IUIMainApi_VideoPanel_GetMode())
			{
				case ERightSideMode.RadioOnRight:
						SizeMode = EChannelInfoSizeMode.RadioRight;
					break;
				case ERightSideMode.RadioOnTop2:
						SizeMode = EChannelInfoSizeMode.RadioTop2;
					break;
			}

		}

		public static bool IsPossibleNextEpgRightPanel(AppWindow wnd, double width)
		{
			if (wnd.DisplayState.IsPortrait) return false;

			// Width is scaled by the font size option before the per-platform threshold is
			// applied. With FontSize 150, a width of 900 becomes 600, which fails the 800
			// threshold.
			width = width / Options.FontSize * 100;

			switch (GlobalCPC.CpcPlatform)
			{
						default: return width > 800;
						case ECpcPlatform.IPTV255: return width > 700;
						case ECpcPlatform.ATI8500:
						case ECpcPlatform.IPTV_Demo:
						case ECpcPlatform.IPTV_Lite:
						case ECpcPlatform.IPTV_Medium:
						case ECpcPlatform.IPTV_Platinum: return width > 800;
						case ECpcPlatform.IranV7: return width > 700;
						case ECpcPlatform.IranV7_3_5F: return width > 700;

			}
		}

		
	}
}
