/*
 * Shows an on-screen dialog that finds channels by typed number and switches to one of them.
 * SendRcKey handles remote keys: a digit extends the typed number and rebuilds the list, CLEAR
 * removes the last digit, Up and Down move the selection with wrap-around, and OK switches to the
 * selected channel. FullList clears the list and the shared m_CasheChannelsList, fills both
 * through PutChannelsFromTree, then sorts by channel number using this form's Compare and selects
 * the first item.
 */
namespace ElmeVex
{
	using System;
	using System.ComponentModel;
	using System.Collections;
	using System.Drawing;
	using System.Windows.Forms;
	using MinoBex;
	using ElmeVex.Actions;
	using ElmeVex.ChList;

	public class OSDChannelNumberForm : BaseOsdForm , IComparer
	{

		private System.ComponentModel.IContainer components;
		private DaldeRix.Skins.SkinLabel skinLabel1;
		private DaldeRix.Skins.SkinListView listView1;
		private ColumnHeader NumbercolumnHeader2;
		private ColumnHeader CaptioncolumnHeader1;
		private DaldeRix.Skins.SkinLabel NumberTextBox;
		private DaldeRix.Skins.SkinLabel skinLabel2;

		protected override void Dispose( bool disposing )
		{
			if ( disposing ) {
				if ( components!=null ) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region m_Windows Form Designer generated code

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OSDChannelNumberForm));
			this.skinLabel1 = new DaldeRix.Skins.SkinLabel();
			this.listView1 = new DaldeRix.Skins.SkinListView();
			this.NumbercolumnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.CaptioncolumnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.NumberTextBox = new DaldeRix.Skins.SkinLabel();
			this.skinLabel2 = new DaldeRix.Skins.SkinLabel();
			this.SuspendLayout();
			// 
			// skinLabel1
			// 
			resources.ApplyResources(this.skinLabel1, "skinLabel1");
			this.skinLabel1.Name = "skinLabel1";
			// 
			// listView1
			// 
			this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.NumbercolumnHeader2,
            this.CaptioncolumnHeader1});
			resources.ApplyResources(this.listView1, "listView1");
			this.listView1.FullRowSelect = true;
			this.listView1.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.listView1.HideSelection = false;
			this.listView1.MultiSelect = false;
			this.listView1.Name = "listView1";
			this.listView1.UseCompatibleStateImageBehavior = false;
			this.listView1.View = System.Windows.Forms.View.Details;
			// 
			// NumbercolumnHeader2
			// 
			resources.ApplyResources(this.NumbercolumnHeader2, "NumbercolumnHeader2");
			// 
			// CaptioncolumnHeader1
			// 
			resources.ApplyResources(this.CaptioncolumnHeader1, "CaptioncolumnHeader1");
			// 
			// NumberTextBox
			// 
			this.NumberTextBox.BackColor = System.Drawing.Color.White;
			this.NumberTextBox.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			resources.ApplyResources(this.NumberTextBox, "NumberTextBox");
			this.NumberTextBox.Name = "NumberTextBox";
			// 
			// skinLabel2
			// 
			this.skinLabel2.BackColor = System.Drawing.Color.DeepSkyBlue;
			resources.ApplyResources(this.skinLabel2, "skinLabel2");
			this.skinLabel2.Name = "skinLabel2";
			// 
			// OSDChannelNumberForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.skinLabel2);
			this.Controls.Add(this.NumberTextBox);
			this.Controls.Add(this.listView1);
			this.Controls.Add(this.skinLabel1);
			this.Left = 200;
			this.Name = "OSDChannelNumberForm";
			this.Top = 50;
			this.Load += new System.EventHandler(this.OSDChannelNumberForm_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		public override Boolean IsDialogWnd()
		{
			return true;
		}
		/// <summary>
		/// Holds the channels already added during the current FullList pass, so a channel met in
		/// more than one tree is listed once.
		/// </summary>
		ArrayList m_CasheChannelsList = new ArrayList();
		public OSDChannelNumberForm()
		{
			InitializeComponent();
		}

		public override Boolean SendRcKey(COSDManager.EKeys key)
		{
			// only numbers work in this windows
			switch (key) {
				case COSDManager.EKeys.Zero:
				case COSDManager.EKeys.One:
				case COSDManager.EKeys.Two:
				case COSDManager.EKeys.Three:
				case COSDManager.EKeys.Four:
				case COSDManager.EKeys.Five:
				case COSDManager.EKeys.Six:
				case COSDManager.EKeys.Seven:
				case COSDManager.EKeys.Eight:
				case COSDManager.EKeys.Nine:
					// Appends the key's integer value as text, then rebuilds the list from the
					// longer number.
					NumberTextBox.Text = NumberTextBox.Text + ((int)key).ToString();
					FullList();
					// With exactly one match, FullList has already selected it, so the channel is
					// switched at once without waiting for OK.
					if (listView1.Items.Count == 1) {
						// click
						CChannel channel = (CChannel)listView1.SelectedItems[0].Tag;
						CActionList._m.OnChannelChangeByID(channel.m_ID , false);
						// Returns true only when a channel change was issued; every other path
						// returns false.
						return true;
					}
					ReiseDrawOSD();
					break;
				case COSDManager.EKeys.CLEAR:
					if (NumberTextBox.Text.Length>0) {
						NumberTextBox.Text = NumberTextBox.Text.Substring(0 , NumberTextBox.Text.Length-1);
						FullList();
						ReiseDrawOSD();
					}
					break;
				case COSDManager.EKeys.OK:
					if (listView1.SelectedItems.Count >= 1) {
						CChannel channel = (CChannel)listView1.SelectedItems[0].Tag;
						CActionList._m.OnChannelChangeByID(channel.m_ID , false);
						return true;
					}
					break;
				case COSDManager.EKeys.Up:
					{
						// With nothing selected, Up starts from 0 and so wraps to the last item.
						int i = (listView1.SelectedItems.Count > 0 ? listView1.SelectedItems[0].Index  : 0);
						while (listView1.SelectedItems.Count > 0)
							listView1.SelectedItems[0].Selected = false;

						if (i > 0)
							--i;
						else
							i = listView1.Items.Count - 1;

						if (listView1.Items.Count > 0) {
							listView1.Items[i].Selected = true;
							listView1.Items[i].EnsureVisible();
						}
						ReiseDrawOSD();
					}
					break;
				case COSDManager.EKeys.Down:
					{
						// With nothing selected, Down starts from the last index and so wraps to
						// item 0.
						int i = (listView1.SelectedItems.Count > 0 ? listView1.SelectedItems[0].Index : listView1.Items.Count - 1);
						while (listView1.SelectedItems.Count > 0)
							listView1.SelectedItems[0].Selected = false;

						if (i < listView1.Items.Count - 1)
							++i;
						else
							i = 0;

						if (listView1.Items.Count > 0) {
							listView1.Items[i].Selected = true;
							listView1.Items[i].EnsureVisible();
						}
						ReiseDrawOSD();
					}
					break;
				case COSDManager.EKeys.Left:
					break;
				case COSDManager.EKeys.Right:
					break;

			}
			return false;
		}



		private void OSDChannelNumberForm_Load(object sender , EventArgs e)
		{
			// Items get an ImageIndex in PutChannelsFromTree, which needs this image list to show
			// icons.
			listView1.SmallImageList = GlobalResources.m_ChannelTreeImageList;
		}

		private void PutChannelsFromTree(ChTreeView tree)
		{
			int num = GlobalResources.SafeToInt(NumberTextBox.Text);
			// Digit count minus one of the typed number, e.g. 12 gives 1.
			int len = (int)(Math.Log10(num));

			// Walks two levels: the top nodes, then their children, whose Tag is taken as the
			// CChannel.
			foreach (TreeNode nd in tree.Nodes) {
				foreach (TreeNode nd2 in nd.Nodes) {
					CChannel chan = (CChannel)nd2.Tag;
					if (chan.m_ChannelNumber > 0) {
						int chanLen = (int)(Math.Log10(chan.m_ChannelNumber));
						if (chanLen >= len) {
							// Keeps the leading digits of the channel number to compare as a
							// prefix, e.g. typed 12 against channel 1234: chanLen 3, so 1234 /
							// 10^2 gives 12, a match; channel 5 has chanLen 0 and is skipped.
							int chNum = (chanLen == len ? chan.m_ChannelNumber : (int)(chan.m_ChannelNumber / Math.Pow(10 , chanLen - len)));
							if (chNum == num) {
								// check if channel in cache
								Boolean exist = false;
								foreach (CChannel ch in m_CasheChannelsList) {
									if (ch == chan) {
										exist = true;
										break;
									}
								}
								if (!exist) {
									ListViewItem lvi = listView1.Items.Add(chan.m_ChannelNumber.ToString());
									lvi.ImageIndex = (int)chan.GetImageIndex();
									lvi.SubItems.Add(chan.m_Caption);
									lvi.Tag = chan;
									m_CasheChannelsList.Add(chan);
								}
							}
						}
					}
				}
			}
		}
		private void FullList()
		{
			// Removes the sorter while items are cleared and added, and puts it back before the
			// single Sort call.
			listView1.ListViewItemSorter = null;
			listView1.BeginUpdate();
			listView1.Items.Clear();
			m_CasheChannelsList.Clear();

			ChTreeView tree = (ChTreeView)ChannelList._m.GetCurrentTree();


			if (tree != null && NumberTextBox.Text.Length > 0) {
				// Local numbering searches only the current tree; otherwise the tree of every tab
				// is searched.
				if (tree.m_Parameters.m_bLocalNumber)
					PutChannelsFromTree(tree);
				else {
					// go thru on all groups and tv and radio
					foreach (TabPage pg in ChannelList._m.GetTabControl().TabPages) {
						PutChannelsFromTree((ChTreeView)pg.Tag);
					}
				}

			}
			listView1.ListViewItemSorter = this;
			listView1.Sort();
			if (listView1.Items.Count > 0) listView1.Items[0].Selected = true;

			listView1.EndUpdate();
		}

		public int Compare(Object x , Object y)
		{
			// Subtracting the numbers sorts the items in ascending channel number.
			return ((CChannel)((ListViewItem)x).Tag).m_ChannelNumber -
				((CChannel)((ListViewItem)y).Tag).m_ChannelNumber;
		}
	}
}
