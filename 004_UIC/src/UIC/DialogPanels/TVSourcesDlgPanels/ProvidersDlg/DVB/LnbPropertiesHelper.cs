/*
 * Builds the position and LNB controls of a DVB tuner properties dialog and writes their values
 * back to the tree and providers. Init picks the controls by tuner type: satellite tuners get an
 * LNB editor bound to the port's LNB, while ATSC, terrestrial and cable tuners get a position
 * combo bound to the provider type's transponder list. Init also subscribes to the task report
 * manager's file-update event so the position combo refreshes after downloads, and BeforeDestroy
 * or Reset must remove that subscription. GetParametersFromUI commits the controls, then makes
 * each DVB provider reread its parameters from the tree.
 */
using System;
using System.Collections.Generic;
using BaseTypes;
using CPC.Customization;
using CPC.Loc;
using Providers;
using Providers.Satellite;
using Providers.Satellite.Objects;
using Providers.Satellite.TranspondersBase;
using UIC.AppWindows;
using UIC.LeftSide;
using UIC.PlatformDepended.API;
using UIC.RightSide;
using UIC.UIElementModels;
using UIC.UIElementModels.CheckBox;
using UIC.UIElementModels.ComboBox;

namespace UIC.DialogPanels.TVSourcesDlgPanels.ProvidersDlg.DVB
{
  class LnbPropertiesHelper
  {
    internal Lnb _Lnb;
    ETunerType _TunerType;
    internal DVBPosition _PositionComboBox;
    ButtonModel _TransponderList;
    LnbType _LnbType;
    TextBoxModel _Lof1;
    TextBoxModel _LofSwitch;
    TextBoxModel _Lof2;
    internal LnbPower _Power;

