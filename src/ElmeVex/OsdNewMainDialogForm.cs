/*
 * Runs an on-screen menu dialog whose MenuView tree is navigated by remote-control keys through
 * SendRcKey. Before a submenu shows, its Opening handler refreshes check marks and disabled states
 * from the current channel, the current graph or the settings. Click handlers apply the choice
 * through the Switch* helpers, settings objects or remote-control key actions, and mostly set
 * IsRealClick on the event args. The audio and subtitle submenus get one node per track inserted
 * on their first opening; each node's Tag holds its position in the cached m_AudioStreams or
 * m_Subtitles list, which the click handlers use to pick the stream.
 */
using System;
using System.Windows.Forms;
using DaldeRix.Skins;
using DaldeRix.Skins.Menu;
using System.Collections.Generic;
using BaseEngine;
using BaseTypes;
using CPC.Actions;
using CPC.Engines;
using ElmeVex.Actions;
using UIC.Actions.Items;

namespace ElmeVex
{
  public partial class OSDNewMainDialogForm : BaseOsdForm
  {
    // the current graph's tracks, read when the audio / subtitles menu first opens
    List<StreamItem> m_AudioStreams, m_Subtitles;
    /// <summary>
    /// Caption text as loaded from resources, restored whenever a top-level node is selected.
    /// </summary>
    string m_SaveMainMenuCaption;
    /// <summary>
    /// First-opening flags: once set, the track nodes or the formatted timer text are not rebuilt,
    /// so they reflect the graph and settings seen at that first opening.
    /// </summary>
    bool m_bSubtitlesInited, m_bAudioInited, m_bOptionsInted;

    public override bool IsDialogWnd()
    {
      return true;
    }

    public OSDNewMainDialogForm()
    {
      m_SaveMainMenuCaption = "";
      m_bSubtitlesInited = false;
      m_bAudioInited = false;
      m_bOptionsInted = false;

      InitializeComponent();

      //menu
      m_SaveMainMenuCaption = CaptionLabel1.Text;

      // In editor mode the view is published through the static field; otherwise the return text
      // is localized.
      if (m_bInEditorMode == true)
      {
        MenuViewForEditor = MenuView;
      }
      else
      {
        MenuView.ReturnText = CPC.Loc.g.GetString("ssReturn");
      }
    }

    public override bool SendRcKey(BaseAction.EOsdKeys key)
    {
      switch (key)
      {
        case BaseAction.EOsdKeys.OK:
          // OK returns the view's result, while Up and Down always report false.
          return MenuView.GotoSelected();
        case BaseAction.EOsdKeys.Up:
          MenuView.GotoUp();
          break;
        case BaseAction.EOsdKeys.Down:
          MenuView.GotoDown();
          break;
        case BaseAction.EOsdKeys.Num0:
        case BaseAction.EOsdKeys.Num1:
        case BaseAction.EOsdKeys.Num2:
        case BaseAction.EOsdKeys.Num3:
        case BaseAction.EOsdKeys.Num4:
        case BaseAction.EOsdKeys.Num5:
        case BaseAction.EOsdKeys.Num6:
        case BaseAction.EOsdKeys.Num7:
        case BaseAction.EOsdKeys.Num8:
        case BaseAction.EOsdKeys.Num9:
          // The key's numeric enum value is passed straight to GotoDigit, so a node is reached by
          // matching its Digit property.
          return MenuView.GotoDigit((int)key);
      }
      return false;
    }

    /// <summary>The ratio / letter box / 3D settings are kept on the current channel.</summary>
    static Channel CurrentListChannel()
    {
      // Returns the channel list's own instance with the same ID, or null when no channel is
      // current.
      Channel ch = CurrentChannelStore.UI_GetCurrent_Channel();
      return ch == null ? null : ChList.ChannelList._m.FindChannel(ch.m_ID);
    }

    static bool IsRenderCap2()
    {
      // Tests the bit with value 2 in the capabilities reported for the unknown render type; it
      // gates super zoom and 3D.
      return ((int)MinoBex.AV.GetRenderSupportedCaps(MinoBex.AV.ERenderType.Unknown) & 2) == 2;
    }

    private void VideoRatioMenuNode_Opening(object sender, OpeningEventArgs e)
    {
      Channel ch = CurrentListChannel();
      // With no channel the ratio counts as Auto, so Auto gets the check mark.
      Ratio r = ch != null ? ch.m_Ratio : Ratio.Unknow();
      Ratio_Auto_menuNode.IsChecked = r.IsAutoOrUnknow;
      // 4:3 and 16:9 are matched by comparing Value with a freshly built Ratio, not by reference.
      Ratio_4_3_menuNode.IsChecked = (r.Value == new Ratio(4, 3).Value);
      Ration_16_9_menuNode.IsChecked = (r.Value == new Ratio(16, 9).Value);
      Ratio_Free_menuNode.IsChecked = r.IsFree;
    }

