/*
 * Ties the profile to one device and tunes playback for it. The constructor runs after both base
 * constructors, then skips the guide, sets a 30-minute archive list step and installs
 * TurkmenistanIptvCustomCPC. That class's record path is read by SetCustomRecordPath and by its
 * own log switch. After engine init, the base subscription and Helper run first. The app then
 * closes unless the device serial number matches its MAC read as a hex number. The other overrides
 * set remote-key, guide and colour defaults.
 */
using System;
using System.Collections.Generic;

using System.IO;

using CPC;
using BaseTypes;
using CPC.Engines.Settings;

using static UIC.Options;
using CPC.UI;
using static CPC.PlatformDepended;
using EPG.Data;

namespace CPC.Customization
{
    internal class TurkmenistanIptvCustom : TurkmenistanIptvCustom2
    {
        public TurkmenistanIptvCustom()
        {
            Providers.VelrenorTvProvider.g_SkipGuide = true;
            EpgEvent.g_ArchiveListStep = TimeSpan.FromMinutes(30);
            CpcEnginesCustomManager.Current = new TurkmenistanIptvCustomCPC();
        }

        public class TurkmenistanIptvCustomCPC : CpcEnginesBaseCustom
        {
            /// <summary>
            /// AC3 audio goes through transcoding; every other codec class keeps the base choice.
            /// </summary>
            public override EPlayerWay GetDefault_PlaybackWay(CPC.Engines.Settings.EChannelCodecClass id, ref string codec)
            {
                if (id == EChannelCodecClass.ClassAC3)
                    return EPlayerWay.TranscodAC3;

                return base.GetDefault_PlaybackWay(id, ref codec);
            }

            /// <summary>
            /// Picks the first directory under /storage whose name contains a hyphen.
            /// GetDirectories promises no order, so with several matches the pick is unspecified.
            /// No match, or any exception, gives an empty string.
            /// </summary>
            public override string GetDefault_RecordPath()
            {
                try
                {
                    string[] paths = System.IO.Directory.GetDirectories("/storage", "*-*");
                    if (paths != null && paths.Length > 0)
                    {
                        return paths[0];
                    }
                }
                catch { }

                return "";
            }

            public override bool GetDefault_BoolValue(ECpcBool v)
            {
                switch (v)
                {
                    case ECpcBool.ServersRotateStrategy:
                        return true;
                }

                return base.GetDefault_BoolValue(v);
            }



            /// <summary>
            /// Logging is on only when a file named Logs.on exists in the record path; an empty
            /// path or any error leaves it off.
            /// </summary>
            public override BaseEngineCP.ELogMode GetDefault_LogMode()
            {
                try
                {
                    bool f = false;
                    string path = GetDefault_RecordPath();
                    if (!string.IsNullOrEmpty(path))
                    {
                        path = path + "/Logs.on";
                        f = System.IO.File.Exists(path);
                    }

                    return f ? BaseEngineCP.ELogMode.Enabled : BaseEngineCP.ELogMode.Disabled;
                }
                catch
                {
                }

                return BaseEngineCP.ELogMode.Disabled;
            }

            public override void AddCustomMetaProviders(List<Providers.Devices.NetProviders.MetaProvider> list)
            {
            }
        }


        /// <summary>
        /// These eight flags are hidden on top of the base rules.
        /// </summary>
        public override bool IsHide(EHideFlags f)
        {
            switch (f)
            {
                case EHideFlags.EpgContextMenu:
                case EHideFlags.PermissionsDialog:
                case EHideFlags.HideChannelListsOption:
                case EHideFlags.ChannelListOnFirstStartInPlaceOfMainMenu:
                case EHideFlags.ChannelFormatInOSDChannelInfo:
                case EHideFlags.EpgToolbar:
                case EHideFlags.SearchByNumber:
                case EHideFlags.ListOfTrees:
                    return true;
            }

            return base.IsHide(f);
        }

        /// <summary>
        /// Replaces rather than extends TurkmenistanIptvCustom2.Helper, so that OS-info check does
        /// not run here; the app closes at once when /system/bin/iplock is missing.
        /// </summary>
        protected override void Helper()
        {
            if (!System.IO.File.Exists("/system/bin/iplock"))
            {
                UIC.PopupDialogs.MessageBox._bForceCloseWithoutDialog = true;
                CPC.PlatformDepended.Application.RaiseClosingApp();
            }
        }

        public override bool GetDefault_BoolValue(EBool v)
        {
            switch (v)
            {
                case EBool.HighVisibleColorScheme:
                    return true;
                case EBool.ChannelListOnFirstTap:
                    return true;
                case EBool.DefaultCyclicMoving:
                    return true;
                case EBool.LeftKeyForBack:
                    return false;
                case EBool.NoExitFromWaitingOfChannelListUpdatePage:
                    return true;

                case EBool.AlwaysToShowTime:
                    return true;
            }

            return base.GetDefault_BoolValue(v);
        }

        public override string GetAdditionSplashInfo()
        {
            return CPC.PlatformDepended.PlatformDeviceInfo.GetMAC();
        }

        public override UIC.Actions.MyKeycode GetDefault_GuideKey()
        {
            return UIC.Actions.MyKeycode.Num0;
        }

        /// <summary>
        /// Overrides the Volume default set by TurkmenistanIptvCustom2.
        /// </summary>
        public override UIC.Options.ELeftRightActions GetDefault_LeftRightActions()
        {
            return UIC.Options.ELeftRightActions.Timeshift;
        }

        public override UIC.Actions.EAction GetDefault_LongPressOnTVAction()
        {
            return UIC.Actions.EAction.Guide;
        }

        public override UIC.OptionsElements.EpgGridSettings.EGuideMode GetDefault_EpgGridMode()
        {
            return UIC.OptionsElements.EpgGridSettings.EGuideMode.List;
        }

        public override EColorScheme GetDefault_ColorScheme()
        {
            return EColorScheme.Black;
        }

        /// <summary>
        /// Precondition: CpcEnginesCustomManager.Current must still be a TurkmenistanIptvCustomCPC,
        /// otherwise the cast throws InvalidCastException.
        /// </summary>
        protected override void SetCustomRecordPath()
        {
            EnginesSettings.Record.RecordPath_ForCustom = ((TurkmenistanIptvCustomCPC)CpcEnginesCustomManager.Current).GetDefault_RecordPath();
        }

        public override void OnAfterEngineInit()
        {
            // Runs first: it subscribes the import handler and runs Helper, which may already
            // close the app.
            base.OnAfterEngineInit();

            // Colons are stripped and the MAC is read as hex, and the serial must equal that
            // number in decimal. MAC digits 0000000001FF give ID 511, so the serial must be "511".
            // An empty MAC or a failed parse leaves ID 0, so only serial "0" passes, and an empty
            // serial always closes the app.
            string sMac = CPC.PlatformDepended.PlatformDeviceInfo.GetMAC();
            long ID = 0;
            if (!string.IsNullOrEmpty(sMac))
            {
                sMac = sMac.Replace(":", "");
                long.TryParse(sMac, System.Globalization.NumberStyles.HexNumber, null, out ID);
            }
            string serialNumber = CPC.PlatformDepended.PlatformDeviceInfo.GetSerialNumber();
            if (string.IsNullOrEmpty(serialNumber) || serialNumber.ToLower() != ID.ToString().ToLower())
            {
                UIC.PopupDialogs.MessageBox._bForceCloseWithoutDialog = true;
                CPC.PlatformDepended.Application.RaiseClosingApp();
            }
        }
    }
}
