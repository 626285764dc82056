/*
 * Exposes the recordings folder from the engine's record settings as a local-files source. It also
 * lets callers switch the channel list to the recorded-files tree, building or refreshing that
 * tree first.
 */
using System.Linq;
using BaseTypes;

namespace Providers.LocalFiles
{
	/// <summary>The recorded files in the record folder.</summary>
	public class RecordedFilesProvider : LocalFilesProviderBase
	{
		public RecordedFilesProvider(DeviceIDWT devID, ProviderType type) : base(devID, type) { }

		public override string GetRootFolder() { return CPC.Engines.Settings.EnginesSettings.Record.RecordPath; }
		public override string GetCaption() { return string.IsNullOrEmpty(m_Caption) ? CPC.Loc.g.GetString("Recorded") : m_Caption; }

		public static bool IsRecordedTree(ChList.ChannelTree t) { return t is ChList.RecordedTreeView; }
		public static void CreateListOrRefreshIfNeed() { ChList.RecordedTreeView.CreatelistOrRefreshIfNeed(); }

		/// <summary>Shows the list of recordings; false if there is none.</summary>
		public static bool SelectRecordedList()
		{
			// The tree is built or refreshed before the lookup so that a first call can find it;
			// false comes back when there is no channel list or it holds no recorded tree.
			CreateListOrRefreshIfNeed();
			var l = ChList.ChannelList._m;
			var t = l == null ? null : l.m_Trees.OfType<ChList.RecordedTreeView>().FirstOrDefault();
			if (t == null) return false;
			l.SelectList(t, true);
			return true;
		}
	}
}
