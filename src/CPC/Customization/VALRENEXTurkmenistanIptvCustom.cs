/*
 * Customizes a Turkmenistan IPTV build. The constructor renames one network provider, installs a
 * nested engine customization that fixes decoder names and player way per codec class, and makes
 * the channel list close on a second OK. During channel import, channels whose captions appear in
 * a fixed list are tagged. Helper shuts the app without a dialog unless the OS text contains one
 * of three device markers. The remaining overrides set the color scheme, the time-shift step and
 * the left/right key actions.
 */
using System.Collections.Generic;
using System.Text;
using ProvidersEngine;
using UIC;
using UIC.PopupDialogs;

namespace CPC.Customization
{
    internal class VALRENEXTurkmenistanIptvCustom : TurkmenistanBaseCustom
    {
        const bool bIsTest = true;
        public VALRENEXTurkmenistanIptvCustom()
        {
            Providers.Devices.NetProviders.g_VelrenorTV.SetCaption("VALRENEX TV");
            CpcEnginesCustomManager.Current = new VALRENEXCustomCPC();
            // Set directly here as well as returned by GetDefault_CloseListAfterSetChannel, so the
            // current option is SecondOK right after construction, not only as a default.
            Options.CloseListAfterSetChannel = Options.ECloseListAfterSetChannelMode.SecondOK;
        }

        /// <summary>
        /// Adds four hidden flags on top of those hidden by TurkmenistanBaseCustom.
        /// </summary>
        public override bool IsHide(EHideFlags f)
        {
            switch (f)
            {
                case EHideFlags.SplashDelay:
                case EHideFlags.Chromecast:
                case EHideFlags.AllOptions:
                case EHideFlags.UISounds:
                    return true;
            }
            return base.IsHide(f);
        }

        /// <summary>
        /// Lets the base import run first, then tags matching channels in _params.Channels; when
        /// Channels is null nothing is tagged.
        /// </summary>
        protected override void OnAsyncImportChannel(ChList.ImportChannelsParams _params)
        {
            base.OnAsyncImportChannel(_params);
            if (_params.Channels != null)
            {
                string[] allTurkmenistan = { "TV 1000 action",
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
                        "Kanal7"
                };
                // Used as a set: keys are trimmed, lowercased names, and the bool values are never
                // read. The capacity is the list length, and a repeated name would just overwrite
                // its own key.
                SortedList<string, bool> lastSelectedForPeriod = new SortedList<string, bool>(allTurkmenistan.Length);
                foreach (string val in allTurkmenistan)
                {
                    lastSelectedForPeriod[val.Trim().ToLower()] = true;
                }
                foreach (BaseTypes.Channel chn in _params.Channels)
                {
                    // The caption is lowercased with the current culture but not trimmed. For
                    // example, "Euronews" becomes "euronews" and matches, while " Euronews" with a
                    // leading space does not.
                    if (lastSelectedForPeriod.ContainsKey(chn.m_Caption.ToLower()))
                    {
                        // Matching channels get playback tag 3; non-matching channels keep
                        // whatever tag they already had.
                        chn.m_PlaybackTag = 3;
                    }
                }
            }
        }

        public override UIC.Options.EColorScheme GetDefault_ColorScheme()
        {
            return Options.EColorScheme.Black;
        }

        public override Options.ECloseListAfterSetChannelMode GetDefault_CloseListAfterSetChannel()
        {
            return Options.ECloseListAfterSetChannelMode.SecondOK;
        }

        /// <summary>
        /// Closes the app without a dialog when the OS description contains none of the three
        /// device markers. The flag is set before the close is raised so it is in place when
        /// shutdown starts.
        /// </summary>
        protected override void Helper()
        {
            StringBuilder stringBuilder = new StringBuilder();
            CPC.PlatformDepended.PlatformDeviceInfo.AddOSInfo(stringBuilder, true);
            string deviceInfo = stringBuilder.ToString();
            if (deviceInfo.IndexOf("Droidlogic - TVBOX") < 0 &&
                deviceInfo.IndexOf("Droidlogic - ohm") < 0 &&
                deviceInfo.IndexOf("Google - S905_IPTEC") < 0)
            {
                MessageBox._bForceCloseWithoutDialog = true;
                PlatformDepended.Application.RaiseClosingApp();
            }
        }
        public override string GetVersionExtText()
        {
            return " By Torsator";
        }

        public override int GetTimeShiftStepInSeconds() { return 60; }

        public override bool GetDefault_BoolValue(EBool v)
        {
            switch (v)
            {
                case EBool.ForceRightDescriptionWithoutGuide: return true;
            }
            return base.GetDefault_BoolValue(v);
        }

        public override UIC.Options.ELeftRightActions GetDefault_LeftRightActions()
        {
            return UIC.Options.ELeftRightActions.Timeshift;
        }

        /// <summary>
        /// Chooses a decoder name and BrowserHybrid2 for each of the four listed codec classes,
        /// whatever the device. SD and HD H.264 share the AVC decoder. Other classes get the base
        /// result, and this method leaves codec unchanged for them.
        /// </summary>
        public class VALRENEXCustomCPC:CpcEnginesBaseCustom
        {
            public override BaseTypes.EPlayerWay GetDefault_PlaybackWay(CPC.Engines.Settings.EChannelCodecClass id, ref string codec)
            {
                switch (id)
                {
                    case CPC.Engines.Settings.EChannelCodecClass.CC_SD_mpeg2: codec = "OMX.amlogic.mpeg2.decoder.awesome2"; return BaseTypes.EPlayerWay.BrowserHybrid2;
                    case CPC.Engines.Settings.EChannelCodecClass.CC_HD_h264:
                    case CPC.Engines.Settings.EChannelCodecClass.CC_SD_h264: 
                        codec = "OMX.amlogic.avc.decoder.awesome2"; 
                        return BaseTypes.EPlayerWay.BrowserHybrid2;
                    case CPC.Engines.Settings.EChannelCodecClass.CC_HD_hevc:
                        codec = "OMX.amlogic.hevc.decoder.awesome2";
                        return BaseTypes.EPlayerWay.BrowserHybrid2;
                }
                return base.GetDefault_PlaybackWay(id, ref codec);
            }
        }
        
    }
}
