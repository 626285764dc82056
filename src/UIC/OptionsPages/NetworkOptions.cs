/*
 * Builds the network options page from the stored engine settings. The page holds a signal-refresh
 * checkbox, a buffering panel, an optional Wi-Fi-only update checkbox, video size and bitrate
 * combos, and a group of proxy fields. The proxy-enabled and login checkboxes both drive
 * UpdateProxyVisible, which shows or hides the dependent proxy fields and asks the page owner to
 * lay the page out again. ApplyOptions lets each model commit its own value through OnOK and saves
 * the engine settings if any of them changed. It then compares every proxy field with the stored
 * proxy settings and, on any difference, writes them back, saves, and reapplies settings to the
 * current engine.
 */
using CPC;
using CPC.Engines.Settings;
using System.Text;
using UIC.LeftSide;
using UIC.UIElementModels;

namespace UIC.OptionsPages
{
    class NetworkOptions : LeftSideBasePage
    {
        #region UIElements

        UIElementModels.CheckBox.RefreshSignalIfLost     _RefreshSignalIfLost;

        UIElementModels.NumberUpDownPanel.BufferingMS    _BufferingMSNumberUpDownPanel;

        /// <summary>
        /// Master switch for the proxy group; UpdateProxyVisible and ApplyOptions both read its
        /// current UI value.
        /// </summary>
        UIElementModels.CheckBox.BaseModel2              _ProxyEnabled;
        UIElementModels.TextBoxModel                     _ProxyHost;
        UIElementModels.NumberUpDownPanel.ProxyPort      _ProxyPort;
        UIElementModels.CheckBox.BaseModel2              _ProxyAuthorization;
        UIElementModels.TextBoxModel                     _ProxyLogin;
        UIElementModels.TextBoxModel                     _ProxyPassword;

        UIElementModels.ComboBox.MaxVideoSize            _MaxVideoSize;
        UIElementModels.ComboBox.MaxBitrate              _MaxBitrate;
        /// <summary>
        /// Stays null unless the device reports GSM, so ApplyOptions checks for null before reading
        /// it.
        /// </summary>
        UIElementModels.CheckBox.BaseModel2              _UpdateOnlyOwerWifi;

        #endregion //UIElements


        public NetworkOptions(object parentView, ContextParams cp) : base(cp)
        {
            _RefreshSignalIfLost = new UIElementModels.CheckBox.RefreshSignalIfLost(this);


            _BufferingMSNumberUpDownPanel = new UIElementModels.NumberUpDownPanel.BufferingMS(this, Creator.RootGroup);
            // Buffering only applies to Engine_1, so the panel is disabled when any other engine
            // was in use at construction time.
            _BufferingMSNumberUpDownPanel.Enable(EnginesSettings.UsedEngine == EnginesSettings.EEngine.Engine_1);

            var creator = Creator;
            UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(creator.RootGroup);
            if (CPC.PlatformDepended.PlatformDeviceInfo.IsGsm(out _))
            {
                _UpdateOnlyOwerWifi = new UIElementModels.CheckBox.BaseModel2(this, CPC.Loc.g.GetString("Update guide and files only over WiFi"), ExchangeHub.TaskManager._m.Settings.bUpdateGuideAndFilesOverWifi, null);
            }
            _MaxVideoSize = new UIElementModels.ComboBox.MaxVideoSize(this);
            _MaxBitrate = new UIElementModels.ComboBox.MaxBitrate(this);

            UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(creator.RootGroup);
            _ProxyEnabled = new UIElementModels.CheckBox.BaseModel2(this, Loc.g.GetString("Proxy"), EnginesSettings.Other.m_Proxy.m_bEnabled, null);

            _ProxyHost = new TextBoxModel(this, creator.RootGroup, Loc.g.GetString("Host"), EnginesSettings.Other.m_Proxy.m_Host, "proxHost");
            // The proxy detail fields start hidden; the UpdateProxyVisible call at the end of the
            // constructor sets their real visibility.
            _ProxyHost.SetVisible(false);

            _ProxyPort = new UIElementModels.NumberUpDownPanel.ProxyPort(this, creator.RootGroup);
            _ProxyPort.SetVisible(false);

            // Starts ticked when a stored login exists; the stored authentication flag is not used
            // to seed it.
            _ProxyAuthorization = new UIElementModels.CheckBox.BaseModel2(this, Loc.g.GetString("Login"), !string.IsNullOrEmpty(EnginesSettings.Other.m_Proxy.m_Login), null);
            _ProxyAuthorization.SetVisible(false);
            _ProxyLogin = new TextBoxModel(this, creator.RootGroup, Loc.g.GetString("Login"), EnginesSettings.Other.m_Proxy.m_Login, "proxLogin");
            _ProxyLogin.SetVisible(false);
            _ProxyPassword = new TextBoxModel(this, creator.RootGroup, Loc.g.GetString("Password"), EnginesSettings.Other.m_Proxy.m_Password, "proxPsw");
            _ProxyPassword.SetVisible(false);

            // Both checkboxes re-run the visibility rules whenever the user toggles them.
            _ProxyEnabled.Changed += UpdateProxyVisible;
            _ProxyAuthorization.Changed += UpdateProxyVisible;

            UpdateProxyVisible(false);
        }

