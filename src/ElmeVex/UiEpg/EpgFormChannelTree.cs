/*
 * Picks a channel tree suitable for the EPG form and turns it into parameters for building the EPG
 * channel list. The constructor calls Init, which takes the current tree from the shared channel
 * list. If that tree holds only local files, Init swaps in the first listed tree that does not.
 * When a node below top level is selected in the tree UI, Init also copies that node's sibling
 * channels into a separate folder tree with a caption. MakeEPGChannelListHelperParams then reads
 * CurrentTree's numbering bits, its NodesForRemove entries and the UI selection.
 */
using System;
using BaseTypes;
using ElmeVex.UiEpg.EpgRenderers;
using ChList;

namespace ElmeVex.UiEpg
{
    /// <summary>
    /// помощник для работы с деревом каналов
    /// </summary>
    class EpgFormChannelTree
    {
        /// <summary>
        /// Stays null when the channel list has no current tree; MakeEPGChannelListHelperParams
        /// then returns only the filter setting.
        /// </summary>
        public ChannelTree CurrentTree = null;
        /// <summary>
        /// Both stay null unless Init finds a selected node below top level.
        /// </summary>
        public ChannelTree CurrentFolderTree = null;
        public string CurrentFolderCaption = null;
        public EpgFormChannelTree()
        {
            Init();
        }
        private bool IsGoodForEpg(ChannelTree tree)
        {
            return !tree.Parameters.IsOnlyLocalFiles();
        }
        public void Init()
        {
            IUIChannelTree currentTreeUI = ChList.ChannelList._m.m_UiChannelTree;

            CurrentTree = ChList.ChannelList._m.GetCurrentTree();

            if( CurrentTree != null )
            {
                // If no listed tree qualifies, CurrentTree keeps the original local-files tree.
                if( false == IsGoodForEpg( CurrentTree ) )
                {
                    foreach( ChannelTree tree in ChList.ChannelList._m.GetTreesList() )
                    {
                        if( IsGoodForEpg( tree ) )
                        {
                            CurrentTree = tree;
                            break;
                        }
                    }
                }
            }

            if( CurrentTree != null )
            {
                Node selectedNode = ( currentTreeUI == null ) ? null : currentTreeUI.GetSelectedNode();
                // A top-level selection produces no folder tree.
                if( selectedNode != null && !selectedNode.IsTopLevel )
                {
                    CurrentFolderTree = new ChannelTree();
                    CurrentFolderTree.Parameters = CurrentTree.Parameters;
                    // Only channel siblings are copied, each wrapped in a new Node; subfolders are
                    // skipped.
                    foreach( Node node in selectedNode.Parent.Nodes )
                    {
                        if( node.Type == Node.EType.CHANNEL )
                        {
                            Node nodeTemp = new Node( node.Channel );
                            CurrentFolderTree.NodesForRemove.Add( nodeTemp );
                        }
                    }
                    // For example, tree caption "Sat" and node text "News" give "Sat\News".
                    CurrentFolderCaption = CurrentTree.GetTreeCaption() + "\\" + selectedNode.Text;
                }
            }
        }
        /// <summary>
        /// Создает параметры для конструирования списка каналов на основе выьранного дерева и всех остальных активностей, фильтров на экране
        /// </summary>
        public EPGChannelListHelperParams MakeEPGChannelListHelperParams()
        {
            ChannelTree tree = CurrentTree;
            EPGChannelListHelperParams ret = new EPGChannelListHelperParams();
            ret.Storage = EPG.EpgInstance.MainStorage;
            ret.ChannelNumberMode = EChannelNumberMode.None;
            ret.Nodes.Clear();
            if( tree != null )
            {
                // Bit 1 maps to Number, bit 4 to Bitrate and bit 2 to SatPosition; a mode value of
                // 5 gives Number and Bitrate.
                if( 0 != ( (int)tree.Parameters.m_ChannelNumberMode & 1 ) )
                {
                    ret.ChannelNumberMode |= EChannelNumberMode.Number;
                }
                if( 0 != ( (int)tree.Parameters.m_ChannelNumberMode & 4 ) )
                {
                    ret.ChannelNumberMode |= EChannelNumberMode.Bitrate;
                }
                if( 0 != ( (int)tree.Parameters.m_ChannelNumberMode & 2 ) )
                {
                    ret.ChannelNumberMode |= EChannelNumberMode.SatPosition;
                }
            }
            else
            {
                // With no tree the result carries no nodes and no numbering mode.
                ret.ChannelsFilter = EChannelsFilter.CurrentChannelList;
                return ret;
            }
            // Top-level channels are added directly. Each folder becomes a Folder holding only its
            // direct channel children, so nested folders are dropped. Other node types are
            // ignored.
            foreach( ChList.Node nodeRoot in tree.NodesForRemove )
            {
                switch( nodeRoot.Type )
                {
                    case ChList.Node.EType.CHANNEL:
                        ret.Nodes.Add( nodeRoot.Channel );
                        break;
                    case ChList.Node.EType.FOLDER:
                        EPGChannelListHelperParams.Folder folderp = new EPGChannelListHelperParams.Folder();
                        folderp.Caption = nodeRoot.Text;
                        foreach( ChList.Node node in nodeRoot.Nodes )
                        {
                            if( node.Type == ChList.Node.EType.CHANNEL )
                            {
                                folderp.Channels.Add( node.Channel );
                            }
                        }
                        ret.Nodes.Add( folderp );
                        break;
                }
            }


            // A null UI tree or a missing selection leaves ChannelsInCurrentFolder empty.
            IUIChannelTree uitree = ChList.ChannelList._m.GetUiChannelTreeIfCurrent( tree );
            Node selNode = ( uitree == null ) ? null : uitree.GetSelectedNode();
            
            if( selNode != null )
            {
                // A selected root contributes its own children; any other selection contributes
                // its siblings, and only their channel IDs are kept.
                NodesCollection nc = ( selNode.Type == Node.EType.ROOT) ? selNode.Nodes : selNode.Parent.Nodes;
                foreach( Node node in nc )
                {
                    if( node.Type == Node.EType.CHANNEL )
                    {
                        ret.ChannelsInCurrentFolder.Add( node.Channel.m_ID );
                    }
                }
            }

            ret.ChannelsFilter = EChannelsFilter.CurrentChannelList;
            return ret;
        }
    }
}
