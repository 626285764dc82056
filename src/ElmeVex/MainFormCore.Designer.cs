using System.Drawing;
using System.Windows.Forms;
using DaldeRix.Skins;

namespace ElmeVex
{
    partial class MainForm
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        internal SkinMenuStrip MainMenu;
        internal SkinToolStripMenuItem fileToolStripMenuItem, editToolStripMenuItem, viewToolStripMenuItem, navigationToolStripMenuItem,
            channelListToolStripMenuItem, serviceToolStripMenuItem, pluginsToolStripMenuItem, settingsToolStripMenuItem, helpToolStripMenuItem,
            defaultForSkinToolStripMenuItem, VideoPanelDefaultItemToolStripMenuItem, QuickPaneldefaultItemToolStripMenuItem;
        internal SkinContextMenuStrip AudioStreamsContextMenuStrip1, ChannelListContextMenu, MultiVideoWindowControlContextMenuStrip,
            QuickUrlFunctionscontextMenuStrip1, TrayContextMenuStrip1, TreeListContextMenuStrip, VideoPanelPopupMenu;

        internal SkinToolStrip ToolBar;
        internal SkinToolStripButton ToolButton3D, ToolButtonDiseq, ToolButtonEpg, ToolButtonFind, ToolButtonFullScreen, ToolButtonMosaic,
            ToolButtonOpenFile, ToolButtonOptions, ToolButtonPip, ToolButtonRecord, ToolButtonScheduler, ToolButtonScreenShot,
            ToolButtonSubtitle, ToolButtonTeletext, ToolButtonVod, ToolButtonWindowed;
        internal SkinToolStripSplitButton ToolButtonSubChannels, ToolButtonPrevChannel, ToolButtonNexhChannel;

        internal SkinPanel m_LeftPanel, NavigationPanel, EqualizarPanel, QuickUrlPanel, SoundControlPanel, MutePanel, StatusBarPanel, skinPanel1;
        internal ExtControlsPanel m_ExtControlsPanel;
        internal SkinSpliter skinSpliter1;
        internal SkinTabControl ChannelsTabControl, m_VideoTabControl;
        internal SkinTabPage skinTabPage1;

        internal SkinButton ChangeAudioTrackButton, EqualizerskinButton, MuteButton, NavigationFirstSectionButton, NavigationLastSectionButton,
            NavigationNextSectionButton, NavigationPrevSectionButton, NavigationOpenFileButton, NavigationPauseButton, NavigationStopButton,
            NavigationStatusDlgButton;
        internal SkinLabel NavigationTimeLabel;
        internal TimeshiftTrackBar NavigationTrackBar;
        internal SkinTrackBar VolumeTrackBar;

        internal SkinLabel StatusBar_ChannelCaption, StatusBar_ChannelIcon, StatusBar_ChannelStatus, StatusBar_EpgLine, StatusBar_RecordFree, StatusBar_RecordSize;
        internal SkinProgressBar StatusBar_Level, StatusBar_Quality;
        internal LoadingControl StatusBar_NetworkTrafficStatistic;

        internal ImageList ChannelTreeImageList, UpdateIndicatorImageList;
        internal ToolTip toolTip1;
        internal NotifyIcon TrayIcon1;
        private Timer MainTimer;

        static T Add<T>(Control parent, T c, DockStyle dock, string name) where T : Control
        {
            c.Name = name;
            c.Dock = dock;
            parent.Controls.Add(c);
            return c;
        }

