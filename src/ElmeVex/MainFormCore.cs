using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DaldeRix.Skins;
using ElmeVex.PEWrapper;
using ElmeVex.MainFormParts;
using UIC.Actions;

namespace ElmeVex
{
    /// <summary>
    /// Core of the main window: creates the panels and the part classes (MainFormParts) that run them.
    /// </summary>
    public partial class MainForm : FittedForm, BaseTypes.ISyncController
    {
        public static MainForm _m;
        // the channel icons, also used by dialogs that list channels
        public static ImageList m_ChannelTreeImageList;

        internal MainFormConfig m_MFConfig;
        internal StatusBarManager m_StatusBarManager = new StatusBarManager();
        internal QuickUrlPanelControl m_QuickUrlPanelControl;
        internal EqualizerPanelControl m_EqualizerPanelControl;
        internal MainFormToolbar _MainFormToolBar;
        internal MainFormNavigationPanel MainFormNavigationPanel;
        MainFormStatusBar _MainFormStatusBar;
        MainFormAudio _MainFormAudio;
        MainFormChannelsTabs _MainFormChannelsTabs;
        FullScreenVideoPanelsManager _FullScreenVideoPanelsManager;
        readonly bool m_bInEditorMode;

        // VOD panel look, set by the skin
        public Color VodPanelBackColor { get; set; } = SystemColors.Window;
        public Color VodPanelForeColor { get; set; } = SystemColors.WindowText;
        public Color VodPanelSelectedBackColor { get; set; } = SystemColors.Highlight;
        public Color VodPanelBorderColor { get; set; } = SystemColors.ControlDark;
        public Color VodPanelDescriptionBackColor { get; set; } = SystemColors.Window;
        public Color VodPanelDescriptionForeColor { get; set; } = SystemColors.WindowText;
        public Color VodPanelDescriptionPanelBackColor { get; set; } = SystemColors.Control;
        public Font VodPanelCaptionsFont { get; set; } = SystemFonts.DefaultFont;
        public Font VodPanelDescriptionFont { get; set; } = SystemFonts.DefaultFont;

        /// <summary>
        /// Builds the window without the engine: the skin editor uses this with true.
        /// </summary>
        public MainForm(bool isSkinDesign)
        {
            InitializeComponent();
            m_bInEditorMode = isSkinDesign;
            m_ChannelTreeImageList = GlobalResources.m_ChannelTreeImageList = ChannelTreeImageList;
            ChannelListsNavigator.m_MainForm = this;
            m_MFConfig = new MainFormConfig(this);

            m_EqualizerPanelControl = new EqualizerPanelControl(isSkinDesign);
            EqualizarPanel.Controls.Add(m_EqualizerPanelControl);
            m_EqualizerPanelControl.InitPanel();
            m_EqualizerPanelControl.Dock = DockStyle.Fill;

            m_QuickUrlPanelControl = new QuickUrlPanelControl();
            QuickUrlPanel.Controls.Add(m_QuickUrlPanelControl);
            m_QuickUrlPanelControl.InitPanel(isSkinDesign);
            QuickUrlPanel.Height = QuickUrlPanel.Height - QuickUrlPanel.ClientSize.Height + m_QuickUrlPanelControl.GetPanelInitHeight();
            m_QuickUrlPanelControl.Dock = DockStyle.Fill;

            if (isSkinDesign)
                TrayIcon1.Visible = false;
        }

