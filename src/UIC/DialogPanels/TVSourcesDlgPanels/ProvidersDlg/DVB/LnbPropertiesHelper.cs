/*
 * Builds the position and LNB controls for a DVB tuner's properties dialog and reads them back.
 * Init picks the controls by tuner type. Satellite gets a position combo, an LNB type selector and
 * three LOF text boxes, plus a power control on Win32. ATSC, terrestrial and cable get a
 * transponder-list combo. Init subscribes to TaskReportManager's after-update event to refresh the
 * combo, and either BeforeDestroy or Reset must unsubscribe it. GetParametersFromUI writes the
 * values into the Lnb or the tuner's providers. Then it makes each provider on the tuner reload
 * its parameters from the tree.
 */
using System;
using System.Collections.Generic;
using System.Text;

using BaseTypes;

using CPC.Customization;

using ExchangeHub;

using UIC.AppWindows;
using UIC.LeftSide;
using UIC.RightSide;
using UIC.UIElementModels;
using UIC.UIElementModels.CheckBox;

using Loc = CPC.Loc;

using UIC.UIElementModels.ComboBox;
using Providers.Satellite;
using Providers.Satellite.Objects;

namespace UIC.DialogPanels.TVSourcesDlgPanels.ProvidersDlg.DVB
{
	class LnbPropertiesHelper
	{
		ETunerTypes _TunerType;

		internal DVBPosition _PositionComboBox;
		ButtonModel _TransponderList;

		LnbType _LnbType;
		TextBoxModel _Lof1, _LofSwitch, _Lof2;

		internal LnbPower _Power;
		Providers.DvbTunerProviderType _ProviderType;
		/// <summary>
		/// Set only for DVB_S. The other tuner types leave it null.
		/// </summary>
		internal Providers.Satellite.Objects.Lnb _Lnb = null;
		Providers.TvSourceItem _ParentTvSourceItem;
		int _PortIndex;

		BaseDlgPanel _Context;

