using System;
using System.IO;
using System.IO.Compression;
using NoPCL;

namespace Tools
{
	/// <summary>
	/// Backup of the settings (the *.ini files of the data folder) and the Channels folder as a
	/// zip, its restore, and a zip of the logs.
	/// </summary>
	public static class ExportImport
	{
		const string CHANNELS = "Channels";

		/// <summary>
		/// Null on success, else the error text.
		/// </summary>
		public static string ExportConfigsAndChannels(PclFolder data, Stream dest)
		{
			try
			{
				string root = data.GetPath();
				using (ZipArchive z = new ZipArchive(dest, ZipArchiveMode.Create, true))
				{
					foreach (string f in Directory.GetFiles(root, "*.ini"))
						z.CreateEntryFromFile(f, Path.GetFileName(f));
					string ch = Path.Combine(root, CHANNELS);
					if (Directory.Exists(ch))
						foreach (string f in Directory.GetFiles(ch, "*", SearchOption.AllDirectories))
							z.CreateEntryFromFile(f, CHANNELS + "/" + f.Substring(ch.Length + 1).Replace('\\', '/'));
				}
				return null;
			}
			catch (Exception e)
			{
				return e.Message;
			}
		}

		/// <summary>
		/// Null on success, else the error text.
		/// </summary>
		public static string ImportConfigsAndChannelsFromZip(PclFolder data, Stream src)
		{
			try
			{
				if (!MyFileFunctions.ZipStreamToFolder(data.GetPath(), src))
					return "zip";
				return null;
			}
			catch (Exception e)
			{
				return e.Message;
			}
		}

		/// <summary>
		/// Deletes the settings files, so the next start begins with defaults.
		/// </summary>
		public static void RemoveConfigs(PclFolder data)
		{
			foreach (string f in data.GetShortFileNames("*.ini"))
				data.OpenFileInfo(f).DeleteFile();
		}

		/// <summary>
		/// Zips the log files to the stream, or to dest when there is no stream.
		/// </summary>
		public static bool ExportLogs(PclFolder logs, PclFile dest, Stream streamOrNull)
		{
			try
			{
				Stream s = streamOrNull ?? dest.OpenOrCreateStreamForWrite();
				try
				{
					using (ZipArchive z = new ZipArchive(s, ZipArchiveMode.Create, true))
					{
						string root = logs.GetPath();
						foreach (string f in Directory.GetFiles(root, "*", SearchOption.AllDirectories))
						{
							using (FileStream fs = new FileStream(f, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
							using (Stream es = z.CreateEntry(f.Substring(root.Length).TrimStart('/', '\\').Replace('\\', '/')).Open())
								fs.CopyTo(es);
						}
					}
				}
				finally
				{
					if (streamOrNull == null)
						s.Dispose();
				}
				return true;
			}
			catch (Exception e)
			{
				StartupLog.stWriteLine("ExportLogs: " + e.Message);
				return false;
			}
		}
	}
}
