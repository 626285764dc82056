/*
 * Login and password page whose values live on the OTTBaseProviderType of the current provider
 * rather than on the provider. ApplyProviderParams reports a change if either value differs from
 * the UI, then stores both trimmed.
 */
using System;
using CPC.Loc;
using ProvidersEngine;
using UIC.LeftSide;
using UIC.UIElementModels;
using CPC.Engines.Storage;
using static UIC.AppWindows.AppWindow;
using Providers;
using UIC.AppElements;
using UIC.RightSide;

namespace UIC.TVSources
{
    public class PelroFenPropertiesOTT : BaseProviderProperties
    {
        private TextBoxModel _Login;
        private PasswordModel _Password;
        public PelroFenPropertiesOTT(object parentView, ContextParams cp, LeftSideInitParams imps) : base(cp, imps)
        {
            // The cast throws when the provider's type is not an OTTBaseProviderType.
            Providers.OTTBase.OTTBaseProviderType pType = (Providers.OTTBase.OTTBaseProviderType)_Provider.GetProviderType();
            _Login = new TextBoxModel(this, Creator.RootGroup, Loc.g.GetString("Login"), pType.m_Login, "Options_Login");
            _Password = new PasswordModel(this, Creator.RootGroup, PasswordModel.EType.Single, pType.m_Password);

            AddStatusLine();
        }

        protected override bool ApplyProviderParams()
        {
            Providers.OTTBase.OTTBaseProviderType pType = (Providers.OTTBase.OTTBaseProviderType)_Provider.GetProviderType();

            // The comparison uses the untrimmed UI text; the stored values are trimmed.
            bool bRes = ((pType.m_Login != _Login.GetValueFromUI()) || ((pType.m_Password != _Password.GetValueFromUI())));

            pType.m_Login = _Login.GetValueFromUI().Trim();
            pType.m_Password = _Password.GetValueFromUI().Trim();

            return bRes;
        }
    }
}
