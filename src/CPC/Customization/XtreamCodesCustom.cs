/*
 * Customizes an Xtream Codes build whose behavior depends on the calendar. When the current UTC
 * month is January, the constructor disables ads version 2, update notices and internet TV,
 * enables the Xtream Codes provider and sets default provider parameters, and OnShowTvSources
 * opens that provider's basic dialog. In any other month the constructor changes nothing and
 * OnShowTvSources returns false.
 */
using System;
using BaseTypes;
using CPC.PEWrapper;
using static CPC.PlatformDepended;
using UIC.PopupDialogs;
using ProvidersEngine;
using static CPC.Customization.GlobalCPC;
using UIC;
using CPC.Engines.Settings;
using static CPC.Engines.Settings.EnginesSettings;
using CPC.Engines;
using UIC.OptionsElements;
using UIC.Actions;

namespace CPC.Customization
{
    internal class XtreamCodesCustom : BaseCustom
    {
        public XtreamCodesCustom()
        {
            if(DateTime.UtcNow.Month == 1)
            {
                GlobalUI.IsAdsVersion2 = false;
                GlobalCPC.NewVersionNotification = ENewVersionNotification.None;
                Providers.Devices.NetProviders.g_InternetTV.m_bEnabled = false;
                Providers.Devices.NetProviders.g_XtreamCodes.m_bEnabled = true;
                // Takes the device ID from the Xtream Codes base device, the same ID that
                // OnShowTvSources searches for.
                CpcEnginesCustomManager.g_DefaultProviderParams = new CpcEnginesCustomManager.DefaultProviderParams()
                {
                    DeviceID = Providers.Devices.NetProviders.g_XtreamCodes.m_BaseDeviceID.m_ID,
                    Host = "http://stream.example:25461",
                    Caption = "XtreamC"
                };
            }
        }
        public override string GetAppEdition()
        {
            return " XXXXXX";
        }

        /// <summary>
        /// Returns true once the dialog is shown. In January with no provider for that ID it defers
        /// to the base; the deviceID argument is used only in that base call.
        /// </summary>
        public override bool OnShowTvSources(DeviceID deviceID)
        {
            if (DateTime.UtcNow.Month == 1)
            {
                Providers.Provider provider = Providers.ProvidersManager._m.FindProviderForDeviceID(Providers.Devices.NetProviders.g_XtreamCodes.m_BaseDeviceID.m_ID);
                if (provider != null)
                {
                    // The dialog gets an owner with a null parent and a
                    // MyAfterTVSourceResultAction bound to the provider that was found.
                    provider.GetProviderType().ShowBasicDialog(new Providers.ProviderType.ShowBasicDialogParams(new DialogOwner(null), new MyAfterTVSourceResultAction(provider)));
                    return true;
                }
                return base.OnShowTvSources(deviceID);
            }
            return false;
        }
    }
}
