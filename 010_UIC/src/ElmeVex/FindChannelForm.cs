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
            m_Found = null;
            var list = ChannelList._m;
            var tree = list == null ? null : list.GetCurrentTree();
            if (tree != null && txt.Length > 0)
            {
                foreach (Node n in tree)
                {
                    if (n.Channel != null && n.Text != null && n.Text.IndexOf(txt, StringComparison.CurrentCultureIgnoreCase) >= 0)
                    {
                        m_Found = n;
                        break;
                    }
                }
            }
            if (m_Found != null && list.m_UiChannelTree != null)
                list.m_UiChannelTree.SelectNode(m_Found);
            m_Text.BackColor = m_Found != null || txt.Length == 0 ? SystemColors.Window : Color.MistyRose;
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
