using System;
using System.Collections.Generic;
using System.IO;

namespace Tools.ChLogos
{
	/// <summary>
	/// Logo pictures the user keeps in a folder, found by channel caption (file name without
	/// extension, case ignored). The user's folder is searched first, then the program's.
	/// </summary>
	public class ChannelLogosUserFolder
	{
		public static ChannelLogosUserFolder _m = new ChannelLogosUserFolder();

		string _UserPath = "";
		string _DefaultPath = "";
		Dictionary<string, string> _Files;

		public void Init(string userPath, string defaultPath, string reserved)
		{
			lock (this)
			{
				_UserPath = userPath ?? "";
				_DefaultPath = defaultPath ?? "";
				_Files = null;
			}
		}

		/// <summary>
		/// Takes the user's folder again from the options and forgets what was found.
		/// </summary>
		public void Init2()
		{
			Init(ChList.ChListOptions.UserLogosPath, _DefaultPath, "");
		}

		/// <summary>
		/// Full file name of the channel's picture, or null.
		/// </summary>
		public string LookFullFileNameByCaption(string caption)
		{
			if (string.IsNullOrEmpty(caption))
				return null;
			lock (this)
			{
				if (_Files == null)
				{
					_Files = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
					Scan(_DefaultPath);
					Scan(_UserPath);
				}
				string r;
				return _Files.TryGetValue(caption.Trim(), out r) ? r : null;
			}
		}

		// A later folder replaces names of an earlier one.
		void Scan(string path)
		{
			try
			{
				if (string.IsNullOrEmpty(path) || !Directory.Exists(path))
					return;
				foreach (string f in Directory.GetFiles(path))
				{
					string ext = Path.GetExtension(f).ToLowerInvariant();
					if (ext == ".png" || ext == ".jpg" || ext == ".gif" || ext == ".bmp")
						_Files[Path.GetFileNameWithoutExtension(f)] = f;
				}
			}
			catch (IOException)
			{
			}
			catch (UnauthorizedAccessException)
			{
			}
		}

		/// <summary>
		/// Captions of all pictures found.
		/// </summary>
		public void GetNames(List<string> list)
		{
			LookFullFileNameByCaption(" ");
			lock (this)
				list.AddRange(_Files.Keys);
		}
	}
}
