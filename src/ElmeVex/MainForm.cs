#define USE_NAV_BAR
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DaldeRix.Skins;

namespace ElmeVex
{
    public partial class MainForm : FittedForm, NTVideoHostWindow.PIntptrEvent
    {
        public MainForm(bool isSkinDesign)
        {
            InitializeComponent();
            SetQuickPlayController(true);
            SetQuickUrlController(true);
            guiChannelListView.ImageList = ChannelTreeImageList;
            m_bInEditorMode = isSkinDesign;
            SignalTimer.Enabled = false;
            m_StatusBarManager.StatusBar_NetworkTrafficStatistic = StatusBar_NetworkTrafficStatistic;
            m_StatusBarManager.FullByRandomNumberForSkinEditor();

            if (isSkinDesign)
                TrayIcon1.Visible = false;
        }

        public override SkinForm[] GetOtherForms()
        {
            if (m_bInEditorMode)
            {
                CreateOsdWindows();

                manager.NotifyIntefaceStateChanged(true);

                return manager.RefinishingSkinOSDForms();
            }
            else
                return new SkinForm[] { };
        }

        private void CreateOsdWindows()
        {
            #region Create OSD windows

            manager.osdCaption = new OSDWindowHelper_ChannelCaption();
            manager.osdRecordInd = new OSDWindowHelper_RecordIndForm();
            manager.osdChannelList = new OSDWindowHelper_OSDNewChannelListForm();
            manager.osdVolume = new OSDWindowHelper_VolumeForm();
            manager.osdMainDialog = new OSDWindowHelper_OSDNewMainDialogForm();
            manager.osdSmallMainDialog = new OSDWindowHelper_OSDNewSmallMainDialogForm();
            manager.osdTeletext = new OSDWindowHelper_OSDTeletextForm();
            manager.osdEPGList = new OSDWindowHelper_OSDEpgListForm();
            manager.osdEPGGrid = new OSDWindowHelper_OSDEpgGridForm();
            manager.osdPassword = new OSDWindowHelper_OSDPasswordForm();
            manager.osdZoom = new OSDWindowHelper_OSDZoomForm();
            manager.osdTimeshift = new OSDWindowHelper_OSDTimeshiftForm();
            manager.osdRecordStat = new OSDWindowHelper_OSDRecordStatisticForm();
            manager.osdExitConfirmation = new OSDWindowHelper_OSDExitConfirmationForm();
            manager.osdReminder = new OSDWindowHelper_OSDEpgReminderForm();

            #endregion
        }

        public MainForm()
        {
            AddTrace((int)ETraceTypes.Info, Strings.GetString("MainForm 1"));
            m_Helper = new MainFormHelper(this);
            AddTrace((int)ETraceTypes.Info, Strings.GetString("MainForm 2"));
            NTScreen.Init();
        }

        public void ExtInvoke(System.Delegate method, object[] args)
        {
            BeginInvoke(method, args);
        }

        public void ExtInvokeEx(System.Delegate method, object[] args)
        {
            base.Invoke(method, args);
        }

        public SkinPanel GetCurrentVideoPanel()
        {
            TNTVideoWindow win = CVideoWindowList._m.th();
            if (win.IsNull())
                return null;
            if (win.CurrentPanel == null)
                return null;
            return (SkinPanel)win.CurrentPanel.Control;
        }

        void HandleFormMove()
        {
            Move -= Self_Move;//avoid multi assignment
            Form parent = m_VideoTabControl.FindForm();
            if (parent != null)
            {
                parent.Move -= Self_Move;//avoid multi assignment
                parent.Move += Self_Move;
            }
        }

