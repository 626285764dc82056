/*
 * Brand customization that renames the TolkunTV provider, closes the channel list on a second OK
 * and installs an engine customizer. That customizer sends MPEG-2, H.264 and HEVC through
 * GStreamer with Amlogic awesome2 decoders. After each channel import, a fixed set of channels is
 * tagged with the AmlPlayer way. Helper closes the app without a dialog unless the OS info names
 * one of three known boxes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using CPC.Engines;
using CPC.Engines.Settings;
using CPC.PlatformDepended;
using UIC.IPTVList;
using static UIC.Options;

namespace CPC.Customization
{
    class VALRENEXTurkmenistanIptvCustom : TurkmenistanBaseCustom
    {
        const bool bIsTest = true;

        public VALRENEXTurkmenistanIptvCustom()
        {
            Providers.Devices.NetProviders.g_TolkunTV.SetCaption("VALRENEX TV");
            CpcEnginesCustomManager.Current = new VALRENEXCustomCPC();
            // Set directly as well as returned by GetDefault_CloseListAfterSetChannel, so the live
            // option holds SecondOK from construction.
            UIC.Options.CloseListAfterSetChannel = UIC.Options.ECloseListAfterSetChannelMode.SecondOK;
        }

        public class VALRENEXCustomCPC : CpcEnginesBaseCustom
        {
            /// <summary>
            /// Each codec class gets its matching awesome2 decoder name in codec and GStreamer as
            /// the way; MpegH264 shares the AVC decoder with H264.
            /// </summary>
            public override BaseTypes.EPlayerWay GetDefault_PlaybackWay(EChannelCodecClass id, ref string codec)
            {
                switch (id)
                {
                    case EChannelCodecClass.Mpeg2:
                        codec = "OMX.amlogic.mpeg2.decoder.awesome2";
                        return BaseTypes.EPlayerWay.GStreamer;
                    case EChannelCodecClass.MpegH264:
                    case EChannelCodecClass.H264:
                        codec = "OMX.amlogic.avc.decoder.awesome2";
                        return BaseTypes.EPlayerWay.GStreamer;
                    case EChannelCodecClass.Hevc:
                        codec = "OMX.amlogic.hevc.decoder.awesome2";
                        return BaseTypes.EPlayerWay.GStreamer;
                    default:
                        return base.GetDefault_PlaybackWay(id, ref codec);
                }
            }
        }

        public override bool IsHide(EHideFlags f)
        {
            switch(f)
            {
                case EHideFlags.SplashDelay: return true;
                case EHideFlags.Chromecast:return true;
                case EHideFlags.AllOptions:return true;
                case EHideFlags.UISounds:return true;
                default:
                    return base.IsHide(f);
            }
        }

        protected override void OnAsyncImportChannel(ChList.ImportChannelsParams _params)
        {
            // The base import runs first, so Channels holds the imported list before tagging
            // starts.
            base.OnAsyncImportChannel(_params);
            if(_params.Channels != null)
            {
                string[] aa = {
"TV 1000 action",
"RenTV",
"Viasat nature",
"National geographic",
"National geographic wild",
"TMBRU Восток",
"Матч",
"Матч Premier",
"QSport",
"Setanta-1",
"Setanta-2",
"Sport-1",
"Sport-2",
"Sport-3",
"Sport-4",
"Persian sport",
"Gem Fit",
"Bloomberg",
"Euronews",
"CGTN News",
"Армения TV",
"TRT Haber",
"A Haber",
"TRT Sport",
"TRT Avaz",
"TGRT Belgesel",
"Diyanet TV",
"DMAX",
"TRT Cocuk",
"Minika cocuk",
"Kanal7", };
                // Keys are trimmed and lower-cased; the SortedList serves only as a lookup set.
                var dd = new System.Collections.Generic.SortedList<string, bool>(aa.Length);
                foreach (var a in aa)
                    dd[a.Trim().ToLower()] = true;
                var bb = new System.Collections.Generic.Dictionary<string, string>();
                foreach (var a in _params.Channels)
                {
                    // Captions are lower-cased but not trimmed, and they must match a whole name.
                    // "Матч Premier" matches "матч premier", but "Матч Premier HD" or " RenTV"
                    // does not.
                    if (dd.ContainsKey(a.m_Caption.ToLower()))
                        a.m_PlaybackTag = (int)BaseTypes.EPlayerWay.AmlPlayer;
                }
            }
        }

        public override EColorScheme GetDefault_ColorScheme()
        {
            return EColorScheme.Black;
        }

        public override ECloseListAfterSetChannelMode GetDefault_CloseListAfterSetChannel()
        {
            return ECloseListAfterSetChannelMode.SecondOK;
        }

        protected override void Helper()
        {
            var sb = new System.Text.StringBuilder();
            PlatformDeviceInfo.AddOSInfo(sb, true);

            var a = sb.ToString();
            // Any one of the three markers lets the app run; otherwise the close flag is set
            // before RaiseClosingApp so no dialog appears.
            if(a.IndexOf("Droidlogic - TVBOX") < 0 && a.IndexOf("Droidlogic - ohm") < 0 && a.IndexOf("Google - S905_IPTEC") < 0)
            {
                UIC.PopupDialogs.MessageBox._bForceCloseWithoutDialog = true;
                Application.RaiseClosingApp();
            }
        }

        public override string GetVersionExtText()
        {
            return " By Torsator";
        }

        /// <summary>
        /// Timeshift moves in 60-second steps.
        /// </summary>
        public override int GetTimeShiftStepInSeconds()
        {
            return 60;
        }

        public override bool GetDefault_BoolValue(EBool v)
        {
            if (v == EBool.ForceRightDescriptionWithoutGuide)
                return true;
            return base.GetDefault_BoolValue(v);
        }

        public override UIC.Options.ELeftRightActions GetDefault_LeftRightActions()
        {
            return UIC.Options.ELeftRightActions.Timeshift;
        }
    }
}
