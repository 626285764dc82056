/*
 * Holds the settings of a media folder source and the device ids it exposes. The folder, extension
 * hiding, channel-list import and tag-caption options are saved as strings in the providers
 * config. The VOD source built from this type reads them on every request through the Folder,
 * HideExt and UseCaptionFromTags properties.
 */
using BaseTypes;
using Providers;

namespace VOD.VodSources.VodFilesFolder
{
    /// <summary>
    /// A TV source that is a folder of media files: browsed as a VOD catalogue and, optionally,
    /// imported into the channel list.
    /// </summary>
    public class VodFilesFolderProviderType : ProviderType
    {
        public string m_Folder = "";
        public bool m_bHideExt = true;
        public bool m_bImportToChannelList;
        public bool m_bUseCaptionFromTags;

        protected DeviceIDWT _VodDeviceID;
        protected DeviceIDWT _TvDeviceID;
        protected Provider _VodProvider;
        protected Provider _TvProvider;
        VodFilesFolderVodSource _Source;

        public VodFilesFolderProviderType(DeviceIDWT devID)
            : base(devID)
        {
            _VodDeviceID = devID;
            // The TV side uses the same DLL id and tuner type with the sub id one higher. For
            // example, sub id 4 gives 5.
            _TvDeviceID = new DeviceIDWT(devID.DllID, (ushort)(devID.SubID + 1), devID.m_TunerType);
        }

        public string Folder { get { return m_Folder; } }
        public bool HideExt { get { return m_bHideExt; } }
        public bool UseCaptionFromTags { get { return m_bUseCaptionFromTags; } }

        public override VOD.IVodSource ProviderExtApi_GetVodSource()
        {
            // The source is created on first use and then reused, so every caller shares one
            // source and its owner.
            if (_Source == null)
                _Source = new VodFilesFolderVodSource(this);
            return _Source;
        }

        public override void Save(ProvidersConfigFile ini, string key)
        {
            base.Save(ini, key);
            ini.WriteString(key, "Folder", m_Folder);
            ini.WriteString(key, "HideExt", m_bHideExt ? "1" : "0");
            ini.WriteString(key, "ImportToChannelList", m_bImportToChannelList ? "1" : "0");
            ini.WriteString(key, "CaptionFromTags", m_bUseCaptionFromTags ? "1" : "0");
        }

        public override void Load(ProvidersConfigFile ini, string key)
        {
            base.Load(ini, key);
            m_Folder = ini.ReadString(key, "Folder", "");
            // Only the exact string "1" reads as true. A missing HideExt key defaults to true,
            // while the other two flags default to false.
            m_bHideExt = ini.ReadString(key, "HideExt", "1") == "1";
            m_bImportToChannelList = ini.ReadString(key, "ImportToChannelList", "0") == "1";
            m_bUseCaptionFromTags = ini.ReadString(key, "CaptionFromTags", "0") == "1";
        }
    }
}
