/*
 * Sends each provider-properties request to the matching dialog panel, and gives default answers
 * to the other dialog requests. ProviderPropertiesDlg first drops OTT providers whose type is busy
 * with a dialog. GenShowProviderDialog then maps a customization override, or else the provider's
 * runtime type, to a left-side panel mode. ShowDialog switches the modal dialog window to that
 * mode. The satellite equipment dialogs answer false at once, and the parental check either
 * answers true directly or raises a password popup that answers later through the caller's result
 * action.
 */
using CPC;
using ExchangeHub;
using Providers;
using Providers.OTTBase;
using ProvidersEngine;
using System.Collections.Generic;
using UIC;
using UIC.AppWindows;
using UIC.DialogPanels;
using UIC.DialogPanels.TVSourcesDlgPanels.ProvidersDlg.DVB;
using UIC.LeftSide;
using UIC.PlatformDepended.API;
using UIC.RightSide;
using VOD.VodSources.VODList;
using VOD.VodSources.VodFilesFolder;
using BaseTypes;
using Providers.Satellite.Objects;

namespace CPC.PEWrapper
{
    public class MyUICDialogsInterface : IDialogsInterface
    {
        /// <summary>
        /// If the provider's OTT type is already busy with a dialog, this returns without opening
        /// anything and without calling the result action. Any provider that is not OTT-based goes
        /// straight on to GenShowProviderDialog.
        /// </summary>
        public  void ProviderPropertiesDlg(ProviderPropertiesDlgParams p)
        {
            OTTBaseProvider oTTBaseProvider = p.Provider as OTTBaseProvider;
            if (oTTBaseProvider != null && oTTBaseProvider.GetOTTBaseProviderType().IsBusyByDialog)
            {
                return;
            }
            GenShowProviderDialog(p);
        }

        /// <summary>
        /// Returns false when no panel matches or no provider can be found. The result action is
        /// called here only when the device lookup fails; in other cases it reaches the panel
        /// inside the init parameters.
        /// </summary>
        public  bool GenShowProviderDialog(ProviderPropertiesDlgParams prms)
        {
            DlgPanelInitParams dlgPanelInitParams = new DlgPanelInitParams(prms.Provider, prms.ResultAction);
            dlgPanelInitParams.BoolParam = prms.BoolParam;
            dlgPanelInitParams.ErrorText2 = prms.ErrorText;
            ELeftSideMode eLeftSideMode = ELeftSideMode.None;
            Provider provider = prms.Provider;
            if (provider != null)
            {
                // A non-zero panel ID from the current customization overrides every type test.
                // The tests below use 'is', so the first match wins, and a derived type must be
                // tested before its base type or it gets the base type's panel.
                ELeftSideMode devicePropertisPanelID = Customization.Manager.Current.GetDevicePropertisPanelID();
                if (devicePropertisPanelID != 0)
                {
                    eLeftSideMode = devicePropertisPanelID;
                }
                else if (provider is GenUrlIptvProvider)
                {
                    eLeftSideMode = ELeftSideMode.IPTV_GenUrl;
                }
                else if (provider is PelroFenProvider)
                {
                    eLeftSideMode = ELeftSideMode.IPTV_PelroFen;
                }
                else if (provider is DvbOverIPProvider)
                {
                    eLeftSideMode = ELeftSideMode.DVB_OverIP;
                }
                else if (provider is TemplateM3uListProvider)
                {
                    eLeftSideMode = ELeftSideMode.M3U_Template;
                }
                else if (provider is VodListProvider)
                {
                    eLeftSideMode = ELeftSideMode.IPTV_VodList;
                }
                else if (provider is VodFilesFolderProvider)
                {
                    eLeftSideMode = ELeftSideMode.IPTV_VodFilesFolder;
                }
                else if (provider is Providers.LocalFiles.MyMusicFolderProvider)
                {
                    eLeftSideMode = ELeftSideMode.LocalFolderProperties;
                }
                else if (provider is TricolorTVProvider)
                {
                    eLeftSideMode = ELeftSideMode.IPTV_Tricolor;
                }
                else if (provider is ProgMediaClientProvider)
                {
                    eLeftSideMode = ELeftSideMode.ProgMediaClientProperties;
                }
                else if (provider is InternetTVProvider)
                {
                    eLeftSideMode = ELeftSideMode.InternetTVProperties;
                }
                else if (provider is YouTubeProvider)
                {
                    eLeftSideMode = ELeftSideMode.YoutubeProviderProperties;
                }
                else if (provider is XtreamCodesProvider)
                {
                    // Xtream Codes providers get the generic custom sub-engine panel when the
                    // CustomTVSources default flag is set, and their own panel otherwise.
                    eLeftSideMode = ((!Customization.Manager.Current.GetDefault_BoolValue(Customization.BaseCustom.EBool.CustomTVSources)) ? ELeftSideMode.IPTV_Xtreamcodes : ELeftSideMode.CUSTOM_SubEngineProperties);
                }
                else if (provider is OTTBaseProvider)
                {
                    eLeftSideMode = ELeftSideMode.OTTProperties;
                }
                else if (provider is SatIpProvider)
                {
                    eLeftSideMode = ELeftSideMode.Sat2IpProperties;
                }
                else if (provider is DvbTunerProvider)
                {
                    eLeftSideMode = ELeftSideMode.DVBTunerProperties;
                }
                else if (provider is BlindSearchIPTVProvider)
                {
                    eLeftSideMode = ELeftSideMode.BlindSearchParams;
                }
                else if (provider is IptvOrgM3uProvider)
                {
                    eLeftSideMode = ELeftSideMode.IPTV_IptvOrg;
                }
                else if (provider is CustomListProvider)
                {
                    eLeftSideMode = ELeftSideMode.IPTV_Properties;
                }
            }
            else
            {
                // Without a provider object, the request is treated as a DVB tuner device: the
                // device ID is stored for the panel and used to look up a provider.
                eLeftSideMode = ELeftSideMode.DVBTunerProperties;
                dlgPanelInitParams.DeviceID = prms.BaseDeviceID;
                if (provider == null)
                {
                    provider = ProvidersManager._m.FindProviderForDeviceID(dlgPanelInitParams.DeviceID);
                }
                if (provider == null)
                {
                    // No provider exists for that device, so the caller is told through the result
                    // action that the dialog failed.
                    dlgPanelInitParams.ResultAction.Action(false);
                    return false;
                }
            }
            // This case is reached when a provider matched none of the type tests: nothing is
            // shown and the result action is not called.
            if (eLeftSideMode == ELeftSideMode.None)
            {
                return false;
            }
            return ShowDialog(eLeftSideMode, dlgPanelInitParams, prms.ResultAction);
        }

