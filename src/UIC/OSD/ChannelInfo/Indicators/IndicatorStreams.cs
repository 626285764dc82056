/*
 * Channel-info indicators for teletext, audio streams, sub-streams, jumping to the timeshift end,
 * the guide, the archive and timeshift. Each one decides its visibility from the
 * UpdateVisibleParams it receives together with global engine or window state. Most ignore clicks
 * unless IsVisible2 is set. IndicatorTimeShift holds the IndicatorArchive passed to it and hides
 * whenever that archive test passes, so at most one of the two shows. IndicatorRadioTimeShift
 * covers the radio layouts of the right side.
 */
using System;
using CPC.Customization;
using CPC.Engines;
using CPC.Loc;
using UIC.Actions;
using UIC.AppWindows;
using UIC.PopupDialogs;
using UIC.RightSide;
using UIC.RightSide.UicEpg;
using UIC.RightSide.UicVOD;

namespace UIC.OSD.ChannelInfo.Indicators {
  internal class IndicatorTeletext : IndicatorBase {
    public IndicatorTeletext(Object parent, IIndicatorButtonFactory factory) : base(parent, factory) { }

    public override string GetResourceID()
    {
      return "toolbar_teletext";
    }

    public override string GetToolTip()
    {
      return g.GetString("Teletext");
    }

    protected override bool IsItRequiredToShow(UpdateVisibleParams p)
    {
      // When ScreenShortMode is Teltext and the MeldaTra engine is possible, the button is forced
      // on. Otherwise the media params must report teletext.
      if (GlobalCPC.ScreenShortMode == GlobalCPC.EScreenShotMode.Teltext  &&  GlobalCPC.IsMeldaTraEnginePossible)
        return true;
      return (p.MP != null  &&  p.MP.m_IsTeletextPresent);
    }

    public override void OnClick()
    {
      // A click also requires Main.Engine_IsSubtitlesPossible, which the visibility test does not
      // check.
      if ( !Main.Engine_IsSubtitlesPossible()  ||  !IsVisible2)
        return;
      ActionsManager._m.Execute(EAction.Teletext);
    }
  }

  internal class IndicatorAudioPlus : IndicatorBase
  {
    public IndicatorAudioPlus(Object parent, IIndicatorButtonFactory factory) : base(parent, factory) {}

    public override string GetResourceID()
    {
      return "toolbar_audio_plus";
    }

    public override string GetToolTip()
    {
      return g.GetString("Audio streams");
    }

    protected override bool IsItRequiredToShow(UpdateVisibleParams p)
    {
      // Shown when more than one audio stream is reported, for example two tracks, or in
      // Multilanguage screen-shot mode.
      return (p.MP != null && p.MP.m_AudioStreams > 1)  ||  GlobalCPC.ScreenShortMode == GlobalCPC.EScreenShotMode.Multilanguage;
    }

    public override void OnClick()
    {
      // A click also requires Engine_IsAudioSwitchPossible, which visibility does not check.
      if ( !Main.Engine_IsAudioSwitchPossible()  ||  !IsVisible2)
        return;
      PopupStreamsSelectionDlg.ShowAudioListDialog();

    }
  }

  internal class IndicatorVideoPlus : IndicatorBase
  {
    public IndicatorVideoPlus(Object parent, IIndicatorButtonFactory factory) : base(parent, factory) { }

    public override string GetResourceID()
    {
      return "toolbar_video_plus";
    }

    public override string GetToolTip()
    {
      return g.GetString("Streams");
    }

    protected override bool IsItRequiredToShow(UpdateVisibleParams p)
    {
      // An old file hides the button even in Multilanguage mode. Otherwise it shows for a
      // multi-link channel, or in Multilanguage mode with the MeldaTra engine possible.
      if (HybridTimeShift._m.IsFileOld)
        return false;
      return MultiLink.IsMultiLink2(p.Channel) || ( GlobalCPC.ScreenShortMode == GlobalCPC.EScreenShotMode.Multilanguage
                                                    &&  GlobalCPC.IsMeldaTraEnginePossible);
    }

    public override void OnClick()
    {
      if (IsVisible2)
        PopupStreamsSelectionDlg.ShowSubStreamsListDialog();
    }
  }

  internal class IndicatorToLive : IndicatorBase
  {
    public IndicatorToLive(Object parent, IIndicatorButtonFactory factory) : base(parent, factory) { }

    public override string GetResourceID()
    {
      return "control_end";
    }

    public override string GetToolTip()
    {
      return g.GetString("");
    }

    protected override bool IsItRequiredToShow(UpdateVisibleParams p)
    {
      // Hidden in timeshift navigation mode, for files, and when UtcEndTime equals
      // DateTime.MinValue.
      if (OwnerAppWindow.RightSideManager != null && OwnerAppWindow.RightSideManager.IsTimeshiftNavigationMode())
        return false;
      if (HybridTimeShift._m.IsFile2)
        return false;
      System.DateTime dt = HybridTimeShift._m.UtcEndTime;
      if (dt == System.DateTime.MinValue)
        return false;
      // The test is strict: a view position 4 minutes behind the end shows the button, while
      // exactly 3 minutes hides it.
      return ( dt - HybridTimeShift._m.UtcViewTime ) > System.TimeSpan.FromMinutes(3);
    }

    public override void OnClick()
    {
      if (!IsVisible2)
        return;
      ActionsManager._m.Execute(EAction.TimeShiftEnd);
    }

  }

  internal class IndicatorGuideButton : IndicatorBase
  {
    public IndicatorGuideButton(Object parent, IIndicatorButtonFactory factory) : base(parent, factory) { }

