/*
 * Configures an edition built on the generic URL IPTV source. The constructor installs its own
 * engine defaults and turns off internet TV, external providers, YouTube VOD and update notices.
 * It then loads the live and VOD presets under one caption. The nested engine class also remaps a
 * Forbidden network status to ServiceUnavailable. The UI overrides hide a few items and route the
 * source menu directly to the generic provider's dialog.
 */
using System.Collections.Generic;


using CPC;
using BaseTypes;
using CPC.Engines.Settings;
using CPC.UI;
using UIC.LeftSide;
using ChList;

namespace CPC.Customization
{
    /// <summary>
    /// Profile with two presets, live TV first and VOD second. MelsatixUniversal relies on exactly
    /// this order and count.
    /// </summary>
    internal class MelsatixTalvaLix : BaseCustom
    {
        /// <summary>
        /// Private nested type, separate from IptvOnline.IptvOnlineCPC despite the same name.
        /// </summary>
        private class IptvOnlineCPC : CpcEnginesBaseCustom
        {
            public override bool GetDefault_BoolValue(ECpcBool v)
            {
                switch (v)
                {
                    case ECpcBool.ChooseBestReserveChannelIfAny:
                        return true;
                }

                return base.GetDefault_BoolValue(v);
            }

            /// <summary>
            /// Only HttpError_Forbidden is rewritten, to HttpError_ServiceUnavailable; every other
            /// status passes through unchanged.
            /// </summary>
            public override BaseEngine.ENetworkConnectionStatus FilterNetworkStatus(BaseEngine.ENetworkConnectionStatus status)
            {
                if (status == BaseEngine.ENetworkConnectionStatus.HttpError_Forbidden)
                    return BaseEngine.ENetworkConnectionStatus.HttpError_ServiceUnavailable;

                return status;
            }
        }


        public MelsatixTalvaLix()
        {
            GlobalCPC.NewVersionNotification = GlobalCPC.ENewVersionNotification.Disable;

            Providers.Devices.NetProviders.g_InternetTV.m_bEnabled = false;

            GlobalCPC.ExtProvidersMode = GlobalCPC.EExtProvidersMode.Disable;

            CpcEnginesCustomManager.Current = new IptvOnlineCPC();

            GlobalCPC.bYoutubeVOD = false;

            // Replaces the list rather than appending to it, so presets set by any earlier profile
            // are dropped.
            Providers.GenUrlIptvProvider.g_DefaultValues = new List<Providers.GenUrlIptvProvider.DefaultValue>();
            Providers.GenUrlIptvProvider.DefaultValue def0 = new Providers.GenUrlIptvProvider.DefaultValue("talvalix", "http://pl.talvalix.info/@login@/@password@/tv.m3u", "", 480);
            Providers.GenUrlIptvProvider.g_DefaultValues.Add(def0);
            Providers.GenUrlIptvProvider.DefaultValue def1 = new Providers.GenUrlIptvProvider.DefaultValue("vod", "http://pl.talvalix.info/@login@/@password@/vodall.m3u", "", 480);
            Providers.GenUrlIptvProvider.g_DefaultValues.Add(def1);
            Providers.Devices.NetProviders.g_GenUrlIPTV.m_bEnabled = true;
            Providers.Devices.NetProviders.g_GenUrlIPTV.SetCaption("talvalix");
        }

        public override string GetAppEdition()
        {
            return " TalvaLix edition";
        }

        /// <summary>
        /// Three flags are hidden; all others return false, bypassing the base rules.
        /// </summary>
        public override bool IsHide(EHideFlags f)
        {
            switch (f)
            {
                case EHideFlags.UpgradeToProfessional:
                    return true;
                case EHideFlags.UrlsInReport:
                    return true;
                case EHideFlags.SplashAds:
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
        /// Opens the generic URL provider's dialog and returns true, or defers to the base when
        /// that provider is missing.
        /// </summary>
        public override bool OnShowTvSources(DeviceID deviceID)
        {
            Providers.Provider provider = Providers.ProvidersManager._m.FindProviderForDeviceID(Providers.Devices.NetProviders.g_GenUrlIPTV.m_BaseDeviceID.m_ID);
            if (provider == null)
                return base.OnShowTvSources(deviceID);

            provider.GetProviderType().ShowBasicDialog(new Providers.ProviderType.ShowBasicDialogParams(new PEWrapper.DialogOwner(null), new MyAfterTVSourceResultAction(provider)));
            return true;
        }
    }
}
