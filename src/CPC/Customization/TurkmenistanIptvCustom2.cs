/*
 * Sets the backup mapping and a hardware check for this profile. The constructor maps each plain
 * caption to its HD caption, so the base import handler appends the plain channel's URL to the HD
 * channel as a backup. Helper closes the app unless the OS info text contains the expected
 * hardware string.
 */
using System;
using System.Text;


using CPC;
using BaseTypes;
using CPC.Engines.Settings;

using static UIC.Options;
using UIC.LeftSide;

using ChList;

using EPG.Data;

namespace CPC.Customization
{
    internal class TurkmenistanIptvCustom2: TurkmenistanBaseCustom
    {
        public TurkmenistanIptvCustom2()
        {
            _ChannelName["Altyn Asyr"] = "Altyn Asyr HD";
            _ChannelName["Yaşlyk"] = "Yaşlyk HD";
            _ChannelName["Miras"] = "Miras HD";
            _ChannelName["Türkmenistan"] = "Türkmenistan HD";
            _ChannelName["Aşgabat"] = "Aşgabat HD";
            _ChannelName["Owaz"] = "Owaz HD";
            _ChannelName["Türkmen Sport"] = "Türkmen Sport HD";
        }

        protected override void Helper()
        {
            // AddOSInfo writes device text into sb. The search is case-sensitive, and a missing
            // string forces an immediate close without a dialog.
            StringBuilder sb = new StringBuilder();
            CPC.PlatformDepended.PlatformDeviceInfo.AddOSInfo(sb, true);
            if (sb.ToString().IndexOf("Amlogic - Xcruiser") < 0)
            {
                UIC.PopupDialogs.MessageBox._bForceCloseWithoutDialog = true;
                CPC.PlatformDepended.Application.RaiseClosingApp();
            }
        }

        public override bool IsHide(EHideFlags f)
        {
            return base.IsHide(f);
        }

        public override bool GetDefault_BoolValue(EBool v)
        {
            switch (v)
            {
                case EBool.ChannelListOnFirstTap:
                    return true;
            }

            return base.GetDefault_BoolValue(v);
        }

        /// <summary>
        /// Left and right keys change volume here; TurkmenistanIptvCustom overrides this with
        /// Timeshift.
        /// </summary>
        public override ELeftRightActions GetDefault_LeftRightActions()
        {
            return ELeftRightActions.Volume;
        }
    }
}
