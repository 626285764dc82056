/*
 * Builds the general playback panel from whichever back ends are possible: per-codec-class
 * playback ways, AC3 and VOD modes, OpenMAX remuxing and, on Android, external players. Controls
 * are added in display order, with dividers between groups. One handler enables the
 * engine-dependent controls only when the prog engine is selected; it runs once at the end of
 * construction. ApplyOptions ORs each control's OnOK result into one flag set and saves the
 * settings in stages. When anything changed, it asks the current engine to reapply its settings.
 */
using System;
using System.Collections.Generic;
using CPC.Loc;
using CPC.Paths;
using UIC.UIElementModels;
using UIC.UIElementModels.CheckBox;
using UIC.UIElementModels.ComboBox;
using CPC.Customization;
using CPC.Engines;
using CPC.Engines.Settings;
using BaseTypes;
using CPC.Other;
using UIC.DialogPanels.OptionsDlgPanels.Helpers;

namespace UIC.DialogPanels.OptionsDlgPanels
{
  public class PlayersOptions : BaseDlgPanel
  {
    private Engines _EnginesComboBox;
    private PlaybackWayCombobox _UseFFmpegHighRes;
    private PlaybackWayCombobox _UseFFmpegH264CheckBoxPanel;
    private PlaybackWayCombobox _UseFFmpegH265;
    private PlaybackWayCombobox _UseFFmpegMpeg2CheckBoxPanel;
    private ExternalPlayers _ExternalPlayers;
    private UseEngineForExternalPlayer _UseEngineForExternalPlayer;
    private VodPlaybackMode _VodPlaybackMode;
    private Ac3PlaybackMode _Ac3PlaybackMode;
    /// <summary>
    /// Holds only the four codec-class comboboxes; it stays empty without FFmpeg, so the enable and
    /// apply loops then do nothing.
    /// </summary>
    private List<PlaybackWayCombobox> _CodecsCombobox = new List<PlaybackWayCombobox>();
    private RemuxTrafficForOpenMAX _RemuxTrafficForOpenMAX;
    private SavePictureFromOldChannel _SavePictureFromOldChannel;

    public PlayersOptions(ContextParams cp)
      : base(cp)
    {
      _EnginesComboBox = new Engines(this);

      if (GlobalCPC.IsFFMpegPossible)
      {
        _UseFFmpegH264CheckBoxPanel = new PlaybackWayCombobox(this,
          PlaybackWays._m.Find(CPC.Engines.Settings.EChannelCodecClass.E1_H264),
          g.GetString("Playback way for h.264 channels"),
          "");
        _UseFFmpegHighRes = new PlaybackWayCombobox(this,
          PlaybackWays._m.Find(CPC.Engines.Settings.EChannelCodecClass.E2_HighResolution),
          g.GetString("Playback way for hi-resolution channels"),
          g.GetString("More then 720p"));
        _UseFFmpegH265 = new PlaybackWayCombobox(this,
          PlaybackWays._m.Find(CPC.Engines.Settings.EChannelCodecClass.E3_h265),
          g.GetString("Playback way for h.264 channels").Replace("h.264", "h.265").Replace("H.264", "h.265"),
          "");
        _UseFFmpegMpeg2CheckBoxPanel = new PlaybackWayCombobox(this,
          PlaybackWays._m.Find(CPC.Engines.Settings.EChannelCodecClass.E0_Mpeg2), g.GetString("Playback way for MPEG-2 channels"),
          g.GetString("Playback mode tooltip"));

        _CodecsCombobox.Add(_UseFFmpegH264CheckBoxPanel);
        _CodecsCombobox.Add(_UseFFmpegHighRes);
        _CodecsCombobox.Add(_UseFFmpegH265);
        _CodecsCombobox.Add(_UseFFmpegMpeg2CheckBoxPanel);
        
        // A combobox with no more than one choice is hidden, but it stays in the list, so it is
        // still enabled and applied.
        if (!_UseFFmpegH264CheckBoxPanel.IsMoreOne())
          _UseFFmpegH264CheckBoxPanel.SetVisible(false);
        if (!_UseFFmpegHighRes.IsMoreOne())
          _UseFFmpegHighRes.SetVisible(false);
        if (!_UseFFmpegH265.IsMoreOne())
          _UseFFmpegH265.SetVisible(false);

        if (!_UseFFmpegMpeg2CheckBoxPanel.IsMoreOne())
          _UseFFmpegMpeg2CheckBoxPanel.SetVisible(false);

        UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
      }

      if ( CpcEnginesCustomManager.EngineCustomMode == EEngineCustomMode._2_Only_MetodOpenMax)
      {
        _RemuxTrafficForOpenMAX = new RemuxTrafficForOpenMAX(this);
      }
      _SavePictureFromOldChannel = new SavePictureFromOldChannel(this);

      if (GlobalCPC.IsFFMpegPossible)
      {
        _VodPlaybackMode = new VodPlaybackMode(this);

        _Ac3PlaybackMode = new Ac3PlaybackMode(this);
        // Like the codec comboboxes, the AC3 control is hidden when it offers no real choice.
        if(!_Ac3PlaybackMode.IsMoreObe())
          _Ac3PlaybackMode.SetVisible(false);
      }
      if ( GlobalCPC.IsLibVlcPossible)
      {
        LibVlcOptionsHelpler libVlcOptionsHelpler = new LibVlcOptionsHelpler(this, true);
      }
      UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);

