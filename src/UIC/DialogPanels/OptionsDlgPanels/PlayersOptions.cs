/*
 * Edits playback settings: which engine is used, the per-codec playback way, AC3 and VOD modes,
 * OpenMAX remuxing, keeping the old channel's picture, libVLC options and, on Android, an external
 * player. Controls are created only when the platform or customization allows them, so many fields
 * may be null. Switching the engine combo enables the codec-related controls only for NetEngine.
 * ApplyOptions OR-combines control results, saves playback ways and engine settings, and asks the
 * current engine to reapply when anything changed.
 */
using System;
using System.Collections.Generic;
using BaseEngine;
using CPC.Customization;
using CPC.Engines.Settings;
using static CPC.Loc;
using static CPC.PlatformDepended;
using Providers;
using UIC.DialogPanels.OptionsDlgPanels.Helpers;
using UIC.UIElementModels;
using UIC.UIElementModels.CheckBox;
using UIC.UIElementModels.ComboBox;

namespace UIC.DialogPanels.OptionsDlgPanels
{
    public class PlayersOptions : BaseDlgPanel
    {
        //-----------Воспроизведение------
        UIElementModels.ComboBox.Engines _EnginesComboBox;
        PlaybackWayCombobox _UseFFmpegHighRes;
        PlaybackWayCombobox _UseFFmpegH264CheckBoxPanel;
        PlaybackWayCombobox _UseFFmpegH265;
        PlaybackWayCombobox _UseFFmpegMpeg2CheckBoxPanel;
        Ac3PlaybackMode _Ac3PlaybackMode;
        RemuxTrafficForOpenMAX _RemuxTrafficForOpenMAX;
        SavePictureFromOldChannel _SavePictureFromOldChannel;
        /// <summary>
        /// Holds the four codec combos when FFmpeg is possible and stays empty otherwise, so loops
        /// over it do nothing without FFmpeg.
        /// </summary>
        List<PlaybackWayCombobox> _CodecsCombobox = new List<PlaybackWayCombobox>();
        ExternalPlayers _ExternalPlayers = null;
        UseEngineForExternalPlayer _UseEngineForExternalPlayer = null;
        VodPlaybackMode _VodPlaybackMode = null;

        public PlayersOptions(ContextParams cp)
            : base(cp)
        {
            _EnginesComboBox = new UIElementModels.ComboBox.Engines(this);
            if (GlobalCPC.IsFFMpegPossible)
            {
                _UseFFmpegH264CheckBoxPanel = new PlaybackWayCombobox(this, PlaybackWays._m.Find(EChannelCodecClass.h264), g.GetString("Playback way for h.264 channels"), "");
                _UseFFmpegHighRes = new PlaybackWayCombobox(this, PlaybackWays._m.Find(EChannelCodecClass.Hi_res), g.GetString("Playback way for hi-resolution channels"), g.GetString("More then 720p"));
                // The h.265 label is built from the localized h.264 label by text replacement; a
                // translation that spells neither h.264 nor H.264 keeps its original text.
                _UseFFmpegH265 = new PlaybackWayCombobox(this, PlaybackWays._m.Find(EChannelCodecClass.h265), g.GetString("Playback way for h.264 channels").Replace("h.264", "h.265").Replace("H.264", "h.265"), "");
                _UseFFmpegMpeg2CheckBoxPanel = new PlaybackWayCombobox(this, PlaybackWays._m.Find(EChannelCodecClass.MPEG2), g.GetString("Playback way for MPEG-2 channels"), g.GetString("Playback mode tooltip"));
                _CodecsCombobox.Add(_UseFFmpegH264CheckBoxPanel);
                _CodecsCombobox.Add(_UseFFmpegHighRes);
                _CodecsCombobox.Add(_UseFFmpegH265);
                _CodecsCombobox.Add(_UseFFmpegMpeg2CheckBoxPanel);

                // A combo whose IsMoreOne is false is hidden, but it stays in _CodecsCombobox, so
                // it is still enabled or disabled and applied.
                if (!_UseFFmpegH264CheckBoxPanel.IsMoreOne()) _UseFFmpegH264CheckBoxPanel.SetVisible(false);
                if (!_UseFFmpegHighRes.IsMoreOne()) _UseFFmpegHighRes.SetVisible(false);
                if (!_UseFFmpegH265.IsMoreOne()) _UseFFmpegH265.SetVisible(false);
                if (!_UseFFmpegMpeg2CheckBoxPanel.IsMoreOne()) _UseFFmpegMpeg2CheckBoxPanel.SetVisible(false);


                UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
            }
            if (CpcEnginesCustomManager.EngineCustomMode == EEngineCustomMode.cpcOpenMax)
            {
                _RemuxTrafficForOpenMAX = new RemuxTrafficForOpenMAX(this);
            }

            _SavePictureFromOldChannel = new SavePictureFromOldChannel(this);

            if (GlobalCPC.IsFFMpegPossible)
            {
                _VodPlaybackMode = new VodPlaybackMode(this);
                _Ac3PlaybackMode = new Ac3PlaybackMode(this);
                if (!_Ac3PlaybackMode.IsMoreObe()) _Ac3PlaybackMode.SetVisible(false);
            }

            if (GlobalCPC.IsLibVlcPossible)
            {
                // The helper instance is not stored, so ApplyOptions makes no call on it.
                new LibVlcOptionsHelpler(this, true);
            }

            UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
            bool divFlag = false;
            // External player choices are offered only on Android when external playback is
            // possible; divFlag adds a divider after them only in that case.
            if (GlobalCPC.IsExternalPossible && GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.Android)
            {
                divFlag = true;
                _ExternalPlayers = new ExternalPlayers(this);
                _UseEngineForExternalPlayer = new UseEngineForExternalPlayer(this);
            }
            if (divFlag)
                UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);

