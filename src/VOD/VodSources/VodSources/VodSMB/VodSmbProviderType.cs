/*
 * Provider type for SMB share sources, holding a login and password beside its base's folder
 * settings. The constructor builds a VOD and a TV VodSmbProvider over this same type, plus a
 * VodSmbVodSource that is returned through the VOD API. Configure and Load record the instance in
 * a static registry keyed by device ID, which providers query through FindConfigured when their
 * own type has no folder. Save and Load persist the credentials under the Login and Password keys
 * after the base settings.
 */
using System.Collections.Generic;
using BaseTypes;
using Providers;
using VOD.VodSources.VodFilesFolder;

namespace VOD.VodSources.VodSources.VodSMB
{
    public class VodSmbProviderType : VodFilesFolderProviderType
    {
        /// <summary>
        /// Last configured instance per physical device (not per transient UI wrapper).
        /// </summary>
        private static readonly Dictionary<uint, VodSmbProviderType> s_Configured =
            new Dictionary<uint, VodSmbProviderType>();
        /// <summary>
        /// Every read and write of s_Configured takes this lock.
        /// </summary>
        private static readonly object s_ConfiguredLock = new object();
        private VodFilesFolderVodSource m_Source;
        /// <summary>
        /// Keyed by the full device ID; a later call for the same ID replaces the earlier instance.
        /// </summary>
        private void RegisterConfigured()
        {
            lock (s_ConfiguredLock)
            {
                s_Configured[GetDeviceID().All] = this;
            }
        }
        internal static VodSmbProviderType FindConfigured(DeviceID devID)
        {
            lock (s_ConfiguredLock)
            {
                // An exact device ID match is tried first; null is returned when no instance has
                // been registered.
                if (s_Configured.TryGetValue(devID.All, out var exact))
                {
                    return exact;
                }
                foreach (var kv in s_Configured)
                {
                    if ((kv.Key & 0xFFFF) == (devID.All & 0xFFFF) && (kv.Key >> 16) == (devID.All >> 16))
                    {
                        return kv.Value;
                    }
                }
            }
            return null;
        }
        public string m_Login = string.Empty;
        public string m_Password = string.Empty;
        public VodSmbProviderType(DeviceIDWT devID) : base(devID)
        {
            // Both providers are built over this same type, so changes from Configure and Load are
            // seen by the VOD and TV sides alike; the VOD provider also serves as
            // m_SingleProvider.
            m_SingleProvider = _VodProvider = new VodSmbProvider(_VodDeviceID, this, true);
            _TvProvider = new VodSmbProvider(_TvDeviceID, this, false);
            m_Source = new VodSmbVodSource(this);
        }
        public override bool IsNeedSubItemsInTree()
        {
            return false;
        }
        /// <summary>
        /// Applies the folder, credentials and caption from the configuration dialog.
        /// </summary>
        public void Configure(string folder, string login, string password, string caption)
        {
            // Settings are applied only when m_SingleProvider is a VodSmbProvider, but the type is
            // registered either way.
            if (m_SingleProvider is VodSmbProvider smb)
            {
                smb.Configure(folder, login, password, caption);
            }
            RegisterConfigured();
        }
        internal void EnsureWindowsConnectionForFolder(string folder)
        {
            if (m_SingleProvider is VodSmbProvider smb)
            {
                smb.EnsureWindowsConnectionForFolder(folder);
            }
        }
        public override string GetCaption()
        {
            return base.GetCaption();
        }
        public override IVodSource ProviderExtApi_GetVodSource()
        {
            return m_Source;
        }
        public override void Save(ProvidersConfigFile ini, string key)
        {
            base.Save(ini, key);
            // Null credentials are written as empty strings, matching the empty default used when
            // loading.
            ini.WriteString(key, "Login", m_Login ?? string.Empty);
            ini.WriteString(key, "Password", m_Password ?? string.Empty);
        }
        public override void Load(ProvidersConfigFile ini, string key)
        {
            base.Load(ini, key);
            m_Login = ini.ReadString(key, "Login", string.Empty);
            m_Password = ini.ReadString(key, "Password", string.Empty);
            // Registering after the fields are read lets FindConfigured hand the loaded
            // credentials to providers whose own type is still empty.
            RegisterConfigured();
        }
    }
}
