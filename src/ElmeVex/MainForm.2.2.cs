/*
 * Implements the callbacks through which the player queries and drives the main window: the window
 * mode, channel selection in the tuning tree, deciding whether a key or mouse message belongs to
 * the GUI, and pass-throughs to CVideoWindowList._m. It also handles the menu actions for device
 * setup, transponder lists, channel scanning, plugins, and creating or deleting channel trees.
 * Shared state includes m_Mode, m_MainFormSettings and ChannelsTabControl, whose tab pages carry
 * their GUIChannelListTreeView in Tag. On shutdown, FormClosing can cancel the close while a
 * recording runs, and FormClosed then persists window and panel settings once, guarded by
 * m_bFormClosedProeccessed.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Windows.Forms;
using DaldeRix.Skins;
using DirectShow;
using ProgDvb;
using ProgDvb.Drivers;

namespace ElmeVex
{
    #region MainForm

    public partial class MainForm : FittedForm, IActionListControl
    {
        #region IActionListControl

        /// <summary>
        /// Returns at once when the mode is unchanged, so repeated calls cost nothing. MINIMAL
        /// always uses the Normal fitted mode with a sizable border. Other modes are mapped by
        /// ToFittedFormMode, and the border is removed only for FITTED, or for FULLSCREEN while the
        /// 100% zoom item is checked; for example, FULLSCREEN with that item unchecked keeps a
        /// sizable border.
        /// </summary>
        public void ActionList_SetMainWindowMode(EMainFormMode mode)
        {
            if (m_Mode == mode)
                return;

            m_Mode = mode;

            if (m_Mode == EMainFormMode.MINIMAL)
            {
                SetFittedFormMode(FittedFormMode.Normal, FormBorderStyle.Sizable);
            }
            else
            {
                SetFittedFormMode(ToFittedFormMode(mode),
                    mode == EMainFormMode.FITTED || (mode == EMainFormMode.FULLSCREEN && Zoom100skinToolStripMenuItem1.Checked) ? FormBorderStyle.None : FormBorderStyle.Sizable);

                if (m_Mode == EMainFormMode.FULLSCREEN)
                    DoAfterFullscreenOn();
            }

            // A counter of -1 is reset to 0 after Cursor.Show, so any mode change that finds the
            // counter at -1 also makes the pointer visible again.
            if (m_HideMouseCouner == -1)
            {
                Cursor.Show();
                m_HideMouseCouner = 0;
            }

            // The stay-on-top state and its menu check are reloaded on every mode change from the
            // setting named by StayOnTopSettingName, defaulting to false.
            TopMost = stayOnTopToolStripMenuItem1.Checked = m_MainFormSettings.readBool(AppParams.sSectionMainForm, StayOnTopSettingName(), false);
        }

        public EMainFormMode ActionList_GetMainWindowMode()
        {
            return m_Mode;
        }
    
        /// <summary>
        /// A null node is ignored, and the selection is also skipped when the node's source tree
        /// has no tuning tree.
        /// </summary>
        public void ActionList_SelectChannelInTree(CBaseChannelNode ch_node)
        {
            CBaseWDMTuningTree tree = null;
            if (ch_node == null)
                return;

            tree = ch_node.GetSourceTree().GetTuningTree();
           
            if (tree != null)
                tree.SelectNode(ch_node);      
        }
      
        /// <summary>
        /// Returns true as soon as any check decides the message belongs to the GUI, and false only
        /// when every check passes. The checks run in order: the fast forward/backward dialog
        /// wheel, other open forms, PiP and video panel mouse position, tree keys and mouse, popup
        /// menus, the quick URL box, and tree label editing.
        /// </summary>
        public bool ActionList_IsKeyUsedByGUI(IntPtr wnd ,bool IsKeyboradRequest, Keys key,Message msg)
        {
            //Use mouse control over FastFwdBackwDialog dialog to change channels
            if(FastFwdBackwDialog.HandleMouseWheel(wnd))
                return true;

            // Counts open forms, leaving out floating forms, skin forms other than this one, and
            // the time-shift status form. For example, this form plus one FloatAppForm gives 2 − 1
            // = 1 and the checks continue, while any other extra form keeps the count above 1 and
            // the message is claimed.
            int forms_opened = Application.OpenForms.Count;
            foreach(Form f in Application.OpenForms)
            {
                if(f is FloatAppForm)
                    forms_opened--;
                else if (f != this && f is SkinForm)
                    forms_opened--;
                else if (f is TimeShiftBufferStatusForm)
                    forms_opened--;
            }

            if (forms_opened != 1)
                return true;

            if(!IsKeyboradRequest)
            {
                CPipWindow pip = GetPipWindow();
                if(pip != null)
                {
                    Point mouse = pip.PointToClient(Control.MousePosition);

                    // The hit test is inclusive at both edges and uses client coordinates, so a
                    // point exactly at Width or Height still counts as inside the PiP window.
                    bool bPipMouseMessage = 0 <= mouse.X && pip.Bounds.Width >= mouse.X && 0 <= mouse.Y && pip.Bounds.Height >= mouse.Y;
                    if (bPipMouseMessage)
                    {
                        // Only the wheel is redirected to the PiP window; other mouse messages
                        // over it fall through to the video panel and tree checks.
                        if (WM.MOUSEWHEEL == msg.Msg)
                        {
                            pip.OnMouseWheel(msg.WParam);
                            return true;
                        }

                    }
                }

                // A mouse message outside the current video panel is claimed by the GUI. When
                // there is no video panel, this check is skipped.
                SkinPanel vp = GetCurrentVideoPanel();
                if (vp != null )
                {
                    Point mouse = vp.PointToClient(Control.MousePosition);

                    bool bVPMouseMessage = 0 <= mouse.X && vp.Bounds.Width >= mouse.X && 0 <= mouse.Y && vp.Bounds.Height >= mouse.Y;
                    if (!bVPMouseMessage)
                        return true;
                }
            }

            GUIChannelListTreeView tree = GetCurrentTreeView();
            // Navigation keys stay with the channel tree only while it has focus and no menu
            // dialog holds focus.
            if (tree != null && tree.Focused && CMenuDialogs.manager.GetFocus() == null)
            {
                //special for tree wiev
                if (IsKeyboradRequest)
                {
                    Keys[] ks = { Keys.Up, Keys.Down, Keys.Return, Keys.PageUp, Keys.PageDown, Keys.End };
                    foreach (Keys n in ks)
                    {
                        if (n == key)
                            return true;
                    }
                }
            }

            if (tree != null && !IsKeyboradRequest)
            {
                // tree.Bounds is expressed in its parent's coordinates, so the mouse is converted
                // to the parent's client space. The message must also be addressed to the tree's
                // own window.
                Point tree_point = tree.Parent.PointToClient(Control.MousePosition);
                if (tree.Bounds.Contains(tree_point) && tree.Handle == wnd)
                    return true;
            }


            if (IsPopupMenuActive())
                return true;

            if (m_QuickUrlPanelControl.IsUrlInFocus())
                return true;

            if (tree != null && tree.IsEditing)
                return true;
            
            return false;
        }

        public void ActionList_OnSubtitleChangeStatus()
        {
            ToolButtonSubtitle.Checked = CBaseSubtitleSource.GetShow();
        }

        public FilterGraph ActionList_GetCurrentGraph()
        {
            return CVideoWindowList._m.GetCurrentGraph();
        }

        public bool ActionList_IsOneOrMoreWindowInRecordingState()
        {
            return CVideoWindowList._m.IsOneOrMoreWindowInRecordingState();
        }

        public bool ActionList_IsPressentGraphForChannel(ProgrammIdentifier id, bool bSetFocusIfFound)
        {
            return CVideoWindowList._m.FocusIfChannelIsPressnetInGraph(id, bSetFocusIfFound);
        }

        public Control ActionList_GetCurrentVideoPanel()
        {
            return GetCurrentVideoPanel();
        }

        public void ActionList_PipRealization()
        {
            CVideoWindowList._m.pip();
        }

        #endregion

        #region EPGManagerController
        /// <summary>
        /// Empty handler; channel table changes cause no action here.
        /// </summary>
        void ChannelTableChanged(FilterGraph graph, string msg)
        {
        }

        /// <summary>
        /// Runs in a set order: close the favorites form, notify listeners of the selected channel,
        /// show the error if requested, pass the graph to the video window list, then refresh
        /// controls, reapply fullscreen handling and notify the action manager of the new channel.
        /// </summary>
        void HandleChannelForGraph(FilterGraph graph, BaseChannelNode default_sel_node, string msg, bool show_error)
        {
            CloseFavoriteForm();

            if (default_sel_node != null)
                ChannelNotifier._m.NotifyChannelInGraph(default_sel_node.Id);

            if(show_error)
                m_StatusBarManager.SetErrorText(msg);

            CVideoWindowList._m.HandleChannelForGraph(graph, default_sel_node, msg, show_error);

            ActionList_UpdateControlsState();
            DoAfterFullscreenOn();
            ActionManager._m.NotifyChannelChange(default_sel_node);
        }
        #endregion

        #region Event handlers
        private void OpenDiSEqCDlg(object sender, EventArgs e)
        {
            // The clicked menu item carries its driver module in Tag; any other Tag type would
            // fail the cast.
            CBDADriver module = (CBDADriver)((ToolStripItem)sender).Tag;
            BDASettingsForm.ShowModuleDialog(this, module);
        }

        private void OpenTransponderListForChannelSearch(object sender, EventArgs e)
        {
            // With no ports configured there is nothing to tune, so only a beep is played.
            if(ProgDvb.SettingsManager._m.GetPortCount() == 0)
            {
                System.Media.SystemSounds.Beep.Play();
                return;
            }

            // An analog port takes the cable transponder list for port 0, and standard
            // transponders are applied only when that dialog reports success.
            if(ProgDvb.SettingsManager._m.IsAnalgPortAvailible())
            {
                if (AppContext._m.m_pDialogs.CableTranspondersListDlg(this, (CFullAnalogPort)ProgDvb.SettingsManager._m.GetPort(0)))
                {
                    ProgDvb.SettingsManager._m.SetStdTransponders();
                }
            }
            else
            {
                DiseqManagerForm dlg = new DiseqManagerForm();
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    // If the tree is still incomplete after the DiSEqC dialog, the method calls
                    // itself with null arguments to open the tuning dialog again.
                    if (!ProgDvb.SettingsManager._m.IsTreeComplited())
                        OpenTransponderListForChannelSearch(null, null);//Tuning dialog

                    // Rebuilds the channel-search submenu so each item's click goes to
                    // search_OnClick.
                    ProgDvb.SettingsManager._m.CreateMenuItem(channelsearchToolStripMenuItem.DropDownItems, new EventHandler(search_OnClick));
                }
            }
        }

        private void DVBDevices_Click(object sender, EventArgs e)
        {
            DeviceListForm dlg = new DeviceListForm();
            dlg.ShowDialog(this);
            // Settings are applied whatever the device dialog returned, then the tuning dialog,
            // the search submenu, the DiSEqC menu caption and the transponder filter are brought
            // up to date.
            ProgDvb.SettingsManager._m.ApplyFromControlSettings();
            if (!ProgDvb.SettingsManager._m.IsTreeComplited())
                OpenTransponderListForChannelSearch(null, null);//Tuning dialog

            ProgDvb.SettingsManager._m.CreateMenuItem(channelsearchToolStripMenuItem.DropDownItems, new EventHandler(search_OnClick));

            DiSEqCToolStripMenuItem.Text = Strings.GetString(ProgDvb.SettingsManager._m.IsAnalgPortAvailible() ? ES.TkipProperty : ES.DiSEqCSettings);
            ProgDvb.Drivers.CTransponderFilter._m.Update(false);
            CallInsideDVBDevicesManagerForm();
        }

        /// <summary>
        /// An empty list does nothing. Only the first channel's transponder is collected, so for
        /// three scanned channels trs holds one entry taken from l[0], and that entry is the one
        /// written back to the tree before saving.
        /// </summary>
        void UpdateTuningParametersForChannels(List<BaseChannelNode> l)
        {
            if (l.Count == 0)
                return;

            List<TuningTransponder> trs = new List<TuningTransponder>();
            trs.Add(l[0].Id.GetTransponder());

            TuningTreeManager._m.UpdateTuningParametersForChannels(l, trs, TuningTreeManager.EUpdateChannelsMode.Normal);
            TuningTreeManager._m.UpdateTreeTransponder(trs[0]);
            
            TuningTreeManager._m.Save();
        }

        void search_OnClick(object sender, EventArgs e)
        {
            ShowWaitCursor();
            // A null Tag shows the wait cursor but starts no scan. A Tag that is neither a single
            // node nor a list leaves tl empty, yet Scan is still called.
            if (((ToolStripItem)sender).Tag != null)
            {
                List<ChannelListTreeViewSourceTuningTransponderNode> tl = new List<ChannelListTreeViewSourceTuningTransponderNode>();

                if (((ToolStripItem)sender).Tag is ChannelListTreeViewSourceTuningTransponderNode)
                    tl.Add((ChannelListTreeViewSourceTuningTransponderNode)(((ToolStripItem)sender).Tag));
                else if (((ToolStripItem)sender).Tag is List<ChannelListTreeViewSourceTuningTransponderNode>)
                    tl.AddRange((List<ChannelListTreeViewSourceTuningTransponderNode>)(((ToolStripItem)sender).Tag));

                ScannerForm.Scan(this, tl, new ChannelScanner.OnDoneHandler(UpdateTuningParametersForChannels));
                // Results arrive through the done callback and are also applied once more from
                // GetScannedChannels after Scan returns.
                UpdateTuningParametersForChannels(ChannelScanner.GetScannedChannels());
            }
        }

        private void ActionPlugins_Click(object sender, EventArgs e)
        {
            // Converts the bottom-left corner of the plugins menu item to screen coordinates, so
            // the unmanaged plugin menu opens just below it.
            Point p = PointToScreen(new Point(pluginsToolStripMenuItem.Bounds.Left, pluginsToolStripMenuItem.Bounds.Bottom));
            Plugins.UnmanagedPluginsManager.Run(Handle, p.X, p.Y);
        }

        private void OpenAudioVideoSettingsForm(object sender, EventArgs e)
        {
            AudioVideoSettingsForm pObj = new AudioVideoSettingsForm();
            // The closed handler is attached before ShowDialog so it runs when the dialog closes,
            // reapplying tray, subtitle, plugin and visual settings. The form is disposed
            // afterwards because modal forms are not disposed on close.
            pObj.FormClosed += new FormClosedEventHandler(OnAudioVideoSettingsFormClosed);
            pObj.ShowDialog(this);
            pObj.Dispose();
        }

        private void OnAudioVideoSettingsFormClosed(object sender, EventArgs e)
        {
            TrayIcon1.Visible = AppContext._m.m_bShowIconInTreyBar;
            ToolButtonSubtitle.Checked = CBaseSubtitleSource.GetShow();
            PluginEvents.FirePluginsSettingsChanged();
            PluginEvents.ApplyDetachedPanelSettings();
            ApplyVisualSettings();
        }

        void favoritesToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            CFavorites.ShowFavoritesList();
        }

        void showStatisticsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            GUIChannelListTreeView tree_view = GetCurrentTreeView();
            if (tree_view != null)
            {
                ChannelListStatisticForm frm = new ChannelListStatisticForm();
                frm.m_Tree = tree_view.m_SourceTree;
                frm.ShowDialog(this);
            }
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // In editor mode closing is left untouched.
            if (AppParams.m_bInEditorMode)
                return;

            e.Cancel = false;

            if (CVideoWindowList._m.IsOneOrMoreWindowInRecordingState())
            {
                // The default button is No, so pressing Enter while recording keeps the
                // application open.
                if (System.Windows.Forms.MessageBox.Show(Strings.GetString(ES.PR_ExitWhenRecordingInProgress),
                    Strings.GetString("PromptBoxCaption"), MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No)
                    e.Cancel = true;
            }

            // Locks are released and transponder callbacks unhooked only when the close actually
            // goes ahead.
            if (!e.Cancel)
            {
                SVS._m.UnLock();
                STSAS._m.UnLock();
                TransponderDb.UnhookCalbacks();
            }
        }

        private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            #region Save Settings

            try
            {
                // The guard makes the save run once. Returning from inside the try also skips the
                // CUserConfig.SaveSettings call and the flag set at the end of the method.
                if (AppParams.m_bInEditorMode || m_bFormClosedProeccessed || m_CommandWindow == null)
                    return;

                EpgStorage._m.Done();

                m_CommandWindow.ToString();
                Application.RemoveMessageFilter(ActionManager._m);

                BaseChannelNode current = ProgId.GetCurrentChannel();
                // The last selected tune is stored as the current channel's video PID.
                if (current != null)
                    m_MainFormSettings.writeInt(AppParams.sSectionMainForm, AppParams.sLastSelectedTune, current.Id.GetVideoPid());

                // The mode is written before switching to MINIMAL, so the saved value is the mode
                // that was in use rather than MINIMAL.
                m_MainFormSettings.writeInt(AppParams.sSectionMainForm, "Mode", (int)m_Mode);

                if (m_Mode != EMainFormMode.MINIMAL)
                {
                    // Leaving fitted or fullscreen mode and pumping messages lets the window
                    // settle before WindowedFormBounds is read for the saved position and size.
                    ActionList_SetMainWindowMode(EMainFormMode.MINIMAL);
                    System.Windows.Forms.Application.DoEvents();
                }

                m_MainFormSettings.writeInt(AppParams.sSectionMainForm, "MainFormLeft", WindowedFormBounds.Left);
                m_MainFormSettings.writeInt(AppParams.sSectionMainForm, "MainFormTop", WindowedFormBounds.Top);
                m_MainFormSettings.writeInt(AppParams.sSectionMainForm, "MainFormWidth", WindowedFormBounds.Width);
                m_MainFormSettings.writeInt(AppParams.sSectionMainForm, "MainFormHeight", WindowedFormBounds.Height);
                m_MainFormSettings.writeBool(AppParams.sSectionMainForm, sUse_toolbar, toolbarToolStripMenuItem.Checked);
                m_MainFormSettings.writeBool(AppParams.sSectionMainForm, "UseShowStatusBar", statusbarToolStripMenuItem.Checked);
                m_MainFormSettings.writeBool(AppParams.sSectionMainForm, "UseVideoPanel", videoPanelToolStripMenuItem.Checked);
                m_MainFormSettings.writeBool(AppParams.sSectionMainForm, "UseProgramBar", navigationBarToolStripMenuItem.Checked);
                m_MainFormSettings.writeBool(AppParams.sSectionMainForm, "UseEqualizer", equalizerToolStripMenuItem.Checked);
                m_MainFormSettings.writeBool(AppParams.sSectionMainForm, "UseQuickUrlPanel", quickLineToolStripMenuItem.Checked);
                m_MainFormSettings.writeBool(AppParams.sSectionMainForm, "UseChannelsPanel", channelListToolStripMenuItem1.Checked);
                m_MainFormSettings.writeBool(AppParams.sSectionMainForm, "ShowPanelsInFullscreen", showPanelsInFullscreenToolStripMenuItem.Checked);
                // Panel visibility, splitter position, stay-on-top, 100% zoom, the selected tree
                // tab and twin mode are all written to the main form section.
                m_MainFormSettings.writeInt(AppParams.sSectionMainForm, "SplitPosition", skinSpliter1.SplitPosition);
                m_MainFormSettings.writeBool(AppParams.sSectionMainForm, StayOnTopSettingName(), TopMost);
                m_MainFormSettings.writeBool(AppParams.sSectionMainForm, sUse100, Zoom100skinToolStripMenuItem1.Checked);
                m_MainFormSettings.writeInt(AppParams.sSectionMainForm, "TreeProfileSelectedIndex", ChannelsTabControl.SelectedIndex);
                m_MainFormSettings.writeBool(AppParams.sSectionMainForm, "UseTwinProgram", CVideoWindowList._m.StartTwinStyle());

                ClearChannelList();
                DialogSettings.Save();
            }
            catch
            {
            }
            #endregion

            CUserConfig.SaveSettings();
            m_bFormClosedProeccessed = true;
        }

        private void OnDeleteController(object sender, EventArgs e)
        {
            GUIChannelListTreeView view = GetCurrentTreeView();
            // The tree is deleted only after confirmation, and No is the default button. The
            // delete item is then disabled once no tabs remain.
            if (view != null && System.Windows.Forms.MessageBox.Show(Strings.GetString(ES.PR_SkySweeperDeleteSelectedTree),
                 Strings.GetString("PromptBoxCaption"), MessageBoxButtons.YesNo,
                 MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
            {
                TuningTreeManager._m.DeleteTree(view.m_SourceTree);
                deleteToolStripMenuItem.Enabled = (ChannelsTabControl.TabPages.Count > 0);
            }
        }

        /// <summary>
        /// Returns null when there are no tabs or none is selected. Otherwise the selected page's
        /// Tag must hold its tree view.
        /// </summary>
        GUIChannelListTreeView GetCurrentTreeView()
        {
            if (ChannelsTabControl.TabPages.Count == 0)
                return null;

            if (ChannelsTabControl.SelectedIndex == -1)
                return null;

            return (GUIChannelListTreeView)ChannelsTabControl.SelectedTab.Tag;
        }

        CBaseChannelNode GetSelectedNode()
        {
            GUIChannelListTreeView view = GetCurrentTreeView();
            if (view != null)
                return GUIChannelListTreeView.GetChannelNode(view.SelectedNode);

            return null;
        }

        BaseChannelNode GetSelectedTransponder()
        {
            CBaseChannelNode ch_node = GetSelectedNode();
            // Only transponder-type nodes give a result; channels and other node types return
            // null.
            if (ch_node == null || ch_node.Type != CBaseChannelNode.EType.TRANSPONDER)
                return null;

            return ch_node.GetTransponder();
        }
        #endregion

        private void OpenChannelPropertiesForm(object sender, EventArgs e)
        {
            ShowWaitCursor();
            // Uses the selected tab directly, so a selected tab must exist. On OK the tab caption
            // is refreshed from the tree title, and the tree is invalidated and saved.
            ChannelListPropertiesForm dlg = new ChannelListPropertiesForm(((GUIChannelListTreeView)ChannelsTabControl.TabPages[ChannelsTabControl.SelectedIndex].Tag).m_SourceTree);
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                GUIChannelListTreeView tv = (GUIChannelListTreeView)ChannelsTabControl.TabPages[ChannelsTabControl.SelectedIndex].Tag;
                ChannelsTabControl.TabPages[ChannelsTabControl.SelectedIndex].Text = tv.m_SourceTree.m_Parameters.m_Title;
                tv.m_SourceTree.invalidate(false);
                tv.m_SourceTree.Save();
            }
        }

        private void OpenScanTransponderDlg(object sender, EventArgs e)
        {
            ShowWaitCursor();
            ScanTransponderForm frm = new ScanTransponderForm();
            // The current channel is cleared while the scan dialog is open and is restored
            // afterwards whenever one existed, whatever the dialog returned. Channels are added
            // only on OK with at least one result.
            BaseChannelNode ch = ProgId.GetCurrentChannel();
            ProgId.SetCurrentChannel(null, null);
                       
            frm.m_CurrentChanne = ch;
            if (frm.ShowDialog(this) == DialogResult.OK && frm.m_ChannelList.m_Channels.Count > 0)
            {
                TuningTreeManager._m.AddChannels(frm.m_ChannelList.m_Channels);
            }
            if(ch != null)
                ActionList_SetChannel(new ChannelSelection(ch.Id));
        }

        void RemoveChannelCache(object sender, EventArgs e)
        {
            ShowWaitCursor();
            RemoveChannelsForm pp = new RemoveChannelsForm();
            pp.ShowDialog(this);
        }

        void CreateNewTree(object sender, EventArgs e)
        {
            SkinTabPage page = new SkinTabPage();
            page.Name = GUIChannelListTreeView.m_TabPageDefaultName;
            page.Text = Strings.GetString("SkySweeperNewTreePrefix");

            // The profile and its tab are added before the properties dialog runs; on cancel both
            // are removed again. A homogeneous content type gets an extra Init(false) before
            // saving.
            TreeProfileData ass = new TreeProfileData();
            ass.Init(page.Text, ETuningTreeType.WDM, TypeOfContent.Heterogeneus);
            TuningTreeManager._m.m_TreeList.Add(ass);
            GUIChannelListTreeView ss = new GUIChannelListTreeView(page, ass);

            ChannelsTabControl.TabPages.Add(page);
            ChannelsTabControl.SizeMode = TabSizeMode.Normal;

            if (AppContext._m.m_pDialogs.ChannelListPropertiesDlg(ss.m_SourceTree))
            {
                if (ass.m_Parameters.m_ContentType == TypeOfContent.Homogeneous)
                    ass.Init(false);
                
                TuningTreeManager._m.Save();
            }
            else
            {
                TuningTreeManager._m.m_TreeList.Remove(ass);
                ChannelsTabControl.TabPages.Remove(page);
            }

            // ss is always set at this point, so the caption update and tab selection run after
            // both confirm and cancel.
            if (ss != null)
            {
                ss.m_Page.Text = ass.m_Parameters.m_Title;
                ChannelsTabControl.SelectedTab = ss.m_Page;
            }
        }
    }

    #endregion
}