        bool SetSkinFile(bool runTime)
        {
            bool result = false;
            m_SkinFileName = m_MainFormSettings.ReadString("Look&Feel", "Skin", "");
            m_SkinFileName = NTSettings.GetAbsoluteFileName(m_SkinFileName);
            if (m_SkinFileName.Length > 0 && System.IO.File.Exists(m_SkinFileName) && System.IO.Path.GetFileName(m_SkinFileName).ToLower() != "atcerberus_sva09083.psk")
            {
                try
                {
                    SetSkins(m_SkinFileName);
                }
                catch (IncorrectSkinVersionException)
                {
                    MessageBox.Show(NTStartupOptions.MainDialog, Strings.GetString("Skin")+" \""+Strings.GetString("file")+":\"" + m_SkinFileName + Strings.GetString("\r\nnot supported"), Strings.GetString("Incorrect version"), System.Windows.Forms.MessageBoxButtons.OK);
                    m_SkinFileName = "";
                }
                HandleFormMove();
                result = true;
            }
            else
            {
                if (!runTime)
                {
                    //LoadDefaultSettings
                    SkinObject skin = GetDefaultSkinObject();
                    SetSkinObject(skin);
                }
                m_SkinFileName = "";
                result = false;
            }

            //restrict functional in internet TV mode
            if (EngineHackedState.Is(EHackedState.NETTV_LITE, false))
            {
                pluginsToolStripMenuItem.Visible = false;
                meldaTraHomePageToolStripMenuItem.Visible = false;
                checkForUpdatesToolStripMenuItem.Visible = false;
                channelBaseStatisticToolStripMenuItem.Visible = false;
                scanTransponderToolStripMenuItem.Visible = false;
                renumberBySIDToolStripMenuItem.Visible = false;
            }
            else
                SetMenuToDefault();

            m_StatusBarManager.ShowNetworkTrafficIfNeed();

            this.Icon = System.Drawing.Icon.ExtractAssociatedIcon(Application.ExecutablePath);

            NTLib.m_SkinObject = guiChannelListView.GetSkinObject();

            //v5.84 set nav bar properties
#if USE_NAV_BAR            
            NavigationTrackBar.ProgramsExtendedMarking = true;
            NavigationTrackBar.EnablingDelay = 3000;
#endif

            return result;
        }

        private void SetMenuToDefault()
        {
            if (EngineHackedState.Is(EHackedState.NETTV_LITE, false))
                return;

            bool value = !(TInterfaceApi._m.m_InternetTvDeviceState == EInternetTvDevicesState.InViewMode);

            renumberBySIDToolStripMenuItem.Visible = value;

            channelsearchToolStripMenuItem.Visible = value;
            scanTransponderToolStripMenuItem.Visible = value;
            blindSearchToolStripMenuItem.Visible = value;
            toolStripMenuItem2.Visible = value;

            teletextToolStripMenuItem.Visible = value;
            pluginsToolStripMenuItem.Visible = value;
            
            cAMInterfaceToolStripMenuItem.Visible = value;
        }

        private void SetQuickPlayController(bool value)
        {
            m_EqualizerPanelControl = new EqualizerPanelControl(value);
            EqualizarPanel.Controls.Add(m_EqualizerPanelControl);
            m_EqualizerPanelControl.InitPanel();
            m_EqualizerPanelControl.Dock = DockStyle.Fill;
        }

        private void SetQuickUrlController(bool isSkinDesign)
        {
            m_QuickUrlPanelControl = new QuickUrlPanelControl();
            QuickUrlPanel.Controls.Add(m_QuickUrlPanelControl);
            m_QuickUrlPanelControl.InitPanel(isSkinDesign);
        
            QuickUrlPanel.Height = QuickUrlPanel.Height - QuickUrlPanel.ClientSize.Height + m_QuickUrlPanelControl.GetPanelInitHeight();
            m_QuickUrlPanelControl.Dock = DockStyle.Fill;
        }

