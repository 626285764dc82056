/*
 * Sets music-build defaults for the engine layer: fixed boolean switches, a sort index for each
 * provider type, and first-run setup of sources. On source init it asks for music permissions, and
 * once they are granted it rescans the local and cloud music providers. On the app's first run it
 * also adds a folder provider that points at the default music folder.
 */
using System.Collections.Generic;
using System.IO;

using CPC.Customization;
using Providers.Devices;

namespace UIC.Customization
{
	public class ProgMusicCustomCPC : CpcEnginesBaseCustom
	{
		public override bool GetDefault_BoolValue(ECpcBool v)
		{
			switch (v)
			{
				case ECpcBool.NeedAndroidMoviePlayServiceCMD:
					return true;
				case ECpcBool.AllowManualAddingFilesToMediaDb:
					return false;
				case ECpcBool.ExportAggregation2MediaStore:
					return false;
				case ECpcBool.IsUnbindedTVInputService:
					return true;
				case ECpcBool.HardStopIfSfb:
					return false;
			}
			return base.GetDefault_BoolValue(v);
		}

		public override int GetSortNetProviderIndex(BaseTypes.DeviceIDWT devID)
		{
			// Returns a fixed index for each provider type, and any other type gets 1000;
			// DVBViewer_RecordBrowser (1281) sits just below LocalFiles (1282).
			switch (devID.m_ID.NetProviderID)
			{
				case ENetProvID.LocalMusic3:			return 256;
				case ENetProvID.LocalCloudMusic:		return 768;
				case ENetProvID.Http:					return 1025;
				case ENetProvID.LocalFiles:				return 1282;
				case ENetProvID.DVBViewer_RecordBrowser:return 1281;
				default:								return 1000;
			}
		}

		public override void OnFirstTvSourcesInit(bool firstTimeForApp)
		{
			CPC.PlatformDepended.FileSystem.RequestMusicPermissionsIfNeed(this.AfterGrantedPermission);
			// The permission request runs on every call, but the folder provider is added only on
			// the app's first run and only when the default music folder exists.
			if (firstTimeForApp)
			{
				string s = CPC.PlatformDepended.FileSystem.GetDefaultFolder(CPC.PlatformDepended.IFileSystem.EFolderType.Music);
				if(!string.IsNullOrEmpty(s) && Directory.Exists(s))
				{
					AddProvider(s);
				}
			}
			base.OnFirstTvSourcesInit(firstTimeForApp);
		}

		private void AfterGrantedPermission()
		{
			var plist = Providers.ProvidersManager._m.GetProviders();
			var reslist = new List<ExchangeHub.Task>();
			foreach (var p in plist)
			{
				if(p.GetDeviceID().NetProviderID == ENetProvID.LocalMusic3 ||
					p.GetDeviceID().NetProviderID == ENetProvID.LocalCloudMusic)
				{
					// Each matching provider appends its tasks to reslist, so they are all queued
					// together in one AddTasks call.
					p.ScanOrUpdate(null, reslist, false);
				}
			}
			ExchangeHub.TaskManager._m.AddTasks(reslist);
		}

		private void AddProvider(string p)
		{
			var prov = base.AddProvider(NetProviders.g_LocalFiles_MyMusicFolder);
			if (prov != null)
			{
				(prov as Providers.LocalFiles.MyMusicFolderProvider).m_Folder = p;
			}
		}
	}
}
