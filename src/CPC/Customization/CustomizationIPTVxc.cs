/*
 * Two editions preselect a g_XtreamCodes provider by writing
 * CpcEnginesCustomManager.g_DefaultProviderParams with the device ID, host and caption to use.
 * SimpleXtreamCodes also swaps g_InternetTV for g_XtreamCodes and sends the TV-sources screen
 * straight to that provider's basic dialog.
 */
namespace CPC.Customization
{
    class SimpleXtreamCodes : BaseCustom
    {
        /// <summary>
        /// Field initializers run before the constructor body, so BaseDomain is set when the host
        /// is built as this domain followed by :8880.
        /// </summary>
        string BaseDomain = "http://srv.velronix.example";
        public SimpleXtreamCodes()
        {
            Providers.Devices.NetProviders.g_InternetTV.m_bEnabled = false;
            Providers.Devices.NetProviders.g_XtreamCodes.m_bEnabled = true;

            CpcEnginesCustomManager.g_DefaultProviderParams = new CpcEnginesCustomManager.DefaultProviderParams()
            {
                DeviceID = Providers.Devices.NetProviders.g_XtreamCodes.m_BaseDeviceID.m_ID,
                Host = BaseDomain + ":8880",
                Caption = "velronix"
            };
        }
        public override bool OnShowTvSources(BaseTypes.DeviceID deviceID)
        {
            Providers.Provider pr = Providers.ProvidersManager._m.FindProviderForDeviceID(Providers.Devices.NetProviders.g_XtreamCodes.m_BaseDeviceID.m_ID);
            if (pr != null)
            {
                pr.GetProviderType().ShowBasicDialog(new Providers.ProviderType.ShowBasicDialogParams(new CPC.PEWrapper.DialogOwner(null), new MyAfterTVSourceResultAction(pr)));
                return true;
            }
            return base.OnShowTvSources(deviceID);
        }
    }
    class BraviTiaProCustom : BaseCustom
    {
        /// <summary>
        /// Sets only the default provider parameters. The enable flags and TV-sources handling stay
        /// as BaseCustom leaves them.
        /// </summary>
        public BraviTiaProCustom()
        {
            CpcEnginesCustomManager.g_DefaultProviderParams = new CpcEnginesCustomManager.DefaultProviderParams()
            {
                DeviceID = Providers.Devices.NetProviders.g_XtreamCodes.m_BaseDeviceID.m_ID,
                Host = "http://bravitiapro.example:8000",
                Caption = "BraviTia Pro"
            };
        }
    }
}