    public override string GetResourceID()
    {
      return "menu_guide";
    }

    public override string GetToolTip()
    {
      return g.GetString("Guide");
    }

    protected override bool IsItRequiredToShow(UpdateVisibleParams p)
    {
      // Never shown on Mobile. Otherwise it needs the header API to be possible, a non-MeldaTra
      // DVB channel, and a current EPG channel with at least one event.
      if (GlobalCPC.CpcPlatform == GlobalCPC.ECpcPlatform.Mobile)
        return false;
      if ( !OwnerAppWindow.AppWindowHeaderApi.IsPossible())
        return false;
      if (p.Channel == null)
        return false;
      if (p.Channel.m_TunerType == BaseTypes.ETunerType.MeldaTra)
        return false;
      if ( p.Channel.ChannelType != BaseTypes.EChannelType.Dvb)
        return false;
      // The event check uses the storage's current EPG channel, not p.Channel.
      var c = EPG.EpgInstance.MainStorage.CurrentEpgChannel;
      return ( c != null && c.Events.Events.Count > 0 );
    }

    internal bool IsItRequiredToShow2(UpdateVisibleParams p)
    {
      return IsItRequiredToShow(p);
    }

    public override void OnClick()
    {
      ActionsManager._m.Execute(EAction.Guide);
    }
  }




  internal class IndicatorArchive : IndicatorBase
  {
    public IndicatorArchive(Object parent, IIndicatorButtonFactory factory) : base(parent, factory) { }

    public override string GetResourceID()
    {
      return "list_archive";
    }

    public override string GetToolTip()
    {
      return g.GetString("");
    }

    protected override bool IsItRequiredToShow(UpdateVisibleParams p)
    {
      // On Mobile, the button is hidden only while the main window's full-screen mode is Normal;
      // other platforms skip this check.
      if (GlobalCPC.CpcPlatform == GlobalCPC.ECpcPlatform.Mobile
          &&  OwnerAppWindow.PlatformDependedWindowApi.IAppMainWindow_GetFullscreenMode() == PlatformDepended.EAppMainWindowFullScreenMode.Normal)
        return false;
      if (OwnerAppWindow.RightSideManager != null && OwnerAppWindow.RightSideManager.IsTimeshiftNavigationMode())
        return false;
      if (p.Channel == null)
        return false;
      if ( p.Channel.ChannelType != BaseTypes.EChannelType.Dvb)
        return false;
      // Needs a DVB channel with a positive ArchiveRecordTime; zero hides the button.
      return ( p.Channel.ArchiveRecordTime > System.TimeSpan.Zero );
    }

    /// <summary>
    /// Lets IndicatorTimeShift run this archive test from outside the class.
    /// </summary>
    internal bool IsItRequiredToShow2(UpdateVisibleParams p)
    {
      return IsItRequiredToShow(p);
    }

    public override void OnClick()
    {
      if ( !IsVisible2  || OwnerAppWindow.OSD == null)
        return;
      // Switches the OSD to none or record mode before opening the timeshift view, the same
      // sequence IndicatorTimeShift uses.
      OwnerAppWindow.OSD.ToNoneOrRecordMode();
      OwnerAppWindow.OSD.ShowTimeshift(true);
    }
  }


  internal class IndicatorTimeShift : IndicatorBase
  {
    private IndicatorArchive _Archive;

    internal IndicatorTimeShift(Object parent, IIndicatorButtonFactory f, IndicatorArchive archive) : base(parent, f)
    {
      _Archive = archive;
    }

    public override string GetResourceID()
    {
      return "toolbar_now";
    }

    public override string GetToolTip()
    {
      return g.GetString("Timeshift");
    }

    protected override bool IsItRequiredToShow(UpdateVisibleParams p)
    {
      if (GlobalCPC.CpcPlatform == GlobalCPC.ECpcPlatform.Mobile)
        return false;
      if (OwnerAppWindow.RightSideManager != null && OwnerAppWindow.RightSideManager.IsTimeshiftNavigationMode())
        return false;
      // Defers to the archive button: when the archive test passes, this button hides.
      if ( _Archive.IsItRequiredToShow2(p))
        return false;
      if (p.Channel == null  ||  p.Channel.ChannelType != BaseTypes.EChannelType.Dvb)
        return false;
      return HybridTimeShift._m.IsPressentTimeShiftButNotArchive;
    }

    public override void OnClick()
    {
      if ( !IsVisible2  ||  OwnerAppWindow.OSD == null)
        return;
      OwnerAppWindow.OSD.ToNoneOrRecordMode();
      OwnerAppWindow.OSD.ShowTimeshift(true);
    }
  }

  internal class IndicatorRadioTimeShift : IndicatorBase
  {
    internal IndicatorRadioTimeShift(Object parent, IIndicatorButtonFactory f) : base(parent, f)
    {
    }

    public override string GetResourceID()
    {
      return "toolbar_now";
    }

    public override string GetToolTip()
    {
      return g.GetString("Timeshift");
    }

    protected override bool IsItRequiredToShow(UpdateVisibleParams p)
    {
      // Needs a right-side manager in RadioOnRight or RadioOnTop2 mode. OnClick then sends the
      // Timeshift command to that manager.
      if (OwnerAppWindow.RightSideManager == null)
        return false;
      var mode = OwnerAppWindow.RightSideManager.RightSideMode;
      return mode == ERightSideMode.RadioOnRight  ||  mode == ERightSideMode.RadioOnTop2;
    }

    public override void OnClick()
    {
      OwnerAppWindow.RightSideManager.SendSimpleCommand(EUICSimpleCommands.Timeshift, null);
    }
  }
}
