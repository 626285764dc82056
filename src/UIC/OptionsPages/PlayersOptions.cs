/*
 * Builds the playback options page. It offers an engine selector, per-codec playback-way combos,
 * AC3 and VOD modes, an OpenMAX remux checkbox, a keep-last-picture checkbox and Android
 * external-player choices; each control is created only when the platform or customization allows
 * it. The engine combo's ValueChanged handler enables most of these controls only for Engine_1.
 * ApplyOptions commits every control and saves playback ways and engine settings. It raises the
 * result to ChangedNeedRefreshChannel when the external player or the engine choice changed, and
 * reapplies settings to the current engine on any change.
 */
using BaseEngine;
using CPC;
using CPC.Customization;
using CPC.Engines.Settings;
using System;
using System.Collections.Generic;
using System.Text;
using UIC.LeftSide;
using UIC.OptionsPages.Helpers;
using UIC.UIElementModels;
using UIC.UIElementModels.ComboBox;

namespace UIC.OptionsPages
{
    public class PlayersOptions : LeftSideBasePage
    {
        #region UIElements

        Engines _EnginesComboBox;

        PlaybackWayCombobox _UseFFmpegHighRes;
        PlaybackWayCombobox _UseFFmpegH264CheckBoxPanel;
        PlaybackWayCombobox _UseFFmpegH265;
        PlaybackWayCombobox   _UseFFmpegMpeg2CheckBoxPanel;
        /// <summary>
        /// Holds only the codec combos created when FFmpeg is possible; otherwise it stays empty
        /// and both the enable handler and ApplyOptions loop over nothing.
        /// </summary>
        List<UIElementModels.ComboBox.PlaybackWayCombobox> _CodecsCombobox = new List<ComboBox.PlaybackWayCombobox>();


        ExternalPlayers _ExternalPlayers;
        /// <summary>
        /// These fields stay null when their platform condition is not met, and every later use
        /// checks for null first.
        /// </summary>
        CheckBox.UseEngineForExternalPlayer _UseEngineForExternalPlayer = null;
        VodPlaybackMode _VodPlaybackMode = null;
        Ac3PlaybackMode _Ac3PlaybackMode = null;

        CheckBox.RemuxTrafficForOpenMAX _RemuxTrafficForOpenMAX = null;


        CheckBox.SavePictureFromOldChannel _SavePictureFromOldChannel = null;
        #endregion //UIElements

        public PlayersOptions(object parentView, ContextParams cp) : base(cp)
        {
            _EnginesComboBox = new UIElementModels.ComboBox.Engines(this);

            if (CPC.Customization.GlobalCPC.IsFFMpegPossible)
            {
                // Each combo is bound to the playback-way entry that PlaybackWays finds for its
                // codec class.
                _UseFFmpegH264CheckBoxPanel = new ComboBox.PlaybackWayCombobox(this, PlaybackWays._m.Find(EChannelCodecClass.H264Class), Loc.g.GetString("Playback way for h.264 channels"), "");
                _UseFFmpegHighRes = new ComboBox.PlaybackWayCombobox(this, PlaybackWays._m.Find(EChannelCodecClass.HighRes), Loc.g.GetString("Playback way for hi-resolution channels"), Loc.g.GetString("More then 720p"));
                // Reuses the h.264 text with "h.264" or "H.264" replaced by "h.265"; a translation
                // containing neither spelling keeps the h.264 wording.
                _UseFFmpegH265 = new ComboBox.PlaybackWayCombobox(this, PlaybackWays._m.Find(EChannelCodecClass.H265Class), Loc.g.GetString("Playback way for h.264 channels").Replace("h.264", "h.265").Replace("H.264", "h.265"), "");
                _UseFFmpegMpeg2CheckBoxPanel = new ComboBox.PlaybackWayCombobox(this, PlaybackWays._m.Find(EChannelCodecClass.MPEG2), Loc.g.GetString("Playback way for MPEG-2 channels"), Loc.g.GetString("Playback mode tooltip"));

                _CodecsCombobox.Add(_UseFFmpegH264CheckBoxPanel);
                _CodecsCombobox.Add(_UseFFmpegHighRes);
                _CodecsCombobox.Add(_UseFFmpegH265);
                _CodecsCombobox.Add(_UseFFmpegMpeg2CheckBoxPanel);

                // A hidden combo stays in _CodecsCombobox, so it is still enabled, disabled and
                // committed with the others.
                if (!_UseFFmpegH264CheckBoxPanel.IsMoreOne())
                    _UseFFmpegH264CheckBoxPanel.SetVisible(false);
                if (!_UseFFmpegHighRes.IsMoreOne())
                    _UseFFmpegHighRes.SetVisible(false);
                if (!_UseFFmpegH265.IsMoreOne())
                    _UseFFmpegH265.SetVisible(false);
                if (!_UseFFmpegMpeg2CheckBoxPanel.IsMoreOne())
                    _UseFFmpegMpeg2CheckBoxPanel.SetVisible(false);

                UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);

            }
            // The remux checkbox exists only in OpenMAX engine custom mode.
            if (CpcEnginesCustomManager.EngineCustomMode == CPC.Customization.EEngineCustomMode.OpenMAX)
                _RemuxTrafficForOpenMAX = new CheckBox.RemuxTrafficForOpenMAX(this);

