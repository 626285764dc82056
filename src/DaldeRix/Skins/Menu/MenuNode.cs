using System;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace DaldeRix.Skins.Menu
{
	public enum MenuNodeType
	{
		Leaf,
		Separator,
		Return,
		Title
	}

	public enum MenuViewMode
	{
		SelectItem,
		LargeImages
	}

	/// <summary>One entry of an OSD menu; a node with child nodes opens a sub menu.</summary>
	public class MenuNode : Component
	{
		public MenuNode()
		{
			Digit = -1;
			Nodes = new MenuNodeCollection(this);
		}

		public MenuNode(string text) : this()
		{
			Text = text;
		}

		public string Text { get; set; }
		public string Name { get; set; }
		public object Tag { get; set; }
		[DefaultValue(MenuNodeType.Leaf)]
		public MenuNodeType Type { get; set; }
		/// <summary>Digit key that activates the node, -1 for none.</summary>
		[DefaultValue(-1)]
		public int Digit { get; set; }
		public bool IsChecked { get; set; }
		public bool IsDisabled { get; set; }
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public MenuNodeCollection Nodes { get; private set; }
		[Browsable(false)]
		public MenuNode Parent { get; internal set; }

		public event RealClickEventHandler Click;
		/// <summary>Raised before the node's sub menu is shown, so it can be filled.</summary>
		public event OpeningEventHandler Opening;

		public void RaiseOpening()
		{
			if (Opening != null)
				Opening(this, new OpeningEventArgs());
		}

		/// <summary>True when a handler reports the click done (the menu can close).</summary>
		internal bool RaiseClick()
		{
			RealClickEventArgs e = new RealClickEventArgs(false);
			if (Click != null)
				Click(this, e);
			return e.IsRealClick;
		}
	}

	public class MenuNodeCollection : Collection<MenuNode>
	{
		readonly MenuNode _owner;

		internal MenuNodeCollection(MenuNode owner)
		{
			_owner = owner;
		}

		public void AddRange(MenuNode[] nodes)
		{
			foreach (MenuNode n in nodes)
				Add(n);
		}

		protected override void InsertItem(int index, MenuNode item)
		{
			item.Parent = _owner;
			base.InsertItem(index, item);
		}

		protected override void SetItem(int index, MenuNode item)
		{
			item.Parent = _owner;
			base.SetItem(index, item);
		}
	}
}
