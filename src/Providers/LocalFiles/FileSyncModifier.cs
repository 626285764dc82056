using System;
using System.IO;
using BaseTypes;

namespace Providers.LocalFiles
{
	/// <summary>Keeps media files on disk in step with edits of a file list (delete, rename).</summary>
	public static class FileSyncModifier
	{
		static bool IsLocal(Channel ch)
		{
			return ch != null && Devices.NetProviders.IsLocalFilesDevice(ch.m_ID.m_DevID) && !string.IsNullOrEmpty(ch.m_Url) && File.Exists(ch.m_Url);
		}

		/// <summary>Deletes the channel's file; done is false if it is no local file or could not be deleted.</summary>
		public static void OnDelete(Channel ch, out bool done)
		{
			done = false;
			if (!IsLocal(ch)) return;
			try { File.Delete(ch.m_Url); done = true; }
			catch (Exception e) { ChList.ChannelList.g_Log.WriteLine("delete: " + e.Message); }
		}

		/// <summary>Renames the channel's file (keeping its extension) and its caption.</summary>
		public static void OnRename(Channel ch, string newName, out bool done)
		{
			done = false;
			if (!IsLocal(ch) || string.IsNullOrEmpty(newName)) return;
			try
			{
				var nf = Path.Combine(Path.GetDirectoryName(ch.m_Url), newName + Path.GetExtension(ch.m_Url));
				File.Move(ch.m_Url, nf);
				ch.m_Url = nf;
				ch.m_Caption = newName;
				done = true;
			}
			catch (Exception e) { ChList.ChannelList.g_Log.WriteLine("rename: " + e.Message); }
		}
	}
}
