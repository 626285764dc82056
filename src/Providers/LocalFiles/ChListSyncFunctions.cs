using System.Collections.Generic;

namespace Providers.LocalFiles
{
	/// <summary>File actions on the selected nodes of a file list.</summary>
	public static class ChListSyncFunctions
	{
		/// <summary>Deletes the files of the selected nodes and removes the nodes.</summary>
		public static void DeleteFilesFromSelectedItem(List<ChList.Node> nodes)
		{
			var done = new List<ChList.Node>();
			foreach (var n in nodes)
			{
				bool ok;
				FileSyncModifier.OnDelete(n.Channel, out ok);
				if (ok) done.Add(n);
			}
			if (done.Count == 0 || ChList.ChannelList._m == null) return;
			var t = ChList.ChannelList._m.GetCurrentTree();
			if (t != null) t.DeleteSelectedOrList(done, ChList.ChannelTree.EDeleteChannelsMode.NoSync);
		}
	}
}
