using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace BaseEngine
{
    /// <summary>
    /// Class holds subchannels.
    /// </summary>
	public class AdditionStreamUrlCollection
	{
		/// <summary>  list of subchannels - because of the possible tree structure, this is the list of the top level items </summary>
		public List<AdditionStreamUrl> m_SubChannels;

		/// <summary>  NET tuner && M3U only:
		/// the current (selected) item. The item must not has childs, so it isn't NULL only if
		/// IsMoreThanOneItemPresent() = false
		/// </summary>
		public AdditionStreamUrl m_Current;

		/// <summary> the url of the M3U file </summary>
		public string m_M3uUrl;

        /// <summary> returns true, if in the tree has one or more items </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public bool IsMoreThanOneItemPresent()
		{
			// Two or more top-level entries already count as more than one item.
			if (m_SubChannels.Count > 1) { return true;}
			if (m_SubChannels.Count == 0) { return false; }
			// A single top-level entry counts only if its subtree branches somewhere below.
			return IsMoreThanOneItemPresent(m_SubChannels[0]);

		}

		/// <summary> true, if in the tree has one or more items </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		private bool IsMoreThanOneItemPresent(AdditionStreamUrl node)
		{
			// Follows single-child chains downward; a chain with no branching counts as one item,
			// however deep it is.
			var childs = node.m_Childs;
			if (childs == null) { return false; }
			if (childs.Count == 0) { return false; }
			// Reads m_Childs again; this is the same list as childs.
			if (node.m_Childs.Count > 1) { return true; }
			return this.IsMoreThanOneItemPresent(node.m_Childs[0]);
		}

		/// <summary>
		/// The list starts empty, never null, so IsMoreThanOneItemPresent can read Count without
		/// checking.
		/// </summary>
		public AdditionStreamUrlCollection()
		{
			m_Current = null;
			m_M3uUrl = null;
			m_SubChannels = new List<AdditionStreamUrl>();
		}

		/** build links as the tree from all sub channels in the flat list, which levels already defined
		 * 
		 * Detailed example:
		 * \dot
		 *	 digraph example 
		 * {
		 * subgraph cluster2{
		 *   color = blue;A0[shape=plaintext, label="A0: m_Level = -1"];A1[shape=plaintext, label="A1: m_Level = 0 "];A2[shape=plaintext, label="A2: m_Level = 1"];A3[shape=plaintext, label="A3: m_Level = 2 "];A4[shape=plaintext, label="A4: m_Level = 1"];A5[shape=plaintext, label="A5: m_Level = 0 "];A6[shape=plaintext, label="A6: m_Level = 1"];
		 * A0 -> A1 -> A2 -> A3 [style=invis];A2 -> A4; A1 -> A5 -> A6 [style=invis];
		 * }
		 * }
		 * \enddot
		 * \brief
		 *  after	MakeTree(List<AdditionStreamUrl> nodes)
		 *
		 *  list of sub channels, root item is m_SubChannels[0], m_Owner = null
		 *	root item is A0, the flat List include the results and the head - A0 <br/>
		 *	flat list:
		 *		A0 -------------------------
		 *			A1 ---------------
		 *				A2 ------
		 *					A3
		 *				A4 ------
		 *			A5 ---------------
		 *				A6 ------
		 *
		 * Every item has children - List<AdditionStreamUrl> m_Childs.
		 * All children, exclude one, have m_Childs = null.
		 * If item has children, it has field - AdditionStreamUrl m_Owner (link to parent).
		 * For root item m_Owner = null.
		 *  \see m_Level, m_LinkType, m_AdditionLink, m_SubChannels, m_Current, m_M3uUrl
		 * \return a modified list so that it contains correct links to children and parents
		 */
		public static void MakeTree(List<AdditionStreamUrl> nodes )
		{
			// Works in place: descendants are moved out of the flat list into their parent's
			// m_Childs. The list shrinks, so Count is read on every pass. Levels must already be
			// set; an item becomes a parent only when the next item has a deeper level.
			for (var i = 0; i < nodes.Count-1; i++)
			{
				int level = nodes[i].m_Level;
				if (level < nodes[i + 1].m_Level)
				{
					nodes[i].m_Childs = new List<AdditionStreamUrl>();
					// Takes every following item deeper than this one, for example levels
					// 0,1,2,1,0 give the first item three children. Entries of equal or lower
					// level stop the run.
					for (var j = i + 1; j < nodes.Count && nodes[j].m_Level > level; j++)
					{
						nodes[i].m_Childs.Add(nodes[j]);
						nodes[j].m_Owner = nodes[i];
						// The decrement makes the next pass look at the item that has moved into
						// slot j after the removal.
						nodes.RemoveAt(j--);
					}
					// The collected run still holds grandchildren flat; the recursive call nests
					// them one more level. Items without children keep m_Childs as null.
					MakeTree(nodes[i].m_Childs);
				}
			}
		}
	}

	/// <summary>
    /// Base class for handling record status.
    /// </summary>
	public class RecordProcessID
	{
		/// <summary>
        /// Checks, is record session equals RecordProcessID.
        /// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		virtual public bool IsSame( RecordProcessID c/* RecordProcessID or derrived object */ )
		{
			// The base treats any two IDs as the same session; derived classes override this to
			// compare sessions.
			return true;
		}

		/// <summary>
		/// returns current status,  null, if couldn't.
		/// </summary>
		virtual public RecordStatus GetStatus()
		{
			// A null result means the status could not be read, so callers must check for null.
			return null;
		}

        /// <summary>
        /// Stop record session.
        /// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		virtual public bool Stop()
		{
			// The base has no session, so it reports that nothing was stopped.
			return false;
		}

		/// <summary> the graph that records; the base has none </summary>
		virtual public GraphID GetGraphID()
		{
			return GraphID.Invalid();
		}

		/// <summary> the engine's number of the record session; -1 for none </summary>
		virtual public int GetID()
		{
			return -1;
		}

		/// <summary>
		/// Any record session running now.
		/// </summary>
		public static bool IsAnyRecording()
		{
			return CPC.Engines.MultiChannel.RecordIdCollection._m.GetStatusAll().Count > 0;
		}
	}

	/// <summary>
    /// Class holds record status.
    /// </summary>
	public class RecordStatus
	{
		/// <summary> just started</summary>
		public System.DateTime m_UtcStartTime;
		/// <summary> free bytes left on the disk</summary>
		public long m_FreeOnDisk;
		/// <summary> file size</summary>
		public long m_FileSize;
		/// <summary> full path to file</summary>
		public string m_FileName;

        /// <summary> used for filters like LAVSplitter</summary>
		public System.DateTime m_UtcFinishTime;
        /// <summary> EOC pattern to recognize in the stream, and stop record, if find</summary>
        public int m_FinishCommand;

        /// <summary> the record may be renamed</summary>
        public bool m_bPossibleForRename;

        /// <summary> a) one engine can only make only one record session.<br/>
		/// b) one graph can only make only one record session.<br/>
		/// c) one record session can does not exist in more than one engine and more than one graph.<br/>
		/// d) If it was possible to start a new record session, the previous record session has been already stoped.
		/// So record process will be the same for one record session.</summary>
		public RecordProcessID m_RecordProcessID;
	}

	/// <summary>
    /// Class holds record possibility.
    /// </summary>
	public class RecordPossibility
	{
        /// <summary>
        /// Already record in progress.
        /// </summary>
		public bool m_bIsRecodingNow;

		/// <summary>
		/// Possible to start new record session. It's do'nt influence if already recording</summary>
		public bool m_bPossibleRecord;

		/// <summary>
		/// A download flag alongside m_bPossibleRecord; the two are set separately.
		/// </summary>
		public bool m_bPossibleDownload;

		/// <summary> if tuner support record, but can't return url itself, the engine will set this to NULL</summary>
		public string m_ClipUrl;
		/// <summary> used to create file in Record</summary>
		public string m_ClipExt;
	}
}
