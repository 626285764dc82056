using System.Drawing;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System;
using ProgDvbNet.Controls;
using Microsoft.Win32;
using System.Web;
using ProgDvbNet.Proxy;
using ElmeVex;
using ProgDvbNet.Tools;
using ElmeVex.Properties;
using ProgDvbNet.Drawing;
using ProgDvbNet.Skins;
using ProgDvbNet.Network;
using ProgDvbNet.IPTV;
using ElmeVex.Code;
using ElmeVex.Providers;
using DaldeRix;


namespace ElmeVex
{
	public partial class AudioVideoSettingsForm : Form
	{
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ElmeVex.AudioVideoSettingsForm));
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.ApplyButton2 = new System.Windows.Forms.Button();
			this.CancelButton2 = new System.Windows.Forms.Button();
			this.OkButton2 = new System.Windows.Forms.Button();
			this.DefaultButton2 = new System.Windows.Forms.Button();
			this.MainTabPage = new System.Windows.Forms.TabPage();
			this.MainNoGraphCheckBox3 = new System.Windows.Forms.CheckBox();
			this.MultiChannelStrategyComboBox1 = new System.Windows.Forms.ComboBox();
			this.MultiChannel_TS_Strategy_Label1 = new System.Windows.Forms.Label();
			this.SpeedOfChannelChangingComboBox1 = new System.Windows.Forms.ComboBox();
			this.SpeedOfChannelChanginglabel1 = new System.Windows.Forms.Label();
			this.DemultiplexorLabel8 = new System.Windows.Forms.Label();
			this.DemuxComboBox1 = new System.Windows.Forms.ComboBox();
			this.InterfaceModeGroupBox9 = new System.Windows.Forms.GroupBox();
			this.ShowToolTipsCheckBox1 = new System.Windows.Forms.CheckBox();
			this.SimpleInterfaceModeRadioButton1 = new System.Windows.Forms.RadioButton();
			this.AdvancedInterfaceModeRadioButton1 = new System.Windows.Forms.RadioButton();
			this.InterfacetabPage1 = new System.Windows.Forms.TabPage();
			this.UiSnap2DesktopBorderCheckBox = new System.Windows.Forms.CheckBox();
			this.UiDisplayComboBox1 = new System.Windows.Forms.ComboBox();
			this.UiDisplayLabel1 = new System.Windows.Forms.Label();
			this.UiAutoHideSecondsLabel1 = new System.Windows.Forms.Label();
			this.UiAutoHidePanelsNumericUpDown1 = new System.Windows.Forms.NumericUpDown();
			this.UiAutohidePanelsTimeLabel1 = new System.Windows.Forms.Label();
			this.UiMenuInRightcheckBox1 = new System.Windows.Forms.CheckBox();
			this.UiScaleNumericUpDown1 = new System.Windows.Forms.NumericUpDown();
			this.UiScaleLabel1 = new System.Windows.Forms.Label();
			this.UiDisableScreenSaverModeComboBox1 = new System.Windows.Forms.ComboBox();
			this.UiDisableScreenSaverModeLabel1 = new System.Windows.Forms.Label();
			this.UIStartUpGroupBox3 = new System.Windows.Forms.GroupBox();
			this.UiRestoreWindowModecheckBox1 = new System.Windows.Forms.CheckBox();
			this.UiSetLastChannelCheckBox1 = new System.Windows.Forms.CheckBox();
			this.UiAnimationCheckBox1 = new System.Windows.Forms.CheckBox();
			this.GuiSkinComboBox1 = new System.Windows.Forms.ComboBox();
			this.GuiLanguageComboBox1 = new System.Windows.Forms.ComboBox();
			this.GuiLanguagelabel1 = new System.Windows.Forms.Label();
			this.GuiSkinChangebutton1 = new System.Windows.Forms.Button();
			this.GuiSkinLabel1 = new System.Windows.Forms.Label();
			this.ShowIconInTaskBar2 = new System.Windows.Forms.CheckBox();
			this.MinimizeTrayBarCheckBox2 = new System.Windows.Forms.CheckBox();
			this.ControlsTabPage1 = new System.Windows.Forms.TabPage();
			this.UiSearchChannelOblyByNumberCheckBox3 = new System.Windows.Forms.CheckBox();
			this.CtrlTimeShiftStepUpDown1 = new System.Windows.Forms.NumericUpDown();
			this.CtrlVolumeStepNumericUpDown1 = new System.Windows.Forms.NumericUpDown();
			this.ControlsRcDelaysGroupBox1 = new System.Windows.Forms.GroupBox();
			this.CtrlOneCharTimeLabel3 = new System.Windows.Forms.Label();
			this.CtrlSecondIntervalLabel2 = new System.Windows.Forms.Label();
			this.CtrlRcOneCharTimeNumericUpDown3 = new System.Windows.Forms.NumericUpDown();
			this.CtrlRcAfterSecondNumericUpDown2 = new System.Windows.Forms.NumericUpDown();
			this.CtrlRcAfterFirstNumericUpDown1 = new System.Windows.Forms.NumericUpDown();
			this.CtrlFirstIntervalLabel1 = new System.Windows.Forms.Label();
			this.CtrlTimeShiftSteplabel4 = new System.Windows.Forms.Label();
			this.CtrlCyclicMovingcheckBox1 = new System.Windows.Forms.CheckBox();
			this.CtrlVolumeStepLabel3 = new System.Windows.Forms.Label();
			this.CtrlBindKeysButton1 = new System.Windows.Forms.Button();
			this.CtrlControlModulelabel1 = new System.Windows.Forms.Label();
			this.CtrlRcPluginOptionsButton1 = new System.Windows.Forms.Button();
			this.GuiRemoteControlListComboBox = new System.Windows.Forms.ComboBox();
			this.CtrlSingleClickChnnalSelectCheckBox2 = new System.Windows.Forms.CheckBox();
			this.VideoTabPage1 = new System.Windows.Forms.TabPage();
			this.VideoColortabPage1 = new System.Windows.Forms.TabPage();
			this.BlackBorderColorTextBox1 = new System.Windows.Forms.TextBox();
			this.BalckPerimeterColorLabel2 = new System.Windows.Forms.Label();
			this.ColorProfileLabel = new System.Windows.Forms.Label();
			this.ColorProfileComboBox1 = new System.Windows.Forms.ComboBox();
			this.ResetColorAdjbutton2 = new System.Windows.Forms.Button();
			this.HueTrackBar2 = new System.Windows.Forms.TrackBar();
			this.HuePictureBox4 = new System.Windows.Forms.PictureBox();
			this.SaturationTrackBar2 = new System.Windows.Forms.TrackBar();
			this.SaturationPictureBox3 = new System.Windows.Forms.PictureBox();
			this.ContrastTrackBar2 = new System.Windows.Forms.TrackBar();
			this.ContrastPictureBox2 = new System.Windows.Forms.PictureBox();
			this.BrightnessTrackBar2 = new System.Windows.Forms.TrackBar();
			this.BrightnessPictureBox1 = new System.Windows.Forms.PictureBox();
			this.GeometricalAdjustmentPage1 = new System.Windows.Forms.TabPage();
			this.HighQualityResizeCheckBox1 = new System.Windows.Forms.CheckBox();
			this.AutoDetectRealVideoSizeCheckBox1 = new System.Windows.Forms.CheckBox();
			this.label13nn_ = new System.Windows.Forms.Label();
			this.DisplayRatioCB = new System.Windows.Forms.ComboBox();
			this.label14n_ = new System.Windows.Forms.Label();
			this.CutBorderEdit = new System.Windows.Forms.TextBox();
			this.label13n_ = new System.Windows.Forms.Label();
			this.LetterBoxModeCB = new System.Windows.Forms.ComboBox();
			this.label12_ = new System.Windows.Forms.Label();
			this.MultiMonitorGroupBox1 = new System.Windows.Forms.GroupBox();
			this.PictureOnBothMonitorsCheckBox1 = new System.Windows.Forms.CheckBox();
			this.PictureOnlyOnMainMonitorCheckBox1 = new System.Windows.Forms.CheckBox();
			this.labelMainDisplay = new System.Windows.Forms.Label();
			this.MonitorsComboBox1 = new System.Windows.Forms.ComboBox();
			this.Video3DtabPage1 = new System.Windows.Forms.TabPage();
			this.Video3DParallaxNumericUpDown = new System.Windows.Forms.NumericUpDown();
			this.Video3DParallaxLabel = new System.Windows.Forms.Label();
			this.Video3DSwappLRCheckBox = new System.Windows.Forms.CheckBox();
			this.Video3DVGlasses = new System.Windows.Forms.Label();
			this.Video3DVMGlassesComboBox1 = new System.Windows.Forms.ComboBox();
			this.Video3DVTypeLabel = new System.Windows.Forms.Label();
			this.Video3DHint = new System.Windows.Forms.Label();
			this.Video3DVMTypeComboBox1 = new System.Windows.Forms.ComboBox();
			this.Video3DVMComboBox1 = new System.Windows.Forms.ComboBox();
			this.Video3DVMlabel1 = new System.Windows.Forms.Label();
			this.VideoCodecsTabPage1 = new System.Windows.Forms.TabPage();
			this.VideoPostProcessorOptionsButton4 = new System.Windows.Forms.Button();
			this.VideoPostProcessorComboBox1 = new System.Windows.Forms.ComboBox();
			this.VideoPostProcessorlabel1 = new System.Windows.Forms.Label();
			this.VideoRendererComboBox1 = new System.Windows.Forms.ComboBox();
			this.VideoRendererLabel1 = new System.Windows.Forms.Label();
			this.VideoCodecSelectionComboBox1 = new System.Windows.Forms.ComboBox();
			this.VideoCodecsListView1 = new System.Windows.Forms.ListView();
			this.VideoCodecsLvNamecolumnHeader = new System.Windows.Forms.ColumnHeader();
			this.VideoCodecsLvValuecolumnHeader = new System.Windows.Forms.ColumnHeader();
			this.AudioTabPage = new System.Windows.Forms.TabPage();
			this.AudioSettingstabPage1 = new System.Windows.Forms.TabPage();
			this.AudioDelayMSlabel1 = new System.Windows.Forms.Label();
			this.AudioDelayTextBox1 = new System.Windows.Forms.TextBox();
			this.AudioDelayLabel1 = new System.Windows.Forms.Label();
			this.MuteOnMinimizecheckBox1 = new System.Windows.Forms.CheckBox();
			this.AgcPeriudMslabel8 = new System.Windows.Forms.Label();
			this.AgcPeriudTextBox1 = new System.Windows.Forms.TextBox();
			this.AgcPeriudLabel8 = new System.Windows.Forms.Label();
			this.AgcCheckBox1 = new System.Windows.Forms.CheckBox();
			this.UseAudioProcessorCheckBox1 = new System.Windows.Forms.CheckBox();
			this.AudioCodecstabPage2 = new System.Windows.Forms.TabPage();
			this.Ac3AudioRenderergroupBox2 = new System.Windows.Forms.GroupBox();
			this.Ac3AudioRendererDeviceComboBox1 = new System.Windows.Forms.ComboBox();
			this.Ac3AudioRendererDeviceLabel = new System.Windows.Forms.Label();
			this.Ac3AudioRendererTypeComboBox1 = new System.Windows.Forms.ComboBox();
			this.Ac3AudioRendererTypeLabel = new System.Windows.Forms.Label();
			this.DefaultAudioRendererGroupBox1 = new System.Windows.Forms.GroupBox();
			this.DefaultAudioRendererDeviceComboBox1 = new System.Windows.Forms.ComboBox();
			this.DefaultAudioRendererDeviceLabel2 = new System.Windows.Forms.Label();
			this.DefaultAudioRendererTypeComboBox1 = new System.Windows.Forms.ComboBox();
			this.DefaultAudioRendererTypeLabel1 = new System.Windows.Forms.Label();
			this.AudioCodecSelectionComboBox1 = new System.Windows.Forms.ComboBox();
			this.AudioCodecsListView1 = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.SubtitlesOsdTabPage = new System.Windows.Forms.TabPage();
			this.OsdAutoHidePanelsNumericUpDown2 = new System.Windows.Forms.NumericUpDown();
			this.OsdAutoHidePanelslabel6 = new System.Windows.Forms.Label();
			this.OSDProgTVRecomendlinkLabel1 = new System.Windows.Forms.LinkLabel();
			this.SubtitlesGroupBox1 = new System.Windows.Forms.GroupBox();
			this.OsdSubtitlesDelayUpDown1 = new System.Windows.Forms.NumericUpDown();
			this.OsdSubtitlesSettingsButton1 = new System.Windows.Forms.Button();
			this.OsdSubtitlesDelayMslabel1 = new System.Windows.Forms.Label();
			this.OsdSubtitlesDelaylabel2 = new System.Windows.Forms.Label();
			this.OsdIntervalNumericUpDown22 = new System.Windows.Forms.NumericUpDown();
			this.OsdHideLabelSec2 = new System.Windows.Forms.Label();
			this.OsdHideLabel2 = new System.Windows.Forms.Label();
			this.OsdOldStyleControlCheckBox1 = new System.Windows.Forms.CheckBox();
			this.GuiOSDModeCheckBox1 = new System.Windows.Forms.CheckBox();
			this.OSDHdSkinModeComboBox1 = new System.Windows.Forms.ComboBox();
			this.KeepOSDRatioCheckBox1 = new System.Windows.Forms.CheckBox();
			this.OSDEnabledCheckBox1 = new System.Windows.Forms.CheckBox();
			this.OsdSkinButton = new System.Windows.Forms.Button();
			this.OSDWindowsList2 = new System.Windows.Forms.CheckedListBox();
			this.LngtabPage1 = new System.Windows.Forms.TabPage();
			this.PreferentialAudioFormatComboBox1 = new System.Windows.Forms.ComboBox();
			this.PreferentialAudioFormatlabel2 = new System.Windows.Forms.Label();
			this.SubtitlesLanguagesGroupBox5 = new System.Windows.Forms.GroupBox();
			this.label29 = new System.Windows.Forms.Label();
			this.label30 = new System.Windows.Forms.Label();
			this.LnbSubtitleComboBox2 = new System.Windows.Forms.ComboBox();
			this.LnbSubtitleComboBox3 = new System.Windows.Forms.ComboBox();
			this.label31 = new System.Windows.Forms.Label();
			this.LnbSubtitleComboBox1 = new System.Windows.Forms.ComboBox();
			this.AudioLanguagesGroupBox5 = new System.Windows.Forms.GroupBox();
			this.label28 = new System.Windows.Forms.Label();
			this.label27 = new System.Windows.Forms.Label();
			this.LnbAudioComboBox2 = new System.Windows.Forms.ComboBox();
			this.LnbAudioComboBox3 = new System.Windows.Forms.ComboBox();
			this.label26 = new System.Windows.Forms.Label();
			this.LnbAudioComboBox1 = new System.Windows.Forms.ComboBox();
			this.GuidetabPage1 = new System.Windows.Forms.TabPage();
			this.GuideProxyButton = new System.Windows.Forms.Button();
			this.GuideUpdateButton1 = new System.Windows.Forms.Button();
			this.LinksGroupBox11 = new System.Windows.Forms.GroupBox();
			this.GuideAlias4TextBox = new System.Windows.Forms.TextBox();
			this.GuideUrl4Label = new System.Windows.Forms.Label();
			this.GuideLink4TextBox = new System.Windows.Forms.TextBox();
			this.GuideLinksLabel6 = new System.Windows.Forms.Label();
			this.EpgAliaseslabel9 = new System.Windows.Forms.Label();
			this.GuideAlias3TextBox = new System.Windows.Forms.TextBox();
			this.GuideAlias2TextBox = new System.Windows.Forms.TextBox();
			this.GuideAlias1TextBox = new System.Windows.Forms.TextBox();
			this.GuideUrl3Label = new System.Windows.Forms.Label();
			this.GuideLink3TextBox = new System.Windows.Forms.TextBox();
			this.GuideUrl2Label = new System.Windows.Forms.Label();
			this.GuideLink2TextBox = new System.Windows.Forms.TextBox();
			this.GuideUrl1Label = new System.Windows.Forms.Label();
			this.GuideLink1TextBox = new System.Windows.Forms.TextBox();
			this.GuideChannelsButton = new System.Windows.Forms.Button();
			this.ParentControlTabPage1 = new System.Windows.Forms.TabPage();
			this.SetPcPasswordbutton1 = new System.Windows.Forms.Button();
			this.EnabledParentControlCheckBox1 = new System.Windows.Forms.CheckBox();
			this.ParentControlRatingCB = new System.Windows.Forms.ComboBox();
			this.label41 = new System.Windows.Forms.Label();
			this.ScannerTabPage1 = new System.Windows.Forms.TabPage();
			this.Scanner_Scanner_groupBox1 = new System.Windows.Forms.GroupBox();
			this.DelayAfterSettingLabel33 = new System.Windows.Forms.Label();
			this.DelayaftersettingMsLabel34n = new System.Windows.Forms.Label();
			this.Scanner_NitModeComboBox1 = new System.Windows.Forms.ComboBox();
			this.DelayAfterSetTransponderTextBox1k = new System.Windows.Forms.TextBox();
			this.Scanner_NitLabel = new System.Windows.Forms.Label();
			this.ScannerChannelPlaybackGroupBox1 = new System.Windows.Forms.GroupBox();
			this.PlayTimePmtParsern1 = new System.Windows.Forms.CheckBox();
			this.PlayTimePatParsern1 = new System.Windows.Forms.CheckBox();
			this.MultiChannelTabPage1 = new System.Windows.Forms.TabPage();
			this.MultiChannelPipWindowSizeTextBox = new System.Windows.Forms.TextBox();
			this.MultiChannelPipWindowSizePercent = new System.Windows.Forms.Label();
			this.MultiChannelPipWindowSize = new System.Windows.Forms.Label();
			this.MultiChannelLayoutComboBox = new System.Windows.Forms.ComboBox();
			this.MultiChannelLayoutLabel = new System.Windows.Forms.Label();
			this.MultiChannelPageComentLabel1 = new System.Windows.Forms.Label();
			this.MultiChannel_DualTunerCheckBox1 = new System.Windows.Forms.CheckBox();
			this.MultiChannelLimitsListView1 = new System.Windows.Forms.ListView();
			this.MultiChannelLimitValue = new System.Windows.Forms.ColumnHeader();
			this.MultiChannelLimitDescription = new System.Windows.Forms.ColumnHeader();
			this.MultiChannelLimitslabel2 = new System.Windows.Forms.Label();
			this.MultiChannel_CloseChannelForFilePlaybackCheckBox1 = new System.Windows.Forms.CheckBox();
			this.TimeShifttabPage = new System.Windows.Forms.TabPage();
			this.TSControlArchiveOverTimeShiftCheckBox3 = new System.Windows.Forms.CheckBox();
			this.TsMultiChannelStrategyComboBox1 = new System.Windows.Forms.ComboBox();
			this.TsTimeShiftModelabel1 = new System.Windows.Forms.Label();
			this.TSBuffeIconGeneraationcheckBox1 = new System.Windows.Forms.CheckBox();
			this.TSMaxRecordSpeedKbytes = new System.Windows.Forms.Label();
			this.BufferPanel1 = new System.Windows.Forms.GroupBox();
			this.TSBufferFileName = new System.Windows.Forms.TextBox();
			this.TSBufferInFileRadioButton = new System.Windows.Forms.RadioButton();
			this.TSBufferInMemoryRadioButton = new System.Windows.Forms.RadioButton();
			this.TSBufferMaxRecordSpeed2 = new System.Windows.Forms.TextBox();
			this.TSMaxRecordSpeedLabel = new System.Windows.Forms.Label();
			this.TSBufferSizeLabel2 = new System.Windows.Forms.Label();
			this.TSBufferSize2 = new System.Windows.Forms.TextBox();
			this.TSBufferSizeMB = new System.Windows.Forms.Label();
			this.RecordTabPage = new System.Windows.Forms.TabPage();
			this.RecordNameHintButton1 = new System.Windows.Forms.Button();
			this.RecordFileNameFormatDemoLabel1 = new System.Windows.Forms.Label();
			this.RecordFileNameFormatComboBox1 = new System.Windows.Forms.ComboBox();
			this.RecordFileNameFormatLabel1 = new System.Windows.Forms.Label();
			this.label9_ = new System.Windows.Forms.Label();
			this.label8_ = new System.Windows.Forms.Label();
			this.RecordDir2Button = new System.Windows.Forms.Button();
			this.RecordDir2TextBox = new System.Windows.Forms.TextBox();
			this.RecordDir1Button = new System.Windows.Forms.Button();
			this.RecordDir1TextBox = new System.Windows.Forms.TextBox();
			this.label17 = new System.Windows.Forms.Label();
			this.label16 = new System.Windows.Forms.Label();
			this.RecordFormatsComboBox = new System.Windows.Forms.ComboBox();
			this.RecordFormatsListView1 = new System.Windows.Forms.ListView();
			this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader8 = new System.Windows.Forms.ColumnHeader();
			this.RecordOptionsTextBox1 = new System.Windows.Forms.TextBox();
			this.RecordOptionsListView = new System.Windows.Forms.ListView();
			this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
			this.ScreenShotTabPage1 = new System.Windows.Forms.TabPage();
			this.SnapShotFormatlabel1 = new System.Windows.Forms.Label();
			this.SnapShotFormatComboBox1 = new System.Windows.Forms.ComboBox();
			this.SnapShotNameHintButton1 = new System.Windows.Forms.Button();
			this.SnapShotNameHintlabel1 = new System.Windows.Forms.Label();
			this.SnapShotNameComboBox1 = new System.Windows.Forms.ComboBox();
			this.SnapShotNamelabel2 = new System.Windows.Forms.Label();
			this.SnapShotPathButton2 = new System.Windows.Forms.Button();
			this.SnapShotPathTextBox1 = new System.Windows.Forms.TextBox();
			this.SnapShotPathlabel3 = new System.Windows.Forms.Label();
			this.SchedulerTabPage1 = new System.Windows.Forms.TabPage();
			this.SchedulerIfNotStartedGroupBox1 = new System.Windows.Forms.GroupBox();
			this.SchedulerChangePasswordButton = new System.Windows.Forms.Button();
			this.SchedulerLoginTextBox1 = new System.Windows.Forms.TextBox();
			this.SchedulerLoginlabel1 = new System.Windows.Forms.Label();
			this.IfProgDVBNotStartedComboBox1 = new System.Windows.Forms.ComboBox();
			this.SchedulerAdditionTimeDTP = new System.Windows.Forms.DateTimePicker();
			this.label50 = new System.Windows.Forms.Label();
			this.SleepTimerGroupBox = new System.Windows.Forms.GroupBox();
			this.label55 = new System.Windows.Forms.Label();
			this.label54 = new System.Windows.Forms.Label();
			this.SleepTimerMinDelayTextBox1 = new System.Windows.Forms.TextBox();
			this.label53 = new System.Windows.Forms.Label();
			this.label52 = new System.Windows.Forms.Label();
			this.label51 = new System.Windows.Forms.Label();
			this.SleepTimerToTime = new System.Windows.Forms.DateTimePicker();
			this.SleepTimerFromTime = new System.Windows.Forms.DateTimePicker();
			this.SleepTimerCommandsComboBox1 = new System.Windows.Forms.ComboBox();
			this.SleepTimerInIntervalRadioButton3 = new System.Windows.Forms.RadioButton();
			this.SleepTimerEnabledRadioButton2 = new System.Windows.Forms.RadioButton();
			this.SleepTimerDisabledRadioButton1 = new System.Windows.Forms.RadioButton();
			this.ModulesTabPage1 = new System.Windows.Forms.TabPage();
			this.ModulesFileNameTextBox1 = new System.Windows.Forms.TextBox();
			this.ModulesFileNameLabel1 = new System.Windows.Forms.Label();
			this.ModulesPropertiesButton = new System.Windows.Forms.Button();
			this.ModuleList = new System.Windows.Forms.ListView();
			this.columnHeader9 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader11 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader12 = new System.Windows.Forms.ColumnHeader();
			this.ProgLauncherTabPage1 = new System.Windows.Forms.TabPage();
			this.PLKeyGroupBox1 = new System.Windows.Forms.GroupBox();
			this.PlProgLauncherKeyTextBox1 = new System.Windows.Forms.TextBox();
			this.PlProgLauncherLearnButton1 = new System.Windows.Forms.Button();
			this.PlProgLauncherStartFromAnyKeyscheckBox1 = new System.Windows.Forms.CheckBox();
			this.PLStartLabel2 = new System.Windows.Forms.Label();
			this.PlStartComboBox2 = new System.Windows.Forms.ComboBox();
			this.PLDescrlabel2 = new System.Windows.Forms.Label();
			this.ProgLauncherlabel1 = new System.Windows.Forms.Label();
			this.PlProgLauncherEnableCheckBox1 = new System.Windows.Forms.CheckBox();
			this.DebugTabPage1 = new System.Windows.Forms.TabPage();
			this.OpenLogsFolderbutton4 = new System.Windows.Forms.Button();
			this.RepairHardwareGroupBox1 = new System.Windows.Forms.GroupBox();
			this.DebugMinSRKSlabel10 = new System.Windows.Forms.Label();
			this.DrDebugMinSRTextBox3 = new System.Windows.Forms.TextBox();
			this.DrMinSymbolRateLabel = new System.Windows.Forms.Label();
			this.DrSendDiseqCommendForEveryLockCheckBox2 = new System.Windows.Forms.CheckBox();
			this.DrLockTunerEveryChannelChangeCheckBox1 = new System.Windows.Forms.CheckBox();
			this.DrRefreshChHannelIfLoastSignalcheckBox1 = new System.Windows.Forms.CheckBox();
			this.DisableCIcheckBox1 = new System.Windows.Forms.CheckBox();
			this.DrPriorityLabel = new System.Windows.Forms.Label();
			this.DrPrioritycomboBox = new System.Windows.Forms.ComboBox();
			this.DrUseOneCPUcheckBox1 = new System.Windows.Forms.CheckBox();
			this.ResetSettingsButton1 = new System.Windows.Forms.Button();
			this.DebugAutomaticRestartAfterCrashCheckBox1 = new System.Windows.Forms.CheckBox();
			this.DebugRecoveryCheckBox = new System.Windows.Forms.CheckBox();
			this.StabilityModeCheckBox = new System.Windows.Forms.CheckBox();
			this.DebugDebugGroupBox1 = new System.Windows.Forms.GroupBox();
			this.DebugSaveReportsAfterCrashcheckBox1 = new System.Windows.Forms.CheckBox();
			this.DebugLogCheckBox1 = new System.Windows.Forms.CheckBox();
			this.Debug_ShowMessages_checkBox1 = new System.Windows.Forms.CheckBox();
			this.UpdatesTabPage1 = new System.Windows.Forms.TabPage();
			this.AutoUdateShareInformationAboutNewChannels = new System.Windows.Forms.CheckBox();
			this.ProxyButton4 = new System.Windows.Forms.Button();
			this.CheckUpdatesButton5 = new System.Windows.Forms.Button();
			this.AutoUdateUpdateFiles = new System.Windows.Forms.CheckBox();
			this.AutoUpdateNotification = new System.Windows.Forms.CheckBox();
			this.RecordBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
			this.PagesTreeView1 = new System.Windows.Forms.TreeView();
			this.PagePanel = new System.Windows.Forms.Panel();
			this.LowLineGroupBox1 = new System.Windows.Forms.GroupBox();
			this.ToolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.button1 = new System.Windows.Forms.Button();
			this.checkBox1 = new System.Windows.Forms.CheckBox();
			this.button2 = new System.Windows.Forms.Button();
			this.checkBox2 = new System.Windows.Forms.CheckBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label2 = new System.Windows.Forms.Label();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.textBox2 = new System.Windows.Forms.TextBox();
			this.textBox3 = new System.Windows.Forms.TextBox();
			this.button3 = new System.Windows.Forms.Button();
			this.label3 = new System.Windows.Forms.Label();
			this.textBox4 = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.textBox5 = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.textBox6 = new System.Windows.Forms.TextBox();
			this.TimeFormat24checkBox3 = new System.Windows.Forms.CheckBox();
			this.tabControl1.SuspendLayout();
			this.MainTabPage.SuspendLayout();
			this.InterfaceModeGroupBox9.SuspendLayout();
			this.InterfacetabPage1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.UiAutoHidePanelsNumericUpDown1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.UiScaleNumericUpDown1)).BeginInit();
			this.UIStartUpGroupBox3.SuspendLayout();
			this.ControlsTabPage1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.CtrlTimeShiftStepUpDown1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.CtrlVolumeStepNumericUpDown1)).BeginInit();
			this.ControlsRcDelaysGroupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.CtrlRcOneCharTimeNumericUpDown3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.CtrlRcAfterSecondNumericUpDown2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.CtrlRcAfterFirstNumericUpDown1)).BeginInit();
			this.VideoColortabPage1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.HueTrackBar2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.HuePictureBox4)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.SaturationTrackBar2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.SaturationPictureBox3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ContrastTrackBar2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ContrastPictureBox2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.BrightnessTrackBar2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.BrightnessPictureBox1)).BeginInit();
			this.GeometricalAdjustmentPage1.SuspendLayout();
			this.MultiMonitorGroupBox1.SuspendLayout();
			this.Video3DtabPage1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.Video3DParallaxNumericUpDown)).BeginInit();
			this.VideoCodecsTabPage1.SuspendLayout();
			this.AudioSettingstabPage1.SuspendLayout();
			this.AudioCodecstabPage2.SuspendLayout();
			this.Ac3AudioRenderergroupBox2.SuspendLayout();
			this.DefaultAudioRendererGroupBox1.SuspendLayout();
			this.SubtitlesOsdTabPage.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.OsdAutoHidePanelsNumericUpDown2)).BeginInit();
			this.SubtitlesGroupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.OsdSubtitlesDelayUpDown1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.OsdIntervalNumericUpDown22)).BeginInit();
			this.LngtabPage1.SuspendLayout();
			this.SubtitlesLanguagesGroupBox5.SuspendLayout();
			this.AudioLanguagesGroupBox5.SuspendLayout();
			this.GuidetabPage1.SuspendLayout();
			this.LinksGroupBox11.SuspendLayout();
			this.ParentControlTabPage1.SuspendLayout();
			this.ScannerTabPage1.SuspendLayout();
			this.Scanner_Scanner_groupBox1.SuspendLayout();
			this.ScannerChannelPlaybackGroupBox1.SuspendLayout();
			this.MultiChannelTabPage1.SuspendLayout();
			this.TimeShifttabPage.SuspendLayout();
			this.BufferPanel1.SuspendLayout();
			this.RecordTabPage.SuspendLayout();
			this.ScreenShotTabPage1.SuspendLayout();
			this.SchedulerTabPage1.SuspendLayout();
			this.SchedulerIfNotStartedGroupBox1.SuspendLayout();
			this.SleepTimerGroupBox.SuspendLayout();
			this.ModulesTabPage1.SuspendLayout();
			this.ProgLauncherTabPage1.SuspendLayout();
			this.PLKeyGroupBox1.SuspendLayout();
			this.DebugTabPage1.SuspendLayout();
			this.RepairHardwareGroupBox1.SuspendLayout();
			this.DebugDebugGroupBox1.SuspendLayout();
			this.UpdatesTabPage1.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.MainTabPage);
			this.tabControl1.Controls.Add(this.InterfacetabPage1);
			this.tabControl1.Controls.Add(this.ControlsTabPage1);
			this.tabControl1.Controls.Add(this.VideoTabPage1);
			this.tabControl1.Controls.Add(this.VideoColortabPage1);
			this.tabControl1.Controls.Add(this.GeometricalAdjustmentPage1);
			this.tabControl1.Controls.Add(this.Video3DtabPage1);
			this.tabControl1.Controls.Add(this.VideoCodecsTabPage1);
			this.tabControl1.Controls.Add(this.AudioTabPage);
			this.tabControl1.Controls.Add(this.AudioSettingstabPage1);
			this.tabControl1.Controls.Add(this.AudioCodecstabPage2);
			this.tabControl1.Controls.Add(this.SubtitlesOsdTabPage);
			this.tabControl1.Controls.Add(this.LngtabPage1);
			this.tabControl1.Controls.Add(this.GuidetabPage1);
			this.tabControl1.Controls.Add(this.ParentControlTabPage1);
			this.tabControl1.Controls.Add(this.ScannerTabPage1);
			this.tabControl1.Controls.Add(this.MultiChannelTabPage1);
			this.tabControl1.Controls.Add(this.TimeShifttabPage);
			this.tabControl1.Controls.Add(this.RecordTabPage);
			this.tabControl1.Controls.Add(this.ScreenShotTabPage1);
			this.tabControl1.Controls.Add(this.SchedulerTabPage1);
			this.tabControl1.Controls.Add(this.ModulesTabPage1);
			this.tabControl1.Controls.Add(this.ProgLauncherTabPage1);
			this.tabControl1.Controls.Add(this.DebugTabPage1);
			this.tabControl1.Controls.Add(this.UpdatesTabPage1);
			resources.ApplyResources(this.tabControl1, "tabControl1");
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Selected += new System.Windows.Forms.TabControlEventHandler(this.tabControl1_Selected);
			// 
			// ApplyButton2
			// 
			resources.ApplyResources(this.ApplyButton2, "ApplyButton2");
			this.ApplyButton2.Name = "ApplyButton2";
			this.ApplyButton2.UseVisualStyleBackColor = true;
			this.ApplyButton2.Click += new System.EventHandler(this.ApplyButton_Click);
			// 
			// CancelButton2
			// 
			resources.ApplyResources(this.CancelButton2, "CancelButton2");
			this.CancelButton2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.CancelButton2.Name = "CancelButton2";
			this.CancelButton2.UseVisualStyleBackColor = true;
			// 
			// OkButton2
			// 
			resources.ApplyResources(this.OkButton2, "OkButton2");
			this.OkButton2.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.OkButton2.Name = "OkButton2";
			this.OkButton2.UseVisualStyleBackColor = true;
			this.OkButton2.Click += new System.EventHandler(this.OkButton_Click);
			// 
			// DefaultButton2
			// 
			resources.ApplyResources(this.DefaultButton2, "DefaultButton2");
			this.DefaultButton2.Name = "DefaultButton2";
			this.DefaultButton2.UseVisualStyleBackColor = true;
			this.DefaultButton2.Click += new System.EventHandler(this.DefaultButton_Click);
			// 
			// MainTabPage
			// 
			this.MainTabPage.Controls.Add(this.MainNoGraphCheckBox3);
			this.MainTabPage.Controls.Add(this.MultiChannelStrategyComboBox1);
			this.MainTabPage.Controls.Add(this.MultiChannel_TS_Strategy_Label1);
			this.MainTabPage.Controls.Add(this.SpeedOfChannelChangingComboBox1);
			this.MainTabPage.Controls.Add(this.SpeedOfChannelChanginglabel1);
			this.MainTabPage.Controls.Add(this.DemultiplexorLabel8);
			this.MainTabPage.Controls.Add(this.DemuxComboBox1);
			this.MainTabPage.Controls.Add(this.InterfaceModeGroupBox9);
			resources.ApplyResources(this.MainTabPage, "MainTabPage");
			this.MainTabPage.Name = "MainTabPage";
			this.MainTabPage.UseVisualStyleBackColor = true;
			// 
			// MainNoGraphCheckBox3
			// 
			resources.ApplyResources(this.MainNoGraphCheckBox3, "MainNoGraphCheckBox3");
			this.MainNoGraphCheckBox3.Name = "MainNoGraphCheckBox3";
			this.MainNoGraphCheckBox3.UseVisualStyleBackColor = true;
			// 
			// MultiChannelStrategyComboBox1
			// 
			this.MultiChannelStrategyComboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.MultiChannelStrategyComboBox1.FormattingEnabled = true;
			this.MultiChannelStrategyComboBox1.Items.AddRange(new object[] {
            resources.GetString("MultiChannelStrategyComboBox1.Items"),
            resources.GetString("MultiChannelStrategyComboBox1.Items1"),
            resources.GetString("MultiChannelStrategyComboBox1.Items2"),
            resources.GetString("MultiChannelStrategyComboBox1.Items3")});
			resources.ApplyResources(this.MultiChannelStrategyComboBox1, "MultiChannelStrategyComboBox1");
			this.MultiChannelStrategyComboBox1.Name = "MultiChannelStrategyComboBox1";
			this.MultiChannelStrategyComboBox1.SelectedIndexChanged += new System.EventHandler(this.MultiChannelStrategyComboBox1_SelectedIndexChanged);
			// 
			// MultiChannel_TS_Strategy_Label1
			// 
			resources.ApplyResources(this.MultiChannel_TS_Strategy_Label1, "MultiChannel_TS_Strategy_Label1");
			this.MultiChannel_TS_Strategy_Label1.Name = "MultiChannel_TS_Strategy_Label1";
			// 
			// SpeedOfChannelChangingComboBox1
			// 
			this.SpeedOfChannelChangingComboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.SpeedOfChannelChangingComboBox1.FormattingEnabled = true;
			this.SpeedOfChannelChangingComboBox1.Items.AddRange(new object[] {
            resources.GetString("SpeedOfChannelChangingComboBox1.Items"),
            resources.GetString("SpeedOfChannelChangingComboBox1.Items1"),
            resources.GetString("SpeedOfChannelChangingComboBox1.Items2"),
            resources.GetString("SpeedOfChannelChangingComboBox1.Items3")});
			resources.ApplyResources(this.SpeedOfChannelChangingComboBox1, "SpeedOfChannelChangingComboBox1");
			this.SpeedOfChannelChangingComboBox1.Name = "SpeedOfChannelChangingComboBox1";
			// 
			// SpeedOfChannelChanginglabel1
			// 
			resources.ApplyResources(this.SpeedOfChannelChanginglabel1, "SpeedOfChannelChanginglabel1");
			this.SpeedOfChannelChanginglabel1.Name = "SpeedOfChannelChanginglabel1";
			// 
			// DemultiplexorLabel8
			// 
			resources.ApplyResources(this.DemultiplexorLabel8, "DemultiplexorLabel8");
			this.DemultiplexorLabel8.Name = "DemultiplexorLabel8";
			// 
			// DemuxComboBox1
			// 
			this.DemuxComboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.DemuxComboBox1.FormattingEnabled = true;
			this.DemuxComboBox1.Items.AddRange(new object[] {
            resources.GetString("DemuxComboBox1.Items"),
            resources.GetString("DemuxComboBox1.Items1"),
            resources.GetString("DemuxComboBox1.Items2"),
            resources.GetString("DemuxComboBox1.Items3"),
            resources.GetString("DemuxComboBox1.Items4")});
			resources.ApplyResources(this.DemuxComboBox1, "DemuxComboBox1");
			this.DemuxComboBox1.Name = "DemuxComboBox1";
			// 
			// InterfaceModeGroupBox9
			// 
			this.InterfaceModeGroupBox9.Controls.Add(this.ShowToolTipsCheckBox1);
			this.InterfaceModeGroupBox9.Controls.Add(this.SimpleInterfaceModeRadioButton1);
			this.InterfaceModeGroupBox9.Controls.Add(this.AdvancedInterfaceModeRadioButton1);
			resources.ApplyResources(this.InterfaceModeGroupBox9, "InterfaceModeGroupBox9");
			this.InterfaceModeGroupBox9.Name = "InterfaceModeGroupBox9";
			this.InterfaceModeGroupBox9.TabStop = false;
			// 
			// ShowToolTipsCheckBox1
			// 
			resources.ApplyResources(this.ShowToolTipsCheckBox1, "ShowToolTipsCheckBox1");
			this.ShowToolTipsCheckBox1.Name = "ShowToolTipsCheckBox1";
			this.ShowToolTipsCheckBox1.UseVisualStyleBackColor = true;
			// 
			// SimpleInterfaceModeRadioButton1
			// 
			resources.ApplyResources(this.SimpleInterfaceModeRadioButton1, "SimpleInterfaceModeRadioButton1");
			this.SimpleInterfaceModeRadioButton1.Name = "SimpleInterfaceModeRadioButton1";
			this.SimpleInterfaceModeRadioButton1.TabStop = true;
			this.SimpleInterfaceModeRadioButton1.UseVisualStyleBackColor = true;
			this.SimpleInterfaceModeRadioButton1.CheckedChanged += new System.EventHandler(this.AvancedInterfaceModeRadioButton1_CheckedChanged);
			// 
			// AdvancedInterfaceModeRadioButton1
			// 
			resources.ApplyResources(this.AdvancedInterfaceModeRadioButton1, "AdvancedInterfaceModeRadioButton1");
			this.AdvancedInterfaceModeRadioButton1.Name = "AdvancedInterfaceModeRadioButton1";
			this.AdvancedInterfaceModeRadioButton1.TabStop = true;
			this.AdvancedInterfaceModeRadioButton1.UseVisualStyleBackColor = true;
			this.AdvancedInterfaceModeRadioButton1.CheckedChanged += new System.EventHandler(this.AvancedInterfaceModeRadioButton1_CheckedChanged);
			// 
			// InterfacetabPage1
			// 
			this.InterfacetabPage1.Controls.Add(this.TimeFormat24checkBox3);
			this.InterfacetabPage1.Controls.Add(this.UiSnap2DesktopBorderCheckBox);
			this.InterfacetabPage1.Controls.Add(this.UiDisplayComboBox1);
			this.InterfacetabPage1.Controls.Add(this.UiDisplayLabel1);
			this.InterfacetabPage1.Controls.Add(this.UiAutoHideSecondsLabel1);
			this.InterfacetabPage1.Controls.Add(this.UiAutoHidePanelsNumericUpDown1);
			this.InterfacetabPage1.Controls.Add(this.UiAutohidePanelsTimeLabel1);
			this.InterfacetabPage1.Controls.Add(this.UiMenuInRightcheckBox1);
			this.InterfacetabPage1.Controls.Add(this.UiScaleNumericUpDown1);
			this.InterfacetabPage1.Controls.Add(this.UiScaleLabel1);
			this.InterfacetabPage1.Controls.Add(this.UiDisableScreenSaverModeComboBox1);
			this.InterfacetabPage1.Controls.Add(this.UiDisableScreenSaverModeLabel1);
			this.InterfacetabPage1.Controls.Add(this.UIStartUpGroupBox3);
			this.InterfacetabPage1.Controls.Add(this.UiAnimationCheckBox1);
			this.InterfacetabPage1.Controls.Add(this.GuiSkinComboBox1);
			this.InterfacetabPage1.Controls.Add(this.GuiLanguageComboBox1);
			this.InterfacetabPage1.Controls.Add(this.GuiLanguagelabel1);
			this.InterfacetabPage1.Controls.Add(this.GuiSkinChangebutton1);
			this.InterfacetabPage1.Controls.Add(this.GuiSkinLabel1);
			this.InterfacetabPage1.Controls.Add(this.ShowIconInTaskBar2);
			this.InterfacetabPage1.Controls.Add(this.MinimizeTrayBarCheckBox2);
			resources.ApplyResources(this.InterfacetabPage1, "InterfacetabPage1");
			this.InterfacetabPage1.Name = "InterfacetabPage1";
			this.InterfacetabPage1.UseVisualStyleBackColor = true;
			// 
			// UiSnap2DesktopBorderCheckBox
			// 
			resources.ApplyResources(this.UiSnap2DesktopBorderCheckBox, "UiSnap2DesktopBorderCheckBox");
			this.UiSnap2DesktopBorderCheckBox.Name = "UiSnap2DesktopBorderCheckBox";
			this.UiSnap2DesktopBorderCheckBox.UseVisualStyleBackColor = true;
			// 
			// UiDisplayComboBox1
			// 
			this.UiDisplayComboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.UiDisplayComboBox1.FormattingEnabled = true;
			resources.ApplyResources(this.UiDisplayComboBox1, "UiDisplayComboBox1");
			this.UiDisplayComboBox1.Name = "UiDisplayComboBox1";
			// 
			// UiDisplayLabel1
			// 
			resources.ApplyResources(this.UiDisplayLabel1, "UiDisplayLabel1");
			this.UiDisplayLabel1.Name = "UiDisplayLabel1";
			// 
			// UiAutoHideSecondsLabel1
			// 
			resources.ApplyResources(this.UiAutoHideSecondsLabel1, "UiAutoHideSecondsLabel1");
			this.UiAutoHideSecondsLabel1.Name = "UiAutoHideSecondsLabel1";
			// 
			// UiAutoHidePanelsNumericUpDown1
			// 
			resources.ApplyResources(this.UiAutoHidePanelsNumericUpDown1, "UiAutoHidePanelsNumericUpDown1");
			this.UiAutoHidePanelsNumericUpDown1.Name = "UiAutoHidePanelsNumericUpDown1";
			// 
			// UiAutohidePanelsTimeLabel1
			// 
			resources.ApplyResources(this.UiAutohidePanelsTimeLabel1, "UiAutohidePanelsTimeLabel1");
			this.UiAutohidePanelsTimeLabel1.Name = "UiAutohidePanelsTimeLabel1";
			// 
			// UiMenuInRightcheckBox1
			// 
			resources.ApplyResources(this.UiMenuInRightcheckBox1, "UiMenuInRightcheckBox1");
			this.UiMenuInRightcheckBox1.Name = "UiMenuInRightcheckBox1";
			this.UiMenuInRightcheckBox1.UseVisualStyleBackColor = true;
			// 
			// UiScaleNumericUpDown1
			// 
			this.UiScaleNumericUpDown1.Increment = new decimal(new int[] {
            5,
            0,
            0,
            0});
			resources.ApplyResources(this.UiScaleNumericUpDown1, "UiScaleNumericUpDown1");
			this.UiScaleNumericUpDown1.Maximum = new decimal(new int[] {
            200,
            0,
            0,
            0});
			this.UiScaleNumericUpDown1.Minimum = new decimal(new int[] {
            50,
            0,
            0,
            0});
			this.UiScaleNumericUpDown1.Name = "UiScaleNumericUpDown1";
			this.UiScaleNumericUpDown1.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
			// 
			// UiScaleLabel1
			// 
			resources.ApplyResources(this.UiScaleLabel1, "UiScaleLabel1");
			this.UiScaleLabel1.Name = "UiScaleLabel1";
			// 
			// UiDisableScreenSaverModeComboBox1
			// 
			this.UiDisableScreenSaverModeComboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.UiDisableScreenSaverModeComboBox1.FormattingEnabled = true;
			this.UiDisableScreenSaverModeComboBox1.Items.AddRange(new object[] {
            resources.GetString("UiDisableScreenSaverModeComboBox1.Items"),
            resources.GetString("UiDisableScreenSaverModeComboBox1.Items1"),
            resources.GetString("UiDisableScreenSaverModeComboBox1.Items2")});
			resources.ApplyResources(this.UiDisableScreenSaverModeComboBox1, "UiDisableScreenSaverModeComboBox1");
			this.UiDisableScreenSaverModeComboBox1.Name = "UiDisableScreenSaverModeComboBox1";
			// 
			// UiDisableScreenSaverModeLabel1
			// 
			resources.ApplyResources(this.UiDisableScreenSaverModeLabel1, "UiDisableScreenSaverModeLabel1");
			this.UiDisableScreenSaverModeLabel1.Name = "UiDisableScreenSaverModeLabel1";
			// 
			// UIStartUpGroupBox3
			// 
			this.UIStartUpGroupBox3.Controls.Add(this.UiRestoreWindowModecheckBox1);
			this.UIStartUpGroupBox3.Controls.Add(this.UiSetLastChannelCheckBox1);
			resources.ApplyResources(this.UIStartUpGroupBox3, "UIStartUpGroupBox3");
			this.UIStartUpGroupBox3.Name = "UIStartUpGroupBox3";
			this.UIStartUpGroupBox3.TabStop = false;
			// 
			// UiRestoreWindowModecheckBox1
			// 
			resources.ApplyResources(this.UiRestoreWindowModecheckBox1, "UiRestoreWindowModecheckBox1");
			this.UiRestoreWindowModecheckBox1.Name = "UiRestoreWindowModecheckBox1";
			this.UiRestoreWindowModecheckBox1.UseVisualStyleBackColor = true;
			// 
			// UiSetLastChannelCheckBox1
			// 
			resources.ApplyResources(this.UiSetLastChannelCheckBox1, "UiSetLastChannelCheckBox1");
			this.UiSetLastChannelCheckBox1.Name = "UiSetLastChannelCheckBox1";
			this.UiSetLastChannelCheckBox1.UseVisualStyleBackColor = true;
			// 
			// UiAnimationCheckBox1
			// 
			resources.ApplyResources(this.UiAnimationCheckBox1, "UiAnimationCheckBox1");
			this.UiAnimationCheckBox1.Name = "UiAnimationCheckBox1";
			this.UiAnimationCheckBox1.UseVisualStyleBackColor = true;
			// 
			// GuiSkinComboBox1
			// 
			this.GuiSkinComboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.GuiSkinComboBox1.FormattingEnabled = true;
			resources.ApplyResources(this.GuiSkinComboBox1, "GuiSkinComboBox1");
			this.GuiSkinComboBox1.Name = "GuiSkinComboBox1";
			this.GuiSkinComboBox1.Sorted = true;
			// 
			// GuiLanguageComboBox1
			// 
			this.GuiLanguageComboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.GuiLanguageComboBox1.FormattingEnabled = true;
			resources.ApplyResources(this.GuiLanguageComboBox1, "GuiLanguageComboBox1");
			this.GuiLanguageComboBox1.Name = "GuiLanguageComboBox1";
			// 
			// GuiLanguagelabel1
			// 
			resources.ApplyResources(this.GuiLanguagelabel1, "GuiLanguagelabel1");
			this.GuiLanguagelabel1.Name = "GuiLanguagelabel1";
			// 
			// GuiSkinChangebutton1
			// 
			resources.ApplyResources(this.GuiSkinChangebutton1, "GuiSkinChangebutton1");
			this.GuiSkinChangebutton1.Name = "GuiSkinChangebutton1";
			this.GuiSkinChangebutton1.UseVisualStyleBackColor = true;
			// 
			// GuiSkinLabel1
			// 
			resources.ApplyResources(this.GuiSkinLabel1, "GuiSkinLabel1");
			this.GuiSkinLabel1.Name = "GuiSkinLabel1";
			// 
			// ShowIconInTaskBar2
			// 
			resources.ApplyResources(this.ShowIconInTaskBar2, "ShowIconInTaskBar2");
			this.ShowIconInTaskBar2.Name = "ShowIconInTaskBar2";
			this.ShowIconInTaskBar2.UseVisualStyleBackColor = true;
			// 
			// MinimizeTrayBarCheckBox2
			// 
			resources.ApplyResources(this.MinimizeTrayBarCheckBox2, "MinimizeTrayBarCheckBox2");
			this.MinimizeTrayBarCheckBox2.Name = "MinimizeTrayBarCheckBox2";
			this.MinimizeTrayBarCheckBox2.UseVisualStyleBackColor = true;
			// 
			// ControlsTabPage1
			// 
			this.ControlsTabPage1.Controls.Add(this.UiSearchChannelOblyByNumberCheckBox3);
			this.ControlsTabPage1.Controls.Add(this.CtrlTimeShiftStepUpDown1);
			this.ControlsTabPage1.Controls.Add(this.CtrlVolumeStepNumericUpDown1);
			this.ControlsTabPage1.Controls.Add(this.ControlsRcDelaysGroupBox1);
			this.ControlsTabPage1.Controls.Add(this.CtrlTimeShiftSteplabel4);
			this.ControlsTabPage1.Controls.Add(this.CtrlCyclicMovingcheckBox1);
			this.ControlsTabPage1.Controls.Add(this.CtrlVolumeStepLabel3);
			this.ControlsTabPage1.Controls.Add(this.CtrlBindKeysButton1);
			this.ControlsTabPage1.Controls.Add(this.CtrlControlModulelabel1);
			this.ControlsTabPage1.Controls.Add(this.CtrlRcPluginOptionsButton1);
			this.ControlsTabPage1.Controls.Add(this.GuiRemoteControlListComboBox);
			this.ControlsTabPage1.Controls.Add(this.CtrlSingleClickChnnalSelectCheckBox2);
			resources.ApplyResources(this.ControlsTabPage1, "ControlsTabPage1");
			this.ControlsTabPage1.Name = "ControlsTabPage1";
			this.ControlsTabPage1.UseVisualStyleBackColor = true;
			// 
			// UiSearchChannelOblyByNumberCheckBox3
			// 
			resources.ApplyResources(this.UiSearchChannelOblyByNumberCheckBox3, "UiSearchChannelOblyByNumberCheckBox3");
			this.UiSearchChannelOblyByNumberCheckBox3.Name = "UiSearchChannelOblyByNumberCheckBox3";
			this.UiSearchChannelOblyByNumberCheckBox3.UseVisualStyleBackColor = true;
			// 
			// CtrlTimeShiftStepUpDown1
			// 
			resources.ApplyResources(this.CtrlTimeShiftStepUpDown1, "CtrlTimeShiftStepUpDown1");
			this.CtrlTimeShiftStepUpDown1.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
			this.CtrlTimeShiftStepUpDown1.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.CtrlTimeShiftStepUpDown1.Name = "CtrlTimeShiftStepUpDown1";
			this.CtrlTimeShiftStepUpDown1.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			// 
			// CtrlVolumeStepNumericUpDown1
			// 
			resources.ApplyResources(this.CtrlVolumeStepNumericUpDown1, "CtrlVolumeStepNumericUpDown1");
			this.CtrlVolumeStepNumericUpDown1.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.CtrlVolumeStepNumericUpDown1.Name = "CtrlVolumeStepNumericUpDown1";
			this.CtrlVolumeStepNumericUpDown1.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			// 
			// ControlsRcDelaysGroupBox1
			// 
			this.ControlsRcDelaysGroupBox1.Controls.Add(this.CtrlOneCharTimeLabel3);
			this.ControlsRcDelaysGroupBox1.Controls.Add(this.CtrlSecondIntervalLabel2);
			this.ControlsRcDelaysGroupBox1.Controls.Add(this.CtrlRcOneCharTimeNumericUpDown3);
			this.ControlsRcDelaysGroupBox1.Controls.Add(this.CtrlRcAfterSecondNumericUpDown2);
			this.ControlsRcDelaysGroupBox1.Controls.Add(this.CtrlRcAfterFirstNumericUpDown1);
			this.ControlsRcDelaysGroupBox1.Controls.Add(this.CtrlFirstIntervalLabel1);
			resources.ApplyResources(this.ControlsRcDelaysGroupBox1, "ControlsRcDelaysGroupBox1");
			this.ControlsRcDelaysGroupBox1.Name = "ControlsRcDelaysGroupBox1";
			this.ControlsRcDelaysGroupBox1.TabStop = false;
			// 
			// CtrlOneCharTimeLabel3
			// 
			resources.ApplyResources(this.CtrlOneCharTimeLabel3, "CtrlOneCharTimeLabel3");
			this.CtrlOneCharTimeLabel3.Name = "CtrlOneCharTimeLabel3";
			// 
			// CtrlSecondIntervalLabel2
			// 
			resources.ApplyResources(this.CtrlSecondIntervalLabel2, "CtrlSecondIntervalLabel2");
			this.CtrlSecondIntervalLabel2.Name = "CtrlSecondIntervalLabel2";
			// 
			// CtrlRcOneCharTimeNumericUpDown3
			// 
			this.CtrlRcOneCharTimeNumericUpDown3.Increment = new decimal(new int[] {
            25,
            0,
            0,
            0});
			resources.ApplyResources(this.CtrlRcOneCharTimeNumericUpDown3, "CtrlRcOneCharTimeNumericUpDown3");
			this.CtrlRcOneCharTimeNumericUpDown3.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
			this.CtrlRcOneCharTimeNumericUpDown3.Name = "CtrlRcOneCharTimeNumericUpDown3";
			// 
			// CtrlRcAfterSecondNumericUpDown2
			// 
			this.CtrlRcAfterSecondNumericUpDown2.Increment = new decimal(new int[] {
            25,
            0,
            0,
            0});
			resources.ApplyResources(this.CtrlRcAfterSecondNumericUpDown2, "CtrlRcAfterSecondNumericUpDown2");
			this.CtrlRcAfterSecondNumericUpDown2.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
			this.CtrlRcAfterSecondNumericUpDown2.Name = "CtrlRcAfterSecondNumericUpDown2";
			// 
			// CtrlRcAfterFirstNumericUpDown1
			// 
			this.CtrlRcAfterFirstNumericUpDown1.Increment = new decimal(new int[] {
            25,
            0,
            0,
            0});
			resources.ApplyResources(this.CtrlRcAfterFirstNumericUpDown1, "CtrlRcAfterFirstNumericUpDown1");
			this.CtrlRcAfterFirstNumericUpDown1.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
			this.CtrlRcAfterFirstNumericUpDown1.Name = "CtrlRcAfterFirstNumericUpDown1";
			this.CtrlRcAfterFirstNumericUpDown1.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			// 
			// CtrlFirstIntervalLabel1
			// 
			resources.ApplyResources(this.CtrlFirstIntervalLabel1, "CtrlFirstIntervalLabel1");
			this.CtrlFirstIntervalLabel1.Name = "CtrlFirstIntervalLabel1";
			// 
			// CtrlTimeShiftSteplabel4
			// 
			resources.ApplyResources(this.CtrlTimeShiftSteplabel4, "CtrlTimeShiftSteplabel4");
			this.CtrlTimeShiftSteplabel4.Name = "CtrlTimeShiftSteplabel4";
			// 
			// CtrlCyclicMovingcheckBox1
			// 
			resources.ApplyResources(this.CtrlCyclicMovingcheckBox1, "CtrlCyclicMovingcheckBox1");
			this.CtrlCyclicMovingcheckBox1.Name = "CtrlCyclicMovingcheckBox1";
			this.CtrlCyclicMovingcheckBox1.UseVisualStyleBackColor = true;
			// 
			// CtrlVolumeStepLabel3
			// 
			resources.ApplyResources(this.CtrlVolumeStepLabel3, "CtrlVolumeStepLabel3");
			this.CtrlVolumeStepLabel3.Name = "CtrlVolumeStepLabel3";
			// 
			// CtrlBindKeysButton1
			// 
			resources.ApplyResources(this.CtrlBindKeysButton1, "CtrlBindKeysButton1");
			this.CtrlBindKeysButton1.Name = "CtrlBindKeysButton1";
			this.CtrlBindKeysButton1.UseVisualStyleBackColor = true;
			// 
			// CtrlControlModulelabel1
			// 
			resources.ApplyResources(this.CtrlControlModulelabel1, "CtrlControlModulelabel1");
			this.CtrlControlModulelabel1.Name = "CtrlControlModulelabel1";
			// 
			// CtrlRcPluginOptionsButton1
			// 
			resources.ApplyResources(this.CtrlRcPluginOptionsButton1, "CtrlRcPluginOptionsButton1");
			this.CtrlRcPluginOptionsButton1.Name = "CtrlRcPluginOptionsButton1";
			this.CtrlRcPluginOptionsButton1.UseVisualStyleBackColor = true;
			// 
			// GuiRemoteControlListComboBox
			// 
			this.GuiRemoteControlListComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.GuiRemoteControlListComboBox.FormattingEnabled = true;
			resources.ApplyResources(this.GuiRemoteControlListComboBox, "GuiRemoteControlListComboBox");
			this.GuiRemoteControlListComboBox.Name = "GuiRemoteControlListComboBox";
			// 
			// CtrlSingleClickChnnalSelectCheckBox2
			// 
			resources.ApplyResources(this.CtrlSingleClickChnnalSelectCheckBox2, "CtrlSingleClickChnnalSelectCheckBox2");
			this.CtrlSingleClickChnnalSelectCheckBox2.Name = "CtrlSingleClickChnnalSelectCheckBox2";
			this.CtrlSingleClickChnnalSelectCheckBox2.UseVisualStyleBackColor = true;
			// 
			// VideoTabPage1
			// 
			resources.ApplyResources(this.VideoTabPage1, "VideoTabPage1");
			this.VideoTabPage1.Name = "VideoTabPage1";
			this.VideoTabPage1.UseVisualStyleBackColor = true;
			// 
			// VideoColortabPage1
			// 
			this.VideoColortabPage1.Controls.Add(this.BlackBorderColorTextBox1);
			this.VideoColortabPage1.Controls.Add(this.BalckPerimeterColorLabel2);
			this.VideoColortabPage1.Controls.Add(this.ColorProfileLabel);
			this.VideoColortabPage1.Controls.Add(this.ColorProfileComboBox1);
			this.VideoColortabPage1.Controls.Add(this.ResetColorAdjbutton2);
			this.VideoColortabPage1.Controls.Add(this.HueTrackBar2);
			this.VideoColortabPage1.Controls.Add(this.HuePictureBox4);
			this.VideoColortabPage1.Controls.Add(this.SaturationTrackBar2);
			this.VideoColortabPage1.Controls.Add(this.SaturationPictureBox3);
			this.VideoColortabPage1.Controls.Add(this.ContrastTrackBar2);
			this.VideoColortabPage1.Controls.Add(this.ContrastPictureBox2);
			this.VideoColortabPage1.Controls.Add(this.BrightnessTrackBar2);
			this.VideoColortabPage1.Controls.Add(this.BrightnessPictureBox1);
			resources.ApplyResources(this.VideoColortabPage1, "VideoColortabPage1");
			this.VideoColortabPage1.Name = "VideoColortabPage1";
			this.VideoColortabPage1.Tag = "l1";
			this.VideoColortabPage1.UseVisualStyleBackColor = true;
			// 
			// BlackBorderColorTextBox1
			// 
			resources.ApplyResources(this.BlackBorderColorTextBox1, "BlackBorderColorTextBox1");
			this.BlackBorderColorTextBox1.Name = "BlackBorderColorTextBox1";
			// 
			// BalckPerimeterColorLabel2
			// 
			resources.ApplyResources(this.BalckPerimeterColorLabel2, "BalckPerimeterColorLabel2");
			this.BalckPerimeterColorLabel2.Name = "BalckPerimeterColorLabel2";
			// 
			// ColorProfileLabel
			// 
			resources.ApplyResources(this.ColorProfileLabel, "ColorProfileLabel");
			this.ColorProfileLabel.Name = "ColorProfileLabel";
			// 
			// ColorProfileComboBox1
			// 
			this.ColorProfileComboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ColorProfileComboBox1.FormattingEnabled = true;
			this.ColorProfileComboBox1.Items.AddRange(new object[] {
            resources.GetString("ColorProfileComboBox1.Items")});
			resources.ApplyResources(this.ColorProfileComboBox1, "ColorProfileComboBox1");
			this.ColorProfileComboBox1.Name = "ColorProfileComboBox1";
			// 
			// ResetColorAdjbutton2
			// 
			resources.ApplyResources(this.ResetColorAdjbutton2, "ResetColorAdjbutton2");
			this.ResetColorAdjbutton2.Name = "ResetColorAdjbutton2";
			this.ResetColorAdjbutton2.TabStop = false;
			this.ResetColorAdjbutton2.UseVisualStyleBackColor = true;
			// 
			// HueTrackBar2
			// 
			resources.ApplyResources(this.HueTrackBar2, "HueTrackBar2");
			this.HueTrackBar2.LargeChange = 10;
			this.HueTrackBar2.Maximum = 255;
			this.HueTrackBar2.Name = "HueTrackBar2";
			this.HueTrackBar2.TickStyle = System.Windows.Forms.TickStyle.None;
			// 
			// HuePictureBox4
			// 
			resources.ApplyResources(this.HuePictureBox4, "HuePictureBox4");
			this.HuePictureBox4.Name = "HuePictureBox4";
			this.HuePictureBox4.TabStop = false;
			// 
			// SaturationTrackBar2
			// 
			resources.ApplyResources(this.SaturationTrackBar2, "SaturationTrackBar2");
			this.SaturationTrackBar2.LargeChange = 10;
			this.SaturationTrackBar2.Maximum = 255;
			this.SaturationTrackBar2.Name = "SaturationTrackBar2";
			this.SaturationTrackBar2.TickStyle = System.Windows.Forms.TickStyle.None;
			// 
			// SaturationPictureBox3
			// 
			resources.ApplyResources(this.SaturationPictureBox3, "SaturationPictureBox3");
			this.SaturationPictureBox3.Name = "SaturationPictureBox3";
			this.SaturationPictureBox3.TabStop = false;
			// 
			// ContrastTrackBar2
			// 
			resources.ApplyResources(this.ContrastTrackBar2, "ContrastTrackBar2");
			this.ContrastTrackBar2.LargeChange = 10;
			this.ContrastTrackBar2.Maximum = 255;
			this.ContrastTrackBar2.Name = "ContrastTrackBar2";
			this.ContrastTrackBar2.TickStyle = System.Windows.Forms.TickStyle.None;
			// 
			// ContrastPictureBox2
			// 
			resources.ApplyResources(this.ContrastPictureBox2, "ContrastPictureBox2");
			this.ContrastPictureBox2.Name = "ContrastPictureBox2";
			this.ContrastPictureBox2.TabStop = false;
			// 
			// BrightnessTrackBar2
			// 
			resources.ApplyResources(this.BrightnessTrackBar2, "BrightnessTrackBar2");
			this.BrightnessTrackBar2.LargeChange = 10;
			this.BrightnessTrackBar2.Maximum = 255;
			this.BrightnessTrackBar2.Name = "BrightnessTrackBar2";
			this.BrightnessTrackBar2.TickStyle = System.Windows.Forms.TickStyle.None;
			// 
			// BrightnessPictureBox1
			// 
			resources.ApplyResources(this.BrightnessPictureBox1, "BrightnessPictureBox1");
			this.BrightnessPictureBox1.Name = "BrightnessPictureBox1";
			this.BrightnessPictureBox1.TabStop = false;
			// 
			// GeometricalAdjustmentPage1
			// 
			this.GeometricalAdjustmentPage1.Controls.Add(this.HighQualityResizeCheckBox1);
			this.GeometricalAdjustmentPage1.Controls.Add(this.AutoDetectRealVideoSizeCheckBox1);
			this.GeometricalAdjustmentPage1.Controls.Add(this.label13nn_);
			this.GeometricalAdjustmentPage1.Controls.Add(this.DisplayRatioCB);
			this.GeometricalAdjustmentPage1.Controls.Add(this.label14n_);
			this.GeometricalAdjustmentPage1.Controls.Add(this.CutBorderEdit);
			this.GeometricalAdjustmentPage1.Controls.Add(this.label13n_);
			this.GeometricalAdjustmentPage1.Controls.Add(this.LetterBoxModeCB);
			this.GeometricalAdjustmentPage1.Controls.Add(this.label12_);
			this.GeometricalAdjustmentPage1.Controls.Add(this.MultiMonitorGroupBox1);
			resources.ApplyResources(this.GeometricalAdjustmentPage1, "GeometricalAdjustmentPage1");
			this.GeometricalAdjustmentPage1.Name = "GeometricalAdjustmentPage1";
			this.GeometricalAdjustmentPage1.Tag = "l1";
			this.GeometricalAdjustmentPage1.UseVisualStyleBackColor = true;
			// 
			// HighQualityResizeCheckBox1
			// 
			resources.ApplyResources(this.HighQualityResizeCheckBox1, "HighQualityResizeCheckBox1");
			this.HighQualityResizeCheckBox1.Name = "HighQualityResizeCheckBox1";
			this.HighQualityResizeCheckBox1.UseVisualStyleBackColor = true;
			// 
			// AutoDetectRealVideoSizeCheckBox1
			// 
			resources.ApplyResources(this.AutoDetectRealVideoSizeCheckBox1, "AutoDetectRealVideoSizeCheckBox1");
			this.AutoDetectRealVideoSizeCheckBox1.Name = "AutoDetectRealVideoSizeCheckBox1";
			this.AutoDetectRealVideoSizeCheckBox1.UseVisualStyleBackColor = true;
			// 
			// label13nn_
			// 
			resources.ApplyResources(this.label13nn_, "label13nn_");
			this.label13nn_.Name = "label13nn_";
			// 
			// DisplayRatioCB
			// 
			this.DisplayRatioCB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.DisplayRatioCB.FormattingEnabled = true;
			this.DisplayRatioCB.Items.AddRange(new object[] {
            resources.GetString("DisplayRatioCB.Items"),
            resources.GetString("DisplayRatioCB.Items1"),
            resources.GetString("DisplayRatioCB.Items2"),
            resources.GetString("DisplayRatioCB.Items3")});
			resources.ApplyResources(this.DisplayRatioCB, "DisplayRatioCB");
			this.DisplayRatioCB.Name = "DisplayRatioCB";
			// 
			// label14n_
			// 
			resources.ApplyResources(this.label14n_, "label14n_");
			this.label14n_.Name = "label14n_";
			// 
			// CutBorderEdit
			// 
			resources.ApplyResources(this.CutBorderEdit, "CutBorderEdit");
			this.CutBorderEdit.Name = "CutBorderEdit";
			// 
			// label13n_
			// 
			resources.ApplyResources(this.label13n_, "label13n_");
			this.label13n_.Name = "label13n_";
			// 
			// LetterBoxModeCB
			// 
			this.LetterBoxModeCB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.LetterBoxModeCB.FormattingEnabled = true;
			this.LetterBoxModeCB.Items.AddRange(new object[] {
            resources.GetString("LetterBoxModeCB.Items"),
            resources.GetString("LetterBoxModeCB.Items1"),
            resources.GetString("LetterBoxModeCB.Items2"),
            resources.GetString("LetterBoxModeCB.Items3"),
            resources.GetString("LetterBoxModeCB.Items4")});
			resources.ApplyResources(this.LetterBoxModeCB, "LetterBoxModeCB");
			this.LetterBoxModeCB.Name = "LetterBoxModeCB";
			// 
			// label12_
			// 
			resources.ApplyResources(this.label12_, "label12_");
			this.label12_.Name = "label12_";
			// 
			// MultiMonitorGroupBox1
			// 
			this.MultiMonitorGroupBox1.Controls.Add(this.PictureOnBothMonitorsCheckBox1);
			this.MultiMonitorGroupBox1.Controls.Add(this.PictureOnlyOnMainMonitorCheckBox1);
			this.MultiMonitorGroupBox1.Controls.Add(this.labelMainDisplay);
			this.MultiMonitorGroupBox1.Controls.Add(this.MonitorsComboBox1);
			resources.ApplyResources(this.MultiMonitorGroupBox1, "MultiMonitorGroupBox1");
			this.MultiMonitorGroupBox1.Name = "MultiMonitorGroupBox1";
			this.MultiMonitorGroupBox1.TabStop = false;
			// 
			// PictureOnBothMonitorsCheckBox1
			// 
			resources.ApplyResources(this.PictureOnBothMonitorsCheckBox1, "PictureOnBothMonitorsCheckBox1");
			this.PictureOnBothMonitorsCheckBox1.Name = "PictureOnBothMonitorsCheckBox1";
			this.PictureOnBothMonitorsCheckBox1.UseVisualStyleBackColor = true;
			// 
			// PictureOnlyOnMainMonitorCheckBox1
			// 
			resources.ApplyResources(this.PictureOnlyOnMainMonitorCheckBox1, "PictureOnlyOnMainMonitorCheckBox1");
			this.PictureOnlyOnMainMonitorCheckBox1.Name = "PictureOnlyOnMainMonitorCheckBox1";
			this.PictureOnlyOnMainMonitorCheckBox1.UseVisualStyleBackColor = true;
			// 
			// labelMainDisplay
			// 
			resources.ApplyResources(this.labelMainDisplay, "labelMainDisplay");
			this.labelMainDisplay.Name = "labelMainDisplay";
			// 
			// MonitorsComboBox1
			// 
			this.MonitorsComboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.MonitorsComboBox1.FormattingEnabled = true;
			resources.ApplyResources(this.MonitorsComboBox1, "MonitorsComboBox1");
			this.MonitorsComboBox1.Name = "MonitorsComboBox1";
			// 
			// Video3DtabPage1
			// 
			this.Video3DtabPage1.Controls.Add(this.Video3DParallaxNumericUpDown);
			this.Video3DtabPage1.Controls.Add(this.Video3DParallaxLabel);
			this.Video3DtabPage1.Controls.Add(this.Video3DSwappLRCheckBox);
			this.Video3DtabPage1.Controls.Add(this.Video3DVGlasses);
			this.Video3DtabPage1.Controls.Add(this.Video3DVMGlassesComboBox1);
			this.Video3DtabPage1.Controls.Add(this.Video3DVTypeLabel);
			this.Video3DtabPage1.Controls.Add(this.Video3DHint);
			this.Video3DtabPage1.Controls.Add(this.Video3DVMTypeComboBox1);
			this.Video3DtabPage1.Controls.Add(this.Video3DVMComboBox1);
			this.Video3DtabPage1.Controls.Add(this.Video3DVMlabel1);
			resources.ApplyResources(this.Video3DtabPage1, "Video3DtabPage1");
			this.Video3DtabPage1.Name = "Video3DtabPage1";
			this.Video3DtabPage1.Tag = "l1";
			this.Video3DtabPage1.UseVisualStyleBackColor = true;
			// 
			// Video3DParallaxNumericUpDown
			// 
			resources.ApplyResources(this.Video3DParallaxNumericUpDown, "Video3DParallaxNumericUpDown");
			this.Video3DParallaxNumericUpDown.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.Video3DParallaxNumericUpDown.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            -2147483648});
			this.Video3DParallaxNumericUpDown.Name = "Video3DParallaxNumericUpDown";
			// 
			// Video3DParallaxLabel
			// 
			resources.ApplyResources(this.Video3DParallaxLabel, "Video3DParallaxLabel");
			this.Video3DParallaxLabel.Name = "Video3DParallaxLabel";
			// 
			// Video3DSwappLRCheckBox
			// 
			resources.ApplyResources(this.Video3DSwappLRCheckBox, "Video3DSwappLRCheckBox");
			this.Video3DSwappLRCheckBox.Name = "Video3DSwappLRCheckBox";
			this.Video3DSwappLRCheckBox.UseVisualStyleBackColor = true;
			// 
			// Video3DVGlasses
			// 
			resources.ApplyResources(this.Video3DVGlasses, "Video3DVGlasses");
			this.Video3DVGlasses.Name = "Video3DVGlasses";
			// 
			// Video3DVMGlassesComboBox1
			// 
			this.Video3DVMGlassesComboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.Video3DVMGlassesComboBox1.FormattingEnabled = true;
			this.Video3DVMGlassesComboBox1.Items.AddRange(new object[] {
            resources.GetString("Video3DVMGlassesComboBox1.Items"),
            resources.GetString("Video3DVMGlassesComboBox1.Items1"),
            resources.GetString("Video3DVMGlassesComboBox1.Items2"),
            resources.GetString("Video3DVMGlassesComboBox1.Items3"),
            resources.GetString("Video3DVMGlassesComboBox1.Items4"),
            resources.GetString("Video3DVMGlassesComboBox1.Items5")});
			resources.ApplyResources(this.Video3DVMGlassesComboBox1, "Video3DVMGlassesComboBox1");
			this.Video3DVMGlassesComboBox1.Name = "Video3DVMGlassesComboBox1";
			// 
			// Video3DVTypeLabel
			// 
			resources.ApplyResources(this.Video3DVTypeLabel, "Video3DVTypeLabel");
			this.Video3DVTypeLabel.Name = "Video3DVTypeLabel";
			// 
			// Video3DHint
			// 
			resources.ApplyResources(this.Video3DHint, "Video3DHint");
			this.Video3DHint.Name = "Video3DHint";
			// 
			// Video3DVMTypeComboBox1
			// 
			this.Video3DVMTypeComboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.Video3DVMTypeComboBox1.FormattingEnabled = true;
			this.Video3DVMTypeComboBox1.Items.AddRange(new object[] {
            resources.GetString("Video3DVMTypeComboBox1.Items"),
            resources.GetString("Video3DVMTypeComboBox1.Items1"),
            resources.GetString("Video3DVMTypeComboBox1.Items2"),
            resources.GetString("Video3DVMTypeComboBox1.Items3"),
            resources.GetString("Video3DVMTypeComboBox1.Items4")});
			resources.ApplyResources(this.Video3DVMTypeComboBox1, "Video3DVMTypeComboBox1");
			this.Video3DVMTypeComboBox1.Name = "Video3DVMTypeComboBox1";
			// 
			// Video3DVMComboBox1
			// 
			this.Video3DVMComboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.Video3DVMComboBox1.FormattingEnabled = true;
			this.Video3DVMComboBox1.Items.AddRange(new object[] {
            resources.GetString("Video3DVMComboBox1.Items"),
            resources.GetString("Video3DVMComboBox1.Items1"),
            resources.GetString("Video3DVMComboBox1.Items2"),
            resources.GetString("Video3DVMComboBox1.Items3"),
            resources.GetString("Video3DVMComboBox1.Items4")});
			resources.ApplyResources(this.Video3DVMComboBox1, "Video3DVMComboBox1");
			this.Video3DVMComboBox1.Name = "Video3DVMComboBox1";
			// 
			// Video3DVMlabel1
			// 
			resources.ApplyResources(this.Video3DVMlabel1, "Video3DVMlabel1");
			this.Video3DVMlabel1.Name = "Video3DVMlabel1";
			// 
			// VideoCodecsTabPage1
			// 
			this.VideoCodecsTabPage1.Controls.Add(this.VideoPostProcessorOptionsButton4);
			this.VideoCodecsTabPage1.Controls.Add(this.VideoPostProcessorComboBox1);
			this.VideoCodecsTabPage1.Controls.Add(this.VideoPostProcessorlabel1);
			this.VideoCodecsTabPage1.Controls.Add(this.VideoRendererComboBox1);
			this.VideoCodecsTabPage1.Controls.Add(this.VideoRendererLabel1);
			this.VideoCodecsTabPage1.Controls.Add(this.VideoCodecSelectionComboBox1);
			this.VideoCodecsTabPage1.Controls.Add(this.VideoCodecsListView1);
			resources.ApplyResources(this.VideoCodecsTabPage1, "VideoCodecsTabPage1");
			this.VideoCodecsTabPage1.Name = "VideoCodecsTabPage1";
			this.VideoCodecsTabPage1.Tag = "l1";
			this.VideoCodecsTabPage1.UseVisualStyleBackColor = true;
			// 
			// VideoPostProcessorOptionsButton4
			// 
			resources.ApplyResources(this.VideoPostProcessorOptionsButton4, "VideoPostProcessorOptionsButton4");
			this.VideoPostProcessorOptionsButton4.Name = "VideoPostProcessorOptionsButton4";
			this.VideoPostProcessorOptionsButton4.UseVisualStyleBackColor = true;
			// 
			// VideoPostProcessorComboBox1
			// 
			this.VideoPostProcessorComboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.VideoPostProcessorComboBox1.FormattingEnabled = true;
			resources.ApplyResources(this.VideoPostProcessorComboBox1, "VideoPostProcessorComboBox1");
			this.VideoPostProcessorComboBox1.Name = "VideoPostProcessorComboBox1";
			// 
			// VideoPostProcessorlabel1
			// 
			resources.ApplyResources(this.VideoPostProcessorlabel1, "VideoPostProcessorlabel1");
			this.VideoPostProcessorlabel1.Name = "VideoPostProcessorlabel1";
			// 
			// VideoRendererComboBox1
			// 
			this.VideoRendererComboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.VideoRendererComboBox1.FormattingEnabled = true;
			resources.ApplyResources(this.VideoRendererComboBox1, "VideoRendererComboBox1");
			this.VideoRendererComboBox1.Name = "VideoRendererComboBox1";
			// 
			// VideoRendererLabel1
			// 
			resources.ApplyResources(this.VideoRendererLabel1, "VideoRendererLabel1");
			this.VideoRendererLabel1.Name = "VideoRendererLabel1";
			// 
			// VideoCodecSelectionComboBox1
			// 
			this.VideoCodecSelectionComboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.VideoCodecSelectionComboBox1.FormattingEnabled = true;
			resources.ApplyResources(this.VideoCodecSelectionComboBox1, "VideoCodecSelectionComboBox1");
			this.VideoCodecSelectionComboBox1.Name = "VideoCodecSelectionComboBox1";
			// 
			// VideoCodecsListView1
			// 
			this.VideoCodecsListView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.VideoCodecsLvNamecolumnHeader,
            this.VideoCodecsLvValuecolumnHeader});
			this.VideoCodecsListView1.FullRowSelect = true;
			this.VideoCodecsListView1.GridLines = true;
			this.VideoCodecsListView1.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			resources.ApplyResources(this.VideoCodecsListView1, "VideoCodecsListView1");
			this.VideoCodecsListView1.MultiSelect = false;
			this.VideoCodecsListView1.Name = "VideoCodecsListView1";
			this.VideoCodecsListView1.ShowItemToolTips = true;
			this.VideoCodecsListView1.UseCompatibleStateImageBehavior = false;
			this.VideoCodecsListView1.View = System.Windows.Forms.View.Details;
			// 
			// VideoCodecsLvNamecolumnHeader
			// 
			resources.ApplyResources(this.VideoCodecsLvNamecolumnHeader, "VideoCodecsLvNamecolumnHeader");
			// 
			// VideoCodecsLvValuecolumnHeader
			// 
			resources.ApplyResources(this.VideoCodecsLvValuecolumnHeader, "VideoCodecsLvValuecolumnHeader");
			// 
			// AudioTabPage
			// 
			resources.ApplyResources(this.AudioTabPage, "AudioTabPage");
			this.AudioTabPage.Name = "AudioTabPage";
			this.AudioTabPage.UseVisualStyleBackColor = true;
			// 
			// AudioSettingstabPage1
			// 
			this.AudioSettingstabPage1.Controls.Add(this.AudioDelayMSlabel1);
			this.AudioSettingstabPage1.Controls.Add(this.AudioDelayTextBox1);
			this.AudioSettingstabPage1.Controls.Add(this.AudioDelayLabel1);
			this.AudioSettingstabPage1.Controls.Add(this.MuteOnMinimizecheckBox1);
			this.AudioSettingstabPage1.Controls.Add(this.AgcPeriudMslabel8);
			this.AudioSettingstabPage1.Controls.Add(this.AgcPeriudTextBox1);
			this.AudioSettingstabPage1.Controls.Add(this.AgcPeriudLabel8);
			this.AudioSettingstabPage1.Controls.Add(this.AgcCheckBox1);
			this.AudioSettingstabPage1.Controls.Add(this.UseAudioProcessorCheckBox1);
			resources.ApplyResources(this.AudioSettingstabPage1, "AudioSettingstabPage1");
			this.AudioSettingstabPage1.Name = "AudioSettingstabPage1";
			this.AudioSettingstabPage1.Tag = "l1";
			this.AudioSettingstabPage1.UseVisualStyleBackColor = true;
			// 
			// AudioDelayMSlabel1
			// 
			resources.ApplyResources(this.AudioDelayMSlabel1, "AudioDelayMSlabel1");
			this.AudioDelayMSlabel1.Name = "AudioDelayMSlabel1";
			// 
			// AudioDelayTextBox1
			// 
			resources.ApplyResources(this.AudioDelayTextBox1, "AudioDelayTextBox1");
			this.AudioDelayTextBox1.Name = "AudioDelayTextBox1";
			// 
			// AudioDelayLabel1
			// 
			resources.ApplyResources(this.AudioDelayLabel1, "AudioDelayLabel1");
			this.AudioDelayLabel1.Name = "AudioDelayLabel1";
			// 
			// MuteOnMinimizecheckBox1
			// 
			resources.ApplyResources(this.MuteOnMinimizecheckBox1, "MuteOnMinimizecheckBox1");
			this.MuteOnMinimizecheckBox1.Name = "MuteOnMinimizecheckBox1";
			this.MuteOnMinimizecheckBox1.UseVisualStyleBackColor = true;
			// 
			// AgcPeriudMslabel8
			// 
			resources.ApplyResources(this.AgcPeriudMslabel8, "AgcPeriudMslabel8");
			this.AgcPeriudMslabel8.Name = "AgcPeriudMslabel8";
			// 
			// AgcPeriudTextBox1
			// 
			resources.ApplyResources(this.AgcPeriudTextBox1, "AgcPeriudTextBox1");
			this.AgcPeriudTextBox1.Name = "AgcPeriudTextBox1";
			// 
			// AgcPeriudLabel8
			// 
			resources.ApplyResources(this.AgcPeriudLabel8, "AgcPeriudLabel8");
			this.AgcPeriudLabel8.Name = "AgcPeriudLabel8";
			// 
			// AgcCheckBox1
			// 
			resources.ApplyResources(this.AgcCheckBox1, "AgcCheckBox1");
			this.AgcCheckBox1.Name = "AgcCheckBox1";
			this.AgcCheckBox1.UseVisualStyleBackColor = true;
			// 
			// UseAudioProcessorCheckBox1
			// 
			resources.ApplyResources(this.UseAudioProcessorCheckBox1, "UseAudioProcessorCheckBox1");
			this.UseAudioProcessorCheckBox1.Name = "UseAudioProcessorCheckBox1";
			this.UseAudioProcessorCheckBox1.UseVisualStyleBackColor = true;
			// 
			// AudioCodecstabPage2
			// 
			this.AudioCodecstabPage2.Controls.Add(this.Ac3AudioRenderergroupBox2);
			this.AudioCodecstabPage2.Controls.Add(this.DefaultAudioRendererGroupBox1);
			this.AudioCodecstabPage2.Controls.Add(this.AudioCodecSelectionComboBox1);
			this.AudioCodecstabPage2.Controls.Add(this.AudioCodecsListView1);
			resources.ApplyResources(this.AudioCodecstabPage2, "AudioCodecstabPage2");
			this.AudioCodecstabPage2.Name = "AudioCodecstabPage2";
			this.AudioCodecstabPage2.Tag = "l1";
			this.AudioCodecstabPage2.UseVisualStyleBackColor = true;
			// 
			// Ac3AudioRenderergroupBox2
			// 
			this.Ac3AudioRenderergroupBox2.Controls.Add(this.Ac3AudioRendererDeviceComboBox1);
			this.Ac3AudioRenderergroupBox2.Controls.Add(this.Ac3AudioRendererDeviceLabel);
			this.Ac3AudioRenderergroupBox2.Controls.Add(this.Ac3AudioRendererTypeComboBox1);
			this.Ac3AudioRenderergroupBox2.Controls.Add(this.Ac3AudioRendererTypeLabel);
			resources.ApplyResources(this.Ac3AudioRenderergroupBox2, "Ac3AudioRenderergroupBox2");
			this.Ac3AudioRenderergroupBox2.Name = "Ac3AudioRenderergroupBox2";
			this.Ac3AudioRenderergroupBox2.TabStop = false;
			// 
			// Ac3AudioRendererDeviceComboBox1
			// 
			this.Ac3AudioRendererDeviceComboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.Ac3AudioRendererDeviceComboBox1.FormattingEnabled = true;
			resources.ApplyResources(this.Ac3AudioRendererDeviceComboBox1, "Ac3AudioRendererDeviceComboBox1");
			this.Ac3AudioRendererDeviceComboBox1.Name = "Ac3AudioRendererDeviceComboBox1";
			// 
			// Ac3AudioRendererDeviceLabel
			// 
			resources.ApplyResources(this.Ac3AudioRendererDeviceLabel, "Ac3AudioRendererDeviceLabel");
			this.Ac3AudioRendererDeviceLabel.Name = "Ac3AudioRendererDeviceLabel";
			// 
			// Ac3AudioRendererTypeComboBox1
			// 
			this.Ac3AudioRendererTypeComboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.Ac3AudioRendererTypeComboBox1.FormattingEnabled = true;
			this.Ac3AudioRendererTypeComboBox1.Items.AddRange(new object[] {
            resources.GetString("Ac3AudioRendererTypeComboBox1.Items"),
            resources.GetString("Ac3AudioRendererTypeComboBox1.Items1"),
            resources.GetString("Ac3AudioRendererTypeComboBox1.Items2")});
			resources.ApplyResources(this.Ac3AudioRendererTypeComboBox1, "Ac3AudioRendererTypeComboBox1");
			this.Ac3AudioRendererTypeComboBox1.Name = "Ac3AudioRendererTypeComboBox1";
			// 
			// Ac3AudioRendererTypeLabel
			// 
			resources.ApplyResources(this.Ac3AudioRendererTypeLabel, "Ac3AudioRendererTypeLabel");
			this.Ac3AudioRendererTypeLabel.Name = "Ac3AudioRendererTypeLabel";
			// 
			// DefaultAudioRendererGroupBox1
			// 
			this.DefaultAudioRendererGroupBox1.Controls.Add(this.DefaultAudioRendererDeviceComboBox1);
			this.DefaultAudioRendererGroupBox1.Controls.Add(this.DefaultAudioRendererDeviceLabel2);
			this.DefaultAudioRendererGroupBox1.Controls.Add(this.DefaultAudioRendererTypeComboBox1);
			this.DefaultAudioRendererGroupBox1.Controls.Add(this.DefaultAudioRendererTypeLabel1);
			resources.ApplyResources(this.DefaultAudioRendererGroupBox1, "DefaultAudioRendererGroupBox1");
			this.DefaultAudioRendererGroupBox1.Name = "DefaultAudioRendererGroupBox1";
			this.DefaultAudioRendererGroupBox1.TabStop = false;
			// 
			// DefaultAudioRendererDeviceComboBox1
			// 
			this.DefaultAudioRendererDeviceComboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.DefaultAudioRendererDeviceComboBox1.FormattingEnabled = true;
			resources.ApplyResources(this.DefaultAudioRendererDeviceComboBox1, "DefaultAudioRendererDeviceComboBox1");
			this.DefaultAudioRendererDeviceComboBox1.Name = "DefaultAudioRendererDeviceComboBox1";
			// 
			// DefaultAudioRendererDeviceLabel2
			// 
			resources.ApplyResources(this.DefaultAudioRendererDeviceLabel2, "DefaultAudioRendererDeviceLabel2");
			this.DefaultAudioRendererDeviceLabel2.Name = "DefaultAudioRendererDeviceLabel2";
			// 
			// DefaultAudioRendererTypeComboBox1
			// 
			this.DefaultAudioRendererTypeComboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.DefaultAudioRendererTypeComboBox1.FormattingEnabled = true;
			this.DefaultAudioRendererTypeComboBox1.Items.AddRange(new object[] {
            resources.GetString("DefaultAudioRendererTypeComboBox1.Items"),
            resources.GetString("DefaultAudioRendererTypeComboBox1.Items1"),
            resources.GetString("DefaultAudioRendererTypeComboBox1.Items2")});
			resources.ApplyResources(this.DefaultAudioRendererTypeComboBox1, "DefaultAudioRendererTypeComboBox1");
			this.DefaultAudioRendererTypeComboBox1.Name = "DefaultAudioRendererTypeComboBox1";
			// 
			// DefaultAudioRendererTypeLabel1
			// 
			resources.ApplyResources(this.DefaultAudioRendererTypeLabel1, "DefaultAudioRendererTypeLabel1");
			this.DefaultAudioRendererTypeLabel1.Name = "DefaultAudioRendererTypeLabel1";
			// 
			// AudioCodecSelectionComboBox1
			// 
			this.AudioCodecSelectionComboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.AudioCodecSelectionComboBox1.FormattingEnabled = true;
			resources.ApplyResources(this.AudioCodecSelectionComboBox1, "AudioCodecSelectionComboBox1");
			this.AudioCodecSelectionComboBox1.Name = "AudioCodecSelectionComboBox1";
			// 
			// AudioCodecsListView1
			// 
			this.AudioCodecsListView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
			this.AudioCodecsListView1.FullRowSelect = true;
			this.AudioCodecsListView1.GridLines = true;
			this.AudioCodecsListView1.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			resources.ApplyResources(this.AudioCodecsListView1, "AudioCodecsListView1");
			this.AudioCodecsListView1.MultiSelect = false;
			this.AudioCodecsListView1.Name = "AudioCodecsListView1";
			this.AudioCodecsListView1.ShowItemToolTips = true;
			this.AudioCodecsListView1.UseCompatibleStateImageBehavior = false;
			this.AudioCodecsListView1.View = System.Windows.Forms.View.Details;
			// 
			// columnHeader1
			// 
			resources.ApplyResources(this.columnHeader1, "columnHeader1");
			// 
			// columnHeader2
			// 
			resources.ApplyResources(this.columnHeader2, "columnHeader2");
			// 
			// SubtitlesOsdTabPage
			// 
			this.SubtitlesOsdTabPage.Controls.Add(this.OsdAutoHidePanelsNumericUpDown2);
			this.SubtitlesOsdTabPage.Controls.Add(this.OsdAutoHidePanelslabel6);
			this.SubtitlesOsdTabPage.Controls.Add(this.OSDProgTVRecomendlinkLabel1);
			this.SubtitlesOsdTabPage.Controls.Add(this.SubtitlesGroupBox1);
			this.SubtitlesOsdTabPage.Controls.Add(this.OsdOldStyleControlCheckBox1);
			this.SubtitlesOsdTabPage.Controls.Add(this.GuiOSDModeCheckBox1);
			this.SubtitlesOsdTabPage.Controls.Add(this.OSDHdSkinModeComboBox1);
			this.SubtitlesOsdTabPage.Controls.Add(this.KeepOSDRatioCheckBox1);
			this.SubtitlesOsdTabPage.Controls.Add(this.OSDEnabledCheckBox1);
			this.SubtitlesOsdTabPage.Controls.Add(this.OsdSkinButton);
			this.SubtitlesOsdTabPage.Controls.Add(this.OSDWindowsList2);
			resources.ApplyResources(this.SubtitlesOsdTabPage, "SubtitlesOsdTabPage");
			this.SubtitlesOsdTabPage.Name = "SubtitlesOsdTabPage";
			this.SubtitlesOsdTabPage.UseVisualStyleBackColor = true;
			// 
			// OsdAutoHidePanelsNumericUpDown2
			// 
			resources.ApplyResources(this.OsdAutoHidePanelsNumericUpDown2, "OsdAutoHidePanelsNumericUpDown2");
			this.OsdAutoHidePanelsNumericUpDown2.Name = "OsdAutoHidePanelsNumericUpDown2";
			// 
			// OsdAutoHidePanelslabel6
			// 
			resources.ApplyResources(this.OsdAutoHidePanelslabel6, "OsdAutoHidePanelslabel6");
			this.OsdAutoHidePanelslabel6.Name = "OsdAutoHidePanelslabel6";
			// 
			// OSDProgTVRecomendlinkLabel1
			// 
			resources.ApplyResources(this.OSDProgTVRecomendlinkLabel1, "OSDProgTVRecomendlinkLabel1");
			this.OSDProgTVRecomendlinkLabel1.Name = "OSDProgTVRecomendlinkLabel1";
			this.OSDProgTVRecomendlinkLabel1.TabStop = true;
			this.OSDProgTVRecomendlinkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OSDProgTVRecomendlinkLabel1_LinkClicked);
			// 
			// SubtitlesGroupBox1
			// 
			this.SubtitlesGroupBox1.Controls.Add(this.OsdSubtitlesDelayUpDown1);
			this.SubtitlesGroupBox1.Controls.Add(this.OsdSubtitlesSettingsButton1);
			this.SubtitlesGroupBox1.Controls.Add(this.OsdSubtitlesDelayMslabel1);
			this.SubtitlesGroupBox1.Controls.Add(this.OsdSubtitlesDelaylabel2);
			this.SubtitlesGroupBox1.Controls.Add(this.OsdIntervalNumericUpDown22);
			this.SubtitlesGroupBox1.Controls.Add(this.OsdHideLabelSec2);
			this.SubtitlesGroupBox1.Controls.Add(this.OsdHideLabel2);
			resources.ApplyResources(this.SubtitlesGroupBox1, "SubtitlesGroupBox1");
			this.SubtitlesGroupBox1.Name = "SubtitlesGroupBox1";
			this.SubtitlesGroupBox1.TabStop = false;
			// 
			// OsdSubtitlesDelayUpDown1
			// 
			this.OsdSubtitlesDelayUpDown1.Increment = new decimal(new int[] {
            25,
            0,
            0,
            0});
			resources.ApplyResources(this.OsdSubtitlesDelayUpDown1, "OsdSubtitlesDelayUpDown1");
			this.OsdSubtitlesDelayUpDown1.Maximum = new decimal(new int[] {
            5000,
            0,
            0,
            0});
			this.OsdSubtitlesDelayUpDown1.Minimum = new decimal(new int[] {
            5000,
            0,
            0,
            -2147483648});
			this.OsdSubtitlesDelayUpDown1.Name = "OsdSubtitlesDelayUpDown1";
			// 
			// OsdSubtitlesSettingsButton1
			// 
			resources.ApplyResources(this.OsdSubtitlesSettingsButton1, "OsdSubtitlesSettingsButton1");
			this.OsdSubtitlesSettingsButton1.Name = "OsdSubtitlesSettingsButton1";
			this.OsdSubtitlesSettingsButton1.UseVisualStyleBackColor = true;
			// 
			// OsdSubtitlesDelayMslabel1
			// 
			resources.ApplyResources(this.OsdSubtitlesDelayMslabel1, "OsdSubtitlesDelayMslabel1");
			this.OsdSubtitlesDelayMslabel1.Name = "OsdSubtitlesDelayMslabel1";
			// 
			// OsdSubtitlesDelaylabel2
			// 
			resources.ApplyResources(this.OsdSubtitlesDelaylabel2, "OsdSubtitlesDelaylabel2");
			this.OsdSubtitlesDelaylabel2.Name = "OsdSubtitlesDelaylabel2";
			// 
			// OsdIntervalNumericUpDown22
			// 
			resources.ApplyResources(this.OsdIntervalNumericUpDown22, "OsdIntervalNumericUpDown22");
			this.OsdIntervalNumericUpDown22.Name = "OsdIntervalNumericUpDown22";
			// 
			// OsdHideLabelSec2
			// 
			resources.ApplyResources(this.OsdHideLabelSec2, "OsdHideLabelSec2");
			this.OsdHideLabelSec2.Name = "OsdHideLabelSec2";
			// 
			// OsdHideLabel2
			// 
			resources.ApplyResources(this.OsdHideLabel2, "OsdHideLabel2");
			this.OsdHideLabel2.Name = "OsdHideLabel2";
			// 
			// OsdOldStyleControlCheckBox1
			// 
			resources.ApplyResources(this.OsdOldStyleControlCheckBox1, "OsdOldStyleControlCheckBox1");
			this.OsdOldStyleControlCheckBox1.Name = "OsdOldStyleControlCheckBox1";
			this.OsdOldStyleControlCheckBox1.UseVisualStyleBackColor = true;
			// 
			// GuiOSDModeCheckBox1
			// 
			resources.ApplyResources(this.GuiOSDModeCheckBox1, "GuiOSDModeCheckBox1");
			this.GuiOSDModeCheckBox1.Name = "GuiOSDModeCheckBox1";
			this.GuiOSDModeCheckBox1.UseVisualStyleBackColor = true;
			// 
			// OSDHdSkinModeComboBox1
			// 
			this.OSDHdSkinModeComboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.OSDHdSkinModeComboBox1.FormattingEnabled = true;
			this.OSDHdSkinModeComboBox1.Items.AddRange(new object[] {
            resources.GetString("OSDHdSkinModeComboBox1.Items"),
            resources.GetString("OSDHdSkinModeComboBox1.Items1"),
            resources.GetString("OSDHdSkinModeComboBox1.Items2")});
			resources.ApplyResources(this.OSDHdSkinModeComboBox1, "OSDHdSkinModeComboBox1");
			this.OSDHdSkinModeComboBox1.Name = "OSDHdSkinModeComboBox1";
			// 
			// KeepOSDRatioCheckBox1
			// 
			resources.ApplyResources(this.KeepOSDRatioCheckBox1, "KeepOSDRatioCheckBox1");
			this.KeepOSDRatioCheckBox1.Name = "KeepOSDRatioCheckBox1";
			this.KeepOSDRatioCheckBox1.UseVisualStyleBackColor = true;
			// 
			// OSDEnabledCheckBox1
			// 
			resources.ApplyResources(this.OSDEnabledCheckBox1, "OSDEnabledCheckBox1");
			this.OSDEnabledCheckBox1.Name = "OSDEnabledCheckBox1";
			this.OSDEnabledCheckBox1.UseVisualStyleBackColor = true;
			// 
			// OsdSkinButton
			// 
			resources.ApplyResources(this.OsdSkinButton, "OsdSkinButton");
			this.OsdSkinButton.Name = "OsdSkinButton";
			this.OsdSkinButton.UseVisualStyleBackColor = true;
			// 
			// OSDWindowsList2
			// 
			this.OSDWindowsList2.FormattingEnabled = true;
			resources.ApplyResources(this.OSDWindowsList2, "OSDWindowsList2");
			this.OSDWindowsList2.Name = "OSDWindowsList2";
			// 
			// LngtabPage1
			// 
			this.LngtabPage1.Controls.Add(this.PreferentialAudioFormatComboBox1);
			this.LngtabPage1.Controls.Add(this.PreferentialAudioFormatlabel2);
			this.LngtabPage1.Controls.Add(this.SubtitlesLanguagesGroupBox5);
			this.LngtabPage1.Controls.Add(this.AudioLanguagesGroupBox5);
			resources.ApplyResources(this.LngtabPage1, "LngtabPage1");
			this.LngtabPage1.Name = "LngtabPage1";
			this.LngtabPage1.UseVisualStyleBackColor = true;
			// 
			// PreferentialAudioFormatComboBox1
			// 
			this.PreferentialAudioFormatComboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.PreferentialAudioFormatComboBox1.FormattingEnabled = true;
			this.PreferentialAudioFormatComboBox1.Items.AddRange(new object[] {
            resources.GetString("PreferentialAudioFormatComboBox1.Items"),
            resources.GetString("PreferentialAudioFormatComboBox1.Items1"),
            resources.GetString("PreferentialAudioFormatComboBox1.Items2")});
			resources.ApplyResources(this.PreferentialAudioFormatComboBox1, "PreferentialAudioFormatComboBox1");
			this.PreferentialAudioFormatComboBox1.Name = "PreferentialAudioFormatComboBox1";
			// 
			// PreferentialAudioFormatlabel2
			// 
			resources.ApplyResources(this.PreferentialAudioFormatlabel2, "PreferentialAudioFormatlabel2");
			this.PreferentialAudioFormatlabel2.Name = "PreferentialAudioFormatlabel2";
			// 
			// SubtitlesLanguagesGroupBox5
			// 
			this.SubtitlesLanguagesGroupBox5.Controls.Add(this.label29);
			this.SubtitlesLanguagesGroupBox5.Controls.Add(this.label30);
			this.SubtitlesLanguagesGroupBox5.Controls.Add(this.LnbSubtitleComboBox2);
			this.SubtitlesLanguagesGroupBox5.Controls.Add(this.LnbSubtitleComboBox3);
			this.SubtitlesLanguagesGroupBox5.Controls.Add(this.label31);
			this.SubtitlesLanguagesGroupBox5.Controls.Add(this.LnbSubtitleComboBox1);
			resources.ApplyResources(this.SubtitlesLanguagesGroupBox5, "SubtitlesLanguagesGroupBox5");
			this.SubtitlesLanguagesGroupBox5.Name = "SubtitlesLanguagesGroupBox5";
			this.SubtitlesLanguagesGroupBox5.TabStop = false;
			// 
			// label29
			// 
			resources.ApplyResources(this.label29, "label29");
			this.label29.Name = "label29";
			// 
			// label30
			// 
			resources.ApplyResources(this.label30, "label30");
			this.label30.Name = "label30";
			// 
			// LnbSubtitleComboBox2
			// 
			this.LnbSubtitleComboBox2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.LnbSubtitleComboBox2.FormattingEnabled = true;
			resources.ApplyResources(this.LnbSubtitleComboBox2, "LnbSubtitleComboBox2");
			this.LnbSubtitleComboBox2.Name = "LnbSubtitleComboBox2";
			this.LnbSubtitleComboBox2.Sorted = true;
			// 
			// LnbSubtitleComboBox3
			// 
			this.LnbSubtitleComboBox3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.LnbSubtitleComboBox3.FormattingEnabled = true;
			resources.ApplyResources(this.LnbSubtitleComboBox3, "LnbSubtitleComboBox3");
			this.LnbSubtitleComboBox3.Name = "LnbSubtitleComboBox3";
			this.LnbSubtitleComboBox3.Sorted = true;
			// 
			// label31
			// 
			resources.ApplyResources(this.label31, "label31");
			this.label31.Name = "label31";
			// 
			// LnbSubtitleComboBox1
			// 
			this.LnbSubtitleComboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.LnbSubtitleComboBox1.FormattingEnabled = true;
			resources.ApplyResources(this.LnbSubtitleComboBox1, "LnbSubtitleComboBox1");
			this.LnbSubtitleComboBox1.Name = "LnbSubtitleComboBox1";
			this.LnbSubtitleComboBox1.Sorted = true;
			// 
			// AudioLanguagesGroupBox5
			// 
			this.AudioLanguagesGroupBox5.Controls.Add(this.label28);
			this.AudioLanguagesGroupBox5.Controls.Add(this.label27);
			this.AudioLanguagesGroupBox5.Controls.Add(this.LnbAudioComboBox2);
			this.AudioLanguagesGroupBox5.Controls.Add(this.LnbAudioComboBox3);
			this.AudioLanguagesGroupBox5.Controls.Add(this.label26);
			this.AudioLanguagesGroupBox5.Controls.Add(this.LnbAudioComboBox1);
			resources.ApplyResources(this.AudioLanguagesGroupBox5, "AudioLanguagesGroupBox5");
			this.AudioLanguagesGroupBox5.Name = "AudioLanguagesGroupBox5";
			this.AudioLanguagesGroupBox5.TabStop = false;
			// 
			// label28
			// 
			resources.ApplyResources(this.label28, "label28");
			this.label28.Name = "label28";
			// 
			// label27
			// 
			resources.ApplyResources(this.label27, "label27");
			this.label27.Name = "label27";
			// 
			// LnbAudioComboBox2
			// 
			this.LnbAudioComboBox2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.LnbAudioComboBox2.FormattingEnabled = true;
			resources.ApplyResources(this.LnbAudioComboBox2, "LnbAudioComboBox2");
			this.LnbAudioComboBox2.Name = "LnbAudioComboBox2";
			this.LnbAudioComboBox2.Sorted = true;
			// 
			// LnbAudioComboBox3
			// 
			this.LnbAudioComboBox3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.LnbAudioComboBox3.FormattingEnabled = true;
			resources.ApplyResources(this.LnbAudioComboBox3, "LnbAudioComboBox3");
			this.LnbAudioComboBox3.Name = "LnbAudioComboBox3";
			this.LnbAudioComboBox3.Sorted = true;
			// 
			// label26
			// 
			resources.ApplyResources(this.label26, "label26");
			this.label26.Name = "label26";
			// 
			// LnbAudioComboBox1
			// 
			this.LnbAudioComboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.LnbAudioComboBox1.FormattingEnabled = true;
			resources.ApplyResources(this.LnbAudioComboBox1, "LnbAudioComboBox1");
			this.LnbAudioComboBox1.Name = "LnbAudioComboBox1";
			this.LnbAudioComboBox1.Sorted = true;
			// 
			// GuidetabPage1
			// 
			this.GuidetabPage1.Controls.Add(this.GuideProxyButton);
			this.GuidetabPage1.Controls.Add(this.GuideUpdateButton1);
			this.GuidetabPage1.Controls.Add(this.LinksGroupBox11);
			this.GuidetabPage1.Controls.Add(this.GuideChannelsButton);
			resources.ApplyResources(this.GuidetabPage1, "GuidetabPage1");
			this.GuidetabPage1.Name = "GuidetabPage1";
			this.GuidetabPage1.UseVisualStyleBackColor = true;
			// 
			// GuideProxyButton
			// 
			resources.ApplyResources(this.GuideProxyButton, "GuideProxyButton");
			this.GuideProxyButton.Name = "GuideProxyButton";
			this.GuideProxyButton.UseVisualStyleBackColor = true;
			// 
			// GuideUpdateButton1
			// 
			resources.ApplyResources(this.GuideUpdateButton1, "GuideUpdateButton1");
			this.GuideUpdateButton1.Name = "GuideUpdateButton1";
			this.GuideUpdateButton1.UseVisualStyleBackColor = true;
			// 
			// LinksGroupBox11
			// 
			this.LinksGroupBox11.Controls.Add(this.GuideAlias4TextBox);
			this.LinksGroupBox11.Controls.Add(this.GuideUrl4Label);
			this.LinksGroupBox11.Controls.Add(this.GuideLink4TextBox);
			this.LinksGroupBox11.Controls.Add(this.GuideLinksLabel6);
			this.LinksGroupBox11.Controls.Add(this.EpgAliaseslabel9);
			this.LinksGroupBox11.Controls.Add(this.GuideAlias3TextBox);
			this.LinksGroupBox11.Controls.Add(this.GuideAlias2TextBox);
			this.LinksGroupBox11.Controls.Add(this.GuideAlias1TextBox);
			this.LinksGroupBox11.Controls.Add(this.GuideUrl3Label);
			this.LinksGroupBox11.Controls.Add(this.GuideLink3TextBox);
			this.LinksGroupBox11.Controls.Add(this.GuideUrl2Label);
			this.LinksGroupBox11.Controls.Add(this.GuideLink2TextBox);
			this.LinksGroupBox11.Controls.Add(this.GuideUrl1Label);
			this.LinksGroupBox11.Controls.Add(this.GuideLink1TextBox);
			resources.ApplyResources(this.LinksGroupBox11, "LinksGroupBox11");
			this.LinksGroupBox11.Name = "LinksGroupBox11";
			this.LinksGroupBox11.TabStop = false;
			// 
			// GuideAlias4TextBox
			// 
			resources.ApplyResources(this.GuideAlias4TextBox, "GuideAlias4TextBox");
			this.GuideAlias4TextBox.Name = "GuideAlias4TextBox";
			// 
			// GuideUrl4Label
			// 
			resources.ApplyResources(this.GuideUrl4Label, "GuideUrl4Label");
			this.GuideUrl4Label.Name = "GuideUrl4Label";
			// 
			// GuideLink4TextBox
			// 
			resources.ApplyResources(this.GuideLink4TextBox, "GuideLink4TextBox");
			this.GuideLink4TextBox.Name = "GuideLink4TextBox";
			// 
			// GuideLinksLabel6
			// 
			resources.ApplyResources(this.GuideLinksLabel6, "GuideLinksLabel6");
			this.GuideLinksLabel6.Name = "GuideLinksLabel6";
			// 
			// EpgAliaseslabel9
			// 
			resources.ApplyResources(this.EpgAliaseslabel9, "EpgAliaseslabel9");
			this.EpgAliaseslabel9.Name = "EpgAliaseslabel9";
			// 
			// GuideAlias3TextBox
			// 
			resources.ApplyResources(this.GuideAlias3TextBox, "GuideAlias3TextBox");
			this.GuideAlias3TextBox.Name = "GuideAlias3TextBox";
			// 
			// GuideAlias2TextBox
			// 
			resources.ApplyResources(this.GuideAlias2TextBox, "GuideAlias2TextBox");
			this.GuideAlias2TextBox.Name = "GuideAlias2TextBox";
			// 
			// GuideAlias1TextBox
			// 
			resources.ApplyResources(this.GuideAlias1TextBox, "GuideAlias1TextBox");
			this.GuideAlias1TextBox.Name = "GuideAlias1TextBox";
			// 
			// GuideUrl3Label
			// 
			resources.ApplyResources(this.GuideUrl3Label, "GuideUrl3Label");
			this.GuideUrl3Label.Name = "GuideUrl3Label";
			// 
			// GuideLink3TextBox
			// 
			resources.ApplyResources(this.GuideLink3TextBox, "GuideLink3TextBox");
			this.GuideLink3TextBox.Name = "GuideLink3TextBox";
			// 
			// GuideUrl2Label
			// 
			resources.ApplyResources(this.GuideUrl2Label, "GuideUrl2Label");
			this.GuideUrl2Label.Name = "GuideUrl2Label";
			// 
			// GuideLink2TextBox
			// 
			resources.ApplyResources(this.GuideLink2TextBox, "GuideLink2TextBox");
			this.GuideLink2TextBox.Name = "GuideLink2TextBox";
			// 
			// GuideUrl1Label
			// 
			resources.ApplyResources(this.GuideUrl1Label, "GuideUrl1Label");
			this.GuideUrl1Label.Name = "GuideUrl1Label";
			// 
			// GuideLink1TextBox
			// 
			resources.ApplyResources(this.GuideLink1TextBox, "GuideLink1TextBox");
			this.GuideLink1TextBox.Name = "GuideLink1TextBox";
			// 
			// GuideChannelsButton
			// 
			resources.ApplyResources(this.GuideChannelsButton, "GuideChannelsButton");
			this.GuideChannelsButton.Name = "GuideChannelsButton";
			this.GuideChannelsButton.UseVisualStyleBackColor = true;
			// 
			// ParentControlTabPage1
			// 
			this.ParentControlTabPage1.Controls.Add(this.SetPcPasswordbutton1);
			this.ParentControlTabPage1.Controls.Add(this.EnabledParentControlCheckBox1);
			this.ParentControlTabPage1.Controls.Add(this.ParentControlRatingCB);
			this.ParentControlTabPage1.Controls.Add(this.label41);
			resources.ApplyResources(this.ParentControlTabPage1, "ParentControlTabPage1");
			this.ParentControlTabPage1.Name = "ParentControlTabPage1";
			this.ParentControlTabPage1.UseVisualStyleBackColor = true;
			// 
			// SetPcPasswordbutton1
			// 
			resources.ApplyResources(this.SetPcPasswordbutton1, "SetPcPasswordbutton1");
			this.SetPcPasswordbutton1.Name = "SetPcPasswordbutton1";
			this.SetPcPasswordbutton1.UseVisualStyleBackColor = true;
			// 
			// EnabledParentControlCheckBox1
			// 
			resources.ApplyResources(this.EnabledParentControlCheckBox1, "EnabledParentControlCheckBox1");
			this.EnabledParentControlCheckBox1.Name = "EnabledParentControlCheckBox1";
			this.EnabledParentControlCheckBox1.UseVisualStyleBackColor = true;
			// 
			// ParentControlRatingCB
			// 
			this.ParentControlRatingCB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ParentControlRatingCB.FormattingEnabled = true;
			this.ParentControlRatingCB.Items.AddRange(new object[] {
            resources.GetString("ParentControlRatingCB.Items"),
            resources.GetString("ParentControlRatingCB.Items1"),
            resources.GetString("ParentControlRatingCB.Items2"),
            resources.GetString("ParentControlRatingCB.Items3"),
            resources.GetString("ParentControlRatingCB.Items4"),
            resources.GetString("ParentControlRatingCB.Items5"),
            resources.GetString("ParentControlRatingCB.Items6"),
            resources.GetString("ParentControlRatingCB.Items7"),
            resources.GetString("ParentControlRatingCB.Items8"),
            resources.GetString("ParentControlRatingCB.Items9"),
            resources.GetString("ParentControlRatingCB.Items10"),
            resources.GetString("ParentControlRatingCB.Items11"),
            resources.GetString("ParentControlRatingCB.Items12"),
            resources.GetString("ParentControlRatingCB.Items13"),
            resources.GetString("ParentControlRatingCB.Items14")});
			resources.ApplyResources(this.ParentControlRatingCB, "ParentControlRatingCB");
			this.ParentControlRatingCB.Name = "ParentControlRatingCB";
			// 
			// label41
			// 
			resources.ApplyResources(this.label41, "label41");
			this.label41.Name = "label41";
			// 
			// ScannerTabPage1
			// 
			this.ScannerTabPage1.Controls.Add(this.Scanner_Scanner_groupBox1);
			this.ScannerTabPage1.Controls.Add(this.ScannerChannelPlaybackGroupBox1);
			resources.ApplyResources(this.ScannerTabPage1, "ScannerTabPage1");
			this.ScannerTabPage1.Name = "ScannerTabPage1";
			this.ScannerTabPage1.UseVisualStyleBackColor = true;
			// 
			// Scanner_Scanner_groupBox1
			// 
			this.Scanner_Scanner_groupBox1.Controls.Add(this.DelayAfterSettingLabel33);
			this.Scanner_Scanner_groupBox1.Controls.Add(this.DelayaftersettingMsLabel34n);
			this.Scanner_Scanner_groupBox1.Controls.Add(this.Scanner_NitModeComboBox1);
			this.Scanner_Scanner_groupBox1.Controls.Add(this.DelayAfterSetTransponderTextBox1k);
			this.Scanner_Scanner_groupBox1.Controls.Add(this.Scanner_NitLabel);
			resources.ApplyResources(this.Scanner_Scanner_groupBox1, "Scanner_Scanner_groupBox1");
			this.Scanner_Scanner_groupBox1.Name = "Scanner_Scanner_groupBox1";
			this.Scanner_Scanner_groupBox1.TabStop = false;
			// 
			// DelayAfterSettingLabel33
			// 
			resources.ApplyResources(this.DelayAfterSettingLabel33, "DelayAfterSettingLabel33");
			this.DelayAfterSettingLabel33.Name = "DelayAfterSettingLabel33";
			// 
			// DelayaftersettingMsLabel34n
			// 
			resources.ApplyResources(this.DelayaftersettingMsLabel34n, "DelayaftersettingMsLabel34n");
			this.DelayaftersettingMsLabel34n.Name = "DelayaftersettingMsLabel34n";
			// 
			// Scanner_NitModeComboBox1
			// 
			this.Scanner_NitModeComboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.Scanner_NitModeComboBox1.FormattingEnabled = true;
			resources.ApplyResources(this.Scanner_NitModeComboBox1, "Scanner_NitModeComboBox1");
			this.Scanner_NitModeComboBox1.Name = "Scanner_NitModeComboBox1";
			// 
			// DelayAfterSetTransponderTextBox1k
			// 
			resources.ApplyResources(this.DelayAfterSetTransponderTextBox1k, "DelayAfterSetTransponderTextBox1k");
			this.DelayAfterSetTransponderTextBox1k.Name = "DelayAfterSetTransponderTextBox1k";
			// 
			// Scanner_NitLabel
			// 
			resources.ApplyResources(this.Scanner_NitLabel, "Scanner_NitLabel");
			this.Scanner_NitLabel.Name = "Scanner_NitLabel";
			// 
			// ScannerChannelPlaybackGroupBox1
			// 
			this.ScannerChannelPlaybackGroupBox1.Controls.Add(this.PlayTimePmtParsern1);
			this.ScannerChannelPlaybackGroupBox1.Controls.Add(this.PlayTimePatParsern1);
			resources.ApplyResources(this.ScannerChannelPlaybackGroupBox1, "ScannerChannelPlaybackGroupBox1");
			this.ScannerChannelPlaybackGroupBox1.Name = "ScannerChannelPlaybackGroupBox1";
			this.ScannerChannelPlaybackGroupBox1.TabStop = false;
			// 
			// PlayTimePmtParsern1
			// 
			resources.ApplyResources(this.PlayTimePmtParsern1, "PlayTimePmtParsern1");
			this.PlayTimePmtParsern1.Name = "PlayTimePmtParsern1";
			this.PlayTimePmtParsern1.UseVisualStyleBackColor = true;
			// 
			// PlayTimePatParsern1
			// 
			resources.ApplyResources(this.PlayTimePatParsern1, "PlayTimePatParsern1");
			this.PlayTimePatParsern1.Name = "PlayTimePatParsern1";
			this.PlayTimePatParsern1.UseVisualStyleBackColor = true;
			// 
			// MultiChannelTabPage1
			// 
			this.MultiChannelTabPage1.Controls.Add(this.MultiChannelPipWindowSizeTextBox);
			this.MultiChannelTabPage1.Controls.Add(this.MultiChannelPipWindowSizePercent);
			this.MultiChannelTabPage1.Controls.Add(this.MultiChannelPipWindowSize);
			this.MultiChannelTabPage1.Controls.Add(this.MultiChannelLayoutComboBox);
			this.MultiChannelTabPage1.Controls.Add(this.MultiChannelLayoutLabel);
			this.MultiChannelTabPage1.Controls.Add(this.MultiChannelPageComentLabel1);
			this.MultiChannelTabPage1.Controls.Add(this.MultiChannel_DualTunerCheckBox1);
			this.MultiChannelTabPage1.Controls.Add(this.MultiChannelLimitsListView1);
			this.MultiChannelTabPage1.Controls.Add(this.MultiChannelLimitslabel2);
			this.MultiChannelTabPage1.Controls.Add(this.MultiChannel_CloseChannelForFilePlaybackCheckBox1);
			resources.ApplyResources(this.MultiChannelTabPage1, "MultiChannelTabPage1");
			this.MultiChannelTabPage1.Name = "MultiChannelTabPage1";
			this.MultiChannelTabPage1.UseVisualStyleBackColor = true;
			// 
			// MultiChannelPipWindowSizeTextBox
			// 
			resources.ApplyResources(this.MultiChannelPipWindowSizeTextBox, "MultiChannelPipWindowSizeTextBox");
			this.MultiChannelPipWindowSizeTextBox.Name = "MultiChannelPipWindowSizeTextBox";
			// 
			// MultiChannelPipWindowSizePercent
			// 
			resources.ApplyResources(this.MultiChannelPipWindowSizePercent, "MultiChannelPipWindowSizePercent");
			this.MultiChannelPipWindowSizePercent.Name = "MultiChannelPipWindowSizePercent";
			// 
			// MultiChannelPipWindowSize
			// 
			resources.ApplyResources(this.MultiChannelPipWindowSize, "MultiChannelPipWindowSize");
			this.MultiChannelPipWindowSize.Name = "MultiChannelPipWindowSize";
			// 
			// MultiChannelLayoutComboBox
			// 
			this.MultiChannelLayoutComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.MultiChannelLayoutComboBox.FormattingEnabled = true;
			resources.ApplyResources(this.MultiChannelLayoutComboBox, "MultiChannelLayoutComboBox");
			this.MultiChannelLayoutComboBox.Name = "MultiChannelLayoutComboBox";
			// 
			// MultiChannelLayoutLabel
			// 
			resources.ApplyResources(this.MultiChannelLayoutLabel, "MultiChannelLayoutLabel");
			this.MultiChannelLayoutLabel.Name = "MultiChannelLayoutLabel";
			// 
			// MultiChannelPageComentLabel1
			// 
			resources.ApplyResources(this.MultiChannelPageComentLabel1, "MultiChannelPageComentLabel1");
			this.MultiChannelPageComentLabel1.Name = "MultiChannelPageComentLabel1";
			// 
			// MultiChannel_DualTunerCheckBox1
			// 
			resources.ApplyResources(this.MultiChannel_DualTunerCheckBox1, "MultiChannel_DualTunerCheckBox1");
			this.MultiChannel_DualTunerCheckBox1.Name = "MultiChannel_DualTunerCheckBox1";
			this.MultiChannel_DualTunerCheckBox1.UseVisualStyleBackColor = true;
			// 
			// MultiChannelLimitsListView1
			// 
			this.MultiChannelLimitsListView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.MultiChannelLimitValue,
            this.MultiChannelLimitDescription});
			this.MultiChannelLimitsListView1.FullRowSelect = true;
			this.MultiChannelLimitsListView1.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.MultiChannelLimitsListView1.LabelEdit = true;
			resources.ApplyResources(this.MultiChannelLimitsListView1, "MultiChannelLimitsListView1");
			this.MultiChannelLimitsListView1.Name = "MultiChannelLimitsListView1";
			this.MultiChannelLimitsListView1.UseCompatibleStateImageBehavior = false;
			this.MultiChannelLimitsListView1.View = System.Windows.Forms.View.Details;
			// 
			// MultiChannelLimitValue
			// 
			resources.ApplyResources(this.MultiChannelLimitValue, "MultiChannelLimitValue");
			// 
			// MultiChannelLimitDescription
			// 
			resources.ApplyResources(this.MultiChannelLimitDescription, "MultiChannelLimitDescription");
			// 
			// MultiChannelLimitslabel2
			// 
			resources.ApplyResources(this.MultiChannelLimitslabel2, "MultiChannelLimitslabel2");
			this.MultiChannelLimitslabel2.Name = "MultiChannelLimitslabel2";
			// 
			// MultiChannel_CloseChannelForFilePlaybackCheckBox1
			// 
			resources.ApplyResources(this.MultiChannel_CloseChannelForFilePlaybackCheckBox1, "MultiChannel_CloseChannelForFilePlaybackCheckBox1");
			this.MultiChannel_CloseChannelForFilePlaybackCheckBox1.Name = "MultiChannel_CloseChannelForFilePlaybackCheckBox1";
			this.MultiChannel_CloseChannelForFilePlaybackCheckBox1.UseVisualStyleBackColor = true;
			// 
			// TimeShifttabPage
			// 
			this.TimeShifttabPage.Controls.Add(this.TSControlArchiveOverTimeShiftCheckBox3);
			this.TimeShifttabPage.Controls.Add(this.TsMultiChannelStrategyComboBox1);
			this.TimeShifttabPage.Controls.Add(this.TsTimeShiftModelabel1);
			this.TimeShifttabPage.Controls.Add(this.TSBuffeIconGeneraationcheckBox1);
			this.TimeShifttabPage.Controls.Add(this.TSMaxRecordSpeedKbytes);
			this.TimeShifttabPage.Controls.Add(this.BufferPanel1);
			this.TimeShifttabPage.Controls.Add(this.TSBufferMaxRecordSpeed2);
			this.TimeShifttabPage.Controls.Add(this.TSMaxRecordSpeedLabel);
			this.TimeShifttabPage.Controls.Add(this.TSBufferSizeLabel2);
			this.TimeShifttabPage.Controls.Add(this.TSBufferSize2);
			this.TimeShifttabPage.Controls.Add(this.TSBufferSizeMB);
			resources.ApplyResources(this.TimeShifttabPage, "TimeShifttabPage");
			this.TimeShifttabPage.Name = "TimeShifttabPage";
			this.TimeShifttabPage.UseVisualStyleBackColor = true;
			// 
			// TSControlArchiveOverTimeShiftCheckBox3
			// 
			resources.ApplyResources(this.TSControlArchiveOverTimeShiftCheckBox3, "TSControlArchiveOverTimeShiftCheckBox3");
			this.TSControlArchiveOverTimeShiftCheckBox3.Name = "TSControlArchiveOverTimeShiftCheckBox3";
			this.TSControlArchiveOverTimeShiftCheckBox3.UseVisualStyleBackColor = true;
			// 
			// TsMultiChannelStrategyComboBox1
			// 
			this.TsMultiChannelStrategyComboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.TsMultiChannelStrategyComboBox1.FormattingEnabled = true;
			this.TsMultiChannelStrategyComboBox1.Items.AddRange(new object[] {
            resources.GetString("TsMultiChannelStrategyComboBox1.Items"),
            resources.GetString("TsMultiChannelStrategyComboBox1.Items1"),
            resources.GetString("TsMultiChannelStrategyComboBox1.Items2"),
            resources.GetString("TsMultiChannelStrategyComboBox1.Items3")});
			resources.ApplyResources(this.TsMultiChannelStrategyComboBox1, "TsMultiChannelStrategyComboBox1");
			this.TsMultiChannelStrategyComboBox1.Name = "TsMultiChannelStrategyComboBox1";
			this.TsMultiChannelStrategyComboBox1.SelectedIndexChanged += new System.EventHandler(this.TsMultiChannelStrategyComboBox1_SelectedIndexChanged);
			// 
			// TsTimeShiftModelabel1
			// 
			resources.ApplyResources(this.TsTimeShiftModelabel1, "TsTimeShiftModelabel1");
			this.TsTimeShiftModelabel1.Name = "TsTimeShiftModelabel1";
			// 
			// TSBuffeIconGeneraationcheckBox1
			// 
			resources.ApplyResources(this.TSBuffeIconGeneraationcheckBox1, "TSBuffeIconGeneraationcheckBox1");
			this.TSBuffeIconGeneraationcheckBox1.Name = "TSBuffeIconGeneraationcheckBox1";
			this.TSBuffeIconGeneraationcheckBox1.UseVisualStyleBackColor = true;
			// 
			// TSMaxRecordSpeedKbytes
			// 
			resources.ApplyResources(this.TSMaxRecordSpeedKbytes, "TSMaxRecordSpeedKbytes");
			this.TSMaxRecordSpeedKbytes.Name = "TSMaxRecordSpeedKbytes";
			// 
			// BufferPanel1
			// 
			this.BufferPanel1.Controls.Add(this.TSBufferFileName);
			this.BufferPanel1.Controls.Add(this.TSBufferInFileRadioButton);
			this.BufferPanel1.Controls.Add(this.TSBufferInMemoryRadioButton);
			resources.ApplyResources(this.BufferPanel1, "BufferPanel1");
			this.BufferPanel1.Name = "BufferPanel1";
			this.BufferPanel1.TabStop = false;
			// 
			// TSBufferFileName
			// 
			resources.ApplyResources(this.TSBufferFileName, "TSBufferFileName");
			this.TSBufferFileName.Name = "TSBufferFileName";
			// 
			// TSBufferInFileRadioButton
			// 
			resources.ApplyResources(this.TSBufferInFileRadioButton, "TSBufferInFileRadioButton");
			this.TSBufferInFileRadioButton.Name = "TSBufferInFileRadioButton";
			this.TSBufferInFileRadioButton.TabStop = true;
			this.TSBufferInFileRadioButton.UseVisualStyleBackColor = true;
			// 
			// TSBufferInMemoryRadioButton
			// 
			resources.ApplyResources(this.TSBufferInMemoryRadioButton, "TSBufferInMemoryRadioButton");
			this.TSBufferInMemoryRadioButton.Name = "TSBufferInMemoryRadioButton";
			this.TSBufferInMemoryRadioButton.TabStop = true;
			this.TSBufferInMemoryRadioButton.UseVisualStyleBackColor = true;
			// 
			// TSBufferMaxRecordSpeed2
			// 
			resources.ApplyResources(this.TSBufferMaxRecordSpeed2, "TSBufferMaxRecordSpeed2");
			this.TSBufferMaxRecordSpeed2.Name = "TSBufferMaxRecordSpeed2";
			// 
			// TSMaxRecordSpeedLabel
			// 
			resources.ApplyResources(this.TSMaxRecordSpeedLabel, "TSMaxRecordSpeedLabel");
			this.TSMaxRecordSpeedLabel.Name = "TSMaxRecordSpeedLabel";
			// 
			// TSBufferSizeLabel2
			// 
			resources.ApplyResources(this.TSBufferSizeLabel2, "TSBufferSizeLabel2");
			this.TSBufferSizeLabel2.Name = "TSBufferSizeLabel2";
			// 
			// TSBufferSize2
			// 
			resources.ApplyResources(this.TSBufferSize2, "TSBufferSize2");
			this.TSBufferSize2.Name = "TSBufferSize2";
			// 
			// TSBufferSizeMB
			// 
			resources.ApplyResources(this.TSBufferSizeMB, "TSBufferSizeMB");
			this.TSBufferSizeMB.Name = "TSBufferSizeMB";
			// 
			// RecordTabPage
			// 
			this.RecordTabPage.Controls.Add(this.RecordNameHintButton1);
			this.RecordTabPage.Controls.Add(this.RecordFileNameFormatDemoLabel1);
			this.RecordTabPage.Controls.Add(this.RecordFileNameFormatComboBox1);
			this.RecordTabPage.Controls.Add(this.RecordFileNameFormatLabel1);
			this.RecordTabPage.Controls.Add(this.label9_);
			this.RecordTabPage.Controls.Add(this.label8_);
			this.RecordTabPage.Controls.Add(this.RecordDir2Button);
			this.RecordTabPage.Controls.Add(this.RecordDir2TextBox);
			this.RecordTabPage.Controls.Add(this.RecordDir1Button);
			this.RecordTabPage.Controls.Add(this.RecordDir1TextBox);
			this.RecordTabPage.Controls.Add(this.label17);
			this.RecordTabPage.Controls.Add(this.label16);
			this.RecordTabPage.Controls.Add(this.RecordFormatsComboBox);
			this.RecordTabPage.Controls.Add(this.RecordFormatsListView1);
			this.RecordTabPage.Controls.Add(this.RecordOptionsTextBox1);
			this.RecordTabPage.Controls.Add(this.RecordOptionsListView);
			resources.ApplyResources(this.RecordTabPage, "RecordTabPage");
			this.RecordTabPage.Name = "RecordTabPage";
			this.RecordTabPage.UseVisualStyleBackColor = true;
			// 
			// RecordNameHintButton1
			// 
			resources.ApplyResources(this.RecordNameHintButton1, "RecordNameHintButton1");
			this.RecordNameHintButton1.Name = "RecordNameHintButton1";
			this.RecordNameHintButton1.UseVisualStyleBackColor = true;
			// 
			// RecordFileNameFormatDemoLabel1
			// 
			resources.ApplyResources(this.RecordFileNameFormatDemoLabel1, "RecordFileNameFormatDemoLabel1");
			this.RecordFileNameFormatDemoLabel1.Name = "RecordFileNameFormatDemoLabel1";
			// 
			// RecordFileNameFormatComboBox1
			// 
			this.RecordFileNameFormatComboBox1.FormattingEnabled = true;
			resources.ApplyResources(this.RecordFileNameFormatComboBox1, "RecordFileNameFormatComboBox1");
			this.RecordFileNameFormatComboBox1.Name = "RecordFileNameFormatComboBox1";
			// 
			// RecordFileNameFormatLabel1
			// 
			resources.ApplyResources(this.RecordFileNameFormatLabel1, "RecordFileNameFormatLabel1");
			this.RecordFileNameFormatLabel1.Name = "RecordFileNameFormatLabel1";
			// 
			// label9_
			// 
			resources.ApplyResources(this.label9_, "label9_");
			this.label9_.Name = "label9_";
			// 
			// label8_
			// 
			resources.ApplyResources(this.label8_, "label8_");
			this.label8_.Name = "label8_";
			// 
			// RecordDir2Button
			// 
			resources.ApplyResources(this.RecordDir2Button, "RecordDir2Button");
			this.RecordDir2Button.Name = "RecordDir2Button";
			this.RecordDir2Button.Tag = "";
			this.RecordDir2Button.UseVisualStyleBackColor = true;
			// 
			// RecordDir2TextBox
			// 
			resources.ApplyResources(this.RecordDir2TextBox, "RecordDir2TextBox");
			this.RecordDir2TextBox.Name = "RecordDir2TextBox";
			// 
			// RecordDir1Button
			// 
			resources.ApplyResources(this.RecordDir1Button, "RecordDir1Button");
			this.RecordDir1Button.Name = "RecordDir1Button";
			this.RecordDir1Button.Tag = "";
			this.RecordDir1Button.UseVisualStyleBackColor = true;
			// 
			// RecordDir1TextBox
			// 
			resources.ApplyResources(this.RecordDir1TextBox, "RecordDir1TextBox");
			this.RecordDir1TextBox.Name = "RecordDir1TextBox";
			// 
			// label17
			// 
			resources.ApplyResources(this.label17, "label17");
			this.label17.Name = "label17";
			// 
			// label16
			// 
			resources.ApplyResources(this.label16, "label16");
			this.label16.Name = "label16";
			// 
			// RecordFormatsComboBox
			// 
			this.RecordFormatsComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.RecordFormatsComboBox.FormattingEnabled = true;
			resources.ApplyResources(this.RecordFormatsComboBox, "RecordFormatsComboBox");
			this.RecordFormatsComboBox.Name = "RecordFormatsComboBox";
			// 
			// RecordFormatsListView1
			// 
			this.RecordFormatsListView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader3,
            this.columnHeader4,
            this.columnHeader8});
			this.RecordFormatsListView1.FullRowSelect = true;
			this.RecordFormatsListView1.GridLines = true;
			this.RecordFormatsListView1.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			resources.ApplyResources(this.RecordFormatsListView1, "RecordFormatsListView1");
			this.RecordFormatsListView1.MultiSelect = false;
			this.RecordFormatsListView1.Name = "RecordFormatsListView1";
			this.RecordFormatsListView1.ShowItemToolTips = true;
			this.RecordFormatsListView1.UseCompatibleStateImageBehavior = false;
			this.RecordFormatsListView1.View = System.Windows.Forms.View.Details;
			// 
			// columnHeader3
			// 
			resources.ApplyResources(this.columnHeader3, "columnHeader3");
			// 
			// columnHeader4
			// 
			resources.ApplyResources(this.columnHeader4, "columnHeader4");
			// 
			// RecordOptionsTextBox1
			// 
			resources.ApplyResources(this.RecordOptionsTextBox1, "RecordOptionsTextBox1");
			this.RecordOptionsTextBox1.Name = "RecordOptionsTextBox1";
			// 
			// RecordOptionsListView
			// 
			this.RecordOptionsListView.CheckBoxes = true;
			this.RecordOptionsListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader5,
            this.columnHeader6,
            this.columnHeader7});
			this.RecordOptionsListView.FullRowSelect = true;
			this.RecordOptionsListView.GridLines = true;
			this.RecordOptionsListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			resources.ApplyResources(this.RecordOptionsListView, "RecordOptionsListView");
			this.RecordOptionsListView.MultiSelect = false;
			this.RecordOptionsListView.Name = "RecordOptionsListView";
			this.RecordOptionsListView.ShowItemToolTips = true;
			this.RecordOptionsListView.UseCompatibleStateImageBehavior = false;
			this.RecordOptionsListView.View = System.Windows.Forms.View.Details;
			// 
			// columnHeader5
			// 
			resources.ApplyResources(this.columnHeader5, "columnHeader5");
			// 
			// columnHeader7
			// 
			resources.ApplyResources(this.columnHeader7, "columnHeader7");
			// 
			// ScreenShotTabPage1
			// 
			this.ScreenShotTabPage1.Controls.Add(this.SnapShotFormatlabel1);
			this.ScreenShotTabPage1.Controls.Add(this.SnapShotFormatComboBox1);
			this.ScreenShotTabPage1.Controls.Add(this.SnapShotNameHintButton1);
			this.ScreenShotTabPage1.Controls.Add(this.SnapShotNameHintlabel1);
			this.ScreenShotTabPage1.Controls.Add(this.SnapShotNameComboBox1);
			this.ScreenShotTabPage1.Controls.Add(this.SnapShotNamelabel2);
			this.ScreenShotTabPage1.Controls.Add(this.SnapShotPathButton2);
			this.ScreenShotTabPage1.Controls.Add(this.SnapShotPathTextBox1);
			this.ScreenShotTabPage1.Controls.Add(this.SnapShotPathlabel3);
			resources.ApplyResources(this.ScreenShotTabPage1, "ScreenShotTabPage1");
			this.ScreenShotTabPage1.Name = "ScreenShotTabPage1";
			this.ScreenShotTabPage1.UseVisualStyleBackColor = true;
			// 
			// SnapShotFormatlabel1
			// 
			resources.ApplyResources(this.SnapShotFormatlabel1, "SnapShotFormatlabel1");
			this.SnapShotFormatlabel1.Name = "SnapShotFormatlabel1";
			// 
			// SnapShotFormatComboBox1
			// 
			this.SnapShotFormatComboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.SnapShotFormatComboBox1.FormattingEnabled = true;
			this.SnapShotFormatComboBox1.Items.AddRange(new object[] {
            resources.GetString("SnapShotFormatComboBox1.Items"),
            resources.GetString("SnapShotFormatComboBox1.Items1"),
            resources.GetString("SnapShotFormatComboBox1.Items2"),
            resources.GetString("SnapShotFormatComboBox1.Items3")});
			resources.ApplyResources(this.SnapShotFormatComboBox1, "SnapShotFormatComboBox1");
			this.SnapShotFormatComboBox1.Name = "SnapShotFormatComboBox1";
			// 
			// SnapShotNameHintButton1
			// 
			resources.ApplyResources(this.SnapShotNameHintButton1, "SnapShotNameHintButton1");
			this.SnapShotNameHintButton1.Name = "SnapShotNameHintButton1";
			this.SnapShotNameHintButton1.UseVisualStyleBackColor = true;
			// 
			// SnapShotNameHintlabel1
			// 
			resources.ApplyResources(this.SnapShotNameHintlabel1, "SnapShotNameHintlabel1");
			this.SnapShotNameHintlabel1.Name = "SnapShotNameHintlabel1";
			// 
			// SnapShotNameComboBox1
			// 
			this.SnapShotNameComboBox1.FormattingEnabled = true;
			resources.ApplyResources(this.SnapShotNameComboBox1, "SnapShotNameComboBox1");
			this.SnapShotNameComboBox1.Name = "SnapShotNameComboBox1";
			// 
			// SnapShotNamelabel2
			// 
			resources.ApplyResources(this.SnapShotNamelabel2, "SnapShotNamelabel2");
			this.SnapShotNamelabel2.Name = "SnapShotNamelabel2";
			// 
			// SnapShotPathButton2
			// 
			resources.ApplyResources(this.SnapShotPathButton2, "SnapShotPathButton2");
			this.SnapShotPathButton2.Name = "SnapShotPathButton2";
			this.SnapShotPathButton2.Tag = "";
			this.SnapShotPathButton2.UseVisualStyleBackColor = true;
			// 
			// SnapShotPathTextBox1
			// 
			resources.ApplyResources(this.SnapShotPathTextBox1, "SnapShotPathTextBox1");
			this.SnapShotPathTextBox1.Name = "SnapShotPathTextBox1";
			// 
			// SnapShotPathlabel3
			// 
			resources.ApplyResources(this.SnapShotPathlabel3, "SnapShotPathlabel3");
			this.SnapShotPathlabel3.Name = "SnapShotPathlabel3";
			// 
			// SchedulerTabPage1
			// 
			this.SchedulerTabPage1.Controls.Add(this.SchedulerIfNotStartedGroupBox1);
			this.SchedulerTabPage1.Controls.Add(this.SchedulerAdditionTimeDTP);
			this.SchedulerTabPage1.Controls.Add(this.label50);
			this.SchedulerTabPage1.Controls.Add(this.SleepTimerGroupBox);
			resources.ApplyResources(this.SchedulerTabPage1, "SchedulerTabPage1");
			this.SchedulerTabPage1.Name = "SchedulerTabPage1";
			this.SchedulerTabPage1.UseVisualStyleBackColor = true;
			// 
			// SchedulerIfNotStartedGroupBox1
			// 
			this.SchedulerIfNotStartedGroupBox1.Controls.Add(this.SchedulerChangePasswordButton);
			this.SchedulerIfNotStartedGroupBox1.Controls.Add(this.SchedulerLoginTextBox1);
			this.SchedulerIfNotStartedGroupBox1.Controls.Add(this.SchedulerLoginlabel1);
			this.SchedulerIfNotStartedGroupBox1.Controls.Add(this.IfProgDVBNotStartedComboBox1);
			resources.ApplyResources(this.SchedulerIfNotStartedGroupBox1, "SchedulerIfNotStartedGroupBox1");
			this.SchedulerIfNotStartedGroupBox1.Name = "SchedulerIfNotStartedGroupBox1";
			this.SchedulerIfNotStartedGroupBox1.TabStop = false;
			// 
			// SchedulerChangePasswordButton
			// 
			resources.ApplyResources(this.SchedulerChangePasswordButton, "SchedulerChangePasswordButton");
			this.SchedulerChangePasswordButton.Name = "SchedulerChangePasswordButton";
			this.SchedulerChangePasswordButton.UseVisualStyleBackColor = true;
			// 
			// SchedulerLoginTextBox1
			// 
			resources.ApplyResources(this.SchedulerLoginTextBox1, "SchedulerLoginTextBox1");
			this.SchedulerLoginTextBox1.Name = "SchedulerLoginTextBox1";
			// 
			// SchedulerLoginlabel1
			// 
			resources.ApplyResources(this.SchedulerLoginlabel1, "SchedulerLoginlabel1");
			this.SchedulerLoginlabel1.Name = "SchedulerLoginlabel1";
			// 
			// IfProgDVBNotStartedComboBox1
			// 
			this.IfProgDVBNotStartedComboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.IfProgDVBNotStartedComboBox1.FormattingEnabled = true;
			resources.ApplyResources(this.IfProgDVBNotStartedComboBox1, "IfProgDVBNotStartedComboBox1");
			this.IfProgDVBNotStartedComboBox1.Name = "IfProgDVBNotStartedComboBox1";
			// 
			// SchedulerAdditionTimeDTP
			// 
			resources.ApplyResources(this.SchedulerAdditionTimeDTP, "SchedulerAdditionTimeDTP");
			this.SchedulerAdditionTimeDTP.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.SchedulerAdditionTimeDTP.Name = "SchedulerAdditionTimeDTP";
			this.SchedulerAdditionTimeDTP.ShowUpDown = true;
			// 
			// label50
			// 
			resources.ApplyResources(this.label50, "label50");
			this.label50.Name = "label50";
			// 
			// SleepTimerGroupBox
			// 
			this.SleepTimerGroupBox.Controls.Add(this.label55);
			this.SleepTimerGroupBox.Controls.Add(this.label54);
			this.SleepTimerGroupBox.Controls.Add(this.SleepTimerMinDelayTextBox1);
			this.SleepTimerGroupBox.Controls.Add(this.label53);
			this.SleepTimerGroupBox.Controls.Add(this.label52);
			this.SleepTimerGroupBox.Controls.Add(this.label51);
			this.SleepTimerGroupBox.Controls.Add(this.SleepTimerToTime);
			this.SleepTimerGroupBox.Controls.Add(this.SleepTimerFromTime);
			this.SleepTimerGroupBox.Controls.Add(this.SleepTimerCommandsComboBox1);
			this.SleepTimerGroupBox.Controls.Add(this.SleepTimerInIntervalRadioButton3);
			this.SleepTimerGroupBox.Controls.Add(this.SleepTimerEnabledRadioButton2);
			this.SleepTimerGroupBox.Controls.Add(this.SleepTimerDisabledRadioButton1);
			resources.ApplyResources(this.SleepTimerGroupBox, "SleepTimerGroupBox");
			this.SleepTimerGroupBox.Name = "SleepTimerGroupBox";
			this.SleepTimerGroupBox.TabStop = false;
			// 
			// label55
			// 
			resources.ApplyResources(this.label55, "label55");
			this.label55.Name = "label55";
			// 
			// label54
			// 
			resources.ApplyResources(this.label54, "label54");
			this.label54.Name = "label54";
			// 
			// SleepTimerMinDelayTextBox1
			// 
			resources.ApplyResources(this.SleepTimerMinDelayTextBox1, "SleepTimerMinDelayTextBox1");
			this.SleepTimerMinDelayTextBox1.Name = "SleepTimerMinDelayTextBox1";
			// 
			// label53
			// 
			resources.ApplyResources(this.label53, "label53");
			this.label53.Name = "label53";
			// 
			// label52
			// 
			resources.ApplyResources(this.label52, "label52");
			this.label52.Name = "label52";
			// 
			// label51
			// 
			resources.ApplyResources(this.label51, "label51");
			this.label51.Name = "label51";
			// 
			// SleepTimerToTime
			// 
			this.SleepTimerToTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
			resources.ApplyResources(this.SleepTimerToTime, "SleepTimerToTime");
			this.SleepTimerToTime.Name = "SleepTimerToTime";
			this.SleepTimerToTime.ShowUpDown = true;
			// 
			// SleepTimerFromTime
			// 
			this.SleepTimerFromTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
			resources.ApplyResources(this.SleepTimerFromTime, "SleepTimerFromTime");
			this.SleepTimerFromTime.Name = "SleepTimerFromTime";
			this.SleepTimerFromTime.ShowUpDown = true;
			// 
			// SleepTimerCommandsComboBox1
			// 
			this.SleepTimerCommandsComboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.SleepTimerCommandsComboBox1.FormattingEnabled = true;
			resources.ApplyResources(this.SleepTimerCommandsComboBox1, "SleepTimerCommandsComboBox1");
			this.SleepTimerCommandsComboBox1.Name = "SleepTimerCommandsComboBox1";
			// 
			// SleepTimerInIntervalRadioButton3
			// 
			resources.ApplyResources(this.SleepTimerInIntervalRadioButton3, "SleepTimerInIntervalRadioButton3");
			this.SleepTimerInIntervalRadioButton3.Name = "SleepTimerInIntervalRadioButton3";
			this.SleepTimerInIntervalRadioButton3.TabStop = true;
			this.SleepTimerInIntervalRadioButton3.UseVisualStyleBackColor = true;
			// 
			// SleepTimerEnabledRadioButton2
			// 
			resources.ApplyResources(this.SleepTimerEnabledRadioButton2, "SleepTimerEnabledRadioButton2");
			this.SleepTimerEnabledRadioButton2.Name = "SleepTimerEnabledRadioButton2";
			this.SleepTimerEnabledRadioButton2.TabStop = true;
			this.SleepTimerEnabledRadioButton2.UseVisualStyleBackColor = true;
			// 
			// SleepTimerDisabledRadioButton1
			// 
			resources.ApplyResources(this.SleepTimerDisabledRadioButton1, "SleepTimerDisabledRadioButton1");
			this.SleepTimerDisabledRadioButton1.Name = "SleepTimerDisabledRadioButton1";
			this.SleepTimerDisabledRadioButton1.TabStop = true;
			this.SleepTimerDisabledRadioButton1.UseVisualStyleBackColor = true;
			// 
			// ModulesTabPage1
			// 
			this.ModulesTabPage1.Controls.Add(this.ModulesFileNameTextBox1);
			this.ModulesTabPage1.Controls.Add(this.ModulesFileNameLabel1);
			this.ModulesTabPage1.Controls.Add(this.ModulesPropertiesButton);
			this.ModulesTabPage1.Controls.Add(this.ModuleList);
			resources.ApplyResources(this.ModulesTabPage1, "ModulesTabPage1");
			this.ModulesTabPage1.Name = "ModulesTabPage1";
			this.ModulesTabPage1.UseVisualStyleBackColor = true;
			// 
			// ModulesFileNameTextBox1
			// 
			resources.ApplyResources(this.ModulesFileNameTextBox1, "ModulesFileNameTextBox1");
			this.ModulesFileNameTextBox1.Name = "ModulesFileNameTextBox1";
			this.ModulesFileNameTextBox1.ReadOnly = true;
			// 
			// ModulesFileNameLabel1
			// 
			resources.ApplyResources(this.ModulesFileNameLabel1, "ModulesFileNameLabel1");
			this.ModulesFileNameLabel1.Name = "ModulesFileNameLabel1";
			// 
			// ModulesPropertiesButton
			// 
			resources.ApplyResources(this.ModulesPropertiesButton, "ModulesPropertiesButton");
			this.ModulesPropertiesButton.Name = "ModulesPropertiesButton";
			this.ModulesPropertiesButton.UseVisualStyleBackColor = true;
			// 
			// ModuleList
			// 
			this.ModuleList.CheckBoxes = true;
			this.ModuleList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader9,
            this.columnHeader11,
            this.columnHeader12});
			this.ModuleList.FullRowSelect = true;
			this.ModuleList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.ModuleList.HideSelection = false;
			resources.ApplyResources(this.ModuleList, "ModuleList");
			this.ModuleList.MultiSelect = false;
			this.ModuleList.Name = "ModuleList";
			this.ModuleList.UseCompatibleStateImageBehavior = false;
			this.ModuleList.View = System.Windows.Forms.View.Details;
			// 
			// columnHeader9
			// 
			resources.ApplyResources(this.columnHeader9, "columnHeader9");
			// 
			// columnHeader11
			// 
			resources.ApplyResources(this.columnHeader11, "columnHeader11");
			// 
			// columnHeader12
			// 
			resources.ApplyResources(this.columnHeader12, "columnHeader12");
			// 
			// ProgLauncherTabPage1
			// 
			this.ProgLauncherTabPage1.Controls.Add(this.PLKeyGroupBox1);
			this.ProgLauncherTabPage1.Controls.Add(this.PLStartLabel2);
			this.ProgLauncherTabPage1.Controls.Add(this.PlStartComboBox2);
			this.ProgLauncherTabPage1.Controls.Add(this.PLDescrlabel2);
			this.ProgLauncherTabPage1.Controls.Add(this.ProgLauncherlabel1);
			this.ProgLauncherTabPage1.Controls.Add(this.PlProgLauncherEnableCheckBox1);
			resources.ApplyResources(this.ProgLauncherTabPage1, "ProgLauncherTabPage1");
			this.ProgLauncherTabPage1.Name = "ProgLauncherTabPage1";
			this.ProgLauncherTabPage1.UseVisualStyleBackColor = true;
			// 
			// PLKeyGroupBox1
			// 
			this.PLKeyGroupBox1.Controls.Add(this.PlProgLauncherKeyTextBox1);
			this.PLKeyGroupBox1.Controls.Add(this.PlProgLauncherLearnButton1);
			this.PLKeyGroupBox1.Controls.Add(this.PlProgLauncherStartFromAnyKeyscheckBox1);
			resources.ApplyResources(this.PLKeyGroupBox1, "PLKeyGroupBox1");
			this.PLKeyGroupBox1.Name = "PLKeyGroupBox1";
			this.PLKeyGroupBox1.TabStop = false;
			// 
			// PlProgLauncherKeyTextBox1
			// 
			resources.ApplyResources(this.PlProgLauncherKeyTextBox1, "PlProgLauncherKeyTextBox1");
			this.PlProgLauncherKeyTextBox1.Name = "PlProgLauncherKeyTextBox1";
			// 
			// PlProgLauncherLearnButton1
			// 
			resources.ApplyResources(this.PlProgLauncherLearnButton1, "PlProgLauncherLearnButton1");
			this.PlProgLauncherLearnButton1.Name = "PlProgLauncherLearnButton1";
			this.PlProgLauncherLearnButton1.UseVisualStyleBackColor = true;
			// 
			// PlProgLauncherStartFromAnyKeyscheckBox1
			// 
			resources.ApplyResources(this.PlProgLauncherStartFromAnyKeyscheckBox1, "PlProgLauncherStartFromAnyKeyscheckBox1");
			this.PlProgLauncherStartFromAnyKeyscheckBox1.Name = "PlProgLauncherStartFromAnyKeyscheckBox1";
			this.PlProgLauncherStartFromAnyKeyscheckBox1.UseVisualStyleBackColor = true;
			// 
			// PLStartLabel2
			// 
			resources.ApplyResources(this.PLStartLabel2, "PLStartLabel2");
			this.PLStartLabel2.Name = "PLStartLabel2";
			// 
			// PlStartComboBox2
			// 
			this.PlStartComboBox2.FormattingEnabled = true;
			this.PlStartComboBox2.Items.AddRange(new object[] {
            resources.GetString("PlStartComboBox2.Items"),
            resources.GetString("PlStartComboBox2.Items1")});
			resources.ApplyResources(this.PlStartComboBox2, "PlStartComboBox2");
			this.PlStartComboBox2.Name = "PlStartComboBox2";
			// 
			// PLDescrlabel2
			// 
			resources.ApplyResources(this.PLDescrlabel2, "PLDescrlabel2");
			this.PLDescrlabel2.Name = "PLDescrlabel2";
			// 
			// ProgLauncherlabel1
			// 
			resources.ApplyResources(this.ProgLauncherlabel1, "ProgLauncherlabel1");
			this.ProgLauncherlabel1.Name = "ProgLauncherlabel1";
			// 
			// PlProgLauncherEnableCheckBox1
			// 
			resources.ApplyResources(this.PlProgLauncherEnableCheckBox1, "PlProgLauncherEnableCheckBox1");
			this.PlProgLauncherEnableCheckBox1.Name = "PlProgLauncherEnableCheckBox1";
			this.PlProgLauncherEnableCheckBox1.UseVisualStyleBackColor = true;
			// 
			// DebugTabPage1
			// 
			this.DebugTabPage1.Controls.Add(this.OpenLogsFolderbutton4);
			this.DebugTabPage1.Controls.Add(this.RepairHardwareGroupBox1);
			this.DebugTabPage1.Controls.Add(this.ResetSettingsButton1);
			this.DebugTabPage1.Controls.Add(this.DebugAutomaticRestartAfterCrashCheckBox1);
			this.DebugTabPage1.Controls.Add(this.DebugRecoveryCheckBox);
			this.DebugTabPage1.Controls.Add(this.StabilityModeCheckBox);
			this.DebugTabPage1.Controls.Add(this.DebugDebugGroupBox1);
			resources.ApplyResources(this.DebugTabPage1, "DebugTabPage1");
			this.DebugTabPage1.Name = "DebugTabPage1";
			this.DebugTabPage1.UseVisualStyleBackColor = true;
			// 
			// OpenLogsFolderbutton4
			// 
			resources.ApplyResources(this.OpenLogsFolderbutton4, "OpenLogsFolderbutton4");
			this.OpenLogsFolderbutton4.Name = "OpenLogsFolderbutton4";
			this.OpenLogsFolderbutton4.UseVisualStyleBackColor = true;
			this.OpenLogsFolderbutton4.Click += new System.EventHandler(this.OpenLogsFolderbutton4_Click);
			// 
			// RepairHardwareGroupBox1
			// 
			this.RepairHardwareGroupBox1.Controls.Add(this.DebugMinSRKSlabel10);
			this.RepairHardwareGroupBox1.Controls.Add(this.DrDebugMinSRTextBox3);
			this.RepairHardwareGroupBox1.Controls.Add(this.DrMinSymbolRateLabel);
			this.RepairHardwareGroupBox1.Controls.Add(this.DrSendDiseqCommendForEveryLockCheckBox2);
			this.RepairHardwareGroupBox1.Controls.Add(this.DrLockTunerEveryChannelChangeCheckBox1);
			this.RepairHardwareGroupBox1.Controls.Add(this.DrRefreshChHannelIfLoastSignalcheckBox1);
			this.RepairHardwareGroupBox1.Controls.Add(this.DisableCIcheckBox1);
			this.RepairHardwareGroupBox1.Controls.Add(this.DrPriorityLabel);
			this.RepairHardwareGroupBox1.Controls.Add(this.DrPrioritycomboBox);
			this.RepairHardwareGroupBox1.Controls.Add(this.DrUseOneCPUcheckBox1);
			resources.ApplyResources(this.RepairHardwareGroupBox1, "RepairHardwareGroupBox1");
			this.RepairHardwareGroupBox1.Name = "RepairHardwareGroupBox1";
			this.RepairHardwareGroupBox1.TabStop = false;
			// 
			// DebugMinSRKSlabel10
			// 
			resources.ApplyResources(this.DebugMinSRKSlabel10, "DebugMinSRKSlabel10");
			this.DebugMinSRKSlabel10.Name = "DebugMinSRKSlabel10";
			// 
			// DrDebugMinSRTextBox3
			// 
			resources.ApplyResources(this.DrDebugMinSRTextBox3, "DrDebugMinSRTextBox3");
			this.DrDebugMinSRTextBox3.Name = "DrDebugMinSRTextBox3";
			// 
			// DrMinSymbolRateLabel
			// 
			resources.ApplyResources(this.DrMinSymbolRateLabel, "DrMinSymbolRateLabel");
			this.DrMinSymbolRateLabel.Name = "DrMinSymbolRateLabel";
			// 
			// DrSendDiseqCommendForEveryLockCheckBox2
			// 
			resources.ApplyResources(this.DrSendDiseqCommendForEveryLockCheckBox2, "DrSendDiseqCommendForEveryLockCheckBox2");
			this.DrSendDiseqCommendForEveryLockCheckBox2.Name = "DrSendDiseqCommendForEveryLockCheckBox2";
			this.DrSendDiseqCommendForEveryLockCheckBox2.UseVisualStyleBackColor = true;
			// 
			// DrLockTunerEveryChannelChangeCheckBox1
			// 
			resources.ApplyResources(this.DrLockTunerEveryChannelChangeCheckBox1, "DrLockTunerEveryChannelChangeCheckBox1");
			this.DrLockTunerEveryChannelChangeCheckBox1.Name = "DrLockTunerEveryChannelChangeCheckBox1";
			this.DrLockTunerEveryChannelChangeCheckBox1.UseVisualStyleBackColor = true;
			// 
			// DrRefreshChHannelIfLoastSignalcheckBox1
			// 
			resources.ApplyResources(this.DrRefreshChHannelIfLoastSignalcheckBox1, "DrRefreshChHannelIfLoastSignalcheckBox1");
			this.DrRefreshChHannelIfLoastSignalcheckBox1.Name = "DrRefreshChHannelIfLoastSignalcheckBox1";
			this.DrRefreshChHannelIfLoastSignalcheckBox1.UseVisualStyleBackColor = true;
			// 
			// DisableCIcheckBox1
			// 
			resources.ApplyResources(this.DisableCIcheckBox1, "DisableCIcheckBox1");
			this.DisableCIcheckBox1.Name = "DisableCIcheckBox1";
			this.DisableCIcheckBox1.UseVisualStyleBackColor = true;
			// 
			// DrPriorityLabel
			// 
			resources.ApplyResources(this.DrPriorityLabel, "DrPriorityLabel");
			this.DrPriorityLabel.Name = "DrPriorityLabel";
			// 
			// DrPrioritycomboBox
			// 
			this.DrPrioritycomboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.DrPrioritycomboBox.FormattingEnabled = true;
			this.DrPrioritycomboBox.Items.AddRange(new object[] {
            resources.GetString("DrPrioritycomboBox.Items"),
            resources.GetString("DrPrioritycomboBox.Items1"),
            resources.GetString("DrPrioritycomboBox.Items2"),
            resources.GetString("DrPrioritycomboBox.Items3"),
            resources.GetString("DrPrioritycomboBox.Items4"),
            resources.GetString("DrPrioritycomboBox.Items5")});
			resources.ApplyResources(this.DrPrioritycomboBox, "DrPrioritycomboBox");
			this.DrPrioritycomboBox.Name = "DrPrioritycomboBox";
			// 
			// DrUseOneCPUcheckBox1
			// 
			resources.ApplyResources(this.DrUseOneCPUcheckBox1, "DrUseOneCPUcheckBox1");
			this.DrUseOneCPUcheckBox1.Name = "DrUseOneCPUcheckBox1";
			this.DrUseOneCPUcheckBox1.UseVisualStyleBackColor = true;
			// 
			// ResetSettingsButton1
			// 
			resources.ApplyResources(this.ResetSettingsButton1, "ResetSettingsButton1");
			this.ResetSettingsButton1.Name = "ResetSettingsButton1";
			this.ResetSettingsButton1.UseVisualStyleBackColor = true;
			this.ResetSettingsButton1.Click += new System.EventHandler(this.ResetSettingsButton1_Click);
			// 
			// DebugAutomaticRestartAfterCrashCheckBox1
			// 
			resources.ApplyResources(this.DebugAutomaticRestartAfterCrashCheckBox1, "DebugAutomaticRestartAfterCrashCheckBox1");
			this.DebugAutomaticRestartAfterCrashCheckBox1.Name = "DebugAutomaticRestartAfterCrashCheckBox1";
			this.DebugAutomaticRestartAfterCrashCheckBox1.UseVisualStyleBackColor = true;
			// 
			// DebugRecoveryCheckBox
			// 
			resources.ApplyResources(this.DebugRecoveryCheckBox, "DebugRecoveryCheckBox");
			this.DebugRecoveryCheckBox.Name = "DebugRecoveryCheckBox";
			this.DebugRecoveryCheckBox.UseVisualStyleBackColor = true;
			// 
			// StabilityModeCheckBox
			// 
			resources.ApplyResources(this.StabilityModeCheckBox, "StabilityModeCheckBox");
			this.StabilityModeCheckBox.Name = "StabilityModeCheckBox";
			this.StabilityModeCheckBox.UseVisualStyleBackColor = true;
			// 
			// DebugDebugGroupBox1
			// 
			this.DebugDebugGroupBox1.Controls.Add(this.DebugSaveReportsAfterCrashcheckBox1);
			this.DebugDebugGroupBox1.Controls.Add(this.DebugLogCheckBox1);
			this.DebugDebugGroupBox1.Controls.Add(this.Debug_ShowMessages_checkBox1);
			resources.ApplyResources(this.DebugDebugGroupBox1, "DebugDebugGroupBox1");
			this.DebugDebugGroupBox1.Name = "DebugDebugGroupBox1";
			this.DebugDebugGroupBox1.TabStop = false;
			// 
			// DebugSaveReportsAfterCrashcheckBox1
			// 
			resources.ApplyResources(this.DebugSaveReportsAfterCrashcheckBox1, "DebugSaveReportsAfterCrashcheckBox1");
			this.DebugSaveReportsAfterCrashcheckBox1.Name = "DebugSaveReportsAfterCrashcheckBox1";
			this.DebugSaveReportsAfterCrashcheckBox1.UseVisualStyleBackColor = true;
			// 
			// DebugLogCheckBox1
			// 
			resources.ApplyResources(this.DebugLogCheckBox1, "DebugLogCheckBox1");
			this.DebugLogCheckBox1.Name = "DebugLogCheckBox1";
			this.DebugLogCheckBox1.UseVisualStyleBackColor = true;
			// 
			// Debug_ShowMessages_checkBox1
			// 
			resources.ApplyResources(this.Debug_ShowMessages_checkBox1, "Debug_ShowMessages_checkBox1");
			this.Debug_ShowMessages_checkBox1.Name = "Debug_ShowMessages_checkBox1";
			this.Debug_ShowMessages_checkBox1.UseVisualStyleBackColor = true;
			// 
			// UpdatesTabPage1
			// 
			this.UpdatesTabPage1.Controls.Add(this.AutoUdateShareInformationAboutNewChannels);
			this.UpdatesTabPage1.Controls.Add(this.ProxyButton4);
			this.UpdatesTabPage1.Controls.Add(this.CheckUpdatesButton5);
			this.UpdatesTabPage1.Controls.Add(this.AutoUdateUpdateFiles);
			this.UpdatesTabPage1.Controls.Add(this.AutoUpdateNotification);
			resources.ApplyResources(this.UpdatesTabPage1, "UpdatesTabPage1");
			this.UpdatesTabPage1.Name = "UpdatesTabPage1";
			this.UpdatesTabPage1.UseVisualStyleBackColor = true;
			// 
			// AutoUdateShareInformationAboutNewChannels
			// 
			resources.ApplyResources(this.AutoUdateShareInformationAboutNewChannels, "AutoUdateShareInformationAboutNewChannels");
			this.AutoUdateShareInformationAboutNewChannels.Name = "AutoUdateShareInformationAboutNewChannels";
			this.AutoUdateShareInformationAboutNewChannels.UseVisualStyleBackColor = true;
			// 
			// ProxyButton4
			// 
			resources.ApplyResources(this.ProxyButton4, "ProxyButton4");
			this.ProxyButton4.Name = "ProxyButton4";
			this.ProxyButton4.UseVisualStyleBackColor = true;
			// 
			// CheckUpdatesButton5
			// 
			resources.ApplyResources(this.CheckUpdatesButton5, "CheckUpdatesButton5");
			this.CheckUpdatesButton5.Name = "CheckUpdatesButton5";
			this.CheckUpdatesButton5.UseVisualStyleBackColor = true;
			// 
			// AutoUdateUpdateFiles
			// 
			resources.ApplyResources(this.AutoUdateUpdateFiles, "AutoUdateUpdateFiles");
			this.AutoUdateUpdateFiles.Name = "AutoUdateUpdateFiles";
			this.AutoUdateUpdateFiles.UseVisualStyleBackColor = true;
			// 
			// AutoUpdateNotification
			// 
			resources.ApplyResources(this.AutoUpdateNotification, "AutoUpdateNotification");
			this.AutoUpdateNotification.Name = "AutoUpdateNotification";
			this.AutoUpdateNotification.UseVisualStyleBackColor = true;
			// 
			// PagesTreeView1
			// 
			resources.ApplyResources(this.PagesTreeView1, "PagesTreeView1");
			this.PagesTreeView1.FullRowSelect = true;
			this.PagesTreeView1.HideSelection = false;
			this.PagesTreeView1.Name = "PagesTreeView1";
			// 
			// PagePanel
			// 
			resources.ApplyResources(this.PagePanel, "PagePanel");
			this.PagePanel.Name = "PagePanel";
			// 
			// LowLineGroupBox1
			// 
			resources.ApplyResources(this.LowLineGroupBox1, "LowLineGroupBox1");
			this.LowLineGroupBox1.Name = "LowLineGroupBox1";
			this.LowLineGroupBox1.TabStop = false;
			// 
			// button1
			// 
			resources.ApplyResources(this.button1, "button1");
			this.button1.Name = "button1";
			this.button1.UseVisualStyleBackColor = true;
			// 
			// checkBox1
			// 
			resources.ApplyResources(this.checkBox1, "checkBox1");
			this.checkBox1.Name = "checkBox1";
			this.checkBox1.UseVisualStyleBackColor = true;
			// 
			// button2
			// 
			resources.ApplyResources(this.button2, "button2");
			this.button2.Name = "button2";
			this.button2.UseVisualStyleBackColor = true;
			// 
			// checkBox2
			// 
			resources.ApplyResources(this.checkBox2, "checkBox2");
			this.checkBox2.Name = "checkBox2";
			this.checkBox2.UseVisualStyleBackColor = true;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.textBox1);
			this.groupBox1.Controls.Add(this.textBox2);
			this.groupBox1.Controls.Add(this.textBox3);
			this.groupBox1.Controls.Add(this.button3);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this.textBox4);
			this.groupBox1.Controls.Add(this.label4);
			this.groupBox1.Controls.Add(this.textBox5);
			this.groupBox1.Controls.Add(this.label5);
			this.groupBox1.Controls.Add(this.textBox6);
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// textBox1
			// 
			resources.ApplyResources(this.textBox1, "textBox1");
			this.textBox1.Name = "textBox1";
			// 
			// textBox2
			// 
			resources.ApplyResources(this.textBox2, "textBox2");
			this.textBox2.Name = "textBox2";
			// 
			// textBox3
			// 
			resources.ApplyResources(this.textBox3, "textBox3");
			this.textBox3.Name = "textBox3";
			// 
			// button3
			// 
			resources.ApplyResources(this.button3, "button3");
			this.button3.Name = "button3";
			this.button3.UseVisualStyleBackColor = true;
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// textBox4
			// 
			resources.ApplyResources(this.textBox4, "textBox4");
			this.textBox4.Name = "textBox4";
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// textBox5
			// 
			resources.ApplyResources(this.textBox5, "textBox5");
			this.textBox5.Name = "textBox5";
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// textBox6
			// 
			resources.ApplyResources(this.textBox6, "textBox6");
			this.textBox6.Name = "textBox6";
			// 
			// TimeFormat24checkBox3
			// 
			resources.ApplyResources(this.TimeFormat24checkBox3, "TimeFormat24checkBox3");
			this.TimeFormat24checkBox3.Name = "TimeFormat24checkBox3";
			this.TimeFormat24checkBox3.UseVisualStyleBackColor = true;
			// 
			// AudioVideoSettingsForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tabControl1);
			this.Controls.Add(this.PagePanel);
			this.Controls.Add(this.PagesTreeView1);
			this.Controls.Add(this.ApplyButton2);
			this.Controls.Add(this.CancelButton2);
			this.Controls.Add(this.OkButton2);
			this.Controls.Add(this.DefaultButton2);
			this.Controls.Add(this.LowLineGroupBox1);
			this.MinimizeBox = false;
			this.Name = "AudioVideoSettingsForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AudioVideoSettingsForm_FormClosing);
			this.Shown += new System.EventHandler(this.AudioVideoSettingsForm_Shown);
			this.Resize += new System.EventHandler(this.AudioVideoSettingsForm_Resize);
			this.tabControl1.ResumeLayout(false);
			this.MainTabPage.ResumeLayout(false);
			this.MainTabPage.PerformLayout();
			this.InterfaceModeGroupBox9.ResumeLayout(false);
			this.InterfaceModeGroupBox9.PerformLayout();
			this.InterfacetabPage1.ResumeLayout(false);
			this.InterfacetabPage1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.UiAutoHidePanelsNumericUpDown1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.UiScaleNumericUpDown1)).EndInit();
			this.UIStartUpGroupBox3.ResumeLayout(false);
			this.UIStartUpGroupBox3.PerformLayout();
			this.ControlsTabPage1.ResumeLayout(false);
			this.ControlsTabPage1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.CtrlTimeShiftStepUpDown1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.CtrlVolumeStepNumericUpDown1)).EndInit();
			this.ControlsRcDelaysGroupBox1.ResumeLayout(false);
			this.ControlsRcDelaysGroupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.CtrlRcOneCharTimeNumericUpDown3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.CtrlRcAfterSecondNumericUpDown2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.CtrlRcAfterFirstNumericUpDown1)).EndInit();
			this.VideoColortabPage1.ResumeLayout(false);
			this.VideoColortabPage1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.HueTrackBar2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.HuePictureBox4)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.SaturationTrackBar2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.SaturationPictureBox3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ContrastTrackBar2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ContrastPictureBox2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.BrightnessTrackBar2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.BrightnessPictureBox1)).EndInit();
			this.GeometricalAdjustmentPage1.ResumeLayout(false);
			this.GeometricalAdjustmentPage1.PerformLayout();
			this.MultiMonitorGroupBox1.ResumeLayout(false);
			this.MultiMonitorGroupBox1.PerformLayout();
			this.Video3DtabPage1.ResumeLayout(false);
			this.Video3DtabPage1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.Video3DParallaxNumericUpDown)).EndInit();
			this.VideoCodecsTabPage1.ResumeLayout(false);
			this.VideoCodecsTabPage1.PerformLayout();
			this.AudioSettingstabPage1.ResumeLayout(false);
			this.AudioSettingstabPage1.PerformLayout();
			this.AudioCodecstabPage2.ResumeLayout(false);
			this.Ac3AudioRenderergroupBox2.ResumeLayout(false);
			this.Ac3AudioRenderergroupBox2.PerformLayout();
			this.DefaultAudioRendererGroupBox1.ResumeLayout(false);
			this.DefaultAudioRendererGroupBox1.PerformLayout();
			this.SubtitlesOsdTabPage.ResumeLayout(false);
			this.SubtitlesOsdTabPage.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.OsdAutoHidePanelsNumericUpDown2)).EndInit();
			this.SubtitlesGroupBox1.ResumeLayout(false);
			this.SubtitlesGroupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.OsdSubtitlesDelayUpDown1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.OsdIntervalNumericUpDown22)).EndInit();
			this.LngtabPage1.ResumeLayout(false);
			this.LngtabPage1.PerformLayout();
			this.SubtitlesLanguagesGroupBox5.ResumeLayout(false);
			this.SubtitlesLanguagesGroupBox5.PerformLayout();
			this.AudioLanguagesGroupBox5.ResumeLayout(false);
			this.AudioLanguagesGroupBox5.PerformLayout();
			this.GuidetabPage1.ResumeLayout(false);
			this.LinksGroupBox11.ResumeLayout(false);
			this.LinksGroupBox11.PerformLayout();
			this.ParentControlTabPage1.ResumeLayout(false);
			this.ParentControlTabPage1.PerformLayout();
			this.ScannerTabPage1.ResumeLayout(false);
			this.Scanner_Scanner_groupBox1.ResumeLayout(false);
			this.Scanner_Scanner_groupBox1.PerformLayout();
			this.ScannerChannelPlaybackGroupBox1.ResumeLayout(false);
			this.ScannerChannelPlaybackGroupBox1.PerformLayout();
			this.MultiChannelTabPage1.ResumeLayout(false);
			this.MultiChannelTabPage1.PerformLayout();
			this.TimeShifttabPage.ResumeLayout(false);
			this.TimeShifttabPage.PerformLayout();
			this.BufferPanel1.ResumeLayout(false);
			this.BufferPanel1.PerformLayout();
			this.RecordTabPage.ResumeLayout(false);
			this.RecordTabPage.PerformLayout();
			this.ScreenShotTabPage1.ResumeLayout(false);
			this.ScreenShotTabPage1.PerformLayout();
			this.SchedulerTabPage1.ResumeLayout(false);
			this.SchedulerTabPage1.PerformLayout();
			this.SchedulerIfNotStartedGroupBox1.ResumeLayout(false);
			this.SchedulerIfNotStartedGroupBox1.PerformLayout();
			this.SleepTimerGroupBox.ResumeLayout(false);
			this.SleepTimerGroupBox.PerformLayout();
			this.ModulesTabPage1.ResumeLayout(false);
			this.ModulesTabPage1.PerformLayout();
			this.ProgLauncherTabPage1.ResumeLayout(false);
			this.ProgLauncherTabPage1.PerformLayout();
			this.PLKeyGroupBox1.ResumeLayout(false);
			this.PLKeyGroupBox1.PerformLayout();
			this.DebugTabPage1.ResumeLayout(false);
			this.DebugTabPage1.PerformLayout();
			this.RepairHardwareGroupBox1.ResumeLayout(false);
			this.RepairHardwareGroupBox1.PerformLayout();
			this.DebugDebugGroupBox1.ResumeLayout(false);
			this.DebugDebugGroupBox1.PerformLayout();
			this.UpdatesTabPage1.ResumeLayout(false);
			this.UpdatesTabPage1.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);

		}
	}
}
