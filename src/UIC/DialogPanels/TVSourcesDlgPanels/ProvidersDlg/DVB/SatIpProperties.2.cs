/*
 * Dialog panel for a SAT>IP provider type: a host field, four satellite position combos, and one
 * cable and one terrestrial combo, each bound to a tuner of the provider type. The provider type
 * and result action are static and are replaced only when a provider is passed in, so a panel
 * opened without one edits the last type used. OK and the scan button both commit the UI and
 * register the provider type, and OK or Cancel reports through the result action.
 */
using System;
using System.Collections.Generic;
using CPC.Loc;
using Providers;
using Providers.Satellite;
using Providers.Satellite.TranspondersBase;
using UIC.AppWindows;
using UIC.LeftSide;
using UIC.PlatformDepended.API;
using UIC.RightSide;
using UIC.UIElementModels;
using UIC.UIElementModels.ComboBox;
using Tools;

namespace UIC.DialogPanels.TVSourcesDlgPanels.ProvidersDlg.DVB
{
  public class SatIpProperties : BaseDlgPanel
  {
    static SatIpProviderType _ProviderType;
    static ProvidersEngine.DialogResultAction _ResultAction;
    TextBoxModel _IpTextBox;
    List<Satelitte> _SatelitteComboBoxs;
    Cable _CableComboBox;
    Terristeral2 _TerristeralComboBox;


    public SatIpProperties(BaseDlgPanel.ContextParams cp, DlgPanelInitParams imps)
      : base(cp)
    {
      SatIpProvider pr = imps != null ? (SatIpProvider)imps.Provider : null;
      if (pr != null)
      {
        _ProviderType = (SatIpProviderType)pr.GetProviderType();
      }
      if (pr != null)
      {
        _ResultAction = imps.ResultAction;
      }


      // Mux tables are refreshed when no list exists for the first satellite tuner's type, before
      // the combos below read them.
      List<Providers.Satellite.TranspondersBase.ListInfo> l = MuxTablesManager._m.GetListByType(_ProviderType.SatTuners[0].GetTunerType());
      if (l == null || l.Count == 0)
      {
        DvbTunerProperties.UpdateDVBTables();
      }

      _IpTextBox = new TextBoxModel(this, Creator.RootGroup, Loc.g.GetString("Host"), _ProviderType.m_Host, "Options_IP");

      UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);

      _SatelitteComboBoxs = new List<Satelitte>();
      // Expects at least four satellite tuners in the provider type.
      for (int i = 0; i < 4; i++)
			{
        _SatelitteComboBoxs.Add(new Satelitte(this, _ProviderType.SatTuners[i].GetTransponderListID(), Creator.RootGroup));
      }

      _CableComboBox = new Cable(this, _ProviderType.CableTuner.GetTransponderListID(), Creator.RootGroup);
      _TerristeralComboBox = new Terristeral2(this, _ProviderType.TerTuner.GetTransponderListID(), Creator.RootGroup);

      UIElementModelsViewCreator.Factory.CreateVerticalDivForButtonsView(Creator.RootGroup);
      if (imps != null && imps.bShowDisableTvSource)
      {
        new OptionsDisableTvSourceButton2(this, _ProviderType.DeviceInfo, _ResultAction);
      }
    }



    public override string GetCaption()
    {
      return _ProviderType.GetCaption();
    }

    public override string GetCustomButtonCaptionOrNull()
    {
      return Loc.g.GetString("Button_Scan");
    }

    void GetParametersFromUI()
    {
      _ProviderType.m_Host = _IpTextBox.GetValueFromUI();
      int index = _ProviderType.m_Host.IndexOf("://");
      if (index >= 0)
      {
        _ProviderType.m_Host = _ProviderType.m_Host.Substring(index + 3);
      }

      for (int i = 0; i < _SatelitteComboBoxs.Count; i++)
      {
        _SatelitteComboBoxs[i].OnOK();
        _ProviderType.SatTuners[i].SetTransponderID(_SatelitteComboBoxs[i].GetCurrentID());
      }
      _CableComboBox.OnOK();
      _ProviderType.CableTuner.SetTransponderID(_CableComboBox.GetCurrentID());
      _TerristeralComboBox.OnOK();
      _ProviderType.TerTuner.SetTransponderID(_TerristeralComboBox.GetCurrentID());

    }

    public override bool DoCustomButton()
    {
      GetParametersFromUI();
      ProvidersManager.AddNewProviderTypeBeforeAction(_ProviderType);

      // With several providers the user picks one from a list and the scan starts in the callback;
      // with one the scan starts directly; with none an error sound plays. Returns false only when
      // starting the scanner fails.
      var newlist = _ProviderType.GetProvidersOfTuner(EGetProvidersType.CurrentSatIpProvider);
      if (newlist.Count > 0)
      {
        if (newlist.Count > 1)
        {
          List<String> slist = new List<string>();
          foreach (Provider ppp in newlist)
          {
            slist.Add(ppp.GetCaption());
          }

          PlatformDialogs.ShowCustomListDlg(slist, -1, Loc.g.GetString("Button_Scan"),
            delegate (int index)
            {
              StartScannerDialog(OwnerAppWindow, (SatIpProvider)newlist[index]);
            });
                    

        }
        else
        {
          if (!StartScannerDialog(OwnerAppWindow, (SatIpProvider) newlist[0]))
          {
            return false;
          }
        }
      }
      else
      {
        UiSounds.PlayError();
      }
      return true;
    }

    /// <summary>
    /// Returns false when no provider is given; otherwise switches the left side to channel
    /// searching for that provider.
    /// </summary>
    public static bool StartScannerDialog(UIC.AppWindows.AppWindow wnd, Provider prov)
    {
      DlgPanelInitParams initParams = new DlgPanelInitParams();
      initParams.Provider = prov;
      if (initParams.Provider == null)
      {
        return false;
      }
      wnd.IUIMainApi_SwitchMode(ELeftSideMode.ChannelSearching, ERightSideMode.NoneNone, initParams);
      return true;
    }


    public override EResult DoSelfOK(bool isHardwareKey)
    {
			GetParametersFromUI();

      ProvidersManager.AddNewProviderTypeBeforeAction(_ProviderType);

      // The action is cleared after use, so OK and Cancel invoke it at most once until a new
      // provider sets it again.
      if(_ResultAction!=null)
        _ResultAction.Action(true);
      _ResultAction = null;
      return EResult.Normal;

    }


    public override bool OnCancel()
    {
      if (_ResultAction != null)
        _ResultAction.Action(false);
      _ResultAction = null;
      return false;
    }
  }

}
