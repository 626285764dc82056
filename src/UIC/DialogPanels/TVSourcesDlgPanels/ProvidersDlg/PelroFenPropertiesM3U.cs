/*
 * Edits the login, password, server and quality of a PelroFen M3U provider, all stored on the
 * provider itself. ApplyProviderParams trims and stores the credentials, commits the server and
 * quality controls, and returns true if any of the four changed.
 */
using System;
using System.Text;
using UIC.UIElementModels;
using Providers;
using static CPC.Loc;
using UIC.DialogPanels.TVSourcesDlgPanels.ProvidersDlg.PelroFen;

namespace UIC.DialogPanels.TVSourcesDlgPanels.ProvidersDlg
{
    public class PelroFenPropertiesM3U : BaseProviderProperties
    {
        TextBoxModel _Login;

        PasswordModel _Password;

        PelroFen.Server _Server;
        PelroFen.Quality _Quality;

        public PelroFenPropertiesM3U(BaseDlgPanel.ContextParams cp, DlgPanelInitParams imps)
          : base(cp, imps)
        {
            // Direct cast, so a provider of another kind throws InvalidCastException.
            PelroFenProvider p = (PelroFenProvider)_Provider;

            _Login = new TextBoxModel(this, Creator.RootGroup, g.GetString("Login"), p._Login, "Options_Login", null);

            _Password = new PasswordModel(this, Creator.RootGroup, PasswordModel.EType.Single, p._Password);

            UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);

                _Server = new Server(this, p);
                _Quality = new Quality(this, p);

            AddStatusLine();
        }

        protected override bool ApplyProviderParams()
        {
            PelroFenProvider p = (PelroFenProvider)_Provider;

            // Compared before the writes below, using the raw field text.
            bool bRet = p._Login != _Login.GetValueFromUI() || p._Password != _Password.GetValueFromUI();

            p._Login = _Login.GetValueFromUI().Trim();
            p._Password = _Password.GetValueFromUI().Trim();

            // Server and quality each report their own change state; a change in either one also
            // makes the result true.
            if (_Server.OnOK() != EApplyDialogResult.NoChanged) bRet = true;
            if (_Quality.OnOK() != EApplyDialogResult.NoChanged) bRet = true;
            return bRet;
        }
    }
}