    DvbTunerProviderType _ProviderType;
    TvSourceItem _ParentTvSourceItem;
    int _PortIndex;
    BaseDlgPanel _Context;
    internal void Init(BaseDlgPanel context, IGroup group,
      ETunerType tunerType, TvSourceItem ParentTvSourceItem, int portIndex,
       DvbTunerProviderType pt, Lnb lnbIfNoPort)
    {
      _Context = context;
      _TunerType = tunerType;
      _ParentTvSourceItem = ParentTvSourceItem;
      _PortIndex = portIndex;
      _ProviderType = pt;
      switch (_TunerType)
      {
        case ETunerType.Satellite:
          {
            // A port may hold the LNB directly or hold a node whose port 0 is the LNB; a negative
            // port index means the caller supplied the LNB instead.
            if (_PortIndex >= 0)
            {
              if (_ParentTvSourceItem.GetPort(_PortIndex) != null)
              {
                _Lnb = _ParentTvSourceItem.GetPort(_PortIndex) as Lnb;
                if (_Lnb == null)
                {
                  _Lnb = _ParentTvSourceItem.GetPort(_PortIndex).GetPort(0) as Lnb;
                }
              }
            }
            else
            {
              _Lnb = lnbIfNoPort;
            }

            // When no LNB is found, a fresh one is created and attached at the requested port (port 0
            // when no port index is given), so the controls below always have an LNB to edit.
            if (_Lnb == null)
            {
              _Lnb = new Lnb(_ParentTvSourceItem);
              _ParentTvSourceItem.SetPort(Math.Max(_PortIndex, 0), _Lnb);
            }
            _PositionComboBox = new Satelitte(context, _Lnb, group);
            

            // The satellite positions button appears on every platform except Android, while
            // AddTransponderListIfNeeded adds its button only on Android.
            if (GlobalCPC.CpcPlatform != CPC.PlatformDepended.CPCPlatformID.ID_Android)
            {
              new ButtonModel(context, group, Loc.g.GetString("Satellite positions"), "", MoreOnePositionClick, false, true);
            }
            AddTransponderListIfNeeded(context, group);

            UIElementModelsViewCreator.Factory.CreateDivLiveView(group);
            _LnbType = new LnbType(context, _Lnb, group);
            _LnbType.SetMinWidthID(ESetMinWidthIDParam.TextBoxLongWidth);

            // LOF fields show the stored value divided by 1000 with integer division, and
            // GetParametersFromUI multiplies by 1000 on save, so 9750500 shows as 9750 and is
            // saved back as 9750000.
            _Lof1 = new TextBoxModel(context, group, Loc.g.GetString("LNB_LOF1"), (_Lnb.m_LOF1 / 1000).ToString(), "Lnb_Lof1");
            _LofSwitch = new TextBoxModel(context, group, Loc.g.GetString("LNB_Switch"), (_Lnb.m_Switch / 1000).ToString(), "Lnb_Switch");
            _Lof2 = new TextBoxModel(context, group, Loc.g.GetString("LNB_LOF2"), (_Lnb.m_LOF2 / 1000).ToString(), "Lnb_Lof2");
            _LnbType.SetLofTexts(_Lof1, _LofSwitch, _Lof2);

            // The power control exists only on Win32 platforms, which is why GetParametersFromUI
            // checks _Power for null.
            if (GlobalCPC.IsWin32WindowsCpcPlatform)
            {
              _Power = new LnbPower(context, group, _Lnb);
            }
            break;
          }
        case ETunerType.ATSC:
          {
            // Uses the provider type's single transponder list ID, or an empty one of the tuner
            // type when there is none.
            CTransponderListID tlid = _ProviderType.GetSingleProviderTransponderID();
            if (tlid == null)
            {
              tlid = new CTransponderListID(ETunerType.ATSC, "");
            }
            _PositionComboBox = new ATSC(context, tlid, group);
            AddTransponderListIfNeeded(context, group);
            break;
          }
        // Terrestris20 also falls back to a Terrestris list ID.
        case ETunerType.Terrestris20:
        case ETunerType.Terrestris:
          {
            CTransponderListID tlid = _ProviderType.GetSingleProviderTransponderID();
            if (tlid == null)
            {
              tlid = new CTransponderListID(ETunerType.Terrestris, "");
            }
            _PositionComboBox = new Terristeral2(context, tlid, group);
            AddTransponderListIfNeeded(context, group);
            break;
          }
        case ETunerType.Cable:
          {
            CTransponderListID tlid = _ProviderType.GetSingleProviderTransponderID();
            if (tlid == null)
            {
              tlid = new CTransponderListID(ETunerType.Cable, "");
            }
            _PositionComboBox = new Cable(context, tlid, group);
            AddTransponderListIfNeeded(context, group);
            break;
          }
      }

      if (!CpcEnginesCustomManager.Current.GetDefault_BoolValue(ECpcBool.Provider_Dvb_Position_Show))
      {
        _PositionComboBox.SetVisible(false);
      }
      // The handler calls Update on the position combo after downloaded files are updated; the
      // subscription lasts until BeforeDestroy or Reset.
      if (_PositionComboBox != null)
      {
        ExchangeHub.TaskReportManager._m.OnAfterUpdateFilesEvent += m_OnAfterUpdateFilesEvent;
      }
    }

    void m_OnAfterUpdateFilesEvent()
    {
      _PositionComboBox.Update();
    }

    internal void BeforeDestroy()
    {
      ExchangeHub.TaskReportManager._m.OnAfterUpdateFilesEvent -= m_OnAfterUpdateFilesEvent;
    }

    public void HideTranspondersList()
    {
      if (_TransponderList != null)
      {
        _TransponderList.SetVisible(false);
      }
    }

    private void AddTransponderListIfNeeded(BaseDlgPanel context, UIElementModels.IGroup group)
    {
      if ((GlobalCPC.CpcPlatform == CPC.PlatformDepended.CPCPlatformID.ID_Android) &&
          (_PositionComboBox != null))
      {
        _TransponderList = new ButtonModel(context, group, Loc.g.GetString("List of transponder"), "", TransponderListClick, false, true);
      }
    }



