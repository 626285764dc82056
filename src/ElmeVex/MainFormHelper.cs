/*
 * Builds the main window's dynamic menus and answers the MainForm.ExecActionList callbacks that
 * the engine and the main form make. The menus covered are move/copy destinations for channels,
 * channel-search modules, playlist modules and the plugin tree. Engine events for PAT scans,
 * play-time PMT changes and EPG updates are folded into the stored channel configuration and the
 * on-screen captions. Channel switching is centralised in ActionList_SetChannel, which runs the
 * parental-control checks, refreshes the UI and EPG state, and then asks the engine to tune.
 * Shared state includes the remembered move/copy root items, the current window mode in m_Mode and
 * the m_bChannelChanging flag. OnChannelBarEpgDataChanged reads that flag so it does not start a
 * second password prompt while a switch is in progress.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using ElmeVex.Diseq;
using ElmeVex.Win;
using MeldaTraEngine;
using ElmeVex.PlaylistProviders;
using EpgStorage = MeldaTraEngine.CTelecastsStorage;
using DaldeRix.Skins;

namespace ElmeVex
{
	internal partial class MainFormHelper :
        MainForm.ExecActionList
	{

		/// <summary>
		/// Keeps the owning main form; every window, menu and status-bar access in this helper goes
		/// through m_MainForm.
		/// </summary>
		internal MainFormHelper(MainForm mainForm)
		{
            m_MainForm = mainForm;
		}

        /// <summary>
        /// Refills one destination submenu, either move or copy, and remembers it in
        /// moveToToolStripMenuItem or copyToToolStripMenuItem. Channels_CopyMoveActivated later
        /// walks up to one of these two roots to tell a move from a copy. When lv is null or has no
        /// selection, nothing is added and the item ends up disabled.
        /// </summary>
        internal void Channels_BuildMoveCopyMenu(SkinToolStripMenuItem item, MainForm.CChannelTreeListView lv, bool show_move_menu)
        {
            if (show_move_menu)
            {
                this.moveToToolStripMenuItem = item;
            }
            else
            {
                this.copyToToolStripMenuItem = item;
            }
            item.DropDownItems.Clear();

            if ((lv != null) && (lv.SelectedNodes.Length > 0))
            {
                item.Tag = "Changed";
                for (int i = 0; i < MainForm.CConfigData._m.m_TreeList.Count; i++)
                {
                    MainForm.CTreeConfigItem node = MainForm.CConfigData._m.m_TreeList[i];
                    // The exact type comparison excludes classes derived from CTreeConfigItem,
                    // whereas an 'is' test would accept them.
                    if (node.GetType() == typeof(MainForm.CTreeConfigItem))
                    {
                        SkinToolStripMenuItem item1 = new SkinToolStripMenuItem();
                        item1.Text = node.m_Parameters.m_Caption;
                        item.DropDownItems.Add(item1);
                        item1.Tag = MainForm.CConfigData._m.m_TreeList[i];
                        bool isPlaylistOfProviders = false;
                        // Stops at the first Playlist child. One such child is enough to give this
                        // tree a lazily filled submenu instead of a directly clickable item.
                        for (int j = 0; !isPlaylistOfProviders && j < node.Nodes.Count; j++)
                            isPlaylistOfProviders = node.Nodes[j].Type == MainForm.CConfigEntryItem.EType.Playlist;

                        if (isPlaylistOfProviders)
                        {
                            // This fixed first entry is tagged with the tree node itself, so
                            // clicking it inserts at the tree root. The per-playlist entries are
                            // only added when the submenu opens, which is why
                            // DestinationTree_DropDownOpening treats more than one entry as
                            // already filled.
                            SkinToolStripMenuItem naziv = new SkinToolStripMenuItem();
                            naziv.Text = "Playlists";
                            naziv.Tag = node;
                            naziv.Click += new EventHandler(Channels_CopyMoveActivated);
                            item1.DropDownItems.Add(naziv);
                            item1.DropDownOpening += new EventHandler(DestinationTree_DropDownOpening);
                        }
                        else
                        {
                            // A tree without playlist children is itself the click target, and its
                            // Tag routes the insert to the tree root.
                            item1.Click += new EventHandler(Channels_CopyMoveActivated);
                        }
                    }
                }
            }
            item.Enabled = item.DropDownItems.Count > 0;
        }

        /// <summary>
        /// Lazily adds one entry per Playlist-type child of the tree stored in Tag. Each entry is
        /// tagged with its CConfigEntryItem, so activating it inserts under that playlist rather
        /// than at the tree root.
        /// </summary>
        void DestinationTree_DropDownOpening(object sender, EventArgs e)
        {
            SkinToolStripMenuItem item = (SkinToolStripMenuItem)sender;

            MainForm.CTreeConfigItem node = (MainForm.CTreeConfigItem)item.Tag;

            if (item.DropDownItems.Count > 1) return; //dropdown was already initialized (it may happend while user changes the selection in channels tree or in the treex menu, cached dropdown)

            for (int j = 0; j < node.Nodes.Count; j++)
            {
                if (node.Nodes[j].Type == MainForm.CConfigEntryItem.EType.Playlist)
                {
                    SkinToolStripMenuItem child = new SkinToolStripMenuItem();
                    child.Text = node.Nodes[j].GetName();
                    child.Click += new EventHandler(Channels_CopyMoveActivated);
                    child.Tag = node.Nodes[j];
                    item.DropDownItems.Add(child);
                }
            }
        }

        /// <summary>
        /// Shared click handler for every destination entry in both menus. It serialises the
        /// selected channels to text, deletes them from the source tree for a move, inserts the
        /// text at the destination and saves the configuration.
        /// </summary>
        void Channels_CopyMoveActivated(object sender, EventArgs ea)
        {
            SkinToolStripMenuItem mi = (SkinToolStripMenuItem)sender;

            MainForm.CChannelTreeListView lv_src = m_MainForm.GetCurrentTree();

            // Destination entries can be nested two levels deep (tree, then playlist), so the
            // handler climbs OwnerItem until it reaches one of the two remembered roots. If the
            // chain ends without reaching either root, the click is dropped.
            SkinToolStripMenuItem mi_root = (SkinToolStripMenuItem)mi.OwnerItem;
            while (mi_root != copyToToolStripMenuItem && mi_root != moveToToolStripMenuItem)
            {
                mi_root = (SkinToolStripMenuItem)mi_root.OwnerItem;
                if (mi_root == null) return;
            }

            bool do_move = (mi_root == moveToToolStripMenuItem) && (lv_src != null);

            // The text is captured before DeleteSelected runs, so a move still has the channel
            // data to insert after the source selection is removed.
            string copy_text = lv_src.m_SourceTree.CopyToText();

            // The Tag type picks the target. A tree node inserts with a null anchor, while a
            // playlist entry inserts relative to that entry inside its owning tree.
            if (mi.Tag is MainForm.CTreeConfigItem)
            {
                MainForm.CTreeConfigItem dest_config_node = (MainForm.CTreeConfigItem)mi.Tag;
                if (do_move) lv_src.m_SourceTree.DeleteSelected();
                dest_config_node.InsertFromText(copy_text, null, true);
            }
            else if(mi.Tag is MainForm.CConfigEntryItem)
            {
                MainForm.CConfigEntryItem dest_config_node = (MainForm.CConfigEntryItem)mi.Tag;
                MainForm.CTreeConfigItem root = dest_config_node.GetParentTreeConfigItem();

                if (do_move) lv_src.m_SourceTree.DeleteSelected();
                root.InsertFromText(copy_text, dest_config_node, true);
            }
            // Saving runs after either branch, and also when the Tag matched neither type.
            MainForm.CConfigData._m.Save();
        }

        /// <summary>
        /// Only acts while channelsearch is enabled. It first drops the previously added module
        /// entries, then adds one checkable entry per DvbDiseq module and sets Tag to 1 once built.
        /// diseq_sender starts checked and is unchecked as soon as any module is enabled. For
        /// example, modules A (enabled) and B (disabled) give A checked, B unchecked and
        /// diseq_sender unchecked.
        /// </summary>
        public void Channels_BuildSearchMenu(SkinToolStripMenuItem channelsearch, SkinToolStripMenuItem diseq_sender, System.EventHandler handler)
        {
            diseq_sender.Checked = true;
            if (channelsearch.Enabled)
            {
                List<CModuleInfo> diseqs = Modules.GetList(EModuleClass.DvbDiseq, false);
                // Only entries with a non-null Tag are the dynamic ones; untagged static entries
                // stay. The i-- after RemoveAt keeps the index on the item that shifted into the
                // freed slot.
                for (int i = 0; i < channelsearch.DropDownItems.Count; i++)
                {
                    if (channelsearch.DropDownItems[i].Tag != null)
                    {
                        channelsearch.DropDownItems.RemoveAt(i--);
                    }
                }
                foreach (CModuleInfo mi in diseqs)
                {
                    SkinToolStripMenuItem item = new SkinToolStripMenuItem();
                    item.Text = mi.m_Name;
                    item.Tag = mi;
                    item.Checked = mi.m_bEnabled;
                    item.Click += handler;
                    if (item.Checked)
                    {
                        diseq_sender.Checked = false;
                    }
                    channelsearch.DropDownItems.Add(item);
                }

                channelsearch.Tag = 1;
            }
        }

        internal void Channels_BuildPlaylistsMenu(SkinToolStripMenuItem playlists)
        {
            // When the hide flag is set, the menu is left exactly as it was, including any old
            // module entries.
            if (MainForm.CMeldaTraConfigurationFlags._m.isSet(MainForm.CMeldaTraConfigurationFlags.EFlags.AC_HidePlaylistTool, false)) return;

            //playlists ----------
            m_Modules = Modules.GetList(EModuleClass.Playlist, true);
            // Removes only entries tagged with a CModuleInfo, so other static or tagged items in
            // this menu survive the rebuild.
            for (int i = 0; i < playlists.DropDownItems.Count; i++)
            {
                if (playlists.DropDownItems[i].Tag != null && playlists.DropDownItems[i].Tag is CModuleInfo) playlists.DropDownItems.RemoveAt(i--);
            }

            // m_MediaServer is cleared on every rebuild. It is set again only in no-graph mode for
            // a media-server module, and if several qualify, the last one in the list wins.
            MainForm.CMainFormData._m.m_MediaServer = null;

            for (int i = 0; i < m_Modules.Count; i++)
            {
                CModuleInfo mi = m_Modules[i];
                SkinToolStripMenuItem item = new SkinToolStripMenuItem();
                item.Text = mi.m_Name;
                playlists.DropDownItems.Add(item);
                item.Click += new EventHandler(Playlists_Event);
                item.Tag = mi;
                if (MainForm.CMainFormData._m.m_bNoGraphMode && mi.GetModuleID().IsMediaServer())
                {
                    MainForm.CMainFormData._m.m_MediaServer = mi;
                }
            }
        }

        /// <summary>
        /// Opens the settings dialog for the module that Channels_BuildPlaylistsMenu stored in the
        /// clicked item's Tag.
        /// </summary>
        void Playlists_Event(object sender, EventArgs e)
        {
            CModuleInfo mi = (CModuleInfo)((SkinToolStripMenuItem)sender).Tag;
            BDASettingsForm.ShowModuleDialog(m_MainForm, mi);
        }

        /// <summary>
        /// Replaces the plugin menu with the tree from GetPluginsMenuTree. The root node is not
        /// shown; its sub-items become the top-level entries, and a null root leaves the menu
        /// empty.
        /// </summary>
        internal void BuildPluginsMenu(SkinToolStripMenuItem plugins)
        {
            CPluginMenuItem root = CPluginMenuItem.GetPluginsMenuTree();

            plugins.DropDownItems.Clear();

            if (root == null)
                return;

            if (root.m_SubItems != null)
            {
                for (int i = 0; i < root.m_SubItems.Length; i++)
                {
                    BuildPluginMenuRec(plugins.DropDownItems, root.m_SubItems[i]);
                }
            }
        }

        /// <summary>
        /// Recursively mirrors one plugin node. A separator node becomes a menu separator; any
        /// other node becomes an item with its caption, check and enabled state, plus its own
        /// children. The Tag holds m_ID as a boxed int, and the click handler is attached only when
        /// m_ID is non-zero.
        /// </summary>
        void BuildPluginMenuRec(ToolStripItemCollection Items, CPluginMenuItem mitem)
        {
            const string plugin_sep_txt = "-";
            if (mitem.m_bSeparator)
            {
                SkinToolStripSeparator sp = new SkinToolStripSeparator();
                Items.Add(sp);
            }
            else
            {
                SkinToolStripMenuItem item = new SkinToolStripMenuItem();
                if (mitem.m_Capttion != null) item.Text = mitem.m_Capttion;
                Items.Add(item);
                if (mitem.m_ID != 0) item.Click += plugin_item_Click;
                item.Tag = mitem.m_ID;
                if (mitem.m_bSeparator) item.Text = plugin_sep_txt;
                item.Checked = mitem.m_bChecked;
                item.Enabled = !mitem.m_bGrayed;

                if (mitem.m_SubItems != null)
                {
                    for (int i = 0; i < mitem.m_SubItems.Length; i++)
                    {
                        BuildPluginMenuRec(item.DropDownItems, mitem.m_SubItems[i]);
                    }
                }
            }
        }

        void plugin_item_Click(object sender, EventArgs e)
        {
            // Unboxes the id that BuildPluginMenuRec stored. Only positive ids are passed on to
            // the plugin host; zero or negative ids do nothing.
            int index = (int)((SkinToolStripMenuItem)sender).Tag;
            if (index > 0)
            {
                CPluginMenuItem.MenuClick(index);
            }
        }

        /// <summary>
        /// After the user confirms, starts a search for the first tagged entry in the search menu
        /// whose device type is DVBT and returns. If no such entry exists, or the user answers No,
        /// nothing happens.
        /// </summary>
        internal void channelsearchToolStripMenuItem_Click(object sender, string additionalinfo)
        {
            if (System.Windows.Forms.MessageBox.Show(m_MainForm, Strings.GetString("wish_to_search_channels"), Strings.GetString("question"), MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                for (int i = 0; i < this.m_MainForm.channelsearchToolStripMenuItem.DropDownItems.Count; i++)
                {
                    if (this.m_MainForm.channelsearchToolStripMenuItem.DropDownItems[i].Tag != null)
                    {
                        CDiseqTreeItem diseq = (CDiseqTreeItem)this.m_MainForm.channelsearchToolStripMenuItem.DropDownItems[i].Tag;
                        if (diseq.m_DeviceID.m_Type == ETunerTypes.DVBT)
                        {
                            this.m_MainForm.mn_ChannelSearch_click(this.m_MainForm.channelsearchToolStripMenuItem.DropDownItems[i], null);
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Warns only when the updater is in force mode and the version is marked important;
        /// otherwise the notice is silent.
        /// </summary>
        internal void VersionInfoReceived_verRequired(object sender, EventArgs ea)
        {
            if (MainForm.CConfigUpdater._m.m_bForceMode && MainForm.CConfigUpdater._m.m_IsVersionImportant)
            {
                MessageBox.Show(this.m_MainForm, Strings.GetString("counot_to_run_because_v_changed_restart_updater"), MainForm.CMeldaTraConfigurationFlags._m.ApplicationName);
            }
        }
        /// <summary>
        /// In force mode, tells the user that no server response arrived; outside force mode the
        /// missing version is ignored.
        /// </summary>
        internal void VersionInfoReceived_noVersion(object sender, string meldatra_version)
        {
            if (MainForm.CConfigUpdater._m.m_bForceMode)
            {
                MessageBox.Show(this.m_MainForm, Strings.GetString("cant_update_no_server_response"), Strings.GetString("warning"));
            }
        }
        /// <summary>
        /// Only an important version opens the updater window. It is modeless and owned by the main
        /// form, and the history box shows desc line by line with the caret reset to the start.
        /// </summary>
        internal void VersionInfoReceived_OK(object sender, string verInfo, List<string> desc)
        {
            if (MainForm.CConfigUpdater._m.m_IsVersionImportant)
            {
                UpdaterForm form = new UpdaterForm();

                form.HistoryTextBox.Lines = desc.ToArray();
                form.HistoryTextBox.Select(0, 0);
                form.m_VersionInfo = verInfo;
                form.Show(this.m_MainForm);
            }
        }
        /// <summary>
        /// Reconciles a PAT scan, where new_channels maps SID to PMT PID, against the stored
        /// channels from the same source. A stored channel whose SID appears with the same PMT PID
        /// is removed from both collections. What is left in ar is stored channels missing from the
        /// PAT; what is left in new_channels is unknown services. Example: stored {SID 10/PMT 100,
        /// SID 11/PMT 101} against PAT {10:100, 12:102} leaves ar = {11} and new_channels =
        /// {12:102}.
        /// </summary>
        public void OnStreamParserPatScanFinished(CGraph sender, Dictionary<int, int> new_channels)
        {
            if (new_channels != null && new_channels.Count > 0)
            {
                CChannel ch = sender.GetCurrentChannel();

                ArrayList ar = MainForm.CConfigData._m.GetChannelsFromTheSameSource(ch);
                for (int i = 0; i < new_channels.Count; i++)
                {
                    for (int j = 0; j < ar.Count; j++)
                    {
                        int pmt_pid = 0;
                        CChannel chan = (CChannel)ar[j];
                        if (new_channels.TryGetValue(chan.m_ID.m_SID, out pmt_pid) && pmt_pid == chan.m_PMT_PID)
                        {
                            new_channels.Remove(chan.m_ID.m_SID);
                            ar.RemoveAt(j); j--;
                            // After a match, the outer counter is stepped back and the inner loop
                            // breaks. The scan of ar therefore repeats against the reduced
                            // dictionary, whose Count has also shrunk.
                            i--; break;
                        }
                    }
                }

                // Every stored channel is retagged: those still in ar get DeleteNotFoundPat and
                // all others get None, before CheckDeletedChannels runs. Saving happens here only
                // when there are no new services left to scan.
                if (ar.Count > 0)
                {
                    foreach (CChannel c in MainForm.CConfigData._m.m_Channels)
                    {
                        c.m_ScannerTag = ar.IndexOf(c) < 0 ? CChannel.EScannerTag.None : CChannel.EScannerTag.DeleteNotFoundPat;
                    }
                    MainForm.CConfigData._m.CheckDeletedChannels();
                    if (new_channels.Count == 0)
                        MainForm.CConfigData._m.Save();
                }

                // Any unmatched services are passed back to the graph to be scanned as new
                // channels.
                if (new_channels.Count > 0)
                {
                    sender.Scanner_PatParserScanNewChannels(new_channels);
                }
            }
        }

        /// <summary>
        /// Copies the language streams from the play-time PMT onto the stored channel with the same
        /// ID. The audio caption is refreshed only when the sender is the current graph and the
        /// channel belongs to this main form. The configuration is then notified and the graph
        /// updates its current channel. It returns early when either channel lookup yields null.
        /// </summary>
        public void OnStreamParserPmtDataChanged(CGraph sender)
        {
            CChannel chan = sender.Scanner_GetPlayTimePmtParserCurrentChannelInfo();
            if (chan == null) return;

            CChannel c = MainForm.CConfigData._m.GetChannelById(chan.m_ID);
            if (c == null) return;

            c.m_LngStreams = chan.m_LngStreams;

            if (CVideoWindowList._m.GetCurrentGraph().IsSame(sender))
            {
                if (MainForm.CMainFormData._m.IsChannelBelongsToMe(c))
                {
                    MainForm.CChannelBar._m.RefreshAudioCaption(c, c.m_CurrentAudio);
                }
            }
            MainForm.CConfigData._m.OnPlaytimePmtTableRecivedForChannel(c);
            sender.Scanner_UpdateCurrentChannelFromPlayTimePmtTable();
        }

        /// <summary>
        /// Handles next-event EPG updates, and skips them entirely when the current graph is
        /// invalid or recording. Outside a channel switch, an active telecast whose rating is not
        /// allowed queues the channel and starts the password flow. In that case it returns before
        /// refreshing the EPG info window.
        /// </summary>
        public void OnChannelBarEpgDataChanged(EpgStorage sender, EpgStorage.EpgDataChangedEventArgs e)
        {
            CGraph graph = CVideoWindowList._m.GetCurrentGraph();
            if (!(graph.IsInvalid() || graph.Record.IsRecording()))
            {
                CVideoWindowList.m_NextEpgEvent.LoadCaptionFromTelecast(e.TelecastData);
                // m_bChannelChanging is true while ActionList_SetChannel reloads EPG data. That
                // method runs its own rating check afterwards, so skipping it here avoids a double
                // prompt.
                if (!m_bChannelChanging)
                {
                    if (EpgStorage._m.CurrentChannel.m_ActiveTelecast != null)
                    {
                        if (!MainForm.CMainFormData._m.m_ParentControl.IsProgramAvailable((int)EpgStorage._m.CurrentChannel.m_ActiveTelecast.m_ParentControl))
                        {
                            MainForm.CChannelPostQueue._m.AddChannelPost(EpgStorage._m.CurrentChannel.m_ChannelID);
                            ShowParentControlChannelEpgIfNeeded(EpgStorage._m.CurrentChannel.m_ChannelID);
                            return;
                        }
                    }
                }
                if (MainForm.COSDWindows.manager.osdCaption.IsEpgInfoWidnowOpened())
                {
                    MainForm.COSDWindows.manager.osdCaption.RefreshInfoEpgWindowData();
                }
            }
        }


        /// <summary>
        /// Handles current-event EPG updates. Unlike the next-event handler, it still runs while
        /// recording and only requires a valid graph. It also pushes the caption text to the status
        /// bar.
        /// </summary>
        public void OnStatusBarEpgDataChanged(EpgStorage sender, EpgStorage.EpgDataChangedEventArgs e)
        {
            CGraph graph = CVideoWindowList._m.GetCurrentGraph();
            if (!(graph.IsInvalid()))
            {
                CVideoWindowList.m_CurrentEpgEvent.LoadCaptionFromTelecast(e.TelecastData);
                if (MainForm.COSDWindows.manager.osdCaption.IsEpgInfoWidnowOpened())
                {
                    MainForm.COSDWindows.manager.osdCaption.RefreshInfoEpgWindowData();
                }
                this.m_MainForm.m_StatusBarManager.SetEpgText(CVideoWindowList.m_CurrentEpgEvent.GetText());
            }
        }

        /// <summary>
        /// Resets the current channel to a SID-0 id, then asks for the password. Only when the
        /// password is accepted does it switch to chanID through ActionList_SetChannel and return
        /// true. ActionList_SetChannel calls back into this method, so the two can re-enter each
        /// other.
        /// </summary>
        internal bool ShowParentControlChannelEpgIfNeeded(CChannelID chanID)
        {
            ChannelPasswordControl_ResetCurrentChannelData();
            if (ShowParentControlChannelEpgIfNeeded_PasswordFormExecOnly(chanID))
            {
                ActionList_SetChannel(new MainForm.CaMMIDlg_ActionList_SetChannelParams(chanID));
                return true;
            }
            return false;
        }

        /// <summary>
        /// Hands the target channel to the OSD password window. If that window's Show returns true,
        /// the method returns false without prompting. Otherwise the OSD is hidden and a modal
        /// password dialog decides the result.
        /// </summary>
        internal bool ShowParentControlChannelEpgIfNeeded_PasswordFormExecOnly(CChannelID chanID)
        {
            ((OSDWindowHelper_OSDPasswordForm)MainForm.COSDWindows.manager.osdPassword).m_NewChannel = chanID;

            if (MainForm.COSDWindows.manager.osdPassword.Show(null)) return false;
            MainForm.COSDWindows.manager.osdPassword.Hide();
            if (EditStringForm.AskParentControlPassword(m_MainForm, Strings.GetString("Access_is_limited")))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Runs a full ActionList_SetChannel with an id whose SID is 0 and whose other fields keep
        /// their defaults.
        /// </summary>
        private void ChannelPasswordControl_ResetCurrentChannelData()
        {
            CChannelID chanID = new CChannelID();
            chanID.m_SID = 0;
            ActionList_SetChannel(new MainForm.CaMMIDlg_ActionList_SetChannelParams(chanID));
        }

        /// <summary>
        /// Switches channels either by URL, where OnUrlSet creates the channel and supplies the id
        /// with "URL" as the default caption, or by channel id after a parental check. The order
        /// matters: registration gate, engine dry run, UI and EPG updates with m_bChannelChanging
        /// set, the real switch, then a rating check on the newly active telecast. A failed dry run
        /// beeps and returns true; a parental or registration block returns false.
        /// </summary>
        public bool ActionList_SetChannel(MainForm.CaMMIDlg_ActionList_SetChannelParams _params)
        {
            CChannel channel = null;
            if (string.IsNullOrEmpty(_params.m_Url))
            {
                // A blocked channel is queued, and the switch proceeds only if the password is
                // accepted.
                if (!MainForm.CMainFormData._m.m_ParentControl.IsProgramAvailable(_params.m_ChannelID))
                {
                    MainForm.CChannelPostQueue._m.AddChannelPost(_params.m_ChannelID);
                    if (!ShowParentControlChannelEpgIfNeeded_PasswordFormExecOnly(_params.m_ChannelID)) return false;
                }

                channel = MainForm.CConfigData._m.GetChannelById(_params.m_ChannelID);
            }
            else
            {
                channel = MainForm.CmonConfig.OnUrlSet(_params.m_Url, string.IsNullOrEmpty(_params.m_Caption) ? "URL" : _params.m_Caption);
                if (channel == null) return false;
                _params.m_ChannelID = channel.m_ID;
            }

            // In Export registration state, every non-Auto switch is refused and returns false
            // whatever the user answers. Any exception from launching the browser is swallowed.
            if (MainForm.CModulePayment.m_AboutEngine.m_RegistrationState == ERegistrationState.Export &&
                _params.m_Mode != ESetChildChannelMode.Auto)
            {
                if (MessageBox.Show(m_MainForm, Strings.GetString("external_export_warning") + "\n" + Strings.GetString("launch_mac_now"), Strings.GetString("question"), MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
                {
                    try
                    {
                        System.Diagnostics.Process.Start("http://www.videoproduct.example/");
                    }
                    catch
                    {
                    }
                }
                return false;
            }

            // The caption OSD is hidden first and shown again at the end only if the final rating
            // check does not intercept.
            MainForm.COSDWindows.manager.osdCaption.Hide();

            MainForm.CChannelTreeListView channelTreeList = m_MainForm.GetCurrentTree();
            MainForm.CProviderTreeItem provider = null;
            CDiseqTreeItem diseq = null;
            if(channel!= null)
            {
                CChannelID chanid = channel.m_ID;
                MainForm.CTreeConfigManager config = MainForm.CDiseqConfigData._m;

                // The DiSEqC and provider lookup searches opened providers only; both stay null
                // when there is no channel.
                diseq = config.FindObjectForChannel(chanid, EObjectFindMode.OpenedProviderOnly, ref provider);
            }

            // Auto mode skips the CheckOnly dry run. For other modes, a channel the engine cannot
            // take is rejected before any UI, EPG or caption state is changed.
            if (_params.m_Mode != ESetChildChannelMode.Auto)
                if (!Engine.SetChildChannel(channel, diseq, ESetChildChannelMode.CheckOnly))
                {
                    System.Media.SystemSounds.Beep.Play();
                    return true;
                }

            // Stays true until the engine call returns, covering the EPG reloads triggered below.
            m_bChannelChanging = true;

            m_MainForm.SetAppicationCaption(channel);


            if (channel != null)
            {
                if (MainForm.CMainFormData._m.IsChannelBelongsToMe(channel))
                {
                    // The configuration is saved only for channels owned by this main form.
                    MainForm.CConfigData._m.Save();
                }

                if(channelTreeList != null)
                {
                    MainForm.CConfigEntryItem chanTreeItem = channelTreeList.m_SourceTree.GetChannelOwnerNode(channel);
                    if (chanTreeItem != null)
                    {
                        ActionList_SelectChannelInTree(chanTreeItem);
                    }
                }
            }
           
            
            // These use _params.m_ChannelID, which the URL branch has already replaced with the
            // new channel's id.
            m_MainForm.m_StatusBarManager.SetTvChannel(channel);
            CVideoWindowList.m_CurrentEpgEvent.Clear();
            CVideoWindowList.m_NextEpgEvent.Clear();
            CTelecastsStorage._m.OnChangeChannel(_params.m_ChannelID);
            m_MainForm.m_StatusBarManager.RefreshEpgLines(_params.m_ChannelID);

            
            bool bRet = false;
            // Without braces, the first else binds to the inner if (a failed SetChildChannel
            // beeps), and the second else binds to the outer mode test, so only Auto mode calls
            // SetChannel.
            if (_params.m_Mode != ESetChildChannelMode.Auto)
                if (Engine.SetChildChannel(channel, diseq, _params.m_Mode))
                    bRet = true;
                else
                {
                    System.Media.SystemSounds.Beep.Play();
                    bRet = false;
                }
            else
            {
                bRet = Engine.SetChannel(channel, diseq);
            }

            m_bChannelChanging = false;

            // If the newly active telecast's rating is not allowed, the channel is queued and the
            // password flow's result is returned. The caption OSD then stays hidden.
            if (CTelecastsStorage._m.CurrentChannel.m_ActiveTelecast != null)
            {
                if (!MainForm.CMainFormData._m.m_ParentControl.IsProgramAvailable((int)CTelecastsStorage._m.CurrentChannel.m_ActiveTelecast.m_ParentControl))
                {
                    MainForm.CChannelPostQueue._m.AddChannelPost(_params.m_ChannelID);
                    bRet = ShowParentControlChannelEpgIfNeeded(channel.m_ID);
                    m_bChannelChanging = false;
                    return bRet;
                }
            }
            ((OSDWindowHelper_ChannelCaption)MainForm.COSDWindows.manager.osdCaption).ShowChannelCaption();
             
            return bRet;
        }

        public void ActionList_UpdateControlsState()
        {
            m_MainForm.UpdateControlsState();
        }

        /// <summary>
        /// Starts file playback and then shows the current OSD control bar, if one exists.
        /// </summary>
        public void ActionList_PlaybackFileName(string fname)
        {
            CPlayback.Play(fname);
            if (MainForm.CConfigData._m.GetCurrentOSDControlBar() != null)
            {
                MainForm.CConfigData._m.GetCurrentOSDControlBar().ShowControlBar();
            }
        }

        /// <summary>
        /// Any unlisted mode falls back to NotFitable, the same as AudioMode.
        /// </summary>
        public FittedFormMode ActionList_GetFittedFormModeForMainWindowMode(EMainFormMode mode)
        {
            switch (mode)
            {
                case EMainFormMode.AudioMode:
                    return FittedFormMode.NotFitable;
                case EMainFormMode.NormalMode:
                    return FittedFormMode.NotExactlyFitable;
                case EMainFormMode.VideoMode:
                    return FittedFormMode.Fitable;
                default:
                    return FittedFormMode.NotFitable;
            }
        }

        /// <summary>
        /// The returned name is the settings value read by ActionList_SetMainWindowMode for the
        /// per-mode stay-on-top choice. Any mode other than Audio or Video maps to "NormalMode".
        /// </summary>
        internal string GetMainFormModeString()
        {
            switch (m_Mode)
            {
                case EMainFormMode.AudioMode: return "AudioMode";
                case EMainFormMode.VideoMode: return "VideoMode";
            }
            return "NormalMode";
        }

        /// <summary>
        /// Acts only in VideoMode with the 100% zoom item checked, sizing the form to the media's
        /// after-cut dimensions. Width and height fall back independently: a reported width of 0
        /// and height of 480 gives a width of 720 and the after-cut height.
        /// </summary>
        internal void SetWindowSize()
        {
            if (m_MainForm.Zoom100skinToolStripMenuItem1.Checked && m_Mode == EMainFormMode.VideoMode)
            {
                CMediaProperties p = AV.GetMediaProperties();
                this.m_MainForm.Width = (p.m_Width <= 0) ? 720 : (int)p.m_WidthAfterCut;
                this.m_MainForm.Height = (p.m_Height <= 0) ? 576 : (int)p.m_HeightAfterCut;
            }
        }

        /// <summary>
        /// Does nothing if the mode is unchanged. NormalMode is always sizable. AudioMode is
        /// borderless, and VideoMode is borderless and resized to the media only when the 100% zoom
        /// item is checked. A hidden cursor (counter -1) is shown again, and TopMost plus its menu
        /// check are read from the settings for the new mode, defaulting to false.
        /// </summary>
        public void ActionList_SetMainWindowMode(EMainFormMode mode)
        {
            if (m_Mode == mode) return;

            m_Mode = mode;

            if (m_Mode == EMainFormMode.NormalMode)
            {
                m_MainForm.SetFittedFormMode(FittedFormMode.NotExactlyFitable, System.Windows.Forms.FormBorderStyle.Sizable);
            }
            else
            {
                m_MainForm.SetFittedFormMode(ActionList_GetFittedFormModeForMainWindowMode(mode), (mode == EMainFormMode.AudioMode || (mode == EMainFormMode.VideoMode && m_MainForm.Zoom100skinToolStripMenuItem1.Checked)) ? System.Windows.Forms.FormBorderStyle.None : System.Windows.Forms.FormBorderStyle.Sizable);

                if (m_Mode == EMainFormMode.VideoMode)
                {
                    SetWindowSize();
                }
            }

            if (m_MainForm.m_HideMouseCouner == -1)
            {
                System.Windows.Forms.Cursor.Show();
                m_MainForm.m_HideMouseCouner = 0;
            }

            m_MainForm.TopMost = m_MainForm.stayOnTopToolStripMenuItem1.Checked
              = m_MainForm.m_MainFormSettings.ReadBool(MainForm.m_MainFormSettingsKey, GetMainFormModeString(), false);
        }

        public EMainFormMode ActionList_GetMainWindowMode()
        {
            return m_Mode;
        }

        /// <summary>
        /// Selects the node in the tree view of the tree that owns it. A null node, or a tree
        /// without a view, leaves the selection unchanged.
        /// </summary>
        public void ActionList_SelectChannelInTree(MainForm.CConfigEntryItem ch_node)
        {
            MainForm.CChannelTreeView mainform_choose_tree = null;

            if (ch_node == null) return;

            mainform_choose_tree = ch_node.GetParentTreeConfigItem().GetChannelTreeView();
            if (mainform_choose_tree != null)
            {
                mainform_choose_tree.SelectNode(ch_node);
            }
        }
        /// <summary>
        /// Returns true when the message should stay with the GUI, and false when none of the
        /// checks below claims it. Engine windows, other open forms, mouse activity outside the
        /// video panel, list navigation keys, an open drop-down, URL entry and tree label editing
        /// all claim it.
        /// </summary>
        public bool ActionList_IsKeyUsedByGUI(IntPtr wnd, bool IsKeyboradRequest, Keys key, System.Windows.Forms.Message msg)
        {
            if (Engine.IsEngineWindowsShow(wnd)) return true;

            int forms_count = Application.OpenForms.Count;
            foreach (Form frm in Application.OpenForms)
            {
                // OSD helper windows, skinned forms other than the main form, and the time-shift
                // status form are not counted. A remaining count of 1 therefore means only the
                // main form is open.
                if (frm is MainForm.OSD360Window) forms_count--;//OSD fake transparentni prozor
                else if ((frm != m_MainForm) && (frm is SkinForm)) forms_count--;
                else if (frm is TimeShiftBufferStatusForm) forms_count--;
            }
            if (forms_count != 1) return true;//always send keyboard message to other forms that are not show on other monitor

            if (!IsKeyboradRequest)
            {
                //Check if mouse is over designated window controls .. for example channel lists or playlist providers tree or player panel
                MainForm.CChannelTreeListView channels_tree = m_MainForm.GetCurrentTree();
                if (channels_tree != null)
                {
                    Point clientPoint = channels_tree.PointToClient(Control.MousePosition);
                    // The test is inclusive at both edges; for a list 200 pixels wide, client X
                    // from 0 to 200 counts as inside.
                    bool in_the_channels_view = ((0 <= clientPoint.X && channels_tree.Bounds.Width >= clientPoint.X) && (0 <= clientPoint.Y && channels_tree.Bounds.Height >= clientPoint.Y));
                    if (in_the_channels_view)
                    {

                        // A wheel message over the channel list is forwarded straight to the
                        // list's own handler.
                        if (msg.Msg == NativeMethods.WM_MOUSEWHEEL)//WNDPROC value = 522 (WinUser.h)
                        {
                            channels_tree.OnMouseWheelHandler(msg.WParam);
                            return true;
                        }
                    }
                }

                SkinPanel player_panel = m_MainForm.GetCurrentVideoPanel();
                if (player_panel != null)
                {
                    Point clientPoint = player_panel.PointToClient(Control.MousePosition);
                    bool in_the_panele = ((0 <= clientPoint.X && player_panel.Bounds.Width >= clientPoint.X) && (0 <= clientPoint.Y && player_panel.Bounds.Height >= clientPoint.Y));
                    // For mouse messages, when a video panel exists and the pointer lies outside
                    // it, the GUI keeps the message.
                    if (!in_the_panele) return true;
                }
            }


            MainForm.CChannelTreeListView ltv = this.m_MainForm.GetCurrentTree();
            if (IsKeyboradRequest && (ltv != null && ltv.Focused && MainForm.COSDWindows.manager.GetParentForm() == null))
            {
                Keys[] list = new Keys[] { Keys.Up, Keys.Down, Keys.Return, Keys.PageUp, Keys.PageDown, Keys.End }; //Navigacija
                foreach (Keys k in list)
                {
                    if (k == key) return true;//always send keys when user works with channel list
                }
            }
            if (ltv != null && !IsKeyboradRequest)
            {
                // Bounds are relative to the parent, so the mouse position is converted into the
                // parent's client coordinates before comparing. The message is claimed only when
                // it targets the list's own window handle.
                if (ltv.Bounds.Contains(ltv.Parent.PointToClient(Control.MousePosition)))
                {
                    if (ltv.Handle == wnd)
                    {
                        return true;//allways these messages to channel list control if mouse over that control e.g. WM_MOUSEWHEEL
                    }
                }
            }
            if (this.m_MainForm.GetDropDownMenuItem()) return true;
            if (this.m_MainForm.m_QuickUrlPanelControl.IsUrlInFocus()) return true;
            if (ltv != null && ltv.IsEditing) return true;
            return false;
        }

        /// <summary>
        /// Keeps the subtitle toolbar button in step with the OSD subtitle state.
        /// </summary>
        public void ActionList_OnSubtitleChangeStatus()
        {
            m_MainForm.ToolButtonSubtitle.Checked = COSD.IsSubtitleEnabled();
        }

        public CGraph ActionList_GetCurrentGraph()
        {
            return CVideoWindowList._m.GetCurrentGraph();
        }

        public bool ActionList_IsOneOrMoreWindowInRecordingState()
        {
            return CVideoWindowList._m.IsOneOrMoreWindowInRecordingState();
        }

        public bool ActionList_IsPressentGraphForChannel(CChannelID id, bool bSetFocusIfFound)
        {
            return CVideoWindowList._m.IsPressentGraphForChannel(id, bSetFocusIfFound);
        }

        public System.Windows.Forms.Control ActionList_GetCurrentVideoPanel()
        {
            return m_MainForm.GetCurrentVideoPanel();
        }

        public void ActionList_PipRealization()
        {
            CVideoWindowList._m.PipRealization();
        }

        public void ActionList_WaitCursorOn(bool on)
        {
            Application.UseWaitCursor = on;
        }

        /// <summary>
        /// Application.Exit only requests that message loops close, and the method reports true in
        /// every case.
        /// </summary>
        public bool ActionList_Exit()
        {
            Application.Exit();
            return true;
        }

        /// <summary>
        /// The suspend is requested with force and disableWakeEvent both false, and the platform's
        /// result is returned.
        /// </summary>
        public bool ActionList_SetSuspendState(PowerState ps)
        {
            return Application.SetSuspendState(ps, false, false);
        }


        // kada se sistem uspava - gasimo sve grafove i vracamo se na channel na kojem smo bili
        internal void OnSystemPowerModeChanged(object sender, PowerModeChangedEventArgs e)
        {
            // On Suspend, remembers the playing channel before the engine is told the application
            // is going to sleep. On Resume, the engine, form and controls are restored first and
            // then the remembered channel is retuned by id. A null channel skips the retune.
            if (e.Mode == PowerModes.Suspend)
            {
                m_LastChannelBeforSuspend = Engine.GetCurrentChannel();
                Engine.ChangingApplicationState(EApplicationState2.GoingSleep);
            }
            if (e.Mode == PowerModes.Resume)
            {
                Engine.ChangingApplicationState(EApplicationState2.ResumeSleep);
                m_MainForm.RestoreAfterResume();
                this.ActionList_UpdateControlsState();
                if (m_LastChannelBeforSuspend != null)
                {
                    this.ActionList_SetChannel(new MainForm.CaMMIDlg_ActionList_SetChannelParams(m_LastChannelBeforSuspend.m_ID));
                }
            }
        }
	}
}
