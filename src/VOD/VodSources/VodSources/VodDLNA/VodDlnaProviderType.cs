/*
 * Adapts the files-folder provider type for DLNA: the constructor builds one DLNA provider for the
 * VOD device and one for the TV device, plus a single VOD source wrapping this type. Configure
 * forwards a folder and caption to the VOD-device provider.
 */
using System.Collections.Concurrent;
using VOD.VodSources.VodFilesFolder;

using BaseTypes;

namespace VOD.VodSources.VodSources.VodDLNA
{
    public class VodDlnaProviderType : VodFilesFolderProviderType
    {
        VodFilesFolderVodSource m_Source;
        public VodDlnaProviderType( DeviceIDWT devID ) : base( devID )
        {
            // The VOD-device provider is stored as both the single provider and the VOD provider,
            // so Configure reaches this instance.
            m_SingleProvider = _VodProvider = new VodDlnaProvider(_VodDeviceID, this, true);
            _TvProvider = new VodDlnaProvider(_TvDeviceID, this, false);
            m_Source = new VodDlnaVodSource( this );
        }
        #region implementation of ICatalog
        public override bool IsNeedSubItemsInTree()
        {
            return false;
        }
        #endregion //implementation of ICatalog

        public void Configure(string folder, string caption)
        {
            // If m_SingleProvider is not a VodDlnaProvider, the cast yields null and nothing is
            // configured.
            VodDlnaProvider provider = m_SingleProvider as VodDlnaProvider;
            if (provider != null)
            {
                provider.Configure(folder, caption);
            }
        }

        public override void Load(Providers.ProvidersConfigFile ini, string key)
        {
            base.Load(ini, key);
        }

        public override string GetCaption()
        {
            return base.GetCaption();
        }

        /// <summary>
        /// Always returns the same source object created in the constructor.
        /// </summary>
        public override IVodSource ProviderExtApi_GetVodSource()
        {
            return m_Source;
        }
    }
}
