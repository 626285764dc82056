/*
 * Lets the user enter a channel number with remote-control keys, lists the channels whose number
 * matches, and switches to one of them. SendRcKey handles each key: digits and Back edit the
 * number text and call setChannelListView, which rebuilds the list, sorts it with this form as the
 * comparer and selects the first row; Up and Down move that selection with wraparound. A channel
 * change happens on Ok, when a digit leaves exactly one match, or when the form closes with a row
 * selected. m_bSetChannelOnClose is cleared whenever a change is made, so the FormClosed handler
 * does not switch a second time.
 */
namespace ElmeVex
{
    using DaldeRix.Skins;
    using ElmeVex.Properties;
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public partial class OSDChannelNumberForm : BaseOSDForm, IComparer
    {
        /// <summary>
        /// Disposes the designer container only on an explicit dispose, not from the finalizer
        /// path, then lets the base form release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(OSDChannelNumberForm));
            this.skinLabel1 = new SkinLabel();
            this.listView1 = new SkinListView();
            this.NumbercolumnHeader2 = new ColumnHeader();
            this.CaptioncolumnHeader1 = new ColumnHeader();
            this.NumberTextBox = new SkinLabel();
            this.skinLabel2 = new SkinLabel();
            base.SuspendLayout();
            resources.ApplyResources(this.skinLabel1, "");
            this.skinLabel1.Name = "";
            this.listView1.Columns.AddRange(new ColumnHeader[] { this.NumbercolumnHeader2, this.CaptioncolumnHeader1 });
            resources.ApplyResources(this.listView1, "");
            this.listView1.FullRowSelect = true;
            this.listView1.HeaderStyle = ColumnHeaderStyle.None;
            this.listView1.HideSelection = false;
            this.listView1.MultiSelect = false;
            this.listView1.Name = "";
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = View.Details;
            this.NumbercolumnHeader2.Name = "";
            resources.ApplyResources(this.NumbercolumnHeader2, "");
            resources.ApplyResources(this.CaptioncolumnHeader1, "");
            this.CaptioncolumnHeader1.Name = "";
            this.NumberTextBox.BackColor = Color.White;
            this.NumberTextBox.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.NumberTextBox, "");
            this.NumberTextBox.Name = "";
            this.skinLabel2.BackColor = Color.DeepSkyBlue;
            resources.ApplyResources(this.skinLabel2, "");
            this.skinLabel2.Name = "";
            resources.ApplyResources(this, "");
            base.AutoScaleMode = AutoScaleMode.Font;
            base.Controls.Add(this.skinLabel2);
            base.Controls.Add(this.NumberTextBox);
            base.Controls.Add(this.listView1);
            base.Controls.Add(this.skinLabel1);
            base.Left = 200;
            base.Name = "";
            base.Top = 50;
            this.FormClosed += new FormClosedEventHandler(this.ShowChannelNumberForm_FormClosed);
            this.Load += new EventHandler(this.OnOSDChannelNumberFormLoad);
            this.FormClosing += new FormClosingEventHandler(this.ShowChannelNumberForm_FormClosing);
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        /// <summary>
        /// Reports this on-screen display as a dialog window to the base form logic.
        /// </summary>
        public override bool IsDialogWnd()
        {
            return true;
        }

        public OSDChannelNumberForm()
        {
            // The close flag and the cache list are set before InitializeComponent, so both exist
            // before any designer-wired event can fire.
            this.components = null;
            this.m_bSetChannelOnClose = true;
            this.m_CasheChannelsList = new ArrayList();
            this.InitializeComponent();
        }

