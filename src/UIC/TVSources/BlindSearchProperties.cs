using CPC.Loc;
using CPC.Scanner;
using Providers;
using UIC.LeftSide;
using UIC.TVSources.Helpers;
using UIC.UIElementModels;
using UIC.UIElementModels.TextBox;
using static UIC.LeftSide.LeftSideBasePage;
using static Providers.BlindSearchIPTVProvider;

namespace UIC.TVSources
{
	/*
	Создание страницы свойств провайдера типа DVB-IP/rtp (мультикаст IP диапазона, в соответствии с указанным в настройках шагом)
	*/
	public class BlindSearchProperties : BaseProviderProperties
	{
		private TextBoxModel _MulticastFrom;
		private TextBoxModel _MulticastTo;
		private TextBoxModel _PortFrom;
		private TextBoxModel _PortTo;
		private LabelModel _StepsText;
		/// <summary>
		/// Upper limit on the number of steps passed to the step count calculation.
		/// </summary>
		public static int MAX_BLIND_STEPS = 65536;
		private UDPProxySubPanel _IPTVProxySubPanel;
		private string _StepsFormat;

		public BlindSearchProperties(object parentView, ContextParams cp, LeftSideInitParams imps)
			: base (cp, imps)
		{
			BlindSearchIPTVProvider lProv = (BlindSearchIPTVProvider)_Provider;
			// Only the first band is shown and edited; a new source has no band yet, and its fields
			// show a new band's values, which ApplyProviderParams adds.
			Band lParam = lProv.Bands.Count > 0 ? lProv.Bands[0] : new Band();

			_MulticastFrom = new TextBoxModel(this, Creator.RootGroup, g.GetString("Scanner_Blind_FromAddr"), lParam.FromMulticast, "Blind_FromAddr");
			_MulticastTo = new TextBoxModel(this, Creator.RootGroup, g.GetString("Scanner_Blind_ToAddr"), lParam.ToMulticast, "Blind_ToAddr");

			_PortFrom = new TextBoxModel(this, Creator.RootGroup, g.GetString("Scanner_Blind_FromPort"), lParam.FromPort, "Blind_FromPort");
			_PortTo = new TextBoxModel(this, Creator.RootGroup, g.GetString("Scanner_Blind_ToPort"), lParam.ToPort, "Blind_ToPort");

			_StepsText = new LabelModel(this, Creator.RootGroup, "");

			_MulticastFrom.TextChanged += P_TextChanged;
			_MulticastTo.TextChanged += P_TextChanged;

			_PortFrom.TextChanged += P_TextChanged;
			_PortTo.TextChanged += P_TextChanged;

			// Each field's enabled-changed event is raised once here, after the handlers above are
			// attached.
			_MulticastFrom.EnabledChangedEvent();
			_MulticastTo.EnabledChangedEvent();

			_PortFrom.EnabledChangedEvent();
			_PortTo.EnabledChangedEvent();

			UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
			_IPTVProxySubPanel = new UDPProxySubPanel(this, lProv);
			_IPTVProxySubPanel.ShowOneButton();

			UIElementModelsViewCreator.Factory.CreateVerticalDivForButtonsView(Creator.RootGroup);

			if (!bHideDisableSource)
				new OptionsDisableTvSourceButton2(this, _Provider == null ? null : _Provider.GetProviderType().DeviceInfo, _ResultAction);
		}

		public override string GetCustomButtonCaptionOrNull()
		{
			return g.GetString("Button_Scan");
		}

		/*
		Запись введенных в настройках параметров (из полей ввода) в объект провайдера
		*/
		protected override bool ApplyProviderParams()
		{
			BlindSearchIPTVProvider lP = _Provider as BlindSearchIPTVProvider;
			if (lP == null)
				return false;

			// Makes sure Bands[0] exists before the input fields are written into it.
			if (lP.Bands.Count == 0)
				lP.Bands.Add(new Band());

			_IPTVProxySubPanel.SetParameters(lP);
			lP.Bands[0].FromMulticast = _MulticastFrom.GetValueFromUI();
			lP.Bands[0].ToMulticast = _MulticastTo.GetValueFromUI();

			lP.Bands[0].FromPort = _PortFrom.GetValueFromUI();
			lP.Bands[0].ToPort = _PortTo.GetValueFromUI();

			return true;
		}

		/*
		Изменения в полях ввода - вызывает пересчет необходимых шагов
		*/
		private void P_TextChanged(TextBoxModel sender)
		{
			// The count is for the current text of the fields; the provider gets it only at OK or
			// Scan, so Cancel leaves it as it was.
			long lSteps = 0;
			BlindSearchIPTVProvider lP = (BlindSearchIPTVProvider)_Provider;

			BlindSearchFunctions.IPTV_UpdateStepsValue(null, out lSteps, _MulticastFrom.GetValueFromUI(), _MulticastTo.GetValueFromUI(), _PortFrom.GetValueFromUI(), _PortTo.GetValueFromUI(),
				MAX_BLIND_STEPS, lP);

			if (_StepsFormat == null)
			{
				_StepsFormat = g.GetString("Scanner_Blind_Steps request");
				// A localized string without a {0} placeholder would lose the number, so the
				// built-in format is used in its place.
				if (_StepsFormat.IndexOf("{0}") < 0)
					_StepsFormat = "Request {0} steps";
			}

			_StepsText.SetText(string.Format(_StepsFormat, lSteps));
		}

		public override bool DoCustomButton()
		{
			ApplyProviderParams();

			LeftSideInitParams lAP = new LeftSideInitParams();
			lAP.Provider = _Provider;
			ProvidersManager.AddNewProviderTypeBeforeAction(_Provider.GetProviderType());

			// The scan dialog is opened from the Sat>IP page helper with the provider that was
			// just updated.
			if (!SatIpProperties.StartScannerDialog(OwnerAppWindow, _Provider))
				return false;

			return true;
		}
	}
}
