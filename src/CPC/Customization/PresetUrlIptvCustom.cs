using CPC.PEWrapper;
using CPC.Providers;
using ProvidersEngine;
using System.Collections.Generic;
using static CPC.Providers.Devices.NetProviders;
namespace CPC.Customization
{
    /// <summary>
    /// Customization with default device enabled and custom M3U url. Used in the custom releasee
    /// </summary>
    internal class PresetUrlIptvCustom : BaseCustom
    {
        /// <summary>
        /// Represents preset IPTV url custom version
        /// </summary>
        public PresetUrlIptvCustom()
        {
            // Construction replaces the global engine customization and disables Internet TV.
            CpcEnginesCustomManager.Current = new PresetUrlIptvCustomCPC();
            Providers.Devices.NetProviders.g_InternetTV.m_bEnabled = false;
            Providers.PresetM3uIPTVProvider.g_PresetCaption = "Provider test";
            Providers.PresetM3uIPTVProvider.g_PresetM3uUrl = "http://meldatra.example";
            GlobalCPC.NewVersionNotification = GlobalCPC.ENewVersionNotification.None;
        }
        /// <summary>
        /// Application edition: the preset caption.
        /// </summary>
        public override string GetAppEdition()
        {
            // Unlike the base, the caption has no leading space and no DEBUG or BETA mark.
            return Providers.PresetM3uIPTVProvider.g_PresetCaption;
        }

        public override bool IsHide(EHideFlags f)
        {
            // Base rules are skipped. Only the TV sources page on first start is hidden.
            if (f == EHideFlags.TvSourcesOnFirstStart) return true;
            return false;
        }

        public virtual void AddCustomMetaProviders(List<Providers.Devices.NetProviders.MetaProvider> list)
        {

        }
        public virtual void GetForcedDevices(List<BaseTypes.DeviceIDWT> forceEnabledList)
        {

        }

        /// <summary>
        /// Show a message to the user to configure the service.
        /// </summary>
        public override bool OnShowTvSources(BaseTypes.DeviceID deviceID)
        {
            // When no provider exists yet for the preset M3U device, the standard TV sources UI is
            // shown.
            var provider = Providers.ProvidersManager._m.FindProviderForDeviceID(Providers.Devices.NetProviders.g_PresetM3uIptv.m_BaseDeviceID.m_ID);
            if (provider == null)
                return base.OnShowTvSources(deviceID);
            provider.GetProviderType().ShowBasicDialog(new Providers.ProviderType.ShowBasicDialogParams(
                new CPC.PEWrapper.DialogOwner(null), new MyAfterTVSourceResultAction(provider)));
            return true;
        }

        /// <summary>
        /// Turn off built-in providers and add custom metaproviders.
        /// </summary>
        private class PresetUrlIptvCustomCPC : CpcEnginesBaseCustom
        {
            /// <summary>
            /// Always add PresetM3uIptv.
            /// </summary>
            public override void AddCustomMetaProviders(List<Providers.Devices.NetProviders.MetaProvider> list)
            {
                // The enabled flags are set again on every call, so the preset device stays on and
                // Internet TV stays off whatever changed them in between.
                g_PresetM3uIptv.m_bEnabled = true;
                g_InternetTV.m_bEnabled = false;
                list.Add(g_PresetM3uIptv);
            }
            /// <summary>
            /// Forced enabled - g_PresetM3uIptv
            /// </summary>
            public override void GetForcedDevices(List<BaseTypes.DeviceIDWT> forceEnabledList)
            {
                // The preset M3U device is always forced to be enabled.
                forceEnabledList.Add(g_PresetM3uIptv.m_BaseDeviceID);
            }
        }

    }
}
