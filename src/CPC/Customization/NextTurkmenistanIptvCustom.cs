/*
 * Customizes the app for a set of set-top devices recognized from the OS description text. The
 * constructor installs a nested engine customization as CpcEnginesCustomManager.Current, and the
 * UI overrides read it back through a cast, so both halves share one device-type cache. Helper
 * closes the app without a dialog when the OS text matches none of the allowed device markers. The
 * nested class picks deinterlacing, engine, decoder and player-way defaults, and on its first
 * deinterlace query it writes the deinterlace settings directly for one device type.
 */
using System;
using System.Text;
using BaseTypes;
using CPC.Engines.Settings;
using ProvidersEngine;
using UIC;
using UIC.Actions;
using UIC.OptionsElements;
using UIC.PopupDialogs;
using static UIC.Actions.ActionsManager;

namespace CPC.Customization
{
    internal class NextTurkmenistanIptvCustom : TurkmenistanBaseCustom
    {
        public NextTurkmenistanIptvCustom()
        {
            // Must stay in the constructor: GetDefault_GuideKey casts Current back to
            // NextTurkmenistanIptvCustomCPC and would throw if Current held another type.
            CpcEnginesCustomManager.Current = new NextTurkmenistanIptvCustomCPC();
        }

        public override EpgGridSettings.EGuideMode GetDefault_EpgGridMode() { return EpgGridSettings.EGuideMode.List; }

        /// <summary>
        /// Overrides six boolean defaults, one of them to false; every other value comes from
        /// TurkmenistanBaseCustom.
        /// </summary>
        public override bool GetDefault_BoolValue(EBool v)
        {
            switch (v)
            {
                case EBool.HighVisibleColorScheme: return true;
                case EBool.ChannelListOnFirstTap: return true;
                case EBool.DefaultCyclicMoving: return true;
                case EBool.LeftKeyForBack: return false;
                case EBool.NoExitFromWaitingOfChannelListUpdatePage: return true;
                case EBool.AlwaysToShowTime: return true;
            }
            return base.GetDefault_BoolValue(v);
        }

        /// <summary>
        /// Hides three OSD pieces plus AllOptions; every other flag falls through to the base
        /// class.
        /// </summary>
        public override bool IsHide(EHideFlags f)
        {
            switch (f)
            {
                case EHideFlags.TrafficGraphInOSDChannelInfo:
                case EHideFlags.ChannelFormatInOSDChannelInfo:
                case EHideFlags.OSDIndicators:
                    return true;
                case EHideFlags.AllOptions:return true;
            }
            return base.IsHide(f);
        }

        public override int GetDefault_FontSize() { return 105; }

        public override UIC.Options.EColorScheme GetDefault_ColorScheme() { return UIC.Options.EColorScheme.Grey; }

        public override EAction GetDefault_LongPressOnTVAction()
        {
            return EAction.ChannelList;
        }

        /// <summary>
        /// Picks the guide key from the shared device type: Dvr for XCRUISER, Menu for X98mini and
        /// DroidlogicNEXT, and Num0 for every other type.
        /// </summary>
        public override MyKeycode GetDefault_GuideKey()
        {
            switch (((NextTurkmenistanIptvCustomCPC)CpcEnginesCustomManager.Current).GetDeviceType())
            {
                case EDeviceType.XCRUISER: return MyKeycode.Dvr;
                case EDeviceType.X98mini:
                case EDeviceType.DroidlogicNEXT:
                    // Before handing Menu to the guide, looks up whatever action already answers
                    // to the Menu keycode and, if one exists, rebinds it with Unknown keycodes and
                    // an empty string.
                    BaseAction mA = ActionsManager._m.FindActionByKeycode(MyKeycode.Menu);
                    if (mA != null) mA.SetBindUserKey(MyKeycode.Unknown, MyKeycode.Unknown, "");
                    return MyKeycode.Menu;
            }
            return MyKeycode.Num0;
        }

        public override UIC.Options.ELeftRightActions GetDefault_LeftRightActions()
        {
            return UIC.Options.ELeftRightActions.Timeshift;
        }
        
