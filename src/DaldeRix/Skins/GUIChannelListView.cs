/*
 * Adds multi-selection, mouse handling, in-place renaming and hover tool tips to the base channel
 * list. The selection is kept in a list, and the base SelectedNode serves as the anchor for Shift
 * ranges. A button press picks a plain, Ctrl or Shift selection. After the press, moving past the
 * system drag size raises ItemDrag. Both selection setters redraw and raise SelectedNodesChanged.
 * The two static flags change tool-tip behaviour for every instance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DaldeRix.Skins.Channels;

namespace DaldeRix.Skins
{
	public class ChannelNodeMouseClickEventArgs : MouseEventArgs
	{
		public ChannelNodeMouseClickEventArgs(ChannelNode node, MouseEventArgs e) : base(e.Button, e.Clicks, e.X, e.Y, e.Delta)
		{
			Node = node;
		}

		public ChannelNode Node { get; private set; }
	}

	public delegate void ChannelNodeMouseClickEventHandler(object sender, ChannelNodeMouseClickEventArgs e);

	public class ChannelNodesDragEventArgs : EventArgs
	{
		public ChannelNodesDragEventArgs(ChannelNode[] nodes, MouseButtons buttons)
		{
			Nodes = nodes;
			Buttons = buttons;
		}

		public ChannelNode[] Nodes { get; private set; }
		public MouseButtons Buttons { get; private set; }
	}

	public delegate void ChannelNodesDragEventHandler(object sender, ChannelNodesDragEventArgs e);

	/// <summary>
	/// The channel list of the main window: several selected nodes (Ctrl/Shift), node clicks, dragging,
	/// renaming in place and row tool tips.
	/// </summary>
	public class GUIChannelListView : ChannelListViewBase
	{
		public static bool g_DisableToolTip;
		public static bool g_ShowCaptionToolTipBottom;

		List<ChannelNode> _selection = new List<ChannelNode>();
		ToolTip _tip = new ToolTip();
		ChannelNode _tipNode;
		TextBox _editor;
		ChannelNode _editNode;
		Point _downPoint;
		bool _dragReady;

		public event ChannelNodeMouseClickEventHandler NodeMouseClick;
		public event ChannelNodeMouseClickEventHandler NodeMouseDoubleClick;
		public event ChannelNodesDragEventHandler ItemDrag;
		public event ChannelNodeEventHandler NodeTextChanged;
		public event EventHandler SelectedNodesChanged;

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ChannelNode[] SelectedNodes
		{
			// Returns a copy, so callers cannot change the selection list through it.
			get { return _selection.ToArray(); }
			set
			{
				// Null entries are dropped and duplicates are kept. The first entry becomes the
				// base SelectedNode, which is the anchor for Shift clicks.
				_selection = new List<ChannelNode>();
				if (value != null)
					foreach (ChannelNode n in value)
						if (n != null)
							_selection.Add(n);
				// Uses the base setter because this class's override would reduce the selection to
				// one node.
				base.SelectedNode = _selection.Count > 0 ? _selection[0] : null;
				Invalidate();
				RaiseSelectedNodesChanged();
			}
		}

		public override ChannelNode SelectedNode
		{
			get { return base.SelectedNode; }
			set
			{
				// Setting one node replaces the whole selection, and null empties it.
				_selection.Clear();
				if (value != null)
					_selection.Add(value);
				base.SelectedNode = value;
				Invalidate();
				RaiseSelectedNodesChanged();
			}
		}

		void RaiseSelectedNodesChanged()
		{
			if (SelectedNodesChanged != null)
				SelectedNodesChanged(this, EventArgs.Empty);
		}

		protected override bool IsNodeSelected(ChannelNode node)
		{
			return _selection.Contains(node);
		}

		public void SelectAllNodes()
		{
			// Collects the top-level nodes and the direct children of expanded folders. Reading
			// them through the indexers fetches any nodes not yet retrieved.
			List<ChannelNode> all = new List<ChannelNode>();
			for (int i = 0; i < Nodes.Count; i++) {
				ChannelNode n = Nodes[i];
				if (n == null)
					continue;
				all.Add(n);
				if (n.IsExpanded)
					foreach (ChannelNode c in n.Nodes)
						if (c != null)
							all.Add(c);
			}
			SelectedNodes = all.ToArray();
		}

		[Browsable(false)]
		public bool IsEditing
		{
			get { return _editor != null; }
		}

		/// <summary>Opens a text box over the node to rename it; Enter keeps the text, Esc drops it.</summary>
		public void BeginEditNode(ChannelNode node)
		{
			// Only one edit runs at a time, and a node that is not visible (empty bounds) cannot
			// be edited.
			if (node == null || _editor != null)
				return;
			Rectangle rc = GetVisibleNodeBounds(node);
			if (rc.IsEmpty)
				return;
			_editNode = node;
			_editor = new TextBox();
			_editor.Bounds = new Rectangle(rc.X + 16, rc.Y, rc.Width - 16, Font.Height + 6);
			_editor.Text = node.Text;
			_editor.KeyDown += Editor_KeyDown;
			// Losing focus keeps the text, so clicking elsewhere commits the edit the same way
			// Enter does.
			_editor.LostFocus += delegate { EndEdit(true); };
			Controls.Add(_editor);
			_editor.Focus();
			_editor.SelectAll();
		}

		void Editor_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Escape) {
				// Stops the text box from handling Enter or Esc itself.
				e.SuppressKeyPress = true;
				EndEdit(e.KeyCode == Keys.Enter);
			}
		}

		void EndEdit(bool keep)
		{
			// The fields are cleared before the box is removed. Removing a focused box can raise
			// LostFocus and call EndEdit again, and that second call then returns at once.
			TextBox ed = _editor;
			ChannelNode node = _editNode;
			if (ed == null)
				return;
			_editor = null;
			_editNode = null;
			Controls.Remove(ed);
			ed.Dispose();
			// NodeTextChanged is raised only when the edit was kept and the text really changed.
			if (keep && node.Text != ed.Text) {
				node.Text = ed.Text;
				if (NodeTextChanged != null)
					NodeTextChanged(this, new ChannelNodeEventArgs(node));
			}
			Invalidate();
			Focus();
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			Focus();
			// A press on empty space leaves the selection alone and cannot start a drag.
			ChannelNode n = GetNodeAt(e.Location);
			_downPoint = e.Location;
			_dragReady = n != null;
			if (n == null)
				return;
			// Ctrl toggles the node without moving the anchor. A plain press on a node inside a
			// larger selection keeps that selection so the group can be dragged; any other plain
			// press selects just that node.
			if ((ModifierKeys & Keys.Control) != 0) {
				if (!_selection.Remove(n))
					_selection.Add(n);
				Invalidate();
				RaiseSelectedNodesChanged();
			} else if ((ModifierKeys & Keys.Shift) != 0 && base.SelectedNode != null && base.SelectedNode.Parent == n.Parent) {
				int a = Math.Min(base.SelectedNode.Index, n.Index), b = Math.Max(base.SelectedNode.Index, n.Index);
				ChannelNodeCollection level = n.Parent != null ? n.Parent.Nodes : Nodes;
				List<ChannelNode> sel = new List<ChannelNode>();
				for (int i = a; i <= b; i++)
					sel.Add(level[i]);
				ChannelNode anchor = base.SelectedNode;
				SelectedNodes = sel.ToArray();
				// SelectedNodes made the lowest index the anchor, so the old anchor is put back
				// and a later Shift click extends from the same node.
				base.SelectedNode = anchor;
			} else if (!_selection.Contains(n) || _selection.Count == 1)
				SelectedNode = n;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			// ItemDrag fires once per press, when the pointer moves further than
			// SystemInformation.DragSize on either axis. While a drag is pending, the tool tip is
			// not updated.
			if (_dragReady && e.Button != MouseButtons.None) {
				Size d = SystemInformation.DragSize;
				if (Math.Abs(e.X - _downPoint.X) > d.Width || Math.Abs(e.Y - _downPoint.Y) > d.Height) {
					_dragReady = false;
					if (ItemDrag != null)
						ItemDrag(this, new ChannelNodesDragEventArgs(SelectedNodes, e.Button));
				}
				return;
			}
			ChannelNode n = GetNodeAt(e.Location);
			// The tip is shown again only when the hovered node changes, so moving within one row
			// does not reset it.
			if (n == _tipNode)
				return;
			_tipNode = n;
			if (g_DisableToolTip || n == null) {
				_tip.Hide(this);
				return;
			}
			string text = n.Text;
			if (n.Info != null && !string.IsNullOrEmpty(n.Info.Description))
				text += "\n" + n.Info.Description;
			Rectangle rc = GetVisibleNodeBounds(n);
			// The tip appears under the row's bottom-left corner or 16 pixels below and right of
			// the pointer, and hides after 5000 ms.
			_tip.Show(text, this, g_ShowCaptionToolTipBottom ? new Point(rc.X, rc.Bottom) : new Point(e.X + 16, e.Y + 16), 5000);
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			// Resetting the hovered node lets re-entering the same row show its tip again.
			_tipNode = null;
			_tip.Hide(this);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			// After the button is released, moving the pointer can no longer start a drag.
			_dragReady = false;
		}

		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick(e);
			ChannelNode n = GetNodeAt(e.Location);
			if (n != null && NodeMouseClick != null)
				NodeMouseClick(this, new ChannelNodeMouseClickEventArgs(n, e));
		}

		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			base.OnMouseDoubleClick(e);
			ChannelNode n = GetNodeAt(e.Location);
			if (n != null && NodeMouseDoubleClick != null)
				NodeMouseDoubleClick(this, new ChannelNodeMouseClickEventArgs(n, e));
		}

		/// <summary>Scrolls as for a WM_MOUSEWHEEL message with that wParam (caught elsewhere).</summary>
		public void OnMouseWheelMessage(IntPtr wParam)
		{
			// The wheel delta is the signed high word of wParam, and only its sign is used. For
			// example, 120 scrolls up and 0xFF88 (-120) scrolls down; zero also scrolls down.
			if ((short)(wParam.ToInt64() >> 16) > 0)
				ScrollUp(DefaultDeltaValue);
			else
				ScrollDown(DefaultDeltaValue);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				_tip.Dispose();
			base.Dispose(disposing);
		}
	}
}