        #region API

        public override string GetCaption()
        {
            return Loc.g.GetString("Network");
        }

        public override EApplyDialogResult ApplyOptions()
        {
            if (_UpdateOnlyOwerWifi != null)
            {
                ExchangeHub.TaskManager._m.Settings.bUpdateGuideAndFilesOverWifi = _UpdateOnlyOwerWifi.GetValueFromUI();
            }
            // Each OnOK commits its control and returns a result; the results are OR-ed together
            // and compared with Changed to decide whether the engine settings are saved.
            EApplyDialogResult rv = _BufferingMSNumberUpDownPanel.OnOK();
            rv = _RefreshSignalIfLost.OnOK() | rv;
            rv = _MaxVideoSize.OnOK() | rv;
            rv = _MaxBitrate.OnOK() | rv;
            if (rv >= EApplyDialogResult.Changed)
            {
                EnginesSettings.DVBEngine.Save();
            }
            // This branch is also entered when only the non-proxy controls changed, so in that
            // case the proxy values are rewritten too and the page reports
            // ChangedNeedRefreshChannel.
            if (rv >= EApplyDialogResult.Changed ||
                _ProxyEnabled.GetValueFromUI() != EnginesSettings.Other.m_Proxy.m_bEnabled ||
                _ProxyHost.GetValueFromUI() != EnginesSettings.Other.m_Proxy.m_Host ||
                _ProxyPort.GetValueFromUI() != EnginesSettings.Other.m_Proxy.m_Port ||
                _ProxyAuthorization.GetValueFromUI() != EnginesSettings.Other.m_Proxy.m_bAuthenticationEnabled ||
                _ProxyLogin.GetValueFromUI() != EnginesSettings.Other.m_Proxy.m_Login ||
                _ProxyPassword.GetValueFromUI() != EnginesSettings.Other.m_Proxy.m_Password)
            {
                EnginesSettings.Other.m_Proxy.m_bEnabled = _ProxyEnabled.GetValueFromUI();
                EnginesSettings.Other.m_Proxy.m_Host = _ProxyHost.GetValueFromUI();
                EnginesSettings.Other.m_Proxy.m_Port = _ProxyPort.GetValueFromUI();
                EnginesSettings.Other.m_Proxy.m_Login = _ProxyLogin.GetValueFromUI();
                EnginesSettings.Other.m_Proxy.m_Password = _ProxyPassword.GetValueFromUI();
                // Authentication is stored as enabled only when the checkbox is ticked and the
                // password written just above is non-empty; for example, ticked with an empty
                // password stores false.
                EnginesSettings.Other.m_Proxy.m_bAuthenticationEnabled = _ProxyAuthorization.GetValueFromUI() && !string.IsNullOrEmpty(EnginesSettings.Other.m_Proxy.m_Password);
                EnginesSettings.Other.Save();
                var engine = CPC.Engines.Main.Engines.Current;
                // Skipped when no engine is current; the settings have already been saved to
                // storage above.
                engine?.Engine_ApplySettings();

                return EApplyDialogResult.ChangedNeedRefreshChannel;
            }
            return EApplyDialogResult.NoChanged ;
        }

        public override void UpdateSettingsOnUI(AllSettings s)
        {
            _BufferingMSNumberUpDownPanel.UpdateValue();
            _RefreshSignalIfLost.UpdateValue();
            _ProxyEnabled.UpdateValue();
            // Recomputes field visibility from the freshly loaded proxy-enabled value.
            UpdateProxyVisible(false);
        }
        #endregion //API


        #region Privates

        /// <summary>
        /// Host and port are shown only while the proxy is enabled, and login and password only
        /// while the proxy and the login checkbox are both on. The login checkbox itself ends up
        /// visible only while the proxy is on and the checkbox is not ticked, because the second
        /// SetVisible call replaces the first. For example, proxy on with login ticked shows host,
        /// port, login and password and hides the checkbox. The method ends by asking the owner to
        /// lay the page out again.
        /// </summary>
        void UpdateProxyVisible(bool v)
        {
            var pe = _ProxyEnabled.GetValueFromUI();
            _ProxyHost.SetVisible(pe);
            _ProxyPort.SetVisible(pe);
            _ProxyAuthorization.SetVisible(pe);
            var aut = _ProxyAuthorization.GetValueFromUI();
            _ProxyAuthorization.SetVisible(pe && !aut);
            _ProxyLogin.SetVisible(pe & aut);
            _ProxyPassword.SetVisible(pe & aut);
            Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
        }

        #endregion
    }
}
