using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using ElmeVex;
using DaldeRix.Skins;
using DaldeRix.Win32;
using System.Media;
using MPUrlSourceFilter;
using DaldeRix.Skins.Channels;
using ElmeVex.NodeMover;
#if!UNICODE
using Char = System.SByte;
#endif

namespace ElmeVex
{
  public partial class MainForm : FittedForm
  {
    #region ContextMenu
    #region TvTree
    void NotModalContextMenu_HandleShow_Event(System.Object sender, EventArgs e)
    {
      ARecordNode recNode = GetSelectedRecordNode();
      if (recNode == null)
        return;
      if (recNode.Type == ARecordNode.EType.Channel || recNode.Type == ARecordNode.EType.Folder)
      {
        Form frm = null;
        // определяем, что выделена ветка и что есть и другие
        // выделенные элементы, тогда их тоже включим в группу
        ARecordNodeTree NTree = GetCurrentTree();
        List<ARecordNode> SelectedArray = NTree.GetSelectedNodes();
        for (int i = 0; i < SelectedArray.Count; i++)
        {
          ARecordNode aNode = (ARecordNode)SelectedArray[i];
          if (aNode.Type == ARecordNode.EType.Folder)
          {
            SelectedArray.AddRange(aNode.GetFolderChildren());
            SelectedArray.RemoveAt(i--); // delete this selected element
            continue;
          }
        }
        if (SelectedArray.Count > 1)
        {
          ARecordNode.EType curType = ARecordNode.EType.None;
          List<GroupOfProperties.SProp> CommonArr = new List<GroupOfProperties.SProp>();
          for (int i = 0; i < SelectedArray.Count; i++)
          {
            ARecordNode aNode = (ARecordNode)SelectedArray[i];
            // если выделена ветка
            // пропускаем все ветки
            if (aNode.Type != ARecordNode.EType.Folder)
            {
              if (curType == ARecordNode.EType.None)
                curType = aNode.Type;
              else if (curType != aNode.Type)
              {
                CommonArr.Clear();
                break;
              }
              CommonArr.Add(aNode.GetProperties());
            }
          }
          if (CommonArr.Count > 1)
          {
            // выделенные элементы одного типа
            frm = new GroupChannelPropertiesForm(CommonArr);
            if (frm.ShowDialog(MeldaTraAppApiWrapper._m.m_pInterfaceApi.ActionList_GetDialogParent()) == DialogResult.OK)
            {
              NTree.RefreshDataInNodes(null);
              TvLocalTreeBase._m.Save();
            }
            return;
          }
        }
        else if (SelectedArray.Count == 1)
          recNode = (ARecordNode)SelectedArray[0]; //берем выделенный элемент из массива

        if (recNode.Type == ARecordNode.EType.Channel)
        {
          NotModalFormManager._m.SingleChannelProperties.ShowChannelProperies(this, recNode);
        }
      }
      else if (recNode.Type == ARecordNode.EType.Group)
        NotModalFormManager._m.SingleChannelProperties.ShowChannelProperies(this, recNode);
    }
    void contextMenuStrip2_RenameHandles_Event(object sender, EventArgs e)
    {
      ARecordNode recNode = GetSelectedRecordNode();
      ARecordNodeTree aCurTree = GetCurrentTree();
      if (aCurTree == null || recNode == null || aCurTree.IsEditing)
      {
        System.Media.SystemSounds.Beep.Play();
        return;
      }
      ChannelNode aTreeNode = aCurTree.AddRecordNode(recNode);
      aCurTree.SelectedNode = aTreeNode;
      aCurTree.BeginEditNode(aTreeNode);
    }
    void contextMenuStrip2_SearchChannelHandles_Event(object sender, EventArgs e)
    {
      ARecordNodeTree curTree = GetCurrentTree();
      if (curTree != null)
        NotModalForms.FindChannel.InvertShow(this);
      else
        System.Media.SystemSounds.Beep.Play();
    }
    void contextMenuStrip2_FineNext_Event(object sender, EventArgs e)
    {
      ARecordNodeTree curTree = GetCurrentTree();
      if (curTree != null)
        NotModalForms.FindChannel.CyclicFind_SubChannelNext(this);
      else
        System.Media.SystemSounds.Beep.Play();
    }
    #endregion
    void MediaPropertiesShow_MenuHandler(System.Object sender, EventArgs e)
    {
      NotModalFormManager._m.MediaProperties.InvertShow(this);
    }
    void tiTv_Draw(System.Drawing.Graphics e, Control f)
    {
    }
    void MediaInfoShow_MenuHandler(System.Object sender, EventArgs e)
    {
      NotModalForms.TimeShiftBufferStatus.InvertShow(this);
    }
    void ShowNavigateMsgHandler(System.Object sender, EventArgs e)
    {
      NavigationStatusDlgButton.Checked = NotModalForms.TimeShiftBufferStatus.IsVisible();
    }
    void ChangeAudioTrackButtonClick(System.Object sender, EventArgs e)
    {
      AudioStreamsContextMenu_Setup(AudioStreamsContextMenuStrip1.Items, false);
      Point pos = ChangeAudioTrackButton.Parent.PointToScreen(new Point(ChangeAudioTrackButton.Left, ChangeAudioTrackButton.Bottom));
      AudioStreamsContextMenuStrip1.Show(pos.X, pos.Y);
    }
    void PrevChannelButtonMouseDown(object sender, EventArgs e)
    {
      MediaServiceWrapper._m.MediaService_NextChannelStart(ToolButtonPrevChannel, true);
    }
    void NextChannelButtonMouseDown(object sender, EventArgs e)
    {
      MediaServiceWrapper._m.MediaService_NextChannelStart(ToolButtonNexhChannel, false);
    }
    #region VideoPanel
    public void m_VideoPanel_Resize(object sender, EventArgs e)
    {
      Panel aVideoPanel = (Panel)sender;
      if (aVideoPanel.Visible)
      {
        ((IGraphControl)aVideoPanel.Tag).SetupVideoGraphToWindow(aVideoPanel.ClientRectangle);
        if (aVideoPanel == GetCurrentVideoPanel())
        {
          SubtitleWindowManager.manager.UpdateSubtitleShowWindow();
        }
      }
    }
    void FrameMove_Popup_Opening(object sender, CancelEventArgs e)
    {
      tVWindowToolStripMenuItem.Checked = m_Helper.m_MFConfig.GetWene_State() == EMainFormMode.Maximized;
      fullscreenToolStripMenuItem.Checked = m_Helper.m_MFConfig.GetWene_State() == EMainFormMode.FullScreen;
      normalScreenToolStripMenuItem.Checked = m_Helper.m_MFConfig.GetWene_State() == EMainFormMode.Normal;
      stayOnTopToolStripMenuItem.Checked = this.TopMost;
      Zoom100skinToolStripMenuItem1.Enabled = m_Helper.m_MFConfig.GetWene_State() == EMainFormMode.Maximized;
      Zoom100skinToolStripMenuItem1.Checked = m_Helper.m_MFConfig.GetZoom();
      closeToolStripMenuItem.Enabled = !CVideoWindowList._m.GetActiveVideo().m_GraphVideo.IsStopped();
      IgccInterface aGlobalGraph = IgccInterface.GetGlobalGccVideoWindow();
      AgcInVidepPanelContextToolStripMenuItem.Enabled = aGlobalGraph.IsVideoCreated;
      AgcInVidepPanelContextToolStripMenuItem.Checked = aGlobalGraph.IsVisibleWindow;
      AudioStreamsContextMenu_Setup(audioToolStripMenuItem.DropDownItems, false);
      AudioStreamsContextMenu_Setup(subtitlesToolStripMenuItem.DropDownItems, true);
      disabledSubtitlesToolStripMenuItem.Checked = !DirectShow.DirectShowSubtitle.IsSetFilter();
      subtitlesToolStripMenuItem.Enabled = subtitlesToolStripMenuItem.DropDownItems.Count > 2;
      visualizationVideoToolStripMenuItem.Enabled = aGlobalGraph.IsVideoCreated;
    }
    public void m_VideoPanel_MouseDoubleClick(object sender, MouseEventArgs e)
    {
      MeldaTraAppApiWrapper._m.ActionList_VideoWindow_OnMouse(true, e.Button, e.Delta);
    }
    public Point m_FrameMove_LastMousePosition = new Point(-1, -1);
    public void m_VideoPanel_MouseDown(object sender, MouseEventArgs e2)
    {
      Control ctl = (Control)sender;
      if (e2.X >= 10000) //HACK - double click
        MeldaTraAppApiWrapper._m.ActionList_VideoWindow_OnMouse(true, e2.Button, e2.Delta);
      bool IsInsideVideoPanel = (e2.X >= 0 && e2.Y >= 0 && ctl.Width > e2.X && ctl.Height > e2.Y);
      if (e2.Button == MouseButtons.Left)
      {
        if (m_Helper.m_MFConfig.GetWene_State() != EMainFormMode.FullScreen && IsInsideVideoPanel != false)
        {
          if (ctl is SkinPanel)
          {
            if (m_VideoTabControl.SelectedTab != null && m_VideoTabControl.SelectedTab.Tag == null)
            {
              MultiVideoControl mm = (MultiVideoControl)m_VideoTabControl.SelectedTab.Controls[0];
              mm.SelectedPanel = ctl as SkinPanel;
              ((IGraphControl)ctl.Tag).GetVideoGraph().RefreshZOrder();
            }
          }
          m_FrameMove_LastMousePosition = Control.MousePosition;
          ctl.Capture = true;
        }
        else
        {
          ctl.Capture = false;
        }
      };
      if (e2.Button == MouseButtons.Right)
      {
        VideoPanelPopupMenu.Tag = ctl;
        if (IsInsideVideoPanel == false)
          VideoPanelPopupMenu.Show(Control.MousePosition);
      }
      else
      {
        MeldaTraAppApiWrapper._m.ActionList_VideoWindow_OnMouse(false, e2.Button, e2.Delta);
      }
    }
    public void m_VideoPanel_MouseUp(object sender, MouseEventArgs e)
    {
      Control ctl = (Control)sender;
      ctl.Capture = false;
    }
    public void m_VideoPanel_MouseMove(object sender, MouseEventArgs e)
    {
      if (m_Helper.m_MFConfig.IsBlockMainWindowMove())
        return;
      Control ctl = (Control)sender;
      if (e.Button != MouseButtons.Left)
      {
        ctl.Capture = false;
        return;
      };
      if (ctl.Capture)
      {
        if (m_Helper.m_MFConfig.GetWene_State() != EMainFormMode.FullScreen) // не перемещаем ВидеоОкно в полноэкранном режиме
        {
          Form aForm;
          if (ctl != this)
            aForm = ctl.FindForm();
          else
            aForm = this;
          Point aCurrMousePosition = Control.MousePosition;
          if (aForm != null)
          {
            aForm.Location = new Point(aForm.Location.X + aCurrMousePosition.X - m_FrameMove_LastMousePosition.X,
                aForm.Location.Y + aCurrMousePosition.Y - m_FrameMove_LastMousePosition.Y);
            m_FrameMove_LastMousePosition = aCurrMousePosition;
          }
        }
      }
    }
    #endregion
    #region SetupWindowControlMenuItem
    void ClThrButton_Popup_Opening(object sender, EventArgs e)
    {
      stayOnTopToolStripMenuItem1.Checked = this.TopMost;
      toolbarToolStripMenuItem.Checked = m_Helper.m_MFConfig.GetView_Resize();
      statusbarToolStripMenuItem.Checked = m_Helper.m_MFConfig.GetView_Status();
      videoPanelToolStripMenuItem.Enabled = IsMultiForm;
      videoPanelToolStripMenuItem.Checked = m_Helper.m_MFConfig.GetView_Video();
      equalizerToolStripMenuItem.Checked = m_Helper.m_MFConfig.GetView_Equal();
      quickLineToolStripMenuItem.Checked = m_Helper.m_MFConfig.GetViewQuickLine();
      navigationBarToolStripMenuItem.Checked = m_Helper.m_MFConfig.GetViewNavigBar();
      channelListToolStripMenuItem1.Checked = m_Helper.m_MFConfig.GetView_List();
      showPanelsInFullscreenToolStripMenuItem.Checked = m_Helper.m_MFConfig.GetViewPanelFullScreen();
      visualizationToolStripMenuItem.Enabled = IgccInterface.GetGlobalGccVideoWindow().IsVideoCreated;
      StereoToolStripMenuItem.Enabled = ((DSEnhancedVideoRendererProps.SupportedRenderFlags)DSEnhancedVideoRendererProps.fnc_GetSupportedRendererFlags(unchecked((DSEnhancedVideoRendererProps.SupportedRenderFlags)(-1))) & DSEnhancedVideoRendererProps.SupportedRenderFlags.Render_Flag_Stereo_Enabled) == DSEnhancedVideoRendererProps.SupportedRenderFlags.Render_Flag_Stereo_Enabled;
      BaseGraphClass aGc = CVideoWindowList._m.GetActiveVideo();
      if (!aGc.IsFilterDestroy() && aGc.GetDirectVobSubPins() != null)
        StereoToolStripMenuItem.Checked = aGc.GetDirectVobSubPins().GetMode() == VobSub.VobSub_IDirectVobSub.SPO3D_MODE.SIDE_BY_SIDE;
    }
    void ClThrButton_Top(object sender, EventArgs e)
    {
      this.TopMost = !this.TopMost;
      m_Helper.m_MFConfig.SetTopMost(this.TopMost);
    }
    void SetupContexButtons_Name(object send, EventArgs e)
    {
      string aButtonName = "";
      if (send is Button)
        aButtonName = (string)((Button)send).Tag;
      if (send is ToolStripItem)
        aButtonName = (string)((ToolStripItem)send).Tag;
      MeldaTraAppApiWrapper._m.AppUI_SetupContextMenu(aButtonName);
    }
    #endregion
    void PrKuFolderComandsCopyMME_Click(object sender, EventArgs e)
    {
      ARecordNodeTree aTree = GetCurrentTree();
      if (aTree == null)
      {
        System.Media.SystemSounds.Beep.Play();
        return;
      }
      String SourceString = aTree.m_SourceTree.CopyToText();
      try
      {
        Clipboard.Clear();
        Clipboard.SetDataObject(SourceString, false, 5, 100);
      }
      catch (Exception ex)
      {
        MessageBox.Show(this, MeldaTraApiMessages.uiCommonMsg.TV_MSG_CRITICAL, MeldaTraApiMessages.uiCommonMsg.MsgHeaderError);
      };
    }
    void PrKuFolderComandsPasteMME_Click(object sender, EventArgs e)
    {
      ARecordNodeTree aTree = GetCurrentTree();
      if (aTree == null)
      {
        System.Media.SystemSounds.Beep.Play();
        return;
      }
      //-- operation!
      ARecordNode aTargetNode = ARecordNodeTree.TreeNode2MeldaTraTreeNode(aTree.SelectedNode);
      if (Clipboard.ContainsText(TextDataFormat.UnicodeText))
        if (aTree.m_SourceTree.InsertFromText(Clipboard.GetText(), aTargetNode, true) == true)
          return;
      System.Media.SystemSounds.Beep.Play();
    }
    void PrKuFolderComandsDeleteMME_Click(object sender, EventArgs e)
    {
      ARecordNodeTree aTree = GetCurrentTree();
      if (aTree == null)
      {
        System.Media.SystemSounds.Beep.Play();
        return;
      }
      // операция
      Int32 FolderList = 0;
      Int32 ChannelList = 0;
      if (aTree.GetCurrTreeType() == typeof(tvTvRecordNode))
      {
        String SourceString = aTree.m_SourceTree.CopyToText();
        String[] Arr = SourceString.Split('\n');
        foreach (String s in Arr)
        {
          if (s.IndexOf('{') >= 0)
          {
            if (s.IndexOf(MeldaTraApiMessages.TagName.__NodeFolder) >= 0)
              FolderList++;
            else
              ChannelList++;
          }
        }
      }
      else
        ChannelList = (aTree.SelectedNodes == null) ? 0 : aTree.SelectedNodes.Length;

      if (FolderList + ChannelList == 0)
      {
        System.Media.SystemSounds.Beep.Play();
        return;
      };
      Boolean IsConfirm = sender == null;
      Boolean IsFolder = false;
      if (sender != null)
      {
        if (aTree.GetCurrTreeType() == typeof(tvTvRecordNode))
        {
          IsConfirm = MessageBox.Show(this,
            MeldaTraApp.Strings.GetString(MeldaTraApiMessages.MsgTvTreeChannelFolderRemove.MessageBoxText),
            MeldaTraApp.Strings.GetString(MeldaTraApiMessages.uiCommonMsg.MessageBoxQuestion),
            MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes;
        }
        else
        {
          DialogResult aDr = MessageBox.Show(this,
            MeldaTraApp.Strings.GetString(MeldaTraApiMessages.MsgTvTreeChannelOnlyMultiRemove.MessageBoxText),
            MeldaTraApp.Strings.GetString(MeldaTraApiMessages.uiCommonMsg.MessageBoxQuestion),
            MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button3);
          IsConfirm = (aDr == DialogResult.Yes || aDr == DialogResult.No);
          IsFolder = (aDr == DialogResult.Yes);
        }
      }
      if (IsConfirm == true)
      {
        if (IsFolder == true && aTree.m_SourceTree is tvMultiMediaRecordNode)
        {
          ((tvMultiMediaRecordNode)aTree.m_SourceTree).DeleteTvRecord();
        }
        aTree.m_SourceTree.DeleteSelected();
        aTree.m_SourceTree.Save();
      }
    }
    void PrKuFolderComands_Deleted(object sender, EventArgs e)
    {
      PrKuFolderComandsCopyMME_Click(null, null);
      PrKuFolderComandsDeleteMME_Click(null, null);
    }
    void PrKuFolderComandsSelectAll_Click(object sender, EventArgs e)
    {
      ARecordNodeTree aTree = GetCurrentTree();
      if (aTree == null)
      {
        System.Media.SystemSounds.Beep.Play();
        return;
      }
      aTree.SelectAllNodes();
    }
    void rs_Renummerables(object sender, EventArgs e)
    {
      ARecordNodeTree aTree = GetCurrentTree();
      if (aTree == null)
      {
        System.Media.SystemSounds.Beep.Play();
        return;
      }
      aTree.m_SourceTree.Renumerate(sender == renumberBySIDToolStripMenuItem);
      aTree.RefreshDataInNodes(null);
      TvLocalTreeBase._m.Save();
    }
    void PrKuFolderComandsAddFolder_Click(object sender, EventArgs e)
    {
      ARecordNodeTree aTree = GetCurrentTree();
      if (aTree == null)
      {
        System.Media.SystemSounds.Beep.Play();
        return;
      }
      Int32 insPos = aTree.Nodes.Count;
      ARecordNode AddedFolder;
      if (aTree.SelectedNode != null)
      {
        AddedFolder = ARecordNodeTree.TreeNode2MeldaTraTreeNode(aTree.SelectedNode);
        if (AddedFolder.IsFolder())
          insPos = (AddedFolder.GetFolderChildrenCount() + 1);
        else
          insPos = (AddedFolder.GetFolder().GetFolderChildrenCount() + 1);
      }
      aTree.BeginUpdate();
      AddedFolder = new ARecordNode(MeldaTraApiMessages.DefaultValue.__NewFolderLabel, new DefaultChannelProperties(), null);
      aTree.m_SourceTree.Nodes.Insert(insPos, AddedFolder);
      aTree.EndUpdate();
      TvLocalTreeBase._m.Save();
      //-- Start Enter Edit Mode
      aTree.SelectedNode = aTree.AddRecordNode(AddedFolder);
      aTree.BeginEditNode(aTree.SelectedNode);
    }
    void ControlPanelToggleButton_CheckedChanged(object sender, EventArgs e)
    {
      m_Helper.m_MFConfig.ShowResizeFrame(!m_Helper.m_MFConfig.GetView_Resize());
      ToolBar.Visible = m_Helper.m_MFConfig.GetView_Resize();
    }
    void StatusBarButton_Checked_Changer(object sender, EventArgs e)
    {
      m_Helper.m_MFConfig.ShowStatusFrame(!m_Helper.m_MFConfig.GetView_Status());
      StatusBarPanel.Visible = m_Helper.m_MFConfig.GetView_Status();
    }
    void TreeButton_CheckedChanged(object sender, EventArgs e)
    {
      m_Helper.m_MFConfig.ShowTreeFrame(!m_Helper.m_MFConfig.GetView_List());
      m_LeftPanel.Visible = m_Helper.m_MFConfig.GetView_List();
      skinSpliter1.Visible = m_Helper.m_MFConfig.GetView_List();
      if (m_LeftPanel.Visible)
      {
        ARecordNodeTree tr_ = GetCurrentTree();
        if (tr_ != null)
          tr_.Select();
      }
    }
    void NavigButton_CheckedChanged(object sender, EventArgs e)
    {
      m_Helper.m_MFConfig.ShowNavigBar(!m_Helper.m_MFConfig.GetViewNavigBar());
      NavigationPanel.Visible = m_Helper.m_MFConfig.GetViewNavigBar();
    }
    void PrKuAboutMeButton_Click(object sender, EventArgs e)
    {
      AboutMeForm aboutme = new AboutMeForm();
      aboutme.ShowDialog(MeldaTraAppApiWrapper._m.m_pInterfaceApi.ActionList_GetDialogParent());
    }
    void ButtonProrab_Click(object sender, EventArgs e)
    {
      try { System.Diagnostics.Process.Start(MeldaTraApiMessages.uiCommonMsg.WEBSITE); }
      catch { };
    }
    void uiFnc_OpenFile(object sender, EventArgs e)
    {
      if (widgetsPlatformService._m.m_InternetTvDeviceState == widgetsPlatformService.EInternetTvDevicesState.WorkingOnline)
        openFileDialog1.DefaultExt = MeldaTraApiMessages.uiCommonMsg.itdSliderExt;
      if (openFileDialog1.ShowDialog(MeldaTraAppApiWrapper._m.m_pInterfaceApi.ActionList_GetDialogParent()) == DialogResult.OK)
      {
        string aExt = Path.GetExtension(openFileDialog1.FileName).ToLower();
        if (aExt == MeldaTraApiMessages.uiCommonMsg.XmlExt || aExt == MeldaTraApiMessages.uiCommonMsg.PickleExt)
        {
          XmlTVViewForm.Show(this, openFileDialog1.FileName);
          return;
        }
        if (MediaServices.IsMediaFile(openFileDialog1.FileName))
        {
          m_Helper.PlaybackMediaFile(openFileDialog1.FileName);
          return;
        }
        if (aExt == MeldaTraApiMessages.uiCommonMsg.PlExt)
        {
          tvMultiMediaRecordNode.OpenSession(openFileDialog1.FileName, null);
          return;
        }
        if (openFileDialog1.FileNames.Length > 1)
        {
          tvMultiMediaRecordNode.OpenSession(null, openFileDialog1.FileNames);
        }

        m_Helper.ActionList_PlaybackFileName(openFileDialog1.FileName);
      }
    }
    void PrKuFolderComands_Epg_Click(object sender, EventArgs e)
    {
      NotModalForms.Epg.InvertShow(this);
    }
    void PrKuFolderComands_Teletext_Click(object sender, EventArgs e)
    {
      NotModalForms.Teletext.InvertShow(this);
    }
    void PrKuFolderComands_AddFolder_Channel(object sender, EventArgs e)
    {
      ARecordNodeTree aTree = GetCurrentTree();
      if (aTree == null)
      {
        System.Media.SystemSounds.Beep.Play();
        return;
      }
      MeldaTraApiMessages.DefaultValue.ChannelType NewNodeType = (MeldaTraApiMessages.DefaultValue.ChannelType)((SkinToolStripMenuItem)sender).Tag;
      if (NewNodeType == MeldaTraApiMessages.DefaultValue.ChannelType.ntMPEG)
      {
        ARecordNode aSelectRecord = ARecordNodeTree.TreeNode2MeldaTraTreeNode(aTree.SelectedNode);
        if (aSelectRecord != null && aSelectRecord.Type == ARecordNode.EType.Channel)
        {
          CVideoWindowList._m.CloseActiveVideo();
        }
      }
      aTree.AddRecordChannel(aTree.SelectedNode, NewNodeType);
    }
    void PrKuFolderComands_SelectContext_Event(object sender, EventArgs e)
    {
      ARecordNodeTree aTree = GetCurrentTree();
      Boolean IsLocked = aTree != null && aTree.IsLocked();
      Boolean IsTvTree = aTree != null && aTree.GetCurrTreeType() == typeof(tvTvRecordNode);
      Boolean IsFavoritesTree = aTree != null && aTree.GetCurrTreeType() == typeof(tvFavoritesRecordNode);
      Boolean IsRecordsTree = aTree != null && aTree.GetCurrTreeType() == typeof(tvRecordsRecordNode);
      Boolean IsScanTree = aTree != null && aTree.GetCurrTreeType() == typeof(tvScanRecordNode);
      newFolderToolStripMenuItem.Enabled = IsTvTree && !IsLocked;
      newChannelToolStripMenuItem.Enabled = IsTvTree && !IsLocked;
      renameToolStripMenuItem.Enabled = IsTvTree || IsFavoritesTree;
      channelPropertyToolStripMenuItem.Enabled = IsTvTree || IsFavoritesTree || IsScanTree;
      copyMMEToolStripMenuItem.Enabled = IsTvTree || IsFavoritesTree;
      cutMMEToolStripMenuItem.Enabled = IsTvTree && !IsLocked;
      pasteMMEToolStripMenuItem.Enabled = IsTvTree && !IsLocked;
      deleteMMEToolStripMenuItem1.Enabled = (IsTvTree || IsRecordsTree) && !IsLocked;
      selectAllToolStripMenuItem.Enabled = aTree != null && aTree.Nodes.Count > 0;
      redoToolStripMenuItem.Enabled = aTree != null && !IsLocked && aTree.m_SourceTree.m_History.CanRedo();
      undoToolStripMenuItem.Enabled = aTree != null && !IsLocked && aTree.m_SourceTree.m_History.CanUndo();
      m_Helper.FillCopyMoveToMenu(CopyToMMEToolStripMenuItem1, aTree, false);
      m_Helper.FillCopyMoveToMenu(MoveToMMEToolStripMenuItem1, aTree, true);
      MoveToMMEToolStripMenuItem1.Enabled = !IsLocked && IsTvTree && moveToToolStripMenuItem.Enabled;
      CopyToMMEToolStripMenuItem1.Enabled = IsTvTree && copyToToolStripMenuItem.Enabled;
      GroupByMMEToolStripMenuItem1.Enabled = aTree != null && IsTvTree;
      SortByMMEToolStripMenuItem1.Enabled = aTree != null && IsTvTree;
      UndeleteMMEToolStripMenuItem1.Enabled = aTree != null;
      findChannelToolStripMenuItem.Enabled = aTree != null;
      fineNextToolStripMenuItem.Enabled = aTree != null;
      reToolStripMenuItem.Enabled = IsTvTree || IsFavoritesTree;
      renumberBySIDToolStripMenuItem.Enabled = IsTvTree || IsFavoritesTree;
    }
    #endregion
  }
}
