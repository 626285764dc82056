using System.IO;
using NoPCL;

namespace Tools
{
	/// <summary>
	/// Disk use of the program's kinds of files, in bytes.
	/// </summary>
	public class FileSizes
	{
		public long ChannelsBase;
		public long GuideBase;
		public long Logos;
		public long Logs;
		public long RecordedFiles;
		public long TimeshiftFiles;

		/// <summary>
		/// Channels, guide and logos are measured in the data folder; logs, records and timeshift
		/// in the given folders (null for none).
		/// </summary>
		public static FileSizes Collect(PclFolder logs, PclFolder records, PclFolder timeshift)
		{
			FileSizes r = new FileSizes();
			string data = MyFolders.GetDataPath().GetPath();
			r.ChannelsBase = Size(Path.Combine(data, "Channels"));
			r.GuideBase = Size(Path.Combine(data, "Epg"));
			r.Logos = Size(Path.Combine(data, "ChLogos"));
			r.Logs = logs == null ? 0 : Size(logs.GetPath());
			r.RecordedFiles = records == null ? 0 : Size(records.GetPath());
			r.TimeshiftFiles = timeshift == null ? 0 : Size(timeshift.GetPath());
			return r;
		}

		static long Size(string path)
		{
			long s = 0;
			try
			{
				if (string.IsNullOrEmpty(path) || !Directory.Exists(path))
					return 0;
				foreach (string f in Directory.GetFiles(path, "*", SearchOption.AllDirectories))
					s += new FileInfo(f).Length;
			}
			catch (IOException)
			{
			}
			catch (System.UnauthorizedAccessException)
			{
			}
			return s;
		}
	}
}
