/*
 * Channel list rows form a tree of folders, which are built from a text, and channels, which are
 * built from a ChannelInfo. Each row holds a ChannelNodeCollection of children. A collection
 * starts as an array of empty slots whose length is set through VirtualSize. On the first read of
 * a slot, the indexer asks a view to Retrieve that node and then keeps it. Expanding and
 * collapsing only change a flag and ask the view to redo its layout. Disposing a node clears its
 * cached children, which dispose their own children in turn, and disposes a channel's logo.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace DaldeRix.Skins.Channels
{
	public enum ChannelListNumberMode
	{
		None,
		DefaultIndex,
		SourceNumber,
		ChannelNumber,
		ChannelCount
	}

	/// <summary>What a channel row shows.</summary>
	public class ChannelInfo
	{
		public string Caption { get; set; }
		public string Description { get; set; }
		public Image Logo { get; set; }
		public bool IsLogoLoaded { get; set; }
		public int Number { get; set; }
		public ChannelListNumberMode ChannelListNumberMode { get; set; }
		/// <summary>Index of the row's icon in the list's ImageList.</summary>
		public int Type { get; set; }
		public int EpgState { get; set; }
		public bool FavoriteAttr { get; set; }
	}

	/// <summary>
	/// A row of a channel list view: a folder (made from a text) or a channel (made from a
	/// ChannelInfo). A folder's children are asked from the view when first needed.
	/// </summary>
	public class ChannelNode : IDisposable
	{
		string _text;
		internal ChannelListViewBase View;

		public ChannelNode(string text)
		{
			_text = text;
			Nodes = new ChannelNodeCollection(this);
		}

		public ChannelNode(ChannelInfo info)
		{
			Info = info;
			Nodes = new ChannelNodeCollection(this);
		}

		public string Text
		{
			// A channel reads and writes the Caption of its ChannelInfo, so renaming a row changes
			// that shared object; only folders use _text.
			get { return Info != null ? Info.Caption : _text; }
			set
			{
				if (Info != null)
					Info.Caption = value;
				else
					_text = value;
			}
		}

		public object Tag { get; set; }
		public ChannelInfo Info { get; private set; }
		public bool IsFolder
		{
			// Info is set only by the constructor, so a node stays a folder or a channel for its
			// whole life.
			get { return Info == null; }
		}

		/// <summary>Number of child nodes of a folder.</summary>
		public int VirtualSize
		{
			get { return Nodes.Count; }
			// Resizing disposes every cached child and leaves empty slots, so child references
			// taken before a resize should not be used afterwards.
			set { Nodes.SetSize(value); }
		}

		public ChannelNodeCollection Nodes { get; private set; }
		public ChannelNode Parent { get; internal set; }
		public int Index { get; internal set; }
		public bool IsTopLevel
		{
			get { return Parent == null; }
		}

		public bool IsExpanded { get; private set; }

		public void Expand()
		{
			// Channels, and folders that have no view or whose view has CanExpand false, ignore
			// the call and trigger no layout.
			if (IsFolder && View != null && View.CanExpand) {
				IsExpanded = true;
				View.OnLayoutChanged();
			}
		}

		public void Collapse()
		{
			// The flag is cleared on any node, folder or not.
			IsExpanded = false;
			if (View != null)
				View.OnLayoutChanged();
		}

		public void Dispose()
		{
			Nodes.Clear();
			if (Info != null && Info.Logo != null)
				Info.Logo.Dispose();
			View = null;
		}
	}

	/// <summary>Nodes of one level, asked from the view by index when first used.</summary>
	public class ChannelNodeCollection : IEnumerable<ChannelNode>
	{
		readonly ChannelNode _owner;
		ChannelNode[] _items = new ChannelNode[0];
		internal ChannelListViewBase View;

		internal ChannelNodeCollection(ChannelNode owner)
		{
			_owner = owner;
		}

		public int Count
		{
			get { return _items.Length; }
		}

		public ChannelNode this[int index]
		{
			get
			{
				// An index out of range gives null instead of throwing.
				if (index < 0 || index >= _items.Length)
					return null;
				if (_items[index] == null) {
					// A collection without an owner node, such as a top level, uses its own View
					// field to fetch nodes.
					ChannelListViewBase view = _owner != null ? _owner.View : View;
					if (view != null)
						_items[index] = view.Retrieve(_owner, index);
				}
				return _items[index];
			}
		}

		/// <summary>
		/// Returns only what was already fetched (null for an untouched slot) and throws for an
		/// index out of range.
		/// </summary>
		internal ChannelNode Cached(int index)
		{
			return _items[index];
		}

		internal void SetSize(int size)
		{
			Clear();
			// A negative size gives an empty collection.
			_items = new ChannelNode[Math.Max(0, size)];
		}

		internal void Clear()
		{
			foreach (ChannelNode n in _items)
				if (n != null)
					n.Dispose();
			// The length is kept and the slots are emptied, so the next read retrieves the nodes
			// again.
			_items = new ChannelNode[_items.Length];
		}

		public IEnumerator<ChannelNode> GetEnumerator()
		{
			// Enumerating goes through the indexer, so it fetches every child; slots the view
			// cannot fill come back as null.
			for (int i = 0; i < _items.Length; i++)
				yield return this[i];
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}

	public class ChannelNodeEventArgs : EventArgs
	{
		public ChannelNodeEventArgs(ChannelNode node)
		{
			Node = node;
		}

		public ChannelNode Node { get; private set; }
	}

	public delegate void ChannelNodeEventHandler(object sender, ChannelNodeEventArgs e);
}
