/*
 * Panel for a SAT>IP provider type, with a host box, four satellite transponder-list combos, one
 * cable combo and one terrestrial combo. The provider type and result action are static, so a
 * panel opened without a provider reuses the last ones. The Scan button copies the UI into the
 * provider type, registers it and opens channel search for one of its first-scan providers. OK
 * registers the type the same way and reports true to the result action, and Cancel reports false.
 * Both then clear the action, so it fires at most once.
 */
using System;
using System.Collections.Generic;
using System.Text;

using BaseTypes;

using Providers;
using Providers.Satellite.TranspondersBase;

using UIC.AppWindows;
using UIC.UIElementModels;

using Loc = CPC.Loc;
using static UIC.PlatformDepended.API;
using UIC.UIElementModels.ComboBox;
using UIC.LeftSide;

namespace UIC.DialogPanels.TVSourcesDlgPanels.ProvidersDlg.DVB
{
	public class SatIpProperties : BaseDlgPanel
	{
		/// <summary>
		/// Only replaced when a provider is passed in. Otherwise the last one is used.
		/// </summary>
		static Providers.SatIpProviderType _ProviderType; //Кэшируется!!!
		static ProvidersEngine.DialogResultAction _ResultAction;

		public SatIpProperties(ContextParams cp, DlgPanelInitParams imps) : base(cp)
		{
			var prov = imps != null ? (Providers.SatIpProvider)imps.Provider : null;

			if (prov != null)
			{
				_ProviderType = prov.GetProviderType();
			}
			if (prov != null)
				_ResultAction = imps.ResultAction;

			// If no transponder tables exist for the first satellite tuner's type, the DVB tables
			// are refreshed before the combos read them.
			var res = MuxTablesManager._m.GetListByType(_ProviderType.SatTuners[0].GetTunerType());
			if (res == null || res.Count == 0)
			{
				DvbTunerProperties.UpdateDVBTables();
			}

			//host
			_IpTextBox = new TextBoxModel(this, Creator.RootGroup, Loc.g.GetString("Host"), _ProviderType.m_Host, "Options_IP", null);
			UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup); // перед Контролами LNB

			
			//Satelitte
			_SatelitteComboBoxs = new List<UIC.UIElementModels.ComboBox.Satelitte>();
			// Exactly four satellite combos are made, and combo i maps to SatTuners[i].
			for (int i = 0; i < 4; i++)
			{
				_SatelitteComboBoxs.Add(new UIC.UIElementModels.ComboBox.Satelitte(this, _ProviderType.SatTuners[i].GetTransponderListID(), Creator.RootGroup));
			}

			//Cable
			_CableComboBox = new Cable(this, _ProviderType.CableTuner.GetTransponderListID(), Creator.RootGroup);

			//Terristeral
			_TerristeralComboBox = new Terristeral2(this, _ProviderType.TerTuner.GetTransponderListID(), Creator.RootGroup);

			UIElementModelsViewCreator.Factory.CreateVerticalDivForButtonsView(Creator.RootGroup);
			if (imps != null && imps.bShowDisableTvSource)
				new OptionsDisableTvSourceButton2(this, _ProviderType.DeviceInfo, _ResultAction);
		}

		#region Controls

		UIC.UIElementModels.TextBoxModel _IpTextBox;
		List<UIC.UIElementModels.ComboBox.Satelitte> _SatelitteComboBoxs;
		private UIC.UIElementModels.ComboBox.Cable _CableComboBox;
		private UIC.UIElementModels.ComboBox.Terristeral2 _TerristeralComboBox;
		#endregion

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

			int i = _ProviderType.m_Host.IndexOf("://");
			if (i >= 0)
				_ProviderType.m_Host = _ProviderType.m_Host.Substring(i + 3);

			//Satelitte
			for (int i1 = 0; i1 < _SatelitteComboBoxs.Count; i1++)
			{
				// Each combo is committed before its ID is read and set on the tuner with the same
				// index.
				_SatelitteComboBoxs[i1].OnOK();
				((DvbTunerProvider)_ProviderType.SatTuners[i1]).SetTransponderID(_SatelitteComboBoxs[i1].GetCurrentID());
			}

			// Cable
			_CableComboBox.OnOK();
			((DvbTunerProvider)_ProviderType.CableTuner).SetTransponderID(_CableComboBox.GetCurrentID());

			// Terrstral
			_TerristeralComboBox.OnOK();
			((DvbTunerProvider)_ProviderType.TerTuner).SetTransponderID(_TerristeralComboBox.GetCurrentID());
		}

		public override bool DoCustomButton()
		{
			GetParametersFromUI();
			ProvidersManager.AddNewProviderTypeBeforeAction(_ProviderType);

			// With no providers, only an error sound plays and true is still returned. With
			// several, the scan starts from the list dialog's callback, after this method has
			// already returned true. Only a single provider can produce false.
			List<Provider> list = _ProviderType.GetProvidersOfTuner(EGetProvidersType.TfirstScan);

			if (list.Count == 0)
				UiSounds.PlayError();
			else
			{
				if (list.Count > 1)
				{
					List<string> names = new List<string>();
					foreach (var p in list) names.Add(p.GetCaption());

					PlatformDialogs.ShowCustomListDlg(names, -1, CPC.Loc.g.GetString("Button_Scan"), (index) =>
					{
						StartScannerDialog(OwnerAppWindow, (SatIpProvider)list[index]);
					});
				}
				else
				{
					if (!StartScannerDialog(OwnerAppWindow, (SatIpProvider)list[0]))
						return false;
				}
			}


			return true;
		}

		/// <summary>
		/// Returns false only when prov is null. Otherwise it switches to channel searching for
		/// that provider.
		/// </summary>
		public static bool StartScannerDialog(AppWindow wnd, Provider prov)
		{
			DlgPanelInitParams i = new DlgPanelInitParams();

			i.Provider = prov;
			if (i.Provider == null)
				return false;

			wnd.IUIMainApi_SwitchMode(ELeftSideMode.ChannelSearching, UIC.RightSide.ERightSideMode.NoneNone, i);
			return true;
		}

		#region Options dialog interface
		public override EResult DoSelfOK(bool isHardwareKey)
		{
			GetParametersFromUI();
			ProvidersManager.AddNewProviderTypeBeforeAction(_ProviderType);

			if (_ResultAction != null)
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

		#endregion
	}

}
