/*
 * Turns a UPnP endpoint into a VodDlna provider type, using the control URL when present and the
 * description location otherwise, and compares endpoints case-insensitively with each provider's
 * Folder. Loaded VodDlna providers are searched first, then the tuners of enabled VodDlna net
 * devices. Only when neither matches is a new type built under a fresh unique device ID, with the
 * out flag set so the caller can tell it from a reused one. AddServerProvider then hands a type to
 * ProvidersManager.
 */
using BaseTypes;
using CPC.Customization;
using Providers;
using Providers.Devices;
using static Providers.Devices.NetProviders;

namespace VOD.VodSources.VodSources.VodDLNA
{
    /// <summary>
    /// Registers a UPnP DLNA ContentDirectory server as a VOD provider without custom UI.
    /// </summary>
    public static class DlnaProviderCreator
    {
        private static readonly object _lock = new object();

        public static bool IsDlnaDeviceID(DeviceIDWT deviceId)
        {
            // True only for net devices whose provider ID is VodDlna; no other kind of device
            // matches.
            return deviceId.m_ID.IsNetDevice && deviceId.m_ID.NetProviderID == ENetProvID.VodDlna;
        }

        /// <summary>
        /// Existing provider/tuner or a new VodDlna provider type for this UPnP endpoint.
        /// </summary>
        public static ProviderType PrepareServerProvider(string location, string controlUrl, string caption, out bool created)
        {
            created = false;
            var endpoint = !string.IsNullOrWhiteSpace(controlUrl) ? controlUrl : location;
            if (string.IsNullOrWhiteSpace(endpoint))
            {
                return null;
            }
            // The caption falls back to the endpoint, so a new provider never gets a blank title.
            var title = string.IsNullOrWhiteSpace(caption) ? endpoint : caption;
            foreach (var pr in ProvidersManager._m.GetProviders())
            {
                if (pr is VodDlnaProvider d && string.Equals(d.Folder, endpoint, System.StringComparison.OrdinalIgnoreCase))
                {
                    // The provider's own type is preferred; when it is null, the tuner registered
                    // for the provider's device is returned instead.
                    return (ProviderType)pr.GetProviderType() ?? TvSourcesManager._m.GetTunerForDevice(d.GetDeviceID());
                }
            }
            foreach (var id in EnabledNetDevicesList.ReadNetDeviceList())
            {
                if (!id.m_ID.NetProviderID.Equals(ENetProvID.VodDlna))
                {
                    continue;
                }
                if (TvSourcesManager._m.GetTunerForDevice(id.m_ID) is VodDlnaProviderType existing &&
                    string.Equals(existing.Folder, endpoint, System.StringComparison.OrdinalIgnoreCase))
                {
                    return existing;
                }
            }
            var devID = VirtualDevID.GetUniqDeviceID(g_VodDlna.m_BaseDeviceID);
            // An empty ID means no unique device ID could be obtained, so nothing is created and
            // created stays false.
            if (devID.m_ID.IsEmpty())
            {
                return null;
            }
            var metaProv = new MetaProvider(title, ENetProvID.VodDlna, ETunerTypes.IPTV)
                {
                    m_BaseDeviceID = devID
                };
            var providerType = new VodDlnaProviderType(devID)
            {
                DeviceInfo = new DeviceInfoWrapper(metaProv, true)
                {
                    Enabled = true
                }
            };
            // Configure stores the endpoint and title on the type, which is marked enabled;
            // nothing here registers it, which is left to AddServerProvider.
            providerType.Configure(endpoint, title);
            created = true;
            return providerType;
        }

        /// <summary>
        /// Registers the provider type.
        /// </summary>
        public static bool AddServerProvider(ProviderType providerType)
        {
            // A null type, which PrepareServerProvider returns on failure, is reported as false
            // without calling the manager.
            if (providerType == null)
                return false;
            ProvidersManager.AddNewProviderTypeBeforeAction(providerType);
            return true;
        }
    }
}
