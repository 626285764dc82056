using System;
using System.Drawing;
using System.Windows.Forms;
using ChList;

namespace ElmeVex
{
    /// <summary>
    /// Typing selects the first channel of the current list whose name contains the text; Enter
    /// plays the selected channel and closes the window, Escape closes it.
    /// </summary>
    internal class FindChannelForm : Form
    {
        readonly TextBox m_Text = new TextBox();
        Node m_Found;
        // the last text searched for: Find next (F3) looks for it again
        static string g_Text = "";

        public FindChannelForm()
        {
            Text = PLoc.P.GetString("Find channel");
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            KeyPreview = true;
            ClientSize = new Size(260, 36);
            Padding = new Padding(8);
            m_Text.Dock = DockStyle.Top;
            Controls.Add(m_Text);
            m_Text.TextChanged += (s, e) => Find(m_Text.Text);
        }

        void Find(string txt)
        {
            g_Text = txt;
            var list = ChannelList._m;
            var tree = list == null ? null : list.GetCurrentTree();
            m_Found = tree != null && txt.Length > 0 ? FindAfter(tree, txt, null) : null;
            if (m_Found != null && list.m_UiChannelTree != null)
                list.m_UiChannelTree.SelectNode(m_Found);
            m_Text.BackColor = m_Found != null || txt.Length == 0 ? SystemColors.Window : Color.MistyRose;
        }

        /// <summary>
        /// The first channel after the node 'after' (or from the top) whose name holds the text; past
        /// the end it starts again from the top.
        /// </summary>
        internal static Node FindAfter(ChannelTree tree, string txt, Node after)
        {
            Node first = null;
            bool passed = after == null;
            foreach (Node n in tree)
            {
                if (n.Channel != null && n.Text != null && n.Text.IndexOf(txt, StringComparison.CurrentCultureIgnoreCase) >= 0)
                {
                    if (passed) return n;
                    if (first == null) first = n;
                }
                if (n == after) passed = true;
            }
            return first;
        }

        /// <summary>Find next (F3): selects the next channel of the current list that holds the last text.</summary>
        internal static bool FindNext()
        {
            var list = ChannelList._m;
            var tree = list == null ? null : list.GetCurrentTree();
            if (tree == null || g_Text.Length == 0 || list.m_UiChannelTree == null) return false;
            Node n = FindAfter(tree, g_Text, list.m_UiChannelTree.GetSelectedNode());
            if (n == null) return false;
            list.m_UiChannelTree.SelectNode(n);
            return true;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                if (m_Found != null)
                    UIApi._m.ActionList_SetChannel(new UIApi.CSetChannelParams(m_Found.Channel.m_ID));
                Close();
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.Escape)
            {
                Close();
                e.Handled = true;
            }
            base.OnKeyDown(e);
        }
    }
}
