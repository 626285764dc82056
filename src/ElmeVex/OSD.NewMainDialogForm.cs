/*
 * An on-screen main menu dialog built as a tree of skin menu nodes: channel list,
 * picture-in-picture, information, service, video, audio, subtitles, options and exit. SendRcKey
 * turns remote-control keys into moves on that tree. Node clicks open other OSD windows held by
 * the manager, run named actions, or change display size, letterbox and sleep timer settings on
 * the current graph. Submenu Opening handlers re-read the current graph and its capabilities just
 * before a submenu shows, so the check and disabled marks follow the live state. The caption label
 * follows the parent of the selected node.
 */
using System.Windows.Forms;
using System;
using System.Collections.Generic;
using DaldeRix.Skins;
using DaldeRix.Skins.Menu;
using ElmeVex.bc;
using ElmeVex.CD;

namespace ElmeVex
{
	public partial class OSDNewMainDialogForm : OsdForm
	{
		/// <summary>
		/// Always returns true, reporting this form to its base as a dialog window.
		/// </summary>
		public override bool IsDialogWnd()
		{
			return true;
		}

		public OSDNewMainDialogForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// The caption is saved after InitializeComponent, because CaptionLabel1 only exists
			// from then on. MenuView_SelectedNodeChanged restores it when a top-level node is
			// selected.
			m_SaveMainMenuCaption = CaptionLabel1.Text;
			if (m_bInEditorMode)
			{
				MenuViewForEditor = MenuView;
			}
			else
			{
				MenuView.ReturnText = Strings.GetString("MainMenu");
			}
		}

		/// <summary>
		/// Ok and Right both open the selected node and return its result. Left, Up and Down move
		/// the selection but still return false. Any unlisted key also returns false.
		/// </summary>
		public override bool SendRcKey(OsdManager.EKeys key)
		{
			switch (key)
			{
				case OsdManager.EKeys.Ok:
				case OsdManager.EKeys.Right:
					return MenuView.GotoSelected();
				case OsdManager.EKeys.Left:
					MenuView.GotoReturn();
					break;
				case OsdManager.EKeys.Up:
					MenuView.GotoUp();
					break;
				case OsdManager.EKeys.Down:
					MenuView.GotoDown();
					break;
				case OsdManager.EKeys.Digit0:
				case OsdManager.EKeys.Digit1:
				case OsdManager.EKeys.Digit2:
				case OsdManager.EKeys.Digit3:
				case OsdManager.EKeys.Digit4:
				case OsdManager.EKeys.Digit5:
				case OsdManager.EKeys.Digit6:
				case OsdManager.EKeys.Digit7:
				case OsdManager.EKeys.Digit8:
				case OsdManager.EKeys.Digit9:
					// GotoDigit receives the integer value of the digit enum member, not a
					// separate 0–9 index.
					return MenuView.GotoDigit((int)key);
			}
			return false;
		}

		/// <summary>
		/// Refreshes the current channel before the base update runs, so the base update sees the
		/// new channel.
		/// </summary>
		public override void UpdateImformation()
		{
			m_pChannel = ChannelManager.GetCurrentChannel();
			base.UpdateImformation();
		}

