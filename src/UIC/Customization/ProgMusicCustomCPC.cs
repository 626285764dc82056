/*
 * Adjusts engine-level defaults for a music-oriented build and gives each local-music and online
 * source type its own sort rank. At the first source initialization it requests music permissions
 * and, on the app's first run, registers a music-folder provider at the platform's default music
 * folder. Once permission is granted, AfterGrantedPermission collects scan tasks from every
 * music-folder provider and queues them together.
 */
using System.Collections.Generic;
using BaseTypes;
using CPC.Customization;
using CPC.Engines;
using CrossPlatformCpp;
using ExchangeHub;
using Providers.Devices;
using Providers.LocalFiles;
using ProvidersEngine;

namespace UIC.Customization
{
    public class ProgMusicCustomCPC : CpcEnginesBaseCustom
    {
        /// <summary>
        /// Five engine flags are fixed here; any other value comes from the base class.
        /// </summary>
        public override bool GetDefault_BoolValue(ECpcBool v)
        {
            switch (v)
            {
                case ECpcBool.KeepAlive3echonds: return true;
                case ECpcBool.CpcEngines1ModeTVRadioCompression: return false;
                case ECpcBool.AutostartRadio: return false;
                case ECpcBool.StoreArchive: return true;
                case ECpcBool.StoreArchive2Weeks: return false;
            }
            return base.GetDefault_BoolValue(v);
        }
        /// <summary>
        /// Ranks: MyMusicFolder 256, media library 768, RSS radio 1025, playlist 1281, channel
        /// 1282. Every other source type gets 1000.
        /// </summary>
        public override int GetSortNetProviderIndex(DeviceIDWT devID)
        {
            if (devID.m_ID.NetProviderID == ENetProvID.MyMusicFolder) return 256;
            if (devID.m_ID.NetProviderID == ENetProvID.MyMusicFolderMediaLib) return 768;
            if (devID.m_ID.NetProviderID == ENetProvID.RSS_Radio) return 1025;
            if (devID.m_ID.NetProviderID == ENetProvID.CpcEnginesYoutubeChannel) return 1282;
            if (devID.m_ID.NetProviderID == ENetProvID.CpcEnginesYoutubePlaylist) return 1281;
            return 1000;
        }

        #region Sync
        public override void OnFirstTvSourcesInit(bool firstTimeForApp)
        {
            CPC.PlatformDepended.FileSystem.RequestMusicPermissionsIfNeed(AfterGrantedPermission);

            // The default music folder is added only on the app's first run, and only if the
            // platform returns a non-empty path that exists.
            if (firstTimeForApp)
            {
                string AddPath = CPC.PlatformDepended.FileSystem.GetDefaultFolder(CPC.PlatformDepended.IFileSystem.EFolderType.MyMusic);
                if (!string.IsNullOrEmpty(AddPath) && System.IO.Directory.Exists(AddPath))
                {
                    AddProvider(AddPath);
                }
            }
            // The base initialization runs after the music provider has been added.
            base.OnFirstTvSourcesInit(firstTimeForApp);
        }

        /// <summary>
        /// Permission callback. All scan tasks go into one list, so they are queued in a single
        /// AddTasks call.
        /// </summary>
        void AfterGrantedPermission()
        {
            var providers = Providers.ProvidersManager._m.GetProviders();
            List<Task> scanList = new List<Task>();
            foreach (var v in providers)
            {
                if (v.GetDeviceID().NetProviderID == ENetProvID.MyMusicFolder ||
                    v.GetDeviceID().NetProviderID == ENetProvID.MyMusicFolderMediaLib)
                {
                    v.ScanOrUpdate(null, scanList, false);
                }
            }
            TaskManager._m.AddTasks(scanList);
        }
        /// <summary>
        /// Registers a provider from the music-folder meta entry and sets its folder. If
        /// base.AddProvider returns null, nothing is set.
        /// </summary>
        void AddProvider(string p)
        {
            Providers.Provider pp = base.AddProvider(Providers.Devices.NetProviders.g_LocalFiles_MyMusicFolder);
            if (pp != null)
            {
                MyMusicFolderProvider prov = pp as MyMusicFolderProvider;
                prov.m_Folder = p;
            }
        }

        #endregion
    }
}
