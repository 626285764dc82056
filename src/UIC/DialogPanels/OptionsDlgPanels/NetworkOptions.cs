/*
 * Edits network playback settings and proxy settings, and applies them in two stages. The
 * engine-side controls (buffering, signal refresh, max video size, max bitrate) save DVBEngine
 * settings when any of them reports a change. The proxy controls are then compared field by field
 * with EnginesSettings.Other.m_Proxy and, if anything differs, copied back, saved and pushed to
 * the current engine. UpdateProxyVisible runs from the constructor, from UpdateSettingsOnUI and on
 * each proxy check box change, and decides which proxy fields show.
 */
using CPC.Engines.ProgEngine;
using CPC.Engines.Settings;
using static CPC.Loc;
using static CPC.PlatformDepended;
using ExchangeHub;
using UIC.UIElementModels;

namespace UIC.DialogPanels.OptionsDlgPanels
{
    class NetworkOptions : BaseDlgPanel
    {
        //===Сеть
        UIElementModels.CheckBox.RefreshSignalIfLost _RefreshSignalIfLost;
        UIElementModels.NumberUpDownPanel.BufferingMS _BufferingMSNumberUpDownPanel;
        UIElementModels.CheckBox.BaseModel2 _ProxyEnabled;
        TextBoxModel _ProxyHost;
        UIElementModels.NumberUpDownPanel.ProxyPort _ProxyPort;
        UIElementModels.CheckBox.BaseModel2 _ProxyAuthorization;
        TextBoxModel _ProxyLogin;
        TextBoxModel _ProxyPassword;
        UIElementModels.ComboBox.MaxVideoSize _MaxVideoSize;
        UIElementModels.ComboBox.MaxBitrate _MaxBitrate;

        /// <summary>
        /// Created only on devices where IsGsm reports true and null elsewhere, which is why
        /// ApplyOptions checks it before reading it.
        /// </summary>
        UIElementModels.CheckBox.BaseModel2 _UpdateOnlyOwerWifi = null;

        public NetworkOptions(ContextParams cp)
            : base(cp)
        {
            _RefreshSignalIfLost = new UIElementModels.CheckBox.RefreshSignalIfLost(this);
            _BufferingMSNumberUpDownPanel = new UIElementModels.NumberUpDownPanel.BufferingMS(this, Creator.RootGroup);
            // Buffering can be edited only while NetEngine is the engine in use.
            _BufferingMSNumberUpDownPanel.Enable(EnginesSettings.UsedEngine == EnginesSettings.EEngine.NetEngine);
            var uem = Creator;
            UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(uem.RootGroup);

            bool b;
            if (PlatformDeviceInfo.IsGsm(out b))
            {
                _UpdateOnlyOwerWifi = new UIElementModels.CheckBox.BaseModel2(this, g.GetString("Update guide and files only over WiFi"), TaskManager._m.Settings.bUpdateGuideAndFilesOverWifi);
            }

            _MaxVideoSize = new UIElementModels.ComboBox.MaxVideoSize(this);
            _MaxBitrate = new UIElementModels.ComboBox.MaxBitrate(this);

            UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(uem.RootGroup);
            //Прокси
            _ProxyEnabled = new UIElementModels.CheckBox.BaseModel2(this, g.GetString("Proxy"), EnginesSettings.Other.m_Proxy.m_bEnabled);
            _ProxyHost = new TextBoxModel(this, uem.RootGroup, g.GetString("Host"), EnginesSettings.Other.m_Proxy.m_Host, "proxHost");
            _ProxyHost.SetVisible(false);
            _ProxyPort = new UIElementModels.NumberUpDownPanel.ProxyPort(this, uem.RootGroup);
            _ProxyPort.SetVisible(false);
            // Starts checked when a proxy login is stored, not from m_bAuthenticationEnabled.
            _ProxyAuthorization = new UIElementModels.CheckBox.BaseModel2(this, g.GetString("Login"), !string.IsNullOrEmpty(EnginesSettings.Other.m_Proxy.m_Login));
            _ProxyAuthorization.SetVisible(false);
            _ProxyLogin = new TextBoxModel(this, uem.RootGroup, g.GetString("Login"), EnginesSettings.Other.m_Proxy.m_Login, "proxLogin");
            _ProxyLogin.SetVisible(false);
            _ProxyPassword = new TextBoxModel(this, uem.RootGroup, g.GetString("Password"), EnginesSettings.Other.m_Proxy.m_Password, "proxPsw");
            _ProxyPassword.SetVisible(false);
            _ProxyEnabled.Changed += UpdateProxyVisible;
            _ProxyAuthorization.Changed += UpdateProxyVisible;
            // The hidden defaults set above are overwritten here to match the initial check box
            // states.
            UpdateProxyVisible(false);
        }

