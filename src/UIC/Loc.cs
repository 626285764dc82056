/*
 * Extends the shared localization class with app-side startup and language switching. Init takes
 * the OS region, lets the current customization map it to a default localization, and initialises
 * the base class. Set stores the chosen name in the engine options, re-runs Init, raises the
 * change event and rebuilds the main window's menu. The remaining helpers fetch a localized string
 * and patch tokens in it.
 */
using System;
using System.Text;

using static CPC.PlatformDepended;


namespace UIC
{
    public class Loc : CPC.Loc
    {


        public static void Init(string defLanguage)
        {
            var locregion = Localization.GetLocalRegion();
            locregion = CPC.Customization.Manager.Current.GetDefault_Localization(locregion);

            CPC.Loc.InitWithoutUIC(locregion, defLanguage);
        }

        /// <summary>
        /// return true, as reaand profiles without localization
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public static bool Set(string name)
        {
            // Returns false, changing nothing, when the name is already selected.
            if (CPC.Loc.g.CurrentSelectedLocalization == name) return false;
            if (!string.IsNullOrEmpty(CPC.Loc.g_InitDefaultRegionWithoutSettings) && CPC.Loc.g_InitDefaultRegionWithoutSettings != name)
            {
                // When a default region was applied without saved settings and differs from the
                // name, a request for the default language with no stored localization is refused.
                if (name == CPC.Loc.DEFAULT_LANG && CPC.Engines.Settings.CpcEnginesOptions.Localization == "") return false;
            }

            // Stored before Init runs; the menu refresh that follows needs the main window to
            // exist.
            CPC.Engines.Settings.CpcEnginesOptions.Localization = name;

            Init(CPC.Loc.DEFAULT_LANG);
            RaiseOnLocalizationChanged();
            AppWindows.AppWindowsManager.MainWindow.TopMainMenuApi.RefreshMainMenu();

            return true;
        }

        public static string GetUpgradeToPro()
        {
            string CPCOS = " iOS ";

            // Unlisted platforms, and the SmartRec case that sets nothing, keep the iOS text.
            switch (CPC.Customization.GlobalCPC.CpcPlatform)
            {
                case CPC.Customization.ECpcPlatform.Android:
                    CPCOS = " Android ";
                    break;
                case CPC.Customization.ECpcPlatform.Win32WindowsDesktopProvider:
                    CPCOS = " Windows ";
                    break;
                case CPC.Customization.ECpcPlatform.Win32WindowsDesktopNewMeldaTra:
                    CPCOS = " Windows ";
                    break;
                case CPC.Customization.ECpcPlatform.Win32WindowsDesktopProvider2:
                    CPCOS = " Windows ";
                    break;
                case CPC.Customization.ECpcPlatform.Win32WindowsDesktopMeldaTra:
                    CPCOS = " Windows ";
                    break;
                case CPC.Customization.ECpcPlatform.Win32WindowsDesktopSmartRec:
                    break;
            }


            // The spaces around both the searched text and the replacement keep it to a whole
            // word.
            return Loc.g.GetString("Upgrade to Pro").Replace(" iOS ", CPCOS);
            
        }

        public static string GetM3uLinkHint()
        {
            var ret = Loc.g.GetString("M3uLinkHint");
            // Every occurrence of M3U8 gets the extra format appended.
            ret = ret.Replace("M3U8", "M3U8,W3U");
            return ret;
        }

        public static string GetVodLinkHint()
        {
            return Loc.g.GetString("VODLinkHint").Replace("JSON", "JSON, M3U, M3U8");
        }
    }

}
