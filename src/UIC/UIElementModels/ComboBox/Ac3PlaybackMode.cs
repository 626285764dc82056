/*
 * Shows a combo box for choosing how AC3 audio is played. The choices are built once in the
 * constructor from engine codec capabilities and platform flags. The selection is matched back to
 * a mode by comparing localized captions, and the stored setting changes only when OnOK runs.
 * Choosing the SPDIF mode needs a confirmation message box first; the new value is applied only
 * from that box's OK callback.
 */
using System;
using System.Collections.Generic;
using System.Text;

using CPC.Engines;
using CPC.Engines.Settings;
using static CPC.Loc;
using UIC.DialogPanels;

namespace UIC.UIElementModels.ComboBox
{
    class Ac3PlaybackMode : BaseModel
    {
        /// <summary>
        /// Holds the modes offered in the popup, in display order. The constructor replaces this
        /// one-element placeholder, so only the filled array is ever read.
        /// </summary>
        BaseTypes.EPlayerWay[] _Modes = new BaseTypes.EPlayerWay[1];

        public Ac3PlaybackMode(BaseDlgPanel context)
            : base(context)
        {
            List<BaseTypes.EPlayerWay> allModes = new List<BaseTypes.EPlayerWay>();

            // The Default mode is offered only when the engine reports the FFmpeg AC3 codec
            // capability bit. Each later flag adds one more mode, in this fixed order.
            if ((UIC.Helpers.ShortFunctions.GetEngineCodecsCaps() & CPC.Engines.ProgEngine.IEnginePlatformApi.EEngineCodecsCaps.FFmpegAC3) == CPC.Engines.ProgEngine.IEnginePlatformApi.EEngineCodecsCaps.FFmpegAC3)
            {
                allModes.Add(BaseTypes.EPlayerWay.Default);
            }

            if (CPC.Customization.GlobalCPC.IsLibVlcPossible)
                allModes.Add(BaseTypes.EPlayerWay.LibVLC);

            if (CPC.Customization.GlobalCPC.IsExternalPossible)
                allModes.Add(BaseTypes.EPlayerWay.External);

            if (CPC.Customization.GlobalCPC.IsMPPlusPossible)
                allModes.Add(BaseTypes.EPlayerWay.MediaPlayer);

            if (CPC.Customization.GlobalCPC.IsProgDVBEnginePossible)
                allModes.Add(BaseTypes.EPlayerWay.MPlusPlus);

            if (CPC.Customization.GlobalCPC.IsSpDifPossible)
                allModes.Add(BaseTypes.EPlayerWay.SpDif);

            if (CPC.PlatformDepended.PlatformDeviceInfo.IsMediaCodecsPossible())
                allModes.Add(BaseTypes.EPlayerWay.MediaCodecs);

            if (CPC.Customization.GlobalCPC.IsExoplayerPossible)
                allModes.Add(BaseTypes.EPlayerWay.Exoplayer);

            _Modes = allModes.ToArray();

            CreateView(context);
            SetMinWidthID(ESetMinWidthIDParam.TextBoxWidth);
        }

        /// <summary>
        /// Returns true when there is a real choice to make, meaning at least two modes are
        /// available.
        /// </summary>
        public bool IsMoreObe()
        {
            return _Modes.Length > 1;
        }

        public BaseTypes.EPlayerWay GetCurrentMode()
        {
            // The UI stores captions rather than enum values, so the mode is found by matching the
            // caption against each offered mode. If nothing matches, Default is returned, even
            // when Default is not in the offered list.
            string v = GetValueFromUI();
            foreach (BaseTypes.EPlayerWay t in _Modes)
            {
                if (GetModeCaption(t) == v)
                    return t;
            }

            return BaseTypes.EPlayerWay.Default;
        }

        public override void OnChanged(string v)
        {
            // Picking SPDIF puts the combo back to the stored setting's caption right away. SPDIF
            // is set again only if the user confirms in the message box.
            if (GetCurrentMode() == BaseTypes.EPlayerWay.SpDif)
            {
                SetValue(GetModeCaption(EnginesSettings.Ac3PlaybackWay));

                UIC.PopupDialogs.MessageBox.ShowMessageBox(g.GetString("Caption_Confirmation"),
                        g.GetString("It is posibility to output AC3"),
                        this.SpdifPcmOkEvent, _Context.OwnerAppWindow);
            }
        }

        void SpdifPcmOkEvent()
        {
            SetValue(GetModeCaption(BaseTypes.EPlayerWay.SpDif));
        }

        public override EApplyDialogResult OnOK()
        {
            BaseTypes.EPlayerWay cur = GetCurrentMode();

            // Writes nothing and does not ask for a channel refresh when the selection equals the
            // stored setting.
            if (cur == EnginesSettings.Ac3PlaybackWay)
                return EApplyDialogResult.NoChanged;

            EnginesSettings.Ac3PlaybackWay = GetCurrentMode();
            return EApplyDialogResult.ChangedNeedRefreshChannel;
        }

        protected override string GetValue()
        {
            return GetModeCaption(EnginesSettings.Ac3PlaybackWay);
        }

        protected override string GetValueName()
        {
            return "Options_" + "ac3Mode";
        }

        protected override string GetCaption()
        {
            // Reuses the localized H.264 caption and swaps in AC3 for both casings. For example,
            // "Playback way for h.264 channels" becomes "Playback way for AC3 channels".
            return g.GetString("Playback way for h.264 channels").Replace("h.264", "AC3").Replace("H.264", "AC3");
        }

        public override void OpenPopupMenuHelper(string currentValue, System.Collections.Generic.List<string> list, ref int current)
        {
            foreach (BaseTypes.EPlayerWay m in _Modes)
            {
                string caption = GetModeCaption(m);
                // Because current is taken before Add, it is the index the matching caption is
                // about to get. If no caption matches, current keeps the caller's value.
                if (caption == currentValue)
                    current = list.Count;
                list.Add(caption);
            }
        }

        private static string GetModeCaption(BaseTypes.EPlayerWay m)
        {
            // Only Default and SpDif get captions specific to this dialog. Every other mode uses
            // the shared playback-mode caption.
            switch (m)
            {
                case BaseTypes.EPlayerWay.Default:
                    return g.GetString(@"As usual");
                case BaseTypes.EPlayerWay.SpDif:
                    return g.GetString(@"Output SPDIF as PCM");

            }
            return CPC.Engines.PlaybackModesConsts.GetPlaybackModeCaption(m);
        }
    }
}
