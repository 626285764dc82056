/*
 * Edits the login of a generated-URL IPTV source, whose credentials are stored on its provider
 * type. In token mode only a key box is shown; otherwise there is a login box and a single
 * password box. ApplyProviderParams copies the values to the type and calls MakeUrl, so the URL is
 * rebuilt from the new credentials.
 */
using System;

using UIC.UIElementModels;
using Providers;

namespace UIC.DialogPanels.TVSourcesDlgPanels.ProvidersDlg
{
    public class IptvGenUrlProperties : BaseProviderProperties
    {
        TextBoxModel _Login;
        PasswordModel _Password;

        bool IsOnlyLogin => (_Provider as GenUrlIptvProvider).IsOnlyLogin();

        public IptvGenUrlProperties(BaseDlgPanel.ContextParams cp, DlgPanelInitParams imps) : base(cp, imps)
        {
            var provider = _Provider as GenUrlIptvProvider;
            // A provider in the init params replaces the base one, together with its result
            // action, for all steps after this one.
            if (imps.Provider != null)
            {
                _Provider = imps.Provider as GenUrlIptvProvider;
                _ResultAction = imps.ResultAction;
            }

            var prType = _Provider.GetProviderType() as GenUrlIptvProviderType;

            if (provider.bTokenMode)
            {
                _Login = new TextBoxModel(this, Creator.RootGroup, CPC.Loc.g.GetString("Login_Key"), prType.m_Login, "Login_Key");
            }
            else
            {
                _Login = new TextBoxModel(this, Creator.RootGroup, CPC.Loc.g.GetString("Login"), prType.m_Login, "Options_Login");

                _Password = new PasswordModel(this, Creator.RootGroup, PasswordModel.EType.Single, prType.m_Password);
            }
            // The disable button needs both the customization switch and the init params flag.
            if (CPC.Customization.Manager.Current.GetDefault_BoolValue(CPC.Customization.BaseCustom.EBool.PossibleDisableIptvUrlGenProvider))
            {
                UIElementModelsViewCreator.Factory.CreateVerticalDivForButtonsView(Creator.RootGroup);
                if (imps.bShowDisableTvSource)
                {
                    new OptionsDisableTvSourceButton2(this, _Provider.GetProviderType().DeviceInfo, _ResultAction);
                }
            }
        }
        /// <summary>
        /// The password field exists only outside token mode, so it can be null here.
        /// </summary>
        public override void AfterCreateLeftPanel()
        {
            if (_Password != null)
            {
                _Password.SetMinWidthID(ESetMinWidthIDParam.TextBoxWidthMinusPswImage);
            }
        }
        protected override bool ApplyProviderParams()
        {
            var prType = _Provider.GetProviderType() as GenUrlIptvProviderType;
            // Computed before the copy: true when the login text equals the stored login, or when
            // a password box exists and its text equals the stored password. For example, an
            // unchanged login with a new password gives true.
            bool bSame = prType.m_Login == _Login.GetValueFromUI() || _Password != null && prType.m_Password == _Password.GetValueFromUI();

            prType.m_Login = _Login.GetValueFromUI();
            if (_Password != null)
            {
                prType.m_Password = _Password.GetValueFromUI();
            }
            prType.MakeUrl();
            return bSame;
        }
    }
}
