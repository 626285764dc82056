/*
 * Models one entry of a channel tree: its type, an optional channel, url, text and attached
 * object, plus the collection it lives in and its own child collection. Parent, index, top-level
 * and owning-tree answers are all derived from ParentNodes. A node must therefore sit in a
 * collection whose Parent is set for these to work. The copy constructor deep-copies the children
 * and links each copy to its source.
 */
using System;
using System.Collections.Generic;
using BaseTypes;

namespace ChList
{
	/// <summary>One entry of a channel tree: a folder, a channel or an url.</summary>
	public class Node
	{
		public enum EType
		{
			Unknow = 0,
			Folder,
			Channel,
			Url,
			AV,
			ChannelFolder,
			ChannelGroup,
			ChannelIDby3,
			ChannelList,
			ChannelPlayback,
			ChannelProxy,
			ChannelReal,
			ChannelTree,
			DVB_Channel,
			Data,
			EndLine,
			Group,
			History,
			InfoLine,
			InfoNode,
			Information,
			InnerFolder,
			ItemFolder,
			List,
			MenuItem,
			NameOfTransoder,
			Node,
			OldHorHeader,
			Radio,
			Root,
			RootFolder,
			Route,
			SortHeader,
			SpecialFolder,
			TV,
			TVChannel,
			Tree,
			TreeRoot,
			VOD,
			VodNode,
			tvOrRadio,
			ContextList,
			GroupList,
			Youtube,
			Leaf,
			/// <summary>
			/// These names are aliases of other members, so CHANEL, CHANNEL, Ch, chanel and channel
			/// all compare equal to Channel.
			/// </summary>
			CHANEL = Channel,
			CHANNEL = Channel,
			Ch = Channel,
			ROOT = Root,
			chanel = Channel,
			channel = Channel,
			channelTree = ChannelTree,
			folder = Folder,
			FOLDER = Folder
		}
		/// <summary>
		/// NoMark and None share the value zero.
		/// </summary>
		public enum EMark { NoMark = 0, None = 0, Checked, CanSelected, Selected }

		public EType Type;
		public EMark Mark;
		public Channel Channel;
		public string Url;
		public NodesCollection Nodes;
		public NodesCollection ParentNodes;
		/// <summary>The tree this node was taken from, when it stands in another list.</summary>
		public Node SourceNode;
		public VOD.VodNode VodNode;
		protected string _Text;
		protected object _Object;

		public Node()
		{
		}
		public Node(Channel ch)
		{
			Type = EType.Channel;
			Channel = ch;
		}
		public Node(Node src)
		{
			Type = src.Type;
			Channel = src.Channel;
			Url = src.Url;
			_Text = src._Text;
			_Object = src._Object;
			SourceNode = src;
			if (src.Nodes != null)
			{
				// The new child collection takes this copy as its Parent, so the copied children
				// report the copy, not the source, as their Parent.
				Nodes = new NodesCollection { Parent = this };
				foreach (var n in src.Nodes) Nodes.Add(new Node(n));
			}
		}
		public Node(string caption, NodesCollection nodes, object source = null)
		{
			Type = EType.Folder;
			_Text = caption;
			// A null collection is replaced by an empty one, and the collection's Parent is always
			// set to this folder.
			Nodes = nodes ?? new NodesCollection();
			Nodes.Parent = this;
			_Object = source;
		}
		public Node(string caption, string url, object source)
		{
			Type = EType.Url;
			_Text = caption;
			Url = url;
			_Object = source;
		}
		public Node(string caption, EType type, object obj)
		{
			Type = type;
			_Text = caption;
			_Object = obj;
		}

		public virtual string Text
		{
			get
			{
				// Explicit text wins, then the channel caption, then the url, and an empty string
				// comes last.
				if (!string.IsNullOrEmpty(_Text)) return _Text;
				if (Channel != null) return Channel.m_Caption;
				return Url ?? "";
			}
			set { _Text = value; }
		}
		public object Source { get { return _Object; } set { _Object = value; } }
		public object SourceNodeOrTag { get { return SourceNode ?? _Object; } }
		public Node Parent { get { return ParentNodes == null ? null : ParentNodes.Parent; } }
		/// <summary>
		/// A node is top level when it has no parent or when its parent is a tree root node.
		/// </summary>
		public bool IsTopLevel { get { return Parent == null || Parent.Type == EType.TreeRoot; } }
		public int Index { get { return ParentNodes == null ? -1 : ParentNodes.IndexOf(this); } }
		public bool IsLocalFile { get { return !string.IsNullOrEmpty(Url) && Url.IndexOf("://") < 0 && System.IO.Path.IsPathRooted(Url); } }

		/// <summary>The tree that holds this node (the root collection's owner).</summary>
		public ChannelTree ParentChannelTree
		{
			get
			{
				// Climbs to the top-level node, then asks the shared list which tree owns that
				// node's collection. The result is null if the node is in no collection or no list
				// exists.
				Node n = this;
				while (!n.IsTopLevel) n = n.Parent;
				return n.ParentNodes == null || ChannelList._m == null ? null : ChannelList._m.FindTreeByNodes(n.ParentNodes);
			}
		}

		public virtual bool IsLogoPresent() { return Channel != null; }
		public virtual bool OnCustomClick() { return false; }
		public virtual bool IsHaveCustomDescription(ref bool present) { present = false; return false; }
		public virtual string GetCustomDescription() { return null; }
		public virtual string GetCustomLogoID() { return null; }
	}
}
