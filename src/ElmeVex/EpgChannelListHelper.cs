using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ElmeVex
{
    public partial class EpgChannelListHelper : IComparer<EngineInterface.ChannelId>
    {
        /// <summary>
        /// Orders ChannelId keys for the two sorted dictionaries created in the constructor.
        /// </summary>
        public int Compare(EngineInterface.ChannelId x, EngineInterface.ChannelId y)
        {
            return x.CompareTo(y);
        }
     

        /// <summary>
        /// Returns the live list, so callers see later inserts from GetOrCreateItem and the clear
        /// done by CreateNewList.
        /// </summary>
        public System.Collections.Generic.IList<object> Channels
        {
            get { return m_Channels; }
        }

        public EpgChannelListHelper(ICreateEPGDispChannelBase creater, bool bCreateFolderItem)
        {
            // The node-to-item lookup is a Hashtable, whose indexer returns null for a missing
            // key. Later code tests for that null to decide whether a node already has an item.
            m_Node2IndexMap = new Hashtable();
            m_Channels = new System.Collections.Generic.List<object>();
            m_bCreateFolderItem = bCreateFolderItem;
            m_Channel2NodeMap = new SortedDictionary<EngineInterface.ChannelId, ElmeVex.MediaTreeNode>(this);
            m_EpgChannel2Channel = new SortedDictionary<EpgChannelData, object>(EpgStorage._m.m_epgChannelComparerByID2);
            m_NodesInCurrentFolder = new System.Collections.Generic.SortedDictionary<EngineInterface.ChannelId,int>(this);

            m_pItemCreater = creater;
        }

        /// <summary>
        /// Lists one channel node. The node enters the ID-to-node map before any filtering, so a
        /// channel skipped now can still be found by GetOrCreateItem. The curr_section_created flag
        /// is shared by reference across a section and turns true after the section's first listed
        /// channel.
        /// </summary>
        void AddNode(ElmeVex.MediaTreeNode node, string strSection, ref bool curr_section_created, object param)
        {
            if (node.Type != ElmeVex.MediaTreeNode.EType.eChannel)
                return;

            EngineInterface .ChannelId channelId = node.GetMedia().m_Id;

            m_Channel2NodeMap[channelId] = node;

            // A non-empty set means the current-folder filter is active, and channels outside the
            // set are skipped.
            if (m_NodesInCurrentFolder.Count > 0 && !m_NodesInCurrentFolder.ContainsKey(channelId))
                return;

            int chnl_idx = EpgStorage._m.GetChannelIndexByChannelID(channelId);
            // A channel with no EPG entry gets a negative index and no item.
            if (chnl_idx >= 0)
            {
                EpgChannelData epgChData = EpgStorage._m[chnl_idx] as EpgChannelData;

                object cItem;
                // The first listed channel of a section carries the header. With folder items, a
                // separate header item keyed by the node's folder comes first and the channel item
                // gets no section text. Without them, the channel item carries the section text
                // itself.
                if (!curr_section_created)
                {
                    if (m_bCreateFolderItem)
                    {
                        cItem = m_pItemCreater.ICreateEPGDispChannelBase_Create(epgChData, node.GetMedia(), strSection, param);
                        m_Channels.Add(cItem);
                        m_Node2IndexMap[node.GetParent()] = cItem;
                        strSection = null;
                    }
                    curr_section_created = true;

                }
                else
                {
                    strSection = null;
                }

                object cItem2 = m_pItemCreater.ICreateEPGDispChannelBase_Create(epgChData, node, strSection, param);

                m_Channels.Add(cItem2);

                m_EpgChannel2Channel[epgChData] = cItem2;
                m_Node2IndexMap[node] = cItem2;

            }

        }

        public bool CreateNewList(object param)
        {
            // Every lookup is cleared first, so a rebuild never keeps items from an earlier tree
            // or filter.
            m_Channel2NodeMap.Clear();
            m_EpgChannel2Channel.Clear();
            m_Node2IndexMap.Clear();
            m_Channels.Clear();

            m_CurrentTree = (ElmeVex.MediaTree._m == null) ? null : ElmeVex.MediaTree._m.GetCurrentTree();

            m_NodesInCurrentFolder.Clear();

            if (m_CurrentTree != null)
            {
                m_ShowNumbers = m_CurrentTree.m_Parameters.m_bShowNumbers;

                if (m_channelFilter == ChannelFilter.CurrentFolder)
                {
                    
                    // A selected channel stands for its parent folder, and that folder's direct
                    // channel children form the filter set. With nothing selected, the set stays
                    // empty and no filter applies.
                    ElmeVex.MediaTreeNode selnode=m_CurrentTree._Parent.GetSelectedNode();
                    if (selnode != null && selnode.Type == ElmeVex.MediaTreeNode.EType.eChannel)
                        selnode = selnode.GetParent();
                    if (selnode != null)
                    {
                        foreach (ElmeVex.MediaTreeNode node3 in selnode.Nodes)
                        {
                            if (node3.Type == ElmeVex.MediaTreeNode.EType.eChannel)
                            {
                                m_NodesInCurrentFolder[node3.GetMedia().m_Id] = 1;
                            }
                        }
                    }
                }


                bool section_created = true;

                for (int i = 0; i < m_CurrentTree.Nodes.Count; i++)
                {
                    // Each folder starts with a fresh flag, so its first listed channel carries
                    // the section header.
                    bool curr_section_created = false;

                    ElmeVex.MediaTreeNode node2 = m_CurrentTree.Nodes[i];
                    if (node2.Type == ElmeVex.MediaTreeNode.EType.eFolder)
                    {
                        for (int j = 0; j < node2.Nodes.Count; j++)
                        {
                            AddNode(node2.Nodes[j], node2.GetStringForListHeader(), ref curr_section_created, param);

                            if (curr_section_created)
                                section_created = false;
                        }

                    }
                    else
                    {
                        AddNode(node2, Translator.Translate("NOSECTIONITEMS"), ref section_created, param);
                    }
                }
            }
            return true;
        }

        public object GetByEpgChannelData(EpgChannelData chData)
        {

            object obj;
            if (!m_EpgChannel2Channel.TryGetValue(chData, out obj))
                return null;
            return obj;
        }

        public List<EpgChannelData> GetChannelDataList()
        {
            List<EpgChannelData> result = new List<EpgChannelData>();
            result.AddRange(m_EpgChannel2Channel.Keys);
            return result;
        }


        /// <summary>
        /// Returns the channel's existing item, or creates and inserts one. new_index gives the
        /// inserted channel item's index, or -1 when nothing was inserted. is_new_header tells
        /// whether a folder header was inserted just before it. Any exception yields null.
        /// </summary>
        public object GetOrCreateItem(EngineInterface.ChannelId id, object param, out int new_index, out bool is_new_header)
        {
            is_new_header = false;
            new_index = -1;
            try
            {
                if (m_CurrentTree == null) return null;

                ElmeVex.MediaTreeNode node=null;
                if (!m_Channel2NodeMap.TryGetValue(id, out node))
                    return null;
                object ch_item = m_Node2IndexMap[node];
                if (ch_item != null)
                    return ch_item;

                EpgChannelData chData;
                {
                    int chnl_idx = EpgStorage._m.GetChannelIndexByChannelID(id);
                    if (chnl_idx >= 0)
                    {
                        chData = EpgStorage._m[chnl_idx];

                    }
                    else
                        return null;
                }
                if (m_NodesInCurrentFolder.Count > 0 && !m_NodesInCurrentFolder.ContainsKey(id))
                    return null;

                // Walks backward through the tree until it finds a node that has an item, then
                // inserts right after it; if no earlier node remains, it inserts at 0. Nodes
                // without an item leave new_32_index at -1 and are passed over. Coming back to the
                // start node ends the walk, and null is returned.
                ElmeVex.MediaTreeNode node2 = node;
                while (ch_item == null)
                {
                    node2 = m_CurrentTree.GetPervNode(node2);
                    if (node2 == node)
                        break;

                    int new_32_index = -1;

                    if (node2 == null)
                    {
                        new_32_index = 0;
                    }
                    else
                    {
                        object obj_node2 = m_Node2IndexMap[node2];

                        if (obj_node2 != null)
                        {
                            new_32_index = m_Channels.IndexOf(obj_node2) + 1;

                        }
                    }

                    if (new_32_index >= 0)
                    {
                        string strSection = null;
                        if (node2 == null || node2.GetParent() != node.GetParent() && node2 != node.GetParent())
                        {
                            object o = m_Node2IndexMap[node.GetParent()];
                            if (o != null)
                            {
                                new_32_index = m_Channels.Count;
                            }
                            else
                            {
                                strSection = (node.GetParent().IsTrash()) ? Translator.Translate("NOSECTIONITEMS") : node.GetParent().GetStringForListHeader();
                                if (m_bCreateFolderItem)
                                {
                                    ch_item = m_pItemCreater.ICreateEPGDispChannelBase_Create(chData, node.GetParent(), strSection,param );
                                    m_Channels.Insert(new_32_index, ch_item);
                                    m_Node2IndexMap[node.GetParent()] = ch_item;
                                    // The channel item goes right after the newly inserted header.
                                    new_32_index++;
                                    is_new_header = true;
                                    strSection = null;

                                }
                            }
                        }
                        new_index = new_32_index;
                        ch_item = m_pItemCreater.ICreateEPGDispChannelBase_Create(chData, node, strSection, param);
                        m_Channels.Insert(new_32_index, ch_item);
                        m_EpgChannel2Channel[chData] = ch_item;
                        m_Node2IndexMap[node] = ch_item;

                    }
                }

                return ch_item;
            }
            catch
            {
                return null;
            }

        }
    }
}
