/*
 * Presents the loaded channel list as a browsable catalogue. A request for the root reads the
 * top-level nodes of the current tree. A request whose last path item is a VodChListFolder reads
 * that folder node's children instead. Channel nodes become films and non-empty group nodes become
 * folders. The whole level goes to the owner in one call, or the exception message does if
 * building it fails.
 */
using System;
using System.Collections.Generic;
using BaseTypes;
using ChList;

namespace VOD.VodSources
{
    /// <summary>A film made of a channel of the channel list.</summary>
    public class VodChListFilm : VodFilm
    {
        public Node _Node;

        public VodChListFilm(Node n)
        {
            _Node = n;
            FilmInfo._Caption = n.Text;
            PresentFlags = EPresentFlags.Caption | EPresentFlags.ReadyForOpen;
            // The single substream is added only when the channel has a non-empty url, but the
            // flags are set either way.
            if (n.Channel != null && !string.IsNullOrEmpty(n.Channel.m_Url))
                SubStreams.Add(new VodFilmFile(n.Channel.m_Url));
        }
    }

    /// <summary>A folder of the channel list.</summary>
    public class VodChListFolder : VodSimpleFolder
    {
        public Node _Node;

        /// <summary>
        /// Caption and Url are both the node text. Browsing into the folder uses _Node, not Url.
        /// </summary>
        public VodChListFolder(Node n)
            : base(n.Text, n.Text)
        {
            _Node = n;
        }
    }

    /// <summary>The current channel list as a catalogue: its folders and channels.</summary>
    public class ChListVodSource : IVodSource
    {
        IVodSourceOwner _Owner;

        public string IVodSource_GetCaption() { return CPC.Loc.g.GetString("Channel list"); }
        public DeviceID IVodSource_GetDeviceID() { return default(DeviceID); }
        public bool IVodSource_IsPossibleOpenByFilmID() { return false; }
        public void IVodSource_SetOwner(IVodSourceOwner owner) { _Owner = owner; }
        public bool IVodSource_RequestDetails(VodNode node) { return false; }

        public void IVodSource_RequestList(VodRequestParams req)
        {
            // Without an owner there is nowhere to deliver the level, so nothing is built.
            if (_Owner == null)
                return;
            try
            {
                var last = req.LastItemInPathOrNull;
                IEnumerable<Node> src;
                if (last != null && last.Item is VodChListFolder)
                    src = ((VodChListFolder)last.Item)._Node.Nodes;
                else
                {
                    var tree = ChList.ChannelList._m == null ? null : ChList.ChannelList._m.GetCurrentTree();
                    // A missing channel list or current tree gives an empty level, not an error.
                    src = tree == null ? new List<Node>() : (IEnumerable<Node>)tree.Nodes;
                }
                var nodes = new List<VodNode>();
                foreach (var n in src)
                {
                    // Nodes with a channel become films keyed by the channel id string. Nodes with
                    // neither a channel nor children are skipped, so empty groups do not appear.
                    if (n.Channel != null)
                        nodes.Add(new VodNode(n.Channel.m_ID.GetAsString(), new VodChListFilm(n)));
                    else if (n.Nodes != null && n.Nodes.Count > 0)
                        nodes.Add(new VodNode(n.Text, new VodChListFolder(n)));
                }
                _Owner.IVodSourceOwner_FilesReceived(new FilmsReceiverParams(req.VodPath, nodes, FilmsReceiverParams.EListStep.LastItemsAppended2));
            }
            catch (Exception e)
            {
                _Owner.IVodSourceOwner_FilesReceived(new FilmsReceiverParams(req.VodPath, e.Message));
            }
        }
    }
}
