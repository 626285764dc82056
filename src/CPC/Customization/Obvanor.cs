/*
 * Configures a Russian-default edition marked as custom Pro. The constructor installs its own
 * engine defaults and turns off internet TV, ads version 2, external providers, Pro purchase and
 * update notices. It sets one generic URL preset plus g_VogListTemplate on the same server.
 * Channel numbering defaults to ByNumber, and the UI overrides hide upgrade and report-URL items
 * and force a one-column list.
 */
using System.Collections.Generic;


using CPC;
using BaseTypes;
using CPC.Engines.Settings;
using CPC.UI;
using UIC.LeftSide;
using ChList;

namespace CPC.Customization
{
    internal class Obvanor : BaseCustom
    {
        /// <summary>
        /// Private nested engine defaults, separate from the same-named types in other profiles; it
        /// adds no meta providers.
        /// </summary>
        private class IptvOnlineCPC : CpcEnginesBaseCustom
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


        public Obvanor()
        {
            Providers.Devices.NetProviders.g_InternetTV.m_bEnabled = false;

            GlobalUI.IsAdsVersion2 = false;
            UIC.Options.ProVersionRegistred = UIC.Options.EProVersionRegistredState.CustomPro;

            GlobalCPC.ExtProvidersMode = GlobalCPC.EExtProvidersMode.Disable;

            CpcEnginesCustomManager.Current = new IptvOnlineCPC();

            // The default language is given as a file name.
            CPC.Loc.DEFAULT_LANG = "Russian.txt";

            Providers.GenUrlIptvProvider.g_DefaultValues = new List<Providers.GenUrlIptvProvider.DefaultValue>();
            Providers.GenUrlIptvProvider.DefaultValue def = new Providers.GenUrlIptvProvider.DefaultValue("Personal Account", "http://pl.talvalix.fun/@login@/@password@/tv.m3u", "", 480);
            Providers.GenUrlIptvProvider.g_DefaultValues.Add(def);
            // Uses the same @login@/@password@ tokens as the preset above.
            Providers.GenUrlIptvProvider.g_VogListTemplate = "http://pl.talvalix.fun/@login@/@password@/vodall.m3u";

            Providers.Devices.NetProviders.g_GenUrlIPTV.SetCaption("Personal Account");

            GlobalUI.IsPossiblePurchasePro = false;

            ChList.ChListOptions._m.m_DefaultChNumberStrategy = ChList.ChListOptions.EChNumberStrategy.ByNumber;

            GlobalCPC.NewVersionNotification = GlobalCPC.ENewVersionNotification.Disable;
        }

        public override string GetAppEdition()
        {
            return " Obvanor Edition Pro";
        }

        /// <summary>
        /// Two flags are hidden; any other flag returns false without consulting the base.
        /// </summary>
        public override bool IsHide(EHideFlags f)
        {
            switch (f)
            {
                case EHideFlags.UpgradeToProfessional:
                    return true;
                case EHideFlags.UrlsInReport:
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
                case EBool.ForceOneColumnList:
                    return true;
            }

            return base.GetDefault_BoolValue(v);
        }
    }
}
