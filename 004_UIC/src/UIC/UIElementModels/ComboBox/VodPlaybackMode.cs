/*
 * Combo box model for the VOD playback way. The constructor builds _Modes from platform capability
 * flags in a fixed priority order, offering the native engine on Win32 and FFmpeg elsewhere, and
 * the view shows them as captions from GetModeCaption. GetCurrentMode turns the shown caption back
 * into a mode. OnOK saves it to EnginesSettings.VodPlaybackWay and resets any forced way on the
 * current channel to Auto.
 */
using CPC.Customization;
using CPC.Loc;
using System.Collections.Generic;

namespace UIC.UIElementModels.ComboBox
{
    class VodPlaybackMode : BaseModel
    {
        /// <summary>
        /// Read on each access, so the constructor and GetModeCaption both follow the current
        /// platform flag.
        /// </summary>
        private static bool IsWin32
        {
            get
            {
                return GlobalCPC.IsWin32WindowsCpcPlatform;
            }
        }

        /// <summary>
        /// Initial list, always replaced by the list the constructor builds.
        /// </summary>
        BaseTypes.EPlayerWay[] _Modes = new BaseTypes.EPlayerWay[] { 
            BaseTypes.EPlayerWay.EPW_UseMediaPlayer
        };

        #region Constructor
        public VodPlaybackMode(UIC.DialogPanels.BaseDlgPanel PanelList)
            : base(PanelList)
        {
            // First piority
            List<BaseTypes.EPlayerWay> modes = new List<BaseTypes.EPlayerWay>();

            // EPW_UseWin32Engine and EPW_UseFFMpeg never appear together: Win32 can only get the
            // engine entry, and other platforms can only get FFmpeg, each when its flag allows it.
            if (IsWin32)
            {
                if (CPC.Customization.GlobalCPC.IsProgDVBEnginePossible)
                {
                    modes.Add(BaseTypes.EPlayerWay.EPW_UseWin32Engine);
                }
            }
            else
            {
                if (CPC.Customization.GlobalCPC.IsFFMpegPossible)
                {
                    modes.Add(BaseTypes.EPlayerWay.EPW_UseFFMpeg);
                }
            }
            if (CPC.Customization.GlobalCPC.IsLibVlcPossible)
            {
                modes.Add(BaseTypes.EPlayerWay.EPW_UseVlc);
            }
            if (CPC.Customization.GlobalCPC.IsFFMpegHardwarePossible)
            {
                modes.Add(BaseTypes.EPlayerWay.EPW_UseHardwareFFMpeg);
            }
            if (CPC.Customization.GlobalCPC.IsVideoToolboxPossible)
            {
                modes.Add(BaseTypes.EPlayerWay.EPW_UseVideoToolbox);
            }
            if (CPC.Customization.GlobalCPC.IsExoplayerPossible)
            {
                modes.Add(BaseTypes.EPlayerWay.EPW_UseExoPlayer);
            }
            if (CPC.Customization.GlobalCPC.IsMediaPlayerPossible)
            {
                modes.Add(BaseTypes.EPlayerWay.EPW_UseMediaPlayer);
            }
            if (CPC.Customization.GlobalCPC.IsExternalPossible)
            {
                modes.Add(BaseTypes.EPlayerWay.EPW_UseExternal);
            }
            if (CPC.PlatformDepended.PlatformDeviceInfo.IsMediaCodecsPossible())
            {
                List<BaseTypes.EPlayerWay> toAdd = new List<BaseTypes.EPlayerWay>();
                modes.AddRange(toAdd);
            }
            // Array
            _Modes = modes.ToArray();
            // build view
            CreateView(PanelList);
            SetMinWidthID(ESetMinWidthIDParam.TextBoxWidth);
        }
        #endregion

        #region Public methods
        /*
        ** VodPlaybackMode.cs
        **
        ** This mode for UI, without running.
        */
        public BaseTypes.EPlayerWay GetCurrentMode()
        {
            // Unknown or empty captions fall back to EPW_UseFFMpeg, even on Win32, where that mode
            // is never in _Modes.
            string cur = GetValueFromUI();
            foreach (var mode in _Modes)
            {
                if (GetModeCaption(mode) == cur)
                {
                    return mode;
                }
            }
            // Codec
            return BaseTypes.EPlayerWay.EPW_UseFFMpeg;
        }

        public override UIC.DialogPanels.EApplyDialogResult OnOK()
        {
            // GetCurrentMode is called twice, and both calls read the same view caption, so the
            // compared value is the one stored.
            if (CPC.Engines.Settings.EnginesSettings.VodPlaybackWay == GetCurrentMode())
            {
                return UIC.DialogPanels.EApplyDialogResult.NoChanged;
            }
            CPC.Engines.Settings.EnginesSettings.VodPlaybackWay = GetCurrentMode();

            // Set any playback next time in player context everywhere
            CPC.Engines.SetChannelParams info = CPC.Engines.CurrentChannelStore.CurrentPlaybackChannelParams;
            // Only the channel now being played has its ForcePlaybackWay reset to EPW_Auto; when
            // there are no current channel params, nothing else is reset.
            if (info != null)
            {
                info.ForcePlaybackWay = BaseTypes.EPlayerWay.EPW_Auto;
            }
            return UIC.DialogPanels.EApplyDialogResult.ChangedNeedRefreshChannel;
        }
        #endregion

        #region Private methods
        protected override string GetValue()
        {
            return GetModeCaption(CPC.Engines.Settings.EnginesSettings.VodPlaybackWay);
        }

        protected override string GetValueName()
        {
            return "Options_Vod";
        }

        protected override string GetCaption()
        {
            return g.GetString("Playback way for VOD");
        }

        protected override string GetToolTip()
        {
            return g.GetString("VOD tooltip");
        }

        /// <summary>
        /// Same popup filling as the other mode boxes: captions in _Modes order, and current stays
        /// as passed in when no caption equals currentValue.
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
            // Win32 only
            if (IsWin32)
            {
                // On Win32 the engine entry takes the engine's name from GetEngineCaption. Every
                // other mode, and the engine entry off Win32, uses the shared playback-mode
                // caption with an undefined codec class.
                if (m == BaseTypes.EPlayerWay.EPW_UseWin32Engine)
                {
                    return CPC.Engines.PlaybackModesConsts.GetEngineCaption(CPC.Engines.Settings.EnginesSettings.EEngine.Win32ProgDVBEngine);
                }
            }
            // General
            return CPC.Engines.PlaybackModesConsts.GetPlaybackModeCaption(m, CPC.Engines.Settings.EChannelCodecClass.Undefined, false);
        }
        #endregion
    }
}
