/*
 * Builds a flat list of EPG display items from the current channel tree and can later insert
 * single items into it on demand. CreateNewList clears the lookups, walks the tree's top-level
 * nodes and hands each channel, at root level or inside a folder, to AddChannelToList, which finds
 * the channel in EpgStorage and asks the item creator for display items. The maps filled there
 * (channel ID to node, node to item, EPG data to item) are what GetOrCreateItem and the lookup
 * methods read. GetOrCreateItem returns null until CreateNewList has set a current tree.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using MeldaTraEngine;

namespace ElmeVex
{
	/// <summary>
	/// Orders CChannelID keys through CompareID; the instance itself is the comparer for the
	/// ID-keyed sorted dictionaries.
	/// </summary>
	public class EpgChannelListHelper : IComparer<CChannelID>
	{
		public enum ChannelFilter
		{
			CurrentChannelList=0,
			CurrentFolder=1
		}

		/// <summary>
		/// Static, so the filter is shared by every instance.
		/// </summary>
		public static ChannelFilter m_channelFilter;
		public ChFormat.EShowNumbers m_ShowNumbers;

		/// <summary>
		/// Keys are channel or folder nodes and values are their display items; the Hashtable
		/// indexer yields null for a missing key, which the null checks below rely on.
		/// </summary>
		private Hashtable m_Node2IndexMap = new Hashtable();
		private List<object> m_Channels = new List<object>();
		private bool m_bCreateFolderItem;

		private ChList.ChannelTree m_CurrentTree;
		private SortedDictionary<CChannelID, ChList.Node> m_Channel2NodeMap;
		private SortedDictionary<EpgChannelData, object> m_EpgChannel2Channel;
		/// <summary>
		/// IDs of channels in the selected folder; an empty set means no folder filter.
		/// </summary>
		SortedDictionary<CChannelID, int> m_NodesInCurrentFolder;

		private ICreateEPGDispChannelBase m_pItemCreater;

		public int Compare(CChannelID x, CChannelID y)
		{
			return x.CompareID(y);
		}

		public IList<object> Channels
		{
			get
			{
				return m_Channels;
			}
		}


		public EpgChannelListHelper(ICreateEPGDispChannelBase creater, bool bCreateFolderItem )
		{
			m_bCreateFolderItem = bCreateFolderItem;
			m_Channel2NodeMap = new SortedDictionary<CChannelID, ChList.Node>(this);
			m_EpgChannel2Channel = new SortedDictionary<EpgChannelData, object>(EpgStorage._m.m_epgChannelComparerByID2);
			m_NodesInCurrentFolder = new SortedDictionary<CChannelID, int>(this);
			m_pItemCreater = creater;
		}

		/// <summary>
		/// Records the node for its ID before filtering, so GetOrCreateItem can still find
		/// filtered-out channels. The first channel that passes in a group turns is_folder_created
		/// on; with folder items it first adds a header item for the parent, otherwise the folder
		/// name goes to that first channel item only.
		/// </summary>
		private void AddChannelToList(ChList.Node ch_node, string folder_name, ref bool is_folder_created, object param)
		{
			if (ch_node.Type != ChList.Node.EType.CHANNEL)
				return;

			CChannelID id = ch_node.Channel.m_ID;
			m_Channel2NodeMap[id] = ch_node;

			//if channel list is limited by current folder then skip all nodes not in the folder
			if (m_NodesInCurrentFolder.Count>0 && !m_NodesInCurrentFolder.ContainsKey( id ))
				return;

			int idx = EpgStorage._m.GetChannelIndexByChannelID(id);
			if (idx >= 0)
			{
				EpgChannelData epg_ch = EpgStorage._m[idx];

				object item;
				if (is_folder_created == false) //first time
				{
					if (m_bCreateFolderItem)
					{
						item = m_pItemCreater.ICreateEPGDispChannelBase_Create(epg_ch, ch_node.Parent, folder_name, param);
						m_Channels.Add(item);
						m_Node2IndexMap[ch_node.Parent] = item;
						folder_name = null; //not create any other
					}

					is_folder_created = true;
				}
				else
				{
					folder_name = null; //always dont create
				}

				//if bCreateFolderItem, then this creates folder child item
				item = m_pItemCreater.ICreateEPGDispChannelBase_Create(epg_ch, ch_node, folder_name, param);

				//all items are here
				m_Channels.Add(item);
				m_EpgChannel2Channel[epg_ch] = item;
				m_Node2IndexMap[ch_node] = item;
			}
		}

		/// <summary>
		/// Rebuilds the list from scratch and always returns true; with no current tree the list
		/// stays empty.
		/// </summary>
		public bool CreateNewList(object param)
		{
			m_Channel2NodeMap.Clear();
			m_Node2IndexMap.Clear();
			m_Channels.Clear();
			m_CurrentTree = ChList.ChannelList._m == null ? null : ChList.ChannelList._m.GetCurrentTree();
			// Root-level channels start with no header; a folder that produced an item resets
			// this, so the next root channel gets a " " header. Example: [A, Folder{B}, C] gives A
			// no header, B "Folder", C " ".
			bool is_folder_created = true;
			m_NodesInCurrentFolder.Clear();

			if (m_CurrentTree != null)
			{
				m_ShowNumbers =  m_CurrentTree.m_Parameters.m_ShowChannelNumber;

				if (m_channelFilter == ChannelFilter.CurrentFolder)
				{
					//all channels will belong to the same folder containing current selected channels

					ChList.Node sel_ch_node = m_CurrentTree._Parent.GetSelectedNode();
					// With no selection the set stays empty and every channel is listed.
					if (sel_ch_node != null)
					{
						foreach (ChList.Node ch_node in sel_ch_node.Parent.Nodes)
						{
							if (ch_node.Type == ChList.Node.EType.CHANNEL)
							{
								m_NodesInCurrentFolder[ch_node.Channel.m_ID] = 1;
							}
						}
					}
				}


				for (int i = 0; i < m_CurrentTree.Nodes.Count; i++)
				{
					// Reset for each top-level node, so each folder's first visible channel starts
					// its own header.
					bool is_folder_created1 = false;
					ChList.Node n = m_CurrentTree.Nodes[i];
					if (n.Type == ChList.Node.EType.FOLDER)
					{
						for (int j = 0; j < n.Nodes.Count; j++)
						{
							AddChannelToList(n.Nodes[j], n.Text, ref is_folder_created1, param);
							if (is_folder_created1)
								is_folder_created = false; //if folder is created, then then root nodes are not allowed
						}
					}
					else
					{
						AddChannelToList(n, " ", ref is_folder_created, param);
					}
				}
			}
			
			return true;
		}

		public object GetByEpgChannelData(EpgChannelData chData)
		{
			object item;
			if (m_EpgChannel2Channel.TryGetValue(chData, out item))
			{
				return item;
			}
			return null;
		}

		public List<EpgChannelData> GetChannelDataList()
		{
			List<EpgChannelData> l = new List<EpgChannelData>();
			l.AddRange(m_EpgChannel2Channel.Keys);
			return l;
		}

		/// <summary>
		/// Returns an existing item, or creates one and inserts it after the nearest earlier node
		/// that already has an item. new_index is the channel item's position, is_new_header tells
		/// whether a header was inserted just before it, and any exception yields null.
		/// </summary>
		public object GetOrCreateItem(CChannelID id, object param, out int new_index, out bool is_new_header)
		{
			is_new_header = false;
			new_index = -1;
			try
			{
				if (m_CurrentTree == null) //there is no current list
					return null;

				ChList.Node node = null;
				if (!m_Channel2NodeMap.TryGetValue(id, out node))
				{
					//should not be so
					return null;
				}

				object item = m_Node2IndexMap[node];
				if (item != null) //seems to be found before
					return item;

				//find epg ch
				EpgChannelData epg_ch;
				int epg_ch_idx = EpgStorage._m.GetChannelIndexByChannelID(id);
				if (epg_ch_idx >= 0)
				{
					epg_ch = EpgStorage._m[epg_ch_idx];
				}
				else
				{
					return null;
				}

				if (m_NodesInCurrentFolder.Count > 0 && !m_NodesInCurrentFolder.ContainsKey( id ))
				{
					//this channels does not belongs to the current folder
					return null;
				}
				

		
				ChList.Node prev_node = node;
				while (item == null) //find item in prev nodes
				{
					prev_node = m_CurrentTree.GetGlobalPrevNode(prev_node);
					// A walk back to the starting node stops the loop and null is returned.
					if (node == prev_node)
						break; //first node

					int i = -1;
					if (prev_node == null)
						i = 0; //insert before first item
					else
					{
						object prev_item = m_Node2IndexMap[prev_node];
						if (prev_item != null) //found
						{
							i = m_Channels.IndexOf(prev_item) + 1;
						}
					}

					// i stays -1 when the earlier node has no item, so the walk goes further back.
					if (i >= 0)
					{
						string new_header = null;
						// && binds tighter than ||: true when there is no earlier node, or it sits
						// under another parent and is not the parent itself.
						if (prev_node == null || prev_node.Parent != node.Parent && prev_node != node.Parent)
						{
							//next node begins with new parent
							object header_item = m_Node2IndexMap[node.Parent];
							if (header_item != null)
							{
								// The group's header already exists, so the channel is appended at
								// the end.
								i = m_Channels.Count; //as last channel
							}
							else
							{
								// Top-level parents use " " as in CreateNewList; without folder
								// items the header text goes on the channel item.
								new_header = node.Parent.IsTopLevel ? " " : node.Parent.Text;
								if (m_bCreateFolderItem)
								{
									item = m_pItemCreater.ICreateEPGDispChannelBase_Create(epg_ch, node.Parent, new_header, param);
									//add header
									m_Channels.Insert(i, item);
									m_Node2IndexMap[node.Parent] = item;
									i++;
									is_new_header = true;
									new_header = null;
								}
							}
						}


						new_index = i;
						item = m_pItemCreater.ICreateEPGDispChannelBase_Create(epg_ch, node, new_header, param);
						m_Channels.Insert(i, item);
						m_EpgChannel2Channel[epg_ch] = item;
						m_Node2IndexMap[node] = item;
					}
				}

				return item;
			}
			catch
			{
				return null;
			}
		}
	}
}
