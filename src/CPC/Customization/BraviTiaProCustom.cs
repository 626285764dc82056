
/*
 * Sets the default provider parameters so the initial source is the Xtream Codes device with a
 * fixed host and caption.
 */
namespace CPC.Customization
{
    internal class BraviTiaProCustom : BaseCustom
    {
        public BraviTiaProCustom()
        {
            CpcEnginesCustomManager.g_DefaultProviderParams = new CpcEnginesCustomManager.DefaultProviderParams()
            {
                DeviceID = Providers.Devices.NetProviders.g_XtreamCodes.m_BaseDeviceID.m_ID,
                Host = "http://bravitiapro.tk:8000",
                Caption = "BraviTia Pro",
            };
        }
    }
}
