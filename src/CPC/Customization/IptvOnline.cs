/*
 * Sets up a single-source edition. The constructor swaps in its own engine defaults, disables the
 * internet TV and external providers, and enables the generic URL IPTV source with one token-mode
 * preset under a fixed caption. Pro purchase and new-version notices are turned off, and
 * OnShowTvSources sends users straight to that source's dialog.
 */
using System.Collections.Generic;


using CPC;
using BaseTypes;
using CPC.Engines.Settings;
using CPC.UI;
using UIC.LeftSide;

namespace CPC.Customization
{
    internal class IptvOnline : BaseCustom
    {
        /// <summary>
        /// Engine-side defaults installed as CpcEnginesCustomManager.Current;
        /// AddCustomMetaProviders is overridden to add nothing to the list.
        /// </summary>
        public class IptvOnlineCPC : CpcEnginesBaseCustom
        {
            public override bool GetDefault_BoolValue(ECpcBool v)
            {
                switch (v)
                {
                    case ECpcBool.ChooseBestReserveChannelIfAny:
                        return true;
                }

                return base.GetDefault_BoolValue(v);
            }
            public override void AddCustomMetaProviders(List<Providers.Devices.NetProviders.MetaProvider> list)
            {
            }
        }


        public IptvOnline()
        {
            Providers.Devices.NetProviders.g_InternetTV.m_bEnabled = false;

            GlobalCPC.ExtProvidersMode = GlobalCPC.EExtProvidersMode.Disable;

            CpcEnginesCustomManager.Current = new IptvOnlineCPC();

            Providers.GenUrlIptvProvider.g_DefaultValues = new List<Providers.GenUrlIptvProvider.DefaultValue>();
            // The guide URL template is empty, and the stream template uses only the @login@
            // token.
            Providers.GenUrlIptvProvider.DefaultValue def = new Providers.GenUrlIptvProvider.DefaultValue("IPTV ONLINE", "https://iptv-two.example/play/@login@/m3u8", "", 480);
            def.m_bTokenMode = true;
            Providers.GenUrlIptvProvider.g_DefaultValues.Add(def);
            Providers.Devices.NetProviders.g_GenUrlIPTV.m_bEnabled = true;
            Providers.Devices.NetProviders.g_GenUrlIPTV.SetCaption("IPTV ONLINE");

            GlobalUI.IsPossiblePurchasePro = false;

            GlobalCPC.NewVersionNotification = GlobalCPC.ENewVersionNotification.Disable;
        }

        public override string GetAppEdition()
        {
            return " ONLINE IPTV";
        }

        /// <summary>
        /// Only UpgradeToProfessional is hidden; every other flag returns false without consulting
        /// the base.
        /// </summary>
        public override bool IsHide(EHideFlags f)
        {
            switch (f)
            {
                case EHideFlags.UpgradeToProfessional:
                    return true;
            }

            return false;
        }

        public override bool GetDefault_BoolValue(EBool v)
        {
            switch (v)
            {
                case EBool.PossibleDisableIptvUrlGenProvider:
                    return true;
            }

            return base.GetDefault_BoolValue(v);
        }

        /// <summary>
        /// Shows the generic URL provider's dialog and returns true; falls back to the base when
        /// that provider is not found.
        /// </summary>
        public override bool OnShowTvSources(BaseTypes.DeviceID deviceID)
        {
            Providers.Provider provider = Providers.ProvidersManager._m.FindProviderForDeviceID(Providers.Devices.NetProviders.g_GenUrlIPTV.m_BaseDeviceID.m_ID);
            if (provider == null)
                return base.OnShowTvSources(deviceID);

            provider.GetProviderType().ShowBasicDialog(new Providers.ProviderType.ShowBasicDialogParams(new PEWrapper.DialogOwner(null), new MyAfterTVSourceResultAction(provider)));
            return true;
        }
    }
}
