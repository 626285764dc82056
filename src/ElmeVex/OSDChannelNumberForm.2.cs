/*
 * Lets the viewer pick a channel by typing digits on the remote. Each digit edit rebuilds a sorted
 * channel list, from the current programme tree for radio or from the tree on every tab otherwise,
 * and selects its first entry. A single match switches channel at once. Otherwise OK switches to
 * the selected entry, and up and down move the selection with wraparound. Closing the form
 * switches to whatever is still selected. m_bSetChannelOnClose is set on construction and load and
 * cleared before each switch, so the close handler never switches a second time. The form is its
 * own IComparer for the sort.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel;
using DaldeRix.Skins;
using RemoteControl;


namespace ElmeVex
{
	public partial class OSDChannelNumberForm : CDrawingForm, IComparer
	{
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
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
			this.NumbercolumnHeader2.Name = "NumbercolumnHeader2";
			resources.ApplyResources(this.NumbercolumnHeader2, "NumbercolumnHeader2");
			// 
			// CaptioncolumnHeader1
			// 
			resources.ApplyResources(this.CaptioncolumnHeader1, "CaptioncolumnHeader1");
			this.CaptioncolumnHeader1.Name = "CaptioncolumnHeader1";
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
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OnFormClosed);
			this.Load += new System.EventHandler(this.OnLoad);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormClosing);
			this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion

        public override bool IsDialogWnd()
        {
            return true;
        }
        /// <summary>
        /// Constructor
        /// </summary>
        public OSDChannelNumberForm() 
			:base()
		{
			components = null;

			m_bSetChannelOnClose = true;
            m_CasheChannelsList = new ArrayList();

            InitializeComponent();

        }

        public override bool SendRcKey(EKeys key)
        {
            Hardware.TChannelCashInfo channel;
            switch (key)
            {
                //
                // digits
                //
                case EKeys.eRc_1:
                case EKeys.eRc_2:
                case EKeys.eRc_3:
                case EKeys.eRc_4:
                case EKeys.eRc_5:
                case EKeys.eRc_6:
                case EKeys.eRc_7:
                case EKeys.eRc_8:
                case EKeys.eRc_9:
                case EKeys.eRc_0:
                    this.NumberTextBox.Text = this.NumberTextBox.Text + ((int)key).ToString();
                    ReloadChannels();
                    // ReloadChannels has already selected item 0, so with exactly one item
                    // SelectedItems[0] exists. Clearing the flag stops OnFormClosed from repeating
                    // the switch.
                    if (listView1.Items.Count == 1)
                    {
                        m_bSetChannelOnClose = false;
                        channel = (Hardware.TChannelCashInfo)listView1.SelectedItems[0].Tag;
                        DvbManager._m.OnChannelChangeByID(channel.ID_IChannel, false);
                        return true;
                    }
                    else
                        ReiseDrawOSD();
                    break;

                //
                // del
                //
                case EKeys.eRc_clr:
                    // Only a non-empty number is shortened. The list is rebuilt from the shorter
                    // text, and emptying the text leaves the list empty.
                    if (this.NumberTextBox.Text.Length > 0)
                    {
                        this.NumberTextBox.Text = this.NumberTextBox.Text.Substring(0, this.NumberTextBox.Text.Length-1);
                        ReloadChannels();
                        ReiseDrawOSD();
                    }
                    break;

                //
                // ok
                //
                case EKeys.eRc_ok:
                    if (listView1.SelectedItems.Count >= 1)
                    {
						m_bSetChannelOnClose = false;
						channel = (Hardware.TChannelCashInfo)listView1.SelectedItems[0].Tag;
						DvbManager._m.OnChannelChangeByID(channel.ID_IChannel, false);
						return true;
					}
					break;
				case EKeys.eRc_up:
					// With nothing selected, up starts at 0 and wraps to the last item; with 5
					// items and index 0 selected, up selects index 4.
					int index = listView1.SelectedItems.Count > 0 ? listView1.SelectedItems[0].Index : 0;
					// Clears every selection before selecting the new index.
					while (listView1.SelectedItems.Count > 0)
					{
						listView1.SelectedItems[0].Selected = false;
					}
					if (index > 0) index--;
					else index = listView1.Items.Count - 1;
					// On an empty list index becomes -1 here, so the Count check prevents
					// indexing.
					if (listView1.Items.Count > 0)
					{
						listView1.Items[index].Selected = true;
						listView1.Items[index].EnsureVisible();
					}
					ReiseDrawOSD();
					break;
				case EKeys.eRc_down:
					// With nothing selected, down starts at the last index and wraps to 0.
					// Likewise, down from the last item goes back to 0.
					index = listView1.SelectedItems.Count > 0 ? listView1.SelectedItems[0].Index : listView1.Items.Count - 1;
					while (listView1.SelectedItems.Count > 0)
					{
						listView1.SelectedItems[0].Selected = false;
					}
					if (index < listView1.Items.Count - 1) index++;
					else index = 0;
					if (listView1.Items.Count > 0)
					{
						listView1.Items[index].Selected = true;
						listView1.Items[index].EnsureVisible();
					}
					ReiseDrawOSD();
					break;

                default:
                    return false;
            }
            
            return false;
        }
        private void OnLoad(object sender, System.EventArgs e)
		{
			listView1.SmallImageList = CLocalizationStrings.m_ChannelTreeImageList;
			m_bSetChannelOnClose = true;
		}

        void ReloadChannels()
        {
            // Detaching the sorter avoids re-sorting on every insert; the form is attached again
            // and sorts once after filling.
            listView1.ListViewItemSorter = null;
            listView1.BeginUpdate();
            listView1.Items.Clear();
            m_CasheChannelsList.Clear();

			ChannelListTree Programm = (ChannelListTree)MainWindow._m.GetCurrentProgrammSt();

			// Empty text or no current programme leaves the list empty.
			if (Programm != null && this.NumberTextBox.Text.Length > 0)
            {
				if (Programm.m_Parameters.IsRadio)
					FiilChannels(Programm);
				else
				{
					IEnumerator items = MainWindow._m.GetTabControl().TabPages.GetEnumerator();
					while (items.MoveNext())
					{
						TabPage tmp = (TabPage)items.Current;
						FiilChannels((ChannelListTree)tmp.Tag);
					}
				}
			}

            listView1.ListViewItemSorter = this;
            listView1.Sort();

            if (listView1.Items.Count > 0)
            {
                listView1.Items[0].Selected = true;
            }
            listView1.EndUpdate();
        }

        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
        }
        private void OnFormClosed(object sender, FormClosedEventArgs e)
        {
            // Commits the selection on close unless a switch already happened through the
            // single-match or OK paths.
            if( m_bSetChannelOnClose && listView1.SelectedItems.Count >= 1 )
            {
                m_bSetChannelOnClose = false;
                Hardware.TChannelCashInfo channel = (Hardware.TChannelCashInfo)listView1.SelectedItems[0].Tag;
                DvbManager._m.OnChannelChangeByID(channel.ID_IChannel, false);
            }
        }
    }
}
