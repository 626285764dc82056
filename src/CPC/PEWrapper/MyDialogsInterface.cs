/*
 * Implements the dialog interface the providers engine calls, and turns each request into a
 * left-panel mode switch on the main activity instead of opening a window. Most handlers wrap the
 * provider and the caller's result action in MenuPanelInitParams, so the panel that opens receives
 * the action it is expected to report back through. Handlers that have no provider or no panel
 * call the result action with false at once, and the scanner report simply returns false. The
 * parent password check answers true straight away when no check is requested, and otherwise shows
 * a popup on the UI thread.
 */
namespace CPC.PEWrapper
{
    public class MyDialogsInterface : ProvidersEngine.IDialogsInterface
    {
        public bool ScannerReportDlg(ProvidersEngine.MyDialogOwner parent, System.Collections.Generic.List<BaseTypes.Channel> new_channel_list,
                                     System.Collections.Generic.List<BaseTypes.Channel> old_channel_list)
        {
            // No scanner report is shown; the caller always gets false.
            return false;
        }

        public void InternetTVOptionsDlg(ProvidersEngine.MyDialogOwner owner, Providers.Provider prov, BaseTypes.DeviceID baseDeviceID, ProvidersEngine.DialogResultAction resultAction)
        {
            // A null provider is declined with false at once, so the caller is not left waiting
            // for a panel that never opens.
            if (prov != null)
            {
                CPC.UI.MenuPanelInitParams p = new CPC.UI.MenuPanelInitParams(prov, resultAction);
                CpcApi.UICOwner.GetMainActivityApi().IUIMainApi_SwitchMode(CPC.UI.ELeftPanelMode.InternetTVProperties, CPC.UI.EVideoPanelMode.NoneExt, p);
            }
            else
                resultAction.Action(false);
        }
        public void IptvOptionsDlg(ProvidersEngine.MyDialogOwner owner2, Providers.BaseNetProvider prov, ProvidersEngine.DialogResultAction resultAction)
        {
            // IPTV_Properties stays the mode when prov is null or matches none of the types below;
            // a null prov is still passed into the init params.
            CPC.UI.ELeftPanelMode mode = CPC.UI.ELeftPanelMode.IPTV_Properties;
            if (prov != null)
            {
                // The first match in this chain sets the mode, so a type deriving from one tested
                // earlier gets the earlier type's mode.
                if (prov is Providers.GenUrlIptvProvider)
                    mode = CPC.UI.ELeftPanelMode.IPTV_GenUrl;
                else if(prov is Providers.PelroFenProvider)
                    mode = CPC.UI.ELeftPanelMode.IPTV_PelroFen;
                else if (prov is Providers.DvbOverIPProvider)
                    mode = CPC.UI.ELeftPanelMode.DVB_OverIP;
                else if (prov is Providers.TemplateM3uListProvider)
                    mode = CPC.UI.ELeftPanelMode.M3U_Template;
                else if (prov is Providers.VodListProvider)
                    mode = CPC.UI.ELeftPanelMode.IPTV_VodList;
                else if (prov is Providers.TricolorTVProvider)
                    mode = CPC.UI.ELeftPanelMode.IPTV_Tricolor;
            }
            CpcApi.UICOwner.GetMainActivityApi().IUIMainApi_SwitchMode(mode, CPC.UI.EVideoPanelMode.NoneExt, new CPC.UI.MenuPanelInitParams(prov, resultAction));
        }

        public void IptvBlindSearchOptionsDlg(ProvidersEngine.MyDialogOwner owner, Providers.BlindSearchIPTVProvider prov, ProvidersEngine.DialogResultAction action)
        {
            // Unlike the handlers above, this one does no null check, and prov is passed to the
            // panel as given.
            CpcApi.UICOwner.GetMainActivityApi().IUIMainApi_SwitchMode(CPC.UI.ELeftPanelMode.BlindSearchParams, CPC.UI.EVideoPanelMode.NoneExt, new CPC.UI.MenuPanelInitParams(prov, action));
        }

        public void IptvBlindSearchScanDlg(Providers.BlindSearchIPTVProvider prov)
        {
            // The scan dialog is delegated to UICOwner and takes no result action, so nothing
            // reports back through this interface.
            CpcApi.UICOwner.IptvBlindSearchScanDlg(prov);
        }

        public void SatIpOptionsDlg(ProvidersEngine.MyDialogOwner owner, Providers.SatIpProviderType prov, ProvidersEngine.DialogResultAction action)
        {
            // Indexing [0] requires GetProviders to return at least one DVB base provider; the
            // panel is handed that provider, not the SatIp type itself.
            CPC.UI.MenuPanelInitParams p = new CPC.UI.MenuPanelInitParams(prov.GetProviders(Providers.EGetProvidersType.GET_DVB_BASE)[0], action);
            CpcApi.UICOwner.GetMainActivityApi().IUIMainApi_SwitchMode(CPC.UI.ELeftPanelMode.Sat2IpProperties, CPC.UI.EVideoPanelMode.NoneExt, p);
        }

