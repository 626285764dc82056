/*
 * Brand customization that narrows the app to the Xtream Codes provider. It disables InternetTV,
 * seeds the default root host list and enables Xtream Codes. It also hides every device with
 * another SubID and, through the installed engine customizer, forces the Xtream Codes device on.
 */
using System.Collections.Generic;
using BaseTypes;
using CPC.Engines;
using Providers;
using Providers.Devices;

namespace CPC.Customization
{
    class XtreamCodesObbeVelCustom : BaseCustom
    {
        public XtreamCodesObbeVelCustom()
        {
            GlobalCPC.NewVersionNotification = GlobalCPC.ENewVersionNotification.None;
            NetProviders.g_InternetTV.m_bEnabled = false;
            // Nine root hosts in one string, separated by '|'.
            XtreamCodesProviderType.g_DefaultRootHostList = "http://iptv1.example:8080|https://iptv2.example:443|http://iptv3.example:8880|http://iptv4.example:2052|https://iptv5.example:8443|http://iptv6.example:8080|https://iptv7.example|http://iptv8.example:8080|http://iptv9.example:8080";
            NetProviders.g_XtreamCodes.m_bEnabled = true;
            CpcEnginesCustomManager.Current = new MyCustomCPC();
        }
        public override string GetAppEdition()
        {
            return " Krs";
        }
        public override bool IsHide(EHideFlags f)
        {
            switch(f)
            {
                case EHideFlags.SplashDelay: return true;
                case EHideFlags.UpgradeToProfessional: return true;
                case EHideFlags.AboutMe_Rate: return true;
                case EHideFlags.Site: return true;
                case EHideFlags.TvSources_Import: return true;
                default: return base.IsHide(f);
            }
        }
        public override bool IsHideThisDevice(DeviceID devID)
        {
            // True hides the device, so every device whose SubID differs from the Xtream Codes
            // base SubID is hidden.
            return devID.SubID != NetProviders.g_XtreamCodes.m_BaseDeviceID.SubID;
        }

        class MyCustomCPC : CpcEnginesBaseCustom
        {
            /// <summary>
            /// Adds the Xtream Codes device to the caller's list; nothing else is added or removed.
            /// </summary>
            public override void GetForcedDevices(List<BaseTypes.DeviceIDWT> forceEnabledList)
            {
                forceEnabledList.Add(NetProviders.g_XtreamCodes.m_BaseDeviceID);
            }
        }
    }

}