    private void RealClickMenuNode_Click(object sender, RealClickEventArgs e)
    {
      e.IsRealClick = true;
    }

    private void MainInformationMenuNode_Click(object sender, RealClickEventArgs e)
    {
      e.IsRealClick = true;

      COSDManager.manager.Actions_Epg(null, true);
    }

    private void ServiceTeletextMenuNode_Click(object sender, RealClickEventArgs e)
    {
      e.IsRealClick = true;
      COSDManager.manager.osdTeletext.Show(m_FromAction);
    }

    private void PipMenuNode_Click(object sender, RealClickEventArgs e)
    {
      e.IsRealClick = true;
      CActionList._m.RemoteControlKey("pip");
    }

    /// SubtitlesDisabledMenuNode
    private void SubtitleMenuNodes_Click(object sender, RealClickEventArgs e)
    {

      e.IsRealClick = true;
      // The disable node toggles its own check mark; every other sender is a track node inserted
      // at opening time.
      if (sender == SubtitlesDisabledMenuNode)
      {
        SubtitlesDisabledMenuNode.IsChecked = !SubtitlesDisabledMenuNode.IsChecked;
        // the check mark means enabled; off drops the track
        if (SubtitlesDisabledMenuNode.IsChecked)
          CPC.Engines.Settings.EnginesSettings.bEnableSubtitles = true;
        else
          SwitchAudioTrack.SetSubtitlesTrack(null);
      }
      else if (m_Subtitles != null)
      {
        // Tag holds the item's position among the subtitle streams, starting at 0.
        SwitchAudioTrack.SetSubtitlesTrack(m_Subtitles[(int)((MenuNode)sender).Tag]);
      }
    }

    private void AudioMenuNode_Click(object sender, RealClickEventArgs e)
    {
      e.IsRealClick = true;
      int current;
      int RealStreamIndex = (int)((MenuNode)sender).Tag;
      // Only the current index is used here; the returned list is ignored because m_AudioStreams
      // holds the cached one.
      Main.CurrentGraph_GetAudioStreams(out current);
      // A click on the already playing track does nothing. For example, Tag 1 while current is 1
      // makes no switch.
      if (m_AudioStreams != null && current != RealStreamIndex)
      {
        SwitchAudioTrack.SetAudioTrack(m_AudioStreams[RealStreamIndex]);
      }

    }

    private void MainSubtitlesMenuNode_Opening(object Sender, OpeningEventArgs Args)
    {

      int current = -1;
      // Unlike the audio menu, the flag is set only when a list came back, so a null list is
      // queried again at the next opening.
      if (m_bSubtitlesInited == false)
      {
        m_Subtitles = Main.CurrentGraph_GetSubtitles(out current);

        if (m_Subtitles != null)
        {
          int SubtitlesCount = 0;
          for (int i = 0; i < m_Subtitles.Count; i++)
          {
            {
              //Subtitle string and reg in tag common index for language
              int Index = SubtitlesCount;
              string Language = m_Subtitles[i].Text;
              // Tracks are inserted at the front in order, ahead of the fixed nodes. With two
              // tracks the children become trackA, trackB, separator, disable, separator, return.
              MainSubtitlesMenuNode.Nodes.Insert(SubtitlesCount, new MenuNode(Language));
              MainSubtitlesMenuNode.Nodes[Index].Tag = SubtitlesCount;
              MainSubtitlesMenuNode.Nodes[Index].IsChecked = (i == current);
              // Only digits 1 to 8 are handed out, keeping clear of 9 and 0 on the fixed nodes;
              // the ninth track gets -1 and no digit key.
              MainSubtitlesMenuNode.Nodes[Index].Digit = (SubtitlesCount + 1) <= 8 ? (SubtitlesCount + 1) : -1;
              MainSubtitlesMenuNode.Nodes[Index].Click += SubtitleMenuNodes_Click;
              SubtitlesCount++;
            }
            MainSubtitlesMenuNode.IsDisabled = SubtitlesCount == 0;
          }
          m_bSubtitlesInited = true;
        }
        else
        {
          MainSubtitlesMenuNode.IsDisabled = true;
        }
      }
      // The disable node's check mark follows the global subtitles setting on every opening.
      SubtitlesDisabledMenuNode.IsChecked = CPC.Engines.Settings.EnginesSettings.bEnableSubtitles;

      if (m_Subtitles != null)
      {
        // The current track is read again on each opening, so the check marks follow changes made
        // elsewhere.
        Main.CurrentGraph_GetSubtitles(out current);
        for (int i = 0; i < MainSubtitlesMenuNode.Nodes.Count; i++)
        {
          // Only nodes given a Tag above are track nodes; the fixed nodes are skipped.
          if (MainSubtitlesMenuNode.Nodes[i].Tag != null)
          {
            int RealSubtitlesIndex = (int)MainSubtitlesMenuNode.Nodes[i].Tag;
            MainSubtitlesMenuNode.Nodes[i].IsChecked = (current == RealSubtitlesIndex);
          }
        }
      }
    }

