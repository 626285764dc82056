/*
 * Builds and handles the main form's menus and acts as the main window's host for the action list.
 * FillCopyMoveMenu remembers the copy and move menus in fields. OnCopyMoveMenuItemClick later
 * walks a clicked item's owner chain back to one of those fields to choose between copy and move,
 * so the menu must be filled before its items are clicked. Other handlers react to module, plugin,
 * updater and EPG events. The ActionList_ methods carry out window, channel and power requests on
 * the form, and m_Mode holds the current window mode that the size and settings helpers read.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Media;
using System.Windows.Forms;
using ElmeVex.Properties;
using DaldeRix.Skins;
using System.Linq;

using EngineApiWrapper;

namespace ElmeVex
{
  partial class MainFormHelper : IActionListHost
  {
    /// <summary>
    /// Every other member reaches the form through the stored reference.
    /// </summary>
    internal MainFormHelper(MainForm mainform)
    {
      m_MainForm = mainform;
    }
    /// <summary>
    /// Rebuilds the menu with one root item for each tree whose exact type is ChannelTree. A tree
    /// that has group nodes gets an All item plus group items added on first opening; any other
    /// tree's root item is clickable itself.
    /// </summary>
    internal void FillCopyMoveMenu(SkinToolStripMenuItem menu, ChannelsGrid tree, bool isMove)
    {
      // The click handler compares owner items with these two fields, so this assignment is what
      // lets a click tell copy from move.
      if (isMove)
        moveToToolStripMenuItem = menu;
      else
        copyToToolStripMenuItem = menu;
      menu.DropDownItems.Clear();
      if (tree != null && tree.SelectedNodes.Length > 0)
      {
        menu.Tag = "";

        for (int i = 0; i < ChannelTrees.Instance.m_TreeList.Count; i++)
        {
          ChannelTree channelTree = ChannelTrees.Instance.m_TreeList[i];
          // An exact type test, so instances of classes derived from ChannelTree get no entry.
          if (channelTree.GetType() == typeof(ChannelTree))
          {
            //Create root /////////////
            SkinToolStripMenuItem rootItem = new SkinToolStripMenuItem();
            rootItem.Text = channelTree.m_Parameters.m_Description;
            menu.DropDownItems.Add(rootItem);
            // OnTreeMenuDropDownOpening reads the tree back from this Tag.
            rootItem.Tag = ChannelTrees.Instance.m_TreeList[i];
            //////////////////////////

            bool hasGroups = false;
            // Stops at the first group node found.
            for (int j = 0; !hasGroups && j < channelTree.Nodes.Count; j++)
              hasGroups = channelTree.Nodes[j].Type == ChannelTreeNode.EType.Group;
            if (hasGroups)
            {
              //First add All group item////////
              SkinToolStripMenuItem allItem = new SkinToolStripMenuItem();
              allItem.Text = Strings.All;
              // A ChannelTree tag makes the click handler insert at the tree root, passing a null
              // parent.
              allItem.Tag = channelTree;
              allItem.Click += new EventHandler(OnCopyMoveMenuItemClick);
              rootItem.DropDownItems.Add(allItem);
              ////////////////////////////////////

              rootItem.DropDownOpening += new EventHandler(OnTreeMenuDropDownOpening);
            }
            else
              rootItem.Click += new EventHandler(OnCopyMoveMenuItemClick);
          }
        }
      }

      // Enabled only if at least one tree root item was added.
      menu.Enabled = (menu.DropDownItems.Count > 0) ? true : false;
    }
    /// <summary>
    /// Fills a root item's group entries once. The All item is always present, so more than one
    /// item means the groups were already added. The list stays as first built until
    /// FillCopyMoveMenu clears the menu.
    /// </summary>
    void OnTreeMenuDropDownOpening(object sender, EventArgs e)
    {
      SkinToolStripMenuItem rootItem = (SkinToolStripMenuItem)sender;
      ChannelTree channelTree = (ChannelTree)rootItem.Tag;
      if (rootItem.DropDownItems.Count > 1)
        return; //Already initilized /////
      for (int i = 0; i < channelTree.Nodes.Count; i++)
      {
        if (channelTree.Nodes[i].Type == ChannelTreeNode.EType.Group)
        {
          SkinToolStripMenuItem groupItem = new SkinToolStripMenuItem();
          groupItem.Text = channelTree.Nodes[i].GetName();
          groupItem.Click += new EventHandler(OnCopyMoveMenuItemClick);
          // A node tag makes the click handler insert under this group.
          groupItem.Tag = channelTree.Nodes[i];
          rootItem.DropDownItems.Add(groupItem);
        }
      }
    }
    /// <summary>
    /// Serializes the current grid's selection to text, deletes the selection when moving, and
    /// inserts the text into the target tree at the root or under a group. It then saves all trees.
    /// </summary>
    void OnCopyMoveMenuItemClick(object sender, EventArgs e)
    {
      SkinToolStripMenuItem item = (SkinToolStripMenuItem)sender;
      ChannelsGrid tree = m_MainForm.GetCurrentTree();

      SkinToolStripMenuItem ownerItem = (SkinToolStripMenuItem)item.OwnerItem;
      // Climbs from the clicked item until the top copy or move menu. For example, a group item
      // climbs once to its root item and once more to the copy menu.
      while (ownerItem != copyToToolStripMenuItem && ownerItem != moveToToolStripMenuItem)
      {
        ownerItem = (SkinToolStripMenuItem)ownerItem.OwnerItem;
        // The chain ended without reaching either stored menu, so nothing is copied.
        if (ownerItem == null) return; //Somsething wrong/////
      }
      bool isMove = ownerItem == moveToToolStripMenuItem && tree != null;

      // The text is taken before DeleteSelected, so a move still has the data to insert.
      string txt = tree.m_SourceTree.CopyToText();
      if (item.Tag is ChannelTree)
      {
        ChannelTree targetTree = (ChannelTree)item.Tag;
        if (isMove)
          tree.m_SourceTree.DeleteSelected();
        targetTree.InsertFromText(txt, null, true);
      }
      else if (item.Tag is ChannelTreeNode)
      {
        ChannelTreeNode targetNode = (ChannelTreeNode)item.Tag;
        ChannelTree targetTree = targetNode.GetTree();
        if (isMove)
          tree.m_SourceTree.DeleteSelected();
        targetTree.InsertFromText(txt, targetNode, true);
      }

      // Save
      ChannelTrees.Instance.Save();
    }

    /// <summary>
    /// Replaces the module entries and keeps every other item in the menu. It also picks again the
    /// media server module used in no-graph mode.
    /// </summary>
    internal void FillModulesMenu(SkinToolStripMenuItem menu)
    {
      // With the NoModules flag set, both the menu and m_MediaServer are left unchanged.
      if (ProgramInfo.Instance.IsFlagSet(ProgramInfo.EFlags.NoModules, false))
        return;
      m_Modules = ModulesManager.GetModules(ModuleType.Tuner, true);

      // RemoveAt shifts the next item into index i, and i-- rechecks that index. With two module
      // items at 0 and 1, removing index 0 sets i to -1, the loop increment brings it back to 0,
      // and the second item is checked.
      for (int i = 0; i < menu.DropDownItems.Count; i++)
        if (menu.DropDownItems[i].Tag != null && menu.DropDownItems[i].Tag is ModuleInfo)
          menu.DropDownItems.RemoveAt(i--);

      // Cleared first so only a module from this pass can remain; when several qualify, the last
      // one in the list wins.
      ProgramCore.Instance.m_MediaServer = null;
      for (int i = 0; i < m_Modules.Count; i++)
      {
        ModuleInfo module = m_Modules[i];

        SkinToolStripMenuItem moduleItem = new SkinToolStripMenuItem();
        moduleItem.Text = module.m_Name;
        menu.DropDownItems.Add(moduleItem);
        moduleItem.Click += new EventHandler(OnModuleMenuItemClick);
        moduleItem.Tag = module;

        if (ProgramCore.Instance.m_bNoGraphMode && module.GetModule().IsMediaServer())
          ProgramCore.Instance.m_MediaServer = module;
      }
    }
    void OnModuleMenuItemClick(object sender, EventArgs e)
    {
      ModuleInfo module = (ModuleInfo)((ToolStripItem)sender).Tag;
      BDASettingsForm.ShowModuleDialog(m_MainForm, module);
    }

    /// <summary>
    /// Clears the menu even when no plugin list exists, so a null instance leaves it empty.
    /// </summary>
    internal void FillPluginsMenu(SkinToolStripMenuItem menu)
    {
      PluginsList plugins = PluginsList.GetInstance();
      menu.DropDownItems.Clear();
      if (plugins == null)
        return;
      if(plugins.m_Items!=null)
        for (int i = 0; i < plugins.m_Items.Length; i++)
          AddPluginMenuItem(menu.DropDownItems, plugins.m_Items[i]);
    }
    void OnPluginMenuItemClick(object sender, EventArgs e)
    {
      // Tag is unboxed as an int; an id of zero or below does nothing.
      int pluginId = (int)((ToolStripItem)sender).Tag;
      if (pluginId > 0)
        PluginsList.ShowPropertyPage(pluginId);
    }

    /// <summary>
    /// After the user answers Yes, runs the first channel-search menu item whose definition type is
    /// ClearCurrent, through the common click handler. Items with a null Tag are skipped, and any
    /// other Tag is cast to ChannelSearchMenuDefinition.
    /// </summary>
    internal void OnClearTranspondersRequest(object sender, string txt)
    {
      if (System.Windows.Forms.MessageBox.Show(m_MainForm, Localization.Strings.GetString(Strings.Clear_transponders_list), Localization.Strings.GetString(Strings.Question), MessageBoxButtons.YesNo) == DialogResult.Yes)
      {
        for (int i = 0; i < m_MainForm.channelsearchToolStripMenuItem.DropDownItems.Count; i++)
        {
          if (m_MainForm.channelsearchToolStripMenuItem.DropDownItems[i].Tag != null)
          {
            ChannelSearchMenuDefinition cs_menudefinition = (ChannelSearchMenuDefinition)m_MainForm.channelsearchToolStripMenuItem.DropDownItems[i].Tag;
            if (cs_menudefinition.m_Definition.m_Type == ChannelSearchItemType.ClearCurrent)
            {
              m_MainForm.ChannelSearchCommonItemClick(m_MainForm.channelsearchToolStripMenuItem.DropDownItems[i], null);
              return;
            }
          }
        }
      }
    }
    
    /// <summary>
    /// Warns only when force mode is on and the version is marked important.
    /// </summary>
    internal void OnForcedVersionHistory(object sender, System.EventArgs e)
    {
      if(WindowsUpdater.Instance.m_bForceMode && WindowsUpdater.Instance.m_IsVersionImportant) 
        System.Windows.Forms.MessageBox.Show(m_MainForm, Localization.Strings.GetString(Strings.Important_update_required), ProgramInfo.Instance.ApplicationName);
    }
    internal void OnForcedNewVersion(object sender, string ver)
    {
      if(WindowsUpdater.Instance.m_bForceMode) System.Windows.Forms.MessageBox.Show(m_MainForm, Localization.Strings.GetString(Strings.New_version_available), Localization.Strings.GetString(Strings.Information));
    }
    /// <summary>
    /// Shows the history non-modally, and only for important versions.
    /// </summary>
    internal void OnVersionHistory(object sender, string verinfo, System.Collections.Generic.List<string> hist)
    {
      if (WindowsUpdater.Instance.m_IsVersionImportant)
      {
        UpdaterForm updaterForm = new UpdaterForm();
        updaterForm.HistoryTextBox.Lines = hist.ToArray();
        // Puts the caret at the start with nothing selected.
        updaterForm.HistoryTextBox.Select(0, 0);
        updaterForm.m_VersionInfo = verinfo;
        updaterForm.Show(m_MainForm);
      }
    }

    /// <summary>
    /// Skipped for radio and internal stream files. It records the next event, then checks the
    /// active telecast's rating unless a channel change is under way. A rating the parent control
    /// does not allow locks the channel and re-tunes through SetChannelWithCheck, which requires
    /// the password. Otherwise a visible caption is redrawn.
    /// </summary>
    public void OnEpgCurrentTelecastChanged(EpgStorage storage, EpgStorage.EpgDataChangedEventArgs ea)
    {
      DvbGraph graph = CVideoWindowList.Instance.GetCurrentGraph();
      if (!graph.IsRadio() && !graph.m_TuchingItem.IsInternalStreamFile())
      {
        CVideoWindowList.m_NextEpgEvent.Init(ea.TelecastData);
        if (!m_bChannelChanging && EpgStorage.Instance.CurrentChannel.m_ActiveTelecast != null && !ProgramCore.Instance.m_ParentControl.IsAllowed((int)EpgStorage.Instance.CurrentChannel.m_ActiveTelecast.m_ParentControl))
        {
          ParentalLock.Instance.Lock(EpgStorage.Instance.CurrentChannel.m_ChannelID);
          SetChannelWithCheck(EpgStorage.Instance.CurrentChannel.m_ChannelID);
        }
        else if (OSDWindowHelper.manager.osdCaption.IsVisible())
          OSDWindowHelper.manager.osdCaption.ShowText();
      }
    }
    /// <summary>
    /// Radio graphs are skipped. The current event feeds the caption and the status bar, and Init
    /// must run before GetEvent reads it.
    /// </summary>
    public void OnEpgCurrentEvent(EpgStorage storage, EpgStorage.EpgDataChangedEventArgs ea)
    {
      DvbGraph graph = CVideoWindowList.Instance.GetCurrentGraph();
      if (!graph.IsRadio())
      {
        CVideoWindowList.m_CurrentEpgEvent.Init(ea.TelecastData);
        if (OSDWindowHelper.manager.osdCaption.IsVisible())
          OSDWindowHelper.manager.osdCaption.ShowText();
        m_MainForm.m_StatusBarManager.SetEpgText(CVideoWindowList.m_CurrentEpgEvent.GetEvent());
      }
    }

    /// <summary>
    /// PrepareChannelChange runs even when the check then fails and false is returned.
    /// </summary>
    internal bool SetChannelWithCheck(ChannelID channelId)
    {
      PrepareChannelChange();
      if (!CheckParentControl(channelId))
        return false;
      ActionList_SetChannel(new ChannelSwitchParams(channelId));
      return true;
    }

    /// <summary>
    /// If the OSD password window shows, the switch is refused here and the target channel stays in
    /// that window's m_NewChannel. Otherwise the window is hidden and a modal password prompt
    /// decides.
    /// </summary>
    internal bool CheckParentControl(ChannelID channelId)
    {
      OsdPasswordWindow osd = OSDWindowHelper.manager.osdPassword;
      ((OSDWindowHelper_OSDPasswordForm)osd).m_NewChannel = channelId;
      if (osd.Show(null))
        return false;
      osd.Hide();
      return EditStringForm.AskParentControlPassword(m_MainForm, Localization.Strings.GetString(Strings.Parent_control_password));
    }
    /// <summary>
    /// A normal or maximized window is only activated; in any other state the form is shown and
    /// given back the state saved before minimizing.
    /// </summary>
    public void ActionList_Restore()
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

    public void ActionList_PlaybackFileName(string fname)
    {
      PlaybackInfo.SetFileName(fname);
      if (ChannelTrees.Instance.GetFilesTree() != null)
        ChannelTrees.Instance.GetFilesTree().OnPlaybackChanged();
    }

    /// <summary>
    /// Any mode not listed maps to None.
    /// </summary>
    public FittedFormMode GetFittedFormMode(EMainFormMode mode)
    {
      switch (mode)
      {
        case EMainFormMode.FullScreen:
          return FittedFormMode.None;
        case EMainFormMode.Normal:
          return FittedFormMode.LockSize;
        case EMainFormMode.Video:
          return FittedFormMode.FitToVideo;
      }
      return FittedFormMode.None;
    }

    /// <summary>
    /// Section name for the per-mode stay-on-top setting; Normal and other modes get the empty
    /// string.
    /// </summary>
    internal string GetSettingsSection()
    {
      switch (m_Mode)
      {
        case EMainFormMode.FullScreen:
          return "VideoFull";
        case EMainFormMode.Video:
          return "Video";
        default:
          return "";
      }
    }

    /// <summary>
    /// Acts only in Video mode with the 100% zoom item checked. Each dimension falls back on its
    /// own: a stored size of 0 by 480 gives 720 by 480.
    /// </summary>
    internal void SetVideoWindowSize()
    {
      if (m_MainForm.Zoom100skinToolStripMenuItem1.Checked && m_Mode == EMainFormMode.Video)
      {
        // Set size as main form location size property
        VideoSize r = VideoSizeStorage.GetLastVideoSize();
        m_MainForm.Width = (r.Width > 0) ? r.Width : 720;
        m_MainForm.Height = (r.Height > 0) ? r.Height : 576;
      }
    }

    /// <summary>
    /// Does nothing if the mode is unchanged. The border is removed in full screen, or in Video
    /// mode with 100% zoom checked. Video without zoom, for example, gives FitToVideo with a
    /// sizable border.
    /// </summary>
    public void ActionList_SetMainWindowMode(EMainFormMode mode)
    {
      if (m_Mode == mode)
        return;
      m_Mode = mode;
      
      if (m_Mode == EMainFormMode.Normal)
      {
        m_MainForm.SetFittedFormMode(FittedFormMode.LockSize, FormBorderStyle.Sizable);
      }
      else
      {
        m_MainForm.SetFittedFormMode(GetFittedFormMode(mode), (mode == EMainFormMode.FullScreen || (mode == EMainFormMode.Video && m_MainForm.Zoom100skinToolStripMenuItem1.Checked)) ? FormBorderStyle.None : FormBorderStyle.Sizable);
        
        //Set video window size
        if (m_Mode == EMainFormMode.Video)
          SetVideoWindowSize();
      }

      // A counter of -1 is treated as a hidden cursor, so the cursor is shown and the counter
      // reset to 0.
      if (m_MainForm.m_HideMouseCouner == -1)
      {
        Cursor.Show();
        m_MainForm.m_HideMouseCouner = 0;
      }

      // TopMost and the menu check both come from the per-mode flag in the Misc settings, which
      // defaults to false.
      m_MainForm.TopMost = m_MainForm.stayOnTopToolStripMenuItem1.Checked = m_MainForm.m_MainFormSettings.GetBool("Misc", GetSettingsSection(), false);
    }
    public EMainFormMode ActionList_GetMainWindowMode()
    {
      return m_Mode;
    }

    /// <summary>
    /// A null node, or a tree without a view, leaves the selection as it is.
    /// </summary>
    public void ActionList_SelectChannelInTree(ChannelTreeNode ch_node)
    {
      ChannelTreeView tree = null;
      if (ch_node == null)
        return;
      tree = ch_node.GetTree().GetTreeView();
      if(tree!=null)
        tree.SelectNode(ch_node);
    }

    /// <summary>
    /// Returns true when the GUI keeps the key or mouse message and false when the action list may
    /// handle it. The checks run in order: OSD windows, other open dialogs, mouse input over the
    /// grid, video panel and mosaic, grid navigation keys, open drop-downs, the URL box and grid
    /// editing.
    /// </summary>
    public bool ActionList_IsKeyUsedByGUI(IntPtr wnd, bool IsKeyboradRequest, Keys key, Message msg)
    {
      if (OsdWindowList.IsOsdWindow(wnd))
        return true;
      // Counts open forms except OSD forms, skinned forms other than the main form, and the
      // time-shift status form. The main form still counts, so any total other than 1 means
      // another dialog is open; a main form plus a message box gives 2 and returns true.
      int DlgCount = Application.OpenForms.Count;
      foreach (Form fo in Application.OpenForms)
      {
        if (fo is OsdForm) DlgCount--;
        else if (fo != m_MainForm && fo is SkinForm) DlgCount--;
        else if (fo is TimeShiftBufferStatusForm) DlgCount--;
          
      }
      if (DlgCount != 1)
        return true;

      if (!IsKeyboradRequest)
      {
        ChannelsGrid lv = m_MainForm.GetCurrentTree();
        if (lv != null)
        {
          Point point = lv.PointToClient(Control.MousePosition);
          // Inclusive bounds test in the grid's client coordinates.
          bool isMouseOnControl = (0 <= point.X && lv.Bounds.Width >= point.X && 0 <= point.Y && lv.Bounds.Height >= point.Y);
          if (isMouseOnControl && msg.Msg == 0x020A)
          { //WM_MOUSEWHEEL
            lv.OnMouseWheel(msg.WParam);
            return true;
          }
        }

        SkinPanel panel = m_MainForm.GetCurrentVideoPanel();
        if (panel != null)
        {
          Point point = panel.PointToClient(Control.MousePosition);
          bool isMouseOnControl = (0 <= point.X && panel.Bounds.Width >= point.X && 0 <= point.Y && panel.Bounds.Height >= point.Y);
          // A mouse message with the cursor outside the video panel stays with the GUI.
          if (!isMouseOnControl)
            return true;
        }

        panel = MosaicChannels.Instance.GetMosaicPanel(false);
        if (panel != null)
        {
          Point point = panel.PointToClient(Control.MousePosition);
          bool isMouseOnControl = (0 <= point.X && panel.Bounds.Width >= point.X && 0 <= point.Y && panel.Bounds.Height >= point.Y);
          if (isMouseOnControl)
          {
            // Passes the high 16 bits of WParam to the mosaic.
            MosaicChannels.Instance.OnMouseWheel(((int)msg.WParam.ToInt64()) >> 16);
            return true;
          }
        }
      }

      ChannelsGrid chlv = m_MainForm.GetCurrentTree();
      // Navigation keys belong to the focused grid only when no OSD window is active.
      if (chlv != null && chlv.Focused && OSDWindowHelper.manager.GetActiveWindow() == null &&
          IsKeyboradRequest && (key == Keys.Up || key == Keys.Down || key == Keys.Enter || key == Keys.PageUp || key == Keys.PageDown  || key == Keys.End))
        return true;
      else if (chlv!=null && !IsKeyboradRequest)
      {
        //Check if the mouse is over channels grid
        if (chlv.Bounds.Contains(chlv.Parent.PointToClient(Control.MousePosition)))
          if (chlv.Handle == wnd)
            return true;
      }

      // Any open drop-down menu keeps the input.
      if (m_MainForm.GetDropDownMenuItem())
        return true;

      if (m_MainForm.m_QuickUrlPanelControl != null && m_MainForm.m_QuickUrlPanelControl.Visible)
      {
        if (m_MainForm.ActiveControl == m_MainForm.m_QuickUrlPanelControl && m_MainForm.m_QuickUrlPanelControl.IsUrlInFocus())
          return true;
      }

      if (chlv!=null && chlv.IsEditing) return true;

      return false;
    }

    public void ActionList_OnSubtitleChangeStatus()
    {
      m_MainForm.ToolButtonSubtitle.Checked = SubtitleManager.IsShown();
    }

    public DvbGraph ActionList_GetCurrentGraph()
    {
      return CVideoWindowList.Instance.GetCurrentGraph();
    }
    public bool ActionList_IsOneOrMoreWindowInRecordingState()
    {
      return CVideoWindowList.Instance.IsOneOrMoreWindowIsRecording();
    }
    public bool ActionList_IsPressentGraphForChannel(ChannelID id, bool bSetFocusIfFound)
    {
      return CVideoWindowList.Instance.IsPressentGraphForChannel(id, bSetFocusIfFound);
    }
    public Control ActionList_GetCurrentVideoPanel()
    {
      return m_MainForm.GetCurrentVideoPanel();
    }

    public void ActionList_PipRealization()
    {
      CVideoWindowList.Instance.PipRealization();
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
    /// Beeps and returns false when there are no ports, and also returns false when only incomplete
    /// ports are wanted and none remain. The port is the single unconfigured port, or the single
    /// port overall; otherwise it stays null. The dialog opened depends on that port's tuner type.
    /// </summary>
    internal bool ShowTunerSettings(IWin32Window owner, bool onlyIncomplete)
    {
      if (DevicesTree.Instance.GetPortCount() == 0)
      {
        SystemSounds.Beep.Play();
        return false;
      }

      if (onlyIncomplete && DevicesTree.Instance.IsTreeComplited())
        return false;

      DevicePort port = null;
      if (onlyIncomplete)
      {
        List<DevicePort> list = DevicesTree.Instance.GetNotConfiguredPorts();
        if (list.Count == 1)
          port = list[0];
      }
      else if (DevicesTree.Instance.GetPortCount() == 1 && DevicesTree.Instance.GetPort(0) != null)
        port = (DevicePort)DevicesTree.Instance.GetPort(0);

      bool zapTunerNeeded = false;
      // A null port selects Unknown, which falls to the default branch.
      switch (port != null ? port.m_DeviceID.m_Type : TunerType.Unknown)
      {
        case TunerType.NET:
          // Network tuners have no settings dialog here, so there is nothing to open again.
          zapTunerNeeded = false;
          break;
        case TunerType.DVBT:
          zapTunerNeeded = BDASettingsForm.ShowDeviceDialog(owner, port.m_DeviceID, false);
          break;
        case TunerType.DVBC:
        case TunerType.ATSC:
        case TunerType.ISDB:
        case TunerType.DVBS:
        case TunerType.ClearQAM:
          zapTunerNeeded = ProgramCore.Instance.m_pDialogs.CableTranspondersListDlg(owner, port);
          break;

        case TunerType.Skystar2:
        default:
        {
          DiseqManagerForm form = new DiseqManagerForm();
          zapTunerNeeded = (form.ShowDialog(owner) == DialogResult.OK);
          // ShowDialog does not dispose the form, so it is disposed here.
          form.Dispose();
          break;
        }
      }
      // Opens again while dialogs report that a tuner is needed and ports are still unconfigured;
      // the inner result is ignored and this call returns true.
      if (zapTunerNeeded && !DevicesTree.Instance.IsTreeComplited())
        ShowTunerSettings(owner, onlyIncomplete);
      return true;
    }
  }
}
