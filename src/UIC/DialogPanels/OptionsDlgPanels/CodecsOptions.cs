/*
 * Builds the playback options page and pushes stored codec settings to the engine before any
 * control is created. When LibVlc is possible on BlackBerry10 or UWP, it first adds an engine
 * selector and a VOD playback mode control. It then adds the video and audio codec sections
 * separated by divider lines, a demultiplexor selector and, when LibVlc is possible, LibVlc
 * options. ApplyOptions lets the base panel apply its elements first, then applies the engine
 * choice. When the combined result is nonzero it saves the settings and reapplies codec settings
 * to the engine.
 */
using System.Text;

using CPC;
using CPC.Customization;
using CPC.Engines;
using CPC.Engines.Settings;
using static CPC.PlatformDepended;

using UIC.AppWindows;
using UIC.LeftSide;
using UIC.UIElementModels;
using UIC.UIElementModels.CheckBox;
using UIC.UIElementModels.ComboBox;
using UIC.UIElementModels.NumberUpDownPanel;
using UIC.RightSide;
using UIC.TopMenu;


namespace UIC.DialogPanels.OptionsDlgPanels
{
    class CodecsOptions : BaseDlgPanel
    {
        /// <summary>
        /// Stays null unless LibVlc is possible on BlackBerry10 or UWP, and ApplyOptions skips the
        /// engine step when it is null.
        /// </summary>
        UIC.UIElementModels.ComboBox.Engines _EnginesComboBox;
        Helpers.AudioCodecsHelper _AudioCodecsHelper;
        Helpers.VideoCodecsHelper _VideoCodecsHelper;
        CodecCombobox _Demux;
        VodPlaybackMode _VodPlaybackMode = null;

        public CodecsOptions(ContextParams cp)
            : base(cp)
        {
            AppleSettingsToEngine();

            if (GlobalCPC.IsLibVlcPossible)
            {
                if (GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.BlackBerry10 || GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.UWP)
                {
                    _EnginesComboBox = new UIElementModels.ComboBox.Engines(this);
                    _VodPlaybackMode = new VodPlaybackMode(this);
                    UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
                }
            }

            _VideoCodecsHelper = new Helpers.VideoCodecsHelper(this, Creator);
            UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
            _AudioCodecsHelper = new Helpers.AudioCodecsHelper(this, Creator);
            UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);

            _Demux = new CodecCombobox(this, CPC.Engines.ProgEngine.WinCodec.Demultiplexor, "Demultiplexor", CPC.Loc.g.GetString("DemuxHint"));

            if (GlobalCPC.IsLibVlcPossible)
            {
                // The helper is created for its effect on this panel, and the local is not read
                // afterwards.
                var h = new Helpers.LibVlcOptionsHelpler(this, true);
            }

        }

        public override string GetCaption()
        {
            return CPC.Loc.g.GetString("Options_Playback");
        }
        public override EApplyDialogResult ApplyOptions()
        {
            // The result is a set of flags, so later steps OR their own flags into what the base
            // panel reported.
            EApplyDialogResult retVal = base.ApplyOptions();

            if (_EnginesComboBox != null)
            {
                // When SetValues2 returns true for the mode selected in the combo box, the
                // channel-refresh flag is added to the result.
                if (CPC.Engines.Settings.EnginesSettings.SetValues2(_EnginesComboBox.GetCurrentMode()))
                    retVal |= EApplyDialogResult.ChangedNeedRefreshChannel;
            }

            // Any nonzero flag, from the base elements or from the engine selection, saves the
            // engine and codec settings and re-pushes the codecs to the engine.
            if (retVal > 0)
            {
                CPC.Engines.Settings.EnginesSettings.Save();
                CPC.Engines.ProgEngine.WinCodec.Save();
                AppleSettingsToEngine();
            }

            return retVal;
        }

        /// <summary>
        /// Called once at construction and again after each successful save, so the engine always
        /// runs with the stored codec settings.
        /// </summary>
        private void AppleSettingsToEngine()
        {
            CPC.Engines.Settings.ProgDvbEngineSettings.ApplyCodecSettings();
        }
    }
}
