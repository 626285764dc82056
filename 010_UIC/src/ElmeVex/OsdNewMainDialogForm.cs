using System;
using System.Windows.Forms;
using DaldeRix.Skins;
using DaldeRix.Skins.Menu;
using MinoBex;

namespace ElmeVex
{
  public partial class OSDNewMainDialogForm : WndForm
  {
    public override bool IsDialogWnd()
    {
      return true;
    }

    public OSDNewMainDialogForm()
    {
      m_pChannel = null;
      m_SaveMainMenuCaption = "";
      m_bSubtitlesInited = false;
      m_bAudioInited = false;
      m_bOptionsInted = false;

      // InitializeComponent must run first, because it applies the caption text that is saved
      // next. The menu restores that text when the selection returns to the top level.
      InitializeComponent();

      //menu
      m_SaveMainMenuCaption = CaptionLabel1.Text;

      // In editor mode the view is kept in a static field. Otherwise only the return text is
      // localised.
      if (WndForm.m_bInEditorMode == true)
      {
        MenuViewForEditor = MenuView;
      }
      else
      {
        MenuView.ReturnText = DaldeRixSkin.DaldeRixSkin.Strings.GetString("ssReturn");
      }
    }

    /// <summary>
    /// OK returns whatever activating the selection returns. Moves, digits that are not handled and
    /// any other key return false.
    /// </summary>
    public override bool SendRcKey(OsdManager.EKeys key)
    {
      switch (key)
      {
        case OsdManager.EKeys.ebrcOkey:
          return MenuView.GotoSelected();
        case OsdManager.EKeys.ebrcUp:
        case OsdManager.EKeys.ebrcVolPlus:
          MenuView.GotoUp();
          break;
        case OsdManager.EKeys.ebrcDown:
        case OsdManager.EKeys.ebrcVolMinus:
          MenuView.GotoDown();
          break;
        case OsdManager.EKeys.ebrcDigit_0:
        case OsdManager.EKeys.ebrcDigit_1:
        case OsdManager.EKeys.ebrcDigit_2:
        case OsdManager.EKeys.ebrcDigit_3:
        case OsdManager.EKeys.ebrcDigit_4:
        case OsdManager.EKeys.ebrcDigit_5:
        case OsdManager.EKeys.ebrcDigit_6:
        case OsdManager.EKeys.ebrcDigit_7:
        case OsdManager.EKeys.ebrcDigit_8:
        case OsdManager.EKeys.ebrcDigit_9:
          // The key's enum value itself is passed on, not a 0–9 number derived from it.
          return MenuView.GotoDigit((int)key);
      }
      return false;
    }

    public override void UpdateImformation()
    {
      // The channel is fetched only while still null, so later calls keep the first channel found.
      if (m_pChannel == null)
      {
        m_pChannel = MinoBex.Engine.GetCurrentChannel();
      }
      base.UpdateImformation();

    }

    private void VideoRatioMenuNode_Opening(object sender, OpeningEventArgs e)
    {
      CGraph pGraph = Engine._m.m_pInterfaceApi.ActionList_GetCurrentGraph();
      // With no video window the ratio counts as Auto, so Auto gets the check mark.
      ERatio Ratio = pGraph.GetVideoWindow() != null
        ? pGraph.GetVideoWindow().GetRatio()
        : ERatio.ebrAuto;
      Ratio_Auto_menuNode.IsChecked = (Ratio == ERatio.ebrAuto);
      Ratio_4_3_menuNode.IsChecked = (Ratio == ERatio.ebr_4_3);
      Ration_16_9_menuNode.IsChecked = (Ratio == ERatio.ebr_16_9);
      Ratio_Free_menuNode.IsChecked = (Ratio == ERatio.ebrFree);
    }

    private void RealClickMenuNode_Click(object sender, RealClickEventArgs e)
    {
      e.IsRealClick = true;
    }

    private void MainInformationMenuNode_Click(object sender, RealClickEventArgs e)
    {
      e.IsRealClick = true;

      if (OsdManager.manager.ShowEpgDialog != null)
      {
        OsdManager.manager.ShowEpgDialog();
      }
    }

    private void ServiceTeletextMenuNode_Click(object sender, RealClickEventArgs e)
    {
      e.IsRealClick = true;
      OsdManager.manager.osdTeletext.Show(m_FromAction);
    }

    private void PipMenuNode_Click(object sender, RealClickEventArgs e)
    {
      e.IsRealClick = true;
      Engine._m.SendRemoteControlKey("pip");
    }

