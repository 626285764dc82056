/*
 * Connects the main window to the channel trees, modules, recent files, M3U import, scanning,
 * updates, EPG and input routing. The copy/move menu builders store their root item in
 * copyToToolStripMenuItem or moveToToolStripMenuItem. The shared click handler later climbs the
 * menu owner chain to those fields to tell a copy from a move. The timeshift EPG interface
 * forwards programs to the navigation track bar. The ActionList_* methods answer callbacks about
 * window state, dialog parents, focus, and whether the GUI keeps a keyboard or mouse event. Most
 * members act through m_MainForm, and panel visibility and window mode go through m_MFConfig,
 * which the constructor creates from the same form.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using EngineApiWrapper;
using DaldeRix.Skins;

namespace ElmeVex
{

    // Special helper for MainForm
    partial class MainFormHelper : BasicMainFormHelper, EpgStorage.ITimeshiftEpgApi
    {
        /// <summary>
        /// Win32 message id of the mouse wheel; ActionList_IsKeyUsedByGUI compares msg.Msg with it
        /// to send wheel turns over the channel list to that list.
        /// </summary>
        const int WM_MOUSEWHEEL = 0x020A;

        /// <summary>
        /// Built in the constructor from the main form; it stores the window mode and decides
        /// whether a panel such as the left panel is shown.
        /// </summary>
        MainFormConfig m_MFConfig;
        internal MainFormHelper(MainForm mainForm)
            : base()
        {
            m_MainForm = mainForm;
            m_MFConfig = new MainFormConfig(mainForm);
        }


        /// <summary>
        /// Records rootItem as the copy or move root before anything else, because
        /// CopyMoveMenuItem_Click finds the operation by reaching one of these two fields. Only
        /// nodes whose runtime type is exactly TreeRootNode become targets, so subclasses are
        /// skipped. Roots with at least one group child get a submenu that starts with an up-level
        /// entry for the root itself. Roots without groups are clickable directly.
        /// </summary>
        internal void CreateCopyMoveMenuItemTree(SkinToolStripMenuItem rootItem, GUIChannelListView cntrl, bool bMove)
        {
            if (bMove)
                moveToToolStripMenuItem = rootItem;
            else
                copyToToolStripMenuItem = rootItem;

            // Rebuilt on every call, so when no channels are selected the menu ends up empty and
            // disabled by the last step.
            rootItem.DropDownItems.Clear();

            if (cntrl != null && cntrl.SelectedNodes.Length > 0)
            {
                rootItem.Tag = "";

                for (int k = 0; k < TreeStorage._m.m_TreeList.Count; k++)
                {
                    TreeRootNode trn = TreeStorage._m.m_TreeList[k];
                    // An exact type comparison rather than "is", so derived root types never
                    // appear as targets.
                    if (trn.GetType() == typeof(TreeRootNode))
                    {
                        SkinToolStripMenuItem item = new SkinToolStripMenuItem();
                        item.Text = trn.m_Parameters.UserFriendlyName;
                        rootItem.DropDownItems.Add(item);
                        item.Tag = TreeStorage._m.m_TreeList[k];

                        bool bHaveNodesInside = false;
                        // Stops at the first group child; one group is enough to need a submenu.
                        for (int i = 0; !bHaveNodesInside && i < trn.Nodes.Count; i++)
                            bHaveNodesInside = trn.Nodes[i].Type == TreeNode.EType.Group;

                        if (bHaveNodesInside)
                        {
                            SkinToolStripMenuItem firstItem = new SkinToolStripMenuItem();
                            firstItem.Text = NA.ChannelCopyMove.Strings.UpLevel;
                            firstItem.Tag = trn;

                            firstItem.Click += new EventHandler(CopyMoveMenuItem_Click);
                            item.DropDownItems.Add(firstItem);
                            // The group entries are added only when the submenu opens, in
                            // CopyMoveMenuItemParent_DropDownOpening.
                            item.DropDownOpening += new EventHandler(CopyMoveMenuItemParent_DropDownOpening);
                        }
                        else item.Click += new EventHandler(CopyMoveMenuItem_Click);

                    }
                }
            }

            // Disabled when no root qualified, including when nothing is selected.
            rootItem.Enabled = rootItem.DropDownItems.Count > 0;
        }

        /// <summary>
        /// Fills a root's submenu with one entry per direct group child, each tagged with its
        /// TreeNode, after the up-level entry.
        /// </summary>
        void CopyMoveMenuItemParent_DropDownOpening(object sender, EventArgs e)
        {
            SkinToolStripMenuItem dd = (SkinToolStripMenuItem)sender;
            TreeRootNode trn = (TreeRootNode)dd.Tag;

            // The submenu starts with only the up-level entry, so a count above one means the
            // groups were already added on an earlier opening; this stops duplicates.
            if (dd.DropDownItems.Count > 1) return;

            for (int i = 0; i < trn.Nodes.Count; i++)
            {
                if (trn.Nodes[i].Type == TreeNode.EType.Group)
                {
                    SkinToolStripMenuItem folder = new SkinToolStripMenuItem();
                    folder.Text = trn.Nodes[i].GetDescription();
                    folder.Click += new EventHandler(CopyMoveMenuItem_Click);
                    folder.Tag = trn.Nodes[i];

                    dd.DropDownItems.Add(folder);
                }
            }
        }

        /// <summary>
        /// The Tag of the clicked item picks the target. A TreeRootNode inserts at root level with
        /// a null parent, and a TreeNode inserts into that group of its own root. Items outside the
        /// copy/move menus, or no current tree, end the handler early.
        /// </summary>
        void CopyMoveMenuItem_Click(object sender, EventArgs e)
        {
            SkinToolStripMenuItem dd = (SkinToolStripMenuItem)sender;
            GUIChannelListView current_live = m_MainForm.GetCurrentTree();

            SkinToolStripMenuItem o = (SkinToolStripMenuItem)dd.OwnerItem;

            while (o != null && o != copyToToolStripMenuItem && o != moveToToolStripMenuItem)
                o = (SkinToolStripMenuItem)o.OwnerItem;

            if (o == null || current_live == null) return;

            bool bMove = o == moveToToolStripMenuItem && current_live != null;

            // The selection is turned into text before any deletion, so a move still has the data
            // to insert after DeleteSelected removes the source nodes.
            string str = current_live.m_SourceTree.CopyToText();

            if (dd.Tag is TreeRootNode)
            {
                TreeRootNode trn = (TreeRootNode)dd.Tag;

                if (bMove) current_live.m_SourceTree.DeleteSelected();

                trn.InsertFromText(str, null, true);
            }
            else if (dd.Tag is TreeNode)
            {
                TreeNode tgn = (TreeNode)dd.Tag;
                TreeRootNode trn = tgn.GetRoot();

                if (bMove) current_live.m_SourceTree.DeleteSelected();

                trn.InsertFromText(str, tgn, true);
            }
        }

        /// <summary>
        /// Empties the track bar's program list before the EPG storage adds items again.
        /// </summary>
        void EpgStorage.ITimeshiftEpgApi.Clear()
        {
            m_MainForm.NavigationTrackBar.ClearPrograms();
        }
        void EpgStorage.ITimeshiftEpgApi.AddItem(System.DateTime time, string text)
        {
            // Programs are shown in local time; a UTC value is shifted by the zone offset, and a
            // value already of Local kind is left as it is.
            m_MainForm.NavigationTrackBar.AddProgram(time.ToLocalTime(), text);
        }

        /// <summary>
        /// Nothing changes while the shift-key flag is set. Earlier CModule-tagged items are
        /// removed, other items are kept, and one item is added per input stream module. In
        /// no-graph mode the media server becomes the last listed module that can be an input
        /// stream, or stays null if none can.
        /// </summary>
        internal void CreateModulesMenu(SkinToolStripMenuItem rootItem)
        {
            if (AppInfo._m.IsFlagSet(AppInfo.EFlags.ShiftKey, false))
                return;

            m_Modules = CModuleList.GetModules(EModuleType.InputStreamModule, true);
            for (int i = 0; i < rootItem.DropDownItems.Count; i++)
            {
                // The i-- after RemoveAt keeps the index on the item that moved down. For example,
                // removing at 2 moves item 3 to 2, and the loop then checks index 2 again.
                if (rootItem.DropDownItems[i].Tag != null && rootItem.DropDownItems[i].Tag is CModule)
                    rootItem.DropDownItems.RemoveAt(i--);
            }

            Globals._m.m_MediaServer = null;
            for (int k = 0; k < m_Modules.Count; k++)
            {
                CModule md = (CModule)m_Modules[k];
                SkinToolStripMenuItem item = new SkinToolStripMenuItem();

                item.Text = md.m_Name;
                rootItem.DropDownItems.Add(item);
                item.Click += new System.EventHandler(MenuItemModule_Click);
                item.Tag = md;

                if (Globals._m.m_bNoGraphMode && md.GetModule().CanBeInputStream())
                    Globals._m.m_MediaServer = md;
            }
        }

        void MenuItemModule_Click(object sender, EventArgs e)
        {
            SkinToolStripMenuItem dd = (SkinToolStripMenuItem)sender;
            CModule md = (CModule)dd.Tag;
            BDASettingsForm.ShowModuleDialog(m_MainForm, md);
        }

        /// <summary>
        /// The menu is cleared first, so it is left empty when no lists exist or they hold no file
        /// names.
        /// </summary>
        internal void CreateRecentFilesMenu(SkinToolStripMenuItem rootItem)
        {
            CMultipleLists ml = CMultipleLists.GetLists();

            rootItem.DropDownItems.Clear();

            if (ml == null) return;

            if (ml.m_filenames != null)
            {
                for (int i = 0; i < ml.m_filenames.Length; i++)
                    InsertRecentFile(rootItem.DropDownItems, ml.m_filenames[i]);
            }
        }

        /// <summary>
        /// The Tag holds an int index, and only values above zero are passed to ChooseFileName.
        /// </summary>
        void MenuItemRecordFile_Click(object sender, EventArgs e)
        {
            int idx = (int)((ToolStripItem)sender).Tag;

            if (idx > 0)
                CMultipleLists.ChooseFileName(idx);
        }

        /// <summary>
        /// Only the first scan point of the file goes to ActionList_Scanner. The import stops
        /// silently when no source can be created or the file yields no points.
        /// </summary>
        internal void ImportM3uSource(string path)
        {
            M3uSource m3u = SourceManager._m.CreateM3uSource();
            if (m3u == null)
                return;

            m3u.Open(path);
            List<ScanPoint> diseqList = new List<ScanPoint>();
            m3u.GetScanPoints(diseqList);
            if (diseqList.Count < 1)
                return;

            ActionList_Scanner(null, diseqList[0]);
        }

        /// <summary>
        /// With the import-without-scanner flag set, the M3U import form runs directly, and the
        /// XMLTV relations are updated only when it returns true. Otherwise the user is asked, and
        /// a Yes runs the full scanner with a one-item list.
        /// </summary>
        internal void ActionList_Scanner(object sender, ScanPoint item)
        {
            if (Globals._m.m_bImportM3uWithoutScanner) // Don't ask but import
            {
                // import
                PM3GImportForm.IUpdateXmlTvAfterM3uImport iupdate = new PM3GImportForm.IUpdateXmlTvAfterM3uImport();
                if (PM3GImportForm.M3uImportForm(m_MainForm, item, false, iupdate))
                    EpgImportChannelRelations._m.IUpdateXmlTvAfterM3uImport_Update(iupdate);
            }
            else
            {
                if (MessageBox.Show(m_MainForm, NA.MainForm.Strings.M3uImportQuestion, NA.MainForm.Strings.TitleQuestion, MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    List<ScanPoint> plist = new List<ScanPoint>();
                    plist.Add(item);
                    ActionList_Scanner(plist);
                }
            }
        }

        internal void ActionList_SWUpdate(object sender, EventArgs e)
        {
            // The notice appears only when force mode is on and the version is marked important.
            if (UpdateState._m.m_bForceMode && UpdateState._m.m_IsVersionImportant)
            {
                MessageBox.Show(m_MainForm, NA.MainForm.Strings.NewVersionAvailable, AppInfo._m.ApplicationName);
            }
        }

        internal void ActionList_UpdateAllWithoutChannels(object sender, string info)
        {
            if (UpdateState._m.m_bForceMode)
                MessageBox.Show(m_MainForm, NA.MainForm.Strings.CantUpdateChannelsFromMainData, NA.MainForm.Strings.TitleWarning);
        }

        /// <summary>
        /// Opens the updater non-modally under the current dialog parent, and only for an important
        /// version. Select(0, 0) puts the caret at the start of the history with no text selected.
        /// </summary>
        internal void ActionList_UpdateAll(object sender, string info, List<string> lines)
        {
            if (UpdateState._m.m_IsVersionImportant)
            {
                UpdaterForm frm = new UpdaterForm();
                frm.HistoryTextBox.Lines = lines.ToArray();
                frm.HistoryTextBox.Select(0, 0);
                frm.m_VersionInfo = info;
                frm.Show(AppCore._m.m_pInterfaceApi.ActionList_GetDialogParent());
            }
        }

        /// <summary>
        /// Ignored in video-file mode or when the timeshift player reports now-playing. Otherwise
        /// the next telecast is stored. When no channel change is in progress and the active
        /// telecast's parental level is not allowed, the denial is reported and shown on the OSD.
        /// Otherwise a visible caption is refreshed.
        /// </summary>
        public void timeshift_Epg_WentNowPlaying(EpgStorage sender, EpgStorage.EpgDataChangedEventArgs e)
        {
            CVideoWindow current = CVideoWindowList._m.GetCurrent();
            if (current.IsVideoFileMode() || current.GetTimeshiftPlayer().IsNowPlaying())
                return;

            CVideoWindowList.m_NextEpgEvent.SetTelecast(e.TelecastData);

            if (!m_bChannelChanging && EpgStorage._m.CurrentChannel.m_ActiveTelecast != null && !Globals._m.m_ParentControl.IsParentControlForPlugin((int)EpgStorage._m.CurrentChannel.m_ActiveTelecast.m_ParentControl))
            {
                ParentControlApps._m.OnChannelDenied(EpgStorage._m.CurrentChannel.m_ChannelID);

                ShowOSDOfParentControlDeny(EpgStorage._m.CurrentChannel.m_ChannelID);
            }
            else if (OSD.manager.osdCaption.IsVisible())
                OSD.manager.osdCaption.Refresh();
        }

        /// <summary>
        /// Stores the current telecast, refreshes a visible caption and copies the event text to
        /// the status bar; none of this happens in video-file mode.
        /// </summary>
        public void timeshift_Epg_WentCurrentPlaying(EpgStorage sender, EpgStorage.EpgDataChangedEventArgs e)
        {
            CVideoWindow current = CVideoWindowList._m.GetCurrent();
            if (current.IsVideoFileMode())
                return;

            CVideoWindowList.m_CurrentEpgEvent.SetTelecast(e.TelecastData);

            if (OSD.manager.osdCaption.IsVisible())
                OSD.manager.osdCaption.Refresh();

            m_MainForm.m_StatusBarManager.SetEpgText(CVideoWindowList.m_CurrentEpgEvent.GetText());
        }


        internal bool CheckPasswordAndSwitchToChannel(CChannelList.CChannelWindowInfo ch)
        {
            // Watching stops before the password check, so a refused password leaves playback
            // stopped and returns false.
            ActionList_StopWatching();

            if (!CheckParentControlPassword(ch))
                return false;

            ActionList_SetChannel(new CSetChannelParam(ch));

            return true;
        }

        /// <summary>
        /// Gives the OSD password form its target channel first. If the OSD form shows, this
        /// returns false at once, without a password result. Otherwise the OSD form is hidden and
        /// the dialog's answer is returned.
        /// </summary>
        internal bool CheckParentControlPassword(CChannelList.CChannelWindowInfo ch)
        {
            ((OSDWindowHelper_OSDPasswordForm)OSD.manager.osdPassword).m_NewChannel = ch;
            if (OSD.manager.osdPassword.Show(null))
                return false;
            else
            {
                OSD.manager.osdPassword.Hide();
                return EditStringForm.AskParentControlPassword(m_MainForm, NA.MainForm.Strings.KeepWatchingTheChannel);
            }
        }

        /// <summary>
        /// A normal or maximized window is only activated. Otherwise it is shown again and given
        /// the state saved before it was minimized.
        /// </summary>
        public void ActionList_ShowWindow()
        {
            if (m_MainForm.WindowState == FormWindowState.Normal || m_MainForm.WindowState == FormWindowState.Maximized)
                m_MainForm.Activate();
            else
            {
                m_MainForm.Show();
                m_MainForm.WindowState = m_MainForm.m_Minimize_StateBeforMinimize;
                m_MainForm.Activate();
            }
        }

        public void ActionList_UpdateControlsState()
        {
            m_MainForm.UpdateControlsState();
        }

        /// <summary>
        /// The file tree is reloaded only if it exists, so a newly played file can appear there.
        /// </summary>
        public void ActionList_PlaybackFileName(string fname)
        {
            CRecentFiles.AddFile(fname);
            if (TreeStorage._m.GetFileTree() != null)
                TreeStorage._m.GetFileTree().Reload();
        }

        public void ActionList_SetMainWindowMode(EMainFormMode mode)
        {
            m_MFConfig.SetMode(mode);
        }

        public EMainFormMode ActionList_GetMainWindowMode()
        {
            return m_MFConfig.GetMode();
        }


        /// <summary>
        /// A null node is ignored; the node is selected only when its root is shown in a tree view.
        /// </summary>
        public void ActionList_SelectChannelInTree(TreeNode ch_node)
        {
            GUIChannelListView list = null;
            if (ch_node == null)
                return;

            list = ch_node.GetRoot().GetTree();

            if (list != null)
                list.SelectNode(ch_node);
        }

        /// <summary>
        /// True for a window CApplication owns, or when the open forms counted here are not exactly
        /// one. Hidden OSD windows and skin forms other than the main form are not counted. For
        /// example, the main form, one hidden OSD window and a plain dialog give 3 - 1 = 2, so
        /// true; the main form alone gives 1, so false.
        /// </summary>
        public bool IsContraversWindow(System.IntPtr wnd)
        {
            if (CApplication.IsOwnWindow(wnd))
                return true;

            int windows_count = Application.OpenForms.Count;
            foreach (Form fr in Application.OpenForms)
            {
                if (fr is OSDHiddenWindowApiImpl)
                    windows_count--;
                else if (fr != m_MainForm && fr is SkinForm)
                    windows_count--;
            }

            if (windows_count != 1)
                return true;

            return false;
        }

        /// <summary>
        /// Returns true when the GUI keeps the event. For mouse input, in order: a wheel over the
        /// shown channel list goes to that list; a point in the video stream rectangle returns
        /// false; a point outside the current video panel returns true; a point in the mosaic panel
        /// is passed on and kept. Then the checks shared with the keyboard follow.
        /// </summary>
        public bool ActionList_IsKeyUsedByGUI(System.IntPtr wnd, bool IsKeyboradRequest/* true if key pressed, false if mouse is source */, System.Windows.Forms.Keys key/*valid on IsKeyboradRequest==true*/, System.Windows.Forms.Message msg)
        {
            if (IsContraversWindow(wnd))
                return true;

            Point pt = Control.MousePosition;
            if (!IsKeyboradRequest)
            {
                if (m_MFConfig.AmIShowPanel(m_MainForm.m_LeftPanel))
                {
                    GUIChannelListView list = m_MainForm.GetCurrentTree();
                    if (list != null)
                    {
                        Point pt2 = list.PointToClient(pt);
                        // Inclusive bounds test in client coordinates, so a point exactly at the
                        // width or height still counts as inside.
                        bool bInListView = pt2.X >= 0 && list.Bounds.Width >= pt2.X && pt2.Y >= 0 && list.Bounds.Height >= pt2.Y;
                        if (bInListView)
                        {
                            if (msg.Msg == WM_MOUSEWHEEL)
                            {
                                // internal my mouse message catch
                                list.OnMouseWheelMessage(msg.WParam);
                                return true;
                            }
                        }
                    }
                }

                Rectangle rect1 = CVideoWindowList._m.GetVideoStreamFormRect();
                // The width test skips an empty rectangle, which would otherwise contain nothing
                // anyway.
                if (rect1.Width > 0 && rect1.Contains(pt))
                    return false;

                SkinPanel vp = m_MainForm.GetCurrentVideoPanel();
                if (vp != null)
                {
                    Point pt2 = vp.PointToClient(pt);

                    bool b = pt2.X >= 0 && vp.Bounds.Width >= pt2.X && pt2.Y >= 0 && vp.Bounds.Height >= pt2.Y;
                    if (!b)
                        return true;
                }

                vp = MosaicChannels._m.GetMosaicPanel(false);
                if (vp != null)
                {
                    Point pt2 = vp.PointToClient(pt);

                    bool b = pt2.X >= 0 && vp.Bounds.Width >= pt2.X && pt2.Y >= 0 && vp.Bounds.Height >= pt2.Y;
                    if (b)
                    {
                        // The cast binds before the shift, so this is an arithmetic shift of the
                        // low 32 bits; for a wheel message it gives the signed high word. For
                        // example, 0x00780000 gives 120 and 0xFF880000 gives -120.
                        MosaicChannels._m.UserKeyPressed((int)msg.WParam.ToInt64() >> 16);
                        return true;
                    }
                }
            }

            if (NotModalFormManager._m.OneOrMoreForms)
                return true;

            GUIChannelListView list2 = m_MainForm.GetCurrentTree();
            if (list2 != null && list2.Focused)
            {
                if (OSD.manager.GetAppsHelper() == null)
                {
                    if (IsKeyboradRequest)
                    {
                        // Navigation keys the focused tree handles itself; they count as used only
                        // while no apps helper is active on the OSD.
                        Keys[] keyallow = { Keys.Up, Keys.Down, Keys.Return, Keys.PageUp, Keys.PageDown, Keys.End };
                        foreach (Keys k in keyallow)
                        {
                            if (k == key)
                                return true;
                        }
                    }
                }
            }

            if (list2 != null && !IsKeyboradRequest)
            {
                // Bounds are in the parent's coordinates, so the mouse position is converted with
                // the parent, not the list.
                if (list2.Bounds.Contains(list2.Parent.PointToClient(Control.MousePosition)))
                {
                    if (list2.Handle == wnd) // list2 active
                        return true;
                }
            }

            if (m_MainForm.GetDropDownMenuItem())
                return true;

            if (m_MainForm.m_QuickUrlPanelControl != null && m_MainForm.m_QuickUrlPanelControl.Visible)
            {
                if (m_MainForm.ActiveControl == m_MainForm.m_QuickUrlPanelControl && m_MainForm.m_QuickUrlPanelControl.IsUrlInFocus())
                    return true;
            }

            if (list2 != null && list2.IsEditing)
                return true;

            return false;
        }

        public void ActionList_OnSubtitleChangeStatus()
        {
            m_MainForm.ToolButtonSubtitle.Checked = CSubtitles.GetActivateSubtitle();
        }

        public CVideoWindow ActionList_GetCurrentGraph()
        {
            return CVideoWindowList._m.GetCurrent();
        }

        public bool ActionList_IsOneOrMoreWindowInRecordingState()
        {
            return CVideoWindowList._m.IsAnyRecording();
        }

        public bool ActionList_IsPressentGraphForChannel(CChannelList.CChannelWindowInfo id, bool bSetFocusIfFound)
        {
            return CVideoWindowList._m.FindGraphForChannel(id, bSetFocusIfFound);
        }

        public Control ActionList_GetCurrentVideoPanel()
        {
            return m_MainForm.GetCurrentVideoPanel();
        }

        public void ActionList_PipRealization()
        {
            CVideoWindowList._m.PipRealization(); // PiP
        }

        public void ActionList_WaitCursorOn(bool on)
        {
            Application.UseWaitCursor = on;
        }

        public bool ActionList_Exit()
        {
            Application.Exit();
            return true;
        }

        public bool ActionList_SetSuspendState(PowerState ps)
        {
            return Application.SetSuspendState(ps, false, false);
        }


        /// <summary>
        /// Scans OpenForms from the end and skips hidden OSD windows. Returns null when only such
        /// windows are open.
        /// </summary>
        public IWin32Window ActionList_GetDialogParent()
        {
            for (int i = Application.OpenForms.Count - 1; i >= 0; i--)
            {
                if (!(Application.OpenForms[i] is OSDHiddenWindowApiImpl))
                    return Application.OpenForms[i];
            }
            return null;
        }

        public CHttpClient.IUpdateAvailableCallback ActionList_GetSyncController()
        {
            return m_MainForm;
        }

        public void ActionList_RestoreFromMinizidIfNeed()
        {
            if (m_MainForm.WindowState == FormWindowState.Minimized)
                ActionList_ShowWindow();
        }

        /// <summary>
        /// An empty screen point always clears the active control. Otherwise the code walks down
        /// the child controls under the point, and the last control reached decides. A ToolStrip
        /// resets unless the item under the point can be selected. A leaf resets only if it has no
        /// tab stop, is not a button and is not the main form.
        /// </summary>
        public void ActionList_ResetFocus(System.IntPtr wnd, Point screen_point)
        {
            bool bReset = screen_point.IsEmpty;

            if (!bReset)
            {
                // Don't change focus if mouse pressed within those controls
                if (IsContraversWindow(wnd))
                    return;

                // Don't change focus if mouse is on focused control
                Control co = m_MainForm;
                while (co != null)
                {
                    Point pt = co.PointToClient(screen_point);
                    Control ch = null;
                    if (co is ToolStrip)
                    {
                        ToolStripItem item = ((ToolStrip)co).GetItemAt(pt);
                        if (item == null || !item.CanSelect) // Selected item is not control
                            bReset = true;

                        break;
                    }

                    ch = co.GetChildAtPoint(pt, GetChildAtPointSkip.Invisible);

                    if (ch == null)
                    {
                        bReset =
                            co.TabStop == false &&  // no tab stop
                            (!(co is Button)) &&    // not button
                            co != m_MainForm;       // not main form
                    }

                    co = ch;
                }
            }

            if (bReset)
            {
                m_MainForm.ActiveControl = null;
            }
        }

        /// <summary>
        /// An empty or null list does nothing. Non-modal forms are closed before the scan, and
        /// OnScanFinished is passed as the completion callback. The caption is refreshed after
        /// ScannerForm.Scan returns.
        /// </summary>
        public void ActionList_Scanner(List<ScanPoint> diseqItemsList)
        {
            if (diseqItemsList == null || diseqItemsList.Count < 1)
                return;

            NotModalFormManager._m.CloseAllForms();
            m_MainForm.PrepareForScan();
            ScannerForm.Scan(AppCore._m.m_pInterfaceApi.ActionList_GetDialogParent(), diseqItemsList, new CApplication.ScanFinishedHandler(m_MainForm.OnScanFinished));
            m_MainForm.SetAppicationCaption(CApplication.GetCaption(), null);
        }

        internal bool ShowDiseqDialog(IWin32Window parent, bool isLctuning)
        {
            return SimpleDeviceListForm.ShowDiseqDialog(parent, isLctuning);
        }

        /// <summary>
        /// Plays the system asterisk sound and sets the status bar to the no-information text.
        /// </summary>
        internal void PlayEndedEventHandler(CVideoWindow window)
        {
            System.Media.SystemSounds.Asterisk.Play();
            m_MainForm.m_StatusBarManager.SetEpgText(NA.MainForm.Strings.NoInformation);
        }
    }
}
