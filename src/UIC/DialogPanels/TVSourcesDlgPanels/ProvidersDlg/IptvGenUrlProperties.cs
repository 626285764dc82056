/*
 * Edits the login, and the password unless the source is in token mode, of a generated-URL IPTV
 * source. The values are kept on its provider type rather than on the provider.
 * ApplyProviderParams writes the fields back, has the type rebuild its URL, and returns whether
 * any value differed from the stored one.
 */
using System;
using System.Text;
using static CPC.Loc;
using CPC.Scanner;

using UIC.UIElementModels;
using UIC.DialogPanels.TVSourcesDlgPanels.Helpers;
using CPC.Customization;

namespace UIC.DialogPanels.TVSourcesDlgPanels.ProvidersDlg
{
    public class IptvGenUrlProperties : BaseProviderProperties 
    {
        TextBoxModel _Login;
        PasswordModel _Password;

        private bool IsOnlyLogin { get { return (_Provider as Providers.GenUrlIptvProvider).IsOnlyLogin(); } }

        public IptvGenUrlProperties(BaseDlgPanel.ContextParams cp, DlgPanelInitParams imps)
          : base(cp, imps)
        {
            // Read from _Provider before the override below, so the token-mode check uses the
            // provider the base class set.
            var provider = _Provider as Providers.GenUrlIptvProvider;
            // A provider in the init params replaces the base's provider and result action; the
            // cast throws if it is not a GenUrlIptvProvider.
            if (imps.Provider != null)
            {
                _Provider = (Providers.GenUrlIptvProvider)imps.Provider;
                _ResultAction = imps.ResultAction;
            }
            Providers.GenUrlIptvProviderType genUrlProviderType = _Provider.GetProviderType() as Providers.GenUrlIptvProviderType;

            // Token mode shows a single key field stored in m_Login and creates no password box,
            // which leaves _Password null.
            if (provider.bTokenMode)
            {
                _Login = new TextBoxModel(this, Creator.RootGroup, Loc.g.GetString("Login_Key"), genUrlProviderType.m_Login, "Login_Key", null);
            }
            else
            {
                _Login = new TextBoxModel(this, Creator.RootGroup, Loc.g.GetString("Login"), genUrlProviderType.m_Login, "Options_Login", null);

                _Password = new PasswordModel(this, Creator.RootGroup, PasswordModel.EType.Single, genUrlProviderType.m_Password);
            }

            // The disable button needs this customization switch as well as the caller's flag.
            if ( Manager.Current.GetDefault_BoolValue(BaseCustom.EBool.PossibleDisableIptvUrlGenProvider))
            {
                UIElementModelsViewCreator.Factory.CreateVerticalDivForButtonsView(Creator.RootGroup);
                if (imps.bShowDisableTvSource) new OptionsDisableTvSourceButton2(this, _Provider.GetProviderType().DeviceInfo, _ResultAction);
            }
        }

        public override void AfterCreateLeftPanel()
        {
            // In token mode there is no password box, so nothing is sized.
            if (_Password != null) _Password.SetMinWidthID(ESetMinWidthIDParam.TextBoxWidthMinusPswImage);
        }

        protected override bool ApplyProviderParams()
        {
            Providers.GenUrlIptvProviderType genUrlProviderType = _Provider.GetProviderType() as Providers.GenUrlIptvProviderType;
            // Computed before the writes below: true if the login changed, or if a password box
            // exists and the password changed. For example, the same login with a new password
            // gives true.
            bool bRet = genUrlProviderType.m_Login != _Login.GetValueFromUI() || (_Password != null && genUrlProviderType.m_Password != _Password.GetValueFromUI());

            genUrlProviderType.m_Login = _Login.GetValueFromUI();
            if (_Password != null) genUrlProviderType.m_Password = _Password.GetValueFromUI();

            // The URL is rebuilt on every apply, even when nothing changed.
            genUrlProviderType.MakeUrl();

            return bRet;
        }
    }
}