            _SavePictureFromOldChannel = new CheckBox.SavePictureFromOldChannel(this);

            if (CPC.Customization.GlobalCPC.IsFFMpegPossible)
            {
                _VodPlaybackMode = new ComboBox.VodPlaybackMode(this);
                _Ac3PlaybackMode = new ComboBox.Ac3PlaybackMode(this);
                if (!_Ac3PlaybackMode.IsMoreObe())
                    _Ac3PlaybackMode.SetVisible(false);
            }

            if (CPC.Customization.GlobalCPC.IsLibVlcPossible)
            {
                // The helper is constructed with this page and not stored; the page keeps no
                // reference to it.
                new LibVlcOptionsHelpler(this, true);
            }

            UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);

            // The divider after the external-player block is added only when the Android controls
            // were actually created.
            bool bSomethingVisibled = false;
            if (CPC.Customization.GlobalCPC.IsExternalPossible)
            {
                if (CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.CpcPlatform.Android)
                {
                    bSomethingVisibled = true;
                    _ExternalPlayers = new UIElementModels.ComboBox.ExternalPlayers(this);
                    _UseEngineForExternalPlayer = new UIElementModels.CheckBox.UseEngineForExternalPlayer(this);
                }
            }

            if (bSomethingVisibled)
                UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);

            _EnginesComboBox.ValueChanged += UseProgEngineCheckBoxPanel_ValueChanged;
            // Called once with the combo's current mode so the enabled states are correct before
            // the user changes anything.
            UseProgEngineCheckBoxPanel_ValueChanged(_EnginesComboBox.GetCurrentMode());
        }

        public override string GetCaption()
        {
            return Loc.g.GetString("Options_Playback");
        }

        /// <summary>
        /// Codec, AC3, VOD, OpenMAX remux and keep-last-picture controls are enabled only for
        /// Engine_1 and disabled for every other engine.
        /// </summary>
        void UseProgEngineCheckBoxPanel_ValueChanged(EnginesSettings.EEngine en)
        {
            bool enabled = en == EnginesSettings.EEngine.Engine_1;
            foreach (var coded in _CodecsCombobox)
            {
                coded.SetEnabled(enabled);
            }

            if (_Ac3PlaybackMode != null)
                _Ac3PlaybackMode.SetEnabled(enabled);

            if (_VodPlaybackMode != null)
                _VodPlaybackMode.SetEnabled(enabled);

            if (_RemuxTrafficForOpenMAX != null)
                _RemuxTrafficForOpenMAX.SetEnabled(enabled);

            _SavePictureFromOldChannel.SetEnabled(enabled);
        }

        public override EApplyDialogResult ApplyOptions()
        {
            EApplyDialogResult rv = EApplyDialogResult.NoChanged;

            foreach (var c in _CodecsCombobox)
            {
                rv = c.OnOK() | rv;
            }

            // At this point rv holds only the codec results, so the playback ways are saved only
            // when a codec combo changed.
            if (rv >= EApplyDialogResult.Changed)
                PlaybackWays._m.Save();

            if (_Ac3PlaybackMode != null)
            {
                rv = _Ac3PlaybackMode.OnOK() | rv;
            }

            if (_VodPlaybackMode != null)
            {
                rv = _VodPlaybackMode.OnOK() | rv;
            }

            rv = _SavePictureFromOldChannel.OnOK() | rv;

            // Captured before the OnOK calls below so that a change to the external player can be
            // detected afterwards.
            var oldExternalPlayerPackageName = EnginesSettings.ExternalPlayerPackageName;
            bool oldbUseEngineForExternalPlayer = EnginesSettings.bUseEngineForExternalPlayer;

            // These results are not folded into rv; external-player changes reach rv through the
            // before and after comparison below.
            _RemuxTrafficForOpenMAX?.OnOK();
            _SavePictureFromOldChannel.OnOK();
            _ExternalPlayers?.OnOK();
            _UseEngineForExternalPlayer?.OnOK();

            if (oldExternalPlayerPackageName != EnginesSettings.ExternalPlayerPackageName)
                rv |= EApplyDialogResult.ChangedNeedRefreshChannel;
            if (oldbUseEngineForExternalPlayer != EnginesSettings.bUseEngineForExternalPlayer)
                rv |= EApplyDialogResult.ChangedNeedRefreshChannel;


            var record = EnginesSettings.Record.RecordPath;

            // Applies the selected engine; a true result leads to the adjustment below.
            bool isEngineMode = EnginesSettings.SetValues2(_EnginesComboBox.GetCurrentMode());

            // Sets rv to exactly ChangedNeedRefreshChannel unless it is already at or above
            // ChangedNeedReLoadGraphEngine; for example, NoChanged becomes
            // ChangedNeedRefreshChannel, while ChangedNeedReLoadGraphEngine is kept.
            if (isEngineMode && rv < EApplyDialogResult.ChangedNeedReLoadGraphEngine)
                rv = EApplyDialogResult.ChangedNeedRefreshChannel;

            // The engine settings are saved on every apply, whether or not anything changed.
            EnginesSettings.Save();

            // Skipped when no engine is current.
            if (rv >= EApplyDialogResult.Changed)
            {
                var engine = CPC.Engines.Main.Engines.Current;
                engine?.Engine_ApplySettings();
            }
            return rv;
        }
    }
}
