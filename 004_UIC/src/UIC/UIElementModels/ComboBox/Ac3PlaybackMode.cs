/*
 * Combo box model for choosing how AC3 audio is played back. The constructor checks engine codec
 * caps and platform flags and builds the list of offered player ways in a fixed order. Captions
 * from GetModeCaption link each enum value to the text in the view: GetCurrentMode maps the shown
 * caption back to a mode, OpenPopupMenuHelper fills the popup from the same list, and OnOK writes
 * the choice into EnginesSettings.Ac3PlaybackWay. When S/PDIF is picked, the view first goes back
 * to the stored setting, and S/PDIF is only selected again after the user confirms a message box.
 */
using CPC.Engines.Settings;
using CPC.Loc;
using System.Collections.Generic;

namespace UIC.UIElementModels.ComboBox
{
    class Ac3PlaybackMode : BaseModel
    {
        /// <summary>
        /// Initial single-entry list; the constructor always overwrites it with the checked modes,
        /// and that list may be empty.
        /// </summary>
        BaseTypes.EPlayerWay[] _Modes = new BaseTypes.EPlayerWay[1] { BaseTypes.EPlayerWay.EPW_Auto };

        #region Constructor
        public Ac3PlaybackMode(UIC.DialogPanels.BaseDlgPanel context)
            : base(context)
        {
            // First piority
            List<BaseTypes.EPlayerWay> modes = new List<BaseTypes.EPlayerWay>();

            // Auto is offered only when every bit of Codec_AC3Support is set in the engine codec
            // caps; masking first and comparing with the flag means other caps bits don't matter.
            if ((UIC.Helpers.ShortFunctions.GetEngineCodecsCaps() & CPC.Engines.ProgEngine.EnWrapper.Caps.Codec_AC3Support)
                == CPC.Engines.ProgEngine.EnWrapper.Caps.Codec_AC3Support)
            {
                modes.Add(BaseTypes.EPlayerWay.EPW_Auto);
            }
            if (CPC.Customization.GlobalCPC.IsLibVlcPossible)
            {
                modes.Add(BaseTypes.EPlayerWay.EPW_UseVlc);
            }
            if (CPC.Customization.GlobalCPC.IsExternalPossible)
            {
                modes.Add(BaseTypes.EPlayerWay.EPW_UseExternal);
            }
            if (CPC.Customization.GlobalCPC.IsMPPlusPossible)
            {
                modes.Add(BaseTypes.EPlayerWay.EPW_UseMediaPlayer);
            }
            if (CPC.Customization.GlobalCPC.IsProgDVBEnginePossible)
            {
                modes.Add(BaseTypes.EPlayerWay.EPW_UseEngine);
            }
            if (CPC.Customization.GlobalCPC.IsSpDifPossible)
            {
                modes.Add(BaseTypes.EPlayerWay.EPW_UseSpDif);
            }
            if (CPC.PlatformDepended.PlatformDeviceInfo.IsMediaCodecsPossible())
            {
                modes.Add(BaseTypes.EPlayerWay.EPW_UseMediaCodec);
            }
            if (CPC.Customization.GlobalCPC.IsExoplayerPossible)
            {
                modes.Add(BaseTypes.EPlayerWay.EPW_UseExoPlayer);
            }

            // Array
            _Modes = modes.ToArray();

            CreateView(context);
            SetMinWidthID(ESetMinWidthIDParam.TextBoxWidth);
        }
        #endregion

        #region Public methods
        /// <summary>
        /// True when more than one way is offered. For example, with only VLC and external possible
        /// the length is 2 and this returns true, while a single entry or an empty list gives
        /// false.
        /// </summary>
        public bool IsMoreObe()
        {
            return _Modes.Length > 1;
        }

        /*
        ** Ac3PlaybackMode.cs
        **
        ** This mode for UI, without running.
        */
        public BaseTypes.EPlayerWay GetCurrentMode()
        {
            // Matching is by localized caption, so if two modes share a caption the first one in
            // _Modes wins. If no caption matches, including when _Modes is empty, the result is
            // EPW_Auto even if Auto was not offered.
            string cur = GetValueFromUI();
            foreach (var mode in _Modes)
            {
                if (GetModeCaption(mode) == cur)
                {
                    return mode;
                }
            }
            // Codec
            return BaseTypes.EPlayerWay.EPW_Auto;
        }

        public override void OnChanged(string cur)
        {
            // S/PDIF does not take effect at once: the view goes back to the caption of the stored
            // way and a confirmation box is shown. Only its OK callback, SpdifPcmOkEvent, selects
            // S/PDIF again.
            if (GetCurrentMode() == BaseTypes.EPlayerWay.EPW_UseSpDif)
            {
                SetValue(GetModeCaption(EnginesSettings.Ac3PlaybackWay));
                UIC.PopupDialogs.MessageBox.ShowMessageBox(g.GetString("Caption_Confirmation"), g.GetString("It is posibility to output AC3"), SpdifPcmOkEvent, _Context.OwnerAppWindow);
            }
        }

        /*
        ** Event from SPDIF and PCM
        */
        private void SpdifPcmOkEvent()
        {
            // Confirmation callback: puts the S/PDIF caption back into the view so that a later
            // OnOK stores it.
            SetValue(GetModeCaption(BaseTypes.EPlayerWay.EPW_UseSpDif));
        }

        public override UIC.DialogPanels.EApplyDialogResult OnOK()
        {
            // Nothing is written when the selection equals the stored way. Otherwise the setting
            // is updated and the caller is told the channel needs refreshing.
            if (GetCurrentMode() == EnginesSettings.Ac3PlaybackWay)
            {
                return UIC.DialogPanels.EApplyDialogResult.NoChanged;
            }
            EnginesSettings.Ac3PlaybackWay = GetCurrentMode();
            return UIC.DialogPanels.EApplyDialogResult.ChangedNeedRefreshChannel;
        }
        #endregion

        #region Private methods
        protected override string GetValue()
        {
            return GetModeCaption(EnginesSettings.Ac3PlaybackWay);
        }

        protected override string GetValueName()
        {
            return "Options_ac3Mode";
        }

        /// <summary>
        /// Reuses the h.264 playback-way string and replaces both spellings of h.264 with AC3, so
        /// the label follows that string's translation.
        /// </summary>
        protected override string GetCaption()
        {
            // Replace h.264
            return g.GetString("Playback way for h.264 channels").Replace("h.264", "AC3").Replace("H.264", "AC3");
        }

        /// <summary>
        /// Adds the captions of _Modes in order and sets current to the index the caption equal to
        /// currentValue will get; current is left as passed in when nothing matches.
        /// </summary>
        public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
        {
            foreach (var mode in _Modes)
            {
                string caption = GetModeCaption(mode);
                if (caption == currentValue)
                {
                    current = list.Count;
                }
                list.Add(caption);
            }
        }

        // Caption in list
        private static string GetModeCaption(BaseTypes.EPlayerWay m)
        {
            // Check _Modes
            switch (m)
            {
                // Auto and S/PDIF get labels specific to this box; every other way uses the shared
                // playback-mode caption with an undefined codec class.
                case BaseTypes.EPlayerWay.EPW_Auto:
                    return g.GetString("As usual");
                case BaseTypes.EPlayerWay.EPW_UseSpDif:
                    return g.GetString("Output SPDIF as PCM");
            }
            return CPC.Engines.PlaybackModesConsts.GetPlaybackModeCaption(m, EChannelCodecClass.Undefined, false);
        }
        #endregion
    }
}
