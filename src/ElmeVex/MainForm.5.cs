/*
 * Runs the main window's setup and user actions. It chooses and applies a skin, and shows or hides
 * menu items depending on the engine flags and the device state. It saves and restores the bounds
 * of the main window and its dock forms, keeps the record indicators and the tray icon in step,
 * and handles the menu commands for scanning, devices, settings and channel list tabs. Most
 * methods work through the shared CProgDvb._m, CEngineInterface._m and CVideoWindowList._m
 * singletons and the m_MainFormSettings store. Engine and channel actions go through m_Helper,
 * which only the parameterless constructor creates.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;

using DaldeRix.Skins;
using EngineApiWrapper;
using ProgDvbNet.Win;
using ElmeVex.CD;
using ProgDvbNet.BC;
using ElmeVex.CD.dvbplayer;
using ProgDvbNet.BC.dvbplayer;
using System.Collections;
using DaldeRix.Skins.Docking;
using ElmeVex.CD.Plugins;
using DaldeRix.Skins.ChannelTree;
using ElmeVex;

using ChannelListForm = DaldeRix.Skins.ChannelListForm;
using ChannelListViewBase = DaldeRix.Skins.ChannelListViewBase;
using System.Windows.Forms;

using CTransponderInf = EngineApiWrapper.CTransponderInf;
using CRecordingInf= EngineApiWrapper.CRecordingInf;
using CChannelInf = EngineApiWrapper.CChannelInf;
using CProgDvbDevProductManager = ProgDvbNet.BC.CProgDvbDevProductManager;
using CProgDvbDevProduct = ProgDvbNet.BC.CProgDvbDevProduct;
using CTimeShiftState = EngineApiWrapper.CTimeShiftState;
using ElmeVex.Properties;
using DaldeRix.Skins.EPGTimeLine;
using DaldeRix.Skins.Dialogs;
using System.Text;

namespace ElmeVex
{
    public partial class MainForm : DaldeRix.Skins.FittedForm, IDvbEvents
    {
        /// <summary>
        /// Skin-design constructor. It builds the controls, adds the equalizer and quick URL
        /// panels, and records the design flag. It then turns off the signal timer and hides the
        /// tray icon in design mode. It never assigns m_Helper, so that field stays null on this
        /// path and anything routed through the helper needs the parameterless constructor.
        /// </summary>
        public MainForm(bool isSkinDesign)
            : base()
        {
            InitializeComponent();
            InitializeEqualizer(true);
            InitializeQuickUrl(true);
            ((ChannelListViewBase)guiChannelListView).ImageList = ChannelTreeImageList;
            // GetOtherForms and MainForm_FormClosing read this flag later to decide how they
            // behave, so it must be set here, before either can run.
            DesigerModeControl.m_bInEditorMode = isSkinDesign;

            SignalTimer.Enabled = false;

            m_StatusBarManager.StatusBar_NetworkTrafficStatistic = StatusBar_NetworkTrafficStatistic;
            m_StatusBarManager.FullByRandomNumberForSkinEditor();

            if (isSkinDesign)
            {
                TrayIcon1.Visible = false;
            }
        }

        /// <summary>
        /// Outside editor mode this returns an empty array. In editor mode it first fills the OSD
        /// manager's helper slots, because the manager can only return forms it has been given.
        /// </summary>
        public override SkinForm[] GetOtherForms()
        {
            if (!DesigerModeControl.m_bInEditorMode)
            {
                return new SkinForm[] { };
            }
            else
            {
                //загружаем скины для формы OSDMain.

                AllocateOSDForms();

                // The overload with arguments runs before the parameterless one, whose array
                // becomes the result.
                CProgDvb._m.m_pOSD.manager.Manager(true, null);

                return CProgDvb._m.m_pOSD.manager.Manager();
            }
        }

        /// <summary>
        /// Runtime constructor. m_Helper is assigned before InitializeObjects runs, so any use of
        /// the helper during that call sees a non-null object.
        /// </summary>
        public MainForm()
            : base()
        {
            m_Helper = new MainFormHelper(this);
            InitializeObjects();
        }

        /// <summary>
        /// Puts a new helper object into each of the fifteen OSD slots and replaces whatever was
        /// there before. Other code relies on these exact types, for example OnNewChannelTuned
        /// casts osdCaption back to OSDWindowHelper_ChannelCaption.
        /// </summary>
        void AllocateOSDForms()
        {
            CProgDvb._m.m_pOSD.manager.osdCaption = new OSDWindowHelper_ChannelCaption();
            CProgDvb._m.m_pOSD.manager.osdRecordInd = new OSDWindowHelper_RecordIndForm();
            CProgDvb._m.m_pOSD.manager.osdChannelList = new OSDWindowHelper_OSDNewChannelListForm();
            CProgDvb._m.m_pOSD.manager.osdVolume = new OSDWindowHelper_VolumeForm();
            CProgDvb._m.m_pOSD.manager.osdMainDialog = new OSDWindowHelper_OSDNewMainDialogForm();
            CProgDvb._m.m_pOSD.manager.osdSmallMainDialog = new OSDWindowHelper_OSDNewSmallMainDialogForm();
            CProgDvb._m.m_pOSD.manager.osdTeletext = new OSDWindowHelper_OSDTeletextForm();
            CProgDvb._m.m_pOSD.manager.osdEPGList = new OSDWindowHelper_OSDEpgListForm();
            CProgDvb._m.m_pOSD.manager.osdEPGGrid = new OSDWindowHelper_OSDEpgGridForm();
            CProgDvb._m.m_pOSD.manager.osdPassword = new OSDWindowHelper_OSDPasswordForm();
            CProgDvb._m.m_pOSD.manager.osdZoom = new OSDWindowHelper_OSDZoomForm();
            CProgDvb._m.m_pOSD.manager.osdTimeshift = new OSDWindowHelper_OSDTimeshiftForm();
            CProgDvb._m.m_pOSD.manager.osdRecordStat = new OSDWindowHelper_OSDRecordStatisticForm();
            CProgDvb._m.m_pOSD.manager.osdExitConfirmation = new OSDWindowHelper_OSDExitConfirmationForm();
            CProgDvb._m.m_pOSD.manager.osdReminder = new OSDWindowHelper_OSDEpgReminderForm();
        }

        /// <summary>
        /// Posts the delegate to the UI thread and returns without waiting. Invoke_ below blocks
        /// until the delegate has run.
        /// </summary>
        public void BeginInvoke_(Delegate e, object[] f)
        {
            BeginInvoke(e, f);
        }

        public void Invoke_(Delegate e, object[] f)
        {
            Invoke(e, f);
        }


        /// <summary>
        /// возвращает текущую видео-панель.
        /// </summary>
        public SkinPanel GetCurrentVideoPanel()
        {
            // Returns null when the current video window is empty or has no parent. Otherwise the
            // parent's parent control is cast to SkinPanel, and that cast throws
            // InvalidCastException if the control is of another type.
            CVideoWindow Window = CVideoWindowList._m.GetCurrentVideoWindow();
            
            if (Window.IsEmpty() || (Window.GetParent() == null))
                return null;
            else
                return (SkinPanel)Window.GetParent().GetParentControl();
        }
        /// <summary>
        /// The video panel item is usable only in multi-form layouts. MainForm_Move is taken off
        /// this form and then moved to whichever form hosts m_VideoTabControl. Removing it before
        /// adding it means that repeated calls leave a single subscription, even when the host is
        /// this form.
        /// </summary>
        private void UpdateSkinMenuItems()
        {
            videoPanelToolStripMenuItem.Enabled = IsMultiForm;
            Move -= MainForm_Move;
            Form formWithVideoWindows = m_VideoTabControl.FindForm();

            if (formWithVideoWindows != null)
            {
                formWithVideoWindows.Move -= MainForm_Move;
                formWithVideoWindows.Move += MainForm_Move;
            }
        }

        /// <summary>
        /// Reads the stored skin path and makes it absolute. The skin is loaded only if the path is
        /// non-empty, the file exists, and its lower-cased file name differs from
        /// DesigerModeControl.SkinFileName. That branch returns true even when the load fails with
        /// a version error; in that case the name is cleared after the message box. Otherwise the
        /// default skin is applied, unless bEmpty is set, and the result is false. Example: a
        /// stored value of "" has length 0, so it goes to the default branch.
        /// </summary>
        bool SelectAppropriateSkin(bool bEmpty)
        {
            bool bRes = false;
            m_SkinFileName = m_MainFormSettings.GetValue(MAIN_FORM, SKIN_FILE_NAME, "");
            m_SkinFileName = CPath._m.AbsolutePath(m_SkinFileName);
            if (m_SkinFileName.Length > 0 && File.Exists(m_SkinFileName) &&
                (Path.GetFileName(m_SkinFileName).ToLower() != DesigerModeControl.SkinFileName))
            {
                try
                {
                    this.SetSkins(m_SkinFileName);
                }
                catch (IncorrectSkinVersionException)
                {
                    MessageBox.Show(Form.ActiveForm, CStrings.GetString(CStrings.S_THE_SKIN_HAS_EARLIER_VERSION) + Resources.PROGRAM_SETTINGS_WILL_BE_RESET + m_SkinFileName, CStrings.GetString(CStrings.S_PROGDVB), MessageBoxButtons.OK);
                    m_SkinFileName = "";
                }
                // The |= operator can only set the check. It becomes checked when the layout is
                // not multi-form, and in a multi-form layout its earlier state stays as it was.
                videoPanelToolStripMenuItem.Checked |= !IsMultiForm;
                UpdateSkinMenuItems();
                bRes = true;
            }
            else
            {
                if (!bEmpty)
                {
                    SkinObject skin = GetDefaultSkinObject();
                    this.SetSkinObject(skin);
                }

                m_SkinFileName = "";
                bRes = false;
            }

            // With the InternetTV core flag, seven device-related items are hidden for good.
            // Without it, visibility depends on the device state.
            if (CProgDvb._m.HasCoreFlag(CProgDvb.EFlags.InternetTV, false))
            {
                deviceListToolStripMenuItem.Visible = false;
                pluginsToolStripMenuItem.Visible = false;
                progDVBHomePageToolStripMenuItem.Visible = false;
                checkForUpdatesToolStripMenuItem.Visible = false;
                channelBaseStatisticToolStripMenuItem.Visible = false;

                scanTransponderToolStripMenuItem.Visible = false;
                renumberBySIDToolStripMenuItem.Visible = false;
            }
            else
            {
                SetMenuItemVisibilityByDeviceState();
            }

            m_StatusBarManager.ShowNetworkTrafficIfNeed();

            Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
            // The OSD takes its skin object from the channel list view. This must come after the
            // skin is applied above, or the OSD would keep the previous skin.
            CProgDvb._m.m_pOSD.m_SkinObject = guiChannelListView.GetSkinObject();
            return bRes;
        }

        /// <summary>
        /// Returns early under the InternetTV flag, so items hidden in SelectAppropriateSkin stay
        /// hidden when ShowDeviceList calls this. Otherwise the nine items are shown together
        /// unless the Internet TV device state is ShowError.
        /// </summary>
        void SetMenuItemVisibilityByDeviceState()
        {
            if (CProgDvb._m.HasCoreFlag(CProgDvb.EFlags.InternetTV, false))
                return;

            bool bOpened = !(CProgDvbDevProductManager._m.m_InternetTvDeviceState == CProgDvbDevProductManager.EInternetTvDevicesState.ShowError);

            renumberBySIDToolStripMenuItem.Visible = bOpened;
            channelsearchToolStripMenuItem.Visible = bOpened;
            scanTransponderToolStripMenuItem.Visible = bOpened;
            blindSearchToolStripMenuItem.Visible = bOpened;
            toolStripMenuItem2.Visible = bOpened;
            teletextToolStripMenuItem.Visible = bOpened;
            pluginsToolStripMenuItem.Visible = bOpened;
            DiSEqCToolStripMenuItem.Visible = bOpened;
            cAMInterfaceToolStripMenuItem.Visible = bOpened;
        }


        MainFormHelper m_Helper = null;


        /// <summary>
        /// The control is added to its panel and initialised before it is docked to fill the panel.
        /// </summary>
        void InitializeEqualizer(bool EnableEffectivePlus)
        {
            m_EqualizerPanelControl = new EqualizerPanelControl(EnableEffectivePlus);
            this.EqualizarPanel.Controls.Add(m_EqualizerPanelControl);
            m_EqualizerPanelControl.InitPanel();
            m_EqualizerPanelControl.Dock = DockStyle.Fill;
        }
        void InitializeQuickUrl(bool hasProductManager)
        {
            m_QuickUrlPanelControl = new QuickUrlPanelControl();
            this.QuickUrlPanel.Controls.Add(m_QuickUrlPanelControl);
            m_QuickUrlPanelControl.InitPanel(hasProductManager);
            // Keeps the panel's border and non-client size and swaps only the client height.
            // Example: a height of 120 with a client height of 116 leaves 4 pixels of border, so
            // an initial control height of 80 makes the panel 84 high.
            this.QuickUrlPanel.Height = this.QuickUrlPanel.Height - this.QuickUrlPanel.ClientSize.Height
                + m_QuickUrlPanelControl.GetPanelInitHeight();
            m_QuickUrlPanelControl.Dock = DockStyle.Fill;
        }

        internal void DisplayVersionConflict()
        {
            // A null message means the engine reports no conflict, and then nothing is shown.
            string message = CEngineInterface._m.CheckVersionConflict();
            if (message != null)
                MessageBox.Show(this, message, CStrings.S_ENGINE_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// обработчик который отображает предупреждающие сообщения по видео в главной форме.
        /// </summary>
        /// <param name="sender"></param>
        void videoWindow_VideoWarning(CVideoWindow sender)
        {
            // A missing video stream, or transcoding that is not possible, is treated as a
            // possible card access problem. With no card reader sockets the engine is asked to
            // verify the CAM; otherwise a card reader warning is queued. A decoder failure resets
            // the decoder and replays. Any other warning state is ignored.
            VIDEO_WARNING state = CVideoWindowList._m.GetVideoWarning(sender);
            if (state == VIDEO_WARNING.ABSENT_VIDEO_STREAM || state == VIDEO_WARNING.TRANSCODING_NOT_POSSIBLE)
            {
                CardReaderSockets sockets = CProgDvbDevProductManager._m.GetCurrentCardReaderSockets();
                if (sockets == null)
                {
                    CEngineInterface._m.CardServer_VerifyCAM();
                }
                else
                {
                    CProgDvb._m.m_Messages.AddMessage(CStrings.S_CARD_READER_WARNING);
                }
            }

            if (state == VIDEO_WARNING.DECODER_FAILURE)
            {
                // The reset comes before the replay so that playback restarts on a freshly reset
                // decoder.
                sender.Decoder.Reset();
                sender.Replay();
            }
        }

        /// <summary>
        /// Returns true while any drop-down is open: a main menu's drop-down or one of the six
        /// context menus listed below. Each main menu item is cast to SkinToolStripMenuItem, so an
        /// item of another type would throw.
        /// </summary>
        public bool GetDropDownMenuItem()
        {
            List<ToolStripDropDown> MenuList = new List<ToolStripDropDown>();

            for (int i = 0; i < MainMenu.Items.Count; i++)
            {
                MenuList.Add(((SkinToolStripMenuItem)MainMenu.Items[i]).DropDown);
            }

            MenuList.Add(ChannelListContextMenu);
            MenuList.Add(TreeListContextMenuStrip);
            MenuList.Add(TrayContextMenuStrip1);
            MenuList.Add(MultiVideoWindowControlContextMenuStrip);
            MenuList.Add(AudioStreamsContextMenuStrip1);
            MenuList.Add(VideoPanelPopupMenu);

            foreach (ToolStripDropDown menucontext in MenuList)
            {
                if (menucontext.Visible)
                    return true;
            }

            return false;
        }

        //сохранение позиции и размеров окна.
        void SaveFormWindowState()
        {
            // The main form is stored under MAIN_FORM and each dock form under its own Name, so
            // two dock forms with the same name overwrite each other's section.
            ArrayList DockFormList = new ArrayList();
            DockFormList.Add(this);
            DockFormList.AddRange(DockForms.ToArray());

            foreach (Form form in DockFormList)
            {
                String SectionName = (form == this) ? MAIN_FORM : form.Name;
                m_MainFormSettings.SetValue(SectionName, STATE, (int)form.WindowState);
                // A maximized or minimized form stores its RestoreBounds, which is its
                // normal-state rectangle, so restoring it later does not bring back the
                // full-screen or taskbar size.
                if (form.WindowState == FormWindowState.Normal)
                {
                    m_MainFormSettings.SetValue(SectionName, BOUNDS_LEFT, form.Left);
                    m_MainFormSettings.SetValue(SectionName, BOUNDS_TOP, form.Top);
                    m_MainFormSettings.SetValue(SectionName, BOUNDS_WIDTH, form.Width);
                    m_MainFormSettings.SetValue(SectionName, BOUNDS_HEIGHT, form.Height);
                }
                else
                {
                    m_MainFormSettings.SetValue(SectionName, BOUNDS_LEFT, form.RestoreBounds.Left);
                    m_MainFormSettings.SetValue(SectionName, BOUNDS_TOP, form.RestoreBounds.Top);
                    m_MainFormSettings.SetValue(SectionName, BOUNDS_WIDTH, form.RestoreBounds.Width);
                    m_MainFormSettings.SetValue(SectionName, BOUNDS_HEIGHT, form.RestoreBounds.Height);
                }
            }
        }

        /// <summary>
        /// Any overlap with a screen's working area counts, even a partial one. Example: with a
        /// single screen at the origin, a rectangle at (-500, 0) that is 400 wide ends at -100, so
        /// it does not intersect and the result is false.
        /// </summary>
        bool IsRectangleOnScreen(System.Drawing.Rectangle r)
        {
            bool bRes = false;
            foreach (Screen screen in System.Windows.Forms.Screen.AllScreens)
            {
                if (screen.WorkingArea.IntersectsWith(r))
                {
                    bRes = true;
                    break;
                }
            }
            return bRes;
        }

        void LoadFormWindowState()
        {
            ArrayList DockFormList = new ArrayList();
            DockFormList.Add(this);
            DockFormList.AddRange(DockForms.ToArray());

            foreach (Form form in DockFormList)
            {
                String SectionName = (form == this) ? MAIN_FORM : form.Name;
                // Each default is the form's current value, so a missing key leaves that
                // coordinate as it is. The rectangle is applied only if it is still visible on
                // some screen, which keeps a form from opening off-screen after a monitor change.
                System.Drawing.Rectangle r = new Rectangle(
                    m_MainFormSettings.GetValue(SectionName, BOUNDS_LEFT, form.Left),
                    m_MainFormSettings.GetValue(SectionName, BOUNDS_TOP, form.Top),
                    m_MainFormSettings.GetValue(SectionName, BOUNDS_WIDTH, form.Width),
                    m_MainFormSettings.GetValue(SectionName, BOUNDS_HEIGHT, form.Height));

                if (IsRectangleOnScreen(r))
                {
                    form.Bounds = r;
                }
            }

            // These are separate keys for WindowedFormBounds, checked against the screens in the
            // same way before use.
            System.Drawing.Rectangle r1 = new Rectangle(
                    m_MainFormSettings.GetValue(MAIN_FORM, WINDOWED_BOUNDS_LEFT, this.Left),
                    m_MainFormSettings.GetValue(MAIN_FORM, WINDOWED_BOUNDS_TOP, this.Top),
                    m_MainFormSettings.GetValue(MAIN_FORM, WINDOWED_BOUNDS_WIDTH, this.Width),
                    m_MainFormSettings.GetValue(MAIN_FORM, WINDOWED_BOUNDS_HEIGHT, this.Height));

            if (IsRectangleOnScreen(r1))
            {
                this.WindowedFormBounds = r1;
            }

            //восстановление состояния
            WindowState = (FormWindowState)m_MainFormSettings.GetValue(MAIN_FORM, STATE, (int)WindowState);
        }

        /// <summary>
        /// Устанавливает иконку в трее.
        /// </summary>
        void SetTrayIcon(int nIconIndex)
        {
            // An argument of -1 toggles between 0 and 1, and any other value is stored as given.
            // Example: with the index at 0, -1 gives 1; an argument of 5 is kept as 5 and also
            // shows the recording icon, because only 0 selects the normal icon.
            m_TrayIconIndex = (nIconIndex != -1) ? nIconIndex : ((m_TrayIconIndex == 0) ? 1 : 0);

            if (m_TrayIconIndex == 0)
            {
                TrayIcon1.Icon = Properties.Resource_images.TrayIcon;
            }
            else
            {
                TrayIcon1.Icon = Properties.Resource_images.TrayIconRec;
            }
        }

        /// <summary>
        /// Запись / остановка записи.
        /// </summary>
        void SetRecordState(bool val)
        {
            // The status bar, the current video window, the OSD record indicator, the toolbar
            // button and the tray icon are all set from the same flag so that they agree.
            m_StatusBarManager.SetRecordState(val);
            CVideoWindowList._m.SetRecordState(CVideoWindowList._m.GetCurrentVideoWindow(), val);

            if (val)
                CProgDvb._m.m_pOSD.manager.osdRecordInd.Show(null);
            else
                CProgDvb._m.m_pOSD.manager.osdRecordInd.Hide();

            ToolButtonRecord.Checked = val;
            SetTrayIcon(val ? 1 : 0);
        }

        void OnNewChannelTuned()
        {
            // Does nothing until m_bAfterShown is set. When the engine returns no channel, the
            // status icon keeps its old image, but the caption OSD is still updated.
            if (m_bAfterShown)
            {
                CChannelInf Channel = CEngineInterface._m.GetCurrentChannel();
                if (Channel != null)
                    ((Label)m_StatusBarManager.StatusBar_ChannelIcon).ImageIndex = (int)Channel.GetVideoType();

                ((OSDWindowHelper_ChannelCaption)CProgDvb._m.m_pOSD.manager.osdCaption).ModeOnEvent();
            }
        }

        void OnEngineLostConnection()
        {
            m_StatusBarManager.SetEngineLostConnectionState();
        }

        void AttachToEngine()
        {
            // Reading Handle creates the window handle if it does not exist yet. The engine needs
            // it to deliver events to this form.
            CEngineInterface._m.SetEventsReceiver(this.Handle, this);
            DisplayVersionConflict();
            m_StatusBarManager.SetTvChannel(null);
            // Retunes to the last channel in the history through m_Helper, which must already
            // exist, so this path depends on the parameterless constructor.
            m_Helper.ActionList_SetChannel(new CChannelAction(CChannelHistory._m.GetLastChannel()));
        }

        bool SetChannel(CDvbChannel channel)
        {
            // Also handed to ScannerForm.Scan as the tune callback, so channels chosen during a
            // scan go through the same helper action list.
            return m_Helper.ActionList_SetChannel(new CChannelAction(channel));
        }

        void OnVideoWindowCaption(CVideoWindow window, string caption)
        {
        }

        void RunChannelSearch(object o, EventArgs args)
        {
            // A null sender tells the helper that the search was started from code (ShowDeviceList
            // passes null) rather than from a menu click. The channels, the scan submenu and the
            // control states are refreshed only when the helper reports success.
            if (m_Helper.RunChannelSearch(this, o == null))
            {
                CProgDvb._m.m_TVDevice.UpdateChannels();
                ((CChannelMenuBuilder)CProgDvb._m.m_TVDevice).CreateMenuItem(channelsearchToolStripMenuItem.DropDownItems,
                                new EventHandler(ScanMenuItem_Click));
                UpdateControlsState();
            }
        }
        

        void ShowDeviceList(object o, EventArgs args)
        {
            // The device list dialog is modal, so the devices are reloaded only after the user
            // closes it.
            DeviceListForm frm = new DeviceListForm();
            frm.ShowDialog(this);
            CProgDvb._m.m_TVDevice.ReloadDevices();
            // An incomplete channel tree starts a channel search straight away.
            if (!((CChannelMenuBuilder)CProgDvb._m.m_TVDevice).IsTreeComplited())
            {
                RunChannelSearch(null, null);
            }

            ((CChannelMenuBuilder)CProgDvb._m.m_TVDevice).CreateMenuItem(channelsearchToolStripMenuItem.DropDownItems,
                        new EventHandler(ScanMenuItem_Click));
            
            // The DiSEqC item's caption depends on whether the reloaded device supports DiSEqC.
            DiSEqCToolStripMenuItem.Text = CStrings.GetString(CProgDvb._m.m_TVDevice.IsDiseqcSupport() ?
                CStrings.B_DISEQC : CStrings.B_DISEQC_NOT_SUPPORTED );

            CProgDvbDevProductManager._m.DetectTvCardCapability(this, false);
            SetMenuItemVisibilityByDeviceState();
        }

        /// <summary>
        /// The item's Tag may hold a single TunePack or a list of them. With a null Tag, nothing
        /// happens after the panels are closed. A Tag of any other type still starts a scan, with
        /// an empty list.
        /// </summary>
        internal void ScanMenuItem_Click(object o, EventArgs args)
        {
            CloseAllInterfacePanels();
            if (((ToolStripItem)o).Tag != null)
            {
                List<RecordDlg.TunePack> TuneList = new List<RecordDlg.TunePack>();

                if (((ToolStripItem)o).Tag is RecordDlg.TunePack)
                { 
                    TuneList.Add((RecordDlg.TunePack)(((ToolStripItem)o).Tag));
                }
                else if (((ToolStripItem)o).Tag is List<RecordDlg.TunePack>)
                {
                    TuneList.AddRange((List<RecordDlg.TunePack>)(((ToolStripItem)o).Tag));
                }

                ScannerForm.Scan(this, TuneList,
                                new CEngineInterface.SetChannelCallback(SetChannel));
                SetAppicationCaption(CEngineInterface._m.GetCurrentVideoWindow());
            }
        }

        private void SelectDiSEqC(object sender, EventArgs e)
        {
            // The bottom-left corner of pluginsToolStripMenuItem is converted from client to
            // screen coordinates, because the engine's menu takes screen positions.
            Point pnt = PointToScreen(new Point(pluginsToolStripMenuItem.Bounds.Left, pluginsToolStripMenuItem.Bounds.Bottom));
            CEngineInterface._m.ShowDiSEqCMenu(this.Handle, pnt.X, pnt.Y);
        }

        void eventsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AudioVideoSettingsForm Frm = new AudioVideoSettingsForm();
            // The handler is attached before ShowDialog, so it runs when the dialog closes and
            // before the checks below.
            Frm.FormClosed += OnSoundSetForm_FormClosed;
            Frm.ShowDialog(this);
            if (Frm.m_NewSkinName != null)
            {
                // The new skin is stored as a relative path but not applied here.
                // SelectAppropriateSkin reads it on a later call.
                m_SkinFileName = Frm.m_NewSkinName;
                m_MainFormSettings.SetValue(MAIN_FORM, SKIN_FILE_NAME, CPath._m.RelativePath(m_SkinFileName));
            }
            if (Frm.m_IsModulesChanged)
            {
                m_Helper.UpdateModulesMenu(serviceToolStripMenuItem);
            }
            // A form shown with ShowDialog is not disposed when it closes, so it is disposed here
            // once its results have been read.
            Frm.Dispose();
        }
        void OnSoundSetForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Reapplies the settings the dialog may have changed: tray icon visibility, the
            // subtitle button and the OSD's subtitle and general settings.
            TrayIcon1.Visible = CProgDvb._m.m_bShowIconInTreyBar;
            ToolButtonSubtitle.Checked = CVideoWindowList._m.IsSubtitleEnable();
            CProgDvb._m.m_pOSD.UpdateSubtitles();
            CProgDvb._m.m_pOSD.UpdateSettings();
        }


        void TeletextToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CEngineInterface._m.HandleTeletextMenuItem();
        }

        private void statisticToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Does nothing when no channel tree is current.
            CDVBTree tree = GetCurrentTree();

            if (tree == null)
                return;

            ChannelListStatisticForm frm = new ChannelListStatisticForm();
            frm.m_Tree = tree.m_SourceTree;
            frm.ShowDialog(this);
        }


        void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // In editor mode, e.Cancel is left as it is and nothing is saved.
            if (DesigerModeControl.m_bInEditorMode)
            {
                return;
            }
            e.Cancel = false;
            // The Yes/No box is shown only when the video window list asks for confirmation, and
            // No is the default button. Choosing No cancels the close.
            if (CVideoWindowList._m.NeedExitConfirmation() &&
                System.Windows.Forms.MessageBox.Show(
                CStrings.GetString(CStrings.VYYDI_IZ_PROGRAMMI), CStrings.GetString(CStrings.VOPROS), MessageBoxButtons.YesNo,
                MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No)
            {
                e.Cancel = true;
            }
            // OSD positions, tray state and program settings are saved only if the close goes
            // ahead.
            if (!e.Cancel)
            {
                CProgDvb._m.osdSettings._m.SaveOSDWindowsPositions();
                CProgDvb._m.m_Tray._m.OutForm();
                CProgramSettings.Save();
            }
        }

        void changePropertiesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CloseAllInterfacePanels();
            // The selected tab's Tag must hold a CDVBTree and some tab must be selected. With
            // SelectedIndex at -1, the indexer throws.
            ChannelListPropertiesForm frm = new ChannelListPropertiesForm(
                ((CDVBTree)ChannelsTabControl.TabPages[ChannelsTabControl.SelectedIndex].Tag).m_SourceTree);
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                // On OK the tab caption takes the edited name and the tree is saved. On cancel
                // nothing changes.
                CDVBTree tree = ((CDVBTree)ChannelsTabControl.TabPages[ChannelsTabControl.SelectedIndex].Tag);
                ChannelsTabControl.TabPages[ChannelsTabControl.SelectedIndex].Text =
                    tree.m_SourceTree.m_Parameters.m_Name;
                tree.m_SourceTree.Save();
            }
        }

        void RemoveChannelsButton_Click(object sender, EventArgs e)
        {
            CloseAllInterfacePanels();
            RemoveChannelsForm frm = new RemoveChannelsForm();
            frm.ShowDialog(this);
        }

        void addTabButton_Click(object sender, EventArgs e)
        {
            SkinTabPage Page = new SkinTabPage();
            Page.Name = CDVBTree.m_TabPageDefaultName;
            Page.Text = CStrings.GetString(CStrings.S_NEW_CHANNEL_LIST);

            CDVBSourceTree SourceTree = new CDVBSourceTree();
            // The new source tree gets the default tab caption and the TV_AND_RADIO type, sorted
            // by name.
            SourceTree.Assign(Page.Text, CDVBTree.CDVBTreeParameters.CType.TV_AND_RADIO,
                              CDVBTree.CDVBTreeParameters.CSorting.ByName);

            // The tree and its page are registered before the properties dialog opens. If the
            // dialog is cancelled, both are removed again below, so no empty list is left behind.
            CProgDvb._m.MenuList.m_TreeList.Add(SourceTree);
            CDVBTree Tree = new CDVBTree(Page, SourceTree);
            ChannelsTabControl.TabPages.Add(Page);
            ChannelsTabControl.SizeMode = TabSizeMode.Normal;

            if (CProgDvb._m.m_pDialogs.ChannelListPropertiesDlg(this, Tree.m_SourceTree))
            {
                // Only a list whose type is still TV_AND_RADIO after editing is filled with all
                // channels, and then the whole menu list is saved.
                if (SourceTree.m_Parameters.m_Type ==
                    CDVBTree.CDVBTreeParameters.CType.TV_AND_RADIO)
                {
                    SourceTree.AddAllChannels();
                }
                CProgDvb._m.MenuList.Save();
            }
            else
            {
                CProgDvb._m.MenuList.m_TreeList.Remove(SourceTree);
                ChannelsTabControl.TabPages.Remove(Page);
                Tree = null;
            }
            
            // Tree is null only after a cancel. Otherwise the tab takes the name entered in the
            // dialog and is selected.
            if (Tree != null)
            {
                Tree.m_Page.Text = SourceTree.m_Parameters.m_Name;
                ChannelsTabControl.SelectedTab = Tree.m_Page;
            }
        }

        void deleteTabToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CDVBTree  Tree = GetCurrentTree();

            if (Tree != null)
            {
                // No is the default button. The tree is deleted only on Yes, and the delete item's
                // state is then re-evaluated from the current tab count.
                DialogResult Res = MessageBox.Show( CStrings.GetString(CStrings.UVEREN_ZA_LEVI_STOROKA), CStrings.GetString(CStrings.VOPROS),MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
                if (Res == DialogResult.Yes)
                {
                    CProgDvb._m.MenuList.DeleteTree(Tree.m_SourceTree);
                    deleteToolStripMenuItem.Enabled = ChannelsTabControl.TabPages.Count > 0;
                }
            }
        }

    }
}
