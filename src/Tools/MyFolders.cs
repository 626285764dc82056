using System;
using System.IO;
using NoPCL;
using NoPCLImp;

namespace Tools
{
	/// <summary>
	/// The program's folders: where it is installed, its data (settings, channels, logs) and
	/// records. A data folder chosen in the options takes effect on the next start.
	/// </summary>
	public static class MyFolders
	{
		/// <summary>
		/// Settings that only this platform reads, beside the shared ProgTV.ini.
		/// </summary>
		public const string OsDependedIniFileName = "ProgTV.Desktop.ini";

		/// <summary>
		/// Resource folder of the language files.
		/// </summary>
		public const string ProgResourcesLoc = "Localization";

		// Names the data folder for the next start; kept in the default data folder.
		const string NEXT_DATA_FOLDER_FILE = "DataFolder.txt";

		static PclFolder _DataPath;

		/// <summary>
		/// Folder of logs anyone may read; null where the platform has none.
		/// </summary>
		public static PclFolder PublicLogPath = null;

		public static PclFolder GetApplicationPath()
		{
			return new PclFolderImp(AppDomain.CurrentDomain.BaseDirectory);
		}

		public static PclFolder GetDataPath()
		{
			if (_DataPath == null)
			{
				string def = CPC.PlatformDepended.FileSystem.GetDefaultAppDataFolder().GetPath();
				string path = def;
				try
				{
					string f = Path.Combine(def, NEXT_DATA_FOLDER_FILE);
					if (File.Exists(f))
					{
						string s = File.ReadAllText(f).Trim();
						if (s.Length > 0)
							path = s;
					}
					Directory.CreateDirectory(path);
				}
				catch (Exception e)
				{
					StartupLog.stWriteLine("data folder: " + e.Message);
					path = def;
				}
				_DataPath = new PclFolderImp(path);
			}
			return _DataPath;
		}

		public static void SetDataFolderForNextStart(string path)
		{
			string def = CPC.PlatformDepended.FileSystem.GetDefaultAppDataFolder().GetPath();
			Directory.CreateDirectory(def);
			string f = Path.Combine(def, NEXT_DATA_FOLDER_FILE);
			if (string.IsNullOrEmpty(path) || path == def)
				File.Delete(f);
			else
				File.WriteAllText(f, path);
		}

		public static PclFolder GetLogsPath()
		{
			return GetDataPath().OpenOrCreateFolder("Logs");
		}

		public static PclFolder GetChannelsPath(string sub)
		{
			PclFolder f = GetDataPath().OpenOrCreateFolder("Channels");
			return string.IsNullOrEmpty(sub) ? f : f.OpenOrCreateFolder(sub);
		}

		public static void CheckAndCreateRecordPath()
		{
			string p = CPC.Engines.Settings.EnginesSettings.Record.RecordPath;
			if (!string.IsNullOrEmpty(p))
				Directory.CreateDirectory(p);
		}

		/// <summary>
		/// A record file name without the record folder in front, for captions.
		/// </summary>
		public static string RemoveRecordPathIfNeed(string fname)
		{
			if (string.IsNullOrEmpty(fname))
				return fname;
			string p = CPC.Engines.Settings.EnginesSettings.Record.RecordPath;
			if (!string.IsNullOrEmpty(p) && fname.StartsWith(p, StringComparison.OrdinalIgnoreCase))
				return fname.Substring(p.Length).TrimStart('/', '\\');
			return fname;
		}
	}
}