        /// <summary>
        /// The program's window. The engine is started by the caller before Application.Run.
        /// </summary>
        public MainForm() : this(false)
        {
            _m = this;
            // the UIC menus and dialogs work on the current app window
            UIC.AppWindows.AppWindowsManager._m = new UIC.AppWindows.AppWindowsManager();
            UIC.AppWindows.AppWindowsManager.MainWindow = new MainAppWindow(new MainAppWindowApi(this));
            // here the UIC panels open as dialogs (the positioner dialog among them)
            UIC.AppWindows.AppWindowsManager.MainWindow.SwitchModeHook += CD.UICWrapper.UicDialogsManager._m.SwitchModeHookProc;
            // the UIC audio menus' equalizer item asks the video panel for the equalizer: here it is the window's panel
            UIC.AppWindows.AppWindowsManager.MainWindow.VideoPanelCommandHook += cmd => { if (cmd == UIC.AppWindows.EUICSimpleCommands.Equalizer) equalizerToolStripMenuItem_Click(null, EventArgs.Empty); };
            MainCDManager._m.Parent = this;
            m_MFConfig.Load(CMyOptions.ProgDVB_Ini);
            Improvers.MainFormSkinOptions.Init();
            _MainFormToolBar = new MainFormToolbar(this);
            MainFormNavigationPanel = new MainFormNavigationPanel(this);
            MainFormMenus.InitMainMenu(this);
            new MainFormHelpers.DropFromExternalApp(this);
            Improvers.ImproverBase._m.UpdateBeforeLoadSkin(this);
            string skin = Improvers.MainFormSkinOptions.GetFileNameOfSkin();
            // A skin that can't be read is refused, as the skin editor refuses it: the window stays unskinned.
            if (System.IO.File.Exists(skin))
                try { SetSkins(skin); }
                catch (Exception e)
                {
                    CPC.UILog.Log("Skin refused: " + e);
                    MessageBox.Show(skin + "\r\n" + e.Message, CPC.Loc.g.GetString("Skin"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            Improvers.ImproverBase._m.UpdateAfterLoadSkin(this);
            Improvers.ImproverBase._m.UpdateMainMenu(MainMenu.DefaultMenuItem, this);
            TrayIcon1.Visible = CMyOptions._m.UI.m_bShowIconInTreyBar;
            ShowInTaskbar = CMyOptions._m.UI.m_bShowIconInTaskBar;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (m_bInEditorMode) return;
            // these parts listen to the engine, the EPG and the channel list, which exist by now
            _MainFormStatusBar = new MainFormStatusBar(this);
            _MainFormAudio = new MainFormAudio(this);
            _MainFormChannelsTabs = new MainFormChannelsTabs(this);
            // the lists were loaded before the tabs had a window: select the tab again so its tree is shown
            int tab = ChannelsTabControl.SelectedIndex;
            ChannelsTabControl.SelectedIndex = -1;
            ChannelsTabControl.SelectedIndex = tab;
            _FullScreenVideoPanelsManager = new FullScreenVideoPanelsManager(this);
            // classic OSD: channel banner on channel change, recording indicator
            Caption.TryInit();
            // the OSD guide (E, alias EPG) opens through the OSD manager's ShowEpgDialog
            COSDManager.manager.ShowEpgDialog += COSDManager.manager.ShowOsdEpg;
            CPC.Engines.StaticEngineEvents.MediaPropertiesChanged += OnMediaPropertiesChanged;
            // toolbar and navigation bar follow the channel (history back/forward, record...)
            CPC.Engines.Main.OnAfterChannelOrFileChange += (g, ch, f, isFile, isCurrent, usedEngine) => CPC.PlatformDepended.Sync.UIRunAsync(UpdateControlsState);
            CPC.Engines.StaticEngineEvents.UpdateRecordState += OnUpdateRecordState;
            MainFormNavigationPanel.AfterSkin(this);
            m_MFConfig.ApplyPanels();
            _MainFormToolBar.OnShow();
            UpdateControlsState();
            MainTimer.Start();
            if (CMyOptions._m.m_bStartup_SetLastChannel)
                CPC.Engines.Storage.ChannelsHistory._m.SetLastPlayedItem();
        }

        protected override void OnShown(EventArgs e)
        {
            if (m_bInEditorMode) { base.OnShown(e); return; }
            // first start, or no channels and no VODs: the TV sources open, as at the UIC start (MainLifeCycle.OnResume2),
            // before the Shown handlers run the command line (UIC: OnResume2, then the parameters)
            var custom = CPC.Customization.Manager.Current;
            bool first = UIC.Options.IsFirstStart();
            bool empty = ChList.ChannelList._m.IsEmptyList() && global::Providers.ProvidersManager._m.IsEmptyVods()
                && !custom.IsHide(CPC.Customization.BaseCustom.EHideFlags.Vostok_TVSourcesOnStartIfNoChannels);
            if ((first || empty) && !custom.IsHide(CPC.Customization.BaseCustom.EHideFlags.TvSourcesOnFirstStart))
                custom.OnShowTvSources(BaseTypes.DeviceID.Empty());
            base.OnShown(e);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            if (e.Cancel || m_bInEditorMode || UIApi._m == null) return;
            if (!UIApi._m.ActionList_StopEngineBeforePowerOff())
            {
                e.Cancel = true;
                return;
            }
            MainTimer.Stop();
            m_MFConfig.Save(CMyOptions.ProgDVB_Ini);
            TrayIcon1.Visible = false;
        }

        // a second start of the program sends its command line as the window text (CommandLineSender)
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == 0x000C && !m_bInEditorMode)
            {
                string s = System.Runtime.InteropServices.Marshal.PtrToStringAuto(m.LParam);
                if (s != null && s.StartsWith(CommonWin32.CommandLineSender.CMD_LINE_PREFIX))
                {
                    Actions.CActionList._m.ExecuteCommandLine(s.Substring(CommonWin32.CommandLineSender.CMD_LINE_PREFIX.Length), true);
                    return;
                }
            }
            base.WndProc(ref m);
        }

        // menu shortcuts (Alt+O...) run the menu hotkey action of their key
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            var hk = m_bInEditorMode ? null : ActionsManager._m.FindMenuHotkeyAction(bc.KeyConvertor.ToCPC(keyData));
            if (hk == null) return base.ProcessCmdKey(ref msg, keyData);
            if (!hk.Execute()) GuiSounds.ErrorBeep();
            return true;
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            if (m_MFConfig == null) return;
            m_MFConfig.AfterResizeOrMove(true);
            _MainFormAudio?.OnMinimization(WindowState == FormWindowState.Minimized);
        }

