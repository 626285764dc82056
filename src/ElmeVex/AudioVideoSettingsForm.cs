/*
 * Implements the tabbed settings dialog for playback, recording, time-shift, OSD, language, EPG,
 * scheduler and miscellaneous options, working against the shared main form instance Form1.s_This.
 * The constructor fills lookup tables, builds the controls, records each tab's position and trims
 * RecordFormatsListView1 rows to match the main form's internet device state. Settings are loaded
 * only when the dialog is shown, which also subscribes to the main form's CheckUpdateEvent, hides
 * pages in simple mode and calls PrepareInterface; closing the form removes that subscription.
 * List views are edited in place by moving a hidden combo box or text box over the clicked cell
 * and committing its value when it loses focus. OK copies the controls into m_Settings, saves them
 * and tells the main form and its sleep timer to apply them.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Diagnostics;
using System.Security.AccessControl;

using MeldaTra;
using MeldaTraComponents;


namespace ElmeVex
{
	public partial class AudioVideoSettingsForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Seven video codec positions, 0 to 6, the same count as the rows loaded into
		/// VideoCodecsListView1.
		/// </summary>
		private const int VideoCodecsIndex_Render = 0;
		private const int VideoCodecsIndex_Mpeg2 = 1;
		private const int VideoCodecsIndex_h264 = 2;
		private const int VideoCodecsIndex_WMV = 3;
		private const int VideoCodecsIndex_MPEG4 = 4;
		private const int VideoCodecsIndex_MPEG43 = 5;
		private const int VideoCodecsIndex_MPEG4s = 6;
		/// <summary>
		/// Eight audio codec positions, 0 to 7, the same count as the rows loaded into
		/// AudioCodecsListView1.
		/// </summary>
		private const int AudioCodecsIndex_Render = 0;
		private const int AudioCodecsIndex_AC3Render = 1;
		private const int AudioCodecsIndex_MPEG = 2;
		private const int AudioCodecsIndex_AC3 = 3;
		private const int AudioCodecsIndex_AAC = 4;
		private const int AudioCodecsIndex_WMA = 5;
		private const int AudioCodecsIndex_MP3 = 6;
		private const int AudioCodecsIndex_OGG = 7;
		/// <summary>
		/// Row positions in RecordOptionsListView; RecordOptionsListView_Click allows numeric
		/// editing only on the MinSize, SplitBySize and SplitByTime rows, and ItemChecked treats
		/// row 1 as the trial-restricted option.
		/// </summary>
		private const int RecordIndex_AsyncMode = 0;
		private const int RecordIndex_AllAudioStreans = 1;
		private const int RecordIndex_Subtitles = 2;
		private const int RecordIndex_MinSize = 3;
		private const int RecordIndex_SplitBySize = 4;
		private const int RecordIndex_SplitByTime = 5;
		/// <summary>
		/// Designer container; Dispose releases it only on the disposing path.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage MainTabPage;
		private System.Windows.Forms.Button DefaultButton;
		private System.Windows.Forms.Button OkButton;
		private System.Windows.Forms.Button CancelNutton;
		private System.Windows.Forms.TabPage TimeShifttabPage;
		private System.Windows.Forms.GroupBox BufferPanel1;
		private System.Windows.Forms.RadioButton TSBufferInMemoryRadioButton;
		private System.Windows.Forms.TextBox TSBufferFileName;
		private System.Windows.Forms.RadioButton TSBufferInFileRadioButton;
		private System.Windows.Forms.TabPage RecordTabPage;
		private System.Windows.Forms.FolderBrowserDialog RecordBrowserDialog1;
		private System.Windows.Forms.TabPage OthertabPage;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.CheckBox DisableScreenSaverCheckBox;
		private System.Windows.Forms.CheckBox SingleClickChnnalSelectCheckBox;
		private System.Windows.Forms.CheckBox UseOneCPUcheckBox1;
		private System.Windows.Forms.CheckBox MinimizeTrayBarCheckBox;
		private System.Windows.Forms.CheckBox RefreshChHannelIfLoastSignalcheckBox1;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.CheckBox RestoreWindowModecheckBox1;
		private System.Windows.Forms.CheckBox ShowSplashWindowcheckBox1;
		private System.Windows.Forms.CheckBox SetLastChannelCheckBox1;
		private System.Windows.Forms.Label label22;
		private System.Windows.Forms.ComboBox PrioritycomboBox;
		private System.Windows.Forms.CheckBox ShowIconInTaskBar;
		private System.Windows.Forms.Label label23;
		private System.Windows.Forms.TabPage OSDtabPage;
		private System.Windows.Forms.CheckedListBox OSDWindowsList;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.Label label24;
		private System.Windows.Forms.NumericUpDown OSDIntervalNumericUpDown1;
		private System.Windows.Forms.Label label25;
		private System.Windows.Forms.CheckBox OSDEnabledCheckBox1;
		private System.Windows.Forms.Button SkinButton1;
		private System.Windows.Forms.TabPage LngtabPage1;
		private System.Windows.Forms.GroupBox groupBox6;
		private System.Windows.Forms.GroupBox groupBox5;
		private System.Windows.Forms.Label label26;
		private System.Windows.Forms.ComboBox LnbAudioComboBox1;
		private System.Windows.Forms.Label label27;
		private System.Windows.Forms.ComboBox LnbAudioComboBox2;
		private System.Windows.Forms.ComboBox LnbAudioComboBox3;
		private System.Windows.Forms.Label label28;
		private System.Windows.Forms.Label label29;
		private System.Windows.Forms.Label label30;
		private System.Windows.Forms.ComboBox LnbSubtitleComboBox2;
		private System.Windows.Forms.ComboBox LnbSubtitleComboBox3;
		private System.Windows.Forms.Label label31;
		private System.Windows.Forms.ComboBox LnbSubtitleComboBox1;
		private System.Windows.Forms.GroupBox groupBox8;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.TextBox TSBufferMaxRecordSpeed;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox TSBufferVideoCacheSize;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox TSBufferMinBufferFull;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox TSBufferSize;
		private System.Windows.Forms.Label TSBufferSizeLabel;
		private System.Windows.Forms.Label label32;
		private System.Windows.Forms.CheckBox EnableCIcheckBox1;
		private GroupBox groupBox9n;
		private Label label34n;
		private TextBox DelayAfterSetTransponderTextBox1n;
		private Label label33n;
		private CheckBox PlayTimePmtParsern;
		private CheckBox ParseTeletextAlltime;
		private CheckBox MuteOnMinimizecheckBox1;
		private CheckBox ShowRecordedFilesCheckBox1;
		private TabPage EpgtabPage1;
		private GroupBox groupBox11;
		private Label label40;
		private TextBox EpgUpdateLink1textBox1;
		private Label label43;
		private TextBox EpgUpdateLink3textBox1;
		private Label label42;
		private TextBox EpgUpdateLink2textBox1;
		private GroupBox groupBox10;
		private Button SetPcPasswordbutton1;
		private CheckBox EnabledParentControlCheckBox1;
		private ComboBox ParentControlRatingCB;
		private Label label41;
		private Button EpgChannelsButton2;
		private Label label45;
		private Label HeaderLabel1;
		private Label label44;
		private CheckBox ScanSdtForIptvn;
		private CheckBox PlayTimePatParsern;
		private RadioButton TSBufferDisabledRadioButton;
		/// <summary>
		/// OSD skin file name, replaced by SkinButtonOnClick when the skin browser returns OK; an
		/// empty choice is stored as "Default".
		/// </summary>
		private string m_OsdSkinName=null;
		/// <summary>
		/// When true, PrepareControls keeps VideoCodecsListView1 hidden even in advanced mode.
		/// </summary>
		private bool m_bIsHardMode=false;
		private TabPage VideoTabPage1;
		private ListView VideoCodecsListView1;
		private ColumnHeader VideoCodecsLvNamecolumnHeader;
		private ColumnHeader VideoCodecsLvValuecolumnHeader;
		private ComboBox VideoCodecSelectionComboBox1;
		private TabPage AudioTabPage;
		private ComboBox AudioCodecSelectionComboBox1;
		private ListView AudioCodecsListView1;
		private ColumnHeader columnHeader1;
		private ColumnHeader columnHeader2;
		private CheckBox UseAudioProcessorCheckBox1;
		private GroupBox PictureAdjustmentPanel;
		private TrackBar ColorITrackBar;
		private PictureBox pictureBox3;
		private TrackBar ContrastTrackBar;
		private PictureBox pictureBox2;
		private TrackBar BrightnessTrackBar;
		private PictureBox pictureBox1;
		private GroupBox GeometricalAdjGroupBox9;
		private Label label13nn_;
		private ComboBox DisplayRatioCB;
		private Label label14n_;
		private TextBox CutBorderEdit;
		private Label label13n_;
		private ComboBox LetterBoxModeCB;
		private Label label12_;
		private TrackBar HueTrackBar;
		private PictureBox pictureBox4;
		private Button ResetColorAdjbutton1;
		private TabPage SchedulerTabPage1;
		private GroupBox SleepTimerGroupBox;
		private Label label52;
		private Label label51;
		private DateTimePicker SleepTimerToTime;
		private DateTimePicker SleepTimerFromTime;
		private ComboBox SleepTimerCommandsComboBox1;
		private RadioButton SleepTimerInIntervalRadioButton3;
		private RadioButton SleepTimerEnabledRadioButton2;
		private RadioButton SleepTimerDisabledRadioButton1;
		private Label label53;
		private Label label55;
		private Label label54;
		private TextBox SleepTimerMinDelayTextBox1;
		private GroupBox SchedulerGroupBox;
		private Label label50;
		private DateTimePicker SchedulerAdditionTimeDTP;
		private GroupBox InterfaceModeGroupBox9;
		private RadioButton SimpleInterfaceModeRadioButton1;
		private RadioButton AdvancedInterfaceModeRadioButton1;
		private CheckBox AgcCheckBox1;
		private TextBox RecordOptionsTextBox1;
		private ListView RecordOptionsListView;
		private ColumnHeader columnHeader5;
		private ColumnHeader columnHeader6;
		private ColumnHeader columnHeader7;
        private ListView RecordFormatsListView1;
        private ColumnHeader columnHeader3;
        private ColumnHeader columnHeader4;
        private ComboBox RecordFormatsComboBox;
        private Label label9_;
        private Label label8_;
        private Button RecordDir2Button;
        private TextBox RecordDir2TextBox;
        private Button RecordDir1Button;
        private TextBox RecordDir1TextBox;
        private Label label17;
        private Label label16;
        private ColumnHeader columnHeader8;
        private Label RemarkForRecordFormats;
        private CheckBox OSDSelectHDSkinCheckBox1;
        private ComboBox MonitorsComboBox1;
        private Label labelMainDisplay;
        private CheckBox PictureOnlyOnMainMonitorCheckBox1;
        private Button SubtitlesButton1;
        private CheckBox AutoUpdateNotification;
        private CheckBox AutoUdateUpdateFiles;
        private Button AutoUpdatebutton1;
        /// <summary>
        /// Current row positions of the record format rows in RecordFormatsListView1; Mpeg2 is
        /// never assigned and stays 0, the constructor sets the rest to 1..4 and marks removed rows
        /// with -1.
        /// </summary>
        private int RecordFormat_Mpeg2;
        private int RecordFormat_h264;
        private int RecordFormat_Radio;
        private int RecordFormat_InternetTV;
        private int RecordFormat_InternetRadio;
        /// <summary>
        /// Tab positions taken right after InitializeComponent, while all ten pages are present;
        /// PrepareControls uses them to reinsert pages that advanced mode needs back.
        /// </summary>
        private int m_PageIndex_Main;
        private int m_PageIndex_Video;
        private int m_PageIndex_Audio;
        private int m_PageIndex_OSD;
        private int m_PageIndex_Timeshift;
        private int m_PageIndex_Record;
        private int m_PageIndex_Languages;
        private int m_PageIndex_EPG;
        private int m_PageIndex_Scheduler;
        private int m_PageIndex_Other;
        /// <summary>
        /// True while the update button has been disabled since the dialog opened, so the next
        /// update notification re-enables it without a sound.
        /// </summary>
        private bool m_bDisabledUpdateOnStart;

        /// <summary>
        /// Standard form disposal that also releases the designer container.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The container is released only on explicit disposal, not from the finalizer path.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

		#region Windows Form Designer generated code
		/// <summary>
		/// Builds every control, adds the ten pages in the order Main, Video, Audio, OSD,
		/// TimeShift, Record, Languages, EPG, Scheduler, Other, and wires their event handlers;
		/// texts, layout and the preset list view rows come from the form resources.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AudioVideoSettingsForm)); 
			tabControl1 = new System.Windows.Forms.TabControl();
			MainTabPage = new System.Windows.Forms.TabPage();
            this.InterfaceModeGroupBox9 = new System.Windows.Forms.GroupBox();
            this.SimpleInterfaceModeRadioButton1 = new System.Windows.Forms.RadioButton();
            this.AdvancedInterfaceModeRadioButton1 = new System.Windows.Forms.RadioButton();
            VideoTabPage1 = new System.Windows.Forms.TabPage();
            PictureOnlyOnMainMonitorCheckBox1 = new System.Windows.Forms.CheckBox();
            labelMainDisplay = new System.Windows.Forms.Label();
            MonitorsComboBox1 = new System.Windows.Forms.ComboBox();
			GeometricalAdjGroupBox9 = new System.Windows.Forms.GroupBox();
			label13nn_ = new System.Windows.Forms.Label();
			DisplayRatioCB = new System.Windows.Forms.ComboBox();
			label14n_ = new System.Windows.Forms.Label();
			CutBorderEdit = new System.Windows.Forms.TextBox();
			label13n_ = new System.Windows.Forms.Label();
			LetterBoxModeCB = new System.Windows.Forms.ComboBox();
			label12_ = new System.Windows.Forms.Label();
			PictureAdjustmentPanel = new System.Windows.Forms.GroupBox();
			ResetColorAdjbutton1 = new System.Windows.Forms.Button();
			HueTrackBar = new System.Windows.Forms.TrackBar();
			pictureBox4 = new System.Windows.Forms.PictureBox();
			ColorITrackBar = new System.Windows.Forms.TrackBar();
			pictureBox3 = new System.Windows.Forms.PictureBox();
			ContrastTrackBar = new System.Windows.Forms.TrackBar();
			pictureBox2 = new System.Windows.Forms.PictureBox();
			BrightnessTrackBar = new System.Windows.Forms.TrackBar();
			pictureBox1 = new System.Windows.Forms.PictureBox();
			VideoCodecSelectionComboBox1 = new System.Windows.Forms.ComboBox();
			VideoCodecsListView1 = new System.Windows.Forms.ListView();
			VideoCodecsLvNamecolumnHeader = new System.Windows.Forms.ColumnHeader();
			VideoCodecsLvValuecolumnHeader = new System.Windows.Forms.ColumnHeader();
			AudioTabPage = new System.Windows.Forms.TabPage();
			AgcCheckBox1 = new System.Windows.Forms.CheckBox();
			UseAudioProcessorCheckBox1 = new System.Windows.Forms.CheckBox();
			AudioCodecSelectionComboBox1 = new System.Windows.Forms.ComboBox();
			AudioCodecsListView1 = new System.Windows.Forms.ListView();
			columnHeader1 = new System.Windows.Forms.ColumnHeader();
			columnHeader2 = new System.Windows.Forms.ColumnHeader();
			OSDtabPage = new System.Windows.Forms.TabPage();
            SubtitlesButton1 = new System.Windows.Forms.Button();
            this.OSDSelectHDSkinCheckBox1 = new System.Windows.Forms.CheckBox();
			groupBox10 = new System.Windows.Forms.GroupBox();
			SetPcPasswordbutton1 = new System.Windows.Forms.Button();
			EnabledParentControlCheckBox1 = new System.Windows.Forms.CheckBox();
			ParentControlRatingCB = new System.Windows.Forms.ComboBox();
			label41 = new System.Windows.Forms.Label();
			SkinButton1 = new System.Windows.Forms.Button();
			groupBox4 = new System.Windows.Forms.GroupBox();
			label24 = new System.Windows.Forms.Label();
			OSDIntervalNumericUpDown1 = new System.Windows.Forms.NumericUpDown();
			label25 = new System.Windows.Forms.Label();
			OSDEnabledCheckBox1 = new System.Windows.Forms.CheckBox();
			OSDWindowsList = new System.Windows.Forms.CheckedListBox();
			TimeShifttabPage = new System.Windows.Forms.TabPage();
			groupBox8 = new System.Windows.Forms.GroupBox();
			label6 = new System.Windows.Forms.Label();
			TSBufferMaxRecordSpeed = new System.Windows.Forms.TextBox();
			label7 = new System.Windows.Forms.Label();
			label4 = new System.Windows.Forms.Label();
			TSBufferVideoCacheSize = new System.Windows.Forms.TextBox();
			label5 = new System.Windows.Forms.Label();
			label2 = new System.Windows.Forms.Label();
			TSBufferMinBufferFull = new System.Windows.Forms.TextBox();
			label3 = new System.Windows.Forms.Label();
			label1 = new System.Windows.Forms.Label();
			TSBufferSize = new System.Windows.Forms.TextBox();
			TSBufferSizeLabel = new System.Windows.Forms.Label();
			BufferPanel1 = new System.Windows.Forms.GroupBox();
			TSBufferDisabledRadioButton = new System.Windows.Forms.RadioButton();
			TSBufferFileName = new System.Windows.Forms.TextBox();
			TSBufferInFileRadioButton = new System.Windows.Forms.RadioButton();
			TSBufferInMemoryRadioButton = new System.Windows.Forms.RadioButton();
			RecordTabPage = new System.Windows.Forms.TabPage();
			RemarkForRecordFormats = new System.Windows.Forms.Label();
			label9_ = new System.Windows.Forms.Label();
			label8_ = new System.Windows.Forms.Label();
			RecordDir2Button = new System.Windows.Forms.Button();
			RecordDir2TextBox = new System.Windows.Forms.TextBox();
			RecordDir1Button = new System.Windows.Forms.Button();
			RecordDir1TextBox = new System.Windows.Forms.TextBox();
			label17 = new System.Windows.Forms.Label();
			label16 = new System.Windows.Forms.Label();
			RecordFormatsComboBox = new System.Windows.Forms.ComboBox();
			RecordFormatsListView1 = new System.Windows.Forms.ListView();
			columnHeader3 = new System.Windows.Forms.ColumnHeader();
			columnHeader4 = new System.Windows.Forms.ColumnHeader();
			columnHeader8 = new System.Windows.Forms.ColumnHeader();
			RecordOptionsTextBox1 = new System.Windows.Forms.TextBox();
			RecordOptionsListView = new System.Windows.Forms.ListView();
			columnHeader5 = new System.Windows.Forms.ColumnHeader();
			columnHeader6 = new System.Windows.Forms.ColumnHeader();
			columnHeader7 = new System.Windows.Forms.ColumnHeader();
			LngtabPage1 = new System.Windows.Forms.TabPage();
			label32 = new System.Windows.Forms.Label();
			groupBox6 = new System.Windows.Forms.GroupBox();
			label29 = new System.Windows.Forms.Label();
			label30 = new System.Windows.Forms.Label();
			LnbSubtitleComboBox2 = new System.Windows.Forms.ComboBox();
			LnbSubtitleComboBox3 = new System.Windows.Forms.ComboBox();
			label31 = new System.Windows.Forms.Label();
			LnbSubtitleComboBox1 = new System.Windows.Forms.ComboBox();
			groupBox5 = new System.Windows.Forms.GroupBox();
			label28 = new System.Windows.Forms.Label();
			label27 = new System.Windows.Forms.Label();
			LnbAudioComboBox2 = new System.Windows.Forms.ComboBox();
			LnbAudioComboBox3 = new System.Windows.Forms.ComboBox();
			label26 = new System.Windows.Forms.Label();
			LnbAudioComboBox1 = new System.Windows.Forms.ComboBox();
			EpgtabPage1 = new System.Windows.Forms.TabPage();
			AutoUdateUpdateFiles = new System.Windows.Forms.CheckBox();
			AutoUpdatebutton1 = new System.Windows.Forms.Button();
			AutoUpdateNotification = new System.Windows.Forms.CheckBox();
			groupBox11 = new System.Windows.Forms.GroupBox();
			EpgChannelsButton2 = new System.Windows.Forms.Button();
			label44 = new System.Windows.Forms.Label();
			label45 = new System.Windows.Forms.Label();
			HeaderLabel1 = new System.Windows.Forms.Label();
			label43 = new System.Windows.Forms.Label();
			EpgUpdateLink3textBox1 = new System.Windows.Forms.TextBox();
			label42 = new System.Windows.Forms.Label();
			EpgUpdateLink2textBox1 = new System.Windows.Forms.TextBox();
			label40 = new System.Windows.Forms.Label();
			EpgUpdateLink1textBox1 = new System.Windows.Forms.TextBox();
			SchedulerTabPage1 = new System.Windows.Forms.TabPage();
			SchedulerGroupBox = new System.Windows.Forms.GroupBox();
			SchedulerAdditionTimeDTP = new System.Windows.Forms.DateTimePicker();
			label50 = new System.Windows.Forms.Label();
			SleepTimerGroupBox = new System.Windows.Forms.GroupBox();
			label55 = new System.Windows.Forms.Label();
			label54 = new System.Windows.Forms.Label();
			SleepTimerMinDelayTextBox1 = new System.Windows.Forms.TextBox();
			label53 = new System.Windows.Forms.Label();
			label52 = new System.Windows.Forms.Label();
			label51 = new System.Windows.Forms.Label();
			SleepTimerToTime = new System.Windows.Forms.DateTimePicker();
			SleepTimerFromTime = new System.Windows.Forms.DateTimePicker();
			SleepTimerCommandsComboBox1 = new System.Windows.Forms.ComboBox();
			SleepTimerInIntervalRadioButton3 = new System.Windows.Forms.RadioButton();
			SleepTimerEnabledRadioButton2 = new System.Windows.Forms.RadioButton();
			SleepTimerDisabledRadioButton1 = new System.Windows.Forms.RadioButton();
			OthertabPage = new System.Windows.Forms.TabPage();
			groupBox9n = new System.Windows.Forms.GroupBox();
			PlayTimePatParsern = new System.Windows.Forms.CheckBox();
			ScanSdtForIptvn = new System.Windows.Forms.CheckBox();
			PlayTimePmtParsern = new System.Windows.Forms.CheckBox();
			label34n = new System.Windows.Forms.Label();
			DelayAfterSetTransponderTextBox1n = new System.Windows.Forms.TextBox();
			label33n = new System.Windows.Forms.Label();
			label23 = new System.Windows.Forms.Label();
			groupBox3 = new System.Windows.Forms.GroupBox();
			RestoreWindowModecheckBox1 = new System.Windows.Forms.CheckBox();
			ShowSplashWindowcheckBox1 = new System.Windows.Forms.CheckBox();
			SetLastChannelCheckBox1 = new System.Windows.Forms.CheckBox();
			groupBox2 = new System.Windows.Forms.GroupBox();
			ShowRecordedFilesCheckBox1 = new System.Windows.Forms.CheckBox();
			MuteOnMinimizecheckBox1 = new System.Windows.Forms.CheckBox();
			ParseTeletextAlltime = new System.Windows.Forms.CheckBox();
			EnableCIcheckBox1 = new System.Windows.Forms.CheckBox();
			ShowIconInTaskBar = new System.Windows.Forms.CheckBox();
			label22 = new System.Windows.Forms.Label();
			PrioritycomboBox = new System.Windows.Forms.ComboBox();
			UseOneCPUcheckBox1 = new System.Windows.Forms.CheckBox();
			MinimizeTrayBarCheckBox = new System.Windows.Forms.CheckBox();
			RefreshChHannelIfLoastSignalcheckBox1 = new System.Windows.Forms.CheckBox();
			DisableScreenSaverCheckBox = new System.Windows.Forms.CheckBox();
			SingleClickChnnalSelectCheckBox = new System.Windows.Forms.CheckBox();
            DefaultButton = new System.Windows.Forms.Button();
			OkButton = new System.Windows.Forms.Button();
			CancelNutton = new System.Windows.Forms.Button();
			RecordBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
			tabControl1.SuspendLayout();
			MainTabPage.SuspendLayout();
			this.InterfaceModeGroupBox9.SuspendLayout();
			VideoTabPage1.SuspendLayout();
			GeometricalAdjGroupBox9.SuspendLayout();
			PictureAdjustmentPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(HueTrackBar)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(pictureBox4)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(ColorITrackBar)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(pictureBox3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(ContrastTrackBar)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(pictureBox2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(BrightnessTrackBar)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(pictureBox1)).BeginInit();
			AudioTabPage.SuspendLayout();
			OSDtabPage.SuspendLayout();
			groupBox10.SuspendLayout();
			groupBox4.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(OSDIntervalNumericUpDown1)).BeginInit();
			TimeShifttabPage.SuspendLayout();
			groupBox8.SuspendLayout();
			BufferPanel1.SuspendLayout();
			RecordTabPage.SuspendLayout();
			LngtabPage1.SuspendLayout();
			groupBox6.SuspendLayout();
			groupBox5.SuspendLayout();
			EpgtabPage1.SuspendLayout();
			groupBox11.SuspendLayout();
			SchedulerTabPage1.SuspendLayout();
			SchedulerGroupBox.SuspendLayout();
			SleepTimerGroupBox.SuspendLayout();
			OthertabPage.SuspendLayout();
			groupBox9n.SuspendLayout();
			groupBox3.SuspendLayout();
			groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl1
			// 
            this.tabControl1.Controls.Add(MainTabPage);
            this.tabControl1.Controls.Add(VideoTabPage1);
            this.tabControl1.Controls.Add(AudioTabPage);
            this.tabControl1.Controls.Add(OSDtabPage);
            this.tabControl1.Controls.Add(TimeShifttabPage);
            this.tabControl1.Controls.Add(RecordTabPage);
            this.tabControl1.Controls.Add(LngtabPage1);
            this.tabControl1.Controls.Add(EpgtabPage1);
            this.tabControl1.Controls.Add(SchedulerTabPage1);
            this.tabControl1.Controls.Add(OthertabPage);
			resources.ApplyResources(tabControl1, "tabControl1");
			tabControl1.Name = "tabControl1";
			tabControl1.SelectedIndex = 0;
            this.tabControl1.Selected += new System.Windows.Forms.TabControlEventHandler(this.TabOnControlSelected);
			// 
			// MainTabPage
			// 
			this.MainTabPage.Controls.Add(this.InterfaceModeGroupBox9);
			resources.ApplyResources(MainTabPage, "MainTabPage");
			MainTabPage.Name = "MainTabPage";
			MainTabPage.UseVisualStyleBackColor = true;
            // 
            // InterfaceModeGroupBox9
            // 
            this.InterfaceModeGroupBox9.Controls.Add(this.SimpleInterfaceModeRadioButton1);
            this.InterfaceModeGroupBox9.Controls.Add(this.AdvancedInterfaceModeRadioButton1);
            resources.ApplyResources(this.InterfaceModeGroupBox9, "InterfaceModeGroupBox9");
            this.InterfaceModeGroupBox9.Name = "InterfaceModeGroupBox9";
            this.InterfaceModeGroupBox9.TabStop = false;
            // 
            // SimpleInterfaceModeRadioButton1
            // 
            resources.ApplyResources(this.SimpleInterfaceModeRadioButton1, "SimpleInterfaceModeRadioButton1");
            this.SimpleInterfaceModeRadioButton1.Name = "SimpleInterfaceModeRadioButton1";
            this.SimpleInterfaceModeRadioButton1.TabStop = true;
            this.SimpleInterfaceModeRadioButton1.UseVisualStyleBackColor = true;
            this.SimpleInterfaceModeRadioButton1.CheckedChanged += new System.EventHandler(this.InterfaceModeOnChanged);
            // 
            // AdvancedInterfaceModeRadioButton1
            // 
            resources.ApplyResources(this.AdvancedInterfaceModeRadioButton1, "AdvancedInterfaceModeRadioButton1");
            this.AdvancedInterfaceModeRadioButton1.Name = "AdvancedInterfaceModeRadioButton1";
            this.AdvancedInterfaceModeRadioButton1.TabStop = true;
            this.AdvancedInterfaceModeRadioButton1.UseVisualStyleBackColor = true;
            this.AdvancedInterfaceModeRadioButton1.CheckedChanged += new System.EventHandler(this.InterfaceModeOnChanged);
            // 
            // VideoTabPage1
            // 
            VideoTabPage1.Controls.Add(PictureOnlyOnMainMonitorCheckBox1);
            VideoTabPage1.Controls.Add(labelMainDisplay);
            VideoTabPage1.Controls.Add(MonitorsComboBox1);
            VideoTabPage1.Controls.Add(GeometricalAdjGroupBox9);
			VideoTabPage1.Controls.Add(PictureAdjustmentPanel);
			VideoTabPage1.Controls.Add(VideoCodecSelectionComboBox1);
			VideoTabPage1.Controls.Add(VideoCodecsListView1);
			resources.ApplyResources(VideoTabPage1, "VideoTabPage1");
			VideoTabPage1.Name = "VideoTabPage1";
			VideoTabPage1.UseVisualStyleBackColor = true;
            // 
            // PictureOnlyOnMainMonitorCheckBox1
            // 
            resources.ApplyResources(PictureOnlyOnMainMonitorCheckBox1, "PictureOnlyOnMainMonitorCheckBox1");
            PictureOnlyOnMainMonitorCheckBox1.Name = "PictureOnlyOnMainMonitorCheckBox1";
            PictureOnlyOnMainMonitorCheckBox1.UseVisualStyleBackColor = true;
            // 
            // labelMainDisplay
            // 
            resources.ApplyResources(labelMainDisplay, "labelMainDisplay");
            labelMainDisplay.Name = "labelMainDisplay";
            // 
            // MonitorsComboBox1
            // 
            this.MonitorsComboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.MonitorsComboBox1.FormattingEnabled = true;
            this.MonitorsComboBox1.Items.AddRange(new object[] {
            resources.GetString("AutoPosition1")});
            resources.ApplyResources(this.MonitorsComboBox1, "MonitorsComboBox1");
            this.MonitorsComboBox1.Name = "MonitorsComboBox1";
            this.MonitorsComboBox1.SelectedIndexChanged += new System.EventHandler(this.MonitorsComboBox1_SelectedIndexChanged);
			// 
			// GeometricalAdjGroupBox9
			// 
			GeometricalAdjGroupBox9.Controls.Add(label13nn_);
			GeometricalAdjGroupBox9.Controls.Add(DisplayRatioCB);
			GeometricalAdjGroupBox9.Controls.Add(label14n_);
			GeometricalAdjGroupBox9.Controls.Add(CutBorderEdit);
			GeometricalAdjGroupBox9.Controls.Add(label13n_);
			GeometricalAdjGroupBox9.Controls.Add(LetterBoxModeCB);
			GeometricalAdjGroupBox9.Controls.Add(label12_);
			resources.ApplyResources(GeometricalAdjGroupBox9, "GeometricalAdjGroupBox9");
			GeometricalAdjGroupBox9.Name = "GeometricalAdjGroupBox9";
			GeometricalAdjGroupBox9.TabStop = false;
			// 
			// label13nn_
			// 
			resources.ApplyResources(label13nn_, "label13nn_");
			label13nn_.Name = "label13nn_";
			// 
			// DisplayRatioCB
			// 
			DisplayRatioCB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			DisplayRatioCB.FormattingEnabled = true;
			DisplayRatioCB.Items.AddRange(new object[] {
            resources.GetString("DisplayRatioCB.Items"),
            resources.GetString("DisplayRatioCB.Items1"),
            resources.GetString("DisplayRatioCB.Items2"),
            resources.GetString("DisplayRatioCB.Items3")});
			resources.ApplyResources(DisplayRatioCB, "DisplayRatioCB");
			DisplayRatioCB.Name = "DisplayRatioCB";
			// 
			// label14n_
			// 
			resources.ApplyResources(label14n_, "label14n_");
			label14n_.Name = "label14n_";
			// 
			// CutBorderEdit
			// 
			resources.ApplyResources(CutBorderEdit, "CutBorderEdit");
			CutBorderEdit.Name = "CutBorderEdit";
			// 
			// label13n_
			// 
			resources.ApplyResources(label13n_, "label13n_");
			label13n_.Name = "label13n_";
			// 
			// LetterBoxModeCB
			// 
			LetterBoxModeCB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			LetterBoxModeCB.FormattingEnabled = true;
			LetterBoxModeCB.Items.AddRange(new object[] {
            resources.GetString("LetterBoxModeCB.Items"),
            resources.GetString("LetterBoxModeCB.Items1"),
            resources.GetString("LetterBoxModeCB.Items2"),
            resources.GetString("LetterBoxModeCB.Items3")});
			resources.ApplyResources(LetterBoxModeCB, "LetterBoxModeCB");
			LetterBoxModeCB.Name = "LetterBoxModeCB";
			// 
			// label12_
			// 
			resources.ApplyResources(label12_, "label12_");
			label12_.Name = "label12_";
			// 
			// PictureAdjustmentPanel
			// 
			PictureAdjustmentPanel.Controls.Add(ResetColorAdjbutton1);
			PictureAdjustmentPanel.Controls.Add(HueTrackBar);
			PictureAdjustmentPanel.Controls.Add(pictureBox4);
			PictureAdjustmentPanel.Controls.Add(ColorITrackBar);
			PictureAdjustmentPanel.Controls.Add(pictureBox3);
			PictureAdjustmentPanel.Controls.Add(ContrastTrackBar);
			PictureAdjustmentPanel.Controls.Add(pictureBox2);
			PictureAdjustmentPanel.Controls.Add(BrightnessTrackBar);
			PictureAdjustmentPanel.Controls.Add(pictureBox1);
			resources.ApplyResources(PictureAdjustmentPanel, "PictureAdjustmentPanel");
			PictureAdjustmentPanel.Name = "PictureAdjustmentPanel";
			PictureAdjustmentPanel.TabStop = false;
			// 
			// ResetColorAdjbutton1
			// 
			resources.ApplyResources(ResetColorAdjbutton1, "ResetColorAdjbutton1");
			ResetColorAdjbutton1.Name = "ResetColorAdjbutton1";
			ResetColorAdjbutton1.TabStop = false;
			ResetColorAdjbutton1.UseVisualStyleBackColor = true;
			ResetColorAdjbutton1.Click += new System.EventHandler(this.ResetColorAdjbutton1_Click);
			// 
			// HueTrackBar
			// 
			resources.ApplyResources(HueTrackBar, "HueTrackBar");
			HueTrackBar.LargeChange = 10;
			HueTrackBar.Maximum = 255;
			HueTrackBar.Name = "HueTrackBar";
			HueTrackBar.TickStyle = System.Windows.Forms.TickStyle.None;
			HueTrackBar.ValueChanged += new System.EventHandler(this.ColorAdjTrackBar_ValueChanged);
			// 
			// pictureBox4
			// 
			resources.ApplyResources(pictureBox4, "pictureBox4");
			pictureBox4.Name = "pictureBox4";
			pictureBox4.TabStop = false;
			// 
			// ColorITrackBar
			// 
			resources.ApplyResources(ColorITrackBar, "ColorITrackBar");
			ColorITrackBar.LargeChange = 10;
			ColorITrackBar.Maximum = 255;
			ColorITrackBar.Name = "ColorITrackBar";
			ColorITrackBar.TickStyle = System.Windows.Forms.TickStyle.None;
			ColorITrackBar.ValueChanged += new System.EventHandler(this.ColorAdjTrackBar_ValueChanged);
			// 
			// pictureBox3
			// 
			resources.ApplyResources(pictureBox3, "pictureBox3");
			pictureBox3.Name = "pictureBox3";
			pictureBox3.TabStop = false;
			// 
			// ContrastTrackBar
			// 
			resources.ApplyResources(ContrastTrackBar, "ContrastTrackBar");
			ContrastTrackBar.LargeChange = 10;
			ContrastTrackBar.Maximum = 255;
			ContrastTrackBar.Name = "ContrastTrackBar";
			ContrastTrackBar.TickStyle = System.Windows.Forms.TickStyle.None;
			ContrastTrackBar.ValueChanged += new System.EventHandler(this.ColorAdjTrackBar_ValueChanged);
			// 
			// pictureBox2
			// 
			resources.ApplyResources(pictureBox2, "pictureBox2");
			pictureBox2.Name = "pictureBox2";
			pictureBox2.TabStop = false;
			// 
			// BrightnessTrackBar
			// 
			resources.ApplyResources(BrightnessTrackBar, "BrightnessTrackBar");
			BrightnessTrackBar.LargeChange = 10;
			BrightnessTrackBar.Maximum = 255;
			BrightnessTrackBar.Name = "BrightnessTrackBar";
			BrightnessTrackBar.TickStyle = System.Windows.Forms.TickStyle.None;
			BrightnessTrackBar.ValueChanged += new System.EventHandler(this.ColorAdjTrackBar_ValueChanged);
			// 
			// pictureBox1
			// 
			resources.ApplyResources(pictureBox1, "pictureBox1");
			pictureBox1.Name = "pictureBox1";
			pictureBox1.TabStop = false;
			// 
			// VideoCodecSelectionComboBox1
			// 
			VideoCodecSelectionComboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			VideoCodecSelectionComboBox1.FormattingEnabled = true;
            resources.ApplyResources(VideoCodecSelectionComboBox1, "VideoCodecSelectionComboBox1");
			VideoCodecSelectionComboBox1.Name = "VideoCodecSelectionComboBox1";
			VideoCodecSelectionComboBox1.SelectedIndexChanged += new System.EventHandler(this.OvComboBoxOnIndexChanged);
			VideoCodecSelectionComboBox1.Leave += new System.EventHandler(this.OvComboBoxOnLeave);
			// 
			// VideoCodecsListView1
			// 
			VideoCodecsListView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            VideoCodecsLvNamecolumnHeader,
            VideoCodecsLvValuecolumnHeader});
			VideoCodecsListView1.FullRowSelect = true;
			VideoCodecsListView1.GridLines = true;
			VideoCodecsListView1.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			VideoCodecsListView1.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("VideoCodecsListView1.Items"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("VideoCodecsListView1.Items1"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("VideoCodecsListView1.Items2"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("VideoCodecsListView1.Items3"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("VideoCodecsListView1.Items4"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("VideoCodecsListView1.Items5"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("VideoCodecsListView1.Items6")))});
			resources.ApplyResources(VideoCodecsListView1, "VideoCodecsListView1");
			VideoCodecsListView1.MultiSelect = false;
			VideoCodecsListView1.Name = "VideoCodecsListView1";
			VideoCodecsListView1.UseCompatibleStateImageBehavior = false;
			VideoCodecsListView1.View = System.Windows.Forms.View.Details;
			VideoCodecsListView1.Click += new System.EventHandler(this.ovListViewOnClick);
			// 
			// VideoCodecsLvNamecolumnHeader
			// 
			resources.ApplyResources(VideoCodecsLvNamecolumnHeader, "VideoCodecsLvNamecolumnHeader");
			// 
			// VideoCodecsLvValuecolumnHeader
			// 
			resources.ApplyResources(VideoCodecsLvValuecolumnHeader, "VideoCodecsLvValuecolumnHeader");
			// 
			// AudioTabPage
			// 
			AudioTabPage.Controls.Add(AgcCheckBox1);
			AudioTabPage.Controls.Add(UseAudioProcessorCheckBox1);
			AudioTabPage.Controls.Add(AudioCodecSelectionComboBox1);
			AudioTabPage.Controls.Add(AudioCodecsListView1);
			resources.ApplyResources(AudioTabPage, "AudioTabPage");
			AudioTabPage.Name = "AudioTabPage";
			AudioTabPage.UseVisualStyleBackColor = true;
			// 
			// AgcCheckBox1
			// 
			resources.ApplyResources(AgcCheckBox1, "AgcCheckBox1");
			AgcCheckBox1.Name = "AgcCheckBox1";
			AgcCheckBox1.UseVisualStyleBackColor = true;
			// 
			// UseAudioProcessorCheckBox1
			// 
			resources.ApplyResources(UseAudioProcessorCheckBox1, "UseAudioProcessorCheckBox1");
			UseAudioProcessorCheckBox1.Name = "UseAudioProcessorCheckBox1";
			UseAudioProcessorCheckBox1.UseVisualStyleBackColor = true;
			UseAudioProcessorCheckBox1.CheckedChanged += new System.EventHandler(this.UseAudioProcessorCheckBox1_CheckedChanged);
			// 
			// AudioCodecSelectionComboBox1
			// 
			AudioCodecSelectionComboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			AudioCodecSelectionComboBox1.FormattingEnabled = true;
            resources.ApplyResources(AudioCodecSelectionComboBox1, "AudioCodecSelectionComboBox1");
			AudioCodecSelectionComboBox1.Name = "AudioCodecSelectionComboBox1";
			AudioCodecSelectionComboBox1.SelectedIndexChanged += new System.EventHandler(this.OvComboBoxOnIndexChanged);
			AudioCodecSelectionComboBox1.Leave += new System.EventHandler(this.OvComboBoxOnLeave);
			// 
			// AudioCodecsListView1
			// 
			AudioCodecsListView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            columnHeader1,
            columnHeader2});
			AudioCodecsListView1.FullRowSelect = true;
			AudioCodecsListView1.GridLines = true;
			AudioCodecsListView1.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			AudioCodecsListView1.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("AudioCodecsListView1.Items"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("AudioCodecsListView1.Items1"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("AudioCodecsListView1.Items2"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("AudioCodecsListView1.Items3"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("AudioCodecsListView1.Items4"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("AudioCodecsListView1.Items5"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("AudioCodecsListView1.Items6"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("AudioCodecsListView1.Items7")))});
			resources.ApplyResources(AudioCodecsListView1, "AudioCodecsListView1");
			AudioCodecsListView1.MultiSelect = false;
			AudioCodecsListView1.Name = "AudioCodecsListView1";
			AudioCodecsListView1.UseCompatibleStateImageBehavior = false;
			AudioCodecsListView1.View = System.Windows.Forms.View.Details;
			AudioCodecsListView1.Click += new System.EventHandler(this.AcListViewOnClick);
			// 
			// columnHeader1
			// 
			resources.ApplyResources(columnHeader1, "columnHeader1");
			// 
			// columnHeader2
			// 
			resources.ApplyResources(columnHeader2, "columnHeader2");
			// 
			// OSDtabPage
			// 
            OSDtabPage.Controls.Add(SubtitlesButton1);
            OSDtabPage.Controls.Add(this.OSDSelectHDSkinCheckBox1);
			OSDtabPage.Controls.Add(groupBox10);
			OSDtabPage.Controls.Add(SkinButton1);
			OSDtabPage.Controls.Add(groupBox4);
			OSDtabPage.Controls.Add(OSDWindowsList);
			resources.ApplyResources(OSDtabPage, "OSDtabPage");
			OSDtabPage.Name = "OSDtabPage";
			OSDtabPage.UseVisualStyleBackColor = true;
            //
            // SubtitlesButton1
            //
            resources.ApplyResources(SubtitlesButton1, "SubtitlesButton1");
            SubtitlesButton1.Name = "SubtitlesButton1";
            SubtitlesButton1.UseVisualStyleBackColor = true;
            SubtitlesButton1.Click += new System.EventHandler(this.SubtitlesButton1_Click);
            // 
            // OSDSelectHDSkinCheckBox1
            // 
            resources.ApplyResources(this.OSDSelectHDSkinCheckBox1, "OSDSelectHDSkinCheckBox1");
            this.OSDSelectHDSkinCheckBox1.Name = "OSDSelectHDSkinCheckBox1";
            this.OSDSelectHDSkinCheckBox1.UseVisualStyleBackColor = true;
            // 
            // groupBox10
            // 
            groupBox10.Controls.Add(SetPcPasswordbutton1);
            groupBox10.Controls.Add(EnabledParentControlCheckBox1);
            groupBox10.Controls.Add(ParentControlRatingCB);
            groupBox10.Controls.Add(label41);
            resources.ApplyResources(groupBox10, "groupBox10");
            groupBox10.Name = "groupBox10";
            groupBox10.TabStop = false;
            // 
            // SetPcPasswordbutton1
            // 
            resources.ApplyResources(SetPcPasswordbutton1, "SetPcPasswordbutton1");
            SetPcPasswordbutton1.Name = "SetPcPasswordbutton1";
            SetPcPasswordbutton1.UseVisualStyleBackColor = true;
            SetPcPasswordbutton1.Click += new System.EventHandler(this.SetPcPasswordbutton1_Click);
            // 
            // EnabledParentControlCheckBox1
            // 
            resources.ApplyResources(EnabledParentControlCheckBox1, "EnabledParentControlCheckBox1");
            EnabledParentControlCheckBox1.Name = "EnabledParentControlCheckBox1";
            EnabledParentControlCheckBox1.UseVisualStyleBackColor = true;
            EnabledParentControlCheckBox1.CheckedChanged += new System.EventHandler(this.EnabledParentControlCheckBox1_CheckedChanged);
            // 
            // ParentControlRatingCB
            // 
            ParentControlRatingCB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            ParentControlRatingCB.FormattingEnabled = true;
            ParentControlRatingCB.Items.AddRange(new object[] {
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
            resources.ApplyResources(ParentControlRatingCB, "ParentControlRatingCB");
            ParentControlRatingCB.Name = "ParentControlRatingCB";
            ParentControlRatingCB.SelectedIndexChanged += new System.EventHandler(this.ParentControlRatingCB_SelectedIndexChanged);
            // 
            // label41
            // 
            resources.ApplyResources(label41, "label41");
            label41.Name = "label41";
            // 
            // SkinButton1
            // 
            resources.ApplyResources(SkinButton1, "SkinButton1");
            SkinButton1.Name = "SkinButton1";
            SkinButton1.UseVisualStyleBackColor = true;
            SkinButton1.Click += new System.EventHandler(this.SkinButtonOnClick);
            // 
            // groupBox4
            // 
            groupBox4.Controls.Add(label24);
            groupBox4.Controls.Add(OSDIntervalNumericUpDown1);
            groupBox4.Controls.Add(label25);
            groupBox4.Controls.Add(OSDEnabledCheckBox1);
            resources.ApplyResources(groupBox4, "groupBox4");
            groupBox4.Name = "groupBox4";
            groupBox4.TabStop = false;
            // 
            // label24
            // 
            resources.ApplyResources(label24, "label24");
            label24.Name = "label24";
            // 
            // OSDIntervalNumericUpDown1
            // 
            resources.ApplyResources(OSDIntervalNumericUpDown1, "OSDIntervalNumericUpDown1");
            OSDIntervalNumericUpDown1.Name = "OSDIntervalNumericUpDown1";
            // 
            // label25
            // 
            resources.ApplyResources(label25, "label25");
            label25.Name = "label25";
            // 
            // OSDEnabledCheckBox1
            // 
            resources.ApplyResources(OSDEnabledCheckBox1, "OSDEnabledCheckBox1");
            OSDEnabledCheckBox1.Name = "OSDEnabledCheckBox1";
            OSDEnabledCheckBox1.UseVisualStyleBackColor = true;
            // 
            // OSDWindowsList
            // 
            OSDWindowsList.FormattingEnabled = true;
            resources.ApplyResources(OSDWindowsList, "OSDWindowsList");
            OSDWindowsList.Name = "OSDWindowsList";
            // 
			// TimeShifttabPage
			// 
			TimeShifttabPage.Controls.Add(groupBox8);
			TimeShifttabPage.Controls.Add(BufferPanel1);
			resources.ApplyResources(TimeShifttabPage, "TimeShifttabPage");
			TimeShifttabPage.Name = "TimeShifttabPage";
			TimeShifttabPage.UseVisualStyleBackColor = true;
			// 
			// groupBox8
			// 
			groupBox8.Controls.Add(label6);
			groupBox8.Controls.Add(TSBufferMaxRecordSpeed);
			groupBox8.Controls.Add(label7);
			groupBox8.Controls.Add(label4);
			groupBox8.Controls.Add(TSBufferVideoCacheSize);
			groupBox8.Controls.Add(label5);
			groupBox8.Controls.Add(label2);
			groupBox8.Controls.Add(TSBufferMinBufferFull);
			groupBox8.Controls.Add(label3);
			groupBox8.Controls.Add(label1);
			groupBox8.Controls.Add(TSBufferSize);
			groupBox8.Controls.Add(TSBufferSizeLabel);
			resources.ApplyResources(groupBox8, "groupBox8");
			groupBox8.Name = "groupBox8";
			groupBox8.TabStop = false;
			// 
			// label6
			// 
			resources.ApplyResources(label6, "label6");
			label6.Name = "label6";
			// 
			// TSBufferMaxRecordSpeed
			// 
			resources.ApplyResources(TSBufferMaxRecordSpeed, "TSBufferMaxRecordSpeed");
			TSBufferMaxRecordSpeed.Name = "TSBufferMaxRecordSpeed";
			// 
			// label7
			// 
			resources.ApplyResources(label7, "label7");
			label7.Name = "label7";
			// 
			// label4
			// 
			resources.ApplyResources(label4, "label4");
			label4.Name = "label4";
			// 
			// TSBufferVideoCacheSize
			// 
			resources.ApplyResources(TSBufferVideoCacheSize, "TSBufferVideoCacheSize");
			TSBufferVideoCacheSize.Name = "TSBufferVideoCacheSize";
			// 
			// label5
			// 
			resources.ApplyResources(label5, "label5");
			label5.Name = "label5";
			// 
			// label2
			// 
			resources.ApplyResources(label2, "label2");
			label2.Name = "label2";
			// 
			// TSBufferMinBufferFull
			// 
			resources.ApplyResources(TSBufferMinBufferFull, "TSBufferMinBufferFull");
			TSBufferMinBufferFull.Name = "TSBufferMinBufferFull";
			// 
			// label3
			// 
			resources.ApplyResources(label3, "label3");
			label3.Name = "label3";
			// 
			// label1
			// 
			resources.ApplyResources(label1, "label1");
			label1.Name = "label1";
			// 
			// TSBufferSize
			// 
			resources.ApplyResources(TSBufferSize, "TSBufferSize");
			TSBufferSize.Name = "TSBufferSize";
			// 
			// TSBufferSizeLabel
			// 
			resources.ApplyResources(TSBufferSizeLabel, "TSBufferSizeLabel");
			TSBufferSizeLabel.Name = "TSBufferSizeLabel";
			// 
			// BufferPanel1
			// 
			BufferPanel1.Controls.Add(TSBufferDisabledRadioButton);
			BufferPanel1.Controls.Add(TSBufferFileName);
			BufferPanel1.Controls.Add(TSBufferInFileRadioButton);
			BufferPanel1.Controls.Add(TSBufferInMemoryRadioButton);
			resources.ApplyResources(BufferPanel1, "BufferPanel1");
			BufferPanel1.Name = "BufferPanel1";
			BufferPanel1.TabStop = false;
			// 
			// TSBufferDisabledRadioButton
			// 
			resources.ApplyResources(TSBufferDisabledRadioButton, "TSBufferDisabledRadioButton");
			TSBufferDisabledRadioButton.Name = "TSBufferDisabledRadioButton";
			TSBufferDisabledRadioButton.TabStop = true;
			TSBufferDisabledRadioButton.UseVisualStyleBackColor = true;
			TSBufferDisabledRadioButton.CheckedChanged += new System.EventHandler(this.TSBufferRadioButton_CheckedChanged);
			// 
			// TSBufferFileName
			// 
			resources.ApplyResources(TSBufferFileName, "TSBufferFileName");
			TSBufferFileName.Name = "TSBufferFileName";
			// 
			// TSBufferInFileRadioButton
			// 
			resources.ApplyResources(TSBufferInFileRadioButton, "TSBufferInFileRadioButton");
			TSBufferInFileRadioButton.Name = "TSBufferInFileRadioButton";
			TSBufferInFileRadioButton.TabStop = true;
			TSBufferInFileRadioButton.UseVisualStyleBackColor = true;
			TSBufferInFileRadioButton.CheckedChanged += new System.EventHandler(this.TSBufferRadioButton_CheckedChanged);
			// 
			// TSBufferInMemoryRadioButton
			// 
			resources.ApplyResources(TSBufferInMemoryRadioButton, "TSBufferInMemoryRadioButton");
			TSBufferInMemoryRadioButton.Name = "TSBufferInMemoryRadioButton";
			TSBufferInMemoryRadioButton.TabStop = true;
			TSBufferInMemoryRadioButton.UseVisualStyleBackColor = true;
			TSBufferInMemoryRadioButton.CheckedChanged += new System.EventHandler(this.TSBufferRadioButton_CheckedChanged);
            // 
			// RecordTabPage
			// 
			RecordTabPage.Controls.Add(RemarkForRecordFormats);
			RecordTabPage.Controls.Add(label9_);
			RecordTabPage.Controls.Add(label8_);
			RecordTabPage.Controls.Add(RecordDir2Button);
			RecordTabPage.Controls.Add(RecordDir2TextBox);
			RecordTabPage.Controls.Add(RecordDir1Button);
			RecordTabPage.Controls.Add(RecordDir1TextBox);
			RecordTabPage.Controls.Add(label17);
			RecordTabPage.Controls.Add(label16);
			RecordTabPage.Controls.Add(RecordFormatsComboBox);
			RecordTabPage.Controls.Add(RecordFormatsListView1);
			RecordTabPage.Controls.Add(RecordOptionsTextBox1);
			RecordTabPage.Controls.Add(RecordOptionsListView);
			resources.ApplyResources(RecordTabPage, "RecordTabPage");
			RecordTabPage.Name = "RecordTabPage";
			RecordTabPage.UseVisualStyleBackColor = true;
			// 
			// RemarkForRecordFormats
			// 
			resources.ApplyResources(RemarkForRecordFormats, "RemarkForRecordFormats");
			RemarkForRecordFormats.Name = "RemarkForRecordFormats";
			// 
			// label9_
			// 
			resources.ApplyResources(label9_, "label9_");
			label9_.Name = "label9_";
			// 
			// label8_
			// 
			resources.ApplyResources(label8_, "label8_");
			label8_.Name = "label8_";
			// 
			// RecordDir2Button
			// 
			resources.ApplyResources(RecordDir2Button, "RecordDir2Button");
			RecordDir2Button.Name = "RecordDir2Button";
			RecordDir2Button.Tag = "";
			RecordDir2Button.UseVisualStyleBackColor = true;
			RecordDir2Button.Click += new System.EventHandler(this.RecordDir1Button_Click);
			// 
			// RecordDir2TextBox
			// 
			resources.ApplyResources(RecordDir2TextBox, "RecordDir2TextBox");
			RecordDir2TextBox.Name = "RecordDir2TextBox";
			// 
			// RecordDir1Button
			// 
			resources.ApplyResources(RecordDir1Button, "RecordDir1Button");
			RecordDir1Button.Name = "RecordDir1Button";
			RecordDir1Button.Tag = "";
			RecordDir1Button.UseVisualStyleBackColor = true;
			RecordDir1Button.Click += new System.EventHandler(this.RecordDir1Button_Click);
			// 
			// RecordDir1TextBox
			// 
			resources.ApplyResources(RecordDir1TextBox, "RecordDir1TextBox");
			RecordDir1TextBox.Name = "RecordDir1TextBox";
			// 
			// label17
			// 
			resources.ApplyResources(label17, "label17");
			label17.Name = "label17";
			// 
			// label16
			// 
			resources.ApplyResources(label16, "label16");
			label16.Name = "label16";
			// 
			// RecordFormatsComboBox
			// 
			RecordFormatsComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			RecordFormatsComboBox.FormattingEnabled = true;
			resources.ApplyResources(RecordFormatsComboBox, "RecordFormatsComboBox");
			RecordFormatsComboBox.Name = "RecordFormatsComboBox";
			RecordFormatsComboBox.Leave += new System.EventHandler(this.RecordFormatsComboBox_Leave);
			// 
			// RecordFormatsListView1
			// 
			RecordFormatsListView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            columnHeader3,
            columnHeader4,
            columnHeader8});
			RecordFormatsListView1.FullRowSelect = true;
			RecordFormatsListView1.GridLines = true;
			RecordFormatsListView1.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			RecordFormatsListView1.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("RecordFormatsListView1.Items"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("RecordFormatsListView1.Items1"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("RecordFormatsListView1.Items2"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("RecordFormatsListView1.Items3"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("RecordFormatsListView1.Items4")))});
			resources.ApplyResources(RecordFormatsListView1, "RecordFormatsListView1");
			RecordFormatsListView1.MultiSelect = false;
			RecordFormatsListView1.Name = "RecordFormatsListView1";
			RecordFormatsListView1.UseCompatibleStateImageBehavior = false;
			RecordFormatsListView1.View = System.Windows.Forms.View.Details;
			RecordFormatsListView1.Click += new System.EventHandler(this.RecordFormatsListView1_Click);
			// 
			// columnHeader3
			// 
			resources.ApplyResources(columnHeader3, "columnHeader3");
			// 
			// columnHeader4
			// 
			resources.ApplyResources(columnHeader4, "columnHeader4");
			// 
			// RecordOptionsTextBox1
			// 
			resources.ApplyResources(RecordOptionsTextBox1, "RecordOptionsTextBox1");
			RecordOptionsTextBox1.Name = "RecordOptionsTextBox1";
			RecordOptionsTextBox1.Leave += new System.EventHandler(this.RecordOptionsTextBox1_Leave);
			// 
			// RecordOptionsListView
			// 
			RecordOptionsListView.CheckBoxes = true;
			RecordOptionsListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            columnHeader5,
            columnHeader6,
            columnHeader7});
			RecordOptionsListView.FullRowSelect = true;
			RecordOptionsListView.GridLines = true;
			RecordOptionsListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			RecordOptionsListView.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("RecordOptionsListView.Items"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("RecordOptionsListView.Items1"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("RecordOptionsListView.Items2"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("RecordOptionsListView.Items3"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("RecordOptionsListView.Items4"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("RecordOptionsListView.Items5")))});
			resources.ApplyResources(RecordOptionsListView, "RecordOptionsListView");
			RecordOptionsListView.MultiSelect = false;
			RecordOptionsListView.Name = "RecordOptionsListView";
			RecordOptionsListView.UseCompatibleStateImageBehavior = false;
			RecordOptionsListView.View = System.Windows.Forms.View.Details;
			RecordOptionsListView.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.RecordOptionsListView_ItemChecked);
			RecordOptionsListView.Click += new System.EventHandler(this.RecordOptionsListView_Click);
			// 
			// columnHeader5
			// 
			resources.ApplyResources(columnHeader5, "columnHeader5");
			// 
			// columnHeader7
			// 
			resources.ApplyResources(columnHeader7, "columnHeader7");
			// 
			// LngtabPage1
			// 
			LngtabPage1.Controls.Add(label32);
			LngtabPage1.Controls.Add(groupBox6);
			LngtabPage1.Controls.Add(groupBox5);
			resources.ApplyResources(LngtabPage1, "LngtabPage1");
			LngtabPage1.Name = "LngtabPage1";
			LngtabPage1.UseVisualStyleBackColor = true;
			// 
			// label32
			// 
			resources.ApplyResources(label32, "label32");
			label32.Name = "label32";
			// 
			// groupBox6
			// 
			groupBox6.Controls.Add(label29);
			groupBox6.Controls.Add(label30);
			groupBox6.Controls.Add(LnbSubtitleComboBox2);
			groupBox6.Controls.Add(LnbSubtitleComboBox3);
			groupBox6.Controls.Add(label31);
			groupBox6.Controls.Add(LnbSubtitleComboBox1);
			resources.ApplyResources(groupBox6, "groupBox6");
			groupBox6.Name = "groupBox6";
			groupBox6.TabStop = false;
			// 
			// label29
			// 
			resources.ApplyResources(label29, "label29");
			label29.Name = "label29";
			// 
			// label30
			// 
			resources.ApplyResources(label30, "label30");
			label30.Name = "label30";
			// 
			// LnbSubtitleComboBox2
			// 
			LnbSubtitleComboBox2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			LnbSubtitleComboBox2.FormattingEnabled = true;
			resources.ApplyResources(LnbSubtitleComboBox2, "LnbSubtitleComboBox2");
			LnbSubtitleComboBox2.Name = "LnbSubtitleComboBox2";
			LnbSubtitleComboBox2.Sorted = true;
			// 
			// LnbSubtitleComboBox3
			// 
			LnbSubtitleComboBox3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			LnbSubtitleComboBox3.FormattingEnabled = true;
			resources.ApplyResources(LnbSubtitleComboBox3, "LnbSubtitleComboBox3");
			LnbSubtitleComboBox3.Name = "LnbSubtitleComboBox3";
			LnbSubtitleComboBox3.Sorted = true;
			// 
			// label31
			// 
			resources.ApplyResources(label31, "label31");
			label31.Name = "label31";
			// 
			// LnbSubtitleComboBox1
			// 
			LnbSubtitleComboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			LnbSubtitleComboBox1.FormattingEnabled = true;
			resources.ApplyResources(LnbSubtitleComboBox1, "LnbSubtitleComboBox1");
			LnbSubtitleComboBox1.Name = "LnbSubtitleComboBox1";
			LnbSubtitleComboBox1.Sorted = true;
			// 
			// groupBox5
			// 
			groupBox5.Controls.Add(label28);
			groupBox5.Controls.Add(label27);
			groupBox5.Controls.Add(LnbAudioComboBox2);
			groupBox5.Controls.Add(LnbAudioComboBox3);
			groupBox5.Controls.Add(label26);
			groupBox5.Controls.Add(LnbAudioComboBox1);
			resources.ApplyResources(groupBox5, "groupBox5");
			groupBox5.Name = "groupBox5";
			groupBox5.TabStop = false;
			// 
			// label28
			// 
			resources.ApplyResources(label28, "label28");
			label28.Name = "label28";
			// 
			// label27
			// 
			resources.ApplyResources(label27, "label27");
			label27.Name = "label27";
			// 
			// LnbAudioComboBox2
			// 
			LnbAudioComboBox2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			LnbAudioComboBox2.FormattingEnabled = true;
			resources.ApplyResources(LnbAudioComboBox2, "LnbAudioComboBox2");
			LnbAudioComboBox2.Name = "LnbAudioComboBox2";
			LnbAudioComboBox2.Sorted = true;
			// 
			// LnbAudioComboBox3
			// 
			LnbAudioComboBox3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			LnbAudioComboBox3.FormattingEnabled = true;
			resources.ApplyResources(LnbAudioComboBox3, "LnbAudioComboBox3");
			LnbAudioComboBox3.Name = "LnbAudioComboBox3";
			LnbAudioComboBox3.Sorted = true;
			// 
			// label26
			// 
			resources.ApplyResources(label26, "label26");
			label26.Name = "label26";
			// 
			// LnbAudioComboBox1
			// 
			LnbAudioComboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			LnbAudioComboBox1.FormattingEnabled = true;
			resources.ApplyResources(LnbAudioComboBox1, "LnbAudioComboBox1");
			LnbAudioComboBox1.Name = "LnbAudioComboBox1";
			LnbAudioComboBox1.Sorted = true;
			// 
			// EpgtabPage1
			// 
			EpgtabPage1.Controls.Add(AutoUdateUpdateFiles);
			EpgtabPage1.Controls.Add(AutoUpdatebutton1);
			EpgtabPage1.Controls.Add(AutoUpdateNotification);
			EpgtabPage1.Controls.Add(groupBox11);
			resources.ApplyResources(EpgtabPage1, "EpgtabPage1");
			EpgtabPage1.Name = "EpgtabPage1";
			EpgtabPage1.UseVisualStyleBackColor = true;
			// 
			// AutoUdateUpdateFiles
			// 
			resources.ApplyResources(AutoUdateUpdateFiles, "AutoUdateUpdateFiles");
			AutoUdateUpdateFiles.Name = "AutoUdateUpdateFiles";
			AutoUdateUpdateFiles.UseVisualStyleBackColor = true;
			// 
			// AutoUpdatebutton1
			// 
			resources.ApplyResources(AutoUpdatebutton1, "AutoUpdatebutton1");
			AutoUpdatebutton1.Name = "AutoUpdatebutton1";
			AutoUpdatebutton1.UseVisualStyleBackColor = true;
			AutoUpdatebutton1.Click += new System.EventHandler(this.AutoUpdatebutton1_Click);
			// 
			// AutoUpdateNotification
			// 
			resources.ApplyResources(AutoUpdateNotification, "AutoUpdateNotification");
			AutoUpdateNotification.Name = "AutoUpdateNotification";
			AutoUpdateNotification.UseVisualStyleBackColor = true;
            // 
			// groupBox11
			// 
			groupBox11.Controls.Add(EpgChannelsButton2);
			groupBox11.Controls.Add(label44);
			groupBox11.Controls.Add(label45);
			groupBox11.Controls.Add(HeaderLabel1);
			groupBox11.Controls.Add(label43);
			groupBox11.Controls.Add(EpgUpdateLink3textBox1);
			groupBox11.Controls.Add(label42);
			groupBox11.Controls.Add(EpgUpdateLink2textBox1);
			groupBox11.Controls.Add(label40);
			groupBox11.Controls.Add(EpgUpdateLink1textBox1);
			resources.ApplyResources(groupBox11, "groupBox11");
			groupBox11.Name = "groupBox11";
			groupBox11.TabStop = false;
			// 
			// EpgChannelsButton2
			// 
			resources.ApplyResources(EpgChannelsButton2, "EpgChannelsButton2");
			EpgChannelsButton2.Name = "EpgChannelsButton2";
			EpgChannelsButton2.UseVisualStyleBackColor = true;
			EpgChannelsButton2.Click += new System.EventHandler(this.EpgChannelsButton2_Click);
			// 
			// label44
			// 
			resources.ApplyResources(label44, "label44");
			label44.Name = "label44";
			// 
			// label45
			// 
			resources.ApplyResources(label45, "label45");
			label45.Name = "label45";
			// 
			// HeaderLabel1
			// 
			resources.ApplyResources(HeaderLabel1, "HeaderLabel1");
			HeaderLabel1.Name = "HeaderLabel1";
			// 
			// label43
			// 
			resources.ApplyResources(label43, "label43");
			label43.Name = "label43";
			// 
			// EpgUpdateLink3textBox1
			// 
			resources.ApplyResources(EpgUpdateLink3textBox1, "EpgUpdateLink3textBox1");
			EpgUpdateLink3textBox1.Name = "EpgUpdateLink3textBox1";
			// 
			// label42
			// 
			resources.ApplyResources(label42, "label42");
			label42.Name = "label42";
			// 
			// EpgUpdateLink2textBox1
			// 
			resources.ApplyResources(EpgUpdateLink2textBox1, "EpgUpdateLink2textBox1");
			EpgUpdateLink2textBox1.Name = "EpgUpdateLink2textBox1";
			// 
			// label40
			// 
			resources.ApplyResources(label40, "label40");
			label40.Name = "label40";
			// 
			// EpgUpdateLink1textBox1
			// 
			resources.ApplyResources(EpgUpdateLink1textBox1, "EpgUpdateLink1textBox1");
			EpgUpdateLink1textBox1.Name = "EpgUpdateLink1textBox1";
			// 
			// SchedulerTabPage1
			// 
			SchedulerTabPage1.Controls.Add(SchedulerGroupBox);
			SchedulerTabPage1.Controls.Add(SleepTimerGroupBox);
			resources.ApplyResources(SchedulerTabPage1, "SchedulerTabPage1");
			SchedulerTabPage1.Name = "SchedulerTabPage1";
			SchedulerTabPage1.UseVisualStyleBackColor = true;
			// 
			// SchedulerGroupBox
			// 
			SchedulerGroupBox.Controls.Add(SchedulerAdditionTimeDTP);
			SchedulerGroupBox.Controls.Add(label50);
			resources.ApplyResources(SchedulerGroupBox, "SchedulerGroupBox");
			SchedulerGroupBox.Name = "SchedulerGroupBox";
			SchedulerGroupBox.TabStop = false;
			// 
			// SchedulerAdditionTimeDTP
			// 
			SchedulerAdditionTimeDTP.Format = System.Windows.Forms.DateTimePickerFormat.Time;
			resources.ApplyResources(SchedulerAdditionTimeDTP, "SchedulerAdditionTimeDTP");
			SchedulerAdditionTimeDTP.Name = "SchedulerAdditionTimeDTP";
			SchedulerAdditionTimeDTP.ShowUpDown = true;
			// 
			// label50
			// 
			resources.ApplyResources(label50, "label50");
			label50.Name = "label50";
			// 
			// SleepTimerGroupBox
			// 
			SleepTimerGroupBox.Controls.Add(label55);
			SleepTimerGroupBox.Controls.Add(label54);
			SleepTimerGroupBox.Controls.Add(SleepTimerMinDelayTextBox1);
			SleepTimerGroupBox.Controls.Add(label53);
			SleepTimerGroupBox.Controls.Add(label52);
			SleepTimerGroupBox.Controls.Add(label51);
			SleepTimerGroupBox.Controls.Add(SleepTimerToTime);
			SleepTimerGroupBox.Controls.Add(SleepTimerFromTime);
			SleepTimerGroupBox.Controls.Add(SleepTimerCommandsComboBox1);
			SleepTimerGroupBox.Controls.Add(SleepTimerInIntervalRadioButton3);
			SleepTimerGroupBox.Controls.Add(SleepTimerEnabledRadioButton2);
			SleepTimerGroupBox.Controls.Add(SleepTimerDisabledRadioButton1);
			resources.ApplyResources(SleepTimerGroupBox, "SleepTimerGroupBox");
			SleepTimerGroupBox.Name = "SleepTimerGroupBox";
			SleepTimerGroupBox.TabStop = false;
			// 
			// label55
			// 
			resources.ApplyResources(label55, "label55");
			label55.Name = "label55";
			// 
			// label54
			// 
			resources.ApplyResources(label54, "label54");
			label54.Name = "label54";
			// 
			// SleepTimerMinDelayTextBox1
			// 
			resources.ApplyResources(SleepTimerMinDelayTextBox1, "SleepTimerMinDelayTextBox1");
			SleepTimerMinDelayTextBox1.Name = "SleepTimerMinDelayTextBox1";
			// 
			// label53
			// 
			resources.ApplyResources(label53, "label53");
			label53.Name = "label53";
			// 
			// label52
			// 
			resources.ApplyResources(label52, "label52");
			label52.Name = "label52";
			// 
			// label51
			// 
			resources.ApplyResources(label51, "label51");
			label51.Name = "label51";
			// 
			// SleepTimerToTime
			// 
			SleepTimerToTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
			resources.ApplyResources(SleepTimerToTime, "SleepTimerToTime");
			SleepTimerToTime.Name = "SleepTimerToTime";
			SleepTimerToTime.ShowUpDown = true;
			// 
			// SleepTimerFromTime
			// 
			SleepTimerFromTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
			resources.ApplyResources(SleepTimerFromTime, "SleepTimerFromTime");
			SleepTimerFromTime.Name = "SleepTimerFromTime";
			SleepTimerFromTime.ShowUpDown = true;
			// 
			// SleepTimerCommandsComboBox1
			// 
			SleepTimerCommandsComboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			SleepTimerCommandsComboBox1.FormattingEnabled = true;
			resources.ApplyResources(SleepTimerCommandsComboBox1, "SleepTimerCommandsComboBox1");
			SleepTimerCommandsComboBox1.Name = "SleepTimerCommandsComboBox1";
			// 
			// SleepTimerInIntervalRadioButton3
			// 
			resources.ApplyResources(SleepTimerInIntervalRadioButton3, "SleepTimerInIntervalRadioButton3");
			SleepTimerInIntervalRadioButton3.Name = "SleepTimerInIntervalRadioButton3";
			SleepTimerInIntervalRadioButton3.TabStop = true;
			SleepTimerInIntervalRadioButton3.UseVisualStyleBackColor = true;
			SleepTimerInIntervalRadioButton3.CheckedChanged += new System.EventHandler(this.SleepTimerInIntervalRadioButton3_CheckedChanged);
			// 
			// SleepTimerEnabledRadioButton2
			// 
			resources.ApplyResources(SleepTimerEnabledRadioButton2, "SleepTimerEnabledRadioButton2");
			SleepTimerEnabledRadioButton2.Name = "SleepTimerEnabledRadioButton2";
			SleepTimerEnabledRadioButton2.TabStop = true;
			SleepTimerEnabledRadioButton2.UseVisualStyleBackColor = true;
			SleepTimerEnabledRadioButton2.CheckedChanged += new System.EventHandler(this.SleepTimerInIntervalRadioButton3_CheckedChanged);
			// 
			// SleepTimerDisabledRadioButton1
			// 
			resources.ApplyResources(SleepTimerDisabledRadioButton1, "SleepTimerDisabledRadioButton1");
			SleepTimerDisabledRadioButton1.Name = "SleepTimerDisabledRadioButton1";
			SleepTimerDisabledRadioButton1.TabStop = true;
			SleepTimerDisabledRadioButton1.UseVisualStyleBackColor = true;
			SleepTimerDisabledRadioButton1.CheckedChanged += new System.EventHandler(this.SleepTimerInIntervalRadioButton3_CheckedChanged);
			// 
			// OthertabPage
			// 
			OthertabPage.Controls.Add(groupBox9n);
			OthertabPage.Controls.Add(label23);
			OthertabPage.Controls.Add(groupBox3);
			OthertabPage.Controls.Add(groupBox2);
			resources.ApplyResources(OthertabPage, "OthertabPage");
			OthertabPage.Name = "OthertabPage";
			OthertabPage.UseVisualStyleBackColor = true;
			// 
			// groupBox9n
			// 
			groupBox9n.Controls.Add(PlayTimePatParsern);
			groupBox9n.Controls.Add(ScanSdtForIptvn);
			groupBox9n.Controls.Add(PlayTimePmtParsern);
			groupBox9n.Controls.Add(label34n);
			groupBox9n.Controls.Add(DelayAfterSetTransponderTextBox1n);
			groupBox9n.Controls.Add(label33n);
			resources.ApplyResources(groupBox9n, "groupBox9n");
			groupBox9n.Name = "groupBox9n";
			groupBox9n.TabStop = false;
			// 
			// PlayTimePatParsern
			// 
			resources.ApplyResources(PlayTimePatParsern, "PlayTimePatParsern");
			PlayTimePatParsern.Name = "PlayTimePatParsern";
			PlayTimePatParsern.UseVisualStyleBackColor = true;
			// 
			// ScanSdtForIptvn
			// 
			resources.ApplyResources(ScanSdtForIptvn, "ScanSdtForIptvn");
			ScanSdtForIptvn.Name = "ScanSdtForIptvn";
			ScanSdtForIptvn.UseVisualStyleBackColor = true;
			// 
			// PlayTimePmtParsern
			// 
			resources.ApplyResources(PlayTimePmtParsern, "PlayTimePmtParsern");
			PlayTimePmtParsern.Name = "PlayTimePmtParsern";
			PlayTimePmtParsern.UseVisualStyleBackColor = true;
			PlayTimePmtParsern.CheckedChanged += new System.EventHandler(this.PlayTimePmtParsern_CheckedChanged);
			// 
			// label34n
			// 
			resources.ApplyResources(label34n, "label34n");
			label34n.Name = "label34n";
			// 
			// DelayAfterSetTransponderTextBox1n
			// 
			resources.ApplyResources(DelayAfterSetTransponderTextBox1n, "DelayAfterSetTransponderTextBox1n");
			DelayAfterSetTransponderTextBox1n.Name = "DelayAfterSetTransponderTextBox1n";
			// 
			// label33n
			// 
			resources.ApplyResources(label33n, "label33n");
			label33n.Name = "label33n";
			// 
			// label23
			// 
			resources.ApplyResources(label23, "label23");
			label23.Name = "label23";
			// 
			// groupBox3
			// 
			groupBox3.Controls.Add(RestoreWindowModecheckBox1);
			groupBox3.Controls.Add(ShowSplashWindowcheckBox1);
			groupBox3.Controls.Add(SetLastChannelCheckBox1);
			resources.ApplyResources(groupBox3, "groupBox3");
			groupBox3.Name = "groupBox3";
			groupBox3.TabStop = false;
			// 
			// RestoreWindowModecheckBox1
			// 
			resources.ApplyResources(RestoreWindowModecheckBox1, "RestoreWindowModecheckBox1");
			RestoreWindowModecheckBox1.Name = "RestoreWindowModecheckBox1";
			RestoreWindowModecheckBox1.UseVisualStyleBackColor = true;
			// 
			// ShowSplashWindowcheckBox1
			// 
			resources.ApplyResources(ShowSplashWindowcheckBox1, "ShowSplashWindowcheckBox1");
			ShowSplashWindowcheckBox1.Name = "ShowSplashWindowcheckBox1";
			ShowSplashWindowcheckBox1.UseVisualStyleBackColor = true;
			// 
			// SetLastChannelCheckBox1
			// 
			resources.ApplyResources(SetLastChannelCheckBox1, "SetLastChannelCheckBox1");
			SetLastChannelCheckBox1.Name = "SetLastChannelCheckBox1";
			SetLastChannelCheckBox1.UseVisualStyleBackColor = true;
			// 
			// groupBox2
			// 
			groupBox2.Controls.Add(ShowRecordedFilesCheckBox1);
			groupBox2.Controls.Add(MuteOnMinimizecheckBox1);
			groupBox2.Controls.Add(ParseTeletextAlltime);
			groupBox2.Controls.Add(EnableCIcheckBox1);
			groupBox2.Controls.Add(ShowIconInTaskBar);
			groupBox2.Controls.Add(label22);
			groupBox2.Controls.Add(PrioritycomboBox);
			groupBox2.Controls.Add(UseOneCPUcheckBox1);
			groupBox2.Controls.Add(MinimizeTrayBarCheckBox);
			groupBox2.Controls.Add(RefreshChHannelIfLoastSignalcheckBox1);
			groupBox2.Controls.Add(DisableScreenSaverCheckBox);
			groupBox2.Controls.Add(SingleClickChnnalSelectCheckBox);
			resources.ApplyResources(groupBox2, "groupBox2");
			groupBox2.Name = "groupBox2";
			groupBox2.TabStop = false;
			// 
			// ShowRecordedFilesCheckBox1
			// 
			resources.ApplyResources(ShowRecordedFilesCheckBox1, "ShowRecordedFilesCheckBox1");
			ShowRecordedFilesCheckBox1.Name = "ShowRecordedFilesCheckBox1";
			ShowRecordedFilesCheckBox1.UseVisualStyleBackColor = true;
			// 
			// MuteOnMinimizecheckBox1
			// 
			resources.ApplyResources(MuteOnMinimizecheckBox1, "MuteOnMinimizecheckBox1");
			MuteOnMinimizecheckBox1.Name = "MuteOnMinimizecheckBox1";
			MuteOnMinimizecheckBox1.UseVisualStyleBackColor = true;
			// 
			// ParseTeletextAlltime
			// 
			resources.ApplyResources(ParseTeletextAlltime, "ParseTeletextAlltime");
			ParseTeletextAlltime.Name = "ParseTeletextAlltime";
			ParseTeletextAlltime.UseVisualStyleBackColor = true;
			// 
			// EnableCIcheckBox1
			// 
			resources.ApplyResources(EnableCIcheckBox1, "EnableCIcheckBox1");
			EnableCIcheckBox1.Name = "EnableCIcheckBox1";
			EnableCIcheckBox1.UseVisualStyleBackColor = true;
			// 
			// ShowIconInTaskBar
			// 
			resources.ApplyResources(ShowIconInTaskBar, "ShowIconInTaskBar");
			ShowIconInTaskBar.Name = "ShowIconInTaskBar";
			ShowIconInTaskBar.UseVisualStyleBackColor = true;
			// 
			// label22
			// 
			resources.ApplyResources(label22, "label22");
			label22.Name = "label22";
			// 
			// PrioritycomboBox
			// 
			PrioritycomboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			PrioritycomboBox.FormattingEnabled = true;
			PrioritycomboBox.Items.AddRange(new object[] {
            resources.GetString("PrioritycomboBox.Items"),
            resources.GetString("PrioritycomboBox.Items1"),
            resources.GetString("PrioritycomboBox.Items2"),
            resources.GetString("PrioritycomboBox.Items3"),
            resources.GetString("PrioritycomboBox.Items4"),
            resources.GetString("PrioritycomboBox.Items5")});
			resources.ApplyResources(PrioritycomboBox, "PrioritycomboBox");
			PrioritycomboBox.Name = "PrioritycomboBox";
			// 
			// UseOneCPUcheckBox1
			// 
			resources.ApplyResources(UseOneCPUcheckBox1, "UseOneCPUcheckBox1");
			UseOneCPUcheckBox1.Name = "UseOneCPUcheckBox1";
			UseOneCPUcheckBox1.UseVisualStyleBackColor = true;
			// 
			// MinimizeTrayBarCheckBox
			// 
			resources.ApplyResources(MinimizeTrayBarCheckBox, "MinimizeTrayBarCheckBox");
			MinimizeTrayBarCheckBox.Name = "MinimizeTrayBarCheckBox";
			MinimizeTrayBarCheckBox.UseVisualStyleBackColor = true;
			// 
			// RefreshChHannelIfLoastSignalcheckBox1
			// 
			resources.ApplyResources(RefreshChHannelIfLoastSignalcheckBox1, "RefreshChHannelIfLoastSignalcheckBox1");
			RefreshChHannelIfLoastSignalcheckBox1.Name = "RefreshChHannelIfLoastSignalcheckBox1";
			RefreshChHannelIfLoastSignalcheckBox1.UseVisualStyleBackColor = true;
			// 
			// DisableScreenSaverCheckBox
			// 
			resources.ApplyResources(DisableScreenSaverCheckBox, "DisableScreenSaverCheckBox");
			DisableScreenSaverCheckBox.Name = "DisableScreenSaverCheckBox";
			DisableScreenSaverCheckBox.UseVisualStyleBackColor = true;
			// 
			// SingleClickChnnalSelectCheckBox
			// 
			resources.ApplyResources(SingleClickChnnalSelectCheckBox, "SingleClickChnnalSelectCheckBox");
			SingleClickChnnalSelectCheckBox.Name = "SingleClickChnnalSelectCheckBox";
			SingleClickChnnalSelectCheckBox.UseVisualStyleBackColor = true;
			// 
			// DefaultButton
			// 
			resources.ApplyResources(DefaultButton, "DefaultButton");
			DefaultButton.Name = "DefaultButton";
			DefaultButton.UseVisualStyleBackColor = true;
			DefaultButton.Click += new System.EventHandler(this.DefaultButton_Click);
			// 
			// OkButton
			// 
			OkButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			resources.ApplyResources(OkButton, "OkButton");
			OkButton.Name = "OkButton";
			OkButton.UseVisualStyleBackColor = true;
			OkButton.Click += new System.EventHandler(this.OkButton_Click);
			// 
			// CancelNutton
			// 
			CancelNutton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(CancelNutton, "CancelNutton");
			CancelNutton.Name = "CancelNutton";
			CancelNutton.UseVisualStyleBackColor = true;
			// 
			// AudioVideoSettingsForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(CancelNutton);
			this.Controls.Add(OkButton);
            this.Controls.Add(DefaultButton);
			this.Controls.Add(tabControl1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AudioVideoSettingsForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Shown += new System.EventHandler(this.AudioVideoSettingsDialogOnShown);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormClosing);
			this.tabControl1.ResumeLayout(false);
			this.MainTabPage.ResumeLayout(false);
			this.InterfaceModeGroupBox9.ResumeLayout(false);
			this.InterfaceModeGroupBox9.PerformLayout();
			VideoTabPage1.ResumeLayout(false);
			VideoTabPage1.PerformLayout();
			GeometricalAdjGroupBox9.ResumeLayout(false);
			GeometricalAdjGroupBox9.PerformLayout();
			PictureAdjustmentPanel.ResumeLayout(false);
			PictureAdjustmentPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(HueTrackBar)).EndInit();
			((System.ComponentModel.ISupportInitialize)(pictureBox4)).EndInit();
			((System.ComponentModel.ISupportInitialize)(ColorITrackBar)).EndInit();
			((System.ComponentModel.ISupportInitialize)(pictureBox3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(ContrastTrackBar)).EndInit();
			((System.ComponentModel.ISupportInitialize)(pictureBox2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(BrightnessTrackBar)).EndInit();
			((System.ComponentModel.ISupportInitialize)(pictureBox1)).EndInit();
			AudioTabPage.ResumeLayout(false);
			AudioTabPage.PerformLayout();
			OSDtabPage.ResumeLayout(false);
			OSDtabPage.PerformLayout();
			groupBox10.ResumeLayout(false);
			groupBox10.PerformLayout();
			groupBox4.ResumeLayout(false);
			groupBox4.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(OSDIntervalNumericUpDown1)).EndInit();
			TimeShifttabPage.ResumeLayout(false);
			groupBox8.ResumeLayout(false);
			groupBox8.PerformLayout();
			BufferPanel1.ResumeLayout(false);
			BufferPanel1.PerformLayout();
			RecordTabPage.ResumeLayout(false);
			RecordTabPage.PerformLayout();
			LngtabPage1.ResumeLayout(false);
			LngtabPage1.PerformLayout();
			groupBox6.ResumeLayout(false);
			groupBox6.PerformLayout();
			groupBox5.ResumeLayout(false);
			groupBox5.PerformLayout();
			EpgtabPage1.ResumeLayout(false);
			EpgtabPage1.PerformLayout();
			groupBox11.ResumeLayout(false);
			groupBox11.PerformLayout();
			SchedulerTabPage1.ResumeLayout(false);
			SchedulerGroupBox.ResumeLayout(false);
			SchedulerGroupBox.PerformLayout();
			SleepTimerGroupBox.ResumeLayout(false);
			SleepTimerGroupBox.PerformLayout();
			OthertabPage.ResumeLayout(false);
			OthertabPage.PerformLayout();
			groupBox9n.ResumeLayout(false);
			groupBox9n.PerformLayout();
			groupBox3.ResumeLayout(false);
			groupBox3.PerformLayout();
			groupBox2.ResumeLayout(false);
			groupBox2.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion

        //--------------------------------------------------------------------
        private string RecordFormatToString(bool bIsMp3, Settings.ERecordFormat fr)
        {
            // Maps a record format to the text shown in the record format column and its in-place
            // combo box.
            switch (fr)
            {
                case Settings.ERecordFormat.Mpeg2ts: return "Mpeg2ts (*.mpg, *.m2t)";
                case Settings.ERecordFormat.Transport: return "Transport (*.ts)";
                // The Mpeg2 suffix is dropped when bIsMp3 is true; RecordFormatsListView1_Click
                // passes iItem >= 3, so for row id 1 this gives "Transcoded (Mpeg2)" and for row
                // id 3 just "Transcoded".
                case Settings.ERecordFormat.Transcode: return "Transcoded" + (bIsMp3 ? "" : " (Mpeg2)");
                case Settings.ERecordFormat.Raw: return "Raw";
                case Settings.ERecordFormat.Streaming: return "Streaming";
            }
            // Any format not listed above yields an empty string.
            return "";
        }
        //--------------------------------------------------------------------
        private void UpdateRecordFormatVideoCodecs()
        {
            // Keeps the third column of every record format row in step with its format: a "..."
            // cell appears only for transcoded rows whose id is below 3.
            for (int i = 0; i < RecordFormatsListView1.Items.Count; i++)
            {
                // The item's Tag holds its integer row id, the same number used to index
                // m_RecFomatMatrix and m_RecordTranscoderSettings.
                int p = (int)RecordFormatsListView1.Items[i].Tag;
                // The second column's Tag holds the chosen record format, set when the in-place
                // combo box is committed.
                Settings.ERecordFormat crf = (Settings.ERecordFormat)RecordFormatsListView1.Items[i].SubItems[1].Tag;
                // Only row ids 0, 1 and 2 can have transcoder settings; the internet rows (ids 3
                // and 4) never get the "..." cell.
                bool b = (crf == Settings.ERecordFormat.Transcode) && (p < 3);
                // A non-null Tag on the third column marks the "..." cell, and
                // RecordFormatsListView1_Click opens the transcoder dialog only when it is set.
                bool bIsTagSet = (RecordFormatsListView1.Items[i].SubItems[2].Tag != null);
                // Only rows whose displayed state differs from the required one are rewritten.
                if (b != bIsTagSet)
                {
                    if (b)
                    {
                        RecordFormatsListView1.Items[i].SubItems[2].Text = "...";
                        RecordFormatsListView1.Items[i].SubItems[2].Tag = true;
                    }
                    else
                    {
                        RecordFormatsListView1.Items[i].SubItems[2].Text = "";
                        RecordFormatsListView1.Items[i].SubItems[2].Tag = null;
                    }
                }
            }
        }
        //--------------------------------------------------------------------
		public AudioVideoSettingsForm()
		{
            // Parallel arrays with four entries each: the name at a position describes the codec
            // type at the same position.
            m_VideoRendersNames = new string[] { "Render", "Mpeg2 Elementary", "h.264", "VC-1" };
            m_VideoRendersType = new Settings.EVideoCodecType[] { 
                Settings.EVideoCodecType.Render, 
                Settings.EVideoCodecType.Mpeg2Es,
                Settings.EVideoCodecType.h264, 
                Settings.EVideoCodecType.Wmv
            };
            // Default row positions for a full five-row list; RecordFormat_Mpeg2 keeps its default
            // of 0.
            RecordFormat_h264 = 1; RecordFormat_Radio = 2; RecordFormat_InternetTV = 3; RecordFormat_InternetRadio = 4;
            // One transcoder settings slot for each of the five record format row ids.
            m_RecordTranscoderSettings = new Settings[5];
			// Formats offered for each record format row id, in combo box order; a combo index
			// selects within the row, so row id 1 with index 1 gives Transcode.
			m_RecFomatMatrix = new Settings.ERecordFormat[][] { 
                new Settings.ERecordFormat[] { Settings.ERecordFormat.Transport, Settings.ERecordFormat.Raw, Settings.ERecordFormat.Transcode, Settings.ERecordFormat.Mpeg2ts},
                new Settings.ERecordFormat[] { Settings.ERecordFormat.Transport, Settings.ERecordFormat.Transcode, Settings.ERecordFormat.Mpeg2ts},
                new Settings.ERecordFormat[] { Settings.ERecordFormat.Transport, Settings.ERecordFormat.Mpeg2ts},
                new Settings.ERecordFormat[] { Settings.ERecordFormat.Transcode},
                new Settings.ERecordFormat[] { Settings.ERecordFormat.Streaming}
            };
            // Six priority classes, the same count and order as the six PrioritycomboBox entries.
            m_prArray = new ProcessPriorityClass[] { 
                ProcessPriorityClass.Idle, ProcessPriorityClass.BelowNormal, ProcessPriorityClass.Normal,
                ProcessPriorityClass.AboveNormal, ProcessPriorityClass.High, ProcessPriorityClass.RealTime
            };
			// Four sleep timer actions indexed in the same way as the sleep timer command choices.
			m_SleepTimerActions = new SleepTimer.SleepTimerAction[] { SleepTimer.SleepTimerAction.None, 
				SleepTimer.SleepTimerAction.Standby, SleepTimer.SleepTimerAction.Hibernate, SleepTimer.SleepTimerAction.Shutdown
			};
            //
			InitializeComponent();
            //
            m_PageIndex_Main = tabControl1.TabPages.IndexOf(MainTabPage);
            // Each IndexOf runs while every page is still in the tab control, so the stored values
            // follow the order the pages were added, 0 to 9.
            m_PageIndex_Video = tabControl1.TabPages.IndexOf(VideoTabPage1);
            m_PageIndex_Audio = tabControl1.TabPages.IndexOf(AudioTabPage);
            m_PageIndex_OSD = tabControl1.TabPages.IndexOf(OSDtabPage);
            m_PageIndex_Timeshift = tabControl1.TabPages.IndexOf(TimeShifttabPage);
            m_PageIndex_Record = tabControl1.TabPages.IndexOf(RecordTabPage);
            m_PageIndex_Languages = tabControl1.TabPages.IndexOf(LngtabPage1);
            m_PageIndex_EPG = tabControl1.TabPages.IndexOf(EpgtabPage1);
            m_PageIndex_Scheduler = tabControl1.TabPages.IndexOf(SchedulerTabPage1);
            m_PageIndex_Other = tabControl1.TabPages.IndexOf(OthertabPage);
            //
            if (Form1.s_This.m_InternetTvDeviceState == Form1.EInternetTvDevicesState.EnabledTvOnly)
            {
                // The higher position is removed first so the lower one still points at its
                // intended row; removing 4 and then 3 drops both internet rows.
                RecordFormatsListView1.Items.RemoveAt(RecordFormat_InternetRadio);
                RecordFormatsListView1.Items.RemoveAt(RecordFormat_InternetTV);
                RecordFormat_InternetTV = RecordFormat_InternetRadio = -1;
            }
            else if (Form1.s_This.m_InternetTvDeviceState == Form1.EInternetTvDevicesState.EnabledInternetOnly)
            {
                // Removal runs 2, 1, 0 for the same reason, taking away the three non-internet
                // rows.
                RecordFormatsListView1.Items.RemoveAt(RecordFormat_Radio);
                RecordFormatsListView1.Items.RemoveAt(RecordFormat_h264);
                RecordFormatsListView1.Items.RemoveAt(RecordFormat_Mpeg2); 
                // Removed rows are marked -1.
                RecordFormat_Mpeg2 = RecordFormat_h264 = RecordFormat_Radio = -1;
                // The two internet rows move up three places, from 3 and 4 to 0 and 1.
                RecordFormat_InternetTV -= 3; RecordFormat_InternetRadio -= 3;
            }
            //
            FormSkin.ApplyStyle(this);
		}
        //--------------------------------------------------------------------
        private Settings m_Settings;
        /// <summary>
        /// Video codec types listed in the same order as m_VideoRendersNames.
        /// </summary>
        private Settings.EVideoCodecType[] m_VideoRendersType;
        /// <summary>
        /// Display names for the entries of m_VideoRendersType.
        /// </summary>
        private string[] m_VideoRendersNames;
        /// <summary>
        /// Jagged table of allowed formats per record format row id, filled by the constructor.
        /// </summary>
        private Settings.ERecordFormat[][] m_RecFomatMatrix;
        /// <summary>
        /// Per-row transcoder settings replaced by the transcoder dialog on OK.
        /// </summary>
        private Settings[] m_RecordTranscoderSettings;
        //
        private ProcessPriorityClass[] m_prArray;
		/// <summary>
		/// Sleep timer actions in command list order.
		/// </summary>
		private SleepTimer.SleepTimerAction[] m_SleepTimerActions;
        //--------------------------------------------------------------------
        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            // Removes the handler added in AudioVideoSettingsDialogOnShown so the main form's
            // event stops calling into this closed dialog.
            ElmeVex.Form1.s_This.CheckUpdateEvent -= NotificationOnChange;
        }
        //--------------------------------------------------------------------
        private void AudioVideoSettingsDialogOnShown(object sender, System.EventArgs e)
        {
            // Settings are read on every showing, not in the constructor, so the dialog starts
            // from the saved state.
            m_Settings = Settings.Load();
            Form1.s_This.CheckUpdateEvent += this.NotificationOnChange;
            // The update button is enabled only when CheckUpdate returns false;
            // NotificationOnChange enables it again later.
            AutoUpdatebutton1.Enabled = !ElmeVex.Form1.s_This.CheckUpdate();
            // Remembers that the button began disabled so the first notification enables it
            // without a sound.
            if (!AutoUpdatebutton1.Enabled) m_bDisabledUpdateOnStart = true;

            // show/hide some settings depends on mode: simple/advanced
            if (!Form1.s_This.AppearStartControlVisisble())
            {
                // Simple mode replaces the name in the title with the application name, removes
                // the Video, Main and EPG pages and clears the main form's advanced mode flag.
                this.Text = this.Text.Replace("ElmeVex", Form1.s_This.ApplicationName);
                tabControl1.TabPages.Remove(VideoTabPage1);
                tabControl1.TabPages.Remove(MainTabPage);
                tabControl1.TabPages.Remove(EpgtabPage1);
                Form1.s_This.m_bAdvancedInterfaceMode = false;
            }
            // Runs after the page set has been adjusted for the current mode.
            PrepareInterface();
        }
        //--------------------------------------------------------------------
        private void OkButton_Click(object sender, System.EventArgs e)
        {
			// Order matters: controls are copied into m_Settings, which is then saved, and only
			// afterwards are the main form and sleep timer told to reload; OkButton's DialogResult
			// then closes the dialog.
			CopyStateToSettings();
			Settings.Save(m_Settings);
            Form1.s_This.OnChangeSettings();
			Form1.s_This.m_SleepTimer.OnChangeSettings();
            Form1.s_This.ApplySettings();
        }
        //--------------------------------------------------------------------
        // Save data slider in Settings class
        private void ColorAdjTrackBar_ValueChanged(object sender, System.EventArgs e)
        {
            // All four slider values are sent together whenever any one changes, so adjustments
            // take effect at once, before OK; each slider runs from 0 to 255.
            Settings.UpdateColorAdjustment(BrightnessTrackBar.Value, ContrastTrackBar.Value, ColorITrackBar.Value, HueTrackBar.Value);
        }
        //--------------------------------------------------------------------
        private void TSBufferRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            // When time shift is restricted, every buffer field below is disabled whatever mode is
            // selected.
            bool bEnabled = !Restrictions.IsRestricted(null, Restrictions.ERestriction.TimeShift);
            // The file name applies only to the in-file buffer, while size and minimum fill apply
            // to both the memory and file modes.
            TSBufferFileName.Enabled = bEnabled && TSBufferInFileRadioButton.Checked;
            TSBufferSize.Enabled = bEnabled && !TSBufferDisabledRadioButton.Checked;
            TSBufferMinBufferFull.Enabled = bEnabled && !TSBufferDisabledRadioButton.Checked;
        }
        //--------------------------------------------------------------------
        private void RecordDir1Button_Click(object sender, EventArgs e)
        {
            TextBox tb = null;
            // Both folder buttons share this handler and are told apart by control Name; any other
            // sender leaves tb null and nothing happens.
            switch (((Button)sender).Name)
            {
                case "RecordDir1Button": tb = RecordDir1TextBox; break;
                case "RecordDir2Button": tb = RecordDir2TextBox; break;
            }
            if (tb != null)
            {
                // The browser starts at the path already typed, and the text box changes only when
                // the user confirms with OK.
                RecordBrowserDialog1.SelectedPath = tb.Text;
                if (RecordBrowserDialog1.ShowDialog(this) == DialogResult.OK) tb.Text = RecordBrowserDialog1.SelectedPath;
            }
        }
        //--------------------------------------------------------------------
        private void SkinButtonOnClick(object sender, EventArgs e)
        {
            // The skin browser starts from the current skin; Cancel leaves m_OsdSkinName
            // unchanged.
            SkinBrowserForm dlg = new SkinBrowserForm(false);
            dlg.m_CurrentSkinFileName = m_OsdSkinName;
            if (dlg.ShowDialog(this) == DialogResult.OK) m_OsdSkinName = (dlg.m_CurrentSkinFileName == "" ? "Default" : dlg.m_CurrentSkinFileName);
        }
        //--------------------------------------------------------------------
        private void RecordFormatsListView1_Click(object sender, EventArgs e /*sender=ListView*/)
        {
            // Click does not carry coordinates, so the current mouse position is converted to list
            // view coordinates to find the clicked cell.
            Point lvp = RecordFormatsListView1.PointToClient(Control.MousePosition);
            ListViewItem item = RecordFormatsListView1.GetItemAt(lvp.X, lvp.Y);
            if (item != null)
            {
                int iItem = (int)item.Tag; // getting item integer identifier
                ListViewItem.ListViewSubItem subItem = item.GetSubItemAt(lvp.X, lvp.Y);
                if (subItem != null)
                {
                    // Third column: opens transcoder settings for this row id and keeps the edited
                    // copy only when the dialog returns OK.
                    if (item.SubItems.IndexOf(subItem) == 2)
                    {
                        if (subItem.Tag != null) // after clicking to "..." press the button to advanced settings
                        {
                            TranscoderSettingsForm f = new TranscoderSettingsForm();
                            f.m_Settings = m_RecordTranscoderSettings[iItem];
                            if (f.ShowDialog(this) == DialogResult.OK) m_RecordTranscoderSettings[iItem] = f.m_Settings;
                        }
                    }
                    // Second column: fills the overlay combo box with the formats allowed for this
                    // row id.
                    if (item.SubItems.IndexOf(subItem) == 1) // Clicked on record format item, need to create combo box
                    {
                        RecordFormatsComboBox.Items.Clear();
                        for (int i = 0; i < m_RecFomatMatrix[iItem].Length; i++)
                        {
                            RecordFormatsComboBox.Items.Add(RecordFormatToString(iItem >= 3, m_RecFomatMatrix[iItem][i]));
                        }
                        // 
                        RecordFormatsComboBox.Tag = item; // item - ListViewItem instance
                        // The combo box shares RecordTabPage with the list view, so the cell
                        // bounds (relative to the list) are shifted by the list's Left and Top,
                        // plus 2 pixels horizontally, to sit over the cell.
                        RecordFormatsComboBox.Text = subItem.Text;
                        RecordFormatsComboBox.Bounds = subItem.Bounds;
                        RecordFormatsComboBox.Location = new Point(RecordFormatsComboBox.Left + RecordFormatsListView1.Left + 2, RecordFormatsComboBox.Top + RecordFormatsListView1.Top);
                        RecordFormatsComboBox.Width += 2;
                        RecordFormatsComboBox.Visible = true;
                        RecordFormatsComboBox.Focus();
                    }
                }
            }
        }
        //--------------------------------------------------------------------
        private void RecordFormatsComboBox_Leave(object sender, EventArgs e /*sender=ComboBox*/)
        {
            // Commits the overlay combo box into the record format row saved in its Tag; without a
            // selection nothing is written and the combo box stays visible.
            ComboBox cb = (ComboBox)sender;
            if (cb.SelectedIndex >= 0)
            {
                ListViewItem item = (ListViewItem)cb.Tag;
                ListViewItem.ListViewSubItem subItem = item.SubItems[1];
                int iItem = (int)item.Tag;
                //
                subItem.Text = cb.Text;
                // The selected position maps into this row's matrix entry; with row id 0 and index
                // 2 the stored format is Transcode, and the refresh below then adds "..." to that
                // row.
                subItem.Tag = m_RecFomatMatrix[iItem][cb.SelectedIndex];
                cb.Visible = false;
                this.UpdateRecordFormatVideoCodecs();
            }
        }
        //--------------------------------------------------------------------
        private void MonitorsComboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The main-monitor-only option is available only when an entry after the first one in
            // the monitor list is selected.
            PictureOnlyOnMainMonitorCheckBox1.Enabled = MonitorsComboBox1.SelectedIndex > 0;
        }
        //--------------------------------------------------------------------
        private void SetAvComboBox(ComboBox comboBox, Settings.EAudioCodecType at)
        {
            // Selects the combo box entry whose text matches the codec type's description.
            Form1.s_This.ComboBoxSelect(comboBox, at.GetDescription());
        }
        //--------------------------------------------------------------------
        private Settings.EAudioCodecType GetAvComboBox(ComboBox comboBox)
        {
            Settings.EAudioCodecType at = default(Settings.EAudioCodecType);
            // Reverses SetAvComboBox: the shown text goes through GetOriginalString and is parsed
            // by InitFromString into a value that starts as the enum default.
            at.InitFromString(Form1.s_This.GetOriginalString(comboBox.Text));
            return at;
        }
        //--------------------------------------------------------------------
        private void AddToListView(ListViewItem item, Settings.ERecordType rt, Settings.ERecordOptions ro, string sSuffix, List<Settings.RecordOptionValue> valuesArr)
        {
            // Looks up the row of valuesArr matching this record type, option and suffix; -1 means
            // no match.
            int iValueInValues = FormRecordFormatToValue(rt, ro, sSuffix, valuesArr); // Get row for this option in the value matrix
            string sValueString = (iValueInValues >= 0) ? valuesArr[iValueInValues].value : ""; // If the option is found in the matrix, get it's string representation
            // 
            if (item.SubItems.Count > 1) item.SubItems[1].Text = sValueString; // Add to listview
            else item.SubItems.Add(sValueString);
            // The item's Tag keeps the found row, or -1, and the second column shows its value
            // text, or an empty string when there was no match.
            item.Tag = iValueInValues; // Store this option row in the value matrix
        }
        //--------------------------------------------------------------------
        private void OvComboBoxOnIndexChanged(object sender, System.EventArgs e/*sender=ComboBox*/)
        {
            // Shared by the video and audio codec combo boxes; it writes the chosen text and index
            // into the list item stored in the combo box's Tag.
            ComboBox cb = (ComboBox)sender;
            // Changes made while the combo box is hidden or has no target item are ignored, so
            // only an index change the user makes in the overlay updates a row.
            if ((cb.Tag != null) && cb.Visible)
            {
                ListViewItem item = (ListViewItem)cb.Tag;
                item.SubItems[1].Text = cb.Text;
                item.Tag = cb.SelectedIndex;
            }
            // Any index change closes the overlay.
            cb.Visible = false;
        }
        //--------------------------------------------------------------------
        private void OvComboBoxOnLeave(object sender, EventArgs e)
        {
            ComboBox cb = (ComboBox)sender;
            // Leaving the overlay closes it without writing anything to the list.
            cb.Visible = false;
        }
        //--------------------------------------------------------------------
        private void ResetColorAdjbutton1_Click(object sender, EventArgs e)
        {
            // 128 is the middle of the 0 to 255 range; each bar whose value actually changes fires
            // ValueChanged, which pushes the values to Settings.
            BrightnessTrackBar.Value = 128;
            ContrastTrackBar.Value = 128;
            ColorITrackBar.Value = 128;
            HueTrackBar.Value = 128;
        }
        //--------------------------------------------------------------------
        void SleepTimerInIntervalRadioButton3_CheckedChanged(object sender, EventArgs e)
        {
            // Shared by all three sleep timer radio buttons: the command and minimum delay are
            // editable in both enabled modes, the time range only in interval mode.
            SleepTimerCommandsComboBox1.Enabled = SleepTimerEnabledRadioButton2.Checked || SleepTimerInIntervalRadioButton3.Checked;
            SleepTimerMinDelayTextBox1.Enabled = SleepTimerCommandsComboBox1.Enabled;
            SleepTimerFromTime.Enabled = SleepTimerToTime.Enabled = SleepTimerInIntervalRadioButton3.Checked;
            SleepTimerToTime.Enabled = SleepTimerFromTime.Enabled;
        }
        //--------------------------------------------------------------------
        private void PrepareControls(bool b)
        {
            // b selects advanced mode; in internet-only device mode most recording controls stay
            // hidden even in advanced mode.
            bool bIsInternetDevicesEnabled = Form1.s_This.m_InternetTvDeviceState == Form1.EInternetTvDevicesState.EnabledInternetOnly;
            VideoCodecsListView1.Visible = b && !m_bIsHardMode;
            GeometricalAdjGroupBox9.Visible = b;
            this.labelMainDisplay.Visible = b;
            this.PictureOnlyOnMainMonitorCheckBox1.Visible = b;
            this.MonitorsComboBox1.Visible = b;
            // Whether the Audio page is present stands for all three pages that advanced mode
            // adds, so they are removed or inserted together.
            if (tabControl1.TabPages.IndexOf(AudioTabPage) >= 0)
            {
                if (!b)
                {
                    tabControl1.TabPages.Remove(AudioTabPage);
                    tabControl1.TabPages.Remove(OSDtabPage);
                    tabControl1.TabPages.Remove(SchedulerTabPage1);
                }
            }
            else if (b)
            {
                // Pages are reinserted at their saved positions in ascending order, Audio, OSD,
                // Scheduler, so each earlier insertion restores the positions the later ones
                // expect.
                tabControl1.TabPages.Insert(m_PageIndex_Audio, AudioTabPage);
                tabControl1.TabPages.Insert(m_PageIndex_OSD, OSDtabPage);
                tabControl1.TabPages.Insert(m_PageIndex_Scheduler, SchedulerTabPage1);
            }
			// Record options, the second folder and the format list are shown only in advanced
			// mode without internet-only devices.
			RecordOptionsListView.Visible = b && !bIsInternetDevicesEnabled;
            RemarkForRecordFormats.Visible = b && !bIsInternetDevicesEnabled;
            label5.Visible = b; label7.Visible = b; TSBufferVideoCacheSize.Visible = b;
            label4.Visible = b;  TSBufferMaxRecordSpeed.Visible = b;  label6.Visible = b;
			label17.Visible = b && !bIsInternetDevicesEnabled; label8_.Visible = b && !bIsInternetDevicesEnabled;
            label9_.Visible = b && !bIsInternetDevicesEnabled; RecordDir2TextBox.Visible = b && !bIsInternetDevicesEnabled;
            RecordDir2Button.Visible = b && !bIsInternetDevicesEnabled; RecordFormatsListView1.Visible = b && !bIsInternetDevicesEnabled;
            //
            groupBox3.Visible = b;
            groupBox9n.Visible = b;
            // The process priority, CI, teletext and other advanced options on the Other page hide
            // in simple mode.
            PrioritycomboBox.Visible = b; label22.Visible = b; MuteOnMinimizecheckBox1.Visible = b; EnableCIcheckBox1.Visible = b; UseOneCPUcheckBox1.Visible = b;
            RefreshChHannelIfLoastSignalcheckBox1.Visible = b; ParseTeletextAlltime.Visible = b; ShowRecordedFilesCheckBox1.Visible = b; ShowIconInTaskBar.Visible = b; label23.Visible = b;
        }
        //--------------------------------------------------------------------
        private void SetResourceStrategy(Form1.EResourceStrategy rs)
        {
            // The three checkboxes stay editable only under the Diversified strategy; the other
            // strategies force their values.
            UseAudioProcessorCheckBox1.Enabled = rs == Form1.EResourceStrategy.Diversified;
            PlayTimePmtParsern.Enabled = rs == Form1.EResourceStrategy.Diversified;
            ParseTeletextAlltime.Enabled = rs == Form1.EResourceStrategy.Diversified;

            // Performance forces teletext parsing, PMT parsing and the audio processor on.
            if (rs == Form1.EResourceStrategy.Performance)
            {
                ParseTeletextAlltime.Checked = true;
                PlayTimePmtParsern.Checked = true;
                UseAudioProcessorCheckBox1.Checked = true;
            }
            // UltraPerformance forces all three off.
            if (rs == Form1.EResourceStrategy.UltraPerformance)
            {
                ParseTeletextAlltime.Checked = false;
                PlayTimePmtParsern.Checked = false;
                UseAudioProcessorCheckBox1.Checked = false;
            }
        }
        //--------------------------------------------------------------------
        void InterfaceModeOnChanged(object sender, EventArgs e)
        {
            // Re-lays out pages and controls whenever either interface mode radio button changes.
            PrepareControls(AdvancedInterfaceModeRadioButton1.Checked);
        }
        //--------------------------------------------------------------------
        void ViewPrioritySelection(object sender, EventArgs e)
        {
            // Selects the Diversified strategy, unlocking the three strategy-controlled
            // checkboxes.
            SetResourceStrategy(Form1.EResourceStrategy.Diversified);
        }
        //--------------------------------------------------------------------
        void UltraPerPriorityOption(object sender, EventArgs e)
        {
            // Selects the Performance strategy, turning the three options on.
            SetResourceStrategy(Form1.EResourceStrategy.Performance);
        }
        //--------------------------------------------------------------------
        void HighSamplingPriorityOption(object sender, EventArgs e)
        {
            // Selects the UltraPerformance strategy, turning the three options off.
            SetResourceStrategy(Form1.EResourceStrategy.UltraPerformance);
        }
        //--------------------------------------------------------------------
        void UseAudioProcessorCheckBox1_CheckedChanged(object sender, EventArgs e)
        {
            // AGC can be changed only while the audio processor is turned on.
            AgcCheckBox1.Enabled = UseAudioProcessorCheckBox1.Checked;
        }
        //--------------------------------------------------------------------
        private void RecordOptionsListView_Click(object sender, EventArgs e/*sender=ListView*/)
        {
            // Only the split-by-size, split-by-time and minimum-size rows take a numeric value;
            // clicks on other rows are ignored.
            int[] limit = { RecordIndex_SplitBySize, RecordIndex_SplitByTime, RecordIndex_MinSize };
            Point lvp = RecordOptionsListView.PointToClient(Control.MousePosition);
            ListViewItem item = RecordOptionsListView.GetItemAt(lvp.X, lvp.Y);
            if ((item != null) && (Array.IndexOf(limit, item.Index) >= 0))
            {
                ListViewItem.ListViewSubItem subItem = item.GetSubItemAt(lvp.X, lvp.Y);
                if (subItem != null)
                {
                    if (item.SubItems.IndexOf(subItem) == 1)
                    {
                        // The text box keeps the target cell in its Tag and is positioned over the
                        // cell the same way as the record format combo box.
                        RecordOptionsTextBox1.Tag = subItem;
                        RecordOptionsTextBox1.Text = subItem.Text;
                        RecordOptionsTextBox1.Bounds = subItem.Bounds;
                        RecordOptionsTextBox1.Location = new Point(RecordOptionsTextBox1.Left + RecordOptionsListView.Left + 2, RecordOptionsTextBox1.Top + RecordOptionsListView.Top);
                        RecordOptionsTextBox1.Visible = true;
                        RecordOptionsTextBox1.Focus();
                    }
                }
            }
        }
        //--------------------------------------------------------------------
        private void RecordOptionsTextBox1_Leave(object sender, EventArgs e /*sender=TextBox*/)
        {
            TextBox tb = (TextBox)sender;
            ListViewItem.ListViewSubItem subItem = (ListViewItem.ListViewSubItem)tb.Tag;
            // Accept only numbers
            int iValue;
            // Text that does not parse becomes 0, so "abc" is stored as "0" and "15" stays "15".
            int.TryParse(tb.Text, out iValue);
            subItem.Text = iValue.ToString();
            tb.Visible = false;
        }
        //--------------------------------------------------------------------
        private void RecordOptionsListView_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            // When the list's Tag is true the trial check is skipped; the Tag must hold a bool,
            // since unboxing null throws.
            if (!(bool)RecordOptionsListView.Tag)
            {
                // Row 1, the all-audio-streams option, cannot be ticked while registration is
                // still in the InitRequired state.
                if ((e.Item.Index == 1) && (e.Item.Checked) && (ElmeVex.Form1.s_This.m_RegState == Form1.ERegState.InitRequired))
                {
                    if (MessageBox.Show(this,
                        Form1.TranslateString("This option is not available in trial mode. Need initialize your DVB-Dream registration file first.") +
                        "\r\n\r\n" +
                        Form1.TranslateString("Do you want to open web-site with DVB-Dream registration instructions now?"),
                        Form1.TranslateString("Information"), MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
                    {
                        try
                        {
                            // Starts dvbcontrolpanel.exe; any failure to launch is ignored.
                            System.Diagnostics.Process.Start("dvbcontrolpanel.exe");
                        }
                        catch { }
                    }
                    // Unticking fires ItemChecked again, but the Checked test fails then, so the
                    // prompt is not shown twice.
                    e.Item.Checked = false;
                    return;
                }
            }
        }
        //--------------------------------------------------------------------
        void PlayTimePmtParsern_CheckedChanged(object sender, EventArgs e)
        {
            // Same trial restriction for play-time PMT parsing; clearing Checked below re-enters
            // this handler, and the condition is then false.
            if (Form1.s_This.m_RegState == Form1.ERegState.InitRequired && PlayTimePmtParsern.Checked)
            {
                if (MessageBox.Show(this,
                        Form1.TranslateString("This option is not available in trial mode. Need initialize your DVB-Dream registration\r\nfile first.") +
                        "\r\n\r\n" +
                        Form1.TranslateString("Do you want to open web-site with DVB-Dream registration instructions now?"), 
                        Form1.TranslateString("Information"), 
                        MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
                {
                    try
                    {
                        System.Diagnostics.Process.Start("dvbcontrolpanel.exe");
                    }
                    catch
                    { }
                }
                PlayTimePmtParsern.Checked = false;
            }
        }
        //--------------------------------------------------------------------
        private void EnabledParentControlCheckBox1_CheckedChanged(object sender, EventArgs e)
        {
            // Turning parental control off requires the password; on failure the box is ticked
            // again, which re-enters this handler with Checked true and no prompt.
            if (!EnabledParentControlCheckBox1.Checked)
            {
                if (!EditStringForm.AskParentControlPassword(this, ""))
                {
                    EnabledParentControlCheckBox1.Checked = true;
                }
            }
            // The password and rating controls follow whichever state remains after the check.
            SetPcPasswordbutton1.Enabled = EnabledParentControlCheckBox1.Checked;
            ParentControlRatingCB.Enabled = EnabledParentControlCheckBox1.Checked;
        }
        //--------------------------------------------------------------------
        private void ParentControlRatingCB_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The rating threshold is the list index plus 3, so index 5 means threshold 8.
            int newRatingThr = ParentControlRatingCB.SelectedIndex + 3;
            // Only raising the threshold above the current one asks for the password; lowering it
            // does not.
            if (newRatingThr > Form1.s_This.m_ParentControl.GetRatingThr())
            {
                if (!EditStringForm.AskParentControlPassword(this, ""))
                {
                    // Going back to the current threshold fires this handler again with an equal
                    // value, so no second prompt appears.
                    ParentControlRatingCB.SelectedIndex = Form1.s_This.m_ParentControl.GetRatingThr() - 3;
                }
            }
        }
        //--------------------------------------------------------------------
        private void SetPcPasswordbutton1_Click(object sender, EventArgs e)
        {
            // Opens the password change dialog modally; its result is not checked here.
            ChangePasswordForm frm = new ChangePasswordForm();
            frm.ShowDialog(this);
        }
        //--------------------------------------------------------------------
        private void EpgChannelsButton2_Click(object sender, EventArgs e)
        {
            ChannelRelationsForm f = new ChannelRelationsForm(XmlTVChannelRelations.s_This);
            f.ShowDialog(this);
            // Channel relations are saved after the dialog closes, whatever result it returns.
            XmlTVChannelRelations.s_This.Save();
        }
        //--------------------------------------------------------------------
        private void NormalizeEpgInfo()
        {
            // Collects the non-empty link boxes in order, so boxes "A", "", "C" give the list [A,
            // C].
            List<string> links = new List<string>();
            if (EpgUpdateLink1textBox1.Text != "") links.Add(EpgUpdateLink1textBox1.Text);
            if (EpgUpdateLink2textBox1.Text != "") links.Add(EpgUpdateLink2textBox1.Text);
            if (EpgUpdateLink3textBox1.Text != "") links.Add(EpgUpdateLink3textBox1.Text);

            // A forced update is needed when the link count changes, when either update checkbox
            // differs from the main form's flags, or when any link differs at the same position.
            bool bNeedForceUpdate = links.Count != Form1.s_This.m_EpgLinks.Count;
            bNeedForceUpdate = bNeedForceUpdate || (AutoUpdateNotification.Checked != Form1.s_This.m_bNewVersionNotificationEnabled);
            bNeedForceUpdate = bNeedForceUpdate || (AutoUdateUpdateFiles.Checked != Form1.s_This.m_bUpdateFilesEnabled);
            // The main form's flags are overwritten only after the comparison above has used their
            // old values.
            Form1.s_This.m_bNewVersionNotificationEnabled = AutoUpdateNotification.Checked;
            Form1.s_This.m_bUpdateFilesEnabled = AutoUdateUpdateFiles.Checked;
            //
            for (int i = 0; !bNeedForceUpdate && (i < links.Count); i++)
            {
                bNeedForceUpdate = links[i] != Form1.s_This.m_EpgLinks[i];
            }
            // The new list replaces the main form's links whether or not it changed.
            Form1.s_This.m_EpgLinks = links;
            //
            if (bNeedForceUpdate)
            {
                // Resetting the last update time to MinValue before ForceUpdate makes the stored
                // time count as never updated.
                Form1.s_This.m_LastUpdateTime = DateTime.MinValue;
                Form1.s_This.ForceUpdate();
            }
        }
        //--------------------------------------------------------------------
        private void NotificationOnChange(object sender, System.EventArgs e)
        {
            // Called through the main form's CheckUpdateEvent; it re-enables the update button and
            // plays the exclamation sound unless the button had been disabled since the dialog
            // opened.
            AutoUpdatebutton1.Enabled = true;
            if (!m_bDisabledUpdateOnStart) System.Media.SystemSounds.Exclamation.Play();
            m_bDisabledUpdateOnStart = false;
        }
        //--------------------------------------------------------------------
        private void AutoUpdatebutton1_Click(object sender, EventArgs e)
        {
            // The button stays disabled until the next notification; the links are saved first so
            // StartUpdate uses the edited addresses.
            AutoUpdatebutton1.Enabled = false;
            m_bDisabledUpdateOnStart = false;
            NormalizeEpgInfo(); // save new links
            Form1.s_This.StartUpdate(true, false);
        }
    }
}
