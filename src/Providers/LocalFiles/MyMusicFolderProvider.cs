/*
 * A local files source rooted at a chosen folder, by default the user's My Music folder, that
 * shows audio only and builds captions from file names according to its settings. The folder and
 * the three caption switches are saved as "Folder" and a "Flags" string of letters.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using BaseTypes;

namespace Providers.LocalFiles
{
	/// <summary>The music files of a folder.</summary>
	public class MyMusicFolderProvider : LocalFilesProviderBase
	{
		public string m_Folder = "";
		public bool m_bHideExt = true;
		public bool m_bHideFirstNumberInCaption;
		public bool m_bUseCaptionFromTags;

		public MyMusicFolderProvider(DeviceIDWT devID, ProviderType type) : base(devID, type)
		{
			m_Folder = Environment.GetFolderPath(Environment.SpecialFolder.MyMusic);
		}

		public override string GetRootFolder() { return m_Folder; }
		public override string GetCaption() { return string.IsNullOrEmpty(m_Caption) ? Path.GetFileName((m_Folder ?? "").TrimEnd('/', '\\')) : m_Caption; }
		public override bool IsRadioOrAudioFilesOnly() { return true; }

		protected override string MakeCaption(string file)
		{
			var s = m_bHideExt ? Path.GetFileNameWithoutExtension(file) : Path.GetFileName(file);
			// Drops leading digits and the separators after them, e.g. "01 - Intro" becomes
			// "Intro".
			if (m_bHideFirstNumberInCaption) s = Regex.Replace(s, @"^\d+[\s.\-_]*", "");
			return s;
		}

		public override void Save(ProvidersConfigFile ini, string key)
		{
			base.Save(ini, key);
			ini.WriteString(key, "Folder", m_Folder);
			ini.WriteString(key, "Flags", (m_bHideExt ? "e" : "") + (m_bHideFirstNumberInCaption ? "n" : "") + (m_bUseCaptionFromTags ? "t" : ""));
		}
		public override void Load(ProvidersConfigFile ini, string key)
		{
			base.Load(ini, key);
			m_Folder = ini.ReadString(key, "Folder", m_Folder);
			// With no saved Flags the default "e" applies: extensions are hidden and the other two
			// switches are off.
			var f = ini.ReadString(key, "Flags", "e");
			m_bHideExt = f.Contains("e");
			m_bHideFirstNumberInCaption = f.Contains("n");
			m_bUseCaptionFromTags = f.Contains("t");
		}
	}
}
