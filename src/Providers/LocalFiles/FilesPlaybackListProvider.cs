using System.IO;
using System.Linq;

namespace Providers.LocalFiles
{
	/// <summary>Plays a set of files (or a .pls list) through the playlist tree.</summary>
	public static class FilesPlaybackListProvider
	{
		/// <summary>Fills the playlist from plsFile or files, shows it and plays its first entry.</summary>
		public static void CreatePlaylistAndOpenFirst(string plsFile, string[] files)
		{
			if (plsFile != null)
				files = File.ReadAllLines(plsFile).Where(s => s.StartsWith("File", System.StringComparison.OrdinalIgnoreCase) && s.IndexOf('=') > 0)
					.Select(s => s.Substring(s.IndexOf('=') + 1)).ToArray();
			ChList.PlaylistTreeView.CreatePlaylist(null, files);
			ChList.PlaylistTreeView t = ChList.InfoFunctions.GetPlayList();
			if (t == null)
				return;
			ChList.ChannelList._m.SelectList(t, true);
			// the playlist's entries are url nodes
			ChList.Node n = t.FirstOrDefault(x => x.Url != null);
			if (n != null)
				CPC.Engines.Main.SetCurrentChannel(new CPC.Engines.SetChannelParams(n, true));
		}
	}
}