        public override string GetCaption()
        {
            return g.GetString("Network");
        }

        //--------------------- IOptions ----------------------
        public override EApplyDialogResult ApplyOptions()
        {
            if (_UpdateOnlyOwerWifi != null)
            {
                // Stored directly; this value does not feed the returned result.
                TaskManager._m.Settings.bUpdateGuideAndFilesOverWifi = _UpdateOnlyOwerWifi.GetValueFromUI();
            }
            EApplyDialogResult ret = _BufferingMSNumberUpDownPanel.OnOK();
            // Results are OR-combined so a change reported by any control survives into ret.
            ret = _RefreshSignalIfLost.OnOK() | ret;
            ret = _MaxVideoSize.OnOK() | ret;
            ret = _MaxBitrate.OnOK() | ret;
            if (ret >= EApplyDialogResult.Changed)
                EnginesSettings.DVBEngine.Save();

            // b is true if the engine controls changed or any proxy field differs from the stored
            // proxy; only then are proxy values written.
            bool b = ret >= EApplyDialogResult.Changed;
            b = b || _ProxyEnabled.GetValueFromUI() != EnginesSettings.Other.m_Proxy.m_bEnabled;
            b = b || _ProxyHost.GetValueFromUI() != EnginesSettings.Other.m_Proxy.m_Host;
            b = b || _ProxyPort.GetValueFromUI() != EnginesSettings.Other.m_Proxy.m_Port;
            b = b || _ProxyAuthorization.GetValueFromUI() != EnginesSettings.Other.m_Proxy.m_bAuthenticationEnabled;
            b = b || _ProxyLogin.GetValueFromUI() != EnginesSettings.Other.m_Proxy.m_Login;
            b = b || _ProxyPassword.GetValueFromUI() != EnginesSettings.Other.m_Proxy.m_Password;

            if (!b) return EApplyDialogResult.NoChanged;

            EnginesSettings.Other.m_Proxy.m_bEnabled = _ProxyEnabled.GetValueFromUI();
            EnginesSettings.Other.m_Proxy.m_Host = _ProxyHost.GetValueFromUI();
            EnginesSettings.Other.m_Proxy.m_Port = _ProxyPort.GetValueFromUI();
            EnginesSettings.Other.m_Proxy.m_Login = _ProxyLogin.GetValueFromUI();
            EnginesSettings.Other.m_Proxy.m_Password = _ProxyPassword.GetValueFromUI();
            // Authentication counts as on only if its box is checked and a password was entered: a
            // checked box with an empty password stores false.
            EnginesSettings.Other.m_Proxy.m_bAuthenticationEnabled = _ProxyAuthorization.GetValueFromUI() && !string.IsNullOrEmpty(EnginesSettings.Other.m_Proxy.m_Password);
            EnginesSettings.Other.Save();
            var engCpc = CPC.Engines.Main.Engines.Current;
            if (engCpc != null) engCpc.Engine_ApplySettings();
            // Any change, engine-side or proxy, yields ChangedNeedRefreshChannel here, after the
            // proxy is saved and the current engine, if any, reapplies its settings.
            return EApplyDialogResult.ChangedNeedRefreshChannel;
        }
        public override void UpdateSettingsOnUI(AllSettings s)
        {
            _BufferingMSNumberUpDownPanel.UpdateValue();
            _RefreshSignalIfLost.UpdateValue();
            _ProxyEnabled.UpdateValue();
            // Only buffering, signal refresh and proxy-enabled are reloaded; other fields keep
            // their on-screen values.
            UpdateProxyVisible(false);
        }

        /// <summary>
        /// The parameter is not read; the signature lets this serve as the Changed handler of both
        /// proxy check boxes. With the proxy off every proxy field hides; with it on, host and port
        /// show, and the Login box gives way to the login and password fields once it is checked.
        /// </summary>
        void UpdateProxyVisible(bool v)
        {
            bool bProx = _ProxyEnabled.GetValueFromUI();
            _ProxyHost.SetVisible(bProx);
            _ProxyPort.SetVisible(bProx);
            _ProxyAuthorization.SetVisible(bProx);
            bool auth = _ProxyAuthorization.GetValueFromUI();
            _ProxyAuthorization.SetVisible(bProx && !auth);
            _ProxyLogin.SetVisible(bProx & auth);
            _ProxyPassword.SetVisible(bProx & auth);

            // Lets the owning page re-lay out after the visibility changes.
            Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
        }
    }
}
