/*
 * Brand customization for a set of Android set-top boxes, recognised by markers in the OS info
 * text. The constructor installs a nested engine customizer as CpcEnginesCustomManager.Current.
 * That object detects the box type and picks the engine, deinterlacing and decoder defaults. The
 * outer class sets the UI defaults and reads the detected type back through Current to choose the
 * guide key, so the constructor must run before GetDefault_GuideKey. Helper closes the app without
 * a dialog when the OS info matches none of its known boxes.
 */
using System;
using System.Collections.Generic;
using CPC.Actions;
using CPC.Engines;
using CPC.Engines.Settings;
using CPC.Options;
using CPC.PlatformDepended;
using UIC.Actions;
using static UIC.Options;
using UIC.OptionsElements;
using UIC.PopupDialogs;

namespace CPC.Customization
{
    class NextTurkmenistanIptvCustom : TurkmenistanBaseCustom
    {
        public NextTurkmenistanIptvCustom()
        {
            CpcEnginesCustomManager.Current = new NextTurkmenistanIptvCustomCPC();
        }

        /// <summary>
        /// Unknow (0) is the field's default value and means detection has not settled yet.
        /// </summary>
        public enum EDeviceType
        {
            Unknow = 0,
            XCRUISER = 1,
            Rockchip = 2,
            Other = 3,
            X98mini = 4,
            DroidlogicNEXT = 5,
            NextIpT = 6
        }

        public class NextTurkmenistanIptvCustomCPC : CpcEnginesBaseCustom
        {
            /// <summary>
            /// Public, so setting it from outside to anything but Unknow skips detection entirely.
            /// </summary>
            public EDeviceType _DeviceType;
            /// <summary>
            /// Set by TryInit so the write into EnginesSettings happens at most once per instance.
            /// </summary>
            bool _bInited;

            /// <summary>
            /// Detects the box by searching the OS info text for the vendor and model markers
            /// below, case-sensitively and in this order.
            /// </summary>
            public EDeviceType GetDeviceType()
            {
                if(_DeviceType == EDeviceType.Unknow)
                {
                    var sb = new System.Text.StringBuilder();
                    PlatformDeviceInfo.AddOSInfo(sb, true);
                    var a = sb.ToString();

                    // NextIpT, X98mini and DroidlogicNEXT are returned without being stored, so
                    // each call on these boxes rebuilds and searches the OS info text again.
                    if (a.IndexOf("google - NEXT IpT") >= 0)
                    {
                        return EDeviceType.NextIpT;
                    }
                    if (a.IndexOf("Droidlogic - X98mini") >= 0)
                    {
                        return EDeviceType.X98mini;
                    }
                    if (a.IndexOf("Droidlogic - NEXT") >= 0)
                    {
                        return EDeviceType.DroidlogicNEXT;
                    }
                    // Both spacings of the XCRUISER marker are accepted, and this result is cached
                    // in _DeviceType.
                    if (a.IndexOf("XCRUISER - XDSR") >= 0 || a.IndexOf("XCRUISER-XDSR") >= 0)
                    {
                        _DeviceType = EDeviceType.XCRUISER;
                        return _DeviceType;
                    }
                    if (a.IndexOf("Rockchip - NEXT") >= 0)
                    {
                        _DeviceType = EDeviceType.Rockchip;
                        return _DeviceType;
                    }
                    // No marker matched: Other is cached so later calls skip the search.
                    _DeviceType = EDeviceType.Other;
                }
                return _DeviceType;
            }

            /// <summary>
            /// Runs once per instance; on DroidlogicNEXT it copies the deinterlace defaults into
            /// the live EnginesSettings.
            /// </summary>
            void TryInit()
            {
                if(_bInited == false)
                {
                    // The flag is set before the GetDefault_Deinterlace methods are called,
                    // because they call TryInit themselves; setting it afterwards would recurse
                    // without end.
                    _bInited = true;
                    var et = GetDeviceType();
                    if (et == EDeviceType.DroidlogicNEXT)
                    {
                        // On this box both getters return VPP, so VPP is stored for MPEG-2 and for
                        // H.264.
                        EnginesSettings.DeinterlaceOfMpeg2 = GetDefault_Deinterlace_Mpeg2();
                        EnginesSettings.bDeinterlaceOfH264 = GetDefault_Deinterlace_H264();
                    }
                }
            }

