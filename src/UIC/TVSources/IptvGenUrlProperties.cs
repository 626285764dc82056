/*
 * Edits the credentials of a URL-generating IPTV source and rebuilds its URL from them. In token
 * mode a single key field is shown and _Password stays null; otherwise a login field and a
 * password field are shown. The values live on the GenUrlIptvProviderType, not on the provider,
 * and ApplyProviderParams writes them back before calling MakeUrl. A disable-source button appears
 * only when customization allows disabling this provider kind and disabling is not hidden.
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

namespace UIC.TVSources
{
    public class IptvGenUrlProperties : BaseProviderProperties
    {

        private TextBoxModel _Login;
        private PasswordModel _Password;

        private bool IsOnlyLogin { get { return (_Provider as GenUrlIptvProvider).IsOnlyLogin(); } }

        public IptvGenUrlProperties(object parentView, ContextParams cp, LeftSideInitParams imps) : base(cp, imps)
        {

            GenUrlIptvProvider provider = _Provider as GenUrlIptvProvider;

            // When the init params carry a provider, it and its result action replace the ones the
            // base set, and the provider type below is read from it.
            if (imps.Provider != null)
            {
                _Provider = (GenUrlIptvProvider)imps.Provider;
                _ResultAction = imps.ResultAction;
            }

            GenUrlIptvProviderType pType = (GenUrlIptvProviderType)_Provider.GetProviderType();

            if (provider.bTokenMode)
            {
                _Login = new TextBoxModel(this, Creator.RootGroup, Loc.g.GetString("Login_Key"), pType.m_Login, "Login_Key");
            }
            else
            {
                _Login = new TextBoxModel(this, Creator.RootGroup, Loc.g.GetString("Login"), pType.m_Login, "Options_Login");
                _Password = new PasswordModel(this, Creator.RootGroup, PasswordModel.EType.Single, pType.m_Password);
            }

            if (CPC.Customization.Manager.Current.GetDefault_BoolValue(CPC.Customization.BaseCustom.EBool.PossibleDisableIptvUrlGenProvider))
            {
                UIElementModelsViewCreator.Factory.CreateVerticalDivForButtonsView(Creator.RootGroup);

                if (!bHideDisableSource)
                    new UIC.UIElementModels.OptionsDisableTvSourceButton2(this, _Provider == null ? null : _Provider.GetProviderType().DeviceInfo, _ResultAction);
            }
        }

        public override void AfterCreateLeftPanel()
        {
            // Only the password field exists in non-token mode, and only it gets the narrower
            // width that leaves room for the password image.
            if (_Password != null)
                _Password.SetMinWidthID(ESetMinWidthIDParam.TextBoxWidthMinusPswImage);
        }

        protected override bool ApplyProviderParams()
        {
            GenUrlIptvProviderType pType = (GenUrlIptvProviderType)_Provider.GetProviderType();

            // A change is any difference in login, or in password when a password field exists;
            // for example, token mode with an unchanged key gives false.
            bool bRes = ((pType.m_Login != _Login.GetValueFromUI()) || ((_Password != null) && (pType.m_Password != _Password.GetValueFromUI())));

            pType.m_Login = _Login.GetValueFromUI();
            if (_Password != null)
                pType.m_Password = _Password.GetValueFromUI();

            // The URL is rebuilt on every apply, even when nothing changed.
            pType.MakeUrl();

            return bRes;
        }
    }
}
