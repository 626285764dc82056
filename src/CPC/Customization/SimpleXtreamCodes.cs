
/*
 * Makes the Xtream Codes source the only enabled network source by default and points its default
 * parameters at BaseDomain on port 8880. OnShowTvSources opens that provider's dialog directly.
 */
namespace CPC.Customization
{
    internal class SimpleXtreamCodes : BaseCustom
    {
        /// <summary>
        /// Field initializers run before the constructor body, so Host below sees this value.
        /// </summary>
        string BaseDomain = "http://srv.lumenhd.example";

        public SimpleXtreamCodes()
        {
            Providers.Devices.NetProviders.g_InternetTV.m_bEnabled = false;
            Providers.Devices.NetProviders.g_XtreamCodes.m_bEnabled = true;

            CpcEnginesCustomManager.g_DefaultProviderParams = new CpcEnginesCustomManager.DefaultProviderParams()
            {
                DeviceID = Providers.Devices.NetProviders.g_XtreamCodes.m_BaseDeviceID.m_ID,
                Host = BaseDomain+":8880",
                Caption = "lumenhd"
            };
        }

        /// <summary>
        /// Returns true after the dialog is shown, or the base result if no Xtream Codes provider
        /// exists.
        /// </summary>
        public override bool OnShowTvSources(BaseTypes.DeviceID deviceID)
        {
            Providers.Provider provider = Providers.ProvidersManager._m.FindProviderForDeviceID(Providers.Devices.NetProviders.g_XtreamCodes.m_BaseDeviceID.m_ID);
            if (provider == null)
                return base.OnShowTvSources(deviceID);

            provider.GetProviderType().ShowBasicDialog(new Providers.ProviderType.ShowBasicDialogParams(new PEWrapper.DialogOwner(null), new MyAfterTVSourceResultAction(provider)));
            return true;
        }
    }
}