            /// <summary>
            /// Turns multi-DNS off for the IPTV provider and marks YouTube VP9 as supported; any
            /// other flag comes from the base class.
            /// </summary>
            public override bool GetDefault_BoolValue(ECpcBool v)
            {
                switch (v)
                {
                    case ECpcBool.IptvProvider_UseMultiDns:
                        return false;
                    case ECpcBool.Engine_IsYoutubeSupportVP9:
                        return true;
                    default:
                        return base.GetDefault_BoolValue(v);
                }
            }

            /// <summary>
            /// Only Rockchip boxes default to GStreamer; every other type keeps the base engine.
            /// </summary>
            public override EnginesSettings.EEngine GetDefault_Engine()
            {
                if (GetDeviceType() == EDeviceType.Rockchip)
                    return EnginesSettings.EEngine.GStreamer;
                return base.GetDefault_Engine();
            }

            /// <summary>
            /// TryInit runs first, so on DroidlogicNEXT the first request for a default also writes
            /// it into EnginesSettings. On an XCRUISER box this returns VPP but writes nothing,
            /// since TryInit writes only for DroidlogicNEXT.
            /// </summary>
            public override EnginesSettings.EDeinterlaceMode GetDefault_Deinterlace_Mpeg2()
            {
                TryInit();
                if (GetDeviceType() == EDeviceType.DroidlogicNEXT)
                    return EnginesSettings.EDeinterlaceMode.VPP;
                if (GetDeviceType() == EDeviceType.NextIpT)
                    return EnginesSettings.EDeinterlaceMode.VPP;
                if (GetDeviceType() == EDeviceType.XCRUISER)
                    return EnginesSettings.EDeinterlaceMode.VPP;
                return base.GetDefault_Deinterlace_Mpeg2();
            }

            /// <summary>
            /// Same rule as the MPEG-2 getter: VPP on DroidlogicNEXT, NextIpT and XCRUISER, and the
            /// base value on any other box.
            /// </summary>
            public override EnginesSettings.EDeinterlaceMode GetDefault_Deinterlace_H264()
            {
                TryInit();
                if (GetDeviceType() == EDeviceType.DroidlogicNEXT)
                    return EnginesSettings.EDeinterlaceMode.VPP;
                if (GetDeviceType() == EDeviceType.NextIpT)
                    return EnginesSettings.EDeinterlaceMode.VPP;
                if (GetDeviceType() == EDeviceType.XCRUISER)
                    return EnginesSettings.EDeinterlaceMode.VPP;
                return base.GetDefault_Deinterlace_H264();
            }

            public override BaseTypes.EPlayerWay GetDefault_PlaybackWay(EChannelCodecClass id, ref string codec)
            {
                // The type here is the constant DroidlogicNEXT, not GetDeviceType(). Every call
                // therefore sets codec to the AVC awesome2 decoder name, and the Rockchip checks
                // below never match.
                var dt = EDeviceType.DroidlogicNEXT;

                switch (dt)
                {
                    case EDeviceType.XCRUISER:
                        codec = "OMX.hisi.video.decoder.avc";
                        break;
                    case EDeviceType.Rockchip:
                        codec = "OMX.rk.video_decoder.avc";
                        break;
                    case EDeviceType.Unknow:
                    case EDeviceType.Other:
                        codec = "OMX.amlogic.avc.decoder.awesome";
                        break;
                    case EDeviceType.X98mini:
                        codec = "OMX.amlogic.avc.decoder.awesome2";
                        break;
                    case EDeviceType.DroidlogicNEXT:
                        codec = "OMX.amlogic.avc.decoder.awesome2";
                        break;

                }

                // With dt fixed, Mpeg2 gives AmlPlayer, H264 gives GStreamer, and MpegH264 and
                // Hevc give AmlPlayer2. Any other class goes to the base with codec already set to
                // the awesome2 name.
                switch (id)
                {
                    case EChannelCodecClass.Mpeg2:
                        if (dt == EDeviceType.Rockchip)
                            return BaseTypes.EPlayerWay.XXX;
                        return BaseTypes.EPlayerWay.AmlPlayer;
                    case EChannelCodecClass.H264:
                        if (dt == EDeviceType.Rockchip)
                            return BaseTypes.EPlayerWay.GStreamer;
                        if (dt == EDeviceType.DroidlogicNEXT)
                            return BaseTypes.EPlayerWay.GStreamer;
                        return BaseTypes.EPlayerWay.AmlPlayer;
                    case EChannelCodecClass.MpegH264:
                        {
                            if (dt == EDeviceType.Rockchip)
                                return BaseTypes.EPlayerWay.GStreamer;
                            if (dt == EDeviceType.DroidlogicNEXT)
                                return BaseTypes.EPlayerWay.AmlPlayer2;
                            return BaseTypes.EPlayerWay.AmlPlayer;
                        }
                    case EChannelCodecClass.Hevc:
                        {
                            if (dt == EDeviceType.Rockchip)
                                return BaseTypes.EPlayerWay.XXX;
                            if (dt == EDeviceType.DroidlogicNEXT)
                                return BaseTypes.EPlayerWay.AmlPlayer2;
                            return base.GetDefault_PlaybackWay(id, ref codec);
                        }
                    default:
                        return base.GetDefault_PlaybackWay(id, ref codec);
                }
            }
        }

