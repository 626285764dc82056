using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DaldeRix.Skins;
using DaldeRix.Skins.Channels;
using DaldeRix.Skins.StyleModes.ChannelNodeStyleSettings;

using DaldeRix.Skins.StyleModes;
using DaldeRix.Skins.StyleModes.ScrollBarStyleSettings;

using EKeys = ElmeVex.SkinManager.EKeys;


namespace ElmeVex
{
	public partial class OSDNewChannelListForm : OSDFormBase
	{
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OSDNewChannelListForm));
			this.ChannelListView = new DaldeRix.Skins.OSDChannelListView();
			this.ChannelTreeImageList = new System.Windows.Forms.ImageList(this.components);
			this.skinLabel1 = new DaldeRix.Skins.SkinLabel();
			this.ChannelListNameLabel = new DaldeRix.Skins.SkinLabel();
			this.NumberTextBox = new DaldeRix.Skins.SkinLabel();
			this.skinLabel2 = new DaldeRix.Skins.SkinLabel();
			this.SuspendLayout();
			// 
			// ChannelListView
			// 
			this.ChannelListView.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.ChannelListView.ChannelCompactStyle.Height = 20;
			this.ChannelListView.ChannelCompactStyle.Selected.Number.Visible = false;
			this.ChannelListView.ChannelCompactStyle.Unselected.Caption.Bounds = new System.Drawing.Rectangle(21, 0, 852, 25);
			this.ChannelListView.ChannelCompactStyle.Unselected.Caption.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.ChannelListView.ChannelCompactStyle.Unselected.Description.ForeColor = System.Drawing.Color.DimGray;
			this.ChannelListView.ChannelCompactStyle.Unselected.Logo.Bounds = new System.Drawing.Rectangle(872, 2, 40, 21);
			this.ChannelListView.ChannelCompactStyle.Unselected.Number.DigitsCount = 0;
			this.ChannelListView.ChannelCompactStyle.Unselected.Number.Visible = false;
			this.ChannelListView.ChannelCompactStyle.Unselected.Type.Bounds = new System.Drawing.Rectangle(1, 0, 18, 18);
			this.ChannelListView.ChannelLargeStyle.Height = 30;
			this.ChannelListView.ChannelLargeStyle.Unselected.Caption.Bounds = new System.Drawing.Rectangle(60, 1, 702, 13);
			this.ChannelListView.ChannelLargeStyle.Unselected.Caption.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.ChannelListView.ChannelLargeStyle.Unselected.Description.Bounds = new System.Drawing.Rectangle(60, 17, 817, 12);
			this.ChannelListView.ChannelLargeStyle.Unselected.Description.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(50)), ((System.Byte)(50)), ((System.Byte)(50)));
			this.ChannelListView.ChannelLargeStyle.Unselected.Description.ShadowColor = System.Drawing.Color.DimGray;
			this.ChannelListView.ChannelLargeStyle.Unselected.EpgState.Bounds = new System.Drawing.Rectangle(0, 21, 55, 5);
			this.ChannelListView.ChannelLargeStyle.Unselected.Logo.Bounds = new System.Drawing.Rectangle(882, 1, 40, 28);
			this.ChannelListView.ChannelLargeStyle.Unselected.Number.Bounds = new System.Drawing.Rectangle(1, 1, 35, 15);
			this.ChannelListView.ChannelLargeStyle.Unselected.Number.DigitsCount = 0;
			this.ChannelListView.ChannelLargeStyle.Unselected.Number.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.ChannelListView.ChannelLargeStyle.Unselected.Type.Bounds = new System.Drawing.Rectangle(36, 1, 18, 18);
			this.ChannelListView.FolderStyle.CollapsedImage = ((System.Drawing.Image)(resources.GetObject("ChannelListView.FolderStyle.CollapsedImage")));
			this.ChannelListView.FolderStyle.ExpendedImage = ((System.Drawing.Image)(resources.GetObject("ChannelListView.FolderStyle.ExpendedImage")));
			this.ChannelListView.FolderStyle.Height = 20;
			this.ChannelListView.FolderStyle.Unselected.BackColor = System.Drawing.Color.LightSkyBlue;
			this.ChannelListView.FolderStyle.Unselected.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.ChannelListView.ImageList = this.ChannelTreeImageList;
			resources.ApplyResources(this.ChannelListView, "ChannelListView");
			this.ChannelListView.Name = "ChannelListView";
			this.ChannelListView.ScrollBarStyleSettings.HScrollBarVisibility = DaldeRix.Skins.ScrollBarVisibility.Never;
			this.ChannelListView.UpdateNode += new DaldeRix.Skins.UpdateChannelInfoEventHandler(this.OnUpdateNode);
			this.ChannelListView.RetriveVirtualChannelNode += new DaldeRix.Skins.RetrieveVirtualChannelNodeEventHandler(this.RetrieveVirtualChannelNode);
			// 
			// ChannelTreeImageList
			// 
			this.ChannelTreeImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ChannelTreeImageList.ImageStream")));
			this.ChannelTreeImageList.TransparentColor = System.Drawing.Color.Transparent;
			this.ChannelTreeImageList.Images.SetKeyName(0, "");
			this.ChannelTreeImageList.Images.SetKeyName(1, "");
			this.ChannelTreeImageList.Images.SetKeyName(2, "");
			this.ChannelTreeImageList.Images.SetKeyName(3, "");
			this.ChannelTreeImageList.Images.SetKeyName(4, "");
			this.ChannelTreeImageList.Images.SetKeyName(5, "");
			this.ChannelTreeImageList.Images.SetKeyName(6, "");
			// 
			// skinLabel1
			// 
			this.skinLabel1.BackColor = System.Drawing.Color.DeepSkyBlue;
			resources.ApplyResources(this.skinLabel1, "skinLabel1");
			this.skinLabel1.Name = "skinLabel1";
			// 
			// ChannelListNameLabel
			// 
			this.ChannelListNameLabel.BackColor = System.Drawing.Color.LightBlue;
			resources.ApplyResources(this.ChannelListNameLabel, "ChannelListNameLabel");
			this.ChannelListNameLabel.Name = "ChannelListNameLabel";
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
			resources.ApplyResources(this.skinLabel2, "skinLabel2");
			this.skinLabel2.BackColor = System.Drawing.Color.DeepSkyBlue;
			this.skinLabel2.Name = "skinLabel2";
			// 
			// OSDNewChannelListForm
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.NumberTextBox);
			this.Controls.Add(this.skinLabel2);
			this.Controls.Add(this.ChannelListNameLabel);
			this.Controls.Add(this.skinLabel1);
			this.Controls.Add(this.ChannelListView);
			this.Left = 160;
			this.Name = "OSDNewChannelListForm";
			this.Top = 38;
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OSDNewChannelListForm_FormClosed);
			this.Load += new System.EventHandler(this.OnLoad);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		
		public override bool IsDialogWnd()
		{
			return true;
		}
		
		#region Methods
		public override bool IsAutoHideMode()
		{
			return false;
		}
		System.Windows.Forms.TabControl ChannelTabCtrl()
		{
			return GetSkinManager().ChListTabCtrl.Get();
		}
		public OSDNewChannelListForm()
		{
            components = null;
			m_bForDesign = false;
			m_ForDesignIndex = 0;
			m_bGlobalNumberMode = true;
			m_LastNumberEnter = DateTime.MaxValue;//to avoid any cheching
			m_SourceTree = null;

			InitializeComponent();
			m_bGlobalNumberMode = SkinManager.manager.m_bCreateChannelListInGlobalMode;
			ChannelListView.ExpandMode = ExpandMode.Collapsed;

			m_bForDesign = false;
			m_SourceTree = new OSDChannelList();
			if(m_bForDesign)
			{
                ChannelListView.VirtualSize = 10;
				m_RadomForDesign = new Random();
			}
			m_LastNumberEnter = DateTime.MaxValue;//to avoid any cheching
		}

		private void RetrieveVirtualChannelNode(object sender, RetrieveVirtualChannelNodeEventArgs e)
		{
			if(m_bForDesign)
			{
				if(e.Index < 5 && e.Parent == null)
				{
					e.Node = new ChannelNode( "test " + e.Index.ToString() );
					e.Node.VirtualSize = 5;
				}
				else
				{
					ChannelInfo Info = new ChannelInfo();
					Info.Caption = "ddddddddddddddddd " + m_ForDesignIndex.ToString();
					Info.Logo = null;
					Info.Number = m_ForDesignIndex;
					Info.Type = ( e.Index%6 ) + 1;
					Info.Description = "222 222 222 222 222 222 222 222 222 222 222 222 222 222 222 222 222 222 222 222 222";
					Info.EpgState = m_RadomForDesign.Next( 0, 1 ) == 0 ? m_RadomForDesign.Next( 0, 100 ) : -1;

					e.Node = new ChannelNode( Info );
					m_ForDesignIndex++;
				}
			}
			else
			{
				List< OSDChannelTreeNode > CurrentNodes = m_SourceTree.Nodes;
				if( e.Parent != null ) CurrentNodes = CurrentNodes[ e.Parent.Index ].GetNodes();

				OSDChannelTreeNode Node = CurrentNodes[ e.Index ];
				switch( Node.Type )
				{
					case OSDChannelTreeNode.EType.ChListFolder:
						e.Node = new ChannelNode( Node.GetName() );
						e.Node.VirtualSize = Node.GetNodes().Count;
					break;

					case OSDChannelTreeNode.EType.DynamicFolder:
						ChannelInfo Info = new ChannelInfo();
						Info.Caption = Node.GetName();
						Info.Logo = null;
						Info.Number = 0;
						Info.Type = (int)ChannelsList.ParseDynamicFolderName( Info.Caption );
						Info.EpgState = -1;
						
						e.Node = new ChannelNode( Info );
					break;

					case OSDChannelTreeNode.EType.Channel:
						Info = new ChannelInfo();
						MeldaTraEngine.CChannel Ch = Node.GetChannel();
						Info.Caption = Ch.m_Caption;
						Info.Logo = Win.ChLogosBase._m.GetLogo( Ch.m_Caption );
						Info.Number = Ch.m_ChannelNumber;
						Info.Type = (int)Ch.GetImageIndex();

						String Desc = "";
						int EpgState = -1;
						if(!EpgStorage._m.GetCurrentStateOfChannel( Ch.m_ID, ref Desc, ref EpgState ))
						{
							if(Ch.m_ID.m_DevID.m_Type == MeldaTraEngine.ETunerTypes.ASat)
							{
								EpgAdvStorage.EpgAdvTable Evt = EpgAdvStorage._m.GetActiveEvent( Ch.m_ID, Ch );
								if( Evt != null ) Desc = Evt.m_Description;
							}
						}
						Info.Description = Desc;
						Info.EpgState = EpgState;

						e.Node = new ChannelNode( Info );
					break;
				}
				e.Node.Tag = Node;
			}
		}

		private void OnUpdateNode(object sender, UpdateChannelInfoEventArgs e)
		{
			e.Updated = false;
			if(m_SourceTree == null || m_SourceTree.m_Parameters == null || !m_SourceTree.m_Parameters.IsChannels()) return;
			OSDChannelTreeNode Node = (OSDChannelTreeNode)e.Node.Tag;
			if(Node.Type != OSDChannelTreeNode.EType.Channel) return;

			String Desc = "";
			int EpgState = -1;
			MeldaTraEngine.CChannel Ch = Node.GetChannel();
			if(!EpgStorage._m.GetCurrentStateOfChannel( Ch.m_ID, ref Desc, ref EpgState ))
			{
				if(Ch.m_ID.m_DevID.m_Type == MeldaTraEngine.ETunerTypes.ASat)
				{
					EpgAdvStorage.EpgAdvTable Evt = EpgAdvStorage._m.GetActiveEvent( Ch.m_ID, Ch );
					if( Evt != null ) Desc = Evt.m_Description;
				}
			}
			e.Updated = e.Node.Info.EpgState != EpgState || e.Node.Info.Description != Desc;
			e.Node.Info.Description = Desc;
			e.Node.Info.EpgState = EpgState;
		}
		private void UpdateTree( )
		{
			ChannelListView.ClearAndDisposeNodes();
			int Number = NewChannelListView.ParseNumber( NumberTextBox.Text );
			MainChannelListView f = MainForm._m.GetChannelListView();
			if( m_bGlobalNumberMode )
			{
				MainForm._m.MakeOsdChList( m_SourceTree, Number );
			}
			else
			{
				m_SourceTree.MakeOsdChList( f.m_SourceTree, Number, null );
			}
			
			if(m_SourceTree.Nodes.Count == 0)
			{
				ChannelListView.VirtualSize = 0;
			}
			else
			{
				if(m_bGlobalNumberMode)
				{
					ChannelListNameLabel.Text = m_SourceTree.Nodes.Count.ToString();
				}
				else
				{
					ChannelListNameLabel.Text = m_SourceTree.m_Parameters == null ? "" : m_SourceTree.m_Parameters.m_Caption;
					ChannelListView.Mode = ( m_SourceTree.m_Parameters != null && !m_SourceTree.m_Parameters.IsChannels() ) ? ChannelListViewMode.Folder : ChannelListViewMode.Channel;
				}

				ChannelListView.VirtualSize = m_SourceTree.Nodes.Count;
				if(Number > 0 && !m_bGlobalNumberMode) ChannelListView.ExpandAll();
				ChannelNode SelNode = f.SelectedNode;
				if(SelNode == null)
				{
					MeldaTraEngine.CChannel CurCh = MeldaTraEngine.Engine.GetCurrentChannel();
					if(CurCh != null)
					{
						CurCh = MainForm._m.FindChannel( CurCh.m_ID );
						if(CurCh != null) SelNode = f.NewCh( f.m_SourceTree.FindNode( CurCh ) );
					}
				}

				OSDChannelTreeNode TreeNode = SelNode == null ? null : m_SourceTree.Nodes.FindNode(MainChannelListView.GetOsdChList(SelNode));
				if( TreeNode == null && Number > 0 && ChannelListView.Nodes.Count > 0 )
				{
					if( MainChannelListView.GetOsdChList( ChannelListView.Nodes[0] ).Type == OSDChannelTreeNode.EType.ChListFolder )
					{
						if( ChannelListView.Nodes[0].Nodes.Count > 0 )
						{
							TreeNode = MainChannelListView.GetOsdChList( ChannelListView.Nodes[0].Nodes[0] );	
						}
					}
					else
					{
						TreeNode = MainChannelListView.GetOsdChList( ChannelListView.Nodes[0] );	
					}
				}

				if(TreeNode != null)
				{
					if( !TreeNode.IsInRootList() )
					{
						ChannelListView.Nodes[TreeNode.ParentList().GetSelfIndexInList()].Nodes[TreeNode.GetSelfIndexInList()].Parent.Expand();
						ChannelListView.SelectedNode = ChannelListView.Nodes[TreeNode.ParentList().GetSelfIndexInList()].Nodes[TreeNode.GetSelfIndexInList()];
					}
					else
					{
						ChannelListView.SelectedNode = ChannelListView.Nodes[TreeNode.GetSelfIndexInList()];
					}
				}
			}
		}
		private void OnLoad(object sender, System.EventArgs e)
		{
			NumberTextBox.Text = "";
			if(m_bGlobalNumberMode) 
			{
				ChannelListView.VirtualSize = 0;
			}
			else
			{
				UpdateTree();
			}
		}
		private void ChangePage()
		{
			UpdateTree();
		}
		public override bool SendRcKey(EKeys key)
		{
			ChannelNode Node = ChannelListView.SelectedNode;
			m_LastNumberEnter = DateTime.MaxValue;//to avoid any cheching
			bool bBack = key == EKeys.KEY_BACK && NumberTextBox.Text.Length <= 0;
			if(bBack) key = EKeys.KEY_PAGE_DOWN;
			switch( key )
			{
				case EKeys.KEY_0:
				case EKeys.KEY_1:
				case EKeys.KEY_2:
				case EKeys.KEY_3:
				case EKeys.KEY_4:
				case EKeys.KEY_5:
				case EKeys.KEY_6:
				case EKeys.KEY_7:
				case EKeys.KEY_8:
				case EKeys.KEY_9:
					if(!m_bGlobalNumberMode) ChannelListView.ExpandMode = ExpandMode.ExpandAll;
					NumberTextBox.Text += (int)key;
					ChangePage();

					OSDChannelTreeNode TreeNode = null;
					if(m_SourceTree.HasSingleNode( ref TreeNode ) == 1)
					{
						if(TreeNode != null)
						{
							TreeNode.SetChannel( MeldaTraEngine.ESetChildChannelMode.SetFirstToChannelOrPlay );
							return true;
						}
					}
					m_LastNumberEnter = DateTime.Now;
				break;

				case EKeys.KEY_BACK:
					if(NumberTextBox.Text.Length > 0)
					{
						NumberTextBox.Text = NumberTextBox.Text.Substring( 0, NumberTextBox.Text.Length - 1 );
						if(!m_bGlobalNumberMode)
						{
							if(NumberTextBox.Text.Length == 0)
							{
								ChannelListView.ExpandMode = ExpandMode.Collapsed;
							}
						}
						ChangePage();
					}
				break;

				case EKeys.KEY_PAGE_DOWN:
					if(!m_bGlobalNumberMode)
					{
						if(ChannelTabCtrl() != null && ChannelTabCtrl().TabPages.Count > 1)
						{
							int TabIndex = ChannelTabCtrl().SelectedIndex;
							TabIndex = bBack ? TabIndex-1 : TabIndex+1;
							if(TabIndex < 0) TabIndex = ChannelTabCtrl().TabPages.Count-1;
							if(TabIndex >= ChannelTabCtrl().TabPages.Count) TabIndex = 0;
							ChannelTabCtrl().SelectedIndex = TabIndex;
							UpdateTree();
						}
					}
				break;

				case EKeys.KEY_OK:
				{
					if(Node == null) return true;//no channel
					OSDChannelTreeNode SelTreeNode = (OSDChannelTreeNode)Node.Tag;
					OSDChannelTreeNode.EType Type = SelTreeNode.Type;
					switch( Type )
					{
						case OSDChannelTreeNode.EType.ChListFolder:
							if(Node.IsExpanded) Node.Collapse(); else Node.Expand();
						return false;
					}
					SelTreeNode.SetChannel( MeldaTraEngine.ESetChildChannelMode.SetFirstToChannelOrPlay );
					return true;
				}
				case EKeys.KEY_UP:
					ChannelListView.GotoUp();
				break;

				case EKeys.KEY_DOWN:
					ChannelListView.GotoDown();
				break;
			}
			
			return base.SendRcKey (key);
		}
		private void OSDNewChannelListForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			ChannelListView.ClearAndDisposeNodes();
		}

		public override bool IsRequestClose(DateTime now, TimeSpan visible_time)
		{	//request close by timeout after entering number
			OSDChannelTreeNode Node = null;
			if(now - m_LastNumberEnter > TimeSpan.FromSeconds(3))//3 sec after number entered
			{
				if(m_SourceTree.HasSingleNode( ref Node ) > 0 )
				{
					if(Node != null)
					{
						Node.SetChannel( MeldaTraEngine.ESetChildChannelMode.SetFirstToChannelOrPlay );
						return true;
					}
				}
			}
			return base.IsRequestClose (now, visible_time);
		}
		#endregion
	}
}
