/*
 * Holds static video settings (OpenGL use and overscan mode) and the OpenUrl AddChannelToList
 * flag. LoadSettings reads each from UIOptions.Ini, and each property setter writes it back. The
 * class also derives two player scale factors: one from the screen and display aspect ratios, the
 * other from the overscan mode and the video width.
 */
using NoPCL;
using Tools;
using BaseTypes;
using UIC;
using CPC.Engines.Settings;
using CPC.Customization;

namespace CPC.UI
{
    public class VideoOptionsManager
    {
        public enum EOverscanMode
        {
            None,
            SD,
            All,
        }

        private static bool _bUseOpenGl;

        public static bool bUseOpenGl
        {
            set
            {
                _bUseOpenGl = value;
                UIOptions.Ini.WriteBool("Video", "bUseOpenGl", _bUseOpenGl);
            }
            get
            {
                return _bUseOpenGl;
            }
        }

        /**
        * \brief Для плеера подбирает модификатор размера видео, который обеспечивает сохранение заявленного соотношения сторон на всех видах экрана.
        */
        public static float GetPixelRatioScale()
        {
            Ratio disp = EnginesSettings.AV.m_DisplayRatio;
            if (disp.IsAutoOrUnknow) return 1;
            // Example: a 1920x1080 screen (about 1.78) with a 4:3 display ratio (about 1.33) gives
            // about 1.33. An auto or unknown ratio returns 1 before any division.
            return ((DisplayState.ScreenWidthPixels / DisplayState.ScreenHeightPixels) / disp.FloatValue);
        }

        private static EOverscanMode _OverscanMode;

        public static EOverscanMode OverscanMode
        {
            set
            {
                _OverscanMode = value;
                UIOptions.Ini.WriteInt("Video", "Overscan", (int)_OverscanMode);
            }
            get
            {
                return _OverscanMode;
            }
        }

        /// <summary>
        /// SD zooms by 2.5% only for videos up to 720 wide, so w=720 gives 1.025 and w=1280 gives
        /// 1. All zooms every width, and None gives 1.
        /// </summary>
        public static float GetOverscanValue(int w)
        {
            switch (_OverscanMode)
            {
                case EOverscanMode.SD:
                    if (w <= 720) return 1.025f;
					else return 1;

                case EOverscanMode.All: return 1.025f;
            }
            return 1;
        }

        public static void LoadSettings()
        {
            var ini = UIOptions.Ini;
			_bUseOpenGl = ini.ReadBool("Video", "bUseOpenGl", CpcEnginesCustomManager.Current.GetDefault_BoolValue(ECpcBool.OpenGlEnable));
			// When the key is missing, mobile platforms default to no overscan and the others to
			// SD-only overscan.
			_OverscanMode = (EOverscanMode)ini.ReadInt("Video", "Overscan", 
				GlobalCPC.CpcPlatform==ECpcPlatform.Mobile ? (int)EOverscanMode.None : (int)EOverscanMode.SD);	
        }
    }

    public class OpenUrlManager
    {
        public static bool bWaitingAddChannelToList = false;

        static bool _bAddChannelToList;
        const string IniKey = "OpenUrl";

        public static bool bAddChannelToList
        {
            get
            {
                return _bAddChannelToList;
            }
            set
            {
                // Writes to the ini only when the value actually changes. LoadSettings sets the
                // backing field directly, so loading never writes.
                if (_bAddChannelToList != value)
                {
                    _bAddChannelToList = value;
                    UIOptions.Ini.WriteBool(IniKey, "AddChannelToList", _bAddChannelToList);
                }
            }
        }

        public static void LoadSettings()
        {
            _bAddChannelToList = UIOptions.Ini.ReadBool(IniKey, "AddChannelToList", false);
        }
    }
}
