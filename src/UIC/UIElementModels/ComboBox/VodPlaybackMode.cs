/*
 * Builds the list of engines that can play VOD from platform capability flags, shows them by
 * caption in a drop-down, and on OK writes the chosen one to the global VOD setting. The mode list
 * is fixed once in the constructor. GetModeCaption supplies the text for the saved value, the menu
 * entries and the reverse lookup in GetCurrentMode, so a mode is found from the UI text only by
 * matching captions. OnOK compares the UI choice with the saved setting and asks for a channel
 * refresh only when they differ.
 */
using System.Collections.Generic;
using System.Text;

using CPC.Engines;
using CPC.Engines.Settings;
using static CPC.Loc;
using static CPC.PlatformDepended;
using UIC.DialogPanels;

namespace UIC.UIElementModels.ComboBox
{
    /// <summary>
    /// VOD playback engine picker; the saved value is global, not per channel.
    /// </summary>
    class VodPlaybackMode : BaseModel
    {
        /// <summary>
        /// Replaced in the constructor by the built list, which is empty when no capability flag is
        /// set; the menu then has no entries and GetCurrentMode returns FFMpeg.
        /// </summary>
        BaseTypes.EPlayerWay[] _Modes = new BaseTypes.EPlayerWay[] { BaseTypes.EPlayerWay.MediaPlayer};

        /// <summary>
        /// The property is evaluated on each read, so the constructor and GetModeCaption apply the
        /// same platform test.
        /// </summary>
        static bool IsWin32 {
            get { return CPC.Customization.GlobalCPC.IsWin32WindowsCpcPlatform; }
        }

        public VodPlaybackMode(BaseDlgPanel PanelList)
            : base(PanelList)
        {
            List<BaseTypes.EPlayerWay> allModes = new List<BaseTypes.EPlayerWay>();

            // ProgDVB is offered on Win32 and FFMpeg elsewhere, each only when available.
            if(IsWin32)
            {
                if (CPC.Customization.GlobalCPC.IsProgDVBEnginePossible)
                    allModes.Add(BaseTypes.EPlayerWay.ProgDVB);
            }
            else
            {
                if (CPC.Customization.GlobalCPC.IsFFMpegPossible)
                {
                    allModes.Add(BaseTypes.EPlayerWay.FFMpeg);
                }
            }

            // Additions run in a fixed order, which becomes the menu order; for example, a
            // non-Win32 build with FFMpeg, LibVLC and MediaPlayer possible lists FFMpeg, LibVLC,
            // MediaPlayer.
            if (CPC.Customization.GlobalCPC.IsLibVlcPossible)
                allModes.Add(BaseTypes.EPlayerWay.LibVLC);

            if (CPC.Customization.GlobalCPC.IsFFMpegHardwarePossible)
                allModes.Add(BaseTypes.EPlayerWay.FFMpegHardware);

            if (CPC.Customization.GlobalCPC.IsVideoToolboxPossible)
                allModes.Add(BaseTypes.EPlayerWay.FFMpeg_HW1);

            if (CPC.Customization.GlobalCPC.IsExoplayerPossible)
                allModes.Add(BaseTypes.EPlayerWay.Exoplayer);

            if (CPC.Customization.GlobalCPC.IsMediaPlayerPossible)
                allModes.Add(BaseTypes.EPlayerWay.MediaPlayer);

            if (CPC.Customization.GlobalCPC.IsExternalPossible)
                allModes.Add(BaseTypes.EPlayerWay.External);

            if (CPC.PlatformDepended.PlatformDeviceInfo.IsMediaCodecsPossible())
            {
                // This list is empty, so this branch adds no modes.
                List<BaseTypes.EPlayerWay> mediacodecs = new List<BaseTypes.EPlayerWay>();
                allModes.AddRange(mediacodecs);
            }

            _Modes = allModes.ToArray();

            CreateView(PanelList);
            SetMinWidthID(ESetMinWidthIDParam.TextBoxWidth);
        }

        public BaseTypes.EPlayerWay GetCurrentMode()
        {
            string v = GetValueFromUI();
            foreach (BaseTypes.EPlayerWay t in _Modes)
            {
                if (GetModeCaption(t) == v)
                    return t;
            }

            // Text that matches no mode falls back to FFMpeg, even when FFMpeg is not in the list.
            return BaseTypes.EPlayerWay.FFMpeg;
        }

        public override EApplyDialogResult OnOK()
        {
            // Both calls parse the same UI text, so the comparison and the stored value agree.
            if (EnginesSettings.VodPlaybackWay == GetCurrentMode())
                return EApplyDialogResult.NoChanged;
            
            EnginesSettings.VodPlaybackWay = GetCurrentMode();

            // Clears any forced way on the current playback so the refreshed channel uses the new
            // VOD setting.
            SetChannelParams ca = CurrentChannelStore.CurrentPlaybackChannelParams;
            if(ca != null)
            {
                // A null store entry means nothing is playing, and only the setting is changed.
                ca.ForcePlaybackWay = BaseTypes.EPlayerWay.Default;
            }

            return EApplyDialogResult.ChangedNeedRefreshChannel;
        }

        protected override string GetValue()
        {
            return GetModeCaption(EnginesSettings.VodPlaybackWay);
        }

        protected override string GetValueName()
        {
            return "Options_" + "Vod";
        }

        protected override string GetCaption()
        {
            return g.GetString(@"Playback way for VOD");
        }

        protected override string GetToolTip()
        {
            return g.GetString(@"VOD tooltip");
        }

        /// <summary>
        /// current keeps the value it came in with when no caption equals currentValue, as with a
        /// saved mode that this platform does not offer.
        /// </summary>
        public override void OpenPopupMenuHelper(string currentValue, System.Collections.Generic.List<string> list, ref int current)
        {
            foreach (BaseTypes.EPlayerWay m in _Modes)
            {
                string caption = GetModeCaption(m);
                // current is set before the Add, so list.Count is the index the caption is about
                // to take.
                if (caption == currentValue)
                    current = list.Count;
                list.Add(caption);
            }
        }

        private static string GetModeCaption(BaseTypes.EPlayerWay m)
        {
            // On Win32 the ProgDVB entry shows the engine caption rather than the playback mode
            // caption.
            if(IsWin32 && m == BaseTypes.EPlayerWay.ProgDVB)
                return CPC.Engines.PlaybackModesConsts.GetEngineCaption(EnginesSettings.EEngine.ProgDVB);
            
            return CPC.Engines.PlaybackModesConsts.GetPlaybackModeCaption(m);
        }
    }
}
