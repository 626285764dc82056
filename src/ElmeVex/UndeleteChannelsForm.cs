/*
 * Dialog that lists channels with check boxes, filled by FillChannelsList when the form is first
 * shown, and restores the checked ones through MediaTree.UndeleteItems.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;




namespace ElmeVex
{
    public partial class UndeleteChannelsForm : Form, IComparer<EngineInterface.ChannelInfo>
    {
        public UndeleteChannelsForm(MediaTree Tree)
        {
            m_Tree = Tree;
            InitializeComponent();
            // Uses the tree's shared image list for the rows' small icons.
            ChannelsListView.SmallImageList = MediaTree.m_ChannelTreeImageList;
            CApplication.m_This.BringWindowTofront(this);
        }

        private void UndeleteChannelsForm_Shown(object sender, EventArgs e)
        {
            FillChannelsList();
        }

        
        private void AllButton1_Click(object sender, EventArgs e)
        {
            // BeginUpdate and EndUpdate keep the list from redrawing once for each checked item.
            ChannelsListView.BeginUpdate();
            for (int i = 0; i < ChannelsListView.Items.Count; i++)
            {
                ChannelsListView.Items[i].Checked = true;
            }
            ChannelsListView.EndUpdate();
        }

        /// <summary>
        /// Each item's Tag holds its ChannelInfo. If at least one item is checked, the tree
        /// restores those channels and DialogResult OK closes the modal dialog. If none is checked,
        /// it beeps and stays open.
        /// </summary>
        private void Undeletebutton2_Click(object sender, EventArgs e)
        {
            List<EngineInterface.ChannelInfo> list_ch = new List<EngineInterface.ChannelInfo>();

            for (int i = 0; i < ChannelsListView.Items.Count; i++)
            {
                if (ChannelsListView.Items[i].Checked)
                {
                    list_ch.Add((EngineInterface.ChannelInfo)ChannelsListView.Items[i].Tag);
                }
            }
            if (list_ch.Count > 0)
            {
                m_Tree.UndeleteItems(list_ch);
                DialogResult = DialogResult.OK;
            }
            else
                System.Media.SystemSounds.Beep.Play();

        }


    }
}