        protected override void OnMove(EventArgs e)
        {
            base.OnMove(e);
            m_MFConfig?.AfterResizeOrMove(false);
        }

        private void MainTimer_Tick(object sender, EventArgs e)
        {
            MainFormNavigationPanel?.OnTimer();
            m_StatusBarManager.UpdateStatusBarPerSecond();
            _FullScreenVideoPanelsManager?.OnTimer();
            Caption.OnTimer();
            COSDManager.manager.HideExpiredWindows();
            // the sleep timer counts the idle time the action list's input resets
            Actions.CActionList._m.m_SleepTimer.OnTimer();
        }

        static OSDWindowHelper_ChannelCaption Caption { get { return (OSDWindowHelper_ChannelCaption)COSDManager.manager.osdCaption; } }

        // media properties come once the renderer plays: a waiting banner shows now
        void OnMediaPropertiesChanged(BaseEngine.GraphID graphID, BaseEngine.MediaProperties mp)
        {
            CPC.PlatformDepended.Sync.UIRunAsync(() => Caption.OnAfterRenderInit());
        }

        void OnUpdateRecordState(BaseEngine.RecordProcessID id, BaseEngine.ERecordUpdateType state, string fname, CPC.Scheduler.ESchedulerCommand finishCommand)
        {
            if (state == BaseEngine.ERecordUpdateType.Update) return;
            CPC.PlatformDepended.Sync.UIRunAsync(() =>
            {
                bool rec = BaseEngine.RecordProcessID.IsAnyRecording();
                _MainFormToolBar.OnRecordState(rec);
                if (rec) COSDManager.manager.osdRecordInd.Show(null);
                else COSDManager.manager.osdRecordInd.Hide();
            });
        }

        public bool LeftPanelVisible
        {
            get { return m_LeftPanel.Visible; }
            set
            {
                m_MFConfig.bShowChannelListPanel = value;
                m_LeftPanel.Visible = skinSpliter1.Visible = value;
            }
        }

        /// <summary>The channel tree of the selected channel list tab, or null.</summary>
        public ChTreeGuiControl GetUIChannelTree()
        {
            var page = ChannelsTabControl.SelectedTab;
            if (page == null) return null;
            foreach (Control c in page.Controls)
                if (c is ChTreeGuiControl) return (ChTreeGuiControl)c;
            return null;
        }

        public ChTreeGuiControl GetCurrentTree()
        {
            return GetUIChannelTree();
        }

        /// <summary>Leaves the search-mask view of the channel tree.</summary>
        public void DisableChannelTreeMask()
        {
            var tree = GetUIChannelTree();
            if (tree != null && tree.IsMaskMode()) tree.UpdateMask(null);
        }

        /// <summary>Brings toolbar and navigation bar in line with the current graph.</summary>
        public void UpdateControlsState()
        {
            if (_MainFormToolBar == null) return;
            BaseEngine.Graph graph = CPC.Engines.Main.GetCurrentGraph();
            _MainFormToolBar.UpdateControlsState(global::Providers.ProvidersManager._m.GetAllAvailableFunctions(), ref graph);
            MainFormNavigationPanel.UpdateControlsState(graph);
        }

        /// <summary>Re-reads the options after the options dialog was closed.</summary>
        public void ApplyAudioVideoSettings(object sender, FormClosedEventArgs e)
        {
            _MainFormToolBar?.OnApplyEngineSettings();
            m_MFConfig.ApplyPanels();
            UpdateControlsState();
        }