    /// SubtitlesDisabledMenuNode
    private void SubtitleMenuNodes_Click(object sender, RealClickEventArgs e)
    {

      e.IsRealClick = true;
      if (sender == SubtitlesDisabledMenuNode)
      {
        SubtitlesDisabledMenuNode.IsChecked = !SubtitlesDisabledMenuNode.IsChecked;
        OsdManager.manager.SetEnableSubTitle(SubtitlesDisabledMenuNode.IsChecked);
      }
      else
      {
        if (m_pChannel != null)
        {
          // Tag holds the item's position among subtitle streams, starting at 0. The SByte cast
          // limits it to 0..127.
          int SubitleTypeId = (int)((MenuNode)sender).Tag;
          if (SubitleTypeId != m_pChannel.m_CurrentSubtitle)
          {
            Engine._m.ChangeChannelSubTitle(m_pChannel, (SByte)SubitleTypeId);
          }
        }
      }
      // This runs for every click, including the disable toggle and a reselection of the current
      // track.
      Engine._m.m_pInterfaceApi.ActionList_OnSubtitleChangeStatus();
    }

    private void AudioMenuNode_Click(object sender, RealClickEventArgs e)
    {
      e.IsRealClick = true;
      int RealStreamIndex = (int)((MenuNode)sender).Tag;

      if (m_pChannel.m_CurrentAudio != RealStreamIndex)
      {
        Engine._m.ChangeChannelAudio(m_pChannel, (SByte)RealStreamIndex);
      }

    }

    /// <summary>
    /// Track items are built only once. If there is no channel, the flag stays false and building
    /// is retried at the next opening.
    /// </summary>
    private void MainSubtitlesMenuNode_Opening(object Sender, OpeningEventArgs Args)
    {

      if (m_bSubtitlesInited == false)
      {
        if (m_pChannel == null)
        {
          m_pChannel = MinoBex.Engine.GetCurrentChannel();
        }

        if (m_pChannel != null)
        {
          int SubititlesCount = 0;
          for (int i = 0; i < m_pChannel.m_LngStreams.Length; i++)
          {
            if (m_pChannel.m_LngStreams[i].m_StreamType == EStreamTypes.ebstSubTitleType)
            {
              //Subtitle string and reg in tag common index for language
              int Index = SubititlesCount;
              string Language = Languages._m.GetLanguageName(m_pChannel.m_LngStreams[i].m_LanguageID.GetLanguageID(), "s" + (SubititlesCount + 1));
              // Inserting at the running count keeps the tracks ahead of the fixed separator,
              // disable and return nodes. For example, with three tracks, nodes 0–2 are tracks and
              // node 3 is the first separator.
              MainSubtitlesMenuNode.Nodes.Insert(SubititlesCount, new MenuNode(Language));
              MainSubtitlesMenuNode.Nodes[Index].Tag = SubititlesCount;
              MainSubtitlesMenuNode.Nodes[Index].IsChecked = (i == m_pChannel.m_CurrentSubtitle);
              // Only the first eight tracks get digits 1–8, because 9 and 0 belong to the fixed
              // nodes. A ninth track gets -1.
              MainSubtitlesMenuNode.Nodes[Index].Digit = (SubititlesCount + 1) <= 8 ? (SubititlesCount + 1) : -1;
              MainSubtitlesMenuNode.Nodes[Index].Click += SubtitleMenuNodes_Click;
              SubititlesCount++;
            }
            MainSubtitlesMenuNode.IsDisabled = SubititlesCount == 0;
          }
          m_bSubtitlesInited = true;
        }
        else
        {
          MainSubtitlesMenuNode.IsDisabled = true;
        }
      }
      // This is refreshed on every opening, not only on the first.
      SubtitlesDisabledMenuNode.IsChecked = COSD.IsSubtitleEnabled();

      if (m_pChannel != null)
      {
        // Designer nodes have a null Tag and are skipped. Only built track items are rechecked.
        for (int i = 0; i < MainSubtitlesMenuNode.Nodes.Count; i++)
        {
          if (MainSubtitlesMenuNode.Nodes[i].Tag != null)
          {
            int RealSubtitlesIndex = (int)MainSubtitlesMenuNode.Nodes[i].Tag;
            MainSubtitlesMenuNode.Nodes[i].IsChecked = (m_pChannel.m_CurrentSubtitle == RealSubtitlesIndex);
          }
        }
      }
    }

    private void ServiceRecordmenuNode_Click(object sender, RealClickEventArgs e)
    {
      e.IsRealClick = true;
      Engine._m.SendRemoteControlKey("record");
    }

    private void MainChannelListMenuNode_Click(object sender, RealClickEventArgs e)
    {
      e.IsRealClick = true;
      OsdManager.manager.osdChannelList.Show(null);
    }

    private void MainExitMenuNode_Click(object sender, RealClickEventArgs e)
    {
      Engine._m.SendRemoteControlKey("stop");
    }

