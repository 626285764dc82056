/*
 * Turns every supported media file under a root folder into a channel and imports the channels
 * into the channel list as this source's scan result. Subclasses supply the root folder and the
 * caption rule. The base root is empty, so the base class alone yields no channels.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BaseTypes;

namespace Providers.LocalFiles
{
	/// <summary>A source of the media files in a folder (and its subfolders); each file is a channel.</summary>
	public class LocalFilesProviderBase : BaseNetProvider
	{
		public static string AUDIO_EXT = FilesExt.AUDIO;
		public static string VIDEO_EXT = FilesExt.VIDEO;

		public LocalFilesProviderBase(DeviceIDWT devID, ProviderType type) : base(devID, type) { }

		public static bool IsSupportedVideoOrAudio(string name) { return FilesExt.IsSupportedVideoOrAudio(name); }

		public virtual string GetRootFolder() { return ""; }
		protected virtual string MakeCaption(string file) { return Path.GetFileNameWithoutExtension(file); }

		/// <summary>The file of a channel of this source.</summary>
		public string RestoreFileName(Channel ch) { return ch == null ? null : ch.m_Url; }

		/// <summary>One channel per media file under the root folder; stops early when terminate is set.</summary>
		public virtual List<Channel> ReadFolders(ref bool terminate)
		{
			var res = new List<Channel>();
			var root = GetRootFolder();
			if (string.IsNullOrEmpty(root) || !Directory.Exists(root)) return res;
			IEnumerable<string> files;
			try { files = Directory.EnumerateFiles(root, "*", SearchOption.AllDirectories); }
			catch (Exception) { return res; }
			ushort i = 0;
			foreach (var f in files)
			{
				if (terminate) break;
				if (!IsSupportedVideoOrAudio(f)) continue;
				var ch = new Channel();
				ch.m_Caption = MakeCaption(f);
				ch.m_Url = f;
				ch.m_TunerType = ETunerTypes.IPTV;
				// Indexes count accepted files only, so skipped files leave no gaps.
				ch.m_IndexInSourceList = i++;
				var dir = Path.GetDirectoryName(f);
				// Files directly in the root get no genre; deeper files take their own folder's
				// name, e.g. root/Rock/a.mp3 gives "Rock" and root/Rock/Live/b.mp3 gives "Live".
				ch.m_Genre = dir == root ? "" : Path.GetFileName(dir);
				ch.m_ID.SetIptvID(GetDeviceID().All, ch.m_Caption, f, ch.m_Genre, Channel.EMPTY_SID_VALUE);
				ch.m_ID.m_DevID = GetDeviceID();
				res.Add(ch);
			}
			return res;
		}

		public override bool IsRadioOrAudioFilesOnly() { return false; }

		public override bool ScanOrUpdate(ProvidersEngine.MyDialogOwner owner, List<ExchangeHub.Task> tasks, bool silent)
		{
			// The flag is never set here, so ReadFolders reads to the end.
			bool term = false;
			var chs = ReadFolders(ref term);
			if (ChList.ChannelList._m == null) return false;
			// The source's short id is both the scan point and the only scan point, which ties the
			// import to this source.
			ChList.ChannelList._m.ImportChannels(new ChList.ImportChannelsParams(chs) { m_ScanPoint = GetShortProviderID(), m_ScanPoints = new List<ShortProviderID> { GetShortProviderID() } });
			return true;
		}
	}
}