        /// <summary>
        /// Switches the modal dialog window, if there is one, to the chosen left-side panel with no
        /// right-side content. It returns true even when no modal window exists.
        /// </summary>
        protected virtual bool ShowDialog(ELeftSideMode mpm, DlgPanelInitParams p, DialogResultAction result_action)
        {
            if (AppWindowsManager.ModalDialogWindow != null)
            {
                AppWindowsManager.ModalDialogWindow.IUIMainApi_SwitchMode(mpm, ERightSideMode.NoneExtOrRadio, p);
            }
            return true;
        }

        /// <summary>
        /// Shows no report here, and false tells the caller that nothing was displayed; overrides
        /// may supply a dialog.
        /// </summary>
        public virtual bool ScannerReportDlg(MyDialogOwner parent, List<Channel> new_channel_list, List<Channel> old_channel_list)
        {
            return false;
        }

        public virtual void IptvBlindSearchScanDlg(BlindSearchIPTVProvider prov)
        {
            SatIpProperties.StartScannerDialog(AppWindowsManager.ModalDialogWindow, prov);
        }

        /// <summary>
        /// Answers false at once so a caller waiting on the result action can continue; the
        /// positioner and switch dialogs below do the same.
        /// </summary>
        public virtual void LnbSettingDlg(MyDialogOwner owner, Lnb lnb, DialogResultAction resultAction)
        {
            resultAction.Action(false);
        }

        public virtual void DiseqPositionerDlg(MyDialogOwner owner, Positioner obj, DialogResultAction resultAction)
        {
            resultAction.Action(false);
        }

        public virtual void SwitchSettingsDlg(MyDialogOwner owner, Providers.Satellite.Objects.Switch sw, DialogResultAction resultAction)
        {
            resultAction.Action(false);
        }

        /// <summary>
        /// When parental control is not requested, true is delivered at once on the calling thread.
        /// Otherwise the popup is raised asynchronously on the UI thread, so the method returns
        /// before the user answers: the OK handler later delivers true, and the
        /// OKCancelForControlPassword handler delivers false.
        /// </summary>
        public virtual void AskParentPasswordDlgIfNeed(Providers.ProviderType.ShowBasicDialogParams prms)
        {
            if (!ChList.ChListOptions.g_ParentControl.IsParentControlRequested())
            {
                prms.ResultAction.Action(true);
            }
            else
            {
                PlatformDepended.Sync.UIRunAsync(delegate
                {
                    DlgPanelInitParams dlgPanelInitParams = new DlgPanelInitParams();
                    dlgPanelInitParams.PopupOKEvent = delegate
                    {
                        prms.ResultAction.Action(true);
                    };
                    dlgPanelInitParams.OKCancelForControlPassword = delegate
                    {
                        prms.ResultAction.Action(false);
                    };
                    // The popup goes to the default dialog window, not to the modal one used for
                    // the provider panels.
                    AppWindowsManager.DefaultDialogWindow.RaisePopupDlgPanel(ELeftSideMode.ParentControl, dlgPanelInitParams);
                });
            }
        }
    }
}
