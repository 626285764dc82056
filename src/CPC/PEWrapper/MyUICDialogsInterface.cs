/*
 * Serves provider dialog requests by turning each into a left-side panel mode shown in the app's
 * dialog windows. GenShowProviderDialog chooses the mode from a customization override or the
 * provider's runtime type, packs the request into DlgPanelInitParams and hands it to ShowDialog,
 * which switches the modal dialog window. Callers learn the outcome through ResultAction: several
 * satellite dialogs answer false at once, and the parent-password check answers from a popup run
 * on the UI thread.
 */
using NoPCL;
using System.Collections.Generic;
using UIC.AppWindows;
using UIC.DialogPanels;
using UIC.LeftSide;
using UIC.RightSide;

namespace CPC.PEWrapper
{
  public class MyUICDialogsInterface : ProvidersEngine.IDialogsInterface
  {
    #region IDialogs Members

    public void ProviderPropertiesDlg(ProvidersEngine.ProviderPropertiesDlgParams p)
    {
      // An OTT provider whose type reports IsBusyByDialog gets no dialog, and its ResultAction is
      // not called.
      var pr = p.Provider as Providers.OTTBase.OTTBaseProvider;
      if (pr != null)
      {
        if (pr.GetOTTBaseProviderType().IsBusyByDialog)
          return;
      }
      GenShowProviderDialog(p);
    }

    /// <summary>
    /// Returns false when no panel mode fits or the device lookup fails, otherwise whatever
    /// ShowDialog returns.
    /// </summary>
    public bool GenShowProviderDialog(ProvidersEngine.ProviderPropertiesDlgParams prms)
    {
      var pars = new DlgPanelInitParams(prms.Provider, prms.ResultAction);
      pars.BoolParam = prms.BoolParam;
      pars.ErrorText2 = prms.ErrorText;

      ELeftSideMode mode = ELeftSideMode.None;

      var p = prms.Provider;
      if (p != null)
      {
        var customPanel = CPC.Customization.Manager.Current.GetDevicePropertiesPanelID();
        // A non-None customization panel wins for every provider; otherwise the chain below takes
        // the first matching type, so a provider deriving from a type listed earlier gets that
        // earlier mode. XtreamCodes picks its panel from the CustomTVSources flag.
        if (customPanel != ELeftSideMode.None)
          mode = customPanel;
        else
        if (p is Providers.GenUrlIptvProvider)
          mode = ELeftSideMode.IPTV_GenUrl;
        else
        if (p is Providers.PelroFenProvider)
          mode = ELeftSideMode.IPTV_PelroFen;
        else
        if (p is Providers.DvbOverIPProvider)
          mode = ELeftSideMode.DVB_OverIP;
        else
        if (p is Providers.TemplateM3uListProvider)
          mode = ELeftSideMode.M3U_Template;
        else
        if (p is VOD.VodSources.VODList.VodListProvider)
          mode = ELeftSideMode.IPTV_VodList;
        else
        if (p is VOD.VodSources.VodFilesFolder.VodFilesFolderProvider)
          mode = ELeftSideMode.IPTV_VodFilesFolder;
        else
        if (p is Providers.LocalFiles.MyMusicFolderProvider)
          mode = ELeftSideMode.LocalFolderProperties;
        else
        if (p is Providers.TricolorTVProvider)
          mode = ELeftSideMode.IPTV_Tricolor;
        else
        if (p is Providers.ProgMediaClientProvider)
          mode = ELeftSideMode.ProgMediaClientProperties;
        else
        if (p is Providers.InternetTVProvider)
          mode = ELeftSideMode.InternetTVProperties;
        else
        if (p is Providers.YouTubeProvider)
          mode = ELeftSideMode.YoutubeProviderProperties;
        else
        if (p is Providers.XtreamCodesProvider)
          mode = CPC.Customization.Manager.Current.GetDefault_BoolValue(CPC.Customization.BaseCustom.EBool.CustomTVSources)
               ? ELeftSideMode.XtreamCustom
               : ELeftSideMode.IPTV_Xtreamcodes;
        else
        if (p is Providers.OTTBase.OTTBaseProvider)
          mode = ELeftSideMode.OTTProperties;
        else
        if (p is Providers.SatIpProvider)
          mode = ELeftSideMode.Sat2IpProperties;
        else
        if (p is Providers.DvbTunerProvider)
          mode = ELeftSideMode.DVBTunerProperties;
        else
        if (p is Providers.BlindSearchIPTVProvider)
          mode = ELeftSideMode.BlindSearchParams;
        else
        if (p is Providers.IptvOrgM3uProvider)
          mode = ELeftSideMode.IPTV_IptvOrg;
        else
        if (p is Providers.CustomListProvider)
          mode = ELeftSideMode.IPTV_Properties;
      }
      else
      {
        //Если провайдер не указан - подразумевается DVB-провайдер
        mode = ELeftSideMode.DVBTunerProperties;
        // With no provider the request targets a DVB tuner by BaseDeviceID; the provider found
        // here only decides whether to go on, since pars was already built from the null
        // prms.Provider.
        pars.DeviceID = prms.BaseDeviceID;
        if (p == null)
          p = Providers.ProvidersManager._m.FindProviderForDeviceID(pars.DeviceID);
        if (p == null)
        {
          //Значит тюнера с таким ID в Менеджере нет. В таком случае никакие изменения не происходят.
          pars.ResultAction.Action(false);
          return false;
        }
      }
      // A provider of no listed type ends here with false and no ResultAction call.
      if (mode == ELeftSideMode.None)
        return false;

      return ShowDialog(mode, pars, prms.ResultAction);
    }

