using System;
using System.Collections.Generic;
using System.IO;
using NoPCL;
using NoPCLImp;

namespace CPC
{
	public static partial class PlatformDepended
	{
		public interface IFileSystem
		{
			public enum EFolderType
			{
				Music,
				MyMusic,
			}
		}

		/// <summary>
		/// Folders of the desktop. The permission requests of mobile systems are granted at once.
		/// </summary>
		public static class FileSystem
		{
			public static PclFolder GetDefaultAppDataFolder()
			{
				return new PclFolderImp(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ElmeVex"));
			}

			public static PclFolder GetDefaultChannelLogoFolder()
			{
				return Tools.MyFolders.GetDataPath().OpenOrCreateFolder("ChLogos");
			}

			/// <summary>
			/// The record folder from the settings, created when missing.
			/// </summary>
			public static string GetRecordDirectoryAndAsk()
			{
				Tools.MyFolders.CheckAndCreateRecordPath();
				return CPC.Engines.Settings.EnginesSettings.Record.RecordPath;
			}

			public static string GetDefaultFolder(IFileSystem.EFolderType type)
			{
				return Environment.GetFolderPath(Environment.SpecialFolder.MyMusic);
			}

			public static string[] GetRootFolders()
			{
				List<string> r = new List<string>();
				foreach (DriveInfo d in DriveInfo.GetDrives())
					if (d.IsReady)
						r.Add(d.RootDirectory.FullName);
				return r.ToArray();
			}

			public static void RequestExternalStoragePermissionsIfNeed() { }

			public static void RequestMusicPermissionsIfNeed(Action afterGranted)
			{
				afterGranted();
			}

			/// <summary>
			/// Media libraries of mobile systems; the desktop has none.
			/// </summary>
			public static Dictionary<string, string> GetMediaStoreApiFolders() { return new Dictionary<string, string>(); }
			public static Dictionary<string, string> GetMediaStoreLogoFiles() { return new Dictionary<string, string>(); }

			/// <summary>
			/// Data folder of an installed desktop version of the program, or null.
			/// </summary>
			public static string TryFindProgDVBFolder()
			{
				return TryFindFolder("ProgDVB");
			}

			public static string TryFindMeldaTraFolder()
			{
				return TryFindFolder("MeldaTra");
			}

			static string TryFindFolder(string name)
			{
				foreach (Environment.SpecialFolder sf in new[] { Environment.SpecialFolder.CommonApplicationData, Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolder.ApplicationData })
				{
					string p = Path.Combine(Environment.GetFolderPath(sf), name);
					if (Directory.Exists(p))
						return p;
				}
				return null;
			}
		}
	}
}