        static T Item<T>(ToolStrip owner, T i, string name) where T : ToolStripItem
        {
            i.Name = name;
            owner.Items.Add(i);
            return i;
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            SuspendLayout();

            ChannelTreeImageList = new ImageList(components);
            UpdateIndicatorImageList = new ImageList(components);
            toolTip1 = new ToolTip(components);
            TrayIcon1 = new NotifyIcon(components);
            MainTimer = new Timer(components) { Interval = 1000 };
            MainTimer.Tick += MainTimer_Tick;

            AudioStreamsContextMenuStrip1 = new SkinContextMenuStrip();
            ChannelListContextMenu = new SkinContextMenuStrip();
            MultiVideoWindowControlContextMenuStrip = new SkinContextMenuStrip();
            QuickUrlFunctionscontextMenuStrip1 = new SkinContextMenuStrip();
            TrayContextMenuStrip1 = new SkinContextMenuStrip();
            TreeListContextMenuStrip = new SkinContextMenuStrip();
            VideoPanelPopupMenu = new SkinContextMenuStrip();
            defaultForSkinToolStripMenuItem = new SkinToolStripMenuItem { Name = "defaultForSkinToolStripMenuItem" };
            ChannelListContextMenu.Items.Add(defaultForSkinToolStripMenuItem);
            VideoPanelDefaultItemToolStripMenuItem = new SkinToolStripMenuItem { Name = "VideoPanelDefaultItemToolStripMenuItem" };
            VideoPanelPopupMenu.Items.Add(VideoPanelDefaultItemToolStripMenuItem);
            QuickPaneldefaultItemToolStripMenuItem = new SkinToolStripMenuItem { Name = "QuickPaneldefaultItemToolStripMenuItem" };
            QuickUrlFunctionscontextMenuStrip1.Items.Add(QuickPaneldefaultItemToolStripMenuItem);
            TrayIcon1.ContextMenuStrip = TrayContextMenuStrip1;
            TrayIcon1.Text = Text;
            TrayIcon1.Icon = Icon;
            TrayIcon1.DoubleClick += (o, e) => UIApi._m?.ActionList_RestoreFromMinizidIfNeed();

            // video area first: Fill must be added before the docked panels around it
            m_VideoTabControl = Add(this, new SkinTabControl(), DockStyle.Fill, "m_VideoTabControl");
            m_VideoTabControl.Selected += m_VideoTabControl_Selected;

            m_LeftPanel = Add(this, new SkinPanel(), DockStyle.Left, "m_LeftPanel");
            m_LeftPanel.Width = 250;
            ChannelsTabControl = Add(m_LeftPanel, new SkinTabControl(), DockStyle.Fill, "ChannelsTabControl");
            skinTabPage1 = new SkinTabPage { Name = "skinTabPage1" };
            ChannelsTabControl.TabPages.Add(skinTabPage1);
            m_ExtControlsPanel = Add(m_LeftPanel, new ExtControlsPanel(), DockStyle.Top, "m_ExtControlsPanel");
            skinSpliter1 = Add(this, new SkinSpliter(), DockStyle.Left, "skinSpliter1");
            skinSpliter1.Left = m_LeftPanel.Right;

            QuickUrlPanel = Add(this, new SkinPanel(), DockStyle.Top, "QuickUrlPanel");

            EqualizarPanel = Add(this, new SkinPanel(), DockStyle.Bottom, "EqualizarPanel");
            EqualizarPanel.Visible = false;

            NavigationPanel = Add(this, new SkinPanel(), DockStyle.Bottom, "NavigationPanel");
            NavigationPanel.Height = 32;
            SoundControlPanel = Add(NavigationPanel, new SkinPanel(), DockStyle.Right, "SoundControlPanel");
            SoundControlPanel.Width = 160;
            VolumeTrackBar = Add(SoundControlPanel, new SkinTrackBar(), DockStyle.Fill, "VolumeTrackBar");
            MutePanel = Add(SoundControlPanel, new SkinPanel(), DockStyle.Left, "MutePanel");
            MutePanel.Width = 28;
            MuteButton = Add(MutePanel, new SkinButton(), DockStyle.Fill, "MuteButton");
            ChangeAudioTrackButton = Add(SoundControlPanel, new SkinButton(), DockStyle.Right, "ChangeAudioTrackButton");
            EqualizerskinButton = Add(SoundControlPanel, new SkinButton(), DockStyle.Right, "EqualizerskinButton");
            foreach (Control b in new Control[] { ChangeAudioTrackButton, EqualizerskinButton }) b.Width = 28;
            NavigationTrackBar = Add(NavigationPanel, new TimeshiftTrackBar(), DockStyle.Fill, "NavigationTrackBar");
            skinPanel1 = Add(NavigationPanel, new SkinPanel(), DockStyle.Right, "skinPanel1");
            NavigationTimeLabel = Add(skinPanel1, new SkinLabel(), DockStyle.Fill, "NavigationTimeLabel");
            skinPanel1.Width = 110;
            NavigationStatusDlgButton = Add(NavigationPanel, new SkinButton(), DockStyle.Left, "NavigationStatusDlgButton");
            NavigationLastSectionButton = Add(NavigationPanel, new SkinButton(), DockStyle.Left, "NavigationLastSectionButton");
            NavigationNextSectionButton = Add(NavigationPanel, new SkinButton(), DockStyle.Left, "NavigationNextSectionButton");
            NavigationPrevSectionButton = Add(NavigationPanel, new SkinButton(), DockStyle.Left, "NavigationPrevSectionButton");
            NavigationFirstSectionButton = Add(NavigationPanel, new SkinButton(), DockStyle.Left, "NavigationFirstSectionButton");
            NavigationStopButton = Add(NavigationPanel, new SkinButton(), DockStyle.Left, "NavigationStopButton");
            NavigationPauseButton = Add(NavigationPanel, new SkinButton(), DockStyle.Left, "NavigationPauseButton");
            NavigationOpenFileButton = Add(NavigationPanel, new SkinButton(), DockStyle.Left, "NavigationOpenFileButton");
            foreach (Control b in new Control[] { NavigationStatusDlgButton, NavigationLastSectionButton, NavigationNextSectionButton,
                NavigationPrevSectionButton, NavigationFirstSectionButton, NavigationStopButton, NavigationPauseButton, NavigationOpenFileButton })
                b.Width = 28;

            StatusBarPanel = Add(this, new SkinPanel(), DockStyle.Bottom, "StatusBarPanel");
            StatusBarPanel.Height = 22;
            StatusBar_EpgLine = Add(StatusBarPanel, new SkinLabel(), DockStyle.Fill, "StatusBar_EpgLine");
            StatusBar_NetworkTrafficStatistic = Add(StatusBarPanel, new LoadingControl(), DockStyle.Right, "StatusBar_NetworkTrafficStatistic");
            StatusBar_RecordFree = Add(StatusBarPanel, new SkinLabel(), DockStyle.Right, "StatusBar_RecordFree");
            StatusBar_RecordSize = Add(StatusBarPanel, new SkinLabel(), DockStyle.Right, "StatusBar_RecordSize");
            StatusBar_Quality = Add(StatusBarPanel, new SkinProgressBar(), DockStyle.Right, "StatusBar_Quality");
            StatusBar_Level = Add(StatusBarPanel, new SkinProgressBar(), DockStyle.Right, "StatusBar_Level");
            StatusBar_ChannelStatus = Add(StatusBarPanel, new SkinLabel(), DockStyle.Left, "StatusBar_ChannelStatus");
            StatusBar_ChannelCaption = Add(StatusBarPanel, new SkinLabel(), DockStyle.Left, "StatusBar_ChannelCaption");
            StatusBar_ChannelIcon = Add(StatusBarPanel, new SkinLabel(), DockStyle.Left, "StatusBar_ChannelIcon");
            StatusBar_ChannelIcon.ImageList = ChannelTreeImageList;
            foreach (Control c in new Control[] { StatusBar_ChannelStatus, StatusBar_ChannelIcon }) c.Width = 22;
            StatusBar_ChannelCaption.Width = 160;
            foreach (Control c in new Control[] { StatusBar_Level, StatusBar_Quality }) c.Width = 60;

            ToolBar = Add(this, new SkinToolStrip(), DockStyle.Top, "ToolBar");
            ToolButtonOpenFile = Item(ToolBar, new SkinToolStripButton(), "ToolButtonOpenFile");
            ToolButtonPrevChannel = Item(ToolBar, new SkinToolStripSplitButton(), "ToolButtonPrevChannel");
            ToolButtonNexhChannel = Item(ToolBar, new SkinToolStripSplitButton(), "ToolButtonNexhChannel");
            ToolButtonFind = Item(ToolBar, new SkinToolStripButton(), "ToolButtonFind");
            ToolButtonRecord = Item(ToolBar, new SkinToolStripButton(), "ToolButtonRecord");
            ToolButtonScreenShot = Item(ToolBar, new SkinToolStripButton(), "ToolButtonScreenShot");
            ToolButtonFullScreen = Item(ToolBar, new SkinToolStripButton(), "ToolButtonFullScreen");
            ToolButtonWindowed = Item(ToolBar, new SkinToolStripButton(), "ToolButtonWindowed");
            ToolButtonPip = Item(ToolBar, new SkinToolStripButton(), "ToolButtonPip");
            ToolButtonMosaic = Item(ToolBar, new SkinToolStripButton(), "ToolButtonMosaic");
            ToolButton3D = Item(ToolBar, new SkinToolStripButton(), "ToolButton3D");
            ToolButtonSubChannels = Item(ToolBar, new SkinToolStripSplitButton(), "ToolButtonSubChannels");
            ToolButtonSubtitle = Item(ToolBar, new SkinToolStripButton(), "ToolButtonSubtitle");
            ToolButtonTeletext = Item(ToolBar, new SkinToolStripButton(), "ToolButtonTeletext");
            ToolButtonEpg = Item(ToolBar, new SkinToolStripButton(), "ToolButtonEpg");
            ToolButtonScheduler = Item(ToolBar, new SkinToolStripButton(), "ToolButtonScheduler");
            ToolButtonVod = Item(ToolBar, new SkinToolStripButton(), "ToolButtonVod");
            ToolButtonDiseq = Item(ToolBar, new SkinToolStripButton(), "ToolButtonDiseq");
            ToolButtonOptions = Item(ToolBar, new SkinToolStripButton(), "ToolButtonOptions");
            foreach (ToolStripItem b in ToolBar.Items) b.DisplayStyle = ToolStripItemDisplayStyle.Image;
            ToolButtonSubtitle.CheckOnClick = true;
            ToolButtonScreenShot.Tag = "ScreenShot";

            MainMenu = Add(this, new SkinMenuStrip(), DockStyle.Top, "MainMenu");
            fileToolStripMenuItem = Item(MainMenu, new SkinToolStripMenuItem(), "fileToolStripMenuItem");
            editToolStripMenuItem = Item(MainMenu, new SkinToolStripMenuItem(), "editToolStripMenuItem");
            viewToolStripMenuItem = Item(MainMenu, new SkinToolStripMenuItem(), "viewToolStripMenuItem");
            navigationToolStripMenuItem = Item(MainMenu, new SkinToolStripMenuItem(), "navigationToolStripMenuItem");
            channelListToolStripMenuItem = Item(MainMenu, new SkinToolStripMenuItem(), "channelListToolStripMenuItem");
            serviceToolStripMenuItem = Item(MainMenu, new SkinToolStripMenuItem(), "serviceToolStripMenuItem");
            pluginsToolStripMenuItem = Item(MainMenu, new SkinToolStripMenuItem(), "pluginsToolStripMenuItem");
            settingsToolStripMenuItem = Item(MainMenu, new SkinToolStripMenuItem(), "settingsToolStripMenuItem");
            helpToolStripMenuItem = Item(MainMenu, new SkinToolStripMenuItem(), "helpToolStripMenuItem");
            MainMenuStrip = MainMenu;

            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(960, 600);
            MinimumSize = new Size(320, 240);
            KeyPreview = true;
            Name = "MainForm";
            StartPosition = FormStartPosition.Manual;
            KeyDown += MainForm_KeyDown;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
