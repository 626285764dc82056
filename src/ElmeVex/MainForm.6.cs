/*
 * Manages the main window's skin, layout and playback-related user interface around a shared
 * engine and the singleton managers (CVideoWindowList._m, EpgStorage._m,
 * SkinWindowManager.manager, GeneralSettings._m). Skin loading picks a skin file from the stored
 * settings, applies it or falls back to the default skin object, and then adjusts which menu items
 * are visible for remote or local mode. Switching video windows, EPG telecast changes and power
 * resume all lead back to the channel-setting path. Along that path a telecast whose parental
 * rating is not allowed is routed through the password check in SetProtectedChannel. Window bounds
 * and state are saved and restored per form under a settings section, using the form name for
 * docked forms and an empty section for the main form.
 */
using System;

namespace ElmeVex
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    using EngineApiWrapper;
    using DaldeRix.Skins;
    using Microsoft.Win32;
    using ElmeVex.CD;
    using ElmeVex.Properties;
    using ProgDvbNet.Win;

    public partial class MainForm : FittedForm, IMainForm
    {
        /// <summary>
        /// Settings store read and written through Get/Set with a section and key; the empty
        /// section belongs to the main form itself.
        /// </summary>
        private MainFormSettings m_MainFormSettings;

        private Point m_FrameMove_LastMousePosition = new Point();

        /// <summary>
        /// Path of the applied skin file, or empty when the default skin is in use or the chosen
        /// skin was rejected.
        /// </summary>
        private string m_SkinFileName = "";

        private StatusBarManagerClass m_StatusBarManager = new StatusBarManagerClass();

        /// <summary>
        /// Gates UpdateChannelIcon; both constructors set it to true before any other setup.
        /// </summary>
        private bool m_bAfterShown;

        /// <summary>
        /// Skin-design constructor: builds the components and the equalizer and quick URL panels
        /// directly instead of calling InitializeMainForm, records editor mode in AppState, keeps
        /// the signal timer off and hides the tray icon when designing.
        /// </summary>
        public MainForm(bool isSkinDesign)
        {
            m_bAfterShown = true;
            InitializeComponent();
            InitEqualizerPanel(true);
            InitQuickUrlPanel(true);
            guiChannelListView.ImageList = this.ChannelTreeImageList;
            AppState.m_bInEditorMode = isSkinDesign;
            SignalTimer.Enabled = false;
            m_StatusBarManager.StatusBar_NetworkTrafficStatistic = this.StatusBar_NetworkTrafficStatistic;
            m_StatusBarManager.Init();
            
            if (isSkinDesign)
            {
                TrayIcon1.Visible = false;
            }
          }

        /// <summary>
        /// Outside editor mode returns an empty array. In editor mode it first creates every OSD
        /// helper, so the list it returns from SkinWindowManager is populated after CopySkins.
        /// </summary>
        public override SkinForm[] GetOtherForms()
        { 
            if (!AppState.m_bInEditorMode)
            {
                return new SkinForm[] { };
            }

            SkinWindowManager_CreateInstances();
            SkinWindowManager.manager.CopySkins(true,null);
            return SkinWindowManager.manager.GetFormsList();
        }

        public MainForm()
        {
            m_bAfterShown = true;
            InitializeMainForm();
        }

        /// <summary>
        /// Assigns a fresh helper to each OSD slot of SkinWindowManager.manager, replacing any
        /// helpers already there. Later code casts osdPassword and osdCaption to these concrete
        /// helper types, so the two assignments must keep the same types.
        /// </summary>
        private void SkinWindowManager_CreateInstances()
        {
            SkinWindowManager.manager.osdCaption = new OSDWindowHelper_ChannelCaption();

            SkinWindowManager.manager.osdRecordInd = new OSDWindowHelper_RecordIndForm();



            SkinWindowManager.manager.osdChannelList = new OSDWindowHelper_OSDNewChannelListForm();

            SkinWindowManager.manager.osdVolume = new OSDWindowHelper_VolumeForm();




            SkinWindowManager.manager.osdMainDialog = new OSDWindowHelper_OSDNewMainDialogForm();

            SkinWindowManager.manager.osdSmallMainDialog = new OSDWindowHelper_OSDNewSmallMainDialogForm();

            SkinWindowManager.manager.osdTeletext = new OSDWindowHelper_OSDTeletextForm();


            SkinWindowManager.manager.osdEPGList = new OSDWindowHelper_OSDEpgListForm();

            SkinWindowManager.manager.osdEPGGrid = new OSDWindowHelper_OSDEpgGridForm();

            SkinWindowManager.manager.osdPassword = new OSDWindowHelper_OSDPasswordForm();

            SkinWindowManager.manager.osdZoom = new OSDWindowHelper_OSDZoomForm();

            SkinWindowManager.manager.osdTimeshift = new OSDWindowHelper_OSDTimeshiftForm();

            SkinWindowManager.manager.osdRecordStat = new OSDWindowHelper_OSDRecordStatisticForm();
        }

        /// <summary>
        /// Returns null when there is no selected video window or it has no window object;
        /// otherwise the window's parent panel, which must be a SkinPanel or the cast throws.
        /// </summary>
        public SkinPanel GetCurrentVideoPanel()
        {
            VideoWindowReturncode ret = CVideoWindowList._m.GetVideoWindow();
            if (ret.IsEmpty() || ret.GetWindow() == null)
            {
                return null;
            }

            return (SkinPanel) ret.GetWindow().GetParentPanel();
        }

        /// <summary>
        /// The Move handler is removed from this form first and then moved onto whichever form
        /// hosts the video tab control. Removing before adding keeps repeated calls from
        /// subscribing it twice, and it ends up on this form again when this form is the host.
        /// </summary>
        private void InitForm()
        {
            videoPanelToolStripMenuItem.Enabled = IsMultiForm;
            Move -= MainForm_Move;
            var form = m_VideoTabControl.FindForm();
            if (form != null)
            {
                form.Move -= MainForm_Move;
                form.Move += MainForm_Move;
            }
        }

        /// <summary>
        /// Picks the screen whose device name matches the configured main monitor, ignoring case
        /// and anything after the first null character; if several match, the last one wins. With
        /// no match the mode stays BlackScreenOtherMonitors and a null screen is passed on.
        /// </summary>
        private void UpdateMultiMonitor()
        {
            var m = MultiMonitorMode.BlackScreenOtherMonitors;
            Screen mScreen = null;
            for (var i = 0; i < Screen.AllScreens.Length; i++)
            {
                var deviceName = Screen.AllScreens[i].DeviceName;
                var j = deviceName.IndexOf('\0');
                if (j >= 0)
                {
                    deviceName = deviceName.Substring(0, j);
                }

                if (deviceName.ToLower() == GeneralSettings._m.m_MainMonitor.ToLower())
                {
                    mScreen = Screen.AllScreens[i];
                }
            }

            if (mScreen != null)
            {
                m = GeneralSettings._m.m_bPictureOnlyOnMainMonitor
                    ? MultiMonitorMode.PrimaryScreen
                    : MultiMonitorMode.VideoFormAllScreens;
            }

            SetMultiMonitorMode(m, mScreen);
        }

        /// <summary>
        /// Returns true whenever the stored skin file exists and is not the reserved file name
        /// checked below. This includes the case where SetSkins throws
        /// IncorrectSkinVersionException, after which the name is cleared but the form is still
        /// initialised.
        /// </summary>
        private bool LoadSkin(bool onInitializing)
        {
            bool skinExsist = false;
            m_SkinFileName = m_MainFormSettings.Get("", "SkinName", "");
            if (m_SkinFileName.Length > 0 && File.Exists(m_SkinFileName) &&
                Path.GetFileName(m_SkinFileName).ToLower() !=
                "skin_can_not_use_in_this_version_of_programm.xml10000000")
            {
                try
                {
                    SetSkins(m_SkinFileName);
                }
                catch (IncorrectSkinVersionException)
                {
                    MessageBox.Show(
                        Form.ActiveForm,
                        Localization.Strings.GetString("IncorrectSkin") +
                        ElmeVex.Properties.Resource_strings.strSkinsMinimumVersion + m_SkinFileName,
                        Localization.Strings.GetString("Warning"),
                        MessageBoxButtons.OK);
                    m_SkinFileName = "";
                }

                // Without a multi-form skin the video panel item is forced to checked; an already
                // checked item stays checked.
                videoPanelToolStripMenuItem.Checked = videoPanelToolStripMenuItem.Checked || !IsMultiForm;
                InitForm();
                skinExsist = true;
            }
            else
            {
                // While the form is initialising, no default skin is applied here; only later
                // reloads fall back to GetDefaultSkinObject.
                if (!onInitializing)
                {
                    SkinObject su = GetDefaultSkinObject();
                    SetSkinObject(su);
                }

                m_SkinFileName = "";
                skinExsist = false;
            }

            // With a remote receiver, device, module, skin, plugin, web and scan items are hidden
            // unconditionally. Otherwise visibility depends on the internet TV device state.
            if (Globals._m.GetFlag(Globals.EFlags.UseRemoteReceiver, false))
            {
                deviceListToolStripMenuItem.Visible = false;
                moudulesToolStripMenuItem.Visible = false;
                CHangeSkinToolStripMenuItem.Visible = false;
                pluginsToolStripMenuItem.Visible = false;
                progDVBHomePageToolStripMenuItem.Visible = false;
                checkForUpdatesToolStripMenuItem.Visible = false;
                channelBaseStatisticToolStripMenuItem.Visible = false;
                scanTransponderToolStripMenuItem.Visible = false;
                renumberBySIDToolStripMenuItem.Visible = false;
            }
            else
            {
                UpdateVisibleLocalDependent();
            }
            m_StatusBarManager.UpdateColor();
            // The window icon is taken from the executable, so it follows the binary rather than
            // the skin.
            Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
            // Shares the channel list's skin object globally once the skin is in place.
            GlobalsUI.m_SkinObject = guiChannelListView.GetSkinObject();
            return skinExsist;
        }

        /// <summary>
        /// Does nothing in remote receiver mode. Otherwise each listed item is shown unless the
        /// internet TV device state is OpenUrlFailed; then all of them are hidden together.
        /// </summary>
        private void UpdateVisibleLocalDependent()
        {
            if (Globals._m.GetFlag(Globals.EFlags.UseRemoteReceiver, false))
            {
                return;
            }

            var isLocal = InternetTvDevices._m.m_InternetTvDeviceState != InternetTvDevices.EInternetTvDevicesState.OpenUrlFailed;
            renumberBySIDToolStripMenuItem.Visible = isLocal;
            channelsearchToolStripMenuItem.Visible = isLocal;
            scanTransponderToolStripMenuItem.Visible = isLocal;
            blindSearchToolStripMenuItem.Visible = isLocal;
            toolStripMenuItem2.Visible = isLocal;
            teletextToolStripMenuItem.Visible = isLocal;
            pluginsToolStripMenuItem.Visible = isLocal;
            DiSEqCToolStripMenuItem.Visible = isLocal;
            cAMInterfaceToolStripMenuItem.Visible = isLocal;
        }

        /// <summary>
        /// Creates a new equalizer control, adds it to the panel, initialises it and then docks it
        /// to fill the panel. On a later rebuild the panel is hidden.
        /// </summary>
        private void InitEqualizerPanel(bool onInitializing)
        {
            m_EqualizerPanelControl = new EqualizerPanelControl(onInitializing);
            EqualizarPanel.Controls.Add(m_EqualizerPanelControl);
            m_EqualizerPanelControl.InitPanel();
            m_EqualizerPanelControl.Dock = DockStyle.Fill;
            if (!onInitializing)
            {
                EqualizarPanel.Visible = false;
            }
        }

        /// <summary>
        /// Creates a new quick URL control and sizes the host panel before docking the control to
        /// fill it.
        /// </summary>
        private void InitQuickUrlPanel(bool onInitializing)
        {
            m_QuickUrlPanelControl = new QuickUrlPanelControl();
            QuickUrlPanel.Controls.Add(m_QuickUrlPanelControl);
            m_QuickUrlPanelControl.InitPanel(onInitializing);
            // Outer height minus client height is the panel's border size, so the control gets its
            // own initial height inside. For example, Height 50 with ClientSize.Height 46 and an
            // initial height of 30 gives 34.
            QuickUrlPanel.Height = QuickUrlPanel.Height - QuickUrlPanel.ClientSize.Height +
                                   m_QuickUrlPanelControl.GetPanelInitHeight();
            m_QuickUrlPanelControl.Dock = DockStyle.Fill;
            if (!onInitializing)
            {
                EqualizarPanel.Visible = false;
            }
        }

        /// <summary>
        /// Shows the engine module's initialisation error in a modal box; a null error means
        /// nothing is shown.
        /// </summary>
        private void HandleAdapterError()
        {
            string strError = Module.GetInitError();

            if (strError != null)
            {
                MessageBox.Show(this, strError, "tuning device error",
                    MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// On suspend the current service is remembered and the engine stopped. On resume the
        /// engine plays again, any adapter error is reported, the controls are refreshed and the
        /// remembered channel is tuned again, if there was one.
        /// </summary>
        private void SystemEvents_PowerModeChanged(object sender, PowerModeChangedEventArgs e)
        {
            if (e.Mode == PowerModes.Suspend)
            {
                m_LastChannelBeforSuspend = Engine.GetCurrentServiceDescriptor();
                Engine.SetState(EStateEngine.Stop);
            }

            if (e.Mode == PowerModes.Resume)
            {
                Engine.SetState(EStateEngine.Play);
                HandleAdapterError();
                ActionList_UpdateControlsState();
                if (m_LastChannelBeforSuspend != null)
                {
                    ActionList_SetChannel(new ChannelAdditionalParameters(m_LastChannelBeforSuspend.ChannelID));
                }
            }
        }

        /// <summary>
        /// When the scan reports that a video window was created or destroyed, playback is rebuilt.
        /// With no active playback the PAT/PMT graph is recreated; otherwise the ReloadPlayback
        /// command runs. A prohibited creation has its window reset and applied.
        /// </summary>
        private void CreateOrDestroyNoVideoWindow(VideoWindowReturncode videoWindowReturncode)
        {
            VideoWindowCreation.EAction windowAction =
                CVideoWindowList._m.ScanCreation(videoWindowReturncode);
            if (windowAction ==
                VideoWindowCreation.EAction.CreatedVideoWindowCreated ||
                windowAction ==
                VideoWindowCreation.EAction.CreatedVideoWindowDestroyed)
            {
                PlaybackSession playback = PlaybackManager._m.GetActivePlayback();
                if (playback == null)
                {
                    Player.ReCreatePatMapGraph();
                }
                else
                {
                    CommandManager._m.Execute("ReloadPlayback");
                }
            }

            if (windowAction == VideoWindowCreation.EAction.ProhibitedCreated)
            {
                videoWindowReturncode.Data.ResetWindow();
                videoWindowReturncode.Apply();
            }
        }

        /// <summary>
        /// The source is freed before the password check, so a failed or refused check returns
        /// false with nothing playing. Only a passed check tunes the channel.
        /// </summary>
        private bool SetProtectedChannel(ChannelIdentifier channelId)
        {
            FreeSource();

            if (!SetChannelUseParentalControl(channelId))
            {
                return false;
            }

            ActionList_SetChannel(new ChannelAdditionalParameters(channelId));

            return true;
        }

        /// <summary>
        /// The target channel is stored on the OSD password helper first. If its Show returns true,
        /// this method returns false at once. Otherwise the OSD is hidden and a modal dialog asks
        /// for the parental password, and only an explicit true result lets the channel through.
        /// </summary>
        private bool SetChannelUseParentalControl(ChannelIdentifier channelId)
        {
            ((OSDWindowHelper_OSDPasswordForm)SkinWindowManager.manager.osdPassword).m_NewChannel = channelId;
            if (SkinWindowManager.manager.osdPassword.Show(null))
            {
                return false;
            }
            SkinWindowManager.manager.osdPassword.Hide();
            return EditStringForm.AskParentControlPassword(this, Localization.Strings.GetString("Incorrerct password.")) == true;
        }

        /// <summary>
        /// Order matters here: OSDs are hidden, the window is selected and only then is its panel
        /// looked up, so GetCurrentVideoPanel sees the new selection. SetFittedPanel may receive
        /// null.
        /// </summary>
        private void ActivateVideoWindow(VideoWindowReturncode videoWindow)
        {
            SkinWindowManager.manager.HideAll();
            CVideoWindowList._m.SelectVideoWindow(videoWindow);
            SkinPanel videoPanel = GetCurrentVideoPanel();
            SetFittedPanel(videoPanel);
            if (videoPanel != null)
            {
                videoPanel.Visible = true;
            }

            ServiceDescriptor service = Engine.GetCurrentServiceDescriptor();
            m_StatusBarManager.SetCurrentService(service);
            UpdateChannelInfo(service);
            // EPG is switched only when a current EPG channel exists (index above -1) and differs
            // from the playing service. If the active telecast's rating is not allowed, the
            // protected-channel path runs and the control and recording refresh below is skipped.
            if (service != null && EpgStorage._m.CurrentChannelIndex > -1 &&
                EpgStorage._m.CurrentChannel.m_ChannelID.CompareTo(service.ChannelID) != 0)
            {
                EpgStorage._m.OnChangeChannel(service.ChannelID);
                m_StatusBarManager.SetCurrentChannel(service.ChannelID);
                if (EpgStorage._m.CurrentChannel.m_ActiveTelecast != null &&
                    !GeneralSettings._m.m_ParentControl.IsAllowed((int)EpgStorage._m.CurrentChannel.m_ActiveTelecast.m_ParentControl))
                {
                    SetProtectedChannel(service.ChannelID);
                    return;
                }
            }

            ActionList_UpdateControlsState();
            SetRecordingState(CVideoWindowList._m.GetVideoWindow() != null &&
                              CVideoWindowList._m.GetVideoWindow().Data.IsRecording());
        }

        /// <summary>
        /// Every top-level main menu item must be a SkinToolStripMenuItem, or the cast throws.
        /// Returns true as soon as any main menu drop-down or one of the listed context menus is
        /// visible.
        /// </summary>
        private bool IsAnyMenuVisible()
        {
            var dropDowns = new List<ToolStripDropDown>();
            for (int i = 0; i < MainMenu.Items.Count; i++)
            {
                dropDowns.Add(((SkinToolStripMenuItem)MainMenu.Items[i]).DropDown);
            }

            dropDowns.Add(ChannelListContextMenu);
            dropDowns.Add(TreeListContextMenuStrip);
            dropDowns.Add(TrayContextMenuStrip1);
            dropDowns.Add(MultiVideoWindowControlContextMenuStrip);
            dropDowns.Add(AudioStreamsContextMenuStrip1);
            dropDowns.Add(VideoPanelPopupMenu);

            foreach (ToolStripDropDown dropDown in dropDowns)
            {
                if (dropDown.Visible)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// For maximised or minimised forms the restore bounds are stored instead of the current
        /// ones, so the normal-state size survives; the window state is stored separately as an
        /// integer.
        /// </summary>
        private void SaveFormsPositions()
        {
            var forms = new ArrayList();
            forms.Add(this);
            forms.AddRange(DockForms.ToArray());
            foreach (Form form in forms)
            {
                string section = form == this ? "" : form.Name;
                m_MainFormSettings.Set(section, "WindowState", (int)form.WindowState);
                if (form.WindowState == FormWindowState.Normal)
                {
                    m_MainFormSettings.Set(section, "Left", form.Left);
                    m_MainFormSettings.Set(section, "Top", form.Top);
                    m_MainFormSettings.Set(section, "Width", form.Width);
                    m_MainFormSettings.Set(section, "Height", form.Height);
                }
                else
                {
                    m_MainFormSettings.Set(section, "Left", form.RestoreBounds.Left);
                    m_MainFormSettings.Set(section, "Top", form.RestoreBounds.Top);
                    m_MainFormSettings.Set(section, "Width", form.RestoreBounds.Width);
                    m_MainFormSettings.Set(section, "Height", form.RestoreBounds.Height);
                }
            }
        }

        /// <summary>
        /// A rectangle counts as on screen if it overlaps any screen's working area even partly.
        /// For example, a window sticking 200 pixels off the right edge still qualifies; one placed
        /// entirely on a disconnected monitor does not.
        /// </summary>
        private bool IsOnScreen(Rectangle bounds)
        {
            foreach (Screen screen in Screen.AllScreens)
            {
                if (screen.WorkingArea.IntersectsWith(bounds))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Each form's stored bounds fall back to its current ones and are applied only when on
        /// screen. The main form's windowed bounds are checked the same way, and its window state
        /// is restored last so it applies after the bounds are set.
        /// </summary>
        private void LoadFormsPositions()
        {
            Rectangle bounds;
            var forms = new ArrayList();
            forms.Add(this);
            forms.AddRange(DockForms.ToArray());
            foreach (Form form in forms)
            {
                string section = form == this ? "" : form.Name;
                bounds = new Rectangle(
                    m_MainFormSettings.Get(section, "Left", form.Left),
                    m_MainFormSettings.Get(section, "Top", form.Top),
                    m_MainFormSettings.Get(section, "Width", form.Width),
                    m_MainFormSettings.Get(section, "Height", form.Height));
                if (IsOnScreen(bounds))
                {
                    form.Bounds = bounds;
                }
            }

            bounds = new Rectangle(
                m_MainFormSettings.Get("", "WindowedLeft", Left),
                m_MainFormSettings.Get("", "WindowedTop", Top),
                m_MainFormSettings.Get("", "WindowedWidth", Width),
                m_MainFormSettings.Get("", "WindowedHeight", Height));
            if (IsOnScreen(bounds))
            {
                WindowedFormBounds = bounds;
            }

            WindowState = (FormWindowState)m_MainFormSettings.Get("", "WindowState", (int)WindowState);
        }

        /// <summary>
        /// Ignored when there is no video window or it is recording. Otherwise the next telecast is
        /// stored. Outside a channel change, a disallowed rating of the current channel's active
        /// telecast remembers the channel in history and then runs the protected-channel path.
        /// </summary>
        private void EpgStorage_NextTelecastChanged(EpgStorage sender, EpgStorage.EpgDataChangedEventArgs e)
        {
            VideoWindowReturncode videoWindow = CVideoWindowList._m.GetVideoWindow();
            if (videoWindow.IsEmpty() || videoWindow.Data.IsRecording())
            {
                return;
            }

            CVideoWindowList.m_NextEpgEvent.SetTelecast(e.TelecastData);
            if (!m_bChannelChanging && EpgStorage._m.CurrentChannel.m_ActiveTelecast != null &&
                !GeneralSettings._m.m_ParentControl.IsAllowed((int)EpgStorage._m.CurrentChannel.m_ActiveTelecast.m_ParentControl))
            {
                ChannelHistory._m.Remember(EpgStorage._m.CurrentChannel.m_ChannelID);
                SetProtectedChannel(EpgStorage._m.CurrentChannel.m_ChannelID);
                return;
            }

            if (SkinWindowManager.manager.osdCaption.IsVisible())
            {
                SkinWindowManager.manager.osdCaption.Refresh();
            }
        }

        /// <summary>
        /// Stores the new current telecast, refreshes a visible caption OSD and puts the telecast
        /// text in the status bar; nothing happens when there is no video window.
        /// </summary>
        private void EpgStorage_CurrentTelecastChanged(EpgStorage sender, EpgStorage.EpgDataChangedEventArgs e)
        {
            VideoWindowReturncode videoWindow = CVideoWindowList._m.GetVideoWindow();
            if (videoWindow.IsEmpty())
            {
                return;
            }

            CVideoWindowList.m_CurrentEpgEvent.SetTelecast(e.TelecastData);
            if (SkinWindowManager.manager.osdCaption.IsVisible())
            {
                SkinWindowManager.manager.osdCaption.Refresh();
            }

            m_StatusBarManager.SetCurrentEvent(CVideoWindowList.m_CurrentEpgEvent.GetText());
        }

        /// <summary>
        /// Skipped entirely when modules are disabled. Menu items tagged with a ModuleInfo are
        /// removed first; decrementing i after RemoveAt keeps the next item from being skipped. One
        /// item is then added per service module.
        /// </summary>
        private void UpdateModulesMenu()
        {
            if (Globals._m.GetFlag(Globals.EFlags.DisableModules, false))
            {
                return;
            }

            m_Modules = ModuleLoader.GetModules(EModuleType.Service, true);
            for (int i = 0; i < serviceToolStripMenuItem.DropDownItems.Count; i++)
            {
                if (serviceToolStripMenuItem.DropDownItems[i].Tag != null &&
                    serviceToolStripMenuItem.DropDownItems[i].Tag is ModuleInfo)
                {
                    serviceToolStripMenuItem.DropDownItems.RemoveAt(i--);
                }
            }

            // The media server is cleared before the loop, so it ends up as the last media-server
            // module found in no-graph mode, or stays null.
            GeneralSettings._m.m_MediaServer = null;
            for (int i = 0; i < m_Modules.Count; i++)
            {
                ModuleInfo module = m_Modules[i];
                var menuItem = new SkinToolStripMenuItem();
                menuItem.Text = module.Name;
                serviceToolStripMenuItem.DropDownItems.Add(menuItem);
                menuItem.Click += ModuleMenuItem_Click;
                menuItem.Tag = module;
                if (GeneralSettings._m.m_bNoGraphMode && module.GetModule().IsMediaServer())
                {
                    GeneralSettings._m.m_MediaServer = module;
                }
            }
        }

        /// <summary>
        /// An index of -1 toggles between 0 and 1. Any other value is stored as given, so 0 shows
        /// the normal icon and every non-zero index shows the recording icon.
        /// </summary>
        private void UpdateTrayIcon(int iconIndex)
        {
            if (iconIndex != -1)
            {
                m_TrayIconIndex = iconIndex;
            }
            else
            {
                m_TrayIconIndex = m_TrayIconIndex != 0 ? 0 : 1;
            }

            if (m_TrayIconIndex == 0)
            {
                TrayIcon1.Icon = Resource_images.TrayIconNormal();
                return;
            }

            TrayIcon1.Icon = Resource_images.TrayIconRecording();
        }

        /// <summary>
        /// Keeps the status bar, the selected video window, the record OSD, the record button and
        /// the tray icon in step. The tray gets index 1 for recording and 0 otherwise.
        /// </summary>
        private void SetRecordingState(bool isRecording)
        {
            m_StatusBarManager.SetRecording(isRecording);
            CVideoWindowList._m.SetRecording(CVideoWindowList._m.GetVideoWindow(), isRecording);
            if (isRecording)
            {
                SkinWindowManager.manager.osdRecordInd.Show(null);
            }
            else
            {
                SkinWindowManager.manager.osdRecordInd.Hide();
            }

            ToolButtonRecord.Checked = isRecording;
            UpdateTrayIcon(isRecording ? 1 : 0);
        }

        /// <summary>
        /// The status bar icon is updated only when a service is playing, but the caption OSD icon
        /// is refreshed either way. That OSD slot must hold a ChannelCaption helper for the cast.
        /// </summary>
        private void UpdateChannelIcon()
        {
            if (m_bAfterShown)
            {
                ServiceDescriptor service = Engine.GetCurrentServiceDescriptor();
                if (service != null)
                {
                    m_StatusBarManager.StatusBar_ChannelIcon.ImageIndex = (int)service.GetIconIndex();
                }

                ((OSDWindowHelper_ChannelCaption)SkinWindowManager.manager.osdCaption).UpdateIcon();
            }
        }

        private void UpdateStatusBarSignal()
        {
            m_StatusBarManager.UpdateSignal();
        }

        /// <summary>
        /// The engine is bound to this window's handle. Init errors are reported before the status
        /// bar is cleared and the last channel from history is tuned.
        /// </summary>
        private void InitEngine()
        {
            Engine.Init(Handle, this);
            HandleAdapterError();
            m_StatusBarManager.SetCurrentService(null);
            ActionList_SetChannel(new ChannelAdditionalParameters(ChannelHistory._m.GetLastChannel()));
        }

        private bool ActionList_SetChannelById(ChannelIdentifier channelId)
        {
            return ActionList_SetChannel(new ChannelAdditionalParameters(channelId));
        }

        /// <summary>
        /// The file is added to the media history even when no playback is active; only an active
        /// playback is asked to process it.
        /// </summary>
        public void ActionList_PlaybackFileName(string fname)
        {
            Player.AddMediaFileToMediaFileHistory(fname);
            if (PlaybackManager._m.GetActivePlayback() != null)
            {
                PlaybackManager._m.GetActivePlayback().ProcessFileName();
            }
        }

        /// <summary>
        /// Any unlisted mode falls back to Normal, the same as Windowed.
        /// </summary>
        private FittedFormMode ConvertFormMode(EMainFormMode EMainFormMode)
        {
            switch (EMainFormMode)
            {
                case EMainFormMode.Windowed:
                    return FittedFormMode.Normal;
                case EMainFormMode.FullScreen:
                    return FittedFormMode.FullScreen;
                case EMainFormMode.Hidden:
                    return FittedFormMode.Hidden;
                default:
                    return FittedFormMode.Normal;
            }
        }
    }
}
