/*
 * Each button handler edits the shared manager Lists._m directly, sets m_bChanged and rebuilds the
 * ListView through Fill. Rows keep their Tree in Tag, so Selected maps the highlighted row back to
 * a list. Renames come through AfterLabelEdit instead of a button handler of their own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using L = CPC.Loc.g;
using Lists = ChList.ChannelList;
using Tree = ChList.ChannelTree;

namespace ElmeVex
{
    /// <summary>
    /// Edits the set of channel lists: add, rename (in place), delete and reorder. Changes are
    /// saved on close and reported by m_bChanged.
    /// </summary>
    public class ChannelListsEditorForm : Form
    {
        /// <summary>
        /// Set by each successful edit and never reset here, so one change anywhere makes
        /// OnFormClosed save.
        /// </summary>
        public bool m_bChanged;
        readonly ListView _List = new ListView { View = View.List, LabelEdit = true, HideSelection = false, MultiSelect = false, Dock = DockStyle.Fill };

        /// <summary>The flag callers pass (false) selects no special mode.</summary>
        public ChannelListsEditorForm(bool unused)
        {
            Text = L.GetString("Channel lists editor");
            StartPosition = FormStartPosition.CenterParent;
            Width = 420;
            Height = 340;
            var b = new FlowLayoutPanel { Dock = DockStyle.Right, FlowDirection = FlowDirection.TopDown, Width = 110 };
            AddButton(b, "Add", OnAdd);
            AddButton(b, "Rename", delegate { if (_List.SelectedItems.Count > 0) _List.SelectedItems[0].BeginEdit(); });
            AddButton(b, "Delete", OnDelete);
            AddButton(b, "Up", delegate { Move(-1); });
            AddButton(b, "Down", delegate { Move(1); });
            AddButton(b, "Close", delegate { Close(); });
            _List.AfterLabelEdit += OnRenamed;
            Controls.Add(_List);
            Controls.Add(b);
            Fill(null);
        }

        static void AddButton(FlowLayoutPanel p, string caption, EventHandler click)
        {
            var b = new Button { Text = L.GetString(caption), Width = 95 };
            b.Click += click;
            p.Controls.Add(b);
        }

        /// <summary>
        /// Rebuilds all rows in the manager's current order and selects the row whose tree is the
        /// same object as select; null selects none.
        /// </summary>
        void Fill(Tree select)
        {
            _List.Items.Clear();
            foreach (var t in Lists._m.GetTreesList())
                _List.Items.Add(new ListViewItem(t.GetTreeCaption()) { Tag = t, Selected = t == select });
        }

        Tree Selected { get { return _List.SelectedItems.Count > 0 ? (Tree)_List.SelectedItems[0].Tag : null; } }

        void OnAdd(object sender, EventArgs e)
        {
            var t = new Tree();
            t.m_Parameters.m_Caption = L.GetString("New list");
            // The hex tick count gives each new list its own save file name, e.g. ticks 255 give
            // "listFF.txt".
            t.m_NameForSave3 = "list" + DateTime.Now.Ticks.ToString("X") + ".txt";
            Lists._m.AddNewTree(t, t.m_Parameters.m_Caption, false);
            m_bChanged = true;
            Fill(t);
            // Fill(t) left the new row selected, so the user can type its name straight away.
            _List.SelectedItems[0].BeginEdit();
        }

        void OnDelete(object sender, EventArgs e)
        {
            if (Selected == null)
                return;
            Lists._m.DeleteTree(Selected);
            m_bChanged = true;
            Fill(null);
        }

        void OnRenamed(object sender, LabelEditEventArgs e)
        {
            // A null or empty label is refused and the old caption stays, without marking a
            // change.
            if (string.IsNullOrEmpty(e.Label))
            {
                e.CancelEdit = true;
                return;
            }
            ((Tree)_List.Items[e.Item].Tag).SetTreeCaption(e.Label);
            m_bChanged = true;
        }

        void Move(int d)
        {
            Tree t = Selected;
            List<Tree> order = Lists._m.GetTreesList().ToList();
            int i = order.IndexOf(t);
            // IndexOf gives -1 for a null tree, hence the null test; moves past either end do
            // nothing, e.g. with 3 lists, Down on index 2 gives 3, which is not below Count.
            if (t == null || i + d < 0 || i + d >= order.Count)
                return;
            order.RemoveAt(i);
            // Example: with order A,B,C, B selected and d -1, removing index 1 leaves A,C and
            // inserting at 0 gives B,A,C.
            order.Insert(i + d, t);
            Lists._m.ApplyTreesOrder(order);
            m_bChanged = true;
            Fill(t);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            if (m_bChanged)
                Lists._m.Save();
            base.OnFormClosed(e);
        }
    }
}
