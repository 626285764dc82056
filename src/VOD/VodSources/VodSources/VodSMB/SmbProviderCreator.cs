using System;
using BaseTypes;
using Providers;
using Providers.Devices;

namespace VOD.VodSources.VodSources.VodSMB
{
    /// <summary>
    /// Registers a share found by the network search as an SMB files-folder source.
    /// </summary>
    public static class SmbProviderCreator
    {
        /// <summary>
        /// The source of \\server\share: a known one gets the given login and caption, else a new
        /// one is registered and saved. Null when no provider list is loaded.
        /// </summary>
        public static VodSmbProviderType AddShareProvider(string server, string share, string login, string password, string caption)
        {
            if (ProvidersManager._m == null)
                return null;
            string folder = "\\\\" + server + "\\" + share;
            foreach (var pr in ProvidersManager._m.GetProviders())
            {
                var known = pr.GetProviderType() as VodSmbProviderType;
                if (known != null && string.Equals(known.Folder, folder, StringComparison.OrdinalIgnoreCase))
                {
                    known.Configure(folder, login, password, caption);
                    ProvidersManager._m.Save();
                    return known;
                }
            }
            var meta = new NetProviders.MetaProvider(caption, ENetProvID.VodSmb, ETunerTypes.IPTV);
            var id = VirtualDevID.GetUniqDeviceID(meta.m_BaseDeviceID);
            meta.m_BaseDeviceID = id;
            var t = new VodSmbProviderType(id);
            t.DeviceInfo = new DeviceInfoWrapper(meta, true) { Enabled = true };
            t.Configure(folder, login, password, caption);
            ProvidersManager.AddNewProviderTypeBeforeAction(t);
            ProvidersManager._m.Save();
            return t;
        }
    }
}
