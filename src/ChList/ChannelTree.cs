/*
 * A channel tree is a Node whose Nodes hold folders and channel nodes, walked depth-first by its
 * enumerator. Edits are bracketed by BeforeChanges, which pushes a snapshot into UndoHistory, and
 * AfterChanges, which drops that snapshot when nothing changed or else marks the tree changed and
 * redraws it if current. Trees made from the base, by scan points or the all-channels flag, are
 * rebuilt by RecreateDynamicTreeWithoutSave, which skips ids listed in DeletedChannels. Save and
 * Load use a file of "#key=" header lines followed by "folder|id" lines, with ids resolved against
 * ChannelList._m.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseTypes;
using ChList.Tree;
using NoPCL;

namespace ChList
{
	/// <summary>A named list of channels: the folder tree, its parameters, undo and saving.</summary>
	public class ChannelTree : Node, IEnumerable<Node>
	{
		public enum ERenumberMode { None = 0, BySid, Clear, Enumerate, FromSource, FromStart, FromStream, SidInc }
		public enum EDeleteChannelsMode { None = 0, FromCurrent, Move, NoConfirmNoSyncNoDeleteReservations, NoSync, SHOW_DELETE_CHECKBOX, DELETE_FROM_TREE, SetInactive, RemoveFromCurrent }
		/// <summary> lock of readers that walk the nodes from other threads </summary>
		public readonly object csNodes = new object();

		/// <summary>Snapshots of the node tree for undo and redo.</summary>
		public class UndoHistory
		{
			/// <summary>The list's nodes and its deleted channels at one point.</summary>
			class State
			{
				public List<Node> Nodes;
				public readonly CDeletedChannels Deleted = new CDeletedChannels();
			}
			readonly List<State> m_Undo = new List<State>();
			readonly List<State> m_Redo = new List<State>();
			readonly ChannelTree m_Tree;
			/// <summary>
			/// At most 20 undo steps are kept.
			/// </summary>
			const int MAX = 20;

			public UndoHistory(ChannelTree tree) { m_Tree = tree; }

			// copies that stand for the nodes themselves, not views of them (new Node(n) points SourceNode at n)
			static Node Copy(Node n) { var c = new Node(n); KeepSource(c); return c; }
			static void KeepSource(Node c)
			{
				// Each copy's SourceNode is moved one step back, to what the copied node pointed
				// at, so the snapshot refers to the same source as the live node. The same is done
				// for the copy's children.
				c.SourceNode = c.SourceNode.SourceNode;
				if (c.Nodes != null) foreach (var x in c.Nodes) KeepSource(x);
			}
			State Copy()
			{
				// A snapshot holds copies of the top-level nodes and of the deleted-channel ids.
				var s = new State { Nodes = m_Tree.Nodes.Select(Copy).ToList() };
				s.Deleted.Assign(m_Tree.DeletedChannels);
				return s;
			}

			public void Push()
			{
				m_Undo.Add(Copy());
				// Past 20 steps the oldest is dropped. Any new edit clears redo.
				if (m_Undo.Count > MAX) m_Undo.RemoveAt(0);
				m_Redo.Clear();
			}
			/// <summary>
			/// Cancels a push that turned out to change nothing; used by AfterChanges(false) and
			/// after regrouping during a rebuild.
			/// </summary>
			public void DropLast() { if (m_Undo.Count > 0) m_Undo.RemoveAt(m_Undo.Count - 1); }
			public bool IsPossibleUndo() { return m_Undo.Count > 0; }
			public bool IsPossibleRedo() { return m_Redo.Count > 0; }
			public void Undo() { Move(m_Undo, m_Redo); }
			public void Redo() { Move(m_Redo, m_Undo); }

			void Move(List<State> from, List<State> to)
			{
				if (from.Count == 0) return;
				// The current state goes onto the other stack first, so an undo followed by a redo
				// returns to the same point.
				to.Add(Copy());
				var st = from[from.Count - 1];
				from.RemoveAt(from.Count - 1);
				m_Tree.Nodes.Clear();
				// The snapshot's node objects are reused directly; the snapshot was already
				// removed from its stack.
				m_Tree.Nodes.AddRange(st.Nodes);
				m_Tree.DeletedChannels.Assign(st.Deleted);
				m_Tree.m_bChanged = true;
				var ui = ChannelList._m == null ? null : ChannelList._m.GetUiChannelTreeIfCurrent(m_Tree);
				if (ui != null) ui.TotalRecreate();
			}
		}

		public ChListTreeParameters m_Parameters = new ChListTreeParameters();
		public string m_NameForSave3;
		public readonly ChannelTreeRootNode RootNode;
		public UndoHistory m_History;
		internal CDeletedChannels DeletedChannels = new CDeletedChannels();
		/// <summary>The list's own nodes, as the guide and the UIC list states read and fill them.</summary>
		public NodesCollection NodesForRemove { get { return Nodes; } }
		/// <summary>The UI state of the list (scroll, selection), kept by the view.</summary>
		public object m_SavedState;
		public bool m_bChanged;
		/// <summary>The list holds every channel of the base.</summary>
		public bool m_bAllChannels;

		public ChannelTree()
		{
			Type = EType.ChannelTree;
			Nodes = new NodesCollection();
			// The root shares the tree's Nodes collection rather than holding a copy.
			RootNode = new ChannelTreeRootNode { Tree = this, Type = EType.TreeRoot, Nodes = Nodes };
			// the list's root is the parent of its top-level nodes (the UIC list state walks up to it)
			Nodes.Parent = RootNode;
			m_History = new UndoHistory(this);
		}

		public ChListTreeParameters Parameters { get { return m_Parameters; } set { m_Parameters = value; } }

		/// <summary>
		/// Built fresh on each read from the current sort type.
		/// </summary>
		public IComparer<Node> SortComparer { get { return new NodeComparer(m_Parameters.m_SortType); } }

		public override string Text { get { return GetTreeCaption(); } set { SetTreeCaption(value); } }

		/// <summary>
		/// The caption falls back to the saved name, then to "".
		/// </summary>
		public virtual string GetTreeCaption() { return m_Parameters.m_Caption ?? m_NameForSave3 ?? ""; }
		public virtual void SetTreeCaption(string s)
		{
			m_Parameters.m_Caption = s;
			var ui = ChannelList._m == null ? null : ChannelList._m.GetUiChannelTreeIfCurrent(this);
			if (ui != null) ui.OnChangeCaption(s, this);
		}

		#region enumeration
		public IEnumerator<Node> GetEnumerator()
		{
			// Pre-order walk with an explicit stack, each node before its children. Example: [A(x,
			// y), B] yields A, x, y, B.
			var st = new Stack<IEnumerator<Node>>();
			st.Push(Nodes.GetEnumerator());
			while (st.Count > 0)
			{
				var e = st.Peek();
				if (!e.MoveNext()) { st.Pop(); continue; }
				var n = e.Current;
				yield return n;
				if (n.Nodes != null) st.Push(n.Nodes.GetEnumerator());
			}
		}
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }

		public List<Node> Enums_GetAllChannelsNodes() { return this.Where(n => n.Channel != null).ToList(); }
		public List<Node> Enums_GetDislikedChannelsNodes() { return this.Where(n => n.Channel != null && CPC.Engines.Storage.ChannelsCountersManager.IsDislikeChannel(n.Channel)).ToList(); }
		public List<Channel> Enums_GetUniqueAllChannels() { return Enums_GetNotUniqueAllChannels().Distinct().ToList(); }
		public List<Channel> Enums_GetNotUniqueAllChannels() { return this.Where(n => n.Channel != null).Select(n => n.Channel).ToList(); }
		public void Enums_GetFoldersListForCopyTo(List<Node> list) { list.AddRange(this.Where(n => n.Type == Node.EType.Folder)); }

		public Node FindChannel(Channel ch)
		{
			if (ch == null) return null;
			// The id lookup also finds a node that holds a different object for the same channel.
			return this.FirstOrDefault(n => n.Channel == ch) ?? this.FirstOrDefault(n => n.Channel != null && n.Channel.m_ID.Equals(ch.m_ID));
		}

		/// <summary>The channel node after n in the whole tree, wrapping round.</summary>
		public Node GetGlobalNextNode(Node n)
		{
			var all = Enums_GetAllChannelsNodes();
			if (all.Count == 0) return null;
			int i = all.IndexOf(n);
			// Wraps round: the last node gives the first. A node not in the list has index -1 and
			// also gives the first.
			return all[(i + 1) % all.Count];
		}
		/// <summary>The channel node before n in the whole tree, wrapping round.</summary>
		public Node GetGlobalPrevNode(Node n)
		{
			var all = Enums_GetAllChannelsNodes();
			if (all.Count == 0) return null;
			int i = all.IndexOf(n);
			// The first node, or a node not in the list, gives the last.
			return all[(i <= 0 ? all.Count : i) - 1];
		}
		#endregion

		#region info
		/// <summary>
		/// Only the top level is counted, so a tree holding just empty folders is not empty.
		/// </summary>
		public bool Info_IsEmpty() { return Nodes.Count == 0; }
		public bool Info_IsLocalFilesPresent() { return this.Any(n => n.IsLocalFile); }
		public bool Info_IsChannelNumbersPresent() { return this.Any(n => n.Channel != null && n.Channel.m_ChannelNumber > 0); }

		public int Info_CountOfChannelsMax2(ref Node first)
		{
			int c = 0;
			foreach (var n in this)
			{
				if (n.Channel == null) continue;
				// first is set only when a channel exists; otherwise the caller's value stays.
				if (c == 0) first = n;
				if (++c == 2) break;
			}
			return c;
		}

		public void Info_GetStatistic(out int channels, out int folders)
		{
			channels = 0; folders = 0;
			foreach (var n in this)
			{
				// Nodes that are neither channels nor folders are not counted.
				if (n.Channel != null) channels++;
				else if (n.Type == Node.EType.Folder) folders++;
			}
		}

		public Dictionary<uint, int> Info_GetLanguageList()
		{
			var res = new Dictionary<uint, int>();
			foreach (var n in this)
			{
				if (n.Channel == null || n.Channel.m_LngStreams == null) continue;
				foreach (var l in n.Channel.m_LngStreams)
				{
					int c;
					// A new language starts at 0. Counting is per stream, so a channel with two
					// streams in one language adds 2.
					res.TryGetValue(l.m_LanguageID.UIntValue, out c);
					res[l.m_LanguageID.UIntValue] = c + 1;
				}
			}
			return res;
		}

		public EGroupType[] Info_CollectGroupsFromTree()
		{
			// The same three types whatever the tree holds.
			return new[] { EGroupType.None, EGroupType.Category, EGroupType.City };
		}

		public EListCaps Info_GetCaps(Node n, bool isMask, out EGroupType[] groups)
		{
			groups = Info_CollectGroupsFromTree();
			// The selection count is 1 when a node is given and 0 otherwise.
			return GetCaps(n, isMask, n == null ? 0 : 1);
		}

		public List<Channel> GetDeletedChannels()
		{
			var ids = DeletedChannels.ToArray();
			var res = new List<Channel>();
			// Ids with no channel in the base are left out; the result is empty when there is no
			// list.
			if (ChannelList._m == null) return res;
			foreach (var id in ids)
			{
				var ch = ChannelList._m.FindChannel(id);
				if (ch != null) res.Add(ch);
			}
			return res;
		}
		#endregion

		#region edit
		public virtual EListCaps GetCaps(Node n, bool isMask, int selectedNodesCount)
		{
			var r = EListCaps.None;
			if (n != null)
			{
				r |= EListCaps.Open | EListCaps.Rename | EListCaps.Copy | EListCaps.Move;
				if (n.Channel != null) r |= EListCaps.ChannelProperties | EListCaps.MarkFavorite | EListCaps.SetNum;
			}
			// Delete is offered only outside mask mode and when something is chosen.
			if (!isMask && (n != null || selectedNodesCount > 0)) r |= EListCaps.Delete;
			if (m_History.IsPossibleUndo()) r |= EListCaps.Undo;
			// These capabilities are added in every case.
			return r | EListCaps.Append | EListCaps.Paste | EListCaps.SelectAll | EListCaps.Properties | EListCaps.Undelete;
		}

		public void BeforeChanges() { m_History.Push(); }
		public void AfterChanges(bool changed)
		{
			// Every BeforeChanges must be matched by an AfterChanges. false removes the snapshot
			// just pushed, so undo offers no empty step.
			if (!changed) { m_History.DropLast(); return; }
			m_bChanged = true;
			var ui = ChannelList._m == null ? null : ChannelList._m.GetUiChannelTreeIfCurrent(this);
			if (ui != null) ui.TotalRecreate();
		}

		/// <summary>A new folder inside the target folder, after any other target, or at the end of the list.</summary>
		public Node Creator_InsertNewFolder(Node target)
		{
			BeforeChanges();
			var f = new Node(CPC.Loc.g.GetString("Folder"), new NodesCollection());
			// Into a folder target at its end; otherwise right after a target that has a parent
			// collection; otherwise at the end of the top level.
			if (target != null && target.Type == Node.EType.Folder) target.Nodes.Add(f);
			else if (target != null && target.ParentNodes != null) target.ParentNodes.Insert(target.Index + 1, f);
			else Nodes.Add(f);
			AfterChanges(true);
			return f;
		}

		public virtual bool OnRename(Node n, string newName)
		{
			// A channel is renamed in the base (as its properties dialog does): lists keep only ids.
			if (n.Channel != null)
			{
				n.Channel.m_Caption = newName;
				n.Channel.SetUserChangedFlag(EUserChangedFlags.Caption, true);
			}
			else n.Text = newName;
			m_bChanged = true;
			return true;
		}

		public virtual void DeleteSelectedOrList(List<Node> selected) { DeleteSelectedOrList(selected, EDeleteChannelsMode.None); }
		public virtual void DeleteSelectedOrList(List<Node> selected, EDeleteChannelsMode mode)
		{
			// No list given: the view's selection, as CopyToText takes it (Move To).
			if (selected == null)
			{
				var ui = ChannelList._m == null ? null : ChannelList._m.GetUiChannelTreeIfCurrent(this);
				selected = ui == null ? new List<Node>() : ui.GetSelectedNodes();
			}
			// An empty selection leaves no undo step.
			if (selected.Count == 0) return;
			BeforeChanges();
			var ids = new List<ChannelID>();
			// The selection is copied so removals do not disturb the walk. Only directly selected
			// channel nodes are recorded as deleted; channels inside a removed folder are not.
			foreach (var n in selected.ToList())
			{
				if (n.Channel != null) ids.Add(n.Channel.m_ID);
				if (n.ParentNodes != null) n.ParentNodes.Remove(n);
				else Nodes.Remove(n);
			}
			// Recorded ids keep these channels out when a tree made from the base is rebuilt.
			if (ids.Count > 0) DeletedChannels.Delete(ids);
			AfterChanges(true);
		}

		public virtual void UndeleteChannels(List<Channel> channels)
		{
			// Nothing happens, and no undo step is made, when Undelete reports no change. Channels
			// already present are not added twice; restored ones go to the top level.
			if (!DeletedChannels.Undelete(channels)) return;
			BeforeChanges();
			foreach (var ch in channels)
				if (FindChannel(ch) == null) Nodes.Add(new Node(ch));
			AfterChanges(true);
		}

		internal virtual void DeleteLostChannels(List<Channel> deleted)
		{
			var set = new HashSet<Channel>(deleted);
			foreach (var n in this.Where(x => x.Channel != null && set.Contains(x.Channel)).ToList())
				n.ParentNodes.Remove(n);
		}

		public virtual string CopyToText()
		{
			var sb = new System.Text.StringBuilder();
			var ui = ChannelList._m == null ? null : ChannelList._m.GetUiChannelTreeIfCurrent(this);
			// When the tree is not shown, all its channel nodes are copied.
			var sel = ui == null ? Enums_GetAllChannelsNodes() : ui.GetSelectedNodes();
			foreach (var n in sel)
			{
				if (n.Channel != null) sb.AppendLine(n.Channel.m_ID.GetAsString());
				else if (n.Type == Node.EType.Folder) sb.AppendLine("[" + n.Text + "]");
			}
			return sb.ToString();
		}

		/// <summary>True for a folder line of the copy text ("[name]").</summary>
		public static bool IsFolder(string line) { return line.Length > 2 && line[0] == '[' && line[line.Length - 1] == ']'; }

		/// <summary>Pastes channels given by their ids, one a line.</summary>
		public virtual bool InsertFromText(string text, Node node, bool after)
		{
			var list = new List<Node>();
			foreach (var s in text.Split('\n'))
			{
				var t = s.Trim();
				// Trimming removes the '\r' of "\r\n" text. Lines that are not ids, or ids not in
				// the base, are skipped.
				if (!ChannelID.IsChannelID(t) || ChannelList._m == null) continue;
				var ch = ChannelList._m.FindChannel(IdFromString(t));
				if (ch != null) list.Add(new Node(ch));
			}
			if (list.Count == 0) return false;
			BeforeChanges();
			var coll = node == null || node.ParentNodes == null ? Nodes : node.ParentNodes;
			// With no node the channels go at the end; otherwise before the node, or after it when
			// after is set.
			int pos = node == null ? coll.Count : node.Index + (after ? 1 : 0);
			// A folder target (Move To / Copy To a folder) takes the channels inside it.
			if (node != null && node.Type == Node.EType.Folder) { coll = node.Nodes; pos = coll.Count; }
			// pos++ keeps the pasted order.
			foreach (var n in list) coll.Insert(pos++, n);
			AfterChanges(true);
			return true;
		}

		/// <summary>Fills this tree with the channels of src that match a typed number (prefix of the
		/// channel number) or text (part of the name); strictNode gets the exact match.</summary>
		public void CopyFrom(ChannelTree src, int number, string mask, ref Node strictNode)
		{
			Nodes.Clear();
			AddMatches(src, number, mask, ref strictNode);
		}

		/// <summary>Adds the channels of src whose name holds the text (search over all lists).</summary>
		public void CopyFromForGlobal(ChannelTree src, string text, ref Node strictNode, int number = 0)
		{
			AddMatches(src, number, text, ref strictNode);
		}

		void AddMatches(ChannelTree src, int number, string mask, ref Node strictNode)
		{
			// A positive number takes precedence over the text.
			var num = number > 0 ? number.ToString() : null;
			foreach (var n in src.Enums_GetAllChannelsNodes())
			{
				var ch = n.Channel;
				bool ok, exact;
				// Example: number 12 matches 12 exactly and also 120 and 1234, but not 21.
				if (num != null) { ok = ch.m_ChannelNumber.ToString().StartsWith(num); exact = ch.m_ChannelNumber == number; }
				else if (!string.IsNullOrEmpty(mask)) { ok = n.Text.IndexOf(mask, StringComparison.CurrentCultureIgnoreCase) >= 0; exact = string.Equals(n.Text, mask, StringComparison.CurrentCultureIgnoreCase); }
				else { ok = true; exact = false; }
				// The same channel object is never added twice.
				if (!ok || Nodes.Exists(x => x.Channel == ch)) continue;
				var nn = new Node(n);
				Nodes.Add(nn);
				// Only the first exact match is kept.
				if (exact && strictNode == null) strictNode = nn;
			}
		}

		public void RenumberChannels(ERenumberMode mode)
		{
			BeforeChanges();
			// The counter advances only in the default modes, so three channels get 1, 2, 3 in
			// walk order. Numbers are written on the Channel objects the nodes hold, so a channel
			// listed twice keeps its last number.
			int i = 1;
			foreach (var n in Enums_GetAllChannelsNodes())
			{
				var ch = n.Channel;
				switch (mode)
				{
					case ERenumberMode.Clear: ch.m_ChannelNumber = 0; break;
					case ERenumberMode.FromSource: ch.m_ChannelNumber = ch.m_OrigenalChannelNumber; break;
					case ERenumberMode.BySid: case ERenumberMode.SidInc: ch.m_ChannelNumber = ch.m_ID.m_SID; break;
					default: ch.m_ChannelNumber = i++; break;
				}
			}
			AfterChanges(true);
		}
		#endregion

		#region sort and group
		/// <summary>Orders nodes: folders first, then by the list's sort type.</summary>
		public class NodeComparer : IComparer<Node>
		{
			readonly ESortType m_Type;
			public NodeComparer(ESortType t) { m_Type = t; }
			public int Compare(Node a, Node b)
			{
				bool fa = a.Type == Node.EType.Folder, fb = b.Type == Node.EType.Folder;
				// Folders come before channels whatever the sort type.
				if (fa != fb) return fa ? -1 : 1;
				switch (m_Type)
				{
					// These return 0, and OrderBy is stable, so the order stays as it was.
					case ESortType.Unsorted: case ESortType.AsInSource: case ESortType.Own: return 0;
					case ESortType.ByNumber:
						// Nodes without a channel go last by number; equal numbers fall through to
						// the name.
						int na = a.Channel == null ? int.MaxValue : a.Channel.m_ChannelNumber, nb = b.Channel == null ? int.MaxValue : b.Channel.m_ChannelNumber;
						if (na != nb) return na.CompareTo(nb);
						break;
					case ESortType.ByGenre: case ESortType.TagGenre:
						int g = string.Compare(a.Channel == null ? "" : a.Channel.m_Genre, b.Channel == null ? "" : b.Channel.m_Genre, StringComparison.CurrentCultureIgnoreCase);
						if (g != 0) return g;
						break;
				}
				// Other sort types, and ties, order by name, ignoring case.
				return string.Compare(a.Text, b.Text, StringComparison.CurrentCultureIgnoreCase);
			}
		}

		static void SortColl(NodesCollection c, IComparer<Node> cmp)
		{
			// A sorted copy replaces the collection, then each child collection is sorted the same
			// way.
			var l = c.OrderBy(n => n, cmp).ToList();
			c.Clear();
			c.AddRange(l);
			foreach (var n in l) if (n.Nodes != null) SortColl(n.Nodes, cmp);
		}

		public void Creator_Sort(ESortType t)
		{
			// Stored before sorting, so SortComparer and the saved header use the new type.
			m_Parameters.m_SortType = t;
			BeforeChanges();
			SortColl(Nodes, new NodeComparer(t));
			AfterChanges(true);
		}
		public void Sort2(BaseTypes.ChannelsTreeFormat.ESortType t)
		{
			// Number maps to ByNumber and Caption to ByName; anything else maps to AsInSource,
			// which keeps the current order.
			Creator_Sort(t == BaseTypes.ChannelsTreeFormat.ESortType.Number ? ESortType.ByNumber : t == BaseTypes.ChannelsTreeFormat.ESortType.Caption ? ESortType.ByName : ESortType.AsInSource);
		}

		/// <summary>Puts the channels into folders named by key (top level when the key is empty).</summary>
		void RegroupBy(Func<Channel, string> key)
		{
			BeforeChanges();
			// The channels are collected before clearing, so the old folders are flattened and
			// replaced by the new groups.
			var chs = Enums_GetAllChannelsNodes();
			Nodes.Clear();
			var folders = new Dictionary<string, Node>();
			foreach (var n in chs)
			{
				var nn = new Node(n.Channel);
				var k = key(n.Channel);
				if (string.IsNullOrEmpty(k)) { Nodes.Add(nn); continue; }
				Node f;
				// One folder per distinct key, matched case-sensitively, in the order first seen.
				// Example: genres "News", "Sport", "News", "" give two folders and one top-level
				// channel.
				if (!folders.TryGetValue(k, out f)) { f = new Node(k, new NodesCollection()); folders[k] = f; Nodes.Add(f); }
				f.Nodes.Add(nn);
			}
			SortColl(Nodes, SortComparer);
			AfterChanges(true);
		}

		/// <summary>Groups by category (genre), city (region), frequency or provider; flat for the other types.</summary>
		public void Creator_Regroup(EGroupType t)
		{
			m_Parameters.m_GroupType = t;
			if (t == EGroupType.ByFreq)
				Regroup(BaseTypes.ChannelsTreeFormat.EGroupType.Tramsponder);
			else if (t == EGroupType.ByProvider)
				Regroup(BaseTypes.ChannelsTreeFormat.EGroupType.ProviderName);
			else
				RegroupBy(ch => t == EGroupType.Category ? ch.m_Genre : t == EGroupType.City ? ch.m_Region : null);
		}

		public void Regroup(BaseTypes.ChannelsTreeFormat.EGroupType t)
		{
			switch (t)
			{
				case BaseTypes.ChannelsTreeFormat.EGroupType.NetworkName: RegroupBy(ch => ch.m_NetworkName); break;
				case BaseTypes.ChannelsTreeFormat.EGroupType.ProviderName: RegroupBy(ch => ch.m_ProviderName); break;
				case BaseTypes.ChannelsTreeFormat.EGroupType.SatName: RegroupBy(ch => ch.m_TunerType == ETunerTypes.DVB_S ? Providers.Satellite.CTransponderListID.PositionToString(ch.m_ID.Position) : null); break;
				// Example: frequency 11727000 with vertical polarity gives folder "11727 V";
				// frequency 0 stays at the top level.
				case BaseTypes.ChannelsTreeFormat.EGroupType.Tramsponder: RegroupBy(ch => ch.m_Frequency == 0 ? null : (ch.m_Frequency / 1000) + (ch.m_IsVertPol ? " V" : " H")); break;
				// Other types flatten the tree and also store None as its group type.
				default: Creator_Regroup(EGroupType.None); break;
			}
		}

		/// <summary>Lists that are made from the base (by scan points) are rebuilt here.</summary>
		public virtual bool RecreateDynamicTreeWithoutSave(List<Channel> allChannelsInBase)
		{
			var pts = m_Parameters.GetScanPoints();
			// Returns false and leaves the tree unchanged unless it has scan points or holds all
			// channels.
			if (pts.Count == 0 && !m_bAllChannels) return false;
			// Clearing drops any hand-made folders and order; the stored group and sort types are
			// applied again below.
			Nodes.Clear();
			foreach (var ch in allChannelsInBase)
				if ((m_bAllChannels || pts.Exists(p => p.IsSameProviderID(ch))) && !DeletedChannels.IsDeleted(ch.m_ID))
					Nodes.Add(new Node(ch));
			if (m_Parameters.m_GroupType != EGroupType.None)
			{
				Creator_Regroup(m_Parameters.m_GroupType);
				// Removes the snapshot the regroup pushed, so a rebuild leaves no undo step,
				// though the regroup still marked the tree changed.
				m_History.DropLast();
			}
			// Sorting runs even when the tree is not grouped.
			SortColl(Nodes, SortComparer);
			return true;
		}
		public void Creator_RecreateDynamicTreeWithoutSave(List<Channel> all) { RecreateDynamicTreeWithoutSave(all); }
		public void Creator_RecreateDynamicTree(List<Channel> all)
		{
			if (RecreateDynamicTreeWithoutSave(all)) Save();
		}
		#endregion

		public virtual void OnSelectOfList() { }

		static ChannelID IdFromString(string s)
		{
			var id = new ChannelID();
			id.PutFromString(s);
			return id;
		}

		#region load and save
		/// <summary>Writes the list as lines "folder|channel id" in the channels folder.</summary>
		public virtual void Save(SortedDictionary<uint, bool> mapDevIDListOrNull)
		{
			// The list's folder is needed for the path, and a tree without a saved name is not
			// written.
			if (ChannelList._m == null || string.IsNullOrEmpty(m_NameForSave3)) return;
			var lines = new List<string>();
			lines.Add("#caption=" + GetTreeCaption());
			lines.Add("#sort=" + m_Parameters.m_SortType + ";group=" + m_Parameters.m_GroupType + ";numbers=" + m_Parameters.m_ChannelNumberMode + ";flags=" + m_Parameters.m_TreeFlags);
			foreach (var id in DeletedChannels.ToArray()) lines.Add("#deleted=" + id.GetAsString());
			if (m_bAllChannels) lines.Add("#all=1");
			// Four fields separated by ';', the layout Load expects.
			foreach (var p in m_Parameters.GetScanPoints()) lines.Add("#point=" + p.m_DeviceID.All + ";" + p.m_Lnb + ";" + p.m_Position + ";" + (int)p.m_TunerType);
			foreach (var n in this)
			{
				if (n.Channel == null) continue;
				// Only the nearest parent's name is written, so on reload each channel goes into a
				// top-level folder of that name. Folders holding no channels are not written.
				var f = n.Parent == null ? "" : n.Parent.Text;
				lines.Add(f + "|" + n.Channel.m_ID.GetAsString());
			}
			ChannelList._m.CurrentPath.OpenFileInfo(m_NameForSave3).WriteAllLinesDef(lines.ToArray());
			m_bChanged = false;
		}
		public virtual void Save() { Save(null); }

		public virtual bool Load(PclFolder folder, string name, out bool old_format)
		{
			old_format = false;
			m_NameForSave3 = name;
			m_Parameters.m_FileName = name;
			// A missing file returns false, but the names are already set.
			if (!folder.FileExists(name)) return false;
			var lines = folder.OpenFileInfo(name).ReadAllLines(null);
			// Existing nodes are cleared only once the file is known to exist.
			Nodes.Clear();
			var folders = new Dictionary<string, Node>();
			var deleted = new List<ChannelID>();
			var points = new List<ShortProviderID>();
			foreach (var s in lines)
			{
				if (s.StartsWith("#caption=")) { m_Parameters.m_Caption = s.Substring(9); continue; }
				if (s.StartsWith("#deleted=")) { deleted.Add(IdFromString(s.Substring(9))); continue; }
				if (s == "#all=1") { m_bAllChannels = true; continue; }
				if (s.StartsWith("#point="))
				{
					var v = s.Substring(7).Split(';');
					uint d; byte l; ushort pos; int tt;
					// A point line without exactly four parsable fields is skipped.
					if (v.Length == 4 && uint.TryParse(v[0], out d) && byte.TryParse(v[1], out l) && ushort.TryParse(v[2], out pos) && int.TryParse(v[3], out tt))
						points.Add(new ShortProviderID { m_DeviceID = new DeviceID(d), m_Lnb = l, m_Position = pos, m_TunerType = (ETunerTypes)tt });
					continue;
				}
				if (s.StartsWith("#sort="))
				{
					// Substring(1) drops the '#', so "sort=" becomes the first pair. A value that
					// fails to parse resets its field to the enum's default.
					foreach (var kv in s.Substring(1).Split(';'))
					{
						var p = kv.Split('=');
						if (p.Length != 2) continue;
						if (p[0] == "sort") Enum.TryParse(p[1], out m_Parameters.m_SortType);
						else if (p[0] == "group") Enum.TryParse(p[1], out m_Parameters.m_GroupType);
						else if (p[0] == "numbers") Enum.TryParse(p[1], out m_Parameters.m_ChannelNumberMode);
						else if (p[0] == "flags") Enum.TryParse(p[1], out m_Parameters.m_TreeFlags);
					}
					continue;
				}
				// LastIndexOf keeps a '|' inside a folder name as part of that name.
				int i = s.LastIndexOf('|');
				if (i < 0) continue;
				// Ids not in the base are dropped silently.
				var ch = ChannelList._m.FindChannel(IdFromString(s.Substring(i + 1)));
				if (ch == null) continue;
				var fname = s.Substring(0, i);
				var coll = Nodes;
				if (fname.Length > 0)
				{
					Node f;
					// Folders are created at the top level in the order their names first appear.
					if (!folders.TryGetValue(fname, out f)) { f = new Node(fname, new NodesCollection()); folders[fname] = f; Nodes.Add(f); }
					coll = f.Nodes;
				}
				coll.Add(new Node(ch));
			}
			DeletedChannels.FromArray(deleted.ToArray());
			// Scan points are replaced only when the file lists some. The all-channels flag is
			// only ever set here, never cleared.
			if (points.Count > 0) m_Parameters.SetScanPoints(points);
			return true;
		}
		#endregion
	}
}
