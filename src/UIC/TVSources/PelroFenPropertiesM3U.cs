/*
 * Settings page for a PelroFenProvider. It shows login and password fields bound to the provider's
 * own fields, then server and quality selectors, then a status line. ApplyProviderParams stores
 * the credentials trimmed and lets the server and quality selectors commit. It returns true when
 * any of them changed.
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
using Providers.OTTBase;
using UIC.TVSources.PelroFen;

namespace UIC.TVSources
{
    public class PelroFenPropertiesM3U : BaseProviderProperties
    {
        private TextBoxModel _Login;
        private PasswordModel _Password;
        private Server _Server;
        private Quality _Quality;

        public PelroFenPropertiesM3U(object parentView, ContextParams cp, LeftSideInitParams imps) : base(cp, imps)
        {
            // The cast throws when _Provider is not a PelroFenProvider.
            Providers.PelroFenProvider pType = (Providers.PelroFenProvider)_Provider;
            _Login = new TextBoxModel(this, Creator.RootGroup, Loc.g.GetString("Login"), pType._Login, "Options_Login");
            _Password = new PasswordModel(this, Creator.RootGroup, PasswordModel.EType.Single, pType._Password);

            UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);

            _Server = new Server(this, pType);
            _Quality = new Quality(this, pType);

            AddStatusLine();
        }
       

        protected override bool ApplyProviderParams()
        {
            Providers.PelroFenProvider pType = (Providers.PelroFenProvider)_Provider;

            // The comparison uses the untrimmed UI text, while the values stored below are
            // trimmed.
            bool bRes = ((pType._Login != _Login.GetValueFromUI()) || ((pType._Password != _Password.GetValueFromUI())));

            pType._Login = _Login.GetValueFromUI().Trim();
            pType._Password = _Password.GetValueFromUI().Trim();

            // Any result other than NoChanged, from either selector, marks the page as changed.
            if (_Server.OnOK() != UIC.LeftSide.EApplyDialogResult.NoChanged)
                bRes = true;

            if (_Quality.OnOK() != UIC.LeftSide.EApplyDialogResult.NoChanged)
                bRes = true;

            return bRes;
        }
    }
}