      bool b_other_players = false;
      // The flag makes the trailing divider appear only when the external-player group was added.
      if (GlobalCPC.IsExternalPossible  &&  GlobalCPC.CpcPlatform == EPlatform.Android)
      {
        b_other_players = true;

        _ExternalPlayers = new ExternalPlayers(this);
        _UseEngineForExternalPlayer = new UseEngineForExternalPlayer(this);
      }
      if (b_other_players)
      {
        UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
      }



      _EnginesComboBox.ValueChanged += UseProgEngineCheckBoxPanel_ValueChanged;
      // Syncs the enabled state with the engine already selected when the panel opens.
      UseProgEngineCheckBoxPanel_ValueChanged(_EnginesComboBox.GetCurrentMode());
    }



    public override string GetCaption()
    {
      return g.GetString("Options_Playback");
    }

    private void UseProgEngineCheckBoxPanel_ValueChanged(EnginesSettings.EEngine engine)
    {
      // Only the prog engine enables these controls; any other engine greys them out.
      bool b_enable = engine == EnginesSettings.EEngine.ProgEngine;

      foreach (var c in _CodecsCombobox)
      {
        c.SetEnabled(b_enable);
      }

      if(_Ac3PlaybackMode != null)
        _Ac3PlaybackMode.SetEnabled(b_enable);

      if (_VodPlaybackMode!=null)
      _VodPlaybackMode.SetEnabled(b_enable);


      if (_RemuxTrafficForOpenMAX!=null)
      _RemuxTrafficForOpenMAX.SetEnabled(b_enable);
      _SavePictureFromOldChannel.SetEnabled(b_enable);
    }



    public override EApplyDialogResult ApplyOptions()
    {
      EApplyDialogResult res = EApplyDialogResult.NoChanged;

      foreach (PlaybackWayCombobox w in _CodecsCombobox)
      {
        res |= w.OnOK();
      }

      // Checked before the other controls' results are merged, so PlaybackWays is saved only when
      // a codec combobox changed.
      if (res >= EApplyDialogResult.Changed)
      {
        PlaybackWays._m.Save();
      }

      if(_Ac3PlaybackMode != null)
        res |= _Ac3PlaybackMode.OnOK();

      if (_VodPlaybackMode != null)
        res |= _VodPlaybackMode.OnOK();

      res |= _SavePictureFromOldChannel.OnOK();

      // Snapshots taken before the OnOK calls below write new values, so changes can be detected
      // by comparison.
      String ep_old = EnginesSettings.ExternalPlayerPackageName;
      bool bUseEngineForExternalPlayer = EnginesSettings.bUseEngineForExternalPlayer;

      if (_RemuxTrafficForOpenMAX != null)
        _RemuxTrafficForOpenMAX.OnOK();

      _SavePictureFromOldChannel.OnOK();

      if (_ExternalPlayers != null)
        _ExternalPlayers.OnOK();

      if (_UseEngineForExternalPlayer != null)
        _UseEngineForExternalPlayer.OnOK();

      // A different external player, or a different engine-use choice, needs the channel reopened.
      if (ep_old != EnginesSettings.ExternalPlayerPackageName) res |= EApplyDialogResult.ChangedNeedRefreshChannel;
      if (bUseEngineForExternalPlayer != EnginesSettings.bUseEngineForExternalPlayer) res |= EApplyDialogResult.ChangedNeedRefreshChannel;

      String rec_path_old = EnginesSettings.Record.RecordPath;

      if (EnginesSettings.SetValues2(_EnginesComboBox.GetCurrentMode()))
      {
        // Raises the result to at least ChangedNeedRefreshChannel without lowering a higher value
        // already set.
        if (res < EApplyDialogResult.ChangedNeedRefreshChannel)
          res = EApplyDialogResult.ChangedNeedRefreshChannel;
      }

      // Engine settings are saved whether or not anything changed.
      EnginesSettings.Save();

      if (res >= EApplyDialogResult.Changed)
      {
        // Skipped when there is no current engine.
        BaseEngine.IBaseEngine e = CPC.Engines.Main.Engines.Current;
        if (e != null)
          e.Engine_ApplySettings();
      }

      return res;
    }
  }
}
