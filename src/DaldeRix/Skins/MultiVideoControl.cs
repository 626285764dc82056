using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace DaldeRix.Skins
{
	public enum MultiVideoControlMode
	{
		Default,
		Grid,
		List,
		Table
	}

	/// <summary>
	/// Lays out its video panels as a grid (Default/Grid) or one under another (List/Table) and frames
	/// the selected one.
	/// </summary>
	public class MultiVideoControl : SkinPanel
	{
		MultiVideoControlMode _mode;
		Panel _selected;

		public MultiVideoControlMode Mode
		{
			get { return _mode; }
			set { _mode = value; RefreshItems(); }
		}

		public Panel SelectedPanel
		{
			get { return _selected; }
			set { _selected = value; Invalidate(); }
		}

		/// <summary>Places the visible panels again.</summary>
		public void RefreshItems()
		{
			List<Control> items = new List<Control>();
			foreach (Control c in Controls)
				if (c.Visible)
					items.Add(c);
			if (items.Count == 0)
				return;
			bool list = _mode == MultiVideoControlMode.List || _mode == MultiVideoControlMode.Table;
			int cols = list ? 1 : (int)Math.Ceiling(Math.Sqrt(items.Count));
			int rows = (items.Count + cols - 1) / cols;
			Size cs = ClientSize;
			int w = cs.Width / cols, h = cs.Height / rows;
			SuspendLayout();
			for (int i = 0; i < items.Count; i++) {
				items[i].Dock = DockStyle.None;
				items[i].Bounds = new Rectangle((i % cols) * w + 2, (i / cols) * h + 2, Math.Max(1, w - 4), Math.Max(1, h - 4));
			}
			ResumeLayout();
			Invalidate();
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			RefreshItems();
		}

		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded(e);
			RefreshItems();
		}

		protected override void OnControlRemoved(ControlEventArgs e)
		{
			base.OnControlRemoved(e);
			if (e.Control == _selected)
				_selected = null;
			RefreshItems();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (_selected != null && _selected.Parent == this) {
				Rectangle r = _selected.Bounds;
				r.Inflate(1, 1);
				using (Pen p = new Pen(SystemColors.Highlight, 2))
					e.Graphics.DrawRectangle(p, r);
			}
		}
	}
}
