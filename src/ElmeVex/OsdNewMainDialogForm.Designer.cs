using DaldeRix.Skins;
using DaldeRix.Skins.Menu;

namespace ElmeVex
{
  public partial class OSDNewMainDialogForm
  {
    private System.ComponentModel.IContainer components = null;

    private MenuNode
      MainChannelListMenuNode,
        MainInformationMenuNode,
          MainServiceMenuNode,
							ServiceRecordmenuNode,
							ServiceEpgMenuNode,
							ServiceTeletextMenuNode,

							SepMenuNode7,
							ServiceReturnMenuNode,
            SepMenuNode9,
						  Ratio_Auto_menuNode,
						  Ratio_4_3_menuNode,
						  Ration_16_9_menuNode,
						  Ratio_Free_menuNode,
						  SepMenuNode15,
						  Ratio_Return_MenuNode,
          VideoZoomMenuNode,
        MainExitMenuNode,
        PipMenuNode,
        OpenFileMenuNode,
				MainVideoMenuNode,
										VideoLetterBoxNoneMenuNode1,
										VideoLetterBox43MenuNode1,
										VideoLetterBox169MenuNode1,
										VideoLetterBox1610MenuNode1,
							            VideoLetterBoxSupperZoomMenuNode1menuNode1,
										VideoLetterBoxSepMenuNode1,
										VideoLetterBoxReturnMenuNode1,
							  Video3DmenuNode1,
							  SepMenuNode12,
							  VideoReturnMenuNode1,
							  SepmenuNode16,
							  AudioAutomaticGainControlmenuNode1,
							  SepmenuNode17,
							  AudioReturnmenuNode1,
        SepmenuNode121,
        SubtitlesDisabledMenuNode,
        SubmenuNode17,
        SubtitlesReturnMenuNode1,

        MainOptionsMenuNode,
        TimerMenuNode,
        SepMenuNode14,
        OptionsReturnMenuNode,

        SepMenuNode1;
    // the small menu (OSDNewSmallMainDialogForm) shows one of these sub menus
    internal MenuNode VideoRatioMenuNode, VideoLetterBoxMenuNode1, MainAudioMenuNode, MainSubtitlesMenuNode;