        public void ShowRegistrationDialog(bool isProgTv)
        {
            using (var f = new MeldaTraRegistrationForm(isProgTv))
                f.ShowDialog(UIApi._m != null ? UIApi._m.ActionList_GetDialogParent() : this);
        }

        /// <summary>
        /// Queues the sources that can be scanned in the background; the first of the others opens the channel search.
        /// </summary>
        public void ActionList_Scanner(List<global::Providers.Provider> providers)
        {
            var tasks = new List<global::ExchangeHub.Task>();
            for (int i = 0; i < providers.Count; i++)
                if (providers[i].ScanOrUpdate(null, tasks, true)) providers.RemoveAt(i--);
            global::ExchangeHub.TaskManager._m.AddTasks(tasks);
            if (providers.Count > 0)
                CD.UICWrapper.UicDialogsManager._m.ShowDialog(UIC.LeftSide.ELeftSideMode.ChannelSearching, UIC.RightSide.ERightSideMode.NoneNone,
                    new UIC.DialogPanels.DlgPanelInitParams { Provider = providers[0] });
        }

        public bool IsTopPanelVisible(Control panel) { return m_MFConfig.IsTopPanelVisible(panel); }
        public void ShowTopPanel(Control panel, DockStyle dock) { m_MFConfig.ShowTopPanel(panel, dock); }
        public void HideTopPanel(Control panel) { m_MFConfig.HideTopPanel(panel); }

        /// <summary>True while a drop-down of the main menu or a popup menu is open.</summary>
        public bool GetDropDownMenuItem()
        {
            foreach (ToolStripItem i in MainMenu.Items)
                if (i is ToolStripDropDownItem && ((ToolStripDropDownItem)i).DropDown.Visible) return true;
            foreach (var m in new ContextMenuStrip[] { AudioStreamsContextMenuStrip1, ChannelListContextMenu, MultiVideoWindowControlContextMenuStrip,
                QuickUrlFunctionscontextMenuStrip1, TrayContextMenuStrip1, TreeListContextMenuStrip, VideoPanelPopupMenu })
                if (m.Visible) return true;
            return false;
        }

        internal void MyMinimize(object sender, EventArgs e)
        {
            WindowState = FormWindowState.Minimized;
        }

        internal void MainForm_KeyDown(object sender, KeyEventArgs e)
        {
            // hot keys reach the actions through CActionList's message filter; here only keep the tree from eating them
            if (e.KeyCode == Keys.Escape && m_MFConfig.Mode == UIC.PlatformDepended.EAppMainWindowFullScreenMode.Fullscreen)
                e.Handled = ActionsManager._m.ExecuteByAlias("Normal", "");
        }

        internal void equalizerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            m_MFConfig.bShowEqualizerPanel = !m_MFConfig.bShowEqualizerPanel;
            m_MFConfig.ApplyPanels();
            EqualizerskinButton.Checked = m_MFConfig.bShowEqualizerPanel;
        }

        internal void m_VideoTabControl_Selected(object sender, TabControlEventArgs e)
        {
            UpdateControlsState();
        }

        internal void m_VideoPanel_Resize(object sender, EventArgs e)
        {
            _FullScreenVideoPanelsManager?.ResetPanelHideCounter();
        }

        internal void m_VideoPanel_MouseMove(object sender, MouseEventArgs e)
        {
            _FullScreenVideoPanelsManager?.ShowMouseCursor();
        }

        internal void m_VideoPanel_MouseDown(object sender, MouseEventArgs e)
        {
            ((Control)sender).Focus();
            // the action list's mouse bindings (middle: TV window)
            Actions.CActionList._m.SendMouseEvent(false, e.Button, e.Delta);
        }

        internal void m_VideoPanel_MouseUp(object sender, MouseEventArgs e)
        {
            UIApi._m?.ActionList_ResetFocus(Handle, ((Control)sender).PointToScreen(e.Location));
        }

        internal void m_VideoPanel_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left) ActionsManager._m.ExecuteByAlias("FullScreen", "");
        }

        // ISyncController: runs engine callbacks on the UI thread
        public void SyncController_BeginInvoke(Delegate method, object[] args)
        {
            BeginInvoke(method, args);
        }

        public void SyncController_Invoke(Delegate method, object[] args)
        {
            SyncController_Invoke2(method, args);
        }

        public object SyncController_Invoke2(Delegate method, object[] args)
        {
            return InvokeRequired ? Invoke(method, args) : method.DynamicInvoke(args);
        }
    }
}
