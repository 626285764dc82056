using System.Linq;

namespace ChList
{
	/// <summary>The list of recorded files, made from the record folder.</summary>
	public class RecordedTreeView : PlaylistTreeView
	{
		public override string GetTreeCaption() { return CPC.Loc.g.GetString("Recorded"); }

		public static void CreatelistOrRefreshIfNeed()
		{
			var l = ChannelList._m;
			if (l == null) return;
			var t = l.m_Trees.OfType<RecordedTreeView>().FirstOrDefault();
			if (t == null) l.m_Trees.Add(t = new RecordedTreeView());
			var dir = CPC.Engines.Settings.EnginesSettings.Record.RecordPath;
			if (string.IsNullOrEmpty(dir) || !System.IO.Directory.Exists(dir)) return;
			t.LoadPlaylist(System.IO.Directory.GetFiles(dir).Where(f => Providers.LocalFiles.FilesExt.IsVideoExt(f) || Providers.LocalFiles.FilesExt.IsAudioExt(f)).ToArray());
		}
	}
}