        public override bool SendRcKey(ElmeVex.BaseOSDForm.EKeys key)
        {
            ElmeVex.TVService.ChannelListItem tag;
            int num;
            switch (key)
            {
                case ElmeVex.BaseOSDForm.EKeys.Num0:
                case ElmeVex.BaseOSDForm.EKeys.Num1:
                case ElmeVex.BaseOSDForm.EKeys.Num2:
                case ElmeVex.BaseOSDForm.EKeys.Num3:
                case ElmeVex.BaseOSDForm.EKeys.Num4:
                case ElmeVex.BaseOSDForm.EKeys.Num5:
                case ElmeVex.BaseOSDForm.EKeys.Num6:
                case ElmeVex.BaseOSDForm.EKeys.Num7:
                case ElmeVex.BaseOSDForm.EKeys.Num8:
                case ElmeVex.BaseOSDForm.EKeys.Num9:
                    // Appends the key's integer value to the typed number, then rebuilds the match
                    // list from the new text.
                    this.NumberTextBox.Text = this.NumberTextBox.Text + ((int) key).ToString();
                    this.setChannelListView();
                    // A single match is switched to at once. setChannelListView has just selected
                    // row 0, so SelectedItems[0] exists here.
                    if (this.listView1.Items.Count != 1)
                    {
                        base.RaiseDrawOSD();
                        break;
                    }
                    // Clearing the flag stops the FormClosed handler from issuing a second change
                    // for the same channel.
                    this.m_bSetChannelOnClose = false;
                    tag = (ElmeVex.TVService.ChannelListItem) this.listView1.SelectedItems[0].Tag;
                    MainForm.m_MainForm.OnChannelChangeByID(tag.ChannelID, ElmeVex.TVService.ChNrType.Default);
                    // Returns true only after a channel change; digit, Back, Up and Down keys that
                    // leave the form open fall through to return false.
                    return true;

                case ElmeVex.BaseOSDForm.EKeys.Back:
                    // Back on an empty number does nothing. Removing the last digit rebuilds the
                    // list, and an empty number yields an empty list.
                    if (this.NumberTextBox.Text.Length > 0)
                    {
                        this.NumberTextBox.Text = this.NumberTextBox.Text.Substring(0, this.NumberTextBox.Text.Length - 1);
                        this.setChannelListView();
                        base.RaiseDrawOSD();
                    }
                    break;

                case ElmeVex.BaseOSDForm.EKeys.Ok:
                    // Ok is ignored when nothing is selected, for example when no channel matched.
                    if (this.listView1.SelectedItems.Count >= 1)
                    {
                        this.m_bSetChannelOnClose = false;
                        tag = (ElmeVex.TVService.ChannelListItem) this.listView1.SelectedItems[0].Tag;
                        MainForm.m_MainForm.OnChannelChangeByID(tag.ChannelID, ElmeVex.TVService.ChNrType.Default);
                        return true;
                    }
                    break;

                case ElmeVex.BaseOSDForm.EKeys.Up:
                    // With no selection the start index is 0, so Up wraps straight to the last
                    // row.
                    num = (this.listView1.SelectedItems.Count > 0) ? this.listView1.SelectedItems[0].Index : 0;
                    // Clears every selected row before one row is selected again.
                    while (this.listView1.SelectedItems.Count > 0)
                    {
                        this.listView1.SelectedItems[0].Selected = false;
                    }
                    if (num > 0)
                    {
                        num--;
                    }
                    else
                    {
                        // Wraps from the top to the bottom: with 3 rows, Up on row 0 selects row
                        // 2.
                        num = this.listView1.Items.Count - 1;
                    }
                    // On an empty list num becomes -1, so indexing is skipped.
                    if (this.listView1.Items.Count > 0)
                    {
                        this.listView1.Items[num].Selected = true;
                        this.listView1.Items[num].EnsureVisible();
                    }
                    base.RaiseDrawOSD();
                    break;

                case ElmeVex.BaseOSDForm.EKeys.Down:
                    // With no selection the start index is the last row, so Down wraps to row 0.
                    num = (this.listView1.SelectedItems.Count > 0) ? this.listView1.SelectedItems[0].Index : (this.listView1.Items.Count - 1);
                    while (this.listView1.SelectedItems.Count > 0)
                    {
                        this.listView1.SelectedItems[0].Selected = false;
                    }
                    if (num < (this.listView1.Items.Count - 1))
                    {
                        num++;
                    }
                    else
                    {
                        // Wraps from the bottom to the top: with 3 rows, Down on row 2 selects row
                        // 0.
                        num = 0;
                    }
                    if (this.listView1.Items.Count > 0)
                    {
                        this.listView1.Items[num].Selected = true;
                        this.listView1.Items[num].EnsureVisible();
                    }
                    base.RaiseDrawOSD();
                    break;
            }
            return false;
        }

        private void OnOSDChannelNumberFormLoad(object sender, EventArgs e)
        {
            this.listView1.SmallImageList = TVDatabase.m_ChannelTreeImageList;
            // Re-arms the close behaviour each time the form is loaded.
            this.m_bSetChannelOnClose = true;
        }

        private void ProcessTreeView(TvTreeView TV)
        {
            // Trees whose parameters turn off channel-number search add nothing. The typed text is
            // parsed once and matched against the root nodes and their direct children.
            if (TV.m_Parameters.serachChannelNumber())
            {
                int number = TVDatabase.ChannelNumberFromString(this.NumberTextBox.Text);
                this.ProcessTreeViewTvNode(TV.Nodes, number);
                foreach (TreeNode node in TV.Nodes)
                {
                    this.ProcessTreeViewTvNode(node.Nodes, number);
                }
            }
        }

        private void setChannelListView()
        {
            // The sorter is removed while items are cleared and refilled, and set again at the
            // end.
            this.listView1.ListViewItemSorter = null;
            this.listView1.BeginUpdate();
            this.listView1.Items.Clear();
            this.m_CasheChannelsList.Clear();
            TvTreeView tag = (TvTreeView) TVService.m_TVServiceMain.tvTreeViewSelectedTabTag();
            // Without a selected tree or typed digits the list stays empty.
            if ((tag != null) && (this.NumberTextBox.Text.Length > 0))
            {
                // Searches only the tree on the selected tab, or else the tree stored in every tab
                // page's Tag.
                if (tag.m_Parameters.searchInCurrentTvTree)
                {
                    this.ProcessTreeView(tag);
                }
                else
                {
                    foreach (TabPage page in TVService.m_TVServiceMain.m_TvTreeviewsTabControl().TabPages)
                    {
                        this.ProcessTreeView((TvTreeView) page.Tag);
                    }
                }
            }
            // Setting the sorter and calling Sort orders the rows through this form's IComparer
            // implementation.
            this.listView1.ListViewItemSorter = this;
            this.listView1.Sort();
            if (this.listView1.Items.Count > 0)
            {
                this.listView1.Items[0].Selected = true;
            }
            this.listView1.EndUpdate();
        }

        private void ShowChannelNumberForm_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        private void ShowChannelNumberForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Closing with a selection still switches channels, unless a change has already been
            // made.
            if (this.m_bSetChannelOnClose && (this.listView1.SelectedItems.Count >= 1))
            {
                this.m_bSetChannelOnClose = false;
                ElmeVex.TVService.ChannelListItem tag = (ElmeVex.TVService.ChannelListItem) this.listView1.SelectedItems[0].Tag;
                MainForm.m_MainForm.OnChannelChangeByID(tag.ChannelID, ElmeVex.TVService.ChNrType.Default);
            }
        }
    }
}
