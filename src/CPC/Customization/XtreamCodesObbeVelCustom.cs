/*
 * Restricts the app to the Xtream Codes provider. The constructor turns off update notices and
 * internet TV, sets a default root host list, enables Xtream Codes and installs an engine
 * customization that forces that provider's base device into the enabled list. IsHideThisDevice
 * then hides every device whose SubID differs from that base device, and IsHide removes five UI
 * items, including the import entry.
 */
using System.Collections.Generic;
using BaseTypes;
using ProvidersEngine;
using UIC.PopupDialogs;
using static CPC.Customization.GlobalCPC;
using CPC.PEWrapper;
using UIC.OptionsElements;
using CPC.Engines.Settings;
using static CPC.Engines.Settings.EnginesSettings;
using UIC;
using static CPC.PlatformDepended;

namespace CPC.Customization
{
    internal class XtreamCodesObbeVelCustom : BaseCustom
    {
        public XtreamCodesObbeVelCustom()
        {
            GlobalCPC.NewVersionNotification = GlobalCPC.ENewVersionNotification.None;
            Providers.Devices.NetProviders.g_InternetTV.m_bEnabled = false;
            // One string holding nine addresses separated by '|'.
            Providers.XtreamCodesProviderType.g_DefaultRootHostList = "http://host1.example:8080|https://host2.example:443|http://host3.example:8880|http://host4.example:2052|https://host5.example:8443|http://host6.example:8080|https://host7.example|http://host8.example:8080|http://host9.example:8080";
            Providers.Devices.NetProviders.g_XtreamCodes.m_bEnabled = true;
            CpcEnginesCustomManager.Current = new MyCustomCPC();
        }
        public override string GetAppEdition()
        {
            return " Cust";
        }

        public override bool IsHide(EHideFlags f)
        {
            switch (f)
            {
                case EHideFlags.SplashDelay:
                case EHideFlags.UpgradeToProfessional:
                case EHideFlags.AboutMe_Rate:
                case EHideFlags.Site:
                case EHideFlags.TvSources_Import:
                    return true;
            }
            return base.IsHide(f);
        }

        /// <summary>
        /// Compares only SubID values, so every device with the Xtream Codes SubID stays visible.
        /// </summary>
        public override bool IsHideThisDevice(BaseTypes.DeviceID devID)
        {
            return devID.SubID != Providers.Devices.NetProviders.g_XtreamCodes.m_BaseDeviceID.SubID;
        }

        private class MyCustomCPC : CpcEnginesBaseCustom
        {
            /// <summary>
            /// Appends to the caller's list rather than replacing it, so entries already in the
            /// list stay.
            /// </summary>
            public override void GetForcedDevices(List<DeviceIDWT> forceEnabledList)
            {
                forceEnabledList.Add(Providers.Devices.NetProviders.g_XtreamCodes.m_BaseDeviceID);
            }
        }
    }
}
