using System;
using System.IO;
using NoPCL;

namespace Tools
{
	/// <summary>
	/// A text log file in the log folder, one time-stamped line per call; writes nothing when
	/// disabled.
	/// </summary>
	public class Log
	{
		/// <summary>
		/// Whether logs were switched on for this run (set by LogsManager.Init).
		/// </summary>
		public static bool bEnabledLogs = false;

		readonly PclFile _File;
		readonly bool _Enabled;

		public Log(PclFolder folder, string name, bool enabled)
		{
			_Enabled = enabled;
			if (folder != null && !string.IsNullOrEmpty(folder.GetPath()))
				_File = folder.OpenFileInfo(name);
		}

		public bool IsLogEnabled
		{
			get { return _Enabled && _File != null; }
		}

		public void WriteLine(string s)
		{
			if (!IsLogEnabled)
				return;
			lock (this)
			{
				try
				{
					_File.AppendUtfText(DateTime.Now.ToString("HH:mm:ss.fff") + " " + s + Environment.NewLine);
				}
				catch (IOException)
				{
				}
				catch (UnauthorizedAccessException)
				{
				}
			}
		}
	}
}
