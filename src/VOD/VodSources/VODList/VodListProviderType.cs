using BaseTypes;
using Providers;

namespace VOD.VodSources.VODList
{
    /// <summary>A TV source that is a list of films given by the url of a playlist (m3u, m3u8).</summary>
    public class VodListProviderType : ProviderType
    {
        /// <summary>Sample lists offered in the url box (none shipped).</summary>
        public static string[] g_LinkSamples = new string[0];

        VodListVodSource _Source;

        public VodListProviderType(DeviceIDWT devID)
            : base(devID)
        {
            m_SingleProvider = new VodListProvider(devID, this);
            AddProvider(m_SingleProvider);
        }

        public override VOD.IVodSource ProviderExtApi_GetVodSource()
        {
            if (_Source == null)
                _Source = new VodListVodSource(this);
            return _Source;
        }
    }
}
