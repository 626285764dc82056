/*
 * Sets up a custom release around the URL-generating IPTV provider. The constructor installs an
 * engine customization that adds that provider, replaces its default values with a single entry,
 * disables the internet TV device, enables the generating one and turns off new-version
 * notifications. TV-source requests then open the provider's basic dialog, and a positive result
 * queues a channel-list and EPG update.
 */
using CPC.PEWrapper;
using CPC.Providers;
using System.Collections.Generic;
using static CPC.Providers.Devices.NetProviders;
using static CPC.Providers.GenUrlIptvProvider;
namespace CPC.Customization
{
    /// <summary>
    /// Customization with the URL-generating IPTV device enabled and its default value. Used in the custom releases.
    /// </summary>
    internal class BaseGenUrlIptvCustom : BaseCustom
    {
        private class BaseGenUrlIptvCustomCPC : CpcEnginesBaseCustom
        {
            public override void AddCustomMetaProviders(List<MetaProvider> list)
            {
                list.Add(g_GenUrlIPTV);
            }
        }
        public BaseGenUrlIptvCustom()
        {
            CpcEnginesCustomManager.Current = new BaseGenUrlIptvCustomCPC();
            // A fresh list is assigned, so any earlier defaults are dropped, not extended.
            GenUrlIptvProvider.g_DefaultValues = new List<DefaultValue>();
            GenUrlIptvProvider.g_DefaultValues.Add(new DefaultValue("IPTV", "http://iptv-provider.example:8080/get.php?username=@login@&password=@password@&type=m3u_plus&output=hls",
                "", 480));
            Providers.Devices.NetProviders.g_InternetTV.m_bEnabled = false;
            Providers.Devices.NetProviders.g_GenUrlIPTV.m_bEnabled = true;
            GlobalCPC.NewVersionNotification = GlobalCPC.ENewVersionNotification.None;
        }

        /// <summary>
        /// Only UrlsInReport is hidden; every other flag returns false, so flags the base class
        /// hides, such as Dislike, are shown here.
        /// </summary>
        public override bool IsHide(EHideFlags f)
        {
            if (f == EHideFlags.UrlsInReport) return true;
            return false;
        }

        public override bool OnShowTvSources(BaseTypes.DeviceID devID)
        {
            var provider = Providers.ProvidersManager._m.FindProviderForDeviceID(Providers.Devices.NetProviders.g_GenUrlIPTV.m_BaseDeviceID.m_ID);
            if (provider == null)
                return base.OnShowTvSources(devID);
            provider.GetProviderType().ShowBasicDialog(new Providers.ProviderType.ShowBasicDialogParams(
                new CPC.PEWrapper.DialogOwner(null), new MyAfterTVSourceResultAction(provider)));
            return true;
        }
    }
}