		internal void Init(BaseDlgPanel context, IGroup group, ETunerTypes tunerType, Providers.TvSourceItem ParentTvSourceItem, int portIndex,
					   Providers.DvbTunerProviderType pt,
					   Providers.Satellite.Objects.Lnb lnbIfNoPort
					   )
		{
			_Context = context;
			_TunerType = tunerType;
			_ParentTvSourceItem = ParentTvSourceItem;
			_PortIndex = portIndex;
			_ProviderType = pt;

			switch (_TunerType)
			{
				case ETunerTypes.DVB_S:

					// The port may be the Lnb itself, or an object whose own port 0 holds it.
					if (_PortIndex >= 0)
					{
						if (_ParentTvSourceItem.GetPort(_PortIndex) != null)
						{
							_Lnb = _ParentTvSourceItem.GetPort(_PortIndex) as Providers.Satellite.Objects.Lnb;
							if (_Lnb == null)
								_Lnb = _ParentTvSourceItem.GetPort(_PortIndex).GetPort(0) as Providers.Satellite.Objects.Lnb;
						}
					}
					else
					{
						_Lnb = lnbIfNoPort;
					}
					// When no Lnb is found, a new one is created and put in the requested slot (slot 0
					// when no port index is given), so later steps always have an Lnb to edit.
					if (_Lnb == null)
					{
						_Lnb = new Providers.Satellite.Objects.Lnb(_ParentTvSourceItem);
						_ParentTvSourceItem.SetPort(Math.Max(_PortIndex, 0), _Lnb);
					}

					_PositionComboBox = new Satelitte(context, _Lnb, group);


					// The "Satellite positions" button exists only off Win32, while
					// AddTransponderListIfNeeded adds its button only on Win32.
					if (GlobalCPC.CpcPlatform != ECpcPlatform.Win32Windows)
					{
						new ButtonModel(context, group, Loc.g.GetString("Satellite positions"), "", MoreOnePositionClick);
					}
					AddTransponderListIfNeeded(context, group);

					UIElementModelsViewCreator.Factory.CreateDivLiveView(group); // перед Контролами LNB

					//-------------------LNB----------------------------------//
					_LnbType = new LnbType(context, _Lnb, group);
					_LnbType.SetMinWidthID(ESetMinWidthIDParam.TextBoxLongWidth);

					// The stored kHz value is shown divided by 1000 with integer division. For
					// example, 9750000 is shown as "9750", and 9750500 is also shown as "9750".
					_Lof1 = new TextBoxModel(context, group, Loc.g.GetString("LNB_LOF1"), (_Lnb.m_LOF1 / 1000).ToString(), "Lnb_Lof1", null);
					_LofSwitch = new TextBoxModel(context, group, Loc.g.GetString("LNB_Switch"), (_Lnb.m_Switch / 1000).ToString(), "Lnb_Switch", null);
					_Lof2 = new TextBoxModel(context, group, Loc.g.GetString("LNB_LOF2"), (_Lnb.m_LOF2 / 1000).ToString(), "Lnb_Lof2", null);
					_LnbType.SetLofTexts(_Lof1, _LofSwitch, _Lof2);
					if (GlobalCPC.IsWin32WindowsCpcPlatform)
						_Power = new LnbPower(context, group, _Lnb);
					break;
				case ETunerTypes.ATSC:
					{
						CTransponderListID tid = _ProviderType.GetSingleProviderTransponderID();
						if (tid == null)
							tid = new CTransponderListID(ETunerTypes.ATSC, "");
						_PositionComboBox = new ATSC(context, tid, group);
						AddTransponderListIfNeeded(context, group);
					}
					break;
				case ETunerTypes.ISDB_T:
				case ETunerTypes.DVB_T:
					{
						CTransponderListID tid = _ProviderType.GetSingleProviderTransponderID();
						if (tid == null)
							tid = new CTransponderListID(ETunerTypes.DVB_T, "");
						_PositionComboBox = new Terristeral2(context, tid, group);
						AddTransponderListIfNeeded(context, group);
					}
					break;
				case ETunerTypes.DVB_C:
					{
						CTransponderListID tid = _ProviderType.GetSingleProviderTransponderID();
						if (tid == null)
							tid = new CTransponderListID(ETunerTypes.DVB_C, "");
						_PositionComboBox = new Cable(context, tid, group);
						AddTransponderListIfNeeded(context, group);
					}
					break;
			}

			// The position combo is hidden when the HidePositionForDisableProviders default is
			// false.
			if (!CpcEnginesCustomManager.Current.GetDefault_BoolValue(ECpcBool.HidePositionForDisableProviders))
			{
				_PositionComboBox.SetVisible(false);
			}

			// The handler is attached only when a combo exists. BeforeDestroy or Reset has to
			// detach it, or this helper stays subscribed.
			if (_PositionComboBox != null)
				TaskReportManager._m.OnAfterUpdateFilesEvent += new TaskReportManager.FinishEventHandler(m_OnAfterUpdateFilesEvent);
		}

		void m_OnAfterUpdateFilesEvent()
		{
			if (_PositionComboBox != null)
				_PositionComboBox.Update();
		}

		internal void BeforeDestroy()
		{
			TaskReportManager._m.OnAfterUpdateFilesEvent -= m_OnAfterUpdateFilesEvent;
		}

		public void HideTranspondersList()
		{
			if (_TransponderList != null)
			{
				_TransponderList.SetVisible(false);
			}
		}

		private void AddTransponderListIfNeeded(BaseDlgPanel context, IGroup group)
		{
			if (GlobalCPC.CpcPlatform == ECpcPlatform.Win32Windows && _PositionComboBox != null)
			{
				_TransponderList = new ButtonModel(context, group, Loc.g.GetString("List of transponder"), "", TransponderListClick);
			}
		}

