/*
 * Builds and responds to the main window's menus: the channel-list context menu, the edit menu,
 * the list and tab menus, the toolbar, navigation, hardware and tray menus. Most handlers run when
 * a menu opens and set each item's Enabled or Checked state from the active channel list, the
 * active video window's playback and recording state, and CConfigurationSettings._m. The copy/move
 * submenus are built in FillCopyMoveToMenu, filled with group entries on demand in
 * CopyMoveToListMenuItem_DropDownOpening, and acted on by CopyMoveToMenuItem_Click. The other
 * handlers toggle display settings, hide or restore the form with the tray icon, mute sound while
 * minimized, change the skin, and filter window messages.
 */
using DaldeRix.Skins;
using DaldeRix.Skins.Channels;
using ElmeVex.Diseq;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ElmeVex
{
    public partial class MainForm : FittedForm, IGuiFormEvents
    {
        /// <summary>
        /// Runs a copy or move chosen from the copy/move submenus. It climbs the OwnerItem chain
        /// from the clicked item to the root item, which tells copy from move and holds the
        /// selection text saved when the menu was built. The clicked item's Tag gives the target: a
        /// whole list (insert with a null parent) or a group channel (insert into that group's list
        /// under the group). For example, Move to &gt; ListA &gt; GroupX climbs GroupX item → ListA
        /// item → moveToToolStripMenuItem. The selection is deleted from the active list, then the
        /// saved text is inserted under GroupX, and the data is saved.
        /// </summary>
        private void CopyMoveToMenuItem_Click(object sender, EventArgs e)
        {
            DaldeRix.Skins.SkinToolStripMenuItem item = (DaldeRix.Skins.SkinToolStripMenuItem)sender;
            ClChannelListView channelList = GetActiveChannelList();

            SkinToolStripMenuItem skinTSMIOwner = (SkinToolStripMenuItem)item.OwnerItem;

            // Stops at whichever root owns the clicked item; if the chain ends without reaching
            // either root, the click is ignored.
            while (skinTSMIOwner != copyToToolStripMenuItem && skinTSMIOwner != moveToToolStripMenuItem)
            {
                skinTSMIOwner = (SkinToolStripMenuItem)skinTSMIOwner.OwnerItem;
                if (skinTSMIOwner == null)
                    return;
            }
            // A move also needs an active list to delete from; with no active list the action
            // falls back to a plain copy.
            bool bMove = skinTSMIOwner == moveToToolStripMenuItem && channelList != null;

            if (item.Tag is ClChannelList)
            {
                ClChannelList lst = (ClChannelList)item.Tag;

                if (bMove)
                {
                    // The delete can come before the insert because the text being inserted was
                    // captured in FillCopyMoveToMenu when the menu opened, not read from the tree
                    // now.
                    channelList.m_SourceTree.DeleteSelected();
                }
                lst.InsertFromText((string)skinTSMIOwner.Tag, null, true);
            }
            else if (item.Tag is ClChannel)
            {
                ClChannel ch = (ClChannel)item.Tag;
                ClChannelList chList = ch.List();

                if (bMove)
                {
                    channelList.m_SourceTree.DeleteSelected();
                }
                chList.InsertFromText((string)skinTSMIOwner.Tag, ch, true);
            }
            // Saves once after either branch, so a copy or move is written straight away.
            CDataManager._m.Save();

        }

        /// <summary>
        /// Adds one entry per group node of the list stored in the hovered item's Tag, each wired
        /// to CopyMoveToMenuItem_Click with the group channel as its Tag.
        /// </summary>
        private void CopyMoveToListMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            DaldeRix.Skins.SkinToolStripMenuItem item = (DaldeRix.Skins.SkinToolStripMenuItem)sender;
            ClChannelList lst = (ClChannelList)item.Tag;

            // nastane to jen jedn arzi
            if (item.DropDownItems.Count > 1) return;

            // Only the list's own Nodes collection is scanned, and only nodes of type ECT_Group
            // become targets; GetFullName supplies the text shown.
            for (int i = 0; i < lst.Nodes.Count; i++)
            {
                if (lst.Nodes[i].Type == ClChannel.EType.ECT_Group)
                {
                    DaldeRix.Skins.SkinToolStripMenuItem item1 = new DaldeRix.Skins.SkinToolStripMenuItem();
                    item1.Text = lst.Nodes[i].GetFullName();
                    item1.Click += new EventHandler(CopyMoveToMenuItem_Click);
                    item1.Tag = lst.Nodes[i];
                    item.DropDownItems.Add(item1);
                }
            }
        }

        /// <summary>
        /// Rebuilds one copy/move submenu from scratch each time the context menu opens. The
        /// selection is saved as text in the root item's Tag. One entry is added per list in
        /// CDataManager._m.m_TreeList whose runtime type is exactly ClChannelList, so derived list
        /// types are skipped. The root ends up disabled when there is no selection or no such list.
        /// </summary>
        private void FillCopyMoveToMenu(DaldeRix.Skins.SkinToolStripMenuItem item, ClChannelListView channelList, string channelsInCopy)
        {

            item.DropDownItems.Clear();

            if (channelList != null && channelList.SelectedNodes.Length > 0)
            {
                item.Tag = channelList.m_SourceTree.CopyToText(); // copy 
                for (int i = 0; i < CDataManager._m.m_TreeList.Count; i++)
                {
                    ClChannelList channelList1 = CDataManager._m.m_TreeList[i];

                    // jen master list
                    if (channelList1.GetType() == typeof(ClChannelList))
                    {
                        DaldeRix.Skins.SkinToolStripMenuItem item1 = new DaldeRix.Skins.SkinToolStripMenuItem();

                        item1.Text = channelList1.m_Parameters.m_Name;
                        item.DropDownItems.Add(item1);

                        item1.Tag = CDataManager._m.m_TreeList[i];

                        // Stops scanning at the first group node; only whether any group exists
                        // matters here.
                        bool bAnyGroup = false;
                        for (int j = 0; !bAnyGroup && j < channelList1.Nodes.Count; j++)
                        {
                            bAnyGroup = channelList1.Nodes[j].Type == ClChannel.EType.ECT_Group;
                        }

                        // A list that has groups gets a submenu. Its first entry, with text from
                        // c.are(), targets the list itself, and the group entries are added only
                        // when the submenu opens. A list without groups is a direct target:
                        // clicking its entry runs the action.
                        if (bAnyGroup)
                        {
                            DaldeRix.Skins.SkinToolStripMenuItem item2 = new DaldeRix.Skins.SkinToolStripMenuItem();
                            item2.Text = (string)c.are();
                            item2.Tag = channelList1;
                            item2.Click += new EventHandler(CopyMoveToMenuItem_Click);
                            item1.DropDownItems.Add(item2);
                            item1.DropDownOpening += new EventHandler(CopyMoveToListMenuItem_DropDownOpening);
                        }
                        else
                        {
                            item1.Click += new EventHandler(CopyMoveToMenuItem_Click);
                        }
                    }
                }
            }
            item.Enabled = item.DropDownItems.Count > 0;
        }

        // menu
        private void ChannelListContextMenu_Opening(object sender, CancelEventArgs e)
        {
            ClChannelListView channelList = GetActiveChannelList();
            bool bRecording = channelList != null && channelList.IsAnyRecorded();
            bool bMasterList = channelList != null && channelList.GetListType() == typeof(ClChannelList);
            bool bCustomList = channelList != null && channelList.GetListType() == typeof(ClChannelCustomList);
            if (channelList != null)
                channelList.GetListType();
            bool bRecordedFilesList = channelList != null && channelList.GetListType() == typeof(ClRecordedFilesList);
            bool bAnyMasterList = channelList != null && channelList.GetListType() == typeof(ClAnyMasterList);

            ChannelNode node = channelList == null ? null : channelList.GetNodeAt(channelList.PointToClient(new System.Drawing.Point(ChannelListContextMenu.Left, ChannelListContextMenu.Top)));
            openToolStripMenuItem.Enabled = node != null;
            openInNewWindowToolStripMenuItem.Enabled = false;
            recordChannelInBackgroundToolStripMenuItem.Enabled = false;
            ClChannel mChannel = ClChannelListView.GetChannelFromNode(node);
            bool bChannel = mChannel != null && mChannel.Type == ClChannel.EType.ECT_Channel;
            // For a channel node, opening in a new window and background recording are allowed
            // only if EngineApi.CheckChannel accepts the channel in background mode. The device
            // passed in is found for the channel with the any-available mode.
            if (bChannel)
            {
                CChannelId channelId = mChannel.Get();
                CBaseDevice baseDevice = null;
                CDeviceObject device = CDeviceManager._m.FindObjectForChannel(channelId.Channel, EObjectFindMode.EOFM_AnyAvail, ref baseDevice);
                bool enab = EngineApi.CheckChannel(channelId, device, EChannelCheckMode.ECCM_Background);
                openInNewWindowToolStripMenuItem.Enabled = enab;
                recordChannelInBackgroundToolStripMenuItem.Enabled = enab;
            }
            else if (bAnyMasterList)
            {
                openInNewWindowToolStripMenuItem.Enabled = true;
                recordChannelInBackgroundToolStripMenuItem.Enabled = true;
            }

            newFolderToolStripMenuItem1.Enabled = bMasterList && !bRecording;
            newChannelToolStripMenuItem1.Enabled = bMasterList && !bRecording;
            renameToolStripMenuItem1.Enabled = mChannel != null && (bChannel || mChannel.Type == ClChannel.EType.ECT_Group) && (bMasterList || bCustomList);
            channelPropertiesToolStripMenuItem.Enabled = bMasterList || bCustomList || bAnyMasterList;
            copyToolStripMenuItem1.Enabled = bMasterList || bCustomList;
            CutToolStripMenuItem1.Enabled = bMasterList && !bRecording;
            pasteToolStripMenuItem1.Enabled = bMasterList && !bRecording;
            deleteToolStripMenuItem2.Enabled = mChannel != null && (bMasterList || bRecordedFilesList) && !bRecording;
            channelListPropertiesToolStripMenuItem.Enabled = bMasterList;

            string sCopyAllText = channelList == null ? "" : channelList.m_SourceTree.CopyToText();
            // Both submenus are rebuilt first, which sets their Enabled from whether they have
            // entries. The next two lines then narrow that: move needs a master list with nothing
            // recording, copy needs a master list.
            FillCopyMoveToMenu(copyToToolStripMenuItem, channelList, sCopyAllText);
            FillCopyMoveToMenu(moveToToolStripMenuItem, channelList, sCopyAllText);
            moveToToolStripMenuItem.Enabled = !bRecording && bMasterList && moveToToolStripMenuItem.Enabled;
            copyToToolStripMenuItem.Enabled = bMasterList && copyToToolStripMenuItem.Enabled;
        }

        // lista
        private void ChannelListContextMenu_Opened(object sender, EventArgs e)
        {
            // menu comands
            ClChannelListView channelList = GetActiveChannelList();
            bool bRecording = channelList != null && channelList.IsAnyRecorded();
            bool bMasterList = channelList != null && channelList.GetListType() == typeof(ClChannelList);
            bool bCustomList = channelList != null && channelList.GetListType() == typeof(ClChannelCustomList);
            if (channelList != null)
                channelList.GetListType();
            bool bRecordedFilesList = channelList != null && channelList.GetListType() == typeof(ClRecordedFilesList);
            bool bAnyMasterList = channelList != null && channelList.GetListType() == typeof(ClAnyMasterList);


            if (channelList != null)
            {
                object node;
                // When opened from the edit menu the node is the list's current selection,
                // otherwise the node under the menu's top-left point.
                if (sender == editToolStripMenuItem)
                    node = channelList.SelectedNode;
                else
                    node = channelList.GetNodeAt(channelList.PointToClient(new System.Drawing.Point(ChannelListContextMenu.Left, ChannelListContextMenu.Top)));
            }



            newFolderToolStripMenuItem.Enabled = bMasterList && !bRecording;
            newChannelToolStripMenuItem.Enabled = bMasterList && !bRecording;
            renameToolStripMenuItem.Enabled = bMasterList || bCustomList;
            channelPropertyToolStripMenuItem.Enabled = bMasterList || bCustomList || bAnyMasterList;
            copyToolStripMenuItem.Enabled = bMasterList || bCustomList;
            cutToolStripMenuItem.Enabled = bMasterList && !bRecording;
            pasteToolStripMenuItem.Enabled = bMasterList && !bRecording;
            deleteToolStripMenuItem1.Enabled = (bMasterList || bRecordedFilesList) && !bRecording;
            // Finding channels needs only an active list, whatever its kind.
            findChannelToolStripMenuItem.Enabled = channelList != null;
            fineNextToolStripMenuItem.Enabled = channelList != null;
            reToolStripMenuItem.Enabled = bMasterList || bCustomList;
            renumberBySIDToolStripMenuItem.Enabled = bMasterList || bCustomList;
        }

        // toolbar context
        private void ToolBarContextMenuStrip_Opened(object sender, EventArgs e)
        {
            playToolStripMenuItem.Enabled = NavigationOpenFileButton.Enabled;
            pauseToolStripMenuItem.Enabled = NavigationPauseButton.Enabled;
            stopToolStripMenuItem.Enabled = NavigationStopButton.Enabled;
            firstToolStripMenuItem.Enabled = NavigationFirstSectionButton.Enabled;
            previuosToolStripMenuItem.Enabled = NavigationPrevSectionButton.Enabled;
            nextToolStripMenuItem.Enabled = NavigationNextSectionButton.Enabled;
            lastToolStripMenuItem.Enabled = NavigationLastSectionButton.Enabled;
        }

        // main menu lists
        private void ChannelListsMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            ClChannelListView listUnderMouse = GetActiveChannelList();

            showListOfRecordedFilesToolStripMenuItem2.Checked = CConfigurationSettings._m.m_bShowListOfRecordedFiles;
            minimumOneDynamicListToolStripMenuItem2.Checked = CConfigurationSettings._m.m_bShowMinimumOneDynamicList;
            MainshowMostPopularChannelsToolStripMenuItem2.Checked = CConfigurationSettings._m.m_bShowMostPopularChannels2;
            MainYouTubeToolStripMenuItem1.Checked = CConfigurationSettings._m.m_bShowYouTubeList;

            deleteToolStripMenuItem.Enabled = listUnderMouse != null;
            // List properties are offered only when the active list's type is exactly
            // ClChannelList.
            ChannelListPropertyToolStripMenuItem.Enabled = listUnderMouse != null && listUnderMouse.GetListType() == typeof(ClChannelList);
        }
        private void TreeListSelectMenuItem_Click(object sender, EventArgs e)
        {
            // The Tag holds the tab page captured when the menu was built; its index in the tab
            // control selects that tab.
            ChannelsTabControl.SelectedIndex = ChannelsTabControl.TabPages.IndexOf((SkinTabPage)((DaldeRix.Skins.SkinToolStripMenuItem)sender).Tag);
        }

        private void showListOfRecordedFilesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The stored flag becomes the opposite of the item's check mark as it reads now; the
            // check mark itself is refreshed from the setting the next time the menu opens.
            CConfigurationSettings._m.m_bShowListOfRecordedFiles = !((DaldeRix.Skins.SkinToolStripMenuItem)sender).Checked; // novy stav
            // Visibility is updated before ApplyChanges runs, the same order as the other toggles
            // here.
            ClRecordedFilesList.UpdateVisibility();
            CConfigurationSettings._m.ApplyChanges();            // ufo udelej zmenu
        }
        private void Main_showMostPopularChannelsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CConfigurationSettings._m.m_bShowMostPopularChannels2 = !((DaldeRix.Skins.SkinToolStripMenuItem)sender).Checked; // novy stav
            // The custom lists are updated from the new flag before the settings are applied.
            ClChannelCustomList.UpdateLists();   // ufo udelej zmenu
            CConfigurationSettings._m.ApplyChanges(); // ufo udelej zmenu
        }
        private void minimumOneDynamicListToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CConfigurationSettings._m.m_bShowMinimumOneDynamicList = !((DaldeRix.Skins.SkinToolStripMenuItem)sender).Checked; // novy stav
            CConfigurationSettings._m.ApplyChanges();            // ufo udelej zmenu
        }
        // ke kontextmenu
        private void ChannelsContextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            // The tab-selection submenu is cleared and rebuilt on every opening, one item per
            // current tab page, so added or removed lists show up without other bookkeeping.
            TreeListSelectContextMenuStrip.DropDownItems.Clear();

            foreach (DaldeRix.Skins.SkinTabPage page in ChannelsTabControl.TabPages)
            {
                DaldeRix.Skins.SkinToolStripMenuItem item = new DaldeRix.Skins.SkinToolStripMenuItem();

                item.Text = page.Text;
                item.Tag = page;
                item.Click += new System.EventHandler(TreeListSelectMenuItem_Click);

                TreeListSelectContextMenuStrip.DropDownItems.Add(item);

            }

            showListOfRecordedFilesToolStripMenuItem.Checked = CConfigurationSettings._m.m_bShowListOfRecordedFiles;
            minimumOneDynamicListToolStripMenuItem.Checked = CConfigurationSettings._m.m_bShowMinimumOneDynamicList;
            ContextshowMostPopularChannelsToolStripMenuItem.Checked = CConfigurationSettings._m.m_bShowMostPopularChannels2;
            ContextYouTubeToolStripMenuItem.Checked = CConfigurationSettings._m.m_bShowYouTubeList;

            {
                ClChannelListView listUnderMouse = GetActiveChannelList();
                deleteToolStripMenuItem2.Enabled = listUnderMouse != null;
                ChannelListPropertyToolStripMenuItem2.Enabled = listUnderMouse != null && listUnderMouse.GetListType() == typeof(ClChannelList);
            }

        }
        // navigation context
        private void NavigationContextMenu_Opened(object sender, EventArgs e)
        {
            // Sets the recording, teletext, subtitle and EPG commands from the active video window
            // and the toolbar buttons. Starting a recording needs a live source, a current
            // channel, no file playback and no recording already running; stopping or cancelling
            // needs a running recording that is not file playback.
            CChannelId currentChannel = EngineApi.GetCurrentChannel();
            bool bHasSource = CVideoWindowList._m.GetActiveWindow().GetSource() != null;
            CVideoWindow window = CVideoWindowList._m.GetActiveWindow();

            startRecordToolStripMenuItem.Enabled = !window.IsPlayingFile() && !window.Recorder.IsRecording() && bHasSource && currentChannel != null;
            stopRecordToolStripMenuItem.Enabled = !window.IsPlayingFile() && window.Recorder.IsRecording();
            cancelRecordToolStripMenuItem.Enabled = !window.IsPlayingFile() && window.Recorder.IsRecording();
            teletextToolStripMenuItem.Enabled = ToolButtonTeletext.Enabled;
            subtitleToolStripMenuItem.Enabled = ToolButtonSubtitle.Enabled;
            subtitleToolStripMenuItem.Checked = ToolButtonSubtitle.Checked;
            ePGToolStripMenuItem.Enabled = ToolButtonEpg.Enabled;
        }

        // hw context
        private void toolStripDropDownButtonHW_Opening(object sender, EventArgs e)
        {
            // Every hardware command except the CAM entry requires a tuned state. The CAM entry
            // follows only the CI setting.
            bool tuned = EngineApi.IsTuned();

            DiSEqCToolStripMenuItem.Enabled = tuned;
            deviceOptionsToolStripMenuItem.Enabled = tuned && DeviceControl.GetActiveDevice() != null;
            // Modules and audio/video settings stay available while a file is playing or nothing
            // is recording, and are disabled only during a live recording.
            moudulesToolStripMenuItem.Enabled = tuned && (CVideoWindowList._m.GetActiveWindow().IsPlayingFile() || !CVideoWindowList._m.GetActiveWindow().Recorder.IsRecording());
            // vseobecne nastaveni videa,muze prijmout vzdy krome kdy se nahodou rekordi -> 
            aduioAndVideoSettinsgToolStripMenuItem.Enabled = CVideoWindowList._m.GetActiveWindow().IsPlayingFile() || !CVideoWindowList._m.GetActiveWindow().Recorder.IsRecording();
            cAMInterfaceToolStripMenuItem.Enabled = CConfigurationSettings._m.m_bEnableCI;
        }
        // taskbar
        private void taskBarIcon_Click(object sender, EventArgs e)
        {
            if (WindowState == System.Windows.Forms.FormWindowState.Normal || this.WindowState == System.Windows.Forms.FormWindowState.Maximized)
            {
                Activate();
                return;
            }

            Show();
            WindowState = m_Minimize_StateBeforMinimize;
            Activate();
        }
        // X 
        private void MainForm_ResizeEnd(object sender, EventArgs e)
        {
            if (System.Windows.Forms.FormWindowState.Minimized == this.WindowState)
            {
                m_Minimize_AudioMuted = false;
                // m_Minimize_LastState holds the state seen on the previous non-minimized
                // resize-end. For example, maximize (LastState = Maximized), then minimize:
                // StateBeforMinimize = Maximized.
                m_Minimize_StateBeforMinimize = m_Minimize_LastState;

                int volumeT = 0;
                bool bIsMuted = false;
                CAudioControl.GetVolume(ref volumeT, ref bIsMuted);

                // Sound the user had already muted is left alone and not flagged, so restoring the
                // window will not unmute it.
                if (CConfigurationSettings._m.m_bMuteOnMinimize && !bIsMuted)
                {
                    m_Minimize_AudioMuted = true;
                    m_Minimize_AudioMuted_V = volumeT;

                    // The current level is passed back with the mute flag set, and the same level
                    // is reapplied with the flag cleared on restore.
                    CAudioControl.SetVolume(volumeT, true);
                }
            }
            else
            {
                m_Minimize_LastState = this.WindowState;

                // Unmutes only if this handler muted, and clears the flag so a later restore does
                // nothing.
                if (CConfigurationSettings._m.m_bMuteOnMinimize && m_Minimize_AudioMuted)
                {
                    CAudioControl.SetVolume(m_Minimize_AudioMuted_V, false);
                    m_Minimize_AudioMuted = false;
                }
            }

            if (CConfigurationSettings._m.m_bShowIconInTreyBar)
            {
                if (System.Windows.Forms.FormWindowState.Minimized == this.WindowState)
                {
                    this.Hide();
                }
            }
        }

        // bar context menu  
        private void ContextMenuStripBar_Opening(object sender, CancelEventArgs e)
        {
            CChannelId currentChannel = EngineApi.GetCurrentChannel();
               restoreToolStripMenuItem.Enabled = !Visible;
            startRecordToolStripMenuItem1.Enabled = !CVideoWindowList._m.GetActiveWindow().IsPlayingFile() && !CVideoWindowList._m.GetActiveWindow().Recorder.IsRecording() && !RecordManager.IsBusy() && currentChannel != null;
            stopRecordToolStripMenuItem1.Enabled = !CVideoWindowList._m.GetActiveWindow().IsPlayingFile() && CVideoWindowList._m.GetActiveWindow().Recorder.IsRecording();
            muteToolStripMenuItem.Enabled = MuteButton.Enabled;

            int volumeT2 = 0;
            bool bIsMuted = false;
            if (CAudioControl.GetVolume(ref volumeT2, ref bIsMuted))
                muteToolStripMenuItem.Checked = bIsMuted;
        }
        /// <summary>
        /// Only a left click restores or activates the form; other buttons do not reach
        /// taskBarIcon_Click.
        /// </summary>
        private void taskBarIcon_MouseClick(object sender, MouseEventArgs m)
        {
            if (m.Button == System.Windows.Forms.MouseButtons.Left)
            {
                taskBarIcon_Click(sender, m);
            }
        }
        // skin settings
        private void optionsButton_Click(object sender, EventArgs e)
        {
            SkinBrowserForm skinBrowser = new SkinBrowserForm(true);
            skinBrowser.m_CurrentSkinFileName = m_SkinFileName;

            if (skinBrowser.ShowDialog(this) == DialogResult.OK)
            {
                m_SkinFileName = skinBrowser.m_CurrentSkinFileName;
                m_MainFormSettings.WriteString((string)c.arc(), (string)c.ard(), m_SkinFileName);
                ApplySkin(false);

                // With no tabs there is no list view to take the image list from, so the shared
                // image list is left unchanged.
                if (ChannelsTabControl.TabPages.Count > 0)
                {
                    CSharedResources.m_ChannelTreeImageList = ((ClChannelListView)ChannelsTabControl.TabPages[0].Tag).ImageList;
                    m_StatusBarManager.SetImageList(CSharedResources.m_ChannelTreeImageList, null);
                }

                ActionList_UpdateControlsState();
                UpdateMenuItems(null, null);

                debugToolStripMenuItem.Visible = m_bDebugMode;

                m_StatusBarManager.ShowRecording(m_StatusBarManager.m_State == StatusBarManagerClass.EState.Recording);

                CDeviceManager._m.CreateMenuItem(channelsearchToolStripMenuItem.DropDownItems, new EventHandler(searchScanChannelsMenuItem_Click));
                RefreshLayout();
            }
        }

        /// <summary>
        /// Filters window messages before default handling. For the Win32 WM_SYSCOMMAND message
        /// (0x112) the low four bits of wParam are masked off as that message requires. The
        /// screen-saver (SC_SCREENSAVE, 0xF140) and monitor power (SC_MONITORPOWER, 0xF170)
        /// commands are dropped with a zero result when the disable-screen-saver setting is on.
        /// WM_USER messages go to EngineApi.OnUserMessage, whose return becomes the result.
        /// Everything else reaches base.DefWndProc.
        /// </summary>
        protected override void DefWndProc(ref System.Windows.Forms.Message m)
        {
            // zamezeni zhasnuti obrazovky pri prehravani videa
            if (m.Msg == 0x112)
            {
                uint value = ((uint)(int)m.WParam & 0xFFF0);
                if (value == 0xF140 || value == 0xF170)
                {
                    if (CConfigurationSettings._m.m_bDisableScreenSaver)
                    {
                        m.Result = (IntPtr)0;
                        return;
                    }
                }
            }
            else if (m.Msg == 0x0400 /* wm_user */)
            {
                m.Result = EngineApi.OnUserMessage(m.WParam, m.LParam);
                return;
            }
            base.DefWndProc(ref m);
        }
    }
}