		/// <summary>
		/// Separators get no Digit and Return nodes use Digit 0. OpenFileMenuNode starts disabled
		/// and has no Click handler. The ratio, letterbox, audio and subtitles Return nodes share
		/// Ratio_Return_MenuNode_Click, while the service, video and options Return nodes have no
		/// handler.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OSDNewMainDialogForm));
			this.MainChannelListMenuNode = new DaldeRix.Skins.Menu.MenuNode();
			this.MainInformationMenuNode = new DaldeRix.Skins.Menu.MenuNode();
			this.MainServiceMenuNode = new DaldeRix.Skins.Menu.MenuNode();
			this.ServiceRecordmenuNode = new DaldeRix.Skins.Menu.MenuNode();
			this.ServiceEpgMenuNode = new DaldeRix.Skins.Menu.MenuNode();
			this.ServiceTeletextMenuNode = new DaldeRix.Skins.Menu.MenuNode();
			this.SepMenuNode7 = new DaldeRix.Skins.Menu.MenuNode();
			this.ServiceReturnMenuNode = new DaldeRix.Skins.Menu.MenuNode();
			this.SepMenuNode9 = new DaldeRix.Skins.Menu.MenuNode();
			this.VideoRatioMenuNode = new DaldeRix.Skins.Menu.MenuNode();
			this.Ratio_Auto_menuNode = new DaldeRix.Skins.Menu.MenuNode();
			this.Ratio_4_3_menuNode = new DaldeRix.Skins.Menu.MenuNode();
			this.Ration_16_9_menuNode = new DaldeRix.Skins.Menu.MenuNode();
			this.Ratio_Free_menuNode = new DaldeRix.Skins.Menu.MenuNode();
			this.SepMenuNode15 = new DaldeRix.Skins.Menu.MenuNode();
			this.Ratio_Return_MenuNode = new DaldeRix.Skins.Menu.MenuNode();
			this.VideoZoomMenuNode = new DaldeRix.Skins.Menu.MenuNode();
			this.MainExitMenuNode = new DaldeRix.Skins.Menu.MenuNode();
			this.MenuView = new DaldeRix.Skins.MenuView();
			this.PipMenuNode = new DaldeRix.Skins.Menu.MenuNode();
			this.OpenFileMenuNode = new DaldeRix.Skins.Menu.MenuNode();
			this.MainVideoMenuNode = new DaldeRix.Skins.Menu.MenuNode();
			this.VideoLetterBoxMenuNode1 = new DaldeRix.Skins.Menu.MenuNode();
			this.VideoLetterBoxNoneMenuNode1 = new DaldeRix.Skins.Menu.MenuNode();
			this.VideoLetterBox43MenuNode1 = new DaldeRix.Skins.Menu.MenuNode();
			this.VideoLetterBox169MenuNode1 = new DaldeRix.Skins.Menu.MenuNode();
			this.VideoLetterBox1610MenuNode1 = new DaldeRix.Skins.Menu.MenuNode();
			this.VideoLetterBoxSupperZoomMenuNode1menuNode1 = new DaldeRix.Skins.Menu.MenuNode();
			this.VideoLetterBoxSepMenuNode1 = new DaldeRix.Skins.Menu.MenuNode();
			this.VideoLetterBoxReturnMenuNode1 = new DaldeRix.Skins.Menu.MenuNode();
			this.Video3DmenuNode1 = new DaldeRix.Skins.Menu.MenuNode();
			this.SepMenuNode12 = new DaldeRix.Skins.Menu.MenuNode();
			this.VideoReturnMenuNode1 = new DaldeRix.Skins.Menu.MenuNode();
			this.MainAudioMenuNode = new DaldeRix.Skins.Menu.MenuNode();
			this.SepmenuNode16 = new DaldeRix.Skins.Menu.MenuNode();
			this.AudioAutomaticGainControlmenuNode1 = new DaldeRix.Skins.Menu.MenuNode();
			this.SepmenuNode17 = new DaldeRix.Skins.Menu.MenuNode();
			this.AudioReturnmenuNode1 = new DaldeRix.Skins.Menu.MenuNode();
			this.MainSubtitlesMenuNode = new DaldeRix.Skins.Menu.MenuNode();
			this.SepmenuNode121 = new DaldeRix.Skins.Menu.MenuNode();
			this.SubtitlesDisabledMenuNode = new DaldeRix.Skins.Menu.MenuNode();
			this.SubmenuNode17 = new DaldeRix.Skins.Menu.MenuNode();
			this.SubtitlesReturnMenuNode1 = new DaldeRix.Skins.Menu.MenuNode();
			this.MainOptionsMenuNode = new DaldeRix.Skins.Menu.MenuNode();
			this.TimerMenuNode = new DaldeRix.Skins.Menu.MenuNode();
			this.SepMenuNode14 = new DaldeRix.Skins.Menu.MenuNode();
			this.OptionsReturnMenuNode = new DaldeRix.Skins.Menu.MenuNode();
			this.SepMenuNode1 = new DaldeRix.Skins.Menu.MenuNode();
			this.CaptionLabel1 = new DaldeRix.Skins.SkinLabel();
			this.SuspendLayout();
			// 
			// MainChannelListMenuNode
			// 
			this.MainChannelListMenuNode.Digit = 1;
			this.MainChannelListMenuNode.Name = "MainChannelListMenuNode";
			resources.ApplyResources(this.MainChannelListMenuNode, "MainChannelListMenuNode");
			this.MainChannelListMenuNode.Click += new DaldeRix.Skins.RealClickEventHandler(MainChannelListMenuNode_Click);
			// 
			// MainInformationMenuNode
			// 
			this.MainInformationMenuNode.Digit = 4;
			this.MainInformationMenuNode.Name = "MainInformationMenuNode";
			resources.ApplyResources(this.MainInformationMenuNode, "MainInformationMenuNode");
			this.MainInformationMenuNode.Click += new DaldeRix.Skins.RealClickEventHandler(MainInformationMenuNode_Click);
			// 
			// MainServiceMenuNode
			// 
			this.MainServiceMenuNode.Digit = 5;
			this.MainServiceMenuNode.Name = "MainServiceMenuNode";
			this.MainServiceMenuNode.Nodes.AddRange(new DaldeRix.Skins.Menu.MenuNode[] {
																							 this.ServiceRecordmenuNode,
																							 this.ServiceEpgMenuNode,
																							 this.ServiceTeletextMenuNode,
																							 this.SepMenuNode7,
																							 this.ServiceReturnMenuNode});
			resources.ApplyResources(this.MainServiceMenuNode, "MainServiceMenuNode");
			// 
			// ServiceRecordmenuNode
			// 
			this.ServiceRecordmenuNode.Digit = 1;
			this.ServiceRecordmenuNode.Name = "ServiceRecordmenuNode";
			resources.ApplyResources(this.ServiceRecordmenuNode, "ServiceRecordmenuNode");
			this.ServiceRecordmenuNode.Click += new DaldeRix.Skins.RealClickEventHandler(ServiceRecordmenuNode_Click);
			// 
			// ServiceEpgMenuNode
			// 
			this.ServiceEpgMenuNode.Digit = 2;
			this.ServiceEpgMenuNode.Name = "ServiceEpgMenuNode";
			resources.ApplyResources(this.ServiceEpgMenuNode, "ServiceEpgMenuNode");
			this.ServiceEpgMenuNode.Click += new DaldeRix.Skins.RealClickEventHandler(ServiceEpgMenuNode_Click);
			// 
			// ServiceTeletextMenuNode
			// 
			this.ServiceTeletextMenuNode.Digit = 3;
			this.ServiceTeletextMenuNode.Name = "ServiceTeletextMenuNode";
			resources.ApplyResources(this.ServiceTeletextMenuNode, "ServiceTeletextMenuNode");
			this.ServiceTeletextMenuNode.Click += new DaldeRix.Skins.RealClickEventHandler(ServiceTeletextMenuNode_Click);
			// 
			// SepMenuNode7
			// 
			this.SepMenuNode7.Name = "SepMenuNode7";
			resources.ApplyResources(this.SepMenuNode7, "SepMenuNode7");
			this.SepMenuNode7.Type = DaldeRix.Skins.Menu.MenuNodeType.Separator;
			// 
			// ServiceReturnMenuNode
			// 
			this.ServiceReturnMenuNode.Digit = 0;
			this.ServiceReturnMenuNode.Name = "ServiceReturnMenuNode";
			resources.ApplyResources(this.ServiceReturnMenuNode, "ServiceReturnMenuNode");
			this.ServiceReturnMenuNode.Type = DaldeRix.Skins.Menu.MenuNodeType.Return;
			// 
			// SepMenuNode9
			// 
			this.SepMenuNode9.Name = "SepMenuNode9";
			resources.ApplyResources(this.SepMenuNode9, "SepMenuNode9");
			this.SepMenuNode9.Type = DaldeRix.Skins.Menu.MenuNodeType.Separator;
			// 
			// VideoRatioMenuNode
			// 
			this.VideoRatioMenuNode.Digit = 1;
			this.VideoRatioMenuNode.Name = "VideoRatioMenuNode";
			this.VideoRatioMenuNode.Nodes.AddRange(new DaldeRix.Skins.Menu.MenuNode[] {
																					   this.Ratio_Auto_menuNode,
																					   this.Ratio_4_3_menuNode,
																					   this.Ration_16_9_menuNode,
																					   this.Ratio_Free_menuNode,
																					   this.SepMenuNode15,
																					   this.Ratio_Return_MenuNode});
			resources.ApplyResources(this.VideoRatioMenuNode, "VideoRatioMenuNode");
			this.VideoRatioMenuNode.Opening += new DaldeRix.Skins.OpeningEventHandler(VideoRatioMenuNode_Opening);
			// 
			// Ratio_Auto_menuNode
			// 
			this.Ratio_Auto_menuNode.Digit = 1;
			this.Ratio_Auto_menuNode.Name = "Ratio_Auto_menuNode";
			resources.ApplyResources(this.Ratio_Auto_menuNode, "Ratio_Auto_menuNode");
			this.Ratio_Auto_menuNode.Click += new DaldeRix.Skins.RealClickEventHandler(Ratio_X_menuNode_Click);
			// 
			// Ratio_4_3_menuNode
			// 
			this.Ratio_4_3_menuNode.Digit = 2;
			this.Ratio_4_3_menuNode.Name = "Ratio_4_3_menuNode";
			resources.ApplyResources(this.Ratio_4_3_menuNode, "Ratio_4_3_menuNode");
			this.Ratio_4_3_menuNode.Click += new DaldeRix.Skins.RealClickEventHandler(Ratio_X_menuNode_Click);
			// 
			// Ration_16_9_menuNode
			// 
			this.Ration_16_9_menuNode.Digit = 3;
			this.Ration_16_9_menuNode.Name = "Ration_16_9_menuNode";
			resources.ApplyResources(this.Ration_16_9_menuNode, "Ration_16_9_menuNode");
			this.Ration_16_9_menuNode.Click += new DaldeRix.Skins.RealClickEventHandler(Ratio_X_menuNode_Click);
			// 
			// Ratio_Free_menuNode
			// 
			this.Ratio_Free_menuNode.Digit = 4;
			this.Ratio_Free_menuNode.Name = "Ratio_Free_menuNode";
			resources.ApplyResources(this.Ratio_Free_menuNode, "Ratio_Free_menuNode");
			this.Ratio_Free_menuNode.Click += new DaldeRix.Skins.RealClickEventHandler(Ratio_X_menuNode_Click);
			// 
			// SepMenuNode15
			// 
			this.SepMenuNode15.Name = "SepMenuNode15";
			resources.ApplyResources(this.SepMenuNode15, "SepMenuNode15");
			this.SepMenuNode15.Type = DaldeRix.Skins.Menu.MenuNodeType.Separator;
			// 
			// Ratio_Return_MenuNode
			// 
			this.Ratio_Return_MenuNode.Digit = 0;
			this.Ratio_Return_MenuNode.Name = "Ratio_Return_MenuNode";
			resources.ApplyResources(this.Ratio_Return_MenuNode, "Ratio_Return_MenuNode");
			this.Ratio_Return_MenuNode.Type = DaldeRix.Skins.Menu.MenuNodeType.Return;
			this.Ratio_Return_MenuNode.Click += new DaldeRix.Skins.RealClickEventHandler(Ratio_Return_MenuNode_Click);
			// 
			// VideoZoomMenuNode
			// 
			this.VideoZoomMenuNode.Digit = 2;
			this.VideoZoomMenuNode.Name = "VideoZoomMenuNode";
			resources.ApplyResources(this.VideoZoomMenuNode, "VideoZoomMenuNode");
			this.VideoZoomMenuNode.Click += new DaldeRix.Skins.RealClickEventHandler(VideoZoomMenuNode_Click);
			// 
			// MainExitMenuNode
			// 
			this.MainExitMenuNode.Digit = 0;
			this.MainExitMenuNode.Name = "MainExitMenuNode";
			resources.ApplyResources(this.MainExitMenuNode, "MainExitMenuNode");
			this.MainExitMenuNode.Click += new DaldeRix.Skins.RealClickEventHandler(MainExitMenuNode_Click);
			// 
			// MenuView
			// 
			resources.ApplyResources(this.MenuView, "MenuView");
			this.MenuView.Name = "MenuView";
			this.MenuView.Nodes.AddRange(new DaldeRix.Skins.Menu.MenuNode[] {
																			 this.MainChannelListMenuNode,
																			 this.PipMenuNode,
																			 this.OpenFileMenuNode,
																			 this.MainInformationMenuNode,
																			 this.MainServiceMenuNode,
																			 this.SepMenuNode9,
																			 this.MainVideoMenuNode,
																			 this.MainAudioMenuNode,
																			 this.MainSubtitlesMenuNode,
																			 this.MainOptionsMenuNode,
																			 this.SepMenuNode1,
																			 this.MainExitMenuNode});
			this.MenuView.Style.MainMenu.Disabled.DigitFont = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.MenuView.Style.MainMenu.Disabled.ForeColor = System.Drawing.SystemColors.ControlDark;
			this.MenuView.Style.MainMenu.Disabled.Shadow = false;
			this.MenuView.Style.MainMenu.Normal.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.MenuView.Style.MainMenu.Normal.Shadow = false;
			this.MenuView.Style.MainMenu.Selected.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.MenuView.Style.MainMenu.Selected.Shadow = false;
			this.MenuView.Style.SmallMenu.Disabled.ForeColor = System.Drawing.SystemColors.ControlDark;
			this.MenuView.Style.SmallMenu.Disabled.Shadow = false;
			this.MenuView.Style.SubMenu.Disabled.DigitColor = System.Drawing.SystemColors.ControlText;
			this.MenuView.Style.SubMenu.Disabled.ForeColor = System.Drawing.SystemColors.ControlDark;
			this.MenuView.Style.SubMenu.Disabled.Shadow = false;
			this.MenuView.Style.SubMenu.Normal.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.MenuView.Style.SubMenu.Normal.Shadow = false;
			this.MenuView.Style.SubMenu.Selected.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.MenuView.Style.SubMenu.Selected.Shadow = false;
			this.MenuView.SelectedNodeChanged += new System.EventHandler(this.MenuView_SelectedNodeChanged);
			// 
			// PipMenuNode
			// 
			this.PipMenuNode.Digit = 2;
			this.PipMenuNode.Name = "PipMenuNode";
			resources.ApplyResources(this.PipMenuNode, "PipMenuNode");
			this.PipMenuNode.Click += new DaldeRix.Skins.RealClickEventHandler(PipMenuNode_Click);
			// 
			// OpenFileMenuNode
			// 
			this.OpenFileMenuNode.Digit = 3;
			this.OpenFileMenuNode.IsDisabled = true;
			this.OpenFileMenuNode.Name = "OpenFileMenuNode";
			resources.ApplyResources(this.OpenFileMenuNode, "OpenFileMenuNode");
			// 
			// MainVideoMenuNode
			// 
			this.MainVideoMenuNode.Digit = 6;
			this.MainVideoMenuNode.Name = "MainVideoMenuNode";
			this.MainVideoMenuNode.Nodes.AddRange(new DaldeRix.Skins.Menu.MenuNode[] {
																					  this.VideoRatioMenuNode,
																					  this.VideoZoomMenuNode,
																					  this.VideoLetterBoxMenuNode1,
																					  this.Video3DmenuNode1,
																					  this.SepMenuNode12,
																					  this.VideoReturnMenuNode1});
			resources.ApplyResources(this.MainVideoMenuNode, "MainVideoMenuNode");
			this.MainVideoMenuNode.Opening += new DaldeRix.Skins.OpeningEventHandler(this.MainVideoMenu_Opening);
			// 
			// VideoLetterBoxMenuNode1
			// 
			this.VideoLetterBoxMenuNode1.Digit = 3;
			this.VideoLetterBoxMenuNode1.Name = "VideoLetterBoxMenuNode1";
			this.VideoLetterBoxMenuNode1.Nodes.AddRange(new DaldeRix.Skins.Menu.MenuNode[] {
																							this.VideoLetterBoxNoneMenuNode1,
																							this.VideoLetterBox43MenuNode1,
																							this.VideoLetterBox169MenuNode1,
																							this.VideoLetterBox1610MenuNode1,
																							this.VideoLetterBoxSupperZoomMenuNode1menuNode1,
																							this.VideoLetterBoxSepMenuNode1,
																							this.VideoLetterBoxReturnMenuNode1});
			resources.ApplyResources(this.VideoLetterBoxMenuNode1, "VideoLetterBoxMenuNode1");
			this.VideoLetterBoxMenuNode1.Opening += new DaldeRix.Skins.OpeningEventHandler(this.VideoLetterBoxMenuNode1_Opening);
			// 
			// VideoLetterBoxNoneMenuNode1
			// 
			this.VideoLetterBoxNoneMenuNode1.Digit = 1;
			this.VideoLetterBoxNoneMenuNode1.Name = "VideoLetterBoxNoneMenuNode1";
			resources.ApplyResources(this.VideoLetterBoxNoneMenuNode1, "VideoLetterBoxNoneMenuNode1");
			this.VideoLetterBoxNoneMenuNode1.Click += new DaldeRix.Skins.RealClickEventHandler(this.VideoLetterBoxXXXMenuNode1_Click);
			// 
			// VideoLetterBox43MenuNode1
			// 
			this.VideoLetterBox43MenuNode1.Digit = 2;
			this.VideoLetterBox43MenuNode1.Name = "VideoLetterBox43MenuNode1";
			resources.ApplyResources(this.VideoLetterBox43MenuNode1, "VideoLetterBox43MenuNode1");
			this.VideoLetterBox43MenuNode1.Click += new DaldeRix.Skins.RealClickEventHandler(this.VideoLetterBoxXXXMenuNode1_Click);
			// 
			// VideoLetterBox169MenuNode1
			// 
			this.VideoLetterBox169MenuNode1.Digit = 3;
			this.VideoLetterBox169MenuNode1.Name = "VideoLetterBox169MenuNode1";
			resources.ApplyResources(this.VideoLetterBox169MenuNode1, "VideoLetterBox169MenuNode1");
			this.VideoLetterBox169MenuNode1.Click += new DaldeRix.Skins.RealClickEventHandler(this.VideoLetterBoxXXXMenuNode1_Click);
			// 
			// VideoLetterBox1610MenuNode1
			// 
			this.VideoLetterBox1610MenuNode1.Digit = 4;
			this.VideoLetterBox1610MenuNode1.Name = "VideoLetterBox1610MenuNode1";
			resources.ApplyResources(this.VideoLetterBox1610MenuNode1, "VideoLetterBox1610MenuNode1");
			this.VideoLetterBox1610MenuNode1.Click += new DaldeRix.Skins.RealClickEventHandler(this.VideoLetterBoxXXXMenuNode1_Click);
			// 
			// VideoLetterBoxSupperZoomMenuNode1menuNode1
			// 
			this.VideoLetterBoxSupperZoomMenuNode1menuNode1.Digit = 8;
			this.VideoLetterBoxSupperZoomMenuNode1menuNode1.Name = "VideoLetterBoxSupperZoomMenuNode1menuNode1";
			resources.ApplyResources(this.VideoLetterBoxSupperZoomMenuNode1menuNode1, "VideoLetterBoxSupperZoomMenuNode1menuNode1");
			this.VideoLetterBoxSupperZoomMenuNode1menuNode1.Click += new DaldeRix.Skins.RealClickEventHandler(this.VideoLetterBoxXXXMenuNode1_Click);
			// 
			// VideoLetterBoxSepMenuNode1
			// 
			this.VideoLetterBoxSepMenuNode1.Name = "VideoLetterBoxSepMenuNode1";
			resources.ApplyResources(this.VideoLetterBoxSepMenuNode1, "VideoLetterBoxSepMenuNode1");
			this.VideoLetterBoxSepMenuNode1.Type = DaldeRix.Skins.Menu.MenuNodeType.Separator;
			// 
			// VideoLetterBoxReturnMenuNode1
			// 
			this.VideoLetterBoxReturnMenuNode1.Digit = 0;
			this.VideoLetterBoxReturnMenuNode1.Name = "VideoLetterBoxReturnMenuNode1";
			resources.ApplyResources(this.VideoLetterBoxReturnMenuNode1, "VideoLetterBoxReturnMenuNode1");
			this.VideoLetterBoxReturnMenuNode1.Type = DaldeRix.Skins.Menu.MenuNodeType.Return;
			this.VideoLetterBoxReturnMenuNode1.Click += new DaldeRix.Skins.RealClickEventHandler(this.Ratio_Return_MenuNode_Click);
			// 
			// Video3DmenuNode1
			// 
			this.Video3DmenuNode1.Digit = 4;
			this.Video3DmenuNode1.Name = "Video3DmenuNode1";
			resources.ApplyResources(this.Video3DmenuNode1, "Video3DmenuNode1");
			this.Video3DmenuNode1.Click += new DaldeRix.Skins.RealClickEventHandler(this.Video3DmenuNode1_Click);
			// 
			// SepMenuNode12
			// 
			this.SepMenuNode12.Name = "SepMenuNode12";
			resources.ApplyResources(this.SepMenuNode12, "SepMenuNode12");
			this.SepMenuNode12.Type = DaldeRix.Skins.Menu.MenuNodeType.Separator;
			// 
			// VideoReturnMenuNode1
			// 
			this.VideoReturnMenuNode1.Digit = 0;
			this.VideoReturnMenuNode1.Name = "VideoReturnMenuNode1";
			resources.ApplyResources(this.VideoReturnMenuNode1, "VideoReturnMenuNode1");
			this.VideoReturnMenuNode1.Type = DaldeRix.Skins.Menu.MenuNodeType.Return;
			// 
			// MainAudioMenuNode
			// 
			this.MainAudioMenuNode.Digit = 7;
			this.MainAudioMenuNode.Name = "MainAudioMenuNode";
			this.MainAudioMenuNode.Nodes.AddRange(new DaldeRix.Skins.Menu.MenuNode[] {
																					  this.SepmenuNode16,
																					  this.AudioAutomaticGainControlmenuNode1,
																					  this.SepmenuNode17,
																					  this.AudioReturnmenuNode1});
			resources.ApplyResources(this.MainAudioMenuNode, "MainAudioMenuNode");
			this.MainAudioMenuNode.Opening += new DaldeRix.Skins.OpeningEventHandler(this.MainAudioMenu_Opening);
			// 
			// SepmenuNode16
			// 
			this.SepmenuNode16.Name = "SepmenuNode16";
			resources.ApplyResources(this.SepmenuNode16, "SepmenuNode16");
			this.SepmenuNode16.Type = DaldeRix.Skins.Menu.MenuNodeType.Separator;
			// 
			// AudioAutomaticGainControlmenuNode1
			// 
			this.AudioAutomaticGainControlmenuNode1.Digit = 9;
			this.AudioAutomaticGainControlmenuNode1.Name = "AudioAutomaticGainControlmenuNode1";
			resources.ApplyResources(this.AudioAutomaticGainControlmenuNode1, "AudioAutomaticGainControlmenuNode1");
			this.AudioAutomaticGainControlmenuNode1.Click += new DaldeRix.Skins.RealClickEventHandler(this.AudioAutomaticGainControlmenuNode1_Click);
			// 
			// SepmenuNode17
			// 
			this.SepmenuNode17.Name = "SepmenuNode17";
			resources.ApplyResources(this.SepmenuNode17, "SepmenuNode17");
			this.SepmenuNode17.Type = DaldeRix.Skins.Menu.MenuNodeType.Separator;
			// 
			// AudioReturnmenuNode1
			// 
			this.AudioReturnmenuNode1.Digit = 0;
			this.AudioReturnmenuNode1.Name = "AudioReturnmenuNode1";
			resources.ApplyResources(this.AudioReturnmenuNode1, "AudioReturnmenuNode1");
			this.AudioReturnmenuNode1.Type = DaldeRix.Skins.Menu.MenuNodeType.Return;
			this.AudioReturnmenuNode1.Click += new DaldeRix.Skins.RealClickEventHandler(this.Ratio_Return_MenuNode_Click);
			// 
			// MainSubtitlesMenuNode
			// 
			this.MainSubtitlesMenuNode.Digit = 8;
			this.MainSubtitlesMenuNode.Name = "MainSubtitlesMenuNode";
			this.MainSubtitlesMenuNode.Nodes.AddRange(new DaldeRix.Skins.Menu.MenuNode[] {
																						  this.SepmenuNode121,
																						  this.SubtitlesDisabledMenuNode,
																						  this.SubmenuNode17,
																						  this.SubtitlesReturnMenuNode1});
			resources.ApplyResources(this.MainSubtitlesMenuNode, "MainSubtitlesMenuNode");
			this.MainSubtitlesMenuNode.Opening += new DaldeRix.Skins.OpeningEventHandler(this.MainSubtitlesMenu_Opening);
			// 
			// SepmenuNode121
			// 
			this.SepmenuNode121.Name = "SepmenuNode121";
			resources.ApplyResources(this.SepmenuNode121, "SepmenuNode121");
			this.SepmenuNode121.Type = DaldeRix.Skins.Menu.MenuNodeType.Separator;
			// 
			// SubtitlesDisabledMenuNode
			// 
			this.SubtitlesDisabledMenuNode.Digit = 9;
			this.SubtitlesDisabledMenuNode.Name = "SubtitlesDisabledMenuNode";
			resources.ApplyResources(this.SubtitlesDisabledMenuNode, "SubtitlesDisabledMenuNode");
			this.SubtitlesDisabledMenuNode.Click += new DaldeRix.Skins.RealClickEventHandler(this.SubtitlesDisabledMenuNode_Click);
			// 
			// SubmenuNode17
			// 
			this.SubmenuNode17.Name = "SubmenuNode17";
			resources.ApplyResources(this.SubmenuNode17, "SubmenuNode17");
			this.SubmenuNode17.Type = DaldeRix.Skins.Menu.MenuNodeType.Separator;
			// 
			// SubtitlesReturnMenuNode1
			// 
			this.SubtitlesReturnMenuNode1.Digit = 0;
			this.SubtitlesReturnMenuNode1.Name = "SubtitlesReturnMenuNode1";
			resources.ApplyResources(this.SubtitlesReturnMenuNode1, "SubtitlesReturnMenuNode1");
			this.SubtitlesReturnMenuNode1.Type = DaldeRix.Skins.Menu.MenuNodeType.Return;
			this.SubtitlesReturnMenuNode1.Click += new DaldeRix.Skins.RealClickEventHandler(this.Ratio_Return_MenuNode_Click);
			// 
			// MainOptionsMenuNode
			// 
			this.MainOptionsMenuNode.Digit = 9;
			this.MainOptionsMenuNode.Name = "MainOptionsMenuNode";
			this.MainOptionsMenuNode.Nodes.AddRange(new DaldeRix.Skins.Menu.MenuNode[] {
																						this.TimerMenuNode,
																						this.SepMenuNode14,
																						this.OptionsReturnMenuNode});
			resources.ApplyResources(this.MainOptionsMenuNode, "MainOptionsMenuNode");
			this.MainOptionsMenuNode.Opening += new DaldeRix.Skins.OpeningEventHandler(this.MainOptionsMenu_Opening);
			// 
			// TimerMenuNode
			// 
			this.TimerMenuNode.Digit = 1;
			this.TimerMenuNode.Name = "TimerMenuNode";
			resources.ApplyResources(this.TimerMenuNode, "TimerMenuNode");
			this.TimerMenuNode.Click += new DaldeRix.Skins.RealClickEventHandler(this.TimerMenuNode_Click);
			// 
			// SepMenuNode14
			// 
			this.SepMenuNode14.Name = "SepMenuNode14";
			resources.ApplyResources(this.SepMenuNode14, "SepMenuNode14");
			this.SepMenuNode14.Type = DaldeRix.Skins.Menu.MenuNodeType.Separator;
			// 
			// OptionsReturnMenuNode
			// 
			this.OptionsReturnMenuNode.Digit = 0;
			this.OptionsReturnMenuNode.Name = "OptionsReturnMenuNode";
			resources.ApplyResources(this.OptionsReturnMenuNode, "OptionsReturnMenuNode");
			this.OptionsReturnMenuNode.Type = DaldeRix.Skins.Menu.MenuNodeType.Return;
			// 
			// SepMenuNode1
			// 
			this.SepMenuNode1.Name = "SepMenuNode1";
			resources.ApplyResources(this.SepMenuNode1, "SepMenuNode1");
			this.SepMenuNode1.Type = DaldeRix.Skins.Menu.MenuNodeType.Separator;
			// 
			// CaptionLabel1
			// 
			this.CaptionLabel1.BackColor = System.Drawing.Color.DeepSkyBlue;
			resources.ApplyResources(this.CaptionLabel1, "CaptionLabel1");
			this.CaptionLabel1.Name = "CaptionLabel1";
			// 
			// OSDNewMainDialogForm
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.MenuView);
			this.Controls.Add(this.CaptionLabel1);
			this.Left = 170;
			this.Name = "OSDNewMainDialogForm";
			this.Top = 50;
			this.ResumeLayout(false);
		}
		/// <summary>
		/// Each Name matches the resource key passed to ApplyResources, which supplies that node's
		/// localized text.
		/// </summary>
		private DaldeRix.Skins.Menu.MenuNode MainServiceMenuNode;
		private DaldeRix.Skins.Menu.MenuNode ServiceRecordmenuNode;
		private DaldeRix.Skins.Menu.MenuNode ServiceEpgMenuNode;
		private DaldeRix.Skins.Menu.MenuNode ServiceTeletextMenuNode;
		private DaldeRix.Skins.Menu.MenuNode SepMenuNode7;
		private DaldeRix.Skins.Menu.MenuNode ServiceReturnMenuNode;
		private DaldeRix.Skins.Menu.MenuNode SepMenuNode9;
		private DaldeRix.Skins.Menu.MenuNode VideoRatioMenuNode;
		private DaldeRix.Skins.Menu.MenuNode VideoZoomMenuNode;
		private DaldeRix.Skins.Menu.MenuNode MainExitMenuNode;
		private DaldeRix.Skins.Menu.MenuNode Ratio_Auto_menuNode;
		private DaldeRix.Skins.Menu.MenuNode Ration_16_9_menuNode;
		private DaldeRix.Skins.Menu.MenuNode Ratio_4_3_menuNode;
		private DaldeRix.Skins.Menu.MenuNode Ratio_Free_menuNode;
		private DaldeRix.Skins.Menu.MenuNode SepMenuNode15;
		private DaldeRix.Skins.Menu.MenuNode Ratio_Return_MenuNode;
		private DaldeRix.Skins.Menu.MenuNode PipMenuNode;
		private DaldeRix.Skins.Menu.MenuNode MainVideoMenuNode;
		private DaldeRix.Skins.Menu.MenuNode VideoLetterBoxMenuNode1;
		private DaldeRix.Skins.Menu.MenuNode VideoLetterBoxNoneMenuNode1;
		private DaldeRix.Skins.Menu.MenuNode VideoLetterBox43MenuNode1;
		private DaldeRix.Skins.Menu.MenuNode VideoLetterBox169MenuNode1;
		private DaldeRix.Skins.Menu.MenuNode VideoLetterBox1610MenuNode1;
		private DaldeRix.Skins.Menu.MenuNode VideoLetterBoxSepMenuNode1;
		private DaldeRix.Skins.Menu.MenuNode VideoLetterBoxSupperZoomMenuNode1menuNode1;
		private DaldeRix.Skins.Menu.MenuNode VideoLetterBoxReturnMenuNode1;
		private DaldeRix.Skins.Menu.MenuNode Video3DmenuNode1;
		private DaldeRix.Skins.Menu.MenuNode SepMenuNode12;
		private DaldeRix.Skins.Menu.MenuNode VideoReturnMenuNode1;
		private DaldeRix.Skins.Menu.MenuNode MainAudioMenuNode;
		private DaldeRix.Skins.Menu.MenuNode AudioAutomaticGainControlmenuNode1;
		private DaldeRix.Skins.Menu.MenuNode SepmenuNode17;
		private DaldeRix.Skins.Menu.MenuNode AudioReturnmenuNode1;
		private DaldeRix.Skins.Menu.MenuNode SepmenuNode16;
		private DaldeRix.Skins.Menu.MenuNode MainOptionsMenuNode;
		private DaldeRix.Skins.Menu.MenuNode TimerMenuNode;
		private DaldeRix.Skins.Menu.MenuNode OpenFileMenuNode;
		private DaldeRix.Skins.Menu.MenuNode OptionsReturnMenuNode;
		private DaldeRix.Skins.Menu.MenuNode SepMenuNode14;
		private DaldeRix.Skins.Menu.MenuNode MainChannelListMenuNode;
		private DaldeRix.Skins.Menu.MenuNode MainInformationMenuNode;
		private DaldeRix.Skins.Menu.MenuNode MainSubtitlesMenuNode;
		private DaldeRix.Skins.Menu.MenuNode SepmenuNode121;
		private DaldeRix.Skins.Menu.MenuNode SubtitlesDisabledMenuNode;
		private DaldeRix.Skins.Menu.MenuNode SubmenuNode17;
		private DaldeRix.Skins.Menu.MenuNode SubtitlesReturnMenuNode1;

		/// <summary>
		/// Shows the channel list window with a null argument.
		/// </summary>
		private void MainChannelListMenuNode_Click(object sender, DaldeRix.Skins.RealClickEventArgs e)
		{
			e.IsRealClick = true;
			manager.osdChannelList.Show(null);
		}

		private void MainInformationMenuNode_Click(object sender, DaldeRix.Skins.RealClickEventArgs e)
		{
			e.IsRealClick = true;
			ApiWrapper.Instance.DoAction("NipMenuShowSi");
		}

		/// <summary>
		/// The click is marked real even when no EPG delegate is registered and nothing is shown.
		/// </summary>
		private void ServiceEpgMenuNode_Click(object sender, DaldeRix.Skins.RealClickEventArgs e)
		{
			e.IsRealClick = true;
			if (manager.ShowEpgDialog != null)
			{
				manager.ShowEpgDialog();
			}
		}

		private void ServiceTeletextMenuNode_Click(object sender, DaldeRix.Skins.RealClickEventArgs e)
		{
			e.IsRealClick = true;
			manager.osdTeletext.Show(m_FromAction);
		}

		private void ServiceRecordmenuNode_Click(object sender, DaldeRix.Skins.RealClickEventArgs e)
		{
			e.IsRealClick = true;
			ApiWrapper.Instance.DoAction("RecMenuShowRecording");
		}

		/// <summary>
		/// Only marks the click and takes no other action here.
		/// </summary>
		private void MainExitMenuNode_Click(object sender, DaldeRix.Skins.RealClickEventArgs e)
		{
			e.IsRealClick = true;
		}

		/// <summary>
		/// Unlike most handlers, the PiP, zoom and 3D clicks leave IsRealClick untouched.
		/// </summary>
		private void PipMenuNode_Click(object sender, DaldeRix.Skins.RealClickEventArgs e)
		{
			ApiWrapper.Instance.DoAction("NipMenuSwitchPip");
		}

		private void VideoZoomMenuNode_Click(object sender, DaldeRix.Skins.RealClickEventArgs e)
		{
			manager.osdZoom.Show(null);
		}

		/// <summary>
		/// IsRealClick takes the result of closing osdSmallMainDialog, so a failed close does not
		/// count as a real click.
		/// </summary>
		private void Ratio_Return_MenuNode_Click(object sender, DaldeRix.Skins.RealClickEventArgs e)
		{
			e.IsRealClick = manager.osdSmallMainDialog.Close();
		}

		/// <summary>
		/// A top-level node restores the saved main caption, and a submenu node shows its parent's
		/// text. For example, selecting Ratio_Auto_menuNode shows VideoRatioMenuNode's text.
		/// </summary>
		private void MenuView_SelectedNodeChanged(object sender, System.EventArgs e)
		{
			CaptionLabel1.Text = (MenuView.SelectedNode.Parent == null) ? m_SaveMainMenuCaption : MenuView.SelectedNode.Parent.Text;
		}

		private void TimerMenuNode_Click(object sender, DaldeRix.Skins.RealClickEventArgs e)
		{
			// The checkmark was last set by MainOptionsMenu_Opening, so checked means the timer is
			// on. This click turns it Off, or sets Execute_shutdown when it was unchecked.
			ApiWrapper.Instance.m_SleepTimer.m_Mode = (TimerMenuNode.IsChecked) ? SleepTimer.EMode.Off : SleepTimer.EMode.Execute_shutdown;
			e.IsRealClick = true;
		}

		/// <summary>
		/// Disabled state is checked explicitly, so a disabled node changes nothing. Enable is set
		/// to the opposite of the current checkmark, and the whole info object is written back.
		/// </summary>
		private void AudioAutomaticGainControlmenuNode1_Click(object sender, DaldeRix.Skins.RealClickEventArgs e)
		{
			if (!AudioAutomaticGainControlmenuNode1.IsDisabled)
			{
				AutomaticGainControlInfo agci = AutomaticGainControlInfo.Get();
				agci.m_Enable = !AudioAutomaticGainControlmenuNode1.IsChecked;
				AutomaticGainControlInfo.Set(agci);
			}
		}

		private void MainOptionsMenu_Opening(object sender, OpeningEventArgs e)
		{
			// The first opening fills the text's format placeholder with the minimum delay in
			// whole minutes: 90.7 minutes truncates to 90. The flag stops a second Format, because
			// the placeholder is gone after the first.
			if (!m_bOptionsInted)
			{
				TimerMenuNode.Text = string.Format(TimerMenuNode.Text, (int)ApiWrapper.Instance.m_SleepTimer.m_MinDelay.TotalMinutes);
				m_bOptionsInted = true;
			}
			// The check is refreshed on every opening, since the timer mode can change elsewhere.
			TimerMenuNode.IsChecked = (ApiWrapper.Instance.m_SleepTimer.m_Mode != SleepTimer.EMode.Off);
		}

		private void Ratio_X_menuNode_Click(object sender, RealClickEventArgs e)
		{
			// The ifs run in sequence and each tests its own node; a sender matching none of them
			// keeps Auto.
			EDisplaySize ds = EDisplaySize.Auto;
			if (sender == Ratio_Auto_menuNode)
			{
				ds = EDisplaySize.Auto;
			}
			if (sender == Ratio_4_3_menuNode)
			{
				ds = EDisplaySize.Ratio_4_3;
			}
			if (sender == Ration_16_9_menuNode)
			{
				ds = EDisplaySize.Ratio_16_9;
			}
			if (sender == Ratio_Free_menuNode)
			{
				ds = EDisplaySize.Free;
			}
			e.IsRealClick = true;
			ApiWrapper.Instance.SetDisplaySize(ApiWrapper.Instance.m_pInterfaceApi.ActionList_GetCurrentGraph(), ds);
		}

		private void VideoRatioMenuNode_Opening(object sender, OpeningEventArgs e)
		{
			IsGraphAction gr = ApiWrapper.Instance.m_pInterfaceApi.ActionList_GetCurrentGraph();
			IsVideo vd = (gr == null) ? null : gr.Video_GetInterface();
			// With no graph or no video interface, Auto is shown as checked.
			EDisplaySize ds = (vd == null) ? EDisplaySize.Auto : vd.DisplaySize_Get();
			Ratio_Auto_menuNode.IsChecked = ds == EDisplaySize.Auto;
			Ratio_4_3_menuNode.IsChecked = ds == EDisplaySize.Ratio_4_3;
			Ration_16_9_menuNode.IsChecked = ds == EDisplaySize.Ratio_16_9;
			Ratio_Free_menuNode.IsChecked = ds == EDisplaySize.Free;
		}

		private void VideoLetterBoxMenuNode1_Opening(object sender, OpeningEventArgs e)
		{
			IsGraphAction gr = ApiWrapper.Instance.m_pInterfaceApi.ActionList_GetCurrentGraph();
			// An early return leaves the marks from the previous opening unchanged.
			if (gr == null)
			{
				return;
			}
			IsVideo vd = gr.Video_GetInterface();
			if (vd == null)
			{
				return;
			}
			ELetterBox lb = vd.LetterBox_Get();
			// SuperZoom is enabled only when bit 2 of the capability value is set. A value of 3
			// gives 3 & 2 = 2, which enables it; a value of 1 gives 0, which disables it.
			VideoLetterBoxSupperZoomMenuNode1menuNode1.IsDisabled = (ApiWrapper.Instance.m_pInterfaceApi.ActionList_GetCapability(eCapability.VIDEO_LETTER_BOX_SUPERZOOM) & 2) != 2;
			VideoLetterBoxNoneMenuNode1.IsChecked = lb == ELetterBox.None;
			VideoLetterBox43MenuNode1.IsChecked = lb == ELetterBox.Ratio_4_3;
			VideoLetterBox169MenuNode1.IsChecked = lb == ELetterBox.Ratio_16_9;
			VideoLetterBox1610MenuNode1.IsChecked = lb == ELetterBox.Ratio_16_10;
			VideoLetterBoxSupperZoomMenuNode1menuNode1.IsChecked = lb == ELetterBox.SuperZoom;
		}

		private void VideoLetterBoxXXXMenuNode1_Click(object sender, RealClickEventArgs e)
		{
			// Without a graph the handler returns before marking the click real.
			IsGraphAction gr = ApiWrapper.Instance.m_pInterfaceApi.ActionList_GetCurrentGraph();
			if (gr == null)
			{
				return;
			}
			// None is the fallback when the sender matches no letterbox node.
			ELetterBox lb = ELetterBox.None;
			if (sender == VideoLetterBoxNoneMenuNode1)
			{
				lb = ELetterBox.None;
			}
			if (sender == VideoLetterBox43MenuNode1)
			{
				lb = ELetterBox.Ratio_4_3;
			}
			if (sender == VideoLetterBox169MenuNode1)
			{
				lb = ELetterBox.Ratio_16_9;
			}
			if (sender == VideoLetterBox1610MenuNode1)
			{
				lb = ELetterBox.Ratio_16_10;
			}
			if (sender == VideoLetterBoxSupperZoomMenuNode1menuNode1)
			{
				lb = ELetterBox.SuperZoom;
			}
			e.IsRealClick = true;
			ApiWrapper.Instance.SetLetterBox(gr, lb);
		}

		private void MainVideoMenu_Opening(object sender, OpeningEventArgs e)
		{
			IsGraphAction gr = ApiWrapper.Instance.m_pInterfaceApi.ActionList_GetCurrentGraph();
			if (gr == null)
			{
				return;
			}
			IsVideo vd = gr.Video_GetInterface();
			if (vd == null)
			{
				return;
			}
			Video3DmenuNode1.IsChecked = vd.Video3D_Get() == EVideo3D.STEREO_3D;
			// Uses the same bit-2 capability test as SuperZoom. The 3D check and disabled marks
			// are skipped when there is no graph or no video interface.
			Video3DmenuNode1.IsDisabled = (ApiWrapper.Instance.m_pInterfaceApi.ActionList_GetCapability(eCapability.VIDEO_3D) & 2) != 2;
		}

		private void Video3DmenuNode1_Click(object sender, DaldeRix.Skins.RealClickEventArgs e)
		{
			ApiWrapper.Instance.DoAction("NipMenuSwitch3Dleftright");
		}

		protected override void Dispose( bool disposing )
		{
			// The components container is disposed only on an explicit dispose, and the base
			// always runs last.
			if( disposing )
			{

				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		private SkinLabel CaptionLabel1;
		private DaldeRix.Skins.MenuView MenuView;
		private string m_SaveMainMenuCaption;
		/// <summary>
		/// Becomes true after the timer text has been formatted once.
		/// </summary>
		private bool m_bOptionsInted;
		private System.ComponentModel.Container components = null;
	}
}