        public override EpgGridSettings.EGuideMode GetDefault_EpgGridMode()
        {
            return EpgGridSettings.EGuideMode.List;
        }

        /// <summary>
        /// LeftKeyForBack is explicitly off; every flag not listed comes from the base class.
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
                default: return base.GetDefault_BoolValue(v);
            }
        }

        /// <summary>
        /// Hides the whole options UI together with the OSD traffic graph, format label and
        /// indicators; other flags defer to the base class.
        /// </summary>
        public override bool IsHide(EHideFlags f)
        {
            switch (f)
            {
                case EHideFlags.TrafficGraphInOSDChannelInfo: return true;
                case EHideFlags.ChannelFormatInOSDChannelInfo: return true;
                case EHideFlags.OSDIndicators: return true;
                case EHideFlags.AllOptions: return true;
                default: return base.IsHide(f);
            }
        }

        public override int GetDefault_FontSize()
        {
            return 105;
        }

        public override EColorScheme GetDefault_ColorScheme()
        {
            return EColorScheme.Grey;
        }

        public override EAction GetDefault_LongPressOnTVAction()
        {
            return EAction.ChannelList;
        }

        /// <summary>
        /// The cast needs Current to still be the customizer installed by the constructor. If
        /// another type replaced it, the cast throws InvalidCastException.
        /// </summary>
        public override MyKeycode GetDefault_GuideKey()
        {
            switch (((NextTurkmenistanIptvCustomCPC)CpcEnginesCustomManager.Current).GetDeviceType())
            {
                case EDeviceType.XCRUISER: return MyKeycode.Dvr;
                case EDeviceType.DroidlogicNEXT:
                case EDeviceType.X98mini:
                    {
                        // Resets the user key binding of the action that Menu triggers to Unknown
                        // keys and an empty string before Menu is returned as the guide key; this
                        // happens on every call, not only the first.
                        var a = ActionsManager._m.FindActionByKeycode(MyKeycode.Menu);
                        if (a != null)
                            a.SetBindUserKey(MyKeycode.Unknown, MyKeycode.Unknown, "");
                        return MyKeycode.Menu;
                    }
            }
            // Rockchip, NextIpT and Other boxes use the 0 digit key.
            return MyKeycode.Num0;
        }

        public override UIC.Options.ELeftRightActions GetDefault_LeftRightActions()
        {
            return UIC.Options.ELeftRightActions.Timeshift;
        }

        /// <summary>
        /// Device gate. Unlike GetDeviceType, it also accepts "Droidlogic - atvX" and "Xiaomi -
        /// TX3MINI", which GetDeviceType classes as Other.
        /// </summary>
        protected override void Helper()
        {
            var sb = new System.Text.StringBuilder();
            PlatformDeviceInfo.AddOSInfo(sb, true);
            var a = sb.ToString();
            bool bXcruiserIptvStb = a.IndexOf("XCRUISER - XDSR") >= 0 || a.IndexOf("XCRUISER-XDSR") >= 0;

            if(a.IndexOf("google - NEXT IpT") < 0 && 
                a.IndexOf("Droidlogic - NEXT") < 0 &&
                a.IndexOf("Droidlogic - atvX") < 0 &&
                a.IndexOf("Xiaomi - TX3MINI") < 0 && 
                a.IndexOf("Droidlogic - X98mini") < 0 &&
                a.IndexOf("Rockchip - NEXT") < 0 &&
                !bXcruiserIptvStb)
            {
                // The flag is set before RaiseClosingApp so the close skips any confirmation
                // dialog.
                MessageBox._bForceCloseWithoutDialog = true;
                Application.RaiseClosingApp();
            }
        }
    }
}