		/// <summary>
		/// After Reset, GetParametersFromUI skips reading the UI but still refreshes the tuner's
		/// providers with the new provider type.
		/// </summary>
		internal void Reset(Providers.DvbTunerProviderType pt)
		{
			_ProviderType = pt;
			TaskReportManager._m.OnAfterUpdateFilesEvent -= m_OnAfterUpdateFilesEvent;
			_PositionComboBox = null;
		}

		#region View/Controler part
		internal void GetParametersFromUI()
		{
			if (_PositionComboBox != null)
			{
				if (_TunerType == ETunerTypes.DVB_S)
				{
					_LnbType.OnOK();
					// The reverse of the display scaling: "9750" becomes 9750000.
					_Lnb.m_LOF1 = Tools.MyStrings.SafeToInt(_Lof1.GetValueFromUI()) * 1000; //kHz
					_Lnb.m_Switch = Tools.MyStrings.SafeToInt(_LofSwitch.GetValueFromUI()) * 1000;
					_Lnb.m_LOF2 = Tools.MyStrings.SafeToInt(_Lof2.GetValueFromUI()) * 1000;

					_PositionComboBox.OnOK();
					if (_Power != null) _Power.OnOK();
				}
				else
				{
					// For non-satellite tuners, the chosen transponder-list ID is set on every
					// provider of the same tuner. The direct cast expects each of them to be a
					// DvbTunerProvider.
					List<Providers.Provider> providersOfPortSameTuner = _ProviderType.GetProvidersOfTuner(Providers.EGetProvidersType.AllPortSameTuner); // многоконтактный кабельный или землянной
					foreach (Providers.Provider provider in providersOfPortSameTuner)
					{
						((Providers.DvbTunerProvider)provider).SetTransponderID(_PositionComboBox.GetCurrentID());
					}
				}
			}

			// This runs after either branch, and also when there is no combo. The as-cast skips
			// providers that are not DVB tuner providers.
			List<Providers.Provider> allProducersOfTheTuner = _ProviderType.GetProvidersOfTuner(Providers.EGetProvidersType.AllPortSameTuner);
			
			foreach (Providers.Provider provider in allProducersOfTheTuner)
			{
				Providers.DvbTunerProvider
				dt = provider as Providers.DvbTunerProvider;
				if (dt != null) dt.UpdateProviderParamsFromTree();
			}
		}

		private void MoreOnePositionClick(object sender, EventArgs ev)
		{
			// Commits the current selection before the positions page opens, then reloads the
			// combo after the mode switch.
			_PositionComboBox.OnOK();

			var imp = new DlgPanelInitParams();
			imp.ObjectParam = _Lnb;
			_Context.OwnerAppWindow.IUIMainApi_SwitchMode( ELeftSideMode.SatPositionsProperties, ERightSideMode.NoneNone, imp);

			_PositionComboBox.Update();
		}

		private void TransponderListClick(object sender, EventArgs ev)
		{
			// Loads the transponders for the selected list and this device into a temporary list.
			// The editor page then gets that list with the list's short name as its caption.
			List<TransponderInfo> TransponderList_Temp = new List<TransponderInfo>();
			CTransponderListID TransponderListID = _PositionComboBox.GetCurrentID();
			DeviceID devID = _ProviderType.GetDeviceID();

			var ltpp = new Providers.Satellite.TranspondersBase.LoadTranspondersListParams(devID, TransponderListID, TransponderList_Temp);
			Providers.Satellite.TranspondersBase.MuxTablesManager._m.LoadTranspondersList(ltpp);

			var th = new UIC.AppWindows.TransponderListEditorParams();
			th.TransponderList = TransponderList_Temp;
			th.DeviceID = devID;
			th.TransponderListID = TransponderListID;
			th.Caption = _PositionComboBox.GetCurrentID().GetShortName();
			var imp = new DlgPanelInitParams();
			imp.ObjectParam = th ;
			_Context.OwnerAppWindow.IUIMainApi_SwitchMode(ELeftSideMode.ProgDVB_TransponderList, ERightSideMode.NoneNone, imp);
		}
		#endregion
	}
}