        void PrepareCommandIfNeed(TNTVideoWindow.EEventState e)
        {
            TNTVideoWindow.EEventResult h = CVideoWindowList._m.vt(e);

            if (h == TNTVideoWindow.EEventResult.NET_TV_LOST || h == TNTVideoWindow.EEventResult.CI_INTERNAL_ERROR)
            {
                IProgramm t = NTLib.GetCurrentProgramm();
                if (t == null)
                    MainFormHelper.ExceptionHandler.answerFatalError();
                else
                    TInterfaceApi._m.ActionList_SaveCurrentToSourceChannel("");
            }
            if (h == TNTVideoWindow.EEventResult.WHATCHDOG)
            {
                e.win.UnloadAsync();
                e.win.Deinitialize();
            }
        }

        public void SetAppicationCaption(IProgramm ch, string fname)
        {
            if (String.IsNullOrEmpty(fname) && ch != null)
                fname = ch.Name;
            string type = NTStartupOptions.ApplicationName;
            if (NTStartupOptions.m_AboutEngine.Type == EAboutEngineType.SMOTRETD)
                type += " ("+Strings.GetString("Smotretd")+")";
            this.Text = String.IsNullOrEmpty(fname) ? type : type + "  :  " + fname;
            TrayIcon1.Text = this.Text.Length > 63 ? this.Text.Substring(0, 63) : this.Text;
        }

        public bool GetDropDownMenuItem()
        {
            List<ToolStripDropDown> lst = new List<ToolStripDropDown>();
            for (int i = 0; i < MainMenu.Items.Count; i++)
                lst.Add(((SkinToolStripMenuItem)MainMenu.Items[i]).DropDown);
            lst.Add(ChannelListContextMenu);
            lst.Add(TreeListContextMenuStrip);
            lst.Add(TrayContextMenuStrip1);
            lst.Add(MultiVideoWindowControlContextMenuStrip);
            lst.Add(AudioStreamsContextMenuStrip1);
            lst.Add(VideoPanelPopupMenu);
            foreach (ToolStripDropDown ctlr in lst)
                if (ctlr.Visible)
                    return true;
            return false;
        }

        void RevertTrayIcon(int i)
        {
            m_TrayIconIndex = (i != -1) ? i :
                              (m_TrayIconIndex != 0 ? 0 : 1);

            if (m_TrayIconIndex == 0)
                TrayIcon1.Icon = Properties.Resource_images.TrayIcon0;
            else
                TrayIcon1.Icon = Properties.Resource_images.TrayIcon2;
        }

        void SetRecordState(bool value)
        {
            m_StatusBarManager.SetRecordState(value);

            CVideoWindowList._m.tc(CVideoWindowList._m.th(), value);

            if (value)
                manager.osdRecordInd.Show(null);
            else
                manager.osdRecordInd.Hide();

            ToolButtonRecord.Checked = value;

            RevertTrayIcon(value ? 1 : 0);
        }

        void HandleEventChannelStateStartDone()
        {
            if (m_bAfterShown)
            {
                IProgramm c = NTLib.GetCurrentProgramm();
                if (c != null)
                    m_StatusBarManager.StatusBar_ChannelIcon.ImageIndex = c.ImageIndex;
                ((OSDWindowHelper_ChannelCaption)manager.osdCaption).UpdateFromProgram();
            }

            NTLib.ApplyVolumeScale();
        }

        private void HandleEngineStop()
        {
            m_StatusBarManager.SetEngineLostConnectionState();
        }

        private void HandleManuallyStopEvent()
        {
            CVideoWindowList._m.tb(Handle, this);
            NTLib.ApplyVolumeScale();
            m_StatusBarManager.SetTvChannel(null);
            m_Helper.ActionList_SetChannel(new NTLib.ChangeChannelParam(TInterfaceApi._m.GetRecentlyPlayedDefault()));
        }

        bool HandleEventChannelStateStart(IProgramm ch)
        {
            return m_Helper.ActionList_SetChannel(new NTLib.ChangeChannelParam(ch));
        }

        void HandleDecorEvent(string when)
        {
        }

