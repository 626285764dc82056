/*
 * Owns the shared channel base, inherited from ChannelsStorage, and the ordered trees built over
 * it. The constructor publishes the instance in _m for the static helpers. Load reads the base
 * first, then each tree named in lists.txt, picking a tree class by file name, and falls back to a
 * single all-channels tree. An import merges into the base, adds a tree for each new scan point,
 * rebuilds the trees made from the base, redraws and saves. m_bChanged and each tree's own flag
 * decide whether SaveIfNeed writes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseTypes;
using ChList.Storage;
using ChList.Tree;
using NoPCL;

namespace ChList
{
	/// <summary>All channel trees of the program and the channel base they share, kept in the
	/// channels folder of the program's data folder.</summary>
	public class ChannelList : ChannelsStorage
	{
		/// <summary>
		/// Set by the constructor, so the newest list replaces any earlier one. The other list
		/// classes reach the list through it and treat null as no list loaded.
		/// </summary>
		public static ChannelList _m;
		public static TextLog g_Log = new TextLog();
		public static bool g_TempIsRootAndSearching;

		public enum ESelectPersistence { None = 0, ForceCurrent }
		/// <summary>Marks a guide store that can tell the state of a channel.</summary>
		public interface IEpgChannelStateRequest { }
		public delegate void AsyncImportChannelHandler(ImportChannelsParams prms);
		public static AsyncImportChannelHandler OnAsyncImportChannelBeforeImport;
		public static AsyncImportChannelHandler OnAsyncImportChannelButBeforeSave;
		public AsyncImportChannelHandler OnAsyncImportChannel;

		/// <summary>Writes to the debug output; kept so callers can log the list's work.</summary>
		public class TextLog
		{
			public void Write(string s) { System.Diagnostics.Debug.Write(s); }
			public void WriteLine(string s) { System.Diagnostics.Debug.WriteLine(s); }
			public void WriteLine(string f, params object[] a) { System.Diagnostics.Debug.WriteLine(string.Format(f, a)); }
		}

		/// <summary>Names of folders shown as logos; cleared when logos are reset.</summary>
		public class FoldersLogosManager
		{
			readonly Dictionary<string, string> m_Map = new Dictionary<string, string>();
			public void Clear() { m_Map.Clear(); }
			public string GetNameOrUrl(string folder)
			{
				string r;
				// A folder with no entry maps to its own name.
				return m_Map.TryGetValue(folder, out r) ? r : folder;
			}
		}

		/// <summary>The trees in their order.</summary>
		public class TreesList : List<ChannelTree>
		{
			public List<ChannelTree> m_TreeList { get { return this; } }

			/// <summary>Index of the tree with that caption (or file name), or -1.</summary>
			public int FindByCaption(string name, bool byCaption)
			{
				// byCaption compares the shown caption exactly. Otherwise either the saved name or
				// the parameters' file name matches, ignoring case.
				return FindIndex(t => byCaption ? t.GetTreeCaption() == name : string.Equals(t.m_NameForSave3, name, StringComparison.OrdinalIgnoreCase) || string.Equals(t.m_Parameters.m_FileName, name, StringComparison.OrdinalIgnoreCase));
			}
		}

		const string TREES_FILE = "lists.txt";

		public TreesList m_Trees = new TreesList();
		public List<ChannelTree> m_TreeList { get { return m_Trees; } }
		public IUIChannelTree m_UiChannelTree;
		public ChannelsStorage m_Storage { get { return this; } }
		public EPG.EpgChannelsRelations m_EpgChannelsRelations = new EPG.EpgChannelsRelations();
		public FoldersLogosManager _FoldersLogosManager = new FoldersLogosManager();
		public PclFolder CurrentPath;
		ChannelTree m_Current;
		bool m_bChanged;

		public ChannelList(PclFolder path)
		{
			CurrentPath = path;
			_m = this;
		}

		public static PclFolder GetDefaultChannelsPath()
		{
			return Tools.MyFolders.GetDataPath().OpenOrCreateFolder("Channels");
		}
		/// <summary>
		/// Falls back to the default folder when there is no list or it has no path.
		/// </summary>
		public static PclFolder GetChannelsPath() { return _m != null && _m.CurrentPath != null ? _m.CurrentPath : GetDefaultChannelsPath(); }

		#region trees
		public virtual ChannelTree GetCurrentTree() { return m_Current; }
		public List<ChannelTree> GetTreesList() { return m_Trees; }
		public PlaylistTreeView GetPlayList() { return m_Trees.OfType<PlaylistTreeView>().FirstOrDefault(); }
		public bool IsEmptyList() { return GetChannelsCount() == 0; }

		internal ChannelTree FindTreeByNodes(NodesCollection nodes) { return m_Trees.FirstOrDefault(t => t.Nodes == nodes); }

		public IUIChannelTree GetUiChannelTreeIfCurrent(ChannelTree tree)
		{
			// Returns the view only for the current tree, so tree methods redraw only what is on
			// screen.
			return tree != null && tree == m_Current ? m_UiChannelTree : null;
		}

		public virtual bool AddNewTree(ChannelTree tree, string name, bool select)
		{
			// The saved name defaults to the file part of name, so "lists/my.txt" gives "my.txt";
			// the file name then defaults to the saved name.
			if (string.IsNullOrEmpty(tree.m_NameForSave3)) tree.m_NameForSave3 = System.IO.Path.GetFileName(name);
			if (string.IsNullOrEmpty(tree.m_Parameters.m_FileName)) tree.m_Parameters.m_FileName = tree.m_NameForSave3;
			// The names are filled in even for a tree that is already present; such a tree is not
			// added again and false is returned.
			if (m_Trees.Contains(tree)) return false;
			m_Trees.Add(tree);
			if (select) SelectList(tree, true);
			return true;
		}

		/// <summary>Removes a tree and its file.</summary>
		public void DeleteTree(ChannelTree tree)
		{
			// The view is told while the tree is still in the list.
			UpdateUiBeforeDelete(tree);
			m_Trees.Remove(tree);
			// If the removed tree was current, the first remaining tree becomes current, or null
			// when none are left.
			if (m_Current == tree) m_Current = m_Trees.FirstOrDefault();
			if (CurrentPath != null && !string.IsNullOrEmpty(tree.m_NameForSave3) && CurrentPath.FileExists(tree.m_NameForSave3)) CurrentPath.OpenFileInfo(tree.m_NameForSave3).DeleteFile();
			m_bChanged = true;
		}

		public void ApplyTreesOrder(List<ChannelTree> order)
		{
			// Trees missing from order follow the given ones and keep their previous relative
			// order.
			var rest = m_Trees.Where(t => !order.Contains(t)).ToList();
			m_Trees.Clear();
			m_Trees.AddRange(order);
			m_Trees.AddRange(rest);
			m_bChanged = true;
		}

		public void SelectList(ChannelTree tree, bool refreshUi)
		{
			if (tree == null) return;
			// m_Current is set before OnSelectOfList, so an override already sees itself as
			// current.
			m_Current = tree;
			tree.OnSelectOfList();
			if (refreshUi && m_UiChannelTree != null) m_UiChannelTree.TotalRecreate();
		}
		/// <summary>Makes the tree with that file name (or caption) current; false if there is none.</summary>
		public virtual bool SelectList(string name, bool byCaption)
		{
			int i = m_Trees.FindByCaption(name, byCaption);
			if (i < 0) return false;
			SelectList(m_Trees[i], true);
			return true;
		}
		public bool SelectList(string name) { return SelectList(name, false); }
		public void SelectByFileNameOrFirst(string name)
		{
			// If the name is empty or unknown, the first tree is chosen through its own saved
			// name. With no trees, the current tree is left unchanged.
			if ((string.IsNullOrEmpty(name) || !SelectList(name, false)) && m_Trees.Count > 0) SelectList(m_Trees[0].m_NameForSave3, false);
		}

		public virtual void UpdateUiBeforeDelete(ChannelTree tree) { }
		public virtual bool IsNeedRegroupChannelTreeAfterImport() { return false; }
		protected virtual void AfterImportChannels() { }
		/// <summary>A channel logo was downloaded; the view redraws it.</summary>
		public virtual void OnLogoUpdate(ChannelID id, object tag, string fileNameOrNull) { }

		public ChannelTree FindTreeForProvider(Providers.Provider prov)
		{
			var id = prov.GetDeviceID();
			// The first tree whose parameters hold the provider's device id wins.
			return m_Trees.FirstOrDefault(t => t.m_Parameters.IsDevIDPresent(id.All));
		}

		/// <summary>The node of the same channel in the current tree, after the tree was rebuilt.</summary>
		public Node FindNewNodeForOld(Node old)
		{
			if (old == null || old.Channel == null || m_Current == null) return null;
			// Searches the current tree by object first and then by channel id.
			return m_Current.FindChannel(old.Channel);
		}

		public void ClearMostPopular() { MostPopularTree.ClearMostPopular(); }
		public void ResetLogoCache()
		{
			_FoldersLogosManager.Clear();
			foreach (var ch in GetAll()) ch.m_LogoFileNameCache = null;
		}
		public virtual bool DoClickIfFocused() { return false; }

		/// <summary>Rebuilds the lists that are made from the base (by sources, or of all channels).</summary>
		void RecreateDynamicTrees()
		{
			var all = GetAll();
			// The base is read once for all trees. A tree with no scan points and no all-channels
			// flag returns false and is left unchanged.
			foreach (var t in m_Trees) t.RecreateDynamicTreeWithoutSave(all);
		}

		public void RefreshChannelLists() { RecreateDynamicTrees(); RefreshChannelLists(null); }
		/// <summary>Called after the lists were rebuilt from the base; the view redraws.</summary>
		public virtual void RefreshChannelLists(ImportChannelsParams p)
		{
			if (m_UiChannelTree != null) m_UiChannelTree.TotalRecreate();
		}

		/// <summary>Adds a list for each imported source that has none yet.</summary>
		void AddTreesForSources(ImportChannelsParams prms)
		{
			// Uses the given scan points, or the single m_ScanPoint when a provider is set and the
			// list is empty. With neither, no tree is added.
			var pts = prms.m_ScanPoints ?? new List<ShortProviderID>();
			if (prms.m_Provider != null && pts.Count == 0) pts = new List<ShortProviderID> { prms.m_ScanPoint };
			foreach (var pt in pts)
			{
				// A point already covered by some tree is skipped, so importing the same source
				// twice adds one tree.
				if (m_Trees.Exists(t => t.m_Parameters.IsScanPointPresent(pt))) continue;
				var prov = Providers.ProvidersManager._m == null ? null : Providers.ProvidersManager._m.FindProviderForDeviceID(pt.m_DeviceID);
				var t = new ChannelTree();
				// Without a known provider, the caption is the device id in decimal.
				t.m_Parameters.m_Caption = prov != null ? prov.GetCaption() : pt.m_DeviceID.All.ToString();
				t.m_Parameters.SetScanPoints(new List<ShortProviderID> { pt });
				// Example: device id 0x1A2B at position 130 gives "list00001A2B_130.txt"; X8 pads
				// to eight uppercase hex digits.
				t.m_NameForSave3 = t.m_Parameters.m_FileName = "list" + pt.m_DeviceID.All.ToString("X8") + "_" + pt.m_Position + ".txt";
				m_Trees.Add(t);
			}
		}
		#endregion

		#region channel base
		/// <summary>The channel with the number (when not 0), else the one with the caption.</summary>
		public Channel FindBy(int number, string caption)
		{
			var all = GetAll();
			// A positive number searches only by number and ignores the caption; zero or less
			// searches the caption, ignoring case. Both return null when nothing matches.
			if (number > 0) return all.Find(c => c.m_ChannelNumber == number);
			return all.Find(c => string.Equals(c.m_Caption, caption, StringComparison.CurrentCultureIgnoreCase));
		}
		public List<Channel> GetSubChannelListProc(ESubListType t) { return GetSubChannelListProc(t, null, null); }
		public List<Channel> GetSubChannelListProc(ESubListType t, List<ShortProviderID> points, ChannelTree tree)
		{
			switch (t)
			{
				case ESubListType.CurrentList:
					var cur = tree ?? m_Current;
					// One entry per node, so a channel that sits in two folders appears twice.
					return cur == null ? new List<Channel>() : cur.Enums_GetNotUniqueAllChannels();
				case ESubListType.SelectedPositions:
					// With null points the result is empty.
					return GetAll().Where(c => points != null && points.Exists(p => p.IsSameProviderID(c))).ToList();
			}
			return base.GetSubChannelListProc(t);
		}

		public bool IsPressendChannelForProviderID(ShortProviderID id) { return GetAll().Exists(c => id.IsSameProviderID(c)); }
		public Channel GetChannelForEpgEvent(ChannelID id) { return FindChannel(id); }

		public void ApplyUpdateProviderArchiveAPI(Providers.Provider prov, ECatchupType type)
		{
			ApplyUpdateProviderArchiveAPI(prov.GetDeviceID(), type);
			// Only marks the base changed; the next Save or SaveIfNeed writes it.
			m_bChanged = true;
		}

		/// <summary>Merges the imported channels into the base, then rebuilds the lists made from it.</summary>
		public void ImportChannels(ImportChannelsParams prms)
		{
			// Order: the before-import handler, the merge, recording the last import, the instance
			// handler, the before-save handler, then building trees, redrawing,
			// AfterImportChannels and saving.
			if (OnAsyncImportChannelBeforeImport != null) OnAsyncImportChannelBeforeImport(prms);
			Import(prms);
			ChListLastImported.g_Last = prms;
			if (OnAsyncImportChannel != null) OnAsyncImportChannel(prms);
			if (OnAsyncImportChannelButBeforeSave != null) OnAsyncImportChannelButBeforeSave(prms);
			AddTreesForSources(prms);
			RecreateDynamicTrees();
			// Only trees with scan points are regrouped, by their stored group type. Each regroup
			// pushes an undo step and marks its tree changed.
			if (IsNeedRegroupChannelTreeAfterImport())
				foreach (var t in m_Trees) if (t.m_Parameters.GetScanPoints().Count > 0) t.Creator_Regroup(t.m_Parameters.m_GroupType);
			RefreshChannelLists(prms);
			AfterImportChannels();
			Save();
		}

		public void ImportChannelsFromOneProvider(ImportChannelsParams prms) { ImportChannels(prms); }
		public void ImportChannelsFromDetectProviders(ImportChannelsParams prms, bool silent) { ImportChannels(prms); }

		public void RemoveChannelsWithoutProviders()
		{
			var ids = new HashSet<uint>();
			// Requires ProvidersManager._m to be set. A channel is kept only when its device id
			// belongs to some provider.
			foreach (var p in Providers.ProvidersManager._m.GetProviders(Providers.EGetProvidersType.All)) ids.Add(p.GetDeviceID().All);
			RemoveFromBase(c => !ids.Contains(c.m_ID.m_DevID.All));
		}
		public void RemoveScanPointsFromBase(List<ShortProviderID> points)
		{
			RemoveFromBase(c => points.Exists(p => p.IsSameProviderID(c)));
		}
		void RemoveFromBase(Predicate<Channel> match)
		{
			// When nothing matched, the lists are not touched and nothing is saved.
			var removed = base.RemoveAll(match);
			if (removed.Count == 0) return;
			// Each tree drops the nodes that hold the removed channel objects.
			foreach (var t in m_Trees) t.DeleteLostChannels(removed);
			m_bChanged = true;
			RefreshChannelLists(null);
			Save();
		}

		/// <summary>Empties the base and every list (reset of the program's data).</summary>
		public void ResetBase(bool withFiles)
		{
			Clear();
			// The trees stay in the list; only their nodes are emptied, so lists.txt keeps the
			// same names.
			foreach (var t in m_Trees) t.Nodes.Clear();
			if (withFiles && CurrentPath != null)
				foreach (var t in m_Trees) if (CurrentPath.FileExists(t.m_NameForSave3)) CurrentPath.OpenFileInfo(t.m_NameForSave3).DeleteFile();
			Save();
		}

		public void TrySaveSingleChannelFromBase(Channel ch, ChannelsStorage.EQickSaveFields fields, bool saveNow)
		{
			Save(ch);
			// With saveNow the whole base file is written at once; otherwise the change waits for
			// SaveIfNeed.
			if (saveNow) SaveFile(CurrentPath); else m_bChanged = true;
		}
		public void TrySaveSingleChannelFromBase(Channel ch, ChannelsStorage.EQickSaveFields fields)
		{
			TrySaveSingleChannelFromBase(ch, fields, true);
		}
		/// <summary>Gives the base channel's caption to the other copies of the channel in the lists.</summary>
		public void OnCaptionUpdate(ChannelID id)
		{
			Channel c = FindChannel(id);
			if (c == null) return;
			foreach (var t in m_Trees)
				foreach (Node n in t)
					if (n.Channel != null && n.Channel != c && n.Channel.m_ID.Equals(id))
						n.Channel.m_Caption = c.m_Caption;
			m_bChanged = true;
			if (m_UiChannelTree != null) m_UiChannelTree.RefreshDataInNodes(null);
		}
		public void TrySaveSingleChannelFromBase(Channel ch, ChannelID oldID, int number)
		{
			// The number is set before Replace, so the stored entry carries it.
			ch.m_ChannelNumber = number;
			TryQuickChannelSave(ch, oldID, true);
		}
		public void TrySaveSingleChannelFromBase(Channel ch, ChannelID oldID, ChannelsStorage.EQickSaveFields fields)
		{
			TryQuickChannelSave(ch, oldID, true);
		}
		public void TryQuickChannelSave(Channel ch, ChannelID oldID, bool saveNow = false)
		{
			// Replace is keyed by the old id, so a channel whose id changed replaces its old
			// entry.
			Replace(oldID, ch);
			if (saveNow) SaveFile(CurrentPath); else m_bChanged = true;
		}
		#endregion

		#region load and save
		/// <summary>Reads the base and the lists named in lists.txt from the channels folder, and
		/// makes the list with the file name current.</summary>
		public virtual bool Load(string fname, bool removeEmpty, ProvidersEngine.IInitProgress ip)
		{
			if (CurrentPath == null) CurrentPath = GetDefaultChannelsPath();
			// The base must be loaded before the trees. A tree line keeps only a channel id, which
			// ChannelTree.Load resolves through ChannelList._m, and ids not in the base are
			// dropped.
			LoadFile(CurrentPath);
			m_Trees.Clear();
			string[] names = CurrentPath.FileExists(TREES_FILE) ? CurrentPath.OpenFileInfo(TREES_FILE).ReadAllLines(null) : new string[0];
			foreach (var name in names)
			{
				if (string.IsNullOrWhiteSpace(name)) continue;
				ChannelTree t = CreateTreeForFile(name.Trim());
				bool old;
				// A tree is kept only when its file exists. With removeEmpty, a tree with no
				// top-level nodes is dropped too.
				if (t.Load(CurrentPath, name.Trim(), out old) && !(removeEmpty && t.Info_IsEmpty())) m_Trees.Add(t);
			}
			// With no trees at all, a single tree of every base channel is made, saved as
			// "all.txt".
			if (m_Trees.Count == 0)
			{
				var t = new ChannelTree { m_NameForSave3 = "all.txt", m_bAllChannels = true };
				t.m_Parameters.m_Caption = CPC.Loc.g.GetString("All channels");
				t.RecreateDynamicTreeWithoutSave(GetAll());
				m_Trees.Add(t);
			}
			foreach (var t in m_Trees) if (string.IsNullOrEmpty(t.m_Parameters.m_FileName)) t.m_Parameters.m_FileName = t.m_NameForSave3;
			// The first tree is made current before selecting by name, so there is a current tree
			// even when fname matches nothing.
			m_Current = m_Trees[0];
			SelectByFileNameOrFirst(fname);
			if (ip != null) ip.InitProgress_AfterStep(false);
			return true;
		}

		/// <summary>A tree object of the kind its file name tells.</summary>
		static ChannelTree CreateTreeForFile(string name)
		{
			// The ".list" suffix is checked ignoring case; the other names must match exactly,
			// including the ten favorites files 0 to 9.
			if (name.EndsWith(".list", StringComparison.OrdinalIgnoreCase)) return new PlaylistTreeView();
			if (name == MostPopularTree.FILE_NAME) return new MostPoularTreeView();
			if (name == ChListHistoryTree.FILE_NAME) return new ChListHistoryTree();
			for (int i = 0; i < 10; i++)
				if (name == FavoritesTreeView.GetFileName(i)) return new FavoritesTreeView(i);
			return new ChannelTree();
		}

		public void Save(SaveParameters prms)
		{
			if (CurrentPath == null) CurrentPath = GetDefaultChannelsPath();
			SaveFile(CurrentPath);
			// With null parameters every tree is saved. When bIncludeTrees is false, only the base
			// and lists.txt are written.
			if (prms == null || prms.bIncludeTrees)
				foreach (var t in m_Trees) t.Save(prms == null ? null : prms.DevIDList);
			// lists.txt records the trees' order, which Load reads back.
			CurrentPath.OpenFileInfo(TREES_FILE).WriteAllLinesDef(m_Trees.Select(t => t.m_NameForSave3).ToArray());
			m_bChanged = false;
		}
		public void Save() { Save(new SaveParameters()); }
		public void SaveIfNeed()
		{
			// Saves when the list or any one tree is marked changed.
			if (m_bChanged || m_Trees.Exists(t => t.m_bChanged)) Save();
		}

		/// <summary>Puts into dst the channels of all lists whose number starts with the typed digits.</summary>
		public void GlobalCopyFrom(ChannelTree dst, int mask)
		{
			Node strict = null;
			dst.Nodes.Clear();
			// The typed digits act as a channel-number prefix, so 12 matches 12, 120 and 1234.
			// AddMatches skips a channel already taken from an earlier list, and the exact match
			// it finds is discarded here.
			foreach (var t in m_Trees) dst.CopyFromForGlobal(t, null, ref strict, mask);
		}
		#endregion
	}
}