        public void ProgMediaClientOptionsDlg(ProvidersEngine.MyDialogOwner owner, Providers.ProgMediaClientProvider prov, ProvidersEngine.DialogResultAction resultAction)
        {
            CPC.UI.ELeftPanelMode mode = CPC.UI.ELeftPanelMode.ProgMediaClientProperties;
            CpcApi.UICOwner.GetMainActivityApi().IUIMainApi_SwitchMode(mode, CPC.UI.EVideoPanelMode.NoneExt, new CPC.UI.MenuPanelInitParams(prov, resultAction));
        }

        public void CydanorOptionsTvDlg(ProvidersEngine.MyDialogOwner owner, Providers.OTTBase.OTTBaseProviderType prov, string err, ProvidersEngine.DialogResultAction resultAction)
        {
            // A null prov declines at once with false; the later null check only guards the
            // type test.
            if (prov == null)
            {
                resultAction.Action(false);
                return;
            }
            // The panel gets the type's TV provider rather than the OTT type, plus the error text
            // to show.
            CPC.UI.MenuPanelInitParams p = new CPC.UI.MenuPanelInitParams(prov.GetTvProvider(), resultAction);
            p.ErrorText = err;
            // Xtream Codes types get the custom panel only while the CustomTVSources customization
            // flag is on; otherwise every OTT type, Xtream included, opens OTTProperties.
            if (prov != null && prov is Providers.XtreamCodesProviderType && CPC.Customization.Manager.Current.GetDefault_BoolValue(CPC.Customization.BaseCustom.EBool.CustomTVSources))
                CpcApi.UICOwner.GetMainActivityApi().IUIMainApi_SwitchMode(CPC.UI.ELeftPanelMode.XtreamCustom, CPC.UI.EVideoPanelMode.NoneExt, p);
            else
                CpcApi.UICOwner.GetMainActivityApi().IUIMainApi_SwitchMode(CPC.UI.ELeftPanelMode.OTTProperties, CPC.UI.EVideoPanelMode.NoneExt, p);
        }

        public void BDADeviceOptionsDlg(ProvidersEngine.MyDialogOwner owner, BaseTypes.DeviceID devID, ProvidersEngine.DialogResultAction resultAction)
        {
            // The tuner's provider is looked up by device ID; if none is found, the request is
            // declined with false.
            Providers.Provider dvb = Providers.ProvidersManager._m.FindProviderForDeviceID(devID);
            if (dvb == null)
            {
                resultAction.Action(false);
                return;
            }
            CPC.UI.MenuPanelInitParams p = new CPC.UI.MenuPanelInitParams(dvb, resultAction);
            CpcApi.UICOwner.GetMainActivityApi().IUIMainApi_SwitchMode(CPC.UI.ELeftPanelMode.DVBTunerProperties, CPC.UI.EVideoPanelMode.NoneExt, p);
        }

        public void LnbSettingDlg(ProvidersEngine.MyDialogOwner owner, Providers.Satellite.Objects.Lnb lnb, ProvidersEngine.DialogResultAction resultAction)
        {
            // LNB settings have no panel here, so the request is declined with false right away.
            resultAction.Action(false);
        }

        public void DiseqPositionerDlg(ProvidersEngine.MyDialogOwner owner, Providers.Satellite.Objects.Positioner obj, ProvidersEngine.DialogResultAction resultAction)
        {
            // Positioner settings are declined the same way, with false and no panel.
            resultAction.Action(false);
        }

        public void SwitchSettingsDlg(ProvidersEngine.MyDialogOwner owner, Providers.Satellite.Objects.Switch sw, ProvidersEngine.DialogResultAction resultAction)
        {
            resultAction.Action(false);
        }

        public void AskParentPasswordDlgIfNeed(ProvidersEngine.MyDialogOwner owner, ProvidersEngine.DialogResultAction result_action)
        {
            // If parental control is not requested, the check passes synchronously with true.
            if (!ChList.ChListOptions.g_ParentControl.IsParentControlRequested())
            {
                result_action.Action(true);
                return;
            }
            // The popup is built and shown through Threads_AsyncUIRun, so the result action fires
            // later from a popup callback, after this method has returned.
            CpcApi.Owner.Threads_AsyncUIRun(() =>
            {
                UIC.PopupDialogs.DialogParams p = new UIC.PopupDialogs.DialogParams();
                p.OKEvent = () => { result_action.Action(true); };
                // Cancelling the password prompt reports false, and OK reports true.
                p.OKCancelForControlPassword = () => { result_action.Action(false); };
                UIC.UicApi.Owner.PopupBaseUIElemetsDlg(UIC.PopupDialogs.EUIElementsDialogID.ParentControl, p);
            }
            );
        }
    }
}