        private void updateChannelListToolStripMenuItem_DropDownOpened(object sender, EventArgs e)
        {
            if (m_Helper.ActionList_FillUpdateEngineMenu(this, sender == null))
            {
                TInterfaceApi._m.ActionList_GetScannersList(null);

                TInterfaceApi._m.CreateMenuItem(channelsearchToolStripMenuItem.DropDownItems, AddToolStripItem_OnClick);

                TInterfaceApi._m.ActionList_InitEngineTunerList(this, false);

                SetMenuToDefault();

                UpdateControlsState();
            }
        }

        internal void CreateFirmMenu(List<IProgramm> chs)
        {
            if (chs.Count == 0)
                return;

            TInterfaceApi._m.ActionList_UpdateEngineLists(chs, TInterfaceApi.EUpdateChannelsMode.EMERGEMT_LIST, this);
            TInterfaceApi._m.Save();
        }

        internal void AddToolStripItem_OnClick(object sender, EventArgs e)
        {
            if (((ToolStripItem)sender).Tag != null)
            {
                List<TScanner> scanners = new List<TScanner>();
                if (((ToolStripItem)sender).Tag is TScanner)
                    scanners.Add((TScanner)((ToolStripItem)sender).Tag);
                else if (((ToolStripItem)sender).Tag is List<TScanner>)
                    scanners.AddRange((List<TScanner>)((ToolStripItem)sender).Tag);

                m_Helper.ActionList_Scanner(scanners);
            }
        }

        private void pluginsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Point pnt = PointToScreen(new Point(pluginsToolStripMenuItem.Bounds.Left, pluginsToolStripMenuItem.Bounds.Bottom));
            PluginDecorator.ALExecutePlugin(Handle, pnt.X, pnt.Y);
        }

        private void audioVideoSettingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            NotModalFormManager._m.CloseAllForms();