            _EnginesComboBox.ValueChanged += UseProgEngineCheckBoxPanel_ValueChanged;
            // Called once by hand so the enabled state matches the engine shown before any user
            // change.
            UseProgEngineCheckBoxPanel_ValueChanged(_EnginesComboBox.GetCurrentMode());
        }

        public override string GetCaption()
        {
            return g.GetString("Options_Playback");
        }

        //----------------------------------------- IOptions --------------------
        EApplyDialogResult ApplyStatus = EApplyDialogResult.NoChanged;

        void UseProgEngineCheckBoxPanel_ValueChanged(EnginesSettings.EEngine en)
        {
            // Every codec-dependent control, including the remux and old-picture options, is
            // enabled only for NetEngine and disabled for any other engine.
            bool t = en == EnginesSettings.EEngine.NetEngine;
            foreach (PlaybackWayCombobox cpg in _CodecsCombobox) cpg.SetEnabled(t);
            if (_Ac3PlaybackMode != null) _Ac3PlaybackMode.SetEnabled(t);
            if (_VodPlaybackMode != null) _VodPlaybackMode.SetEnabled(t);
            if (_RemuxTrafficForOpenMAX != null) _RemuxTrafficForOpenMAX.SetEnabled(t);
            if (_SavePictureFromOldChannel != null) _SavePictureFromOldChannel.SetEnabled(t);
        }

        public override EApplyDialogResult ApplyOptions()
        {
            EApplyDialogResult ret = EApplyDialogResult.NoChanged;
            foreach (PlaybackWayCombobox cpg in _CodecsCombobox)
            {
                ret = cpg.OnOK() | ret;
            }
            // Playback ways are saved only when a codec combo reported a change, before the other
            // results are added to ret.
            if (ret >= EApplyDialogResult.Changed)
                PlaybackWays._m.Save();
            if (_Ac3PlaybackMode != null)
            {
                ret = _Ac3PlaybackMode.OnOK() | ret;
            }
            if (_VodPlaybackMode != null)
            {
                ret = _VodPlaybackMode.OnOK() | ret;
            }

            ret = _SavePictureFromOldChannel.OnOK() | ret;


            // These snapshots are taken before the external player controls apply, so a change in
            // the package or in engine use can be spotted and forces ChangedNeedRefreshChannel.
            string oldep = EnginesSettings.ExternalPlayerPackageName;
            bool oldUse = EnginesSettings.bUseEngineForExternalPlayer;

            // These OnOK results are not used; only the snapshot comparisons below affect ret.
            if (_RemuxTrafficForOpenMAX != null) _RemuxTrafficForOpenMAX.OnOK();
            _SavePictureFromOldChannel.OnOK();
            if (_ExternalPlayers != null)
                _ExternalPlayers.OnOK();

            if (_UseEngineForExternalPlayer != null)
                _UseEngineForExternalPlayer.OnOK();
            if (oldep != EnginesSettings.ExternalPlayerPackageName) ret |= EApplyDialogResult.ChangedNeedRefreshChannel;
            if (oldUse != EnginesSettings.bUseEngineForExternalPlayer) ret |= EApplyDialogResult.ChangedNeedRefreshChannel;


            string oldRecPath = EnginesSettings.Record.RecordPath;
            EnginesSettings.EEngine en = _EnginesComboBox.GetCurrentMode();
            // When SetValues2 reports that the engine setting changed, ret is raised to at least
            // ChangedNeedRefreshChannel, keeping any higher value.
            if (EnginesSettings.SetValues2(en))
            {
                if (ret < EApplyDialogResult.ChangedNeedRefreshChannel) ret = EApplyDialogResult.ChangedNeedRefreshChannel;
            }

            // Engine settings are saved on every apply, changed or not.
            EnginesSettings.Save();
            // Example: if codecs and modes are unchanged but the external package differs, ret is
            // ChangedNeedRefreshChannel, so the current engine, if one exists, reapplies its
            // settings.
            if (ret >= EApplyDialogResult.Changed)
            {
                var eng = CPC.Engines.Main.Engines.Current;
                if (eng != null) eng.Engine_ApplySettings();
            }
            return ret;
        }
    }
}
