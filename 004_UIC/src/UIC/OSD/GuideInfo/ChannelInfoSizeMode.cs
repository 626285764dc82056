/*
 * Works out the info panel's size class from the window, and whether a next-EPG panel fits on the
 * right. UpdateSizeMode starts at Normal, drops to SmallTv for small windows, and the two radio
 * side-panel modes override both.
 */
using UIC.AppWindows;
using UIC.MultiChannel;
using UIC.RightSide;

namespace UIC.OSD.GuideInfo
{
    public class ChannelInfoSizeMode
    {
        public enum EChannelInfoSizeMode
        {
            RadioTop2,
            RadioRight,
            SmallTv,
            Normal
        }

        public EChannelInfoSizeMode SizeMode = EChannelInfoSizeMode.Normal;

        public void UpdateSizeMode(AppWindow wnd)
        {
            SizeMode = EChannelInfoSizeMode.Normal;

            if (wnd.DisplayState.SizeMode <= DisplayState.ESizeMode.Small)
                SizeMode = EChannelInfoSizeMode.SmallTv;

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

        /// <summary>
        /// Portrait never allows the panel. A width of 900 with FontSize 120 becomes 750 after
        /// scaling, which passes the UWP and AndroidTv limit of 700 but not the PC and Android
        /// limit of 800; platforms not listed use 800.
        /// </summary>
        public static bool IsPossibleNextEpgRightPanel(AppWindow wnd, double width)
        {
            if (wnd.DisplayState.IsPortrait)
                return false;

            width = width / Options.FontSize * 100; // нормализуем на фейковый 100%й ширины

            switch (CPC.Customization.GlobalCPC.CpcPlatform)
            {
                case CPC.Customization.ECpcPlatform.UWP:
                    return width > 700;
                case CPC.Customization.ECpcPlatform.Android:
                case CPC.Customization.ECpcPlatform.Tegra2:
                case CPC.Customization.ECpcPlatform.PC:
                case CPC.Customization.ECpcPlatform.PC_Desktop:
                case CPC.Customization.ECpcPlatform.PC_Universal:
                    return width > 800;
                case CPC.Customization.ECpcPlatform.AndroidTv:
                case CPC.Customization.ECpcPlatform.BeeF350A:
                    return width > 700;
            }

            return width > 800;
        }

    }
}