            AudioVideoSettingsForm form = new AudioVideoSettingsForm();
            form.FormClosed += new FormClosedEventHandler(audioVideoSettingsForm_FormClosed);
            form.ShowDialog(NTStartupOptions.MainDialog);
            if (form.m_NewSkinName != null)
            {
                m_SkinFileName = form.m_NewSkinName;
                m_MainFormSettings.WriteString("Look&Feel", "Skin", NTSettings.GetRelativeFileName(m_SkinFileName));
            }
            if (form.m_IsModulesChanged)
                m_Helper.RecreateScannerMenu(serviceToolStripMenuItem);//if change lnb or dvb-cat, need re-create scanner menu list
            form.Dispose();
       }

        private void audioVideoSettingsForm_FormClosed(object sender, EventArgs e)
        {
            TrayIcon1.Visible = m_bShowIconInTreyBar;
            ToolButtonSubtitle.Checked = NTLib.EnableSubtitles;
            NTLib.ApplyVolumeScale();
        }

        private void specialMenuToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PluginDecorator.ALExecuteSpecialMenu(Handle);
        }

        private void detailStatisticToolStripMenuItem_Click(object sender, EventArgs e)
        {
            TScrollBoxList g = GetCurrentTree();
            if (g != null)
            {
                ChannelListStatisticForm m = new ChannelListStatisticForm();
                m.m_Tree = g.m_SourceTree;
                m.ShowDialog( NTStartupOptions.MainDialog);
            }
        }

        private void Self_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (m_bInEditorMode)
                return;

            e.Cancel = false;

            if (CVideoWindowList._m.vr())
                if (MessageBox.Show( this, Strings.GetString("Do you want close recording now?"), Strings.GetString("Warning"), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No)
                    e.Cancel = true;

            if (!e.Cancel)
            {
                AnalogTVChannels._m.StopThreads();
                DigitalTVChannels._m.StopThreads();
                TInterfaceApi._m.ScheduleStopThreads();
            }
        }

        private void serviceToolStripMenuItem_DropDownOpened(object sender, EventArgs e)
        {
            StopTimeShifting();//need in case of change engine parameters
            TScrollBoxList g = GetCurrentTree();
            if (g == null)
                return;
            if (g.GetProfileType() == typeof(TMostPopularTree))
            {
                MostPopularPropertiesForm m = new MostPopularPropertiesForm();
                m.ShowDialog(this);
                m.Dispose();
            }
            else
            {
                ChannelListPropertiesForm m = new ChannelListPropertiesForm(g.m_SourceTree, false);
                if (m.ShowDialog(NTStartupOptions.MainDialog) == DialogResult.OK)
                {
                    ChannelsTabControl.TabPages[ChannelsTabControl.SelectedIndex].Text = g.m_SourceTree.m_Parameters.m_Caption;
                    g.m_SourceTree.Save();
                }
                m.Dispose();
            }
        }

        private void CheckVisibilityIfNeed(Control cntl, Point P, ref bool was)
        {
            if (IsTopPanelVisible(cntl))
            {
                if (cntl.Bounds.Contains(P))
                {
                    was = false;//no need process UpdateOsdStatus
                }
                else
                    HideTopPanel(cntl);
            }
        }

        void removeChannelsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            StopTimeShifting();//need in case of remove current channel
            RemoveChannelsForm m = new RemoveChannelsForm();
            m.ShowDialog(NTStartupOptions.MainDialog);
            m.Dispose();
        }

        void addNewChannelListToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SkinTabPage tp = new SkinTabPage();
            tp.Name = TScrollBoxList.m_TabPageDefaultName;
            tp.Text = Strings.GetString("Unknown_channel");

            NTLib.TInputParameter pm = new NTLib.TInputParameter();
            pm.SetParameters(tp.Text, ESourceType.undefined, ESequenceInList.bottom);

            TInterfaceApi._m.m_TreeList.Add(pm);
            TScrollBoxList prv = new TScrollBoxList(tp, pm);

            ChannelsTabControl.TabPages.Add(tp);
            ChannelsTabControl.SizeMode = TabSizeMode.Normal;

            if (NTStartupOptions._m.m_pDialogs.ChannelListPropertiesDlg(this, prv.m_SourceTree, true))
            {
                if (prv != null)
                {
                    prv.m_Page.Text = pm.m_Parameters.m_Caption;
                    ChannelsTabControl.SelectedTab = prv.m_Page;

                }
            }
            else
            {
                TInterfaceApi._m.m_TreeList.Remove(pm);
                ChannelsTabControl.TabPages.Remove(tp);
            }
        }

        void deleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            TScrollBoxList g = GetCurrentTree();
            if (g != null)
            {
                if (MessageBox.Show(this, Strings.GetString("Do you really delete this channellist, is it OK?"), Strings.GetString("Warning"), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == System.Windows.Forms.DialogResult.Yes)
                {
                    TInterfaceApi._m.DeleteTree(g.m_SourceTree);
                    deleteToolStripMenuItem.Enabled = ChannelsTabControl.TabPages.Count > 0;
                }
            }
        }

        public TScrollBoxList GetCurrentTree()
        {
            if (ChannelsTabControl.TabPages.Count == 0)
                return null;
            if (ChannelsTabControl.SelectedIndex == -1)
                return null;
            return (TScrollBoxList)(ChannelsTabControl.SelectedTab.Tag);
        }

        TListViewItem GetChannelListItem()
        {
            TScrollBoxList g = GetCurrentTree();
            if (g != null)
                return TScrollBoxList.GetListViewItem((GUIListViewItem)g.SelectedNode);
            return null;
        }

        IProgramm GetChannelFromList()
        {
            TListViewItem it = GetChannelListItem();
            if (it != null)
            {
                if (it.Type == TListViewItem.EType.Channel)
                {
                    IProgramm ch = it.GetChannel();
                    return ch;
                }
            }
            return null;
        }
    }
}
