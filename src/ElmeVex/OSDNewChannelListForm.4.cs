/*
 * An on-screen channel list dialog driven by remote-control keys. Digit keys build a number in
 * NumberTextBox, and each change reloads m_SourceTree filtered by that number; ChannelListView is
 * then sized virtually to the tree's top-level node count. In global number mode the tree comes
 * from the main form's LCN-filtered favorite list. Otherwise it is copied from the current channel
 * tab's tree, and Return, or Backspace on an empty number, switches tabs. A channel is played when
 * SelectSingle singles one out after a digit, on Enter, or once three seconds pass without a new
 * digit.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DaldeRix.Skins;
using DaldeRix.Skins.Channels;
using DaldeRix.Skins.StyleModes.ChannelNodeStyleSettings;
using ProgDvbNet.Win;

namespace ElmeVex
{
	public partial class OSDNewChannelListForm : OSDNonControlForm
	{
		#region Dispose
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{ if (components != null) components.Dispose(); }
			base.Dispose( disposing );
		}
		#endregion
		#region InitializeComponent
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OSDNewChannelListForm));
			ChannelListView = new DaldeRix.Skins.OSDChannelListView();
			ChannelTreeImageList = new System.Windows.Forms.ImageList(components);
			skinLabel1 = new DaldeRix.Skins.SkinLabel();
			ChannelListNameLabel = new DaldeRix.Skins.SkinLabel();
			NumberTextBox = new DaldeRix.Skins.SkinLabel();
			skinLabel2 = new DaldeRix.Skins.SkinLabel();
			this.SuspendLayout();
			ChannelListView.BorderStyle = System.Windows.Forms.BorderStyle.None;
			ChannelListView.ChannelCompactStyle.Height = 20;
			ChannelListView.ChannelCompactStyle.Selected.Number.Visible = false;
			ChannelListView.ChannelCompactStyle.Unselected.Caption.Bounds = new System.Drawing.Rectangle(21, 0, 852, 25);
			ChannelListView.ChannelCompactStyle.Unselected.Caption.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			ChannelListView.ChannelCompactStyle.Unselected.Description.ForeColor = System.Drawing.Color.DimGray;
			ChannelListView.ChannelCompactStyle.Unselected.Logo.Bounds = new System.Drawing.Rectangle(872, 2, 40, 21);
			ChannelListView.ChannelCompactStyle.Unselected.Number.DigitsCount = 0;
			ChannelListView.ChannelCompactStyle.Unselected.Number.Visible = false;
			ChannelListView.ChannelCompactStyle.Unselected.Type.Bounds = new System.Drawing.Rectangle(1, 0, 18, 18);
			ChannelListView.ChannelLargeStyle.Height = 30;
			ChannelListView.ChannelLargeStyle.Unselected.Caption.Bounds = new System.Drawing.Rectangle(60, 1, 702, 13);
			ChannelListView.ChannelLargeStyle.Unselected.Caption.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			ChannelListView.ChannelLargeStyle.Unselected.Description.Bounds = new System.Drawing.Rectangle(60, 17, 817, 12);
			ChannelListView.ChannelLargeStyle.Unselected.Description.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(50)), ((System.Byte)(50)), ((System.Byte)(50)));
			ChannelListView.ChannelLargeStyle.Unselected.Description.ShadowColor = System.Drawing.Color.DimGray;
			ChannelListView.ChannelLargeStyle.Unselected.EpgState.Bounds = new System.Drawing.Rectangle(0, 21, 55, 5);
			ChannelListView.ChannelLargeStyle.Unselected.Logo.Bounds = new System.Drawing.Rectangle(882, 1, 40, 28);
			ChannelListView.ChannelLargeStyle.Unselected.Number.Bounds = new System.Drawing.Rectangle(1, 1, 35, 15);
			ChannelListView.ChannelLargeStyle.Unselected.Number.DigitsCount = 0;
			ChannelListView.ChannelLargeStyle.Unselected.Number.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			ChannelListView.ChannelLargeStyle.Unselected.Type.Bounds = new System.Drawing.Rectangle(36, 1, 18, 18);
			ChannelListView.FolderStyle.CollapsedImage = ((System.Drawing.Image)(resources.GetObject("ChannelListView.FolderStyle.CollapsedImage")));
			ChannelListView.FolderStyle.ExpendedImage = ((System.Drawing.Image)(resources.GetObject("ChannelListView.FolderStyle.ExpendedImage")));
			ChannelListView.FolderStyle.Height = 20;
			ChannelListView.FolderStyle.Unselected.BackColor = System.Drawing.Color.LightSkyBlue;
			ChannelListView.FolderStyle.Unselected.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			ChannelListView.ImageList = ChannelTreeImageList;
			resources.ApplyResources(ChannelListView, "ChannelListView");
			ChannelListView.Name = "ChannelListView";
			ChannelListView.ScrollBarStyleSettings.HScrollBarVisibility = ScrollBarVisibility.Hidden;
			ChannelListView.UpdateNode += new UpdateChannelInfoEventHandler(OnUpdateTreeViewNode);
			ChannelListView.RetriveVirtualChannelNode += new RetrieveVirtualChannelNodeEventHandler(OnRetriveVirtualChannelNode);
			ChannelTreeImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ChannelTreeImageList.ImageStream")));
			ChannelTreeImageList.TransparentColor = System.Drawing.Color.Transparent;
			ChannelTreeImageList.Images.SetKeyName(0, "");
			ChannelTreeImageList.Images.SetKeyName(1, "");
			ChannelTreeImageList.Images.SetKeyName(2, "");
			ChannelTreeImageList.Images.SetKeyName(3, "");
			ChannelTreeImageList.Images.SetKeyName(4, "");
			ChannelTreeImageList.Images.SetKeyName(5, "");
			ChannelTreeImageList.Images.SetKeyName(6, "");
			skinLabel1.BackColor = System.Drawing.Color.DeepSkyBlue;
			resources.ApplyResources(skinLabel1, "skinLabel1");
			skinLabel1.Name = "skinLabel1";
			ChannelListNameLabel.BackColor = System.Drawing.Color.LightBlue;
			resources.ApplyResources(ChannelListNameLabel, "ChannelListNameLabel");
			ChannelListNameLabel.Name = "ChannelListNameLabel";
			NumberTextBox.BackColor = System.Drawing.Color.White;
			NumberTextBox.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			resources.ApplyResources(NumberTextBox, "NumberTextBox");
			NumberTextBox.Name = "NumberTextBox";
			resources.ApplyResources(skinLabel2, "skinLabel2");
			skinLabel2.BackColor = System.Drawing.Color.DeepSkyBlue;
			skinLabel2.Name = "skinLabel2";
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(NumberTextBox);
			this.Controls.Add(skinLabel2);
			this.Controls.Add(ChannelListNameLabel);
			this.Controls.Add(skinLabel1);
			this.Controls.Add(ChannelListView);
			this.Left = 160;
			this.Name = "OSDNewChannelListForm";
			this.Top = 38;
			this.FormClosed += OnClosed;
			this.Load += OnLoad;
			this.ResumeLayout(false);
			this.PerformLayout();
		}



		public override bool IsDialogWnd()
		{
			return true;
		}

		public override bool IsAutoHideMode() {
			return false;
		}


		private TabControl FindDevicesTabPage() {
			// Re-resolves the tab control through the main form on every call, so callers may call
			// it several times per key.
			return ((IChannelTabsHost) ProgDvbNetForm._m).GetChannelTabControl();
		}

		#endregion

		#region Public
		public OSDNewChannelListForm()
		{
			m_bGlobalNumberMode = true;
			// MaxValue means no pending number: now minus MaxValue is negative, so the
			// three-second check in IsRequestClose cannot fire.
			m_LastNumberEnter = DateTime.MaxValue;
			InitializeComponent();
			// The constructor's earlier true value is overwritten here by the manager setting.
			m_bGlobalNumberMode = ProgramData.manager.m_bCreateChannelListInGlobalMode;
			ChannelListView.ExpandMode = ExpandMode.OnlyOneExpanded;
			m_bForDesign = false;
			m_SourceTree = new ChannelTree();

			if (m_bForDesign)
			{
				ChannelListView.VirtualSize = 10;
				m_RadomForDesign = new Random();
			}

			m_LastNumberEnter = DateTime.MaxValue;
		}

		//---------------------------------------------------------------------
		private void OnUpdateTreeViewNode(Object sender, UpdateChannelInfoEventArgs e) {
			e.Updated = false;

			// Nodes are refreshed only when the tree's parameters limit it to the selected group,
			// and only for channel nodes.
			if (m_SourceTree == null || m_SourceTree.m_Parameters == null || !m_SourceTree.m_Parameters.OnlySelectedGroup()) {
				return;
			}

			ChannelTreeNodeData nd = (ChannelTreeNodeData) e.Node.Tag;
			if (nd.Type != ChannelTreeNodeData.EType.Channel) {
				return;
			}

			String desc = "";
			int state = -1;
			EpgStorage._m.GetCurrentStateOfChannel(nd.Info().Id, ref desc, ref state);

			// Compared before the values are overwritten, so Updated is true only when the
			// description or EPG state really changed.
			e.Updated = (e.Node.Info.EpgState != state) || (e.Node.Info.Description != desc);

			e.Node.Info.Description = desc;
			e.Node.Info.EpgState = state;

		}
		#endregion

		#region Private
		//---------------------------------------------------------------------
		void ReloadChannelList() {
			ChannelListView.ClearAndDisposeNodes();

			int digitnum = Utils.Conv2Int(NumberTextBox.Text);

			var _st = ((IChannelTabsHost) ProgDvbNetForm._m).GetCurrentChannelTree();

			if (m_bGlobalNumberMode) {
				ProgDvbNetForm._m.GetLCNFilteredFavoriteList(m_SourceTree, digitnum);
			} else {
				m_SourceTree.ReloadFromSourceTree(_st.m_SourceTree, digitnum, null);
			}

			// On an empty result the label and selection are left untouched.
			if (m_SourceTree.Nodes.Count == 0) {
				ChannelListView.VirtualSize = 0;
				return;
			}

			if (m_bGlobalNumberMode) {
				// In global mode the label shows how many top-level nodes matched.
				ChannelListNameLabel.Text = m_SourceTree.Nodes.Count.ToString();
			} else {
				ChannelListNameLabel.Text = m_SourceTree.m_Parameters == null ? "" : m_SourceTree.m_Parameters.m_PageName;
				// A missing parameter set is treated like a selected-group list and shown with two
				// levels.
				ChannelListView.Mode = (m_SourceTree.m_Parameters == null || m_SourceTree.m_Parameters.OnlySelectedGroup()) ? ChannelListViewMode.TwoLevel : ChannelListViewMode.OneLevel;
			}


			ChannelListView.VirtualSize = m_SourceTree.Nodes.Count;
			// While a number is typed in tab mode, every group is expanded so matches inside
			// categories are visible.
			if (digitnum > 0 && !m_bGlobalNumberMode) {
				ChannelListView.ExpandAll();
			}



			// Selection target: the tab's selected node, or else the channel now playing, looked
			// up by id and built from its index in the tab's tree.
			ChannelNode node = _st.SelectedNode;
			if (node == null) {
				PlayingChannelInfo.DvbIpChannel di = PlayingChannelInfo.ChannelPlayState.GetPlayedChannel();
				if (di != null) {
					di = ((IChannelLookup) ProgDvbNetForm._m).FindChannelById(di.m_ChannelId);
					if (di != null) {
						node = _st.ChannelNodeCreator(_st.m_SourceTree.IndexOf(di));
					}
				}
			}
			ChannelTreeNodeData nnd = node == null ? null : m_SourceTree.Nodes.FindByData(ChannelTreeView.ChannelNodeData(node));
			// With a typed number and no target found, fall back to the first channel, or the
			// first child of a leading category.
			if ((nnd == null) && (digitnum > 0) && ChannelListView.Nodes.Count > 0) {
				if (ChannelTreeView.ChannelNodeData(ChannelListView.Nodes[0]).Type == ChannelTreeNodeData.EType.Category) {
					if (ChannelListView.Nodes[0].Nodes.Count > 0) {
						nnd = ChannelTreeView.ChannelNodeData(ChannelListView.Nodes[0].Nodes[0]);
					}
				} else {
					nnd = ChannelTreeView.ChannelNodeData(ChannelListView.Nodes[0]);
				}
			}

			if (nnd != null) {
				if (!nnd.IsCategory()) {
					// Assumes a channel sits one level under a top-level category; its parent is
					// expanded before it is selected.
					ChannelListView.Nodes[nnd.Parent().Index()].Nodes[nnd.Index()].Parent.Expand();
					ChannelListView.SelectedNode = ChannelListView.Nodes[nnd.Parent().Index()].Nodes[nnd.Index()];
				} else {
					ChannelListView.SelectedNode = ChannelListView.Nodes[nnd.Index()];
				}
			}
		}
		#endregion


		private void OnLoad(Object sender, EventArgs e) {
			NumberTextBox.Text = "";

			// In global mode the list starts empty until a digit is typed.
			if (m_bGlobalNumberMode) {
				ChannelListView.VirtualSize = 0;
				return;
			}
			ReloadChannelList();
		}


		private void OnOptionsChanged() {
			ReloadChannelList();
		}


		public override bool SendRcKey(ProgramData.EKeys key) {
			ChannelNode selectedNode = ChannelListView.SelectedNode;
			// Every key cancels a pending auto-play; only the digit branch arms it again.
			m_LastNumberEnter = DateTime.MaxValue;

			// Backspace with nothing to delete becomes Return, but the flag makes Return step to
			// the previous tab instead of the next.
			bool backspaceOnEmptyNumber = key == ProgramData.EKeys.Backspace && !(NumberTextBox.Text.Length > 0);
			if (backspaceOnEmptyNumber) {
				key = ProgramData.EKeys.Return;
			}

			switch (key) {
				case ProgramData.EKeys.Zero:
				case ProgramData.EKeys.One:
				case ProgramData.EKeys.Two:
				case ProgramData.EKeys.Three:
				case ProgramData.EKeys.Four:
				case ProgramData.EKeys.Five:
				case ProgramData.EKeys.Six:
				case ProgramData.EKeys.Seven:
				case ProgramData.EKeys.Eight:
				case ProgramData.EKeys.Nine: {
					if (!m_bGlobalNumberMode) {
						// Manual expansion while a number is typed; set back to OnlyOneExpanded
						// when the number is erased.
						ChannelListView.ExpandMode = ExpandMode.Manually;
					}

					NumberTextBox.Text += ((int) key).ToString();
					OnOptionsChanged();
					ChannelTreeNodeData selnd;
					// If SelectSingle returns 1 with a node, that channel plays at once and base
					// handling is skipped.
					if (m_SourceTree.SelectSingle(out selnd) == 1) {
						if (selnd != null) {
							selnd.PlayThisChannel(PlayingChannelInfo.EInvokePlayInfo.OnScreenChannelSelect);
							return true;
						}
					}
					m_LastNumberEnter = DateTime.Now;

				}
				break;

				case ProgramData.EKeys.Backspace: {
					if (NumberTextBox.Text.Length > 0) {
						NumberTextBox.Text = NumberTextBox.Text.Substring(0, NumberTextBox.Text.Length - 1);
						if (!m_bGlobalNumberMode && (NumberTextBox.Text.Length == 0)) {
							ChannelListView.ExpandMode = ExpandMode.OnlyOneExpanded;
						}
						OnOptionsChanged();
					}
				}
				break;
				case ProgramData.EKeys.Return: {
					if ((!m_bGlobalNumberMode) && (FindDevicesTabPage() != null) && (FindDevicesTabPage().TabPages.Count > 1)) {
						int m = FindDevicesTabPage().SelectedIndex;
						// Wraps around: with 3 tabs, index 0 and the flag gives -1, which becomes
						// 2; index 2 without it gives 3, which becomes 0.
						m = backspaceOnEmptyNumber ? m - 1 : m + 1;
						if (m < 0) {
							m = FindDevicesTabPage().TabPages.Count - 1;
						}

						if (m >= FindDevicesTabPage().TabPages.Count) {
							m = 0;
						}

						FindDevicesTabPage().SelectedIndex = m;
						ReloadChannelList();
					}
				}
				break;
				case ProgramData.EKeys.Enter: {
					if (selectedNode == null) {
						return true;
					}

					ChannelTreeNodeData nd = (ChannelTreeNodeData) selectedNode.Tag;
					ChannelTreeNodeData.EType tt = nd.Type;
					// A category toggles open or closed and returns false; a channel plays and
					// returns true. Enter never reaches base.SendRcKey.
					if (tt == ChannelTreeNodeData.EType.Category) {
						if (selectedNode.IsExpanded) {
							selectedNode.Collapse();

						} else {
							selectedNode.Expand();
						}
						return false;
					}

					nd.PlayThisChannel(PlayingChannelInfo.EInvokePlayInfo.OnScreenChannelSelect);
					return true;

				}

				case ProgramData.EKeys.ArrowUp: {
					ChannelListView.GotoUp();
				}
				break;
				case ProgramData.EKeys.ArrowDown: {
					ChannelListView.GotoDown();
				}
				break;

			}
			// Digits that did not play, Backspace, Return, the arrows and unhandled keys all reach
			// the base form.
			return base.SendRcKey(key);
		}

		//------------------------------------------------------------------------
		private void OnClosed(Object sender, FormClosedEventArgs e) {
			ChannelListView.ClearAndDisposeNodes();
		}


		public override bool IsRequestClose(DateTime now, TimeSpan visible_time) {
			ChannelTreeNodeData nd;
			// For example, a digit entered at t and checked at t+3.5 s gives 3.5 s > 3 s, so the
			// channel from SelectSingle plays and the form asks to close.
			if ((now - m_LastNumberEnter > TimeSpan.FromSeconds(3.0)) && m_SourceTree.SelectSingle(out nd) > 0) {
				if (nd != null) {
					nd.PlayThisChannel(PlayingChannelInfo.EInvokePlayInfo.OnScreenChannelSelect);
					return true;
				}
			}

			return base.IsRequestClose(now, visible_time);

		}

	}
}
