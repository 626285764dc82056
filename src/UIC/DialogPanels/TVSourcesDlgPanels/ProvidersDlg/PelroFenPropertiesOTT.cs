/*
 * Edits the login and password of an OTT source, both held on its provider type.
 * ApplyProviderParams trims and stores both and returns whether either differed from the stored
 * value.
 */
using System;
using System.Text;
using UIC.UIElementModels;
using static CPC.Loc;

namespace UIC.DialogPanels.TVSourcesDlgPanels.ProvidersDlg 
{
    public class PelroFenPropertiesOTT : BaseProviderProperties
    {
        TextBoxModel _Login;

        PasswordModel _Password;

        public PelroFenPropertiesOTT(BaseDlgPanel.ContextParams cp, DlgPanelInitParams imps)
          : base(cp, imps)
        {
            // Direct cast to OTTBaseProviderType, so a provider type of another kind throws
            // InvalidCastException.
            var prType = (Providers.OTTBase.OTTBaseProviderType)_Provider.GetProviderType();

            _Login = new TextBoxModel(this, Creator.RootGroup, g.GetString("Login"), prType.m_Login, "Options_Login", null);

            _Password = new PasswordModel(this, Creator.RootGroup, PasswordModel.EType.Single, prType.m_Password);

            AddStatusLine();
        }

        protected override bool ApplyProviderParams()
        {
            var prType = (Providers.OTTBase.OTTBaseProviderType)_Provider.GetProviderType();

            // Compared before the writes below, on the raw field text; trimming happens only when
            // the values are stored.
            bool bRet = prType.m_Login != _Login.GetValueFromUI() || prType.m_Password != _Password.GetValueFromUI();

            prType.m_Login = _Login.GetValueFromUI().Trim();
            prType.m_Password = _Password.GetValueFromUI().Trim();

            return bRet;
        }
    }
}
