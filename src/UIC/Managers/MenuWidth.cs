/*
 * Holds one menu width fraction for a menu mode and a large/small and portrait/landscape layout,
 * and builds its ini key from those.
 */
using UIC.AppWindows;

namespace UIC.Managers
{
    class MenuWidth
    {
        public DisplayState.EMenuWithMode Mode;
        public bool IsLarge;
        public bool IsPortret;
        /// <summary>
        /// Width as a fraction. MenuWidthCollection keeps it within 0.1 to 0.9 once loaded.
        /// </summary>
        public float Value;

        public MenuWidth(DisplayState.EMenuWithMode m, bool large, bool portret, float defValue)
        {
            Mode = m;
            IsLarge = large;
            IsPortret = portret;
            Value = defValue;
        }

        public string GenIniName()
        {
            // E.g. large, portrait and Epg2 give "Large_Portret_Epg", and small, landscape and TV
            // give "Small_Landscape_TV".
            string result = (IsLarge ? "Large" : "Small");
            result += IsPortret ? "_Portret" : "_Landscape";

            // Modes not listed below add no suffix.
            switch (Mode)
            {
                case DisplayState.EMenuWithMode.Epg2:
                    result += "_Epg";
                    break;
                case DisplayState.EMenuWithMode.Options:
                    result += "_Options";
                    break;
                case DisplayState.EMenuWithMode.TvSources:
                    result += "_TvSources";
                    break;
                case DisplayState.EMenuWithMode.VodInfo:
                    result += "_Vod";
                    break;
                case DisplayState.EMenuWithMode.TV:
                    result += "_TV";
                    break;
                case DisplayState.EMenuWithMode.Radio:
                    result += "_Radio";
                    break;
                case DisplayState.EMenuWithMode.Scheduler:
                    result += "_Scheduler";
                    break;
            }

            return result;
        }
    }
}
