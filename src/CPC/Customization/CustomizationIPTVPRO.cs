/*
 * Configures an IPTV edition with two URL templates: a channel list at index 0 and a VOD list at
 * index 1. A derived edition replaces both with templates on another host and inherits everything
 * else. The base constructor also turns off g_InternetTV, bYoutubeVOD and new-version
 * notifications. It installs a nested engine customization that reports noRoute network failures
 * as timeouts.
 */
using System.Collections.Generic;

namespace CPC.Customization
{
    class MelsatixTalvaLix : BaseCustom
    {
        public MelsatixTalvaLix()
        {
            Core.GlobalCPC.NewVersionNotification = Core.GlobalCPC.ENewVersionNotification.None;
            Providers.Devices.NetProviders.g_InternetTV.m_bEnabled = false;
            Core.GlobalCPC.ExtProvidersMode = Core.GlobalCPC.EExtProvidersMode.Default;


            CpcEnginesCustomManager.Current = new IptvOnlineCPC();
            Core.GlobalCPC.bYoutubeVOD = false;
            Providers.GenUrlIptvProvider.g_DefaultValues = new List<Providers.GenUrlIptvProvider.DefaultValue>();
            var defaultValue = new Providers.GenUrlIptvProvider.DefaultValue("vega-tv", "http://pl.vega-tv.example/@login@/@password@/tv.m3u", "", 480);
            Providers.GenUrlIptvProvider.g_DefaultValues.Add(defaultValue);
            // The order matters: MelsatixUniversal overwrites indexes 0 and 1 and expects the
            // channel template first and the VOD template second.
            var defaultValue1 = new Providers.GenUrlIptvProvider.DefaultValue("vod", "http://pl.vega-tv.example/@login@/@password@/vodall.m3u", "", 480);
            Providers.GenUrlIptvProvider.g_DefaultValues.Add(defaultValue1);

            Providers.Devices.NetProviders.g_GenUrlIPTV.m_bEnabled = true;
            Providers.Devices.NetProviders.g_GenUrlIPTV.SetCaption("vega-tv");
        }
        public override string GetAppEdition()
        {
            return " Vega-TV edition";
        }
        /// <summary>
        /// Any flag not in the switch returns false instead of consulting BaseCustom.
        /// </summary>
        public override bool IsHide(EHideFlags f)
        {
            switch (f)
            {
                case EHideFlags.UrlsInReport:
                    return true;
                case EHideFlags.SplashAds:
                    return true;
                case EHideFlags.UpgradeToProfessional:
                    return true;
            }
            return false;
        }
        public override bool GetDefault_BoolValue(EBool v)
        {
            switch (v)
            {
                case EBool.PossibleDisableIptvUrlGenProvider:
                    return true;

            }
            return base.GetDefault_BoolValue(v);
        }
        /// <summary>
        /// Opens the g_GenUrlIPTV provider's basic dialog whatever deviceID is passed and returns
        /// true. BaseCustom handles the call only when no such provider is found.
        /// </summary>
        public override bool OnShowTvSources(BaseTypes.DeviceID deviceID)
        {
            Providers.Provider pr = Providers.ProvidersManager._m.FindProviderForDeviceID(Providers.Devices.NetProviders.g_GenUrlIPTV.m_BaseDeviceID.m_ID);
            if (pr != null)
            {
                pr.GetProviderType().ShowBasicDialog(new Providers.ProviderType.ShowBasicDialogParams(new CPC.PEWrapper.DialogOwner(null), new MyAfterTVSourceResultAction(pr)));
                return true;
            }
            return base.OnShowTvSources(deviceID);
        }
        //------------------------------------------------------------- IptvOnlineCPC
        class IptvOnlineCPC : CpcEnginesBaseCustom
        {
            public override bool GetDefault_BoolValue(CpcEnginesBaseCustom.ECpcBool v)
            {
                switch (v)
                {
                    case ECpcBool.PossibleDisableIptvUrlGenProvider:
                        return true;
                }
                return base.GetDefault_BoolValue(v);
            }
            /// <summary>
            /// Only noRoute is mapped to connectionTimedOut, so the engine sees both failures the
            /// same way. All other statuses pass through unchanged.
            /// </summary>
            public override BaseEngine.ENetworkConnectionStatus FilterNetworkStatus(BaseEngine.ENetworkConnectionStatus status)
            {
                if (status == BaseEngine.ENetworkConnectionStatus.noRoute)
                {
                    return BaseEngine.ENetworkConnectionStatus.connectionTimedOut;
                }
                return status;
            }
        }
    }
    class MelsatixUniversal : MelsatixTalvaLix
    {
        public MelsatixUniversal()
        {
            // The base constructor has already filled the list. Replacing by index keeps two
            // entries, and would throw ArgumentOutOfRangeException if the base had added fewer.
            Providers.GenUrlIptvProvider.g_DefaultValues[0] = new Providers.GenUrlIptvProvider.DefaultValue("IPTV", "http://pl.orion-tv.example/@login@/@password@/tv.m3u", "", 480);
            Providers.GenUrlIptvProvider.g_DefaultValues[1] = new Providers.GenUrlIptvProvider.DefaultValue("VOD", "http://pl.orion-tv.example/@login@/@password@/vodall.m3u", "", 480);
        }
        public override string GetAppEdition()
        {
            return " IPTV edition";
        }
    }
}
