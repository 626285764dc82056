/*
 * Edits the login and password of an Xtream Codes source; both are stored on the provider type,
 * not on the provider, and ApplyProviderParams reports whether either one changed.
 */
using static CPC.Loc;
using static CPC.PlatformDepended;
using NoPCL;
using ProvidersEngine;
using Tools;
using static UIC.PlatformDepended.API;

namespace UIC.DialogPanels.TVSourcesDlgPanels.ProvidersDlg
{
    public class XtreamCustomProperties:BaseProviderProperties
    {
        private UIElementModels.TextBoxModel _Login;
        private UIElementModels.PasswordModel _Password;

        public XtreamCustomProperties(BaseDlgPanel.ContextParams cp, DlgPanelInitParams imps) : base(cp, imps)
        {
            Providers.XtreamCodesProviderType xtr = (Providers.XtreamCodesProviderType)_Provider.GetProviderType();
            _Login = new UIElementModels.TextBoxModel(this, Creator.RootGroup, g.GetString("Login"), xtr.m_Login, "Options_Login", null);
            
            _Password = new UIElementModels.PasswordModel(this, Creator.RootGroup, UIElementModels.PasswordModel.EType.Single, xtr.m_Password, "");
        }

        /// <summary>
        /// Narrows the password box so that it leaves room for the password image.
        /// </summary>
        public override void AfterCreateLeftPanel()
        {
            if(_Password!=null) _Password.SetMinWidthID(UIElementModels.ESetMinWidthIDParam.TextBoxWidthMinusPswImage);
        }

        /// <summary>
        /// Compares the old values with the UI before overwriting them. For example, an unchanged
        /// login with a new password returns true; both fields are written back in every case.
        /// </summary>
        protected override bool ApplyProviderParams()
        {
            Providers.XtreamCodesProviderType xtr = (Providers.XtreamCodesProviderType)_Provider.GetProviderType();
            bool changed = xtr.m_Login != _Login.GetValueFromUI() || xtr.m_Password != _Password.GetValueFromUI();
            xtr.m_Login = _Login.GetValueFromUI();
            xtr.m_Password = _Password.GetValueFromUI();
            return changed;
        }


    }

}
