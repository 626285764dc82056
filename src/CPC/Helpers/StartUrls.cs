/*
 * Holds fixed web addresses and a contact mail address as public static string fields, so other
 * code can read them without creating an instance.
 */
namespace CPC.Helpers
{
    /// <summary>
    ///Some urls
    /// </summary>
    public class StartUrls
    {
        /// <summary>
        /// Holds the same address as RemoveAdsPage.
        /// </summary>
        public static string GoogleProgTVPage = "https://play.google.com/store/apps/details?id=YOUR_APP_ID";
        public static string MeldaTra_Com_Update = "https://www.tvviewer.example/html/app_update.html";
        public static string MeldaTra_Com_Root = "https://www.tvviewer.example";
        public static string MeldaTra_Com_Manual = "https://www.tvviewer.example/pam";
        /// <summary>
        /// The manual address plus a fragment that selects the ac3 section.
        /// </summary>
        public static string MeldaTra_Com_Manual_ac3 = "https://www.tvviewer.example/pam#ac3";
        public static string RemoveAdsPage = "https://play.google.com/store/apps/details?id=YOUR_APP_ID";
        public static string EMail = "android@tvviewer.example";
    }
}
