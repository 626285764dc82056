/*
 * Holds public static strings for the store page, update page, site root, manual, a manual section
 * anchor, the ads-removal page and a contact address. They are plain mutable fields, so any code
 * can reassign them at run time.
 */
using UIC.Managers;
using UIC.PlatformDepended;

namespace UIC.Helpers
{
    public class StartUrls
    {
        public static string GoogleProgTVPage = "https://play.google.com/store/apps/details?id=com.meldatra.progtva";
        public static string MeldaTra_Com_Update     = "https://www.meldatra.com/html/progtva_update.html";
        public static string MeldaTra_Com_Root       = "https://www.meldatra.com";
        public static string MeldaTra_Com_Manual     = "https://www.meldatra.com/pam";
        public static string MeldaTra_Com_Manual_ac3 = "https://www.meldatra.com/pam#ac3";

        /// <summary>
        /// This holds the same value as the store page entry above.
        /// </summary>
        public static string RemoveAdsPage = "https://play.google.com/store/apps/details?id=com.meldatra.progtva";
        public static string EMail = "android@meldatra.com";
    }
}
