/*
 * Brand customization whose setup and TV-source handling depend on the current UTC month. In
 * January the constructor turns off version-2 ads and update notices and points the default
 * provider at the Xtream Codes device, host and caption. It also disables InternetTV and enables
 * Xtream Codes. OnShowTvSources then opens that provider's basic dialog itself.
 */
using System;
using BaseTypes;
using Providers;

namespace CPC.Customization
{
    class XtreamCodesCustom : Customization.BaseCustom
    {
        public XtreamCodesCustom()
        {
            if(DateTime.UtcNow.Month == 1)
            {
                GlobalUI.IsAdsVersion2 = false;
                GlobalCPC.NewVersionNotification = GlobalCPC.ENewVersionNotification.None;
                CpcEnginesCustomManager.g_DefaultProviderParams = new CpcEnginesCustomManager.DefaultProviderParams()
                {
                    DeviceID = Providers.Devices.NetProviders.g_XtreamCodes.m_BaseDeviceID.m_ID,
                    Host = "http://xtream.example:25461",
                    Caption = "XtreamC"
                };
                Providers.Devices.NetProviders.g_InternetTV.m_bEnabled = false;
                Providers.Devices.NetProviders.g_XtreamCodes.m_bEnabled = true;
            }
        }

        public override string GetAppEdition()
        {
            return " XXXXXX";
        }

        /// <summary>
        /// Outside January this returns false without consulting the base. In January it defers to
        /// the base when no Xtream Codes provider is found; otherwise it shows the dialog with a
        /// null owner and returns true.
        /// </summary>
        public override bool OnShowTvSources(DeviceID deviceID)
        {
            if (DateTime.UtcNow.Month == 1)
            {
                var p = ProvidersManager._m.FindProviderForDeviceID(Providers.Devices.NetProviders.g_XtreamCodes.m_BaseDeviceID.m_ID);

                if (p == null)
                    return base.OnShowTvSources(deviceID);
                p.GetProviderType().ShowBasicDialog(new Providers.ProviderType.ShowBasicDialogParams(
                    new PEWrapper.DialogOwner(null),
                        new MyAfterTVSourceResultAction(p)));
                return true;
            }
            return false;
        }
    }


}
