/*
 * Event handlers for the main window: commands on the channel-list trees, mouse handling on the
 * video panels, and menu-opening handlers that set Checked and Enabled from the current state.
 * Tree commands find their target through GetCurrentTree, which reads the Tag of the selected
 * channel tab; most of them beep and return when there is none. Dragging uses shared state:
 * MouseDown stores the screen mouse position in m_FrameMove_LastMousePosition and captures the
 * mouse, MouseMove moves the form by the delta and stores the new position, and MouseUp releases
 * capture. Delete-all runs copy and then delete with null arguments, and a null EventArgs makes
 * delete skip its confirmation.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Drawing;
using System.Data;
using System.Text;
using System.Resources;
using Microsoft.Win32;
using IPTVnetNg.Providers;
using IPTVnetNg.UpdatePack;
using IPTVnetNg.Channels;
using DaldeRix.Skins;
using ElmeVex.NSV;

namespace ElmeVex
{
	public partial class MainForm
    {
        /// <summary>
        /// Returns null when there are no tabs or no tab is selected; otherwise the selected tab's
        /// Tag is cast to the tree, so every channel tab must carry its ChannelListTreeView in Tag,
        /// and a tab with a null Tag also yields null.
        /// </summary>
        public ChannelListTreeView GetCurrentTree() 
        {
            if (ChannelsTabControl.TabPages.Count == 0) 
            {
                return null;
            }
            if (ChannelsTabControl.SelectedIndex == -1)
            {
                return null;
            }
            return (ChannelListTreeView)ChannelsTabControl.SelectedTab.Tag;
        }
        /// <summary>
        /// Maps the current tree's selected TreeNode to its ChannelNode, and returns null when
        /// there is no current tree.
        /// </summary>
        ChannelNode GetCurrentNode()
        {
            ChannelListTreeView tree = GetCurrentTree();
            if (tree != null)
            {
                return ChannelListTreeView.FromTreeNode(tree.SelectedNode);
            }
            return null;
        }
        /// <summary>
        /// Gives a group only when the selection is a channel; folders, other node types and a
        /// missing selection give null.
        /// </summary>
        ChannelNodeCollection GetCurrentNodeGroup()
        {
            ChannelNode nd = GetCurrentNode();
            if (nd == null || nd.Type != ChannelNode.EType.Channel)
            {
                return null;
            }
            return nd.Group;
        }
        #region Channel List Menu

        /// <summary>
        /// Needs a current tree, a selected node and no label edit in progress, or it beeps; the
        /// new folder is inserted relative to the selection, then selected and put into label
        /// editing so it can be named at once.
        /// </summary>
        private void NewFolder_Click(object sender, EventArgs e)
        {
            ChannelNode fnd = GetCurrentNode();
            ChannelListTreeView tree = GetCurrentTree();
            if (tree == null || fnd == null || tree.IsEditing)
            {
                System.Media.SystemSounds.Beep.Play();
                return;
            }

            DaldeRix.Skins.Channels.ChannelNode newGroup = null;

            newGroup = tree.InsertNode(fnd);

            tree.SelectedNode = newGroup;
            tree.BeginEditNode(tree.SelectedNode);
        }
        /// <summary>
        /// Opens the find dialog modally on the current tree, or beeps when no channel tab is
        /// active.
        /// </summary>
        private void FindChannelMenuItem_Click(object sender, EventArgs e)
        {
            ChannelListTreeView tree = GetCurrentTree();
            if (tree != null)
            {
                FindChannelForm form = new FindChannelForm(tree);
                form.ShowDialog(this);
            }
            else
            {
                System.Media.SystemSounds.Beep.Play();
                return;
            }
        }
        /// <summary>
        /// Continues the search from the selected node through the static FindChannel without
        /// showing the dialog; it beeps when there is no tree.
        /// </summary>
        private void FindNextMenuItem_Click(object sender, EventArgs e)
        {
            ChannelListTreeView tree = GetCurrentTree();
            if (tree != null)
            {
                FindChannelForm.FindChannel(tree, tree.SelectedNode);
                return;
            }
            else
            {
                System.Media.SystemSounds.Beep.Play();
                return;
            }
        }
        private void MediaPropertiesMenuItem_Click(object sender, EventArgs e)
        {
            MediaPropertiesForm form = new MediaPropertiesForm();
            form.ShowDialog(this);
        }

        /// <summary>
        /// The handler passed in keeps the toolbar button's check mark in step with the status
        /// window's visibility later on, and the assignment below sets it once right away.
        /// </summary>
        private void TimeShiftBuffStageDlgMenuItem_Click(object sender, System.EventArgs e)
        {
            TimeShiftBufferStatusForm.ShowTimeShiftBufferStatusForm(this, 
                new System.EventHandler(this.TimeShiftBufferStatusFormVisibleChanged));

            NavigationStatusDlgButton.Checked = TimeShiftBufferStatusForm.IsVisible();
        }

        void TimeShiftBufferStatusFormVisibleChanged(object sender, System.EventArgs e)
        {
            NavigationStatusDlgButton.Checked = TimeShiftBufferStatusForm.IsVisible();
        }

        /// <summary>
        /// Rebuilds the audio items (false selects audio, as in the video panel menu where true
        /// builds subtitles), then shows the menu under the button's lower-left corner.
        /// </summary>
        private void ChangeAudioTrackButton_Click(object sender, EventArgs e)
        {
            BuildStreamMenu(this.AudioStreamsContextMenuStrip1.Items, false);
            // Left and Bottom are in the parent's coordinates, so the point is converted through
            // the parent to get screen coordinates for Show.
            Point pt = ChangeAudioTrackButton.Parent.PointToScreen(new Point(ChangeAudioTrackButton.Left, ChangeAudioTrackButton.Bottom));
            this.AudioStreamsContextMenuStrip1.Show(pt.X, pt.Y);
        }
        /// <summary>
        /// The previous button calls SwitchLastChannel with true and the next button with false,
        /// each passing itself as the first argument.
        /// </summary>
        private void ToolButtonPrevChannel_Click(object sender, System.EventArgs e)
        {
            BandManager._m.SwitchLastChannel(this.ToolButtonPrevChannel, true);
        }

        private void ToolButtonNexhChannel_Click(object sender, System.EventArgs e)
        {
            BandManager._m.SwitchLastChannel(this.ToolButtonNexhChannel, false);
        }

        /// <summary>
        /// The sender must be a Panel whose Tag is a PanelTag; hidden panels are skipped, and only
        /// a resize of the current video panel realigns the video form.
        /// </summary>
        public void m_VideoPanel_Resize(object sender, EventArgs e) 
        {
            Panel panel = (Panel)sender;
            if(panel.Visible == false)
                return;

            PanelTag tag = (PanelTag)panel.Tag;
            tag.Resize(panel.ClientRectangle);
            if (panel == GetCurrentVideoPanel())
            {
                VideoFormManager.manager.AlignFormToVideoSize();
            }
        }

        #endregion
        #region Video Panel


        /// <summary>
        /// Refreshes the popup's state each time it opens, so nothing here depends on earlier
        /// calls. At most one of the three mode items is checked, since each compares m_Mode to a
        /// different value.
        /// </summary>
        private void VideoPanelPopupMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            this.tVWindowToolStripMenuItem.Checked = m_Helper.m_Mode == ElmeVex.EMainFormMode.MiniWindow;
            this.fullscreenToolStripMenuItem.Checked = m_Helper.m_Mode == ElmeVex.EMainFormMode.Fullscreen;
            this.normalScreenToolStripMenuItem.Checked = m_Helper.m_Mode == ElmeVex.EMainFormMode.Normal;
            this.stayOnTopToolStripMenuItem.Checked = this.TopMost;
            // Zoom 100% is offered only in mini-window mode.
            this.Zoom100skinToolStripMenuItem1.Enabled = m_Helper.m_Mode == ElmeVex.EMainFormMode.MiniWindow;

            // Close is disabled while the current video window's engine adapter reports playback
            // mode.
            this.closeToolStripMenuItem.Enabled = !CVideoWindowList._m.GetCurrentVideoWindow().EngineAdapterObject.IsPlaybackMode();

            IPTVnetNg.EngineAdapter.EngineAdapter ea = IPTVnetNg.EngineAdapter.EngineAdapter.Instance;
            // AGC can be toggled only while the engine is playing; its check mark shows the
            // engine's AGC state either way.
            this.AgcInVidepPanelContextToolStripMenuItem.Enabled = ea.IsPlaying;
            this.AgcInVidepPanelContextToolStripMenuItem.Checked = ea.IsAGCEnabled;

            this.BuildStreamMenu(this.audioToolStripMenuItem.DropDownItems, false);
            this.BuildStreamMenu(this.subtitlesToolStripMenuItem.DropDownItems, true);
            this.disabledSubtitlesToolStripMenuItem.Checked = !MeldaTraHelper.IsSubtitlesEnabled();
            // The subtitles submenu is enabled only when it holds more than two entries after the
            // rebuild, so with exactly two items it stays disabled and with three it is enabled.
            this.subtitlesToolStripMenuItem.Enabled = this.subtitlesToolStripMenuItem.DropDownItems.Count > 2;
            this.visualizationVideoToolStripMenuItem.Enabled = ea.IsPlaying;
        }

        /// <summary>
        /// A double-click calls FullScrenSwitch with true, passing on the button and wheel delta.
        /// </summary>
        public void m_VideoPanel_MouseDoubleClick(object sender, MouseEventArgs e) 
        {
            CtrlBandManager._m.FullScrenSwitch(true, e.Button, e.Delta);
        }

        public void m_VideoPanel_MouseDown(object sender, MouseEventArgs e2) 
        {
            Control ctrl = (Control)sender;

            // When X is 10000 or more, FullScrenSwitch is called with true, as on a double-click;
            // there is no return, so the normal handling below still runs for the same event.
            if (e2.X >= 10000)
            {
                CtrlBandManager._m.FullScrenSwitch(true, e2.Button, e2.Delta);
            }

            // Bounds test in the control's client coordinates, with the far edges excluded: for a
            // 640-pixel-wide panel, X 639 is inside and X 640 is not.
            bool bPointInsideControl = e2.X >= 0 && e2.Y >= 0 && ctrl.Width > e2.X && ctrl.Height > e2.Y;
            if (e2.Button == MouseButtons.Left)
            {
                // A drag starts only on a left press inside the control while not in fullscreen.
                if (m_Helper.m_Mode != ElmeVex.EMainFormMode.Fullscreen && bPointInsideControl != false)
                {
                    if (ctrl is SkinPanel)
                    {
                        // A selected video tab with a null Tag is treated as a multi-view page
                        // whose first control is a MultiVideoControl; clicking one of its skin
                        // panels selects that panel and makes its video window active.
                        if (m_VideoTabControl.SelectedTab != null && m_VideoTabControl.SelectedTab.Tag == null)
                        {
                            MultiVideoControl multi = (MultiVideoControl)m_VideoTabControl.SelectedTab.Controls[0];
                            multi.SelectedPanel = (Panel)ctrl;
                            ((PanelTag)ctrl.Tag).GetVideoWindow().MakeActive();
                        }
                    }

                    // Stores the screen position for the first delta in MouseMove, and captures
                    // the mouse so move events keep coming even when the cursor leaves the panel
                    // during the drag.
                    m_FrameMove_LastMousePosition = Control.MousePosition;
                    ctrl.Capture = true;
                }
                else
                {
                    // Releasing capture here prevents a drag from a press in fullscreen or from
                    // outside the control.
                    ctrl.Capture = false;
                }
            }

            if (e2.Button == MouseButtons.Right)
            {
                // The clicked control is stored in the menu's Tag, and the menu is shown here only
                // when the point lies outside the control.
                VideoPanelPopupMenu.Tag = ctrl;
                if (!bPointInsideControl)
                {
                    VideoPanelPopupMenu.Show(Control.MousePosition);
                }
            }
            else 
            {
                // Every button other than right, left included, calls FullScrenSwitch with false.
                CtrlBandManager._m.FullScrenSwitch(false, e2.Button, e2.Delta);
            }
        }
        /// <summary>
        /// Releasing capture ends any drag started in MouseDown.
        /// </summary>
        public void m_VideoPanel_MouseUp(object sender, MouseEventArgs e) 
        {
            Control ctrl = (Control)sender;
            ctrl.Capture = false;
        }

        /// <summary>
        /// Any move without the left button down drops capture, so a drag cannot go on after the
        /// button has been released elsewhere.
        /// </summary>
        public void m_VideoPanel_MouseMove(object sender, MouseEventArgs e) 
        {
            Control ctrl = (Control)sender;
            if (e.Button != MouseButtons.Left)
            {
                ctrl.Capture = false;
                return;
            }

            // Only moves while captured and outside fullscreen move a window; that is the main
            // form when it is the sender, and otherwise the form holding the control.
            if (ctrl.Capture == true && m_Helper.m_Mode != ElmeVex.EMainFormMode.Fullscreen)
            {
                Form frm;
                if (ctrl != this)
                {
                    frm = ctrl.FindForm();
                }
                else
                {
                    frm = this;
                }
                
                Point ptMousePosition = Control.MousePosition;

                if (frm != null)
                {
                    // The form moves by the mouse delta since the last event: last (100,100), now
                    // (110,95) and form at (300,200) give (310,195).
                    frm.Location = new Point(frm.Location.X + ptMousePosition.X - m_FrameMove_LastMousePosition.X,
                        frm.Location.Y + ptMousePosition.Y - m_FrameMove_LastMousePosition.Y);

                    // Storing the new position makes each step incremental, so the deltas add up
                    // to the full drag.
                    m_FrameMove_LastMousePosition = ptMousePosition;
                }
            }
        }

        #endregion
        #region Main Menu

        /// <summary>
        /// Refreshes the Window menu each time it opens: stay-on-top, quick line visibility, and
        /// visualization only while playing.
        /// </summary>
        private void windowToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            this.stayOnTopToolStripMenuItem1.Checked = this.TopMost;
            this.quickLineToolStripMenuItem.Checked = QuickUrlPanel.Visible;
            this.visualizationToolStripMenuItem.Enabled = IPTVnetNg.EngineAdapter.EngineAdapter.Instance.IsPlaying;
            // Stereo is enabled only when the current engine's caps contain the ENGINE_STEREO bit;
            // the mask is compared with the flag itself, so other bits do not matter.
            this.StereoToolStripMenuItem.Enabled = (((IPTVnetNg.EngineAdapter.EngineCaps)IPTVnetNg.EngineAdapter.VideoEngine.EngineGetCaps(IPTVnetNg.EngineAdapter.VideoEngine.EngineId.Current)) & IPTVnetNg.EngineAdapter.EngineCaps.ENGINE_STEREO) == IPTVnetNg.EngineAdapter.EngineCaps.ENGINE_STEREO;
            CVideoWindow engineObject = CVideoWindowList._m.GetCurrentVideoWindow();
            // The check mark is set only for a window with an engine adapter that is not in
            // playlist mode; otherwise it keeps its earlier value.
            if (!engineObject.IsPlaylistMode() && engineObject.EngineAdapterObject != null)
            {
                StereoToolStripMenuItem.Checked = (engineObject.EngineAdapterObject.eStereo3D == IPTVnetNg.EngineAdapter.enStereo3D.Side_by_Side);
            }
        }

        /// <summary>
        /// Flips TopMost and stores the new value with the main form file name and stack pack
        /// location from the helper.
        /// </summary>
        private void stayOnTopToolstripMenuItem1_Click(object sender, EventArgs e)
        {
            this.TopMost = !this.TopMost;
            m_MainFormSettings.WhiteStayOnTopProperty(MeldaTraResourceStringProvider.GetMainFormFileName(), m_Helper.GetStackPackLocation(), this.TopMost);
        }

        /// <summary>
        /// Shared handler for buttons and tool strip items: the command string comes from the
        /// sender's Tag, which must be a string or null, and any other sender sends an empty
        /// command.
        /// </summary>
        private void ApplicationCommand(object sender, System.EventArgs e) 
        {
            string strCommand = "";
            if (sender is Button)
            {
                strCommand = (string)((Button)sender).Tag;
            }
            if (sender is ToolStripItem)
            {
                strCommand = (string)((ToolStripItem)sender).Tag;
            }
            CtrlBandManager._m.PlayChannelCommand(strCommand);
        }

        /// <summary>
        /// The tree's source collection is turned into text and placed on the clipboard.
        /// </summary>
        private void copyMenuItem_Click(object sender, System.EventArgs e)
        {
            ChannelListTreeView tree = GetCurrentTree();
            String strOut;

            if (tree == null)
            {
                System.Media.SystemSounds.Beep.Play();
                return;
            }
            strOut = tree.m_SourceTree.CopyToText();
            try
            {
                Clipboard.Clear();
                // SetDataObject with copy false, 5 retries and 100 ms between them tries again
                // while another process holds the clipboard; any failure here shows the localized
                // error box.
                Clipboard.SetDataObject(strOut, false, 5, 100);
            }
            catch (System.Exception)
            {
                MessageBox.Show(this,
                        MeldaTraResourceStringProvider.GetCopyClipboardFailedText(),
                        MeldaTraResourceStringProvider.GetCopyClipboardFailedCaption());
            }
        }

        private void pasteMenuItem_Click(object sender, System.EventArgs e)
        {
            ChannelListTreeView tree = GetCurrentTree();
            if (tree == null)
            {
                System.Media.SystemSounds.Beep.Play();
                return;
            }
            ChannelNode fnd = ChannelListTreeView.FromTreeNode(tree.SelectedNode);

            // Because of the short-circuit, InsertFromText runs only when the clipboard holds
            // Unicode text; a failed insert beeps, and only a successful paste is saved.
            if (Clipboard.ContainsText(TextDataFormat.UnicodeText) == false ||
                    tree.m_SourceTree.InsertFromText(Clipboard.GetText(), fnd, true) == false)
            {
                System.Media.SystemSounds.Beep.Play();
                return;
            }
            tree.m_SourceTree.Save();
        }

        /// <summary>
        /// Decides first whether anything is there to delete, then asks for confirmation unless
        /// called with a null EventArgs, and finally deletes and saves.
        /// </summary>
        private void deleteStripMenuItem_Click(object sender, System.EventArgs e)
        {
            ChannelListTreeView tree = GetCurrentTree();
            if (tree == null)
            {
                System.Media.SystemSounds.Beep.Play();
                return;
            }
            int nAllSelected = 0;
            int nGroupSelected = 0;
            // For the regular tree the count comes from the text form: each line containing '{'
            // counts, towards nAllSelected if it also contains the music channels thread name and
            // towards nGroupSelected if not. Three such lines with one naming the thread give 1
            // and 2.
            if (tree.GetTreeType() == typeof(RegularChannelListTreeView))
            {
                String strText = tree.m_SourceTree.CopyToText();
                String[] lines = strText.Split('\n');
                foreach (String line in lines)
                {
                    if (line.IndexOf('{') >= 0) 
                    {
                        if (line.IndexOf(MeldaTraResourceStringProvider.GetMusicChannelsThreadName()) >= 0)
                        {
                            nAllSelected++;
                        }
                        else
                        {
                            nGroupSelected++;
                        }
                    }
                }
            }
            else
            {
                // Other tree types count the selected nodes, and a null SelectedNodes counts as
                // zero.
                nGroupSelected = (tree.SelectedNodes == null ? 0 : tree.SelectedNodes.Length);
            }
            // Nothing counted means nothing to delete, so it only beeps.
            if (nGroupSelected + nAllSelected == 0)
            {
                System.Media.SystemSounds.Beep.Play();
                return;
            }
            bool bConfirmYes = false;
            // A null EventArgs, as passed by delete-all, skips both confirmation boxes.
            if (e == null)
            {
                bConfirmYes = true;
            }
            else 
            {
                if (tree.GetTreeType() == typeof(RegularChannelListTreeView))
                {
                    // The regular tree asks with No as the default button.
                    bConfirmYes = MessageBox.Show(Localization.Strings.GetString(MeldaTraResourceStringProvider.GetToDeleteChannelConfirmationText()),
                            Localization.Strings.GetString(MeldaTraResourceStringProvider.GetToDeleteChannelConfirmationCaption()),
                            System.Windows.Forms.MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == System.Windows.Forms.DialogResult.Yes;
                }
                else 
                {
                    DialogResult res = MessageBox.Show(Localization.Strings.GetString(MeldaTraResourceStringProvider.GetDeleteAllYesNoText()),
                            Localization.Strings.GetString(MeldaTraResourceStringProvider.GetToDeleteChannelConfirmationCaption()),
                            System.Windows.Forms.MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button3);

                    bConfirmYes = res == System.Windows.Forms.DialogResult.Yes;
                    if (res == System.Windows.Forms.DialogResult.Yes) 
                    {
                        // For the popular channels collection, a Yes also clears its channel rates
                        // before the deletion below.
                        if (tree.m_SourceTree is PopularChannelsCollection)
                        {
                            ((PopularChannelsCollection)tree.m_SourceTree).ClearChannelRate();
                        }
                    }
                }

            }

            // DeleteSelected and then Save run only after confirmation or when called with null
            // arguments.
            if (bConfirmYes == true)
            {
                tree.m_SourceTree.DeleteSelected();
                tree.m_SourceTree.Save();
            }
        }

        /// <summary>
        /// Copies first so the content is on the clipboard before the deletion; the null arguments
        /// make the delete run without confirmation, and each call beeps on its own when there is
        /// no tree.
        /// </summary>
        private void deleteallToolStripMenuItem_Click(object sender, EventArgs e)
        {
            copyMenuItem_Click(null, null);
            deleteStripMenuItem_Click(null, null);
        }

        private void SortToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ChannelListTreeView tree = GetCurrentTree();
            if (tree == null)
            {
                System.Media.SystemSounds.Beep.Play();
                return;
            }

            // The renumber-by-SID item passes true and any other sender false; the nodes are then
            // refreshed from the sorted data and the channel lists are saved.
            tree.m_SourceTree.SortSelected(sender == renumberBySIDToolStripMenuItem);

            tree.RefreshDataInNodes();

            ChannelListManager._m.Save();
        }

        private void NewChannelToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            ChannelListTreeView tree = GetCurrentTree();
            if (tree == null)
            {
                System.Media.SystemSounds.Beep.Play();
                return;
            }
            // With no selection the new channel goes after the last top-level node. With a
            // selection, the row is the count of the selected group or of the collection
            // holding the selected node.
            int atRow = tree.Nodes.Count;
            ChannelNode fnd;
            if (tree.SelectedNode != null)
            {
                fnd = ChannelListTreeView.FromTreeNode(tree.SelectedNode);
                if (fnd.IsGroup())
                {
                    atRow = fnd.Group.Count;
                }
                else
                {
                    atRow = fnd.GetCollection().Count;
                }
            }

            // BeginUpdate and EndUpdate hold off redrawing around the insert into the source
            // collection; with no selection and 5 top-level nodes, atRow is 5 and the channel is
            // appended.
            tree.BeginUpdate();
            ChannelNode nd = new ChannelNode(MeldaTraResourceStringProvider.GetNewChannelText(), new ChannelData2(), null);
            tree.m_SourceTree.Nodes.Insert(atRow, nd);
            tree.EndUpdate();
            ChannelListManager._m.Save();
            // After saving, the tree node for the new ChannelNode is found and put into label
            // editing so the placeholder name can be replaced.
            tree.SelectedNode = tree.FindNodeByID(nd);
            tree.BeginEditNode(tree.SelectedNode);
        }

        private void toolbarToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Each view toggle flips its own check mark and then copies it to the Visible of the
            // part it controls.
            this.toolbarToolStripMenuItem.Checked = !this.toolbarToolStripMenuItem.Checked;
            this.ToolBar.Visible = this.toolbarToolStripMenuItem.Checked;
        }

        private void statusbarToolstripMenuItem_Click(object sender, EventArgs e)
        {
            this.statusbarToolStripMenuItem.Checked = !this.statusbarToolStripMenuItem.Checked;
            this.StatusBarPanel.Visible = this.statusbarToolStripMenuItem.Checked;
        }

        private void playerListToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.channelListToolStripMenuItem1.Checked = !this.channelListToolStripMenuItem1.Checked;
            // The channel list panel and its splitter are shown or hidden together.
            this.m_LeftPanel.Visible = this.channelListToolStripMenuItem1.Checked;
            this.skinSpliter1.Visible = this.channelListToolStripMenuItem1.Checked;
        }
 
        private void showNavigationBarToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.navigationBarToolStripMenuItem.Checked = !this.navigationBarToolStripMenuItem.Checked;
            this.NavigationPanel.Visible = this.navigationBarToolStripMenuItem.Checked;
        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AboutMeForm form = new AboutMeForm();
            form.ShowDialog(this);
        }

        private void iPTVnetNGToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Opens the general web address through the shell; any exception is swallowed, so
                // a failed launch is silent.
                System.Diagnostics.Process.Start(MeldaTraResourceStringProvider.GetWebAddressGeneral());
            }
            catch
            {
            }
        }

        private void openFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The default extension changes only while the internet TV device is connected.
            if (IPTVnetNg.InternetTv.InternetTvDevice._m.m_InternetTvDeviceState == IPTVnetNg.InternetTv.InternetTvDevice.EInternetTvDevicesState.Connected)
            {
                openFileDialog1.DefaultExt = MeldaTraResourceStringProvider.GetNodpTvFileTypeExtension();
            }

            if (openFileDialog1.ShowDialog(this) == DialogResult.OK)
            {
                // The lower-cased extension picks the path: XMLTV files open in the viewer,
                // playlist files go to quick URLs or channel search, and any other file is played.
                string str = System.IO.Path.GetExtension(openFileDialog1.FileName).ToLower();
                if (str == MeldaTraResourceStringProvider.GetXmltvManualFileTypeExtension() || str == MeldaTraResourceStringProvider.GetXmltvAutoEPGFileTypeExtension())
                {
                    XmlTVViewForm.Show(this, openFileDialog1.FileName);
                }
                else if (str == MeldaTraResourceStringProvider.GetTvPlaylistFileTypeExtension() || str == MeldaTraResourceStringProvider.GetOldTvPlaylistFilePlaylistExtension())
                {
                    int reindx;
                    if (str == MeldaTraResourceStringProvider.GetTvPlaylistFileTypeExtension())
                    {
                        // For the current playlist extension, loading it as search criteria
                        // rebuilds the search menu and runs the first item tagged TvPlaylist, then
                        // returns; a non-null Tag must be TagParams.
                        if (ChannelSearchManager._m.LoadChannelSearchCriteria(openFileDialog1.FileName))
                        {
                            ChannelSearchManager._m.CreateMenuItem(channelsearchToolStripMenuItem.DropDownItems, new System.EventHandler(this.ChannelSearchMenuItem_Click));
                            for (reindx = 0; reindx < channelsearchToolStripMenuItem.DropDownItems.Count; reindx++)
                            {
                                object tg = channelsearchToolStripMenuItem.DropDownItems[reindx].Tag;
                                if (tg != null)
                                {
                                    if (((ChannelSearchManager.TagParams)tg).m_Tag == ChannelSearchManager.EChannelSearchTag.TvPlaylist)
                                    {
                                        this.ChannelSearchMenuItem_Click(channelsearchToolStripMenuItem.DropDownItems[reindx], null);
                                        return;
                                    }
                                }
                            }
                        }
                    }

                    // Reached for the older playlist extension, when loading fails, or when no
                    // TvPlaylist item exists: the file's lines become quick URLs under the file's
                    // name.
                    string[] lines = System.IO.File.ReadAllLines(openFileDialog1.FileName);
                    PopularChannelsCollection.QuickUrl(System.IO.Path.GetFileName(openFileDialog1.FileName), lines);
                }
                else
                {
                    // With several files selected, all of them go to the temporary URL group,
                    // while only the first selected file is played.
                    if (openFileDialog1.FileNames.Length > 1)
                    {
                        PopularChannelsCollection.QuickUrl(MeldaTraResourceStringProvider.GetTemporalUrlGroup(), openFileDialog1.FileNames);
                    }
                    this.m_Helper.ActionList_PlaybackFileName(openFileDialog1.FileName);
                }
            }
        }

        private void toolShowEPGMenuItem_Click(object sender, EventArgs e)
        {
            // The menu item obeys the EPG toolbar button's enabled state, so both follow the same
            // availability.
            if (this.ToolButtonEpg.Enabled == false)
            {
                return;
            }
            EpgForm.Show(this);
        }

        private void teletextToolStripMenuItem_Click(object sender, EventArgs e)
        {
            TeletextForm form = new TeletextForm();
            form.ShowDialog(this);
        }

        private void ChannelListContextMenuStrip_ItemClicked(object sender, EventArgs e)
        {
            ChannelListTreeView tree = GetCurrentTree();
            if (tree == null)
            {
                System.Media.SystemSounds.Beep.Play();
                return;
            }

            // The menu's top-left corner is used as the point: it is converted to tree coordinates
            // to find the node under it, and the same screen point is passed on with the command.
            Point ptMnueLeftTop = new Point(ChannelListContextMenu.Left, ChannelListContextMenu.Top);
            ChannelListContextMenuStrip.PopupCommand cmd = (ChannelListContextMenuStrip.PopupCommand)((SkinToolStripMenuItem)sender).Tag;
            // Play on a channel node switches to fullscreen first, and the command is then
            // forwarded like all others.
            if (cmd == ChannelListContextMenuStrip.PopupCommand.Play)
            {
                ChannelNode test = ChannelListTreeView.FromTreeNode(tree.GetNodeAt(tree.PointToClient(ptMnueLeftTop)));
                if (test != null)
                {
                    if (test.Type == ChannelNode.EType.Channel)
                    {
                        CVideoWindowList._m.GoToFullscreen();
                    }
                }
            }
            tree.ContextMenuPopupCommand(ptMnueLeftTop, cmd);
        }
        #endregion
        #region ToolStripMenu

        /// <summary>
        /// Each tree-type flag is false without a tree, so every item that depends on the type
        /// becomes disabled.
        /// </summary>
        private void ChannelListContextMenu_Opening(object sender, EventArgs e)
        {
            ChannelListTreeView tree = GetCurrentTree();
            bool bTreeIsEditing = tree != null ? tree.IsEditing : false;
            bool bRegularTreeType = tree != null ? tree.GetTreeType() == typeof(RegularChannelListTreeView) : false;
            bool bMusicTreeType = tree != null ? tree.GetTreeType() == typeof(MusicChannelListTreeView) : false;
            bool bRecordedTreeType = tree != null ? tree.GetTreeType() == typeof(RecordedFilesTreeView) : false;
            bool bDeletedTreeType = tree != null ? tree.GetTreeType() == typeof(DeletedChannelListTreeView) : false;

            newFolderToolStripMenuItem.Enabled = bRegularTreeType && !bTreeIsEditing;
            newChannelToolStripMenuItem.Enabled = bRegularTreeType && !bTreeIsEditing;

            renameToolStripMenuItem.Enabled = bRegularTreeType || bMusicTreeType;
            channelPropertyToolStripMenuItem.Enabled = bRegularTreeType || bMusicTreeType || bDeletedTreeType;

            copyMMEToolStripMenuItem.Enabled = bRegularTreeType || bMusicTreeType;
            cutMMEToolStripMenuItem.Enabled = bRegularTreeType && !bTreeIsEditing;
            pasteMMEToolStripMenuItem.Enabled = bRegularTreeType && !bTreeIsEditing;
            deleteMMEToolStripMenuItem1.Enabled = (bRegularTreeType || bRecordedTreeType) && !bTreeIsEditing;

            // The copy and move submenus are rebuilt first; they are enabled only if the matching
            // main-menu items, whose state is set outside this handler, are enabled too.
            m_Helper.BuildCopyMoveToGroupMenu(CopyToMMEToolStripMenuItem1, tree, false);
            m_Helper.BuildCopyMoveToGroupMenu(MoveToMMEToolStripMenuItem1, tree, true);
            MoveToMMEToolStripMenuItem1.Enabled = !bTreeIsEditing && bRegularTreeType &&
                    this.moveToToolStripMenuItem.Enabled;
            CopyToMMEToolStripMenuItem1.Enabled = bRegularTreeType &&
                this.copyToToolStripMenuItem.Enabled;

            GroupByMMEToolStripMenuItem1.Enabled = tree != null;
            SortByMMEToolStripMenuItem1.Enabled = tree != null;
            UndeleteMMEToolStripMenuItem1.Enabled = tree != null;
            findChannelToolStripMenuItem.Enabled = tree != null;
            fineNextToolStripMenuItem.Enabled = tree != null;

            reToolStripMenuItem.Enabled = bRegularTreeType || bMusicTreeType;
            renumberBySIDToolStripMenuItem.Enabled = bRegularTreeType || bMusicTreeType;
            
        }
        /// <summary>
        /// Playback menu items mirror the Enabled state of their navigation buttons, so the menu
        /// and the bar offer the same actions.
        /// </summary>
        private void playbackToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            this.playToolStripMenuItem.Enabled = this.NavigationOpenFileButton.Enabled;
            this.pauseToolStripMenuItem.Enabled = this.NavigationPauseButton.Enabled;
            this.stopToolStripMenuItem.Enabled = this.NavigationStopButton.Enabled;
            this.firstToolStripMenuItem.Enabled = this.NavigationFirstSectionButton.Enabled;
            this.previuosToolStripMenuItem.Enabled = this.NavigationPrevSectionButton.Enabled;
            this.nextToolStripMenuItem.Enabled = this.NavigationNextSectionButton.Enabled;
            this.lastToolStripMenuItem.Enabled = this.NavigationLastSectionButton.Enabled;
        }

        /// <summary>
        /// Check marks come from the saved settings, and list properties are offered only for the
        /// regular channel tree.
        /// </summary>
        private void channelsToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            ChannelListTreeView tree = GetCurrentTree();
            showListOfRecordedFilesToolStripMenuItem2.Checked = MeldaTraSettingsMgr._m.m_bShowListOfRecordedFiles;
            MainshowMostPopularChannelsToolStripMenuItem2.Checked = MeldaTraSettingsMgr._m.m_bShowMostPopularChannels2;
            MainYouTubeToolStripMenuItem1.Checked = MeldaTraSettingsMgr._m.m_bShowYouTubeList;

            deleteToolStripMenuItem.Enabled = tree != null;
            ChannelListPropertyToolStripMenuItem.Enabled = tree != null && tree.GetTreeType() == typeof(RegularChannelListTreeView);
        }



        #region Channel Search Menu Item

        /// <summary>
        /// Selects the tab whose SkinTabPage is stored in the clicked item's Tag.
        /// </summary>
        private void channelsearchItemClick(object sender, System.EventArgs e)
        {
            SkinToolStripMenuItem mnuItem = (SkinToolStripMenuItem)sender;
            this.ChannelsTabControl.SelectedIndex =
                this.ChannelsTabControl.TabPages.IndexOf((SkinTabPage)mnuItem.Tag);
        }
        #endregion

        private void ChannelListManagement_Click(object sender, System.EventArgs e)
        {
            // The item's check mark is not flipped here; the new setting is the opposite of its
            // current Checked state, which is set from the same setting when the channels menu
            // opens. The list is then reloaded and the settings saved.
            MeldaTraSettingsMgr._m.m_bShowListOfRecordedFiles = !((SkinToolStripMenuItem)sender).Checked;
            RecordedFilesTreeView.Reload();
            MeldaTraSettingsMgr._m.SaveSettings();
        }
        #endregion
    }
}
