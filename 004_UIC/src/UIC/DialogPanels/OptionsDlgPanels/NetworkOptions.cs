/*
 * Edits network settings: signal refresh, buffering, WiFi-only updates, video size and bitrate
 * limits, and proxy. The constructor creates every element with the proxy fields hidden, wires
 * both proxy checkboxes to UpdateProxyVisible, and runs it once to set the real visibility.
 * ApplyOptions writes the WiFi flag directly, lets the engine-setting elements apply themselves
 * and saves them. It then compares the proxy fields with the stored settings, and it rewrites and
 * applies the proxy when anything changed.
 */
namespace UIC.DialogPanels.OptionsDlgPanels
{
    class NetworkOptions : BaseDlgPanel
    {
        UIC.UIElementModels.CheckBox.RefreshSignalIfLost _RefreshSignalIfLost;
        UIC.UIElementModels.NumberUpDownPanel.BufferingMS _BufferingMSNumberUpDownPanel;

        UIC.UIElementModels.CheckBox.BaseModel2 _ProxyEnabled;
        UIC.UIElementModels.TextBoxModel _ProxyHost;
        UIC.UIElementModels.NumberUpDownPanel.ProxyPort _ProxyPort;

        UIC.UIElementModels.CheckBox.BaseModel2 _ProxyAuthorization;
        UIC.UIElementModels.TextBoxModel _ProxyLogin;
        UIC.UIElementModels.TextBoxModel _ProxyPassword;

        UIC.UIElementModels.ComboBox.MaxVideoSize _MaxVideoSize;

        UIC.UIElementModels.ComboBox.MaxBitrate _MaxBitrate;

        UIC.UIElementModels.CheckBox.BaseModel2 _UpdateOnlyOwerWifi;

        public NetworkOptions(ContextParams cp)
            : base(cp)
        {
            _RefreshSignalIfLost = new UIC.UIElementModels.CheckBox.RefreshSignalIfLost(this);

            UIC.UIElementModels.UIElementModelsViewCreator creator =  this.Creator;
            _BufferingMSNumberUpDownPanel = new UIC.UIElementModels.NumberUpDownPanel.BufferingMS(this, this.Creator.RootGroup);
            // Buffering can be edited only with the DVBLib engine; with any other engine the panel
            // is disabled.
            _BufferingMSNumberUpDownPanel.Enable(CPC.Engines.Settings.EnginesSettings.UsedEngine == CPC.Engines.Settings.EnginesSettings.EEngine.DVBLib);


            UIC.UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(creator.RootGroup);

            bool isGsm;
            // The WiFi-only checkbox exists only when IsGsm returns true, which is why
            // ApplyOptions checks the field for null.
            if (CPC.PlatformDepended.PlatformDeviceInfo.IsGsm(out isGsm))
            {
                this._UpdateOnlyOwerWifi = new UIC.UIElementModels.CheckBox.BaseModel2(this, CPC.Loc.g.GetString("Update guide and files only over WiFi"), ExchangeHub.TaskManager._m.Settings.bUpdateGuideAndFilesOverWifi);
            }

            this._MaxVideoSize = new UIC.UIElementModels.ComboBox.MaxVideoSize(this);
            this._MaxBitrate = new UIC.UIElementModels.ComboBox.MaxBitrate(this);

            UIC.UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(creator.RootGroup);

            this._ProxyEnabled = new UIC.UIElementModels.CheckBox.BaseModel2(this, CPC.Loc.g.GetString("Proxy"), CPC.Engines.Settings.EnginesSettings.Other.m_Proxy.m_bEnabled);
            this._ProxyHost = new UIC.UIElementModels.TextBoxModel(this, creator.RootGroup, CPC.Loc.g.GetString("Host"), CPC.Engines.Settings.EnginesSettings.Other.m_Proxy.m_Host, "proxHost", null);
            // All proxy fields start hidden; the UpdateProxyVisible call at the end of the
            // constructor decides which ones show.
            this._ProxyHost.SetVisible(false);
            this._ProxyPort = new UIC.UIElementModels.NumberUpDownPanel.ProxyPort(this, this.Creator.RootGroup);
            this._ProxyPort.SetVisible(false);

            // The login checkbox starts checked when a proxy login is stored.
            this._ProxyAuthorization = new UIC.UIElementModels.CheckBox.BaseModel2(this, CPC.Loc.g.GetString("Login"), !string.IsNullOrEmpty(CPC.Engines.Settings.EnginesSettings.Other.m_Proxy.m_Login));
            this._ProxyAuthorization.SetVisible(false);

            this._ProxyLogin = new UIC.UIElementModels.TextBoxModel(this, creator.RootGroup, CPC.Loc.g.GetString("Login"), CPC.Engines.Settings.EnginesSettings.Other.m_Proxy.m_Login, "proxLogin", null);
            this._ProxyLogin.SetVisible(false);
            this._ProxyPassword = new UIC.UIElementModels.TextBoxModel(this, creator.RootGroup, CPC.Loc.g.GetString("Password"), CPC.Engines.Settings.EnginesSettings.Other.m_Proxy.m_Password, "proxPsw", null);
            this._ProxyPassword.SetVisible(false);

            // Both checkboxes rerun the visibility rules whenever they change.
            this._ProxyEnabled.Changed += this.UpdateProxyVisible;
            this._ProxyAuthorization.Changed += this.UpdateProxyVisible;

            UpdateProxyVisible(false);
        }

