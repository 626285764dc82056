/*
 * Brand customization that, on construction, turns off version-2 ads and new-version notices,
 * disables the InternetTV provider, enables the IPTV provider and seeds its default caption, guide
 * URL and playlist URL. Its overrides then hide a set of UI elements, turn on two boolean defaults
 * and pick the red color scheme.
 */
using CPC.Options;
using Providers.Devices;

namespace CPC.Customization
{
    class EVSALIOCustom : BaseCustom
    {
        public EVSALIOCustom()
        {
            GlobalUI.IsAdsVersion2 = false;
            GlobalCPC.NewVersionNotification = GlobalCPC.ENewVersionNotification.None;
            NetProviders.g_InternetTV.m_bEnabled = false;
            NetProviders.g_Iptv.m_bEnabled = true;
            Providers.IptvProviderType.g_DefaultCaption = "EVSALIO TV";
            Providers.IptvProviderType.g_DefaultGuideUrl = "http://television.evsalio.example/index.xml";
            Providers.IptvProviderType.g_DefaultM3uUrl = "http://television.evsalio.example/index.m3u";
        }

        public override bool IsHide(EHideFlags f)
        {
            switch (f)
            {
                case EHideFlags.UrlsInReport: return true;
                case EHideFlags.AboutMe_Rate: return true;
                case EHideFlags.AboutMe_Credits: return true;
                case EHideFlags.Site: return true;
                case EHideFlags.ChListManual_PAM: return true;
                case EHideFlags.SplashAds: return true;
                case EHideFlags.TvSources: return true;
                case EHideFlags.TvSourcesOnFirstStart: return true;
                    // Any flag not listed is shown; unlike its other overrides, this one does not
                    // defer to the base class.
                    default: return false;
            }
        }

        public override bool GetDefault_BoolValue(EBool v)
        {
            switch(v)
            {
                // Only these two defaults change; every other flag comes from the base class.
                case EBool.ForceUpdateAllOnStart:return true;
                case EBool.StartApplicationAfterBoot:return true;
                default: return base.GetDefault_BoolValue(v);
            }
        }

        public override UIC.Options.EColorScheme GetDefault_ColorScheme()
        {
            return UIC.Options.EColorScheme.Red;
        }
    }
}
