/*
 * Adds UI-side setup and switching to the engine's localization. Init takes the OS region, lets
 * the current customization override it and initializes through the base class. Set stores a new
 * choice, re-initializes, notifies subscribers and refreshes the main menu. The helpers adjust
 * translated strings for the platform or for the supported formats.
 */
using CPC.Customization;
using CPC.Engines.Settings;
using CPC.PlatformDepended;
using CPC.PlatformDepended.API;
using NoPCL;
using Tools;
using UIC.AppWindows;
using UIC.DialogPanels;
using UIC.PlatformDepended;
using BaseTypes;

namespace UIC
{
    public class Loc : CPC.Loc
    {
        public static event SimpleEventHandler OnLocalizationChanged;

        public static void Init(string defLanguage)
        {
            string localRegion = Localization.GetLocalRegion();
            localRegion = CPC.Customization.Manager.Current.GetDefault_Localization(localRegion);
            InitWithoutUIC(localRegion, defLanguage);
        }

        public static bool Set(string name)
        {
            // Returns false, changing nothing, when the name is already the current one.
            if (g.CurrentSelectedLocalization == name)
            {
                return false;
            }
            // The switch is refused, and nothing is saved, when a default region was recorded
            // without settings, no localization is stored yet, and the request is for DEFAULT_LANG
            // rather than that region.
            if (!string.IsNullOrEmpty(g_InitDefaultRegionWidtoutSettings) && g_InitDefaultRegionWidtoutSettings != name && name == DEFAULT_LANG && CpcEnginesOptions.Localization == "")
            {
                return false;
            }
            CpcEnginesOptions.Localization = name;
            // Subscribers and the main menu are refreshed only after re-initialization, so they
            // read the new strings.
            Init(DEFAULT_LANG);
            if (Loc.OnLocalizationChanged != null)
            {
                Loc.OnLocalizationChanged();
            }
            AppWindowsManager.MainWindow.TopMainMenuApi.RefreshMainMenu();
            return true;
        }

        public static string GetUpgradeToPro()
        {
            // Each listed platform swaps the ' iOS ' token for its own label; any other platform
            // keeps ' iOS ', so Replace changes nothing.
            string old_value = " iOS ";
            switch (GlobalCPC.CpcPlatform)
            {
                case ECpcPlatform.WindowsWPF:
                    old_value = " Windows ";
                    break;
                case ECpcPlatform.Windows:
                    old_value = " Windows ";
                    break;
                case ECpcPlatform.macOSX:
                    old_value = " Windows ";
                    break;
                case ECpcPlatform.macOS:
                    old_value = " Windows ";
                    break;
                case ECpcPlatform.Android:
                    old_value = " Android ";
                    break;
            }
            return Loc.g.GetString("Upgrade to Pro").Replace(" iOS ", old_value);
        }

        public static string GetM3uLinkHint()
        {
            // If the translation lacks 'M3U8', the hint comes back unchanged.
            return Loc.g.GetString("M3uLinkHint").Replace("M3U8", "M3U8,W3U");
        }

        public static string GetVodLinkHint()
        {
            return Loc.g.GetString("VODLinkHint").Replace("JSON", "JSON, M3U, M3U8");
        }
    }
}