    private void ServiceRecordmenuNode_Click(object sender, RealClickEventArgs e)
    {
      e.IsRealClick = true;
      CActionList._m.RemoteControlKey("record");
    }

    private void MainChannelListMenuNode_Click(object sender, RealClickEventArgs e)
    {
      e.IsRealClick = true;
      COSDManager.manager.osdChannelList.Show(null);
    }

    private void MainExitMenuNode_Click(object sender, RealClickEventArgs e)
    {
      // Sends the stop key without setting IsRealClick.
      CActionList._m.RemoteControlKey("stop");
    }

    private void MenuView_SelectedNodeChanged(object sender, EventArgs e)
    {
      // Top-level nodes show the saved caption; nodes in a submenu show their parent's text.
      CaptionLabel1.Text = (MenuView.SelectedNode.Parent == null) ? m_SaveMainMenuCaption : MenuView.SelectedNode.Parent.Text;
    }

    private void MainServiceMenuNode_Click(object sender, RealClickEventArgs e)
    {
      // Shows the zoom OSD without setting IsRealClick.
      COSDManager.manager.osdZoom.Show(null);
    }

    /// Audio
    private void MainAudioMenuNode_Opening(object Sender, OpeningEventArgs Args)
    {
      // The gain control item is disabled when no audio processor is present, and is never shown
      // checked while disabled.
      AudioAutomaticGainControlmenuNode1.IsDisabled = !MinoBex.AudioProcessor.Settings.Get().bIsPressent;
      AudioAutomaticGainControlmenuNode1.IsChecked = MinoBex.AudioProcessor.Settings.Get().bAgcEnabled &&
                                                     !AudioAutomaticGainControlmenuNode1.IsDisabled;

      int current = -1;
      if (m_bAudioInited == false)
      {
        m_AudioStreams = Main.CurrentGraph_GetAudioStreams(out current);

        if (m_AudioStreams != null)
        {
          int AudioCount = 0;
          for (int i = 0; i < m_AudioStreams.Count; i++)
          {
            {
              int Index = AudioCount;
              string Language = m_AudioStreams[i].Text;
              MainAudioMenuNode.Nodes.Insert(AudioCount, new MenuNode(Language));
              MainAudioMenuNode.Nodes[Index].Tag = AudioCount;
              MainAudioMenuNode.Nodes[Index].IsChecked = (i == current);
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
        // Set even when no list came back, so a menu disabled here stays disabled on later
        // openings.
        m_bAudioInited = true;
      }

      if (m_AudioStreams != null)
      {
        // Re-reads the current stream so the check marks track switches made after the nodes were
        // built.
        Main.CurrentGraph_GetAudioStreams(out current);
        for (int i = 0; i < MainAudioMenuNode.Nodes.Count; i++)
        {
          if (MainAudioMenuNode.Nodes[i].Tag != null)
          {
            int RealStreamIndex = (int)MainAudioMenuNode.Nodes[i].Tag;
            MainAudioMenuNode.Nodes[i].IsChecked = (current == RealStreamIndex);
          }
        }

      }
    }

    private void ReturnToMain_Click(object sender, RealClickEventArgs e)
    {
      // The small menu shows one sub menu: its return closes it. The main menu goes back to the top.
      e.IsRealClick = COSDManager.manager.osdSmallMainDialog.IsVisible;
      if (!e.IsRealClick)
        MenuView.Open(null);
    }

    private void Ratio_MenuNode_Click(object sender, RealClickEventArgs e)
    {
      // Any sender not matched below leaves the ratio at Unknow, which is Auto.
      Ratio r = Ratio.Unknow();
      if (sender == Ratio_Auto_menuNode) r = Ratio.Unknow();
      if (sender == Ratio_4_3_menuNode) r = new Ratio(4, 3);
      if (sender == Ration_16_9_menuNode) r = new Ratio(16, 9);
      if (sender == Ratio_Free_menuNode) r = Ratio.FreeRatio();

      e.IsRealClick = true;
      SwitchRatio.SetRatio(r);

    }

    private void TimerMenuNode_Click(object sender, RealClickEventArgs e)
    {
      // The check mark means the timer is on; each click switches it.
      CActionList._m.m_SleepTimer.m_Mode = !TimerMenuNode.IsChecked ? SleepTimerClass.EMode.Enabled : SleepTimerClass.EMode.Disabled;
      e.IsRealClick = true;
    }

    private void MainOptionsMenuNode_Opening(object sender, OpeningEventArgs e)
    {
      if (m_bOptionsInted == false)
      {
        // The resource text serves as a format string filled with the delay in whole minutes, so
        // 90.5 minutes shows as 90. The flag stops it being formatted again on later openings.
        TimerMenuNode.Text = string.Format(TimerMenuNode.Text, (int)CActionList._m.m_SleepTimer.m_MinDelay.TotalMinutes);
        m_bOptionsInted = true;
      }
      // Any mode other than Disabled shows as checked.
      TimerMenuNode.IsChecked = (CActionList._m.m_SleepTimer.m_Mode != SleepTimerClass.EMode.Disabled);
    }

    private void AudioAutomaticGainControlmenuNode1_Click(object sender, RealClickEventArgs e)
    {
      // Flips the setting against the current check mark, then writes the whole settings object
      // back. IsRealClick is left unset.
      if (!AudioAutomaticGainControlmenuNode1.IsDisabled)
      {
        MinoBex.AudioProcessor.Settings x = MinoBex.AudioProcessor.Settings.Get();
        x.bAgcEnabled = !AudioAutomaticGainControlmenuNode1.IsChecked;
        MinoBex.AudioProcessor.Settings.Set(x);
      }
    }

    private void VideoLetterBoxMenuNode1_Opening(object sender, OpeningEventArgs e)
    {
      Channel ch = CurrentListChannel();
      // With no channel, the check marks keep their previous state.
      if (ch == null) return;

      ELetterBox LetterBox = ch.m_LetterBox;
      // Super zoom is offered only when the render capability bit is present.
      VideoLetterBoxSupperZoomMenuNode1menuNode1.IsDisabled = !IsRenderCap2();
      VideoLetterBoxNoneMenuNode1.IsChecked = (LetterBox == ELetterBox.LBM_NONE);
      VideoLetterBox43MenuNode1.IsChecked = (LetterBox == ELetterBox.LBM_4_3);
      VideoLetterBox169MenuNode1.IsChecked = (LetterBox == ELetterBox.LBM_16_9);
      VideoLetterBox1610MenuNode1.IsChecked = (LetterBox == ELetterBox.LBM_16_10);
      VideoLetterBoxSupperZoomMenuNode1menuNode1.IsChecked = (LetterBox == ELetterBox.LBM_SuperZoom);
    }

    private void VideoLetterBoxSubMenu1_Click(object sender, RealClickEventArgs e)
    {
      Graph pGraph = Main.GetCurrentGraph();
      // Without a current graph the click is ignored and IsRealClick stays unset.
      if (pGraph == null) return;
      // An unmatched sender falls back to no letter box.
      ELetterBox LBType = ELetterBox.LBM_NONE;
      if (sender == VideoLetterBoxNoneMenuNode1) LBType = ELetterBox.LBM_NONE;
      if (sender == VideoLetterBox43MenuNode1) LBType = ELetterBox.LBM_4_3;
      if (sender == VideoLetterBox169MenuNode1) LBType = ELetterBox.LBM_16_9;
      if (sender == VideoLetterBox1610MenuNode1) LBType = ELetterBox.LBM_16_10;
      if (sender == VideoLetterBoxSupperZoomMenuNode1menuNode1) LBType = ELetterBox.LBM_SuperZoom;

      e.IsRealClick = true;
      SwitchLetterBox.SetLetterBox(pGraph, LBType);
    }

    private void Video3DmenuNode1_Opening(object sender, OpeningEventArgs e)
    {
      Channel ch = CurrentListChannel();
      // With no channel, the 3D check mark and disabled state keep their previous values.
      if (ch == null) return;
      Video3DmenuNode1.IsChecked =	(ch.m_3DFormat == E3DFormat.m3D_RL);
      Video3DmenuNode1.IsDisabled = !IsRenderCap2();

    }

    private void Video3DmenuNode1_Click(object sender, RealClickEventArgs e)
    {
      // 3D is switched through a remote-control key action rather than set directly, and
      // IsRealClick is left unset.
      CActionList._m.RemoteControlKey("{{3D}}");
    }

  }
}
