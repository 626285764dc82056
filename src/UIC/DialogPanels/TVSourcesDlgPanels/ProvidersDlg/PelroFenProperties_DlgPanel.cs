/*
 * Two login panels for the same service family. The OTT panel keeps the login and password on the
 * provider type. The M3U panel keeps them on the provider and adds server and quality choices. In
 * both, ApplyProviderParams compares the raw field text with the stored values before storing
 * trimmed copies, and returns whether anything differed.
 */
using System;

using UIC.UIElementModels;
using Providers;
using Providers.OTTBase;

namespace UIC.DialogPanels.TVSourcesDlgPanels.ProvidersDlg
{
    //*******************************
    //************ OTT **************
    //*******************************
    public class PelroFenPropertiesOTT : BaseProviderProperties
    {
        TextBoxModel _Login;
        PasswordModel _Password;

        public PelroFenPropertiesOTT(BaseDlgPanel.ContextParams cp, DlgPanelInitParams imps) : base(cp, imps)
        {
            // Credentials are read from and written to the provider type, not the provider.
            var type = _Provider.GetProviderType() as OTTBaseProviderType;

            _Login = new TextBoxModel(this, Creator.RootGroup, CPC.Loc.g.GetString("Login"), type.m_Login, "Options_Login");
            _Password = new PasswordModel(this, Creator.RootGroup, PasswordModel.EType.Single, type.m_Password);

            AddStatusLine();
        }
        protected override bool ApplyProviderParams()
        {
            var type = _Provider.GetProviderType() as OTTBaseProviderType;

            // The comparison uses untrimmed text: a stored "user" and a typed "user " count as
            // changed, yet "user" is what gets stored.
            bool bChanged = type.m_Login != _Login.GetValueFromUI() || type.m_Password != _Password.GetValueFromUI();
            type.m_Login = _Login.GetValueFromUI().Trim();
            type.m_Password = _Password.GetValueFromUI().Trim();

            return bChanged;
        }
    }


    //*******************************
    //************ M3U **************
    //*******************************
    public class PelroFenPropertiesM3U : BaseProviderProperties
    {
        TextBoxModel _Login;
        PasswordModel _Password;
        UIC.DialogPanels.TVSourcesDlgPanels.ProvidersDlg.PelroFen.Server _Server;
        UIC.DialogPanels.TVSourcesDlgPanels.ProvidersDlg.PelroFen.Quality _Quality;

        public PelroFenPropertiesM3U(BaseDlgPanel.ContextParams cp, DlgPanelInitParams imps) : base(cp, imps)
        {
            // Here the credentials are fields of the provider itself.
            var provider = _Provider as PelroFenProvider;

            _Login = new TextBoxModel(this, Creator.RootGroup, CPC.Loc.g.GetString("Login"), provider._Login, "Options_Login");
            _Password = new PasswordModel(this, Creator.RootGroup, PasswordModel.EType.Single, provider._Password);

            UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
            // Both controls receive the provider, and their OnOK results feed the change flag in
            // ApplyProviderParams.
            _Server = new UIC.DialogPanels.TVSourcesDlgPanels.ProvidersDlg.PelroFen.Server(this, provider);
            _Quality = new UIC.DialogPanels.TVSourcesDlgPanels.ProvidersDlg.PelroFen.Quality(this, provider);
            AddStatusLine();
        }
        protected override bool ApplyProviderParams()
        {
            var provider = _Provider as PelroFenProvider;

            // As in the OTT panel, the check runs before trimming.
            bool bChanged = provider._Login != _Login.GetValueFromUI() || provider._Password != _Password.GetValueFromUI();
            provider._Login = _Login.GetValueFromUI().Trim();
            provider._Password = _Password.GetValueFromUI().Trim();

            // A change of the server or quality choice also counts as a change.
            if (_Server.OnOK() != EApplyDialogResult.NoChanged)
            {
                bChanged = true;
            }
            // Quality's OnOK runs even when the server already changed, since the two checks are
            // separate.
            if (_Quality.OnOK() != EApplyDialogResult.NoChanged)
            {
                bChanged = true;
            }

            return bChanged;
        }
    }
}