    private void MenuView_SelectedNodeChanged(object sender, EventArgs e)
    {
      // A top-level item shows the saved main caption. A nested item shows its parent's text.
      CaptionLabel1.Text = (MenuView.SelectedNode.Parent == null) ? m_SaveMainMenuCaption : MenuView.SelectedNode.Parent.Text;
    }

    private void MainServiceMenuNode_Click(object sender, RealClickEventArgs e)
    {
      OsdManager.manager.osdZoom.Show(null);
    }

    /// Audio
    private void MainAudioMenuNode_Opening(object Sender, OpeningEventArgs Args)
    {
      // Gain control is disabled when no audio processor is present. It shows as checked only when
      // it is both enabled and available.
      AudioAutomaticGainControlmenuNode1.IsDisabled = !MinoBex.AudioProcessor.Settings.Get().bIsPressent;
      AudioAutomaticGainControlmenuNode1.IsChecked = MinoBex.AudioProcessor.Settings.Get().bAgcEnabled &&
                                                     !AudioAutomaticGainControlmenuNode1.IsDisabled;

      // Unlike subtitles, the flag is set even when there is no channel, so the audio list is
      // never rebuilt for this dialog.
      if (m_bAudioInited == false)
      {
        if (m_pChannel == null)
        {
          m_pChannel = MinoBex.Engine.GetCurrentChannel();
        }

        if (m_pChannel != null)
        {
          int AudioCount = 0;
          for (int i = 0; i < m_pChannel.m_LngStreams.Length; i++)
          {
            if (m_pChannel.m_LngStreams[i].m_StreamType == EStreamTypes.ebstAudioType)
            {
              int Index = AudioCount;
              string Language = Languages._m.GetLanguageName(m_pChannel.m_LngStreams[i].m_LanguageID.GetLanguageID(), "s" + (AudioCount + 1));
              // The stream sub-type adds a suffix: 2 gives "(teletext)", 1 gives "(impaired)", any
              // other value gives none.
              if (m_pChannel.m_LngStreams[i].m_SubType == 2)
                Language += "(teletext)";
              if (m_pChannel.m_LngStreams[i].m_SubType == 1)
                Language += "(impaired)";
              MainAudioMenuNode.Nodes.Insert(AudioCount, new MenuNode(Language));
              MainAudioMenuNode.Nodes[Index].Tag = AudioCount;
              MainAudioMenuNode.Nodes[Index].IsChecked = (i == m_pChannel.m_CurrentAudio);
              // Digits 1–8 go to tracks, as in the subtitle list. Digit 9 is the gain-control
              // node.
              MainAudioMenuNode.Nodes[Index].Digit = (AudioCount + 1) <= 8 ? (AudioCount + 1) : -1;
              MainAudioMenuNode.Nodes[Index].Click += AudioMenuNode_Click;
              AudioCount++;
            }
          }
          MainAudioMenuNode.IsDisabled = AudioCount == 0;
        }
        else
        {
          MainAudioMenuNode.IsDisabled = true;
        }
        m_bAudioInited = true;
      }

      if (m_pChannel != null)
      {
        for (int i = 0; i < MainAudioMenuNode.Nodes.Count; i++)
        {
          if (MainAudioMenuNode.Nodes[i].Tag != null)
          {
            int RealStreamIndex = (int)MainAudioMenuNode.Nodes[i].Tag;
            MainAudioMenuNode.Nodes[i].IsChecked = (m_pChannel.m_CurrentAudio == RealStreamIndex);
          }
        }

      }
    }

    private void ReturnToMain_Click(object sender, RealClickEventArgs e)
    {
      // The click counts as real only when ReturnToMain reports success.
      e.IsRealClick = OsdManager.manager.osdSmallMainDialog.ReturnToMain();
    }

    private void Ratio_MenuNode_Click(object sender, RealClickEventArgs e)
    {
      // A sender that matches none of the nodes falls back to Auto.
      ERatio r = ERatio.ebrAuto;
      if (sender == Ratio_Auto_menuNode) r = ERatio.ebrAuto;
      if (sender == Ratio_4_3_menuNode) r = ERatio.ebr_4_3;
      if (sender == Ration_16_9_menuNode) r = ERatio.ebr_16_9;
      if (sender == Ratio_Free_menuNode) r = ERatio.ebrFree;

      e.IsRealClick = true;
      Engine._m.ChangeGraphVideoRatio(Engine._m.m_pInterfaceApi.ActionList_GetCurrentGraph(), r);

    }

    private void TimerMenuNode_Click(object sender, RealClickEventArgs e)
    {
      // The check mark means the mode is not PowerOff. So an unchecked click picks Sleep, a
      // checked one picks PowerOff, and each click switches between the two.
      Engine._m.m_SleepTimer.m_Mode = !TimerMenuNode.IsChecked ? SleepTimer.EMode.ebSleep : SleepTimer.EMode.ebPowerOff;
      e.IsRealClick = true;
    }