        /// <summary>
        /// Builds the OS description text and searches it with case-sensitive IndexOf. If none of
        /// the six markers and neither XCRUISER spelling appears, the app is closed.
        /// </summary>
        protected override void Helper()
        {
            StringBuilder stringBuilder = new StringBuilder();
            CPC.PlatformDepended.PlatformDeviceInfo.AddOSInfo(stringBuilder, true);
            string deviceInfo = stringBuilder.ToString();
            bool bXCRUISER = (deviceInfo.IndexOf("XCRUISER - XDSR") >= 0) || (deviceInfo.IndexOf("XCRUISER-XDSR") >= 0);
            if (deviceInfo.IndexOf("google - NEXT IpT") < 0 &&
                deviceInfo.IndexOf("Droidlogic - NEXT") < 0 &&
                deviceInfo.IndexOf("Droidlogic - atvX") < 0 &&
                deviceInfo.IndexOf("Xiaomi - TX3MINI") < 0 &&
                deviceInfo.IndexOf("Droidlogic - X98mini") < 0 &&
                deviceInfo.IndexOf("Rockchip - NEXT") < 0 &&
                !bXCRUISER)
            {
                // The flag is set first so it is already in place when RaiseClosingApp starts the
                // shutdown.
                MessageBox._bForceCloseWithoutDialog = true;
                CPC.PlatformDepended.Application.RaiseClosingApp();
            }
        }

        /// <summary>
        /// Device types derived from the OS text. Unknow marks a type not yet probed, and
        /// GetDeviceType never stores it as a result.
        /// </summary>
        public enum EDeviceType
        {
            Unknow,
            XCRUISER,
            Rockchip,
            Other,
            X98mini,
            DroidlogicNEXT,
            NextIpT
        }

        public class NextTurkmenistanIptvCustomCPC:CpcEnginesBaseCustom
        {
            /// <summary>
            /// Cache for GetDeviceType. It starts as Unknow, so the first call probes the OS text.
            /// </summary>
            public EDeviceType _DeviceType = EDeviceType.Unknow;
            private bool _bInited = false;
            /// <summary>
            /// Probes the OS text in a fixed order, so a text matching several markers gets the
            /// first type: NextIpT, X98mini, DroidlogicNEXT, then XCRUISER, Rockchip, Other. The
            /// first three are returned without being stored, so for those devices every call
            /// rebuilds and searches the OS text. Only the last three outcomes are cached in
            /// _DeviceType.
            /// </summary>
            public EDeviceType GetDeviceType()
            {
                if (_DeviceType == EDeviceType.Unknow)
                {
                    StringBuilder sb = new StringBuilder();
                    CPC.PlatformDepended.PlatformDeviceInfo.AddOSInfo(sb, true);
                    string deviceInfo = sb.ToString();
                    if (deviceInfo.IndexOf("google - NEXT IpT") >= 0) return EDeviceType.NextIpT;
                    if (deviceInfo.IndexOf("Droidlogic - X98mini") >= 0) return EDeviceType.X98mini;
                    if (deviceInfo.IndexOf("Droidlogic - NEXT") >= 0) return EDeviceType.DroidlogicNEXT;
                    if ((deviceInfo.IndexOf("XCRUISER - XDSR") >= 0) || (deviceInfo.IndexOf("XCRUISER-XDSR") >= 0)) _DeviceType = EDeviceType.XCRUISER;
                    else if (deviceInfo.IndexOf("Rockchip - NEXT") >= 0) _DeviceType = EDeviceType.Rockchip;
                    else _DeviceType = EDeviceType.Other;
                }
                return _DeviceType;
            }

            /// <summary>
            /// Runs its body once per instance. _bInited is set before the body because the body
            /// calls GetDefault_Deinterlace_Mpeg2 and GetDefault_Deinterlace_H264, which call
            /// TryInit again; with the flag already set, those nested calls return at once instead
            /// of recursing.
            /// </summary>
            private void TryInit()
            {
                if (!_bInited)
                {
                    _bInited = true;
                    if(GetDeviceType()== EDeviceType.DroidlogicNEXT)
                    {
                        // Only for DroidlogicNEXT are the stored engine settings overwritten, both
                        // with RecommendedForBest1080i from the getters below.
                        CPC.Engines.Settings.EnginesSettings.DeinterlaceOfMpeg2 = GetDefault_Deinterlace_Mpeg2();
                        CPC.Engines.Settings.EnginesSettings.bDeinterlaceOfH264 = GetDefault_Deinterlace_H264();
                    }
                }
            }

            /// <summary>
            /// Turns buffering progress off and forced enabling on invalid points on; other values
            /// come from CpcEnginesBaseCustom.
            /// </summary>
            public override bool GetDefault_BoolValue(ECpcBool v)
            {
                switch (v)
                {
                    case ECpcBool.ShowBufferingProgress: return false;
                    case ECpcBool.ForceEnableOnInvalidPoints: return true;
                }
                return base.GetDefault_BoolValue(v);
            }