    /// <summary>
    /// Unsubscribes and clears the position combo, so a later GetParametersFromUI skips committing
    /// controls and only refreshes providers from the tree.
    /// </summary>
    internal void Reset(DvbTunerProviderType pt)
    {
      _ProviderType = pt;
      ExchangeHub.TaskReportManager._m.OnAfterUpdateFilesEvent -= m_OnAfterUpdateFilesEvent;
      _PositionComboBox = null;
    }

    internal void GetParametersFromUI()
    {
      if (_PositionComboBox != null)
      {
        // Satellite values go into the LNB object. Other tuner types push the selected list ID to
        // every provider of the tuner, and the cast requires each of them to be a
        // DvbTunerProvider.
        if (_TunerType == ETunerType.Satellite)
        {
          _LnbType.OnOK();
          _Lnb.m_LOF1 = Tools.MyStrings.SafeToInt(_Lof1.GetValueFromUI()) * 1000;
          _Lnb.m_Switch = Tools.MyStrings.SafeToInt(_LofSwitch.GetValueFromUI()) * 1000;
          _Lnb.m_LOF2 = Tools.MyStrings.SafeToInt(_Lof2.GetValueFromUI()) * 1000;

          _PositionComboBox.OnOK();
          if (_Power != null)
          {
            _Power.OnOK();
          }
        }
        else
        {
          List<Provider> list = _ProviderType.GetProvidersOfTuner(EGetProvidersType.BoTunerProviders);

					foreach(Provider p in list)
					{
            DvbTunerProvider tp = (DvbTunerProvider)p;
            tp.SetTransponderID(_PositionComboBox.GetCurrentID());
          }
        }
      }

      // Runs even when the position combo was cleared, so providers always pick up the current
      // tree values.
      List<Provider> list2 = _ProviderType.GetProvidersOfTuner(EGetProvidersType.BoTunerProviders);

			foreach(Provider p in list2)
			{
        DvbTunerProvider pDVB = p as DvbTunerProvider;
        if (pDVB != null)
        {
          pDVB.UpdateProviderParamsFromTree();
        }
      }

    }

    /// <summary>
    /// Commits the current selection before opening the satellite positions panel with the LNB as
    /// its object parameter, then calls Update on the combo.
    /// </summary>
    private void MoreOnePositionClick(object sender, EventArgs ev)
    {
      _PositionComboBox.OnOK();
      DlgPanelInitParams initParams = new DlgPanelInitParams();
      initParams.ObjectParam = _Lnb;
      _Context.OwnerAppWindow.IUIMainApi_SwitchMode(ELeftSideMode.SatPositionsProperties, ERightSideMode.NoneNone, initParams);
      _PositionComboBox.Update();
    }


    /// <summary>
    /// Loads the transponders for this device and the selected list into a new list, then opens the
    /// transponder list editor with that list, both IDs, and the list's short name as caption.
    /// </summary>
    private void TransponderListClick(object sender, EventArgs ev)
    {
      List<TransponderInfo> list = new List<TransponderInfo>();

      CTransponderListID tlid = _PositionComboBox.GetCurrentID();
			DeviceID deviceID = _ProviderType.GetDeviceID();

			LoadTranspondersListParams param = new LoadTranspondersListParams(deviceID,tlid, list);

      MuxTablesManager._m.LoadTranspondersList(param);

      TransponderListEditorParams tlparams = new TransponderListEditorParams();
      tlparams.TransponderList = list;
      tlparams.DeviceID = deviceID;
      tlparams.TransponderListID = tlid;
      tlparams.Caption = _PositionComboBox.GetCurrentID().GetShortName();

      DlgPanelInitParams initParams = new DlgPanelInitParams();
      initParams.ObjectParam = tlparams;
      _Context.OwnerAppWindow.IUIMainApi_SwitchMode(ELeftSideMode.MeldaTra_TransponderList, ERightSideMode.NoneNone, initParams);
    }







  }

}