    private void MainOptionsMenuNode_Opening(object sender, OpeningEventArgs e)
    {
      if (m_bOptionsInted == false)
      {
        // The text's placeholder is filled once, with whole minutes truncated; a delay of 90.5
        // minutes shows as 90. Later changes to the delay are not reflected.
        TimerMenuNode.Text = string.Format(TimerMenuNode.Text, (int)Engine._m.m_SleepTimer.m_MinDelay.TotalMinutes);
        m_bOptionsInted = true;
      }
      TimerMenuNode.IsChecked = (Engine._m.m_SleepTimer.m_Mode != SleepTimer.EMode.ebPowerOff);
    }

    private void AudioAutomaticGainControlmenuNode1_Click(object sender, RealClickEventArgs e)
    {
      if (!AudioAutomaticGainControlmenuNode1.IsDisabled)
      {
        MinoBex.AudioProcessor.Settings x = MinoBex.AudioProcessor.Settings.Get();
        // The new value is the opposite of the check mark shown when the node was clicked.
        x.bAgcEnabled = !AudioAutomaticGainControlmenuNode1.IsChecked;
        MinoBex.AudioProcessor.Settings.Set(x);
      }
    }

    private void VideoLetterBoxMenuNode1_Opening(object sender, OpeningEventArgs e)
    {
      CVideoWindow pVW = Engine._m.m_pInterfaceApi.ActionList_GetCurrentGraph()
                                  .GetVideoWindow();
      // With no video window, the check marks keep their previous state.
      if (pVW == null) return;

      ELetterBox LetterBox = pVW.GetLetterBox();
      // Bit 2 of the render caps gates super zoom here and 3D as well.
      VideoLetterBoxSupperZoomMenuNode1menuNode1.IsDisabled = !(((int)AV.GetRenderSupportedCaps(AV.ERenderType.ebrtUnknown) & 2) == 2);
      VideoLetterBoxNoneMenuNode1.IsChecked = (LetterBox == ELetterBox.ebnLetterBoxNone);
      VideoLetterBox43MenuNode1.IsChecked = (LetterBox == ELetterBox.ebnLetterBox_4_3);
      VideoLetterBox169MenuNode1.IsChecked = (LetterBox == ELetterBox.ebnLetterBox_16_9);
      VideoLetterBox1610MenuNode1.IsChecked = (LetterBox == ELetterBox.ebnLetterBox_16_10);
      VideoLetterBoxSupperZoomMenuNode1menuNode1.IsChecked = (LetterBox == ELetterBox.ebnLetterBox_SuperZoom);
    }

    private void VideoLetterBoxSubMenu1_Click(object sender, RealClickEventArgs e)
    {
      CGraph pGraph = Engine._m.m_pInterfaceApi.ActionList_GetCurrentGraph();
      if (pGraph == null) return;
      ELetterBox LBType = ELetterBox.ebnLetterBoxNone;
      if (sender == VideoLetterBoxNoneMenuNode1) LBType = ELetterBox.ebnLetterBoxNone;
      if (sender == VideoLetterBox43MenuNode1) LBType = ELetterBox.ebnLetterBox_4_3;
      if (sender == VideoLetterBox169MenuNode1) LBType = ELetterBox.ebnLetterBox_16_9;
      if (sender == VideoLetterBox1610MenuNode1) LBType = ELetterBox.ebnLetterBox_16_10;
      if (sender == VideoLetterBoxSupperZoomMenuNode1menuNode1) LBType = ELetterBox.ebnLetterBox_SuperZoom;

      e.IsRealClick = true;
      Engine._m.ChangeGraphVideoLetterBox(pGraph, LBType);
    }

    private void Video3DmenuNode1_Opening(object sender, OpeningEventArgs e)
    {
      CGraph pGraph = Engine._m.m_pInterfaceApi.ActionList_GetCurrentGraph();
      if (pGraph == null) return;
      if (pGraph.GetVideoWindow() == null) return;
      // Only the right-first 3D format counts as checked.
      Video3DmenuNode1.IsChecked =	(pGraph.GetVideoWindow().Get3DFormat() == E3DFormat.ebThreeDeeRightFirst);
      Video3DmenuNode1.IsDisabled = !(((int)AV.GetRenderSupportedCaps(AV.ERenderType.ebrtUnknown) & 2) == 2);

    }

    private void Video3DmenuNode1_Click(object sender, RealClickEventArgs e)
    {
      Engine._m.SendRemoteControlKey("{{3D}}");
    }

  }
}