            /// <summary>
            /// Only the Rockchip type gets GstAmlSmart; every other type keeps the base engine.
            /// </summary>
            public override EnginesSettings.EEngine GetDefault_Engine() { return this.GetDeviceType() == EDeviceType.Rockchip ? EnginesSettings.EEngine.GstAmlSmart : base.GetDefault_Engine(); }
            /// <summary>
            /// Calls TryInit first, so the first deinterlace query of either kind may also write
            /// EnginesSettings. DroidlogicNEXT, NextIpT and XCRUISER get RecommendedForBest1080i,
            /// and the rest fall back to the base; the H.264 getter below follows the same rule.
            /// </summary>
            public override EnginesSettings.EDeinterlaceMode GetDefault_Deinterlace_Mpeg2()
            {
                TryInit();
                if (this.GetDeviceType() == EDeviceType.DroidlogicNEXT) return EnginesSettings.EDeinterlaceMode.RecommendedForBest1080i;
                if (this.GetDeviceType() == EDeviceType.NextIpT) return EnginesSettings.EDeinterlaceMode.RecommendedForBest1080i;
                if (this.GetDeviceType() == EDeviceType.XCRUISER) return EnginesSettings.EDeinterlaceMode.RecommendedForBest1080i;
                return base.GetDefault_Deinterlace_Mpeg2();
            }
            public override EnginesSettings.EDeinterlaceMode GetDefault_Deinterlace_H264()
            {
                TryInit();
                if (this.GetDeviceType() == EDeviceType.DroidlogicNEXT) return EnginesSettings.EDeinterlaceMode.RecommendedForBest1080i;
                if (this.GetDeviceType() == EDeviceType.NextIpT) return EnginesSettings.EDeinterlaceMode.RecommendedForBest1080i;
                if (this.GetDeviceType() == EDeviceType.XCRUISER) return EnginesSettings.EDeinterlaceMode.RecommendedForBest1080i;
                return base.GetDefault_Deinterlace_H264();
            }

            /// <summary>
            /// Sets codec through the ref parameter and returns the player way for a codec class.
            /// With mDeviceType as set here, the first switch writes the awesome2 AVC decoder name
            /// and the codec-class switch takes its DroidlogicNEXT branches. For example,
            /// CC_HD_h264 gives BrowserHybrid2, CC_SD_mpeg2 gives BrowserHybridExtended and
            /// CC_HD_hevc gives BrowserHybrid.
            /// </summary>
            public override EPlayerWay GetDefault_PlaybackWay(EChannelCodecClass id, ref string codec)
            {
                EDeviceType mDeviceType = EDeviceType.DroidlogicNEXT;
                switch (mDeviceType)
                {
                    case EDeviceType.DroidlogicNEXT: codec = "OMX.amlogic.avc.decoder.awesome2"; break;
                    case EDeviceType.XCRUISER: codec = "OMX.hisi.video.decoder.avc"; break;
                    case EDeviceType.Rockchip: codec = "OMX.rk.video_decoder.avc"; break;
                    case EDeviceType.Unknow:
                    case EDeviceType.Other: codec = "OMX.amlogic.avc.decoder.awesome"; break;
                    case EDeviceType.X98mini: codec = "OMX.amlogic.avc.decoder.awesome2"; break;
                }
                // Codec classes without a case here fall through to the base result, and the base
                // receives by ref the codec name already chosen above.
                switch (id)
                {
                    case EChannelCodecClass.CC_SD_mpeg2:
                        switch (mDeviceType)
                        {
                            case EDeviceType.DroidlogicNEXT: return EPlayerWay.BrowserHybridExtended;
                            case EDeviceType.Rockchip:    return EPlayerWay.BrowserHybrid3;
                            default: return EPlayerWay.BrowserHybridExtended;
                        }
                    case EChannelCodecClass.CC_HD_h264:
                        switch (mDeviceType)
                        {
                            case EDeviceType.DroidlogicNEXT: return EPlayerWay.BrowserHybrid2;
                            case EDeviceType.Rockchip: return EPlayerWay.BrowserHybrid2;
                            default: return EPlayerWay.BrowserHybridExtended;
                        }
                        break;
                    case EChannelCodecClass.CC_HD_hevc:
                        switch (mDeviceType)
                        {
                            case EDeviceType.DroidlogicNEXT: return EPlayerWay.BrowserHybrid;
                            case EDeviceType.Rockchip: return EPlayerWay.BrowserHybrid3;
                            default: return base.GetDefault_PlaybackWay(id, ref codec);
                        }
                    case EChannelCodecClass.CC_SD_h264:
                        switch (mDeviceType)
                        {
                            case EDeviceType.DroidlogicNEXT: return EPlayerWay.BrowserHybrid;
                            case EDeviceType.Rockchip: return EPlayerWay.BrowserHybrid2;
                            default: return EPlayerWay.BrowserHybridExtended;
                        }
                        break;
                }
                return base.GetDefault_PlaybackWay(id, ref codec);
            }            
        }
    }
}