        public override string GetCaption()
        {
            return CPC.Loc.g.GetString("Network");
        }

        public override EApplyDialogResult ApplyOptions()
        {
            if (_UpdateOnlyOwerWifi != null)
                ExchangeHub.TaskManager._m.Settings.bUpdateGuideAndFilesOverWifi = _UpdateOnlyOwerWifi.GetValueFromUI();

            // Each element's OnOK result is ORed into ret, and the engine settings are saved once
            // if the combined value is Changed or higher.
            EApplyDialogResult ret = _BufferingMSNumberUpDownPanel.OnOK();
            ret = _RefreshSignalIfLost.OnOK() | ret;
            ret = this._MaxVideoSize.OnOK() | ret;
            ret = this._MaxBitrate.OnOK() | ret;
            if (ret >= EApplyDialogResult.Changed)
            {
                CPC.Engines.Settings.EnginesSettings.DVBEngine.Save();
            }

            // This block also runs when only engine settings changed. In that case the panel still
            // rewrites and saves all proxy fields, reapplies the current engine's settings and
            // returns ChangedNeedRefreshChannel.
            if (ret >= EApplyDialogResult.Changed ||
                this._ProxyEnabled.GetValueFromUI() != CPC.Engines.Settings.EnginesSettings.Other.m_Proxy.m_bEnabled ||
                this._ProxyHost.GetValueFromUI() != CPC.Engines.Settings.EnginesSettings.Other.m_Proxy.m_Host ||
                this._ProxyPort.GetValueFromUI() != CPC.Engines.Settings.EnginesSettings.Other.m_Proxy.m_Port ||
                this._ProxyAuthorization.GetValueFromUI() != CPC.Engines.Settings.EnginesSettings.Other.m_Proxy.m_bAuthenticationEnabled ||
                this._ProxyLogin.GetValueFromUI() != CPC.Engines.Settings.EnginesSettings.Other.m_Proxy.m_Login ||
                this._ProxyPassword.GetValueFromUI() != CPC.Engines.Settings.EnginesSettings.Other.m_Proxy.m_Password)
            {
                CPC.Engines.Settings.EnginesSettings.Other.m_Proxy.m_bEnabled = this._ProxyEnabled.GetValueFromUI();
                CPC.Engines.Settings.EnginesSettings.Other.m_Proxy.m_Host = this._ProxyHost.GetValueFromUI();
                CPC.Engines.Settings.EnginesSettings.Other.m_Proxy.m_Port = this._ProxyPort.GetValueFromUI();
                CPC.Engines.Settings.EnginesSettings.Other.m_Proxy.m_Login = this._ProxyLogin.GetValueFromUI();
                CPC.Engines.Settings.EnginesSettings.Other.m_Proxy.m_Password = this._ProxyPassword.GetValueFromUI();
                // Authentication is enabled only when the checkbox is set and the password just
                // stored is non-empty; for example, a checked box with an empty password saves
                // false.
                CPC.Engines.Settings.EnginesSettings.Other.m_Proxy.m_bAuthenticationEnabled = this._ProxyAuthorization.GetValueFromUI() && !string.IsNullOrEmpty(CPC.Engines.Settings.EnginesSettings.Other.m_Proxy.m_Password);
                
                CPC.Engines.Settings.EnginesSettings.Other.Save();

                var eng = CPC.Engines.Main.Engines.Current;
                if (eng!=null)
                    eng.Engine_ApplySettings();
                ret = EApplyDialogResult.ChangedNeedRefreshChannel;
            }
            else
                ret = EApplyDialogResult.NoChanged;

            return ret;
        }

        public override void UpdateSettingsOnUI(CPC.Engines.Settings.AllSettings s)
        {
            // Only buffering, signal refresh and the proxy enabled flag are reloaded here; proxy
            // visibility is then recomputed from the refreshed checkbox.
            this._BufferingMSNumberUpDownPanel.UpdateValue();
            this._RefreshSignalIfLost.UpdateValue();
            this._ProxyEnabled.UpdateValue();
            UpdateProxyVisible(false);
        }

        /// <summary>
        /// The bool parameter lets this method serve as the Changed handler; its value is not read.
        /// Host and port show whenever the proxy is enabled. The login checkbox shows only while
        /// the proxy is enabled and the box is unchecked, which overrides the first SetVisible on
        /// it. Login and password show only while the proxy is enabled and the box is checked, so
        /// checking Login hides that checkbox and reveals the two text fields. The owner is then
        /// told to lay out again.
        /// </summary>
        private void UpdateProxyVisible(bool v)
        {
            bool proxyEnabled = this._ProxyEnabled.GetValueFromUI();
            this._ProxyHost.SetVisible(proxyEnabled);
            this._ProxyPort.SetVisible(proxyEnabled);
            this._ProxyAuthorization.SetVisible(proxyEnabled);
            var authorization = this._ProxyAuthorization.GetValueFromUI();
            this._ProxyAuthorization.SetVisible(proxyEnabled && !authorization);
            this._ProxyLogin.SetVisible(proxyEnabled & authorization);
            this._ProxyPassword.SetVisible(proxyEnabled & authorization);
            this.Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
        }

    }

}