    /// <summary>
    /// Virtual, so a subclass can show panels another way; without a modal dialog window nothing is
    /// shown but true is still returned.
    /// </summary>
    protected virtual bool ShowDialog(ELeftSideMode mpm, DlgPanelInitParams p, ProvidersEngine.DialogResultAction result_action)
    {
      if (AppWindowsManager.ModalDialogWindow != null)
      {
        AppWindowsManager.ModalDialogWindow.IUIMainApi_SwitchMode(mpm, ERightSideMode.NoneExtOrRadio, p);
      }
      return true;
    }

    /// <summary> Сканнер закончил, надо сохранить в БД. </summary>
    public virtual bool ScannerReportDlg(ProvidersEngine.MyDialogOwner parent, List<BaseTypes.Channel> new_channel_list, List<BaseTypes.Channel> old_channel_list)
    {
      // The base version shows nothing and reports false.
      return false;
    }

    /// <summary> Открыть настройки сканирования сломанного SatIp-тюнера </summary>
    public virtual void IptvBlindSearchScanDlg(Providers.BlindSearchIPTVProvider prov)
    {
      UIC.DialogPanels.TVSourcesDlgPanels.ProvidersDlg.DVB.SatIpProperties.StartScannerDialog(AppWindowsManager.ModalDialogWindow, prov);
    }

    public virtual void LnbSettingDlg(ProvidersEngine.MyDialogOwner owner, Providers.Satellite.Objects.Lnb lnb, ProvidersEngine.DialogResultAction resultAction)
    {
      // Answers false at once without any UI; SwitchSettingsDlg does the same.
      resultAction.Action(false);
    }

    public virtual void DiseqPositionerDlg(ProvidersEngine.MyDialogOwner owner, Providers.Satellite.Objects.Positioner obj, ProvidersEngine.DialogResultAction resultAction)
    {
      // The motor dialog of the positioner (the desktop shows it for this mode).
      var p = new DlgPanelInitParams();
      // The positioner reaches the panel as ObjectParam, and the result action is also set on p.
      p.ObjectParam = obj;
      p.ResultAction = resultAction;
      ShowDialog(ELeftSideMode.ATuneDisecPositionner, p, resultAction);
    }

    public virtual void SwitchSettingsDlg(ProvidersEngine.MyDialogOwner owner, Providers.Satellite.Objects.Switch sw, ProvidersEngine.DialogResultAction resultAction)
    {
      resultAction.Action(false);
    }
#endregion

    #region IDialogsInterface Members

    public virtual void AskParentPasswordDlgIfNeed(Providers.ProviderType.ShowBasicDialogParams prms)
    {
      // Without a parent-control request the caller gets true synchronously and no popup appears.
      if (!ChList.ChListOptions.g_ParentControl.IsParentControlRequested())
      {
        prms.ResultAction.Action(true);
        return;
      }

      // is PCL compatible
      PlatformDepended.Sync.UIRunAsync(() =>
      {
        // The popup is raised asynchronously on the UI thread, so this method returns before the
        // user answers; PopupOKEvent reports true and OKCancelForControlPassword reports false.
        var param = new DlgPanelInitParams();

        param.PopupOKEvent = delegate ()
        {
          prms.ResultAction.Action(true);
        };

        param.OKCancelForControlPassword = delegate ()
        {
          prms.ResultAction.Action(false);
        };

        // Shown in DefaultDialogWindow, unlike the provider panels, which go to ModalDialogWindow.
        AppWindowsManager.DefaultDialogWindow.RaisePopupDlgPanel(ELeftSideMode.ParentControl, param);
      });
    }
    #endregion
  }
}
