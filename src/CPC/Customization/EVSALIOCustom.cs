/*
 * Configures an IPTV-only customization. The constructor switches off ads version 2, new-version
 * notices and the internet TV provider, enables the IPTV provider and sets its default caption,
 * guide address and playlist address. The overrides then hide a fixed set of UI elements, turn two
 * boolean defaults on and pick the red color scheme.
 */
using ChList;
using static CPC.PlatformDepended;
using UIC;
using static CPC.Customization.GlobalCPC;

namespace CPC.Customization
{
    internal class EVSALIOCustom : BaseCustom
    {
        public EVSALIOCustom()
        {
            GlobalUI.IsAdsVersion2 = false;
            GlobalCPC.NewVersionNotification = ENewVersionNotification.None;
            Providers.Devices.NetProviders.g_InternetTV.m_bEnabled = false;
            Providers.Devices.NetProviders.g_Iptv.m_bEnabled = true;
            Providers.IptvProviderType.g_DefaultCaption = "EVSALIO TV";
            Providers.IptvProviderType.g_DefaultGuideUrl = "http://guide.example/index.xml";
            Providers.IptvProviderType.g_DefaultM3uUrl = "http://guide.example/index.m3u";
        }

        /// <summary>
        /// Answers true for the listed flags and false for every other flag, without asking
        /// BaseCustom, so nothing the base class would hide is hidden here unless it is listed.
        /// </summary>
        public override bool IsHide(EHideFlags f)
        {
            switch (f)
            {
                case EHideFlags.UrlsInReport:
                case EHideFlags.AboutMe_Rate:
                case EHideFlags.AboutMe_Credits:
                case EHideFlags.Site:
                case EHideFlags.ChListManual_PAM:
                case EHideFlags.SplashAds:
                case EHideFlags.TvSources: return true;
                case EHideFlags.TvSourcesOnFirstStart: return true;
            }
            return false; 
        }

        /// <summary>
        /// Forces two defaults on and leaves every other boolean default to BaseCustom.
        /// </summary>
        public override bool GetDefault_BoolValue(EBool v)
        {
            switch (v)
            {
                case EBool.ForceUpdateAllOnStart: return true;
                case EBool.StartApplicationAfterBoot: return true;
            }
            return base.GetDefault_BoolValue(v);
        }

        public override UIC.Options.EColorScheme GetDefault_ColorScheme()
        {
            return UIC.Options.EColorScheme.Red;
        }
    }
}