    internal MenuView MenuView;
    internal static MenuView MenuViewForEditor = null;
    private SkinLabel CaptionLabel1;

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager ( typeof ( OSDNewMainDialogForm ) );
      MainChannelListMenuNode = new MenuNode();
      MainInformationMenuNode = new MenuNode();
      MainServiceMenuNode = new MenuNode();
      ServiceRecordmenuNode = new MenuNode();
      ServiceEpgMenuNode = new MenuNode();
      ServiceTeletextMenuNode = new MenuNode();
      SepMenuNode7 = new MenuNode();
      ServiceReturnMenuNode = new MenuNode();
      SepMenuNode9 = new MenuNode();
      VideoRatioMenuNode = new MenuNode();
      Ratio_Auto_menuNode = new MenuNode();
      Ratio_4_3_menuNode = new MenuNode();
      Ration_16_9_menuNode = new MenuNode();
      Ratio_Free_menuNode = new MenuNode();
      SepMenuNode15 = new MenuNode();
      Ratio_Return_MenuNode = new MenuNode();
      VideoZoomMenuNode = new MenuNode();
      MainExitMenuNode = new MenuNode();
      MenuView = new MenuView();
      PipMenuNode = new MenuNode();
      OpenFileMenuNode = new MenuNode();
      MainVideoMenuNode = new MenuNode();
      VideoLetterBoxMenuNode1 = new MenuNode();
      VideoLetterBoxNoneMenuNode1 = new MenuNode();
      VideoLetterBox43MenuNode1 = new MenuNode();
      VideoLetterBox169MenuNode1 = new MenuNode();
      VideoLetterBox1610MenuNode1 = new MenuNode();
      VideoLetterBoxSupperZoomMenuNode1menuNode1 = new MenuNode();
      VideoLetterBoxSepMenuNode1 = new MenuNode();
      VideoLetterBoxReturnMenuNode1 = new MenuNode();
      Video3DmenuNode1 = new MenuNode();
      SepMenuNode12 = new MenuNode();
      VideoReturnMenuNode1 = new MenuNode();
      MainAudioMenuNode = new MenuNode();
      SepmenuNode16 = new MenuNode();
      AudioAutomaticGainControlmenuNode1 = new MenuNode();
      SepmenuNode17 = new MenuNode();
      AudioReturnmenuNode1 = new MenuNode();
      MainSubtitlesMenuNode = new MenuNode();
      SepmenuNode121 = new MenuNode();
      SubtitlesDisabledMenuNode = new MenuNode();
      SubmenuNode17 = new MenuNode();
      SubtitlesReturnMenuNode1 = new MenuNode();
      MainOptionsMenuNode = new MenuNode();
      TimerMenuNode = new MenuNode();
      SepMenuNode14 = new MenuNode();
      OptionsReturnMenuNode = new MenuNode();
      SepMenuNode1 = new MenuNode();
      CaptionLabel1 = new SkinLabel();
      SuspendLayout();
      // 
      // MainChannelListMenuNode
      // 
      MainChannelListMenuNode.Digit = 1;
      MainChannelListMenuNode.Name = "ssChannels";
      resources.ApplyResources ( MainChannelListMenuNode, "ssChannels" );
      MainChannelListMenuNode.Click += MainChannelListMenuNode_Click;
      // 
      // MainInformationMenuNode
      // 
      MainInformationMenuNode.Digit = 4;
      MainInformationMenuNode.Name = "ssEpgSchedule";
      resources.ApplyResources ( MainInformationMenuNode, "ssEpgSchedule" );
      MainInformationMenuNode.Click += ServiceRecordmenuNode_Click;
      // 
      // MainServiceMenuNode
      // 
      MainServiceMenuNode.Digit = 5;
      MainServiceMenuNode.Name = "ssService";
      MainServiceMenuNode.Nodes.AddRange ( new MenuNode[]
      {
        ServiceRecordmenuNode,
        ServiceEpgMenuNode,
        ServiceTeletextMenuNode,
        SepMenuNode7,
        ServiceReturnMenuNode
      } );
      resources.ApplyResources ( MainServiceMenuNode, "ssService" );
      // 
      // ServiceRecordmenuNode
      // 
      ServiceRecordmenuNode.Digit = 1;
      ServiceRecordmenuNode.Name = "ssOsdServiceRecord";
      resources.ApplyResources ( ServiceRecordmenuNode, "ssOsdServiceRecord" );
      ServiceRecordmenuNode.Click += PipMenuNode_Click;
      // 
      // ServiceEpgMenuNode
      // 
      ServiceEpgMenuNode.Digit = 2;
      ServiceEpgMenuNode.Name = "ssEpgSchedule";
      resources.ApplyResources ( ServiceEpgMenuNode, "ssEpgSchedule" );
      ServiceEpgMenuNode.Click += MainInformationMenuNode_Click;
      // 
      // ServiceTeletextMenuNode
      // 
      ServiceTeletextMenuNode.Digit = 3;
      ServiceTeletextMenuNode.Name = "ssTeletext";
      resources.ApplyResources ( ServiceTeletextMenuNode, "ssTeletext" );
      ServiceTeletextMenuNode.Click += ServiceTeletextMenuNode_Click;
      // 
      // SepMenuNode7
      // 
      SepMenuNode7.Name = "SepMenuNode7";
      resources.ApplyResources ( SepMenuNode7, "SepMenuNode6" );
      SepMenuNode7.Type = MenuNodeType.Separator;
      // 
      // ServiceReturnMenuNode
      // 
      ServiceReturnMenuNode.Digit = 0;
      ServiceReturnMenuNode.Name = "ssOsdReturn";
      resources.ApplyResources ( ServiceReturnMenuNode, "ssOsdReturn" );
      ServiceReturnMenuNode.Type = MenuNodeType.Leaf;
      // 
      // SepMenuNode9
      // 
      SepMenuNode9.Name = "SepMenuNode9";
      resources.ApplyResources ( SepMenuNode9, "SepMenuNode8" );
      SepMenuNode9.Type = MenuNodeType.Separator;
      // 
      // VideoRatioMenuNode
      // 
      VideoRatioMenuNode.Digit = 1;
      VideoRatioMenuNode.Name = "ssVideoRatio";
      VideoRatioMenuNode.Nodes.AddRange ( new MenuNode[]
      {
        Ratio_Auto_menuNode,
        Ratio_4_3_menuNode,
        Ration_16_9_menuNode,
        Ratio_Free_menuNode,
        SepMenuNode15,
        Ratio_Return_MenuNode
      } );
      resources.ApplyResources ( VideoRatioMenuNode, "ssVideoRatio" );
      VideoRatioMenuNode.Opening += VideoRatioMenuNode_Opening;
      // 
      // Ratio_Auto_menuNode
      // 
      Ratio_Auto_menuNode.Digit = 1;
      Ratio_Auto_menuNode.Name = "ssVideoAuto";
      resources.ApplyResources ( Ratio_Auto_menuNode, "ssVideoAuto" );
      Ratio_Auto_menuNode.Click += Ratio_MenuNode_Click;
      // 
      // Ratio_4_3_menuNode
      // 
      Ratio_4_3_menuNode.Digit = 2;
      Ratio_4_3_menuNode.Name = "ssVideo4:3";
      resources.ApplyResources ( Ratio_4_3_menuNode, "ssVideo4:3" );
      Ratio_4_3_menuNode.Click += Ratio_MenuNode_Click;
      // 
      // Ration_16_9_menuNode
      // 
      Ration_16_9_menuNode.Digit = 3;
      Ration_16_9_menuNode.Name = "ssVideoFreev16:9";
      resources.ApplyResources ( Ration_16_9_menuNode, "ssVideoFreev16:9" );
      Ration_16_9_menuNode.Click += Ratio_MenuNode_Click;
      // 
      // Ratio_Free_menuNode
      // 
      Ratio_Free_menuNode.Digit = 4;
      Ratio_Free_menuNode.Name = "ssVideoFreev16:10";
      resources.ApplyResources ( Ratio_Free_menuNode, "ssVideoFreev16:10" );
      Ratio_Free_menuNode.Click += Ratio_MenuNode_Click;
      // 
      // SepMenuNode15
      // 
      SepMenuNode15.Name = "SepMenuNode15";
      resources.ApplyResources ( SepMenuNode15, "SepMenuNode6" );
      SepMenuNode15.Type = MenuNodeType.Separator;
      // 
      // Ratio_Return_MenuNode
      // 
      Ratio_Return_MenuNode.Digit = 0;
      Ratio_Return_MenuNode.Name = "ssOsdReturn";
      resources.ApplyResources ( Ratio_Return_MenuNode, "ssOsdReturn" );
      Ratio_Return_MenuNode.Type = MenuNodeType.Leaf;
      Ratio_Return_MenuNode.Click += ReturnToMain_Click;
      // 
      // VideoZoomMenuNode
      // 
      VideoZoomMenuNode.Digit = 2;
      VideoZoomMenuNode.Name = "ssZoom";
      resources.ApplyResources ( VideoZoomMenuNode, "ssZoom" );
      VideoZoomMenuNode.Click += MainServiceMenuNode_Click;
      // 
      // MainExitMenuNode
      // 
      MainExitMenuNode.Digit = 0;
      MainExitMenuNode.Name = "TestMenuNode2";
      resources.ApplyResources ( MainExitMenuNode, "TestMenuNode2" );
      MainExitMenuNode.Click += RealClickMenuNode_Click;
      // 
      // MenuView
      // 
      resources.ApplyResources ( MenuView, "MenuView" );
      MenuView.Name = "MenuView";
      MenuView.Nodes.AddRange ( new MenuNode[]
      {
        MainChannelListMenuNode,
        PipMenuNode,
        OpenFileMenuNode,
        MainInformationMenuNode,
        MainServiceMenuNode,
        SepMenuNode9,
        MainVideoMenuNode,
        MainAudioMenuNode,
        MainSubtitlesMenuNode,
        MainOptionsMenuNode,
        SepMenuNode1,
        MainExitMenuNode
      } );
      MenuView.Style.MainMenu.Disabled.DigitFont = new System.Drawing.Font ( "Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 204 ) ) );
      MenuView.Style.MainMenu.Disabled.ForeColor = System.Drawing.SystemColors.ControlDark;
      MenuView.Style.MainMenu.Disabled.Shadow = false;
      MenuView.Style.MainMenu.Normal.Font = new System.Drawing.Font ( "Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( (byte)( 204 ) ) );
      MenuView.Style.MainMenu.Normal.Shadow = false;
      MenuView.Style.MainMenu.Selected.Font = new System.Drawing.Font ( "Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( (byte)( 204 ) ) );
      MenuView.Style.MainMenu.Selected.Shadow = false;
      MenuView.Style.SmallMenu.Disabled.ForeColor = System.Drawing.SystemColors.ControlDark;
      MenuView.Style.SmallMenu.Disabled.Shadow = false;
      MenuView.Style.SubMenu.Disabled.DigitColor = System.Drawing.SystemColors.ControlText;
      MenuView.Style.SubMenu.Disabled.ForeColor = System.Drawing.SystemColors.ControlDark;
      MenuView.Style.SubMenu.Disabled.Shadow = false;
      MenuView.Style.SubMenu.Normal.Font = new System.Drawing.Font ( "Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( (byte)( 204 ) ) );
      MenuView.Style.SubMenu.Normal.Shadow = false;
      MenuView.Style.SubMenu.Selected.Font = new System.Drawing.Font ( "Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( (byte)( 204 ) ) );
      MenuView.Style.SubMenu.Selected.Shadow = false;
      MenuView.SelectedNodeChanged += MenuView_SelectedNodeChanged;
      // 
      // PipMenuNode
      // 
      PipMenuNode.Digit = 2;
      PipMenuNode.Name = "TestMenuNode2";
      resources.ApplyResources ( PipMenuNode, "PIP" );
      PipMenuNode.Click += MainExitMenuNode_Click;
      // 
      // OpenFileMenuNode
      // 
      OpenFileMenuNode.Digit = 3;
      OpenFileMenuNode.IsDisabled = true;
      OpenFileMenuNode.Name = "OpenFileMenuNode";
      resources.ApplyResources ( OpenFileMenuNode, "OpenFileMenuNode" );
      // 
      // MainVideoMenuNode
      // 
      MainVideoMenuNode.Digit = 6;
      MainVideoMenuNode.Name = "ssVideo";
      MainVideoMenuNode.Nodes.AddRange ( new MenuNode[]
      {
        VideoRatioMenuNode,
        VideoZoomMenuNode,
        VideoLetterBoxMenuNode1,
        Video3DmenuNode1,
        SepMenuNode12,
        VideoReturnMenuNode1
      } );
      resources.ApplyResources ( MainVideoMenuNode, "ssVideo" );
      MainVideoMenuNode.Opening += Video3DmenuNode1_Opening;
      // 
      // VideoLetterBoxMenuNode1
      // 
      VideoLetterBoxMenuNode1.Digit = 3;
      VideoLetterBoxMenuNode1.Name = "ssVideoLetterBox";
      VideoLetterBoxMenuNode1.Nodes.AddRange ( new MenuNode[]
      {
        VideoLetterBoxNoneMenuNode1,
        VideoLetterBox43MenuNode1,
        VideoLetterBox169MenuNode1,
        VideoLetterBox1610MenuNode1,
        VideoLetterBoxSupperZoomMenuNode1menuNode1,
        VideoLetterBoxSepMenuNode1,
        VideoLetterBoxReturnMenuNode1
      } );
      resources.ApplyResources ( VideoLetterBoxMenuNode1, "ssVideoLetterBox" );
      VideoLetterBoxMenuNode1.Opening += VideoLetterBoxMenuNode1_Opening;
      // 
      // VideoLetterBoxNoneMenuNode1
      // 
      VideoLetterBoxNoneMenuNode1.Digit = 1;
      VideoLetterBoxNoneMenuNode1.Name = "ssVideoLetterBoxNone";
      resources.ApplyResources ( VideoLetterBoxNoneMenuNode1, "ssVideoLetterBoxNone" );
      VideoLetterBoxNoneMenuNode1.Click += VideoLetterBoxSubMenu1_Click;
      // 
      // VideoLetterBox43MenuNode1
      // 
      VideoLetterBox43MenuNode1.Digit = 2;
      VideoLetterBox43MenuNode1.Name = "ssVideoLetterBox4:3";
      resources.ApplyResources ( VideoLetterBox43MenuNode1, "ssVideoLetterBox4:3" );
      VideoLetterBox43MenuNode1.Click += VideoLetterBoxSubMenu1_Click;
      // 
      // VideoLetterBox169MenuNode1
      // 
      VideoLetterBox169MenuNode1.Digit = 3;
      VideoLetterBox169MenuNode1.Name = "ssVideoLetterBox16:9";
      resources.ApplyResources ( VideoLetterBox169MenuNode1, "ssVideoLetterBox16:9" );
      VideoLetterBox169MenuNode1.Click += VideoLetterBoxSubMenu1_Click;
      // 
      // VideoLetterBox1610MenuNode1
      // 
      VideoLetterBox1610MenuNode1.Digit = 4;
      VideoLetterBox1610MenuNode1.Name = "ssVideoLetterBox16:10";
      resources.ApplyResources ( VideoLetterBox1610MenuNode1, "ssVideoLetterBox16:10" );
      VideoLetterBox1610MenuNode1.Click += VideoLetterBoxSubMenu1_Click;
      // 
      // VideoLetterBoxSupperZoomMenuNode1menuNode1
      // 
      VideoLetterBoxSupperZoomMenuNode1menuNode1.Digit = 8;
      VideoLetterBoxSupperZoomMenuNode1menuNode1.Name = "ssVideoLetterBoxSupperZoom";
      resources.ApplyResources ( VideoLetterBoxSupperZoomMenuNode1menuNode1, "ssVideoLetterBoxSupperZoom" );
      VideoLetterBoxSupperZoomMenuNode1menuNode1.Click += VideoLetterBoxSubMenu1_Click;
      // 
      // VideoLetterBoxSepMenuNode1
      // 
      VideoLetterBoxSepMenuNode1.Name = "VideoLetterBoxSepMenuNode3";
      resources.ApplyResources ( VideoLetterBoxSepMenuNode1, "VideoLetterBoxSepMenuNode3" );
      VideoLetterBoxSepMenuNode1.Type = MenuNodeType.Separator;
      // 
      // VideoLetterBoxReturnMenuNode1
      // 
      VideoLetterBoxReturnMenuNode1.Digit = 0;
      VideoLetterBoxReturnMenuNode1.Name = "ssOsdReturn";
      resources.ApplyResources ( VideoLetterBoxReturnMenuNode1, "ssOsdReturn" );
      VideoLetterBoxReturnMenuNode1.Type = MenuNodeType.Leaf;
      VideoLetterBoxReturnMenuNode1.Click += ReturnToMain_Click;
      // 
      // Video3DmenuNode1
      // 
      Video3DmenuNode1.Digit = 4;
      Video3DmenuNode1.Name = "ss3DVideo";
      resources.ApplyResources ( Video3DmenuNode1, "ss3DVideo" );
      Video3DmenuNode1.Click += Video3DmenuNode1_Click;
      // 
      // SepMenuNode12
      // 
      SepMenuNode12.Name = "SepMenuNode6";
      resources.ApplyResources ( SepMenuNode12, "SepMenuNode6" );
      SepMenuNode12.Type = MenuNodeType.Separator;
      // 
      // VideoReturnMenuNode1
      // 
      VideoReturnMenuNode1.Digit = 0;
      VideoReturnMenuNode1.Name = "ssOsdReturn";
      resources.ApplyResources ( VideoReturnMenuNode1, "ssOsdReturn" );
      VideoReturnMenuNode1.Type = MenuNodeType.Leaf;
      // 
      // MainAudioMenuNode
      // 
      MainAudioMenuNode.Digit = 7;
      MainAudioMenuNode.Name = "ssAudio";
      MainAudioMenuNode.Nodes.AddRange ( new MenuNode[]
      {
        SepmenuNode16,
        AudioAutomaticGainControlmenuNode1,
        SepmenuNode17,
        AudioReturnmenuNode1
      } );
      resources.ApplyResources ( MainAudioMenuNode, "ssAudio" );
      MainAudioMenuNode.Opening += MainAudioMenuNode_Opening;
      // 
      // SepmenuNode16
      // 
      SepmenuNode16.Name = "SepMenuNode6";
      resources.ApplyResources ( SepmenuNode16, "SepMenuNode6" );
      SepmenuNode16.Type = MenuNodeType.Separator;
      // 
      // AudioAutomaticGainControlmenuNode1
      // 
      AudioAutomaticGainControlmenuNode1.Digit = 9;
      AudioAutomaticGainControlmenuNode1.Name = "SystemParamEditor_AgcEnable";
      resources.ApplyResources ( AudioAutomaticGainControlmenuNode1, "SystemParamEditor_AgcEnable" );
      AudioAutomaticGainControlmenuNode1.Click += AudioAutomaticGainControlmenuNode1_Click;
      // 
      // SepmenuNode17
      // 
      SepmenuNode17.Name = "SepMenuNode6";
      resources.ApplyResources ( SepmenuNode17, "SepMenuNode6" );
      SepmenuNode17.Type = MenuNodeType.Separator;
      // 
      // AudioReturnmenuNode1
      // 
      AudioReturnmenuNode1.Digit = 0;
      AudioReturnmenuNode1.Name = "ssOsdReturn";
      resources.ApplyResources ( AudioReturnmenuNode1, "ssOsdReturn" );
      AudioReturnmenuNode1.Type = MenuNodeType.Leaf;
      AudioReturnmenuNode1.Click += ReturnToMain_Click;
      // 
      // MainSubtitlesMenuNode
      // 
      MainSubtitlesMenuNode.Digit = 8;
      MainSubtitlesMenuNode.Name = "ssSubtitles";
      MainSubtitlesMenuNode.Nodes.AddRange ( new MenuNode[]
      {
        SepmenuNode121,
        SubtitlesDisabledMenuNode,
        SubmenuNode17,
        SubtitlesReturnMenuNode1
      } );
      resources.ApplyResources ( MainSubtitlesMenuNode, "ssSubtitles" );
      MainSubtitlesMenuNode.Opening += MainSubtitlesMenuNode_Opening;
      // 
      // SepmenuNode121
      // 
      SepmenuNode121.Name = "ssChannels";
      resources.ApplyResources ( SepmenuNode121, "SepMenuNode6" );
      SepmenuNode121.Type = MenuNodeType.Separator;
      // 
      // SubtitlesDisabledMenuNode
      // 
      SubtitlesDisabledMenuNode.Digit = 9;
      SubtitlesDisabledMenuNode.Name = "ssOsdSubtitlesDisable";
      resources.ApplyResources ( SubtitlesDisabledMenuNode, "ssOsdSubtitlesDisable" );
      SubtitlesDisabledMenuNode.Click += SubtitleMenuNodes_Click;
      // 
      // SubmenuNode17
      // 
      SubmenuNode17.Name = "SepMenuNode6";
      resources.ApplyResources ( SubmenuNode17, "SepMenuNode6" );
      SubmenuNode17.Type = MenuNodeType.Separator;
      // 
      // SubtitlesReturnMenuNode1
      // 
      SubtitlesReturnMenuNode1.Digit = 0;
      SubtitlesReturnMenuNode1.Name = "ssOsdReturn";
      resources.ApplyResources ( SubtitlesReturnMenuNode1, "ssOsdReturn" );
      SubtitlesReturnMenuNode1.Type = MenuNodeType.Leaf;
      SubtitlesReturnMenuNode1.Click += ReturnToMain_Click;
      // 
      // MainOptionsMenuNode
      // 
      MainOptionsMenuNode.Digit = 9;
      MainOptionsMenuNode.Name = "ssOptions";
      MainOptionsMenuNode.Nodes.AddRange ( new MenuNode[]
      {
        TimerMenuNode,
        SepMenuNode14,
        OptionsReturnMenuNode
      } );
      resources.ApplyResources ( MainOptionsMenuNode, "ssOptions" );
      MainOptionsMenuNode.Opening += MainOptionsMenuNode_Opening;
      // 
      // TimerMenuNode
      // 
      TimerMenuNode.Digit = 1;
      TimerMenuNode.Name = "ssOsdTimer";
      resources.ApplyResources ( TimerMenuNode, "ssOsdTimer" );
      TimerMenuNode.Click += TimerMenuNode_Click;
      // 
      // SepMenuNode14
      // 
      SepMenuNode14.Name = "SepMenuNode6";
      resources.ApplyResources ( SepMenuNode14, "SepMenuNode6" );
      SepMenuNode14.Type = MenuNodeType.Separator;
      // 
      // OptionsReturnMenuNode
      // 
      OptionsReturnMenuNode.Digit = 0;
      OptionsReturnMenuNode.Name = "ssOsdReturn";
      resources.ApplyResources ( OptionsReturnMenuNode, "ssOsdReturn" );
      OptionsReturnMenuNode.Type = MenuNodeType.Leaf;
      // 
      // SepMenuNode1
      // 
      SepMenuNode1.Name = "SepMenuNode6";
      resources.ApplyResources ( SepMenuNode1, "SepMenuNode6" );
      SepMenuNode1.Type = MenuNodeType.Separator;
      // 
      // CaptionLabel1
      // 
      CaptionLabel1.BackColor = System.Drawing.Color.DeepSkyBlue;
      resources.ApplyResources ( CaptionLabel1, "CaptionLabel1" );
      CaptionLabel1.Name = "CaptionLabel1";
      // 
      // OSDNewMainDialogForm
      // 
      resources.ApplyResources ( this, "$this" );
      Controls.Add ( MenuView );
      Controls.Add ( CaptionLabel1 );
      Left = 170;
      Name = "OSDNewMainDialogForm";
      Top = 50;
      ResumeLayout ( false );
    }

  }
}
