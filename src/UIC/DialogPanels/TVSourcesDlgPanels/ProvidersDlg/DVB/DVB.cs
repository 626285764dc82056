using CPC;
using CPC.Customization;
using CPC.Engines.Storage;
using static CPC.Loc;
using ProvidersEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Tools;
using static UIC.PlatformDepended.API;
using UIC.UIElementModels;
using UIC.UIElementModels.CheckBox;
using UIC.UIElementModels.ComboBox;
using BaseEngine;
using static Providers.DvbTunerProviderType;
using static Providers.TvSourceItem;
using static UIC.DialogPanels.BaseDlgPanel;

namespace UIC.DialogPanels.TVSourcesDlgPanels.ProvidersDlg.DVB
{
#if DUPLICATE // built from src/UIC/DialogPanels/TVSourcesDlgPanels/ProvidersDlg/DVB/DvbTunerPropertiesHelper.cs
	/// <summary>
	/// Дополнительные параметры устройства
	/// </summary>
	class BdaPropertiesHelper
	{
		/// <summary>
		/// Builds the extra BDA device options on demand when the options button is pressed.
		/// </summary>
		private BaseTypes.DeviceID _DeviceID;
		private BaseEngine.BDAOptions _BDA;
		private UIElementModelsViewCreator _Creator;
		private BaseDlgPanel _Context;
		private bool _bSatMode;

		//-- view
		private MyGroupModel _MyLayout;
		private ButtonModel _OptionsButton;
		private IDivLineView _Div1;
		private BdaApiMode _BdaApiMode;
		private BdaUseDemux _BdaUseDemux;
		private BdaUseTunerRequest _BdaUseTunerRequest;
		private BdaSymbolInKS _BdaSymbolInKS;
		private BdaHybrCT _BdaHybrCT;
		private TextBoxModel _DiseqRepeats;
		private TextBoxModel _DiseqDelay;
		private BdaNoMoreOne _BdaNoMoreOne;

		internal BdaPropertiesHelper(BaseDlgPanel context, IGroup group, BaseTypes.DeviceID dev, bool needTopDiv, bool satMode)
		{
			_DeviceID = dev;
			_Creator = context.Creator;
			_Context = context;
			_bSatMode = satMode;

			_MyLayout = new MyGroupModel(context);
			_Div1 = UIElementModelsViewCreator.Factory.CreateDivLiveView(_MyLayout.GetGroup());
			_OptionsButton = new ButtonModel(context, _MyLayout.GetGroup(), Loc.g.GetString("Addition options"), "",
				ModuleDialog_Click, false, false);
			// The divider is hidden at first and only shown when the options are expanded.
			if (!needTopDiv)
				_Div1.IDivLineView_SetVisible(false);
		}

		private void ModuleDialog_Click(object sender, EventArgs e)
		{
			ShowOptions();
		}

		public void ShowOptions()
		{
			// The BDA settings are read again from the engine each time the options are opened.
			_BDA = CPC.Engines.ProgEngine.EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.Get_BDA(_DeviceID);

			// A null result means the device has no editable BDA block, so the OS device dialog
			// opens instead and no models are created.
			if (_BDA == null)
			{
				// новый формат устройства, настройки делаются нативным способом, так как в плагинах нет доступа к фильтрам
				CPC.Engines.ProgEngine.EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.OsWrapper.EnAPI_Devices_ShowDialog(_Context.Creator.LeftMenuPageOwnerApi.GetParentWndForDialog(),
					_DeviceID);
				return;
			}

			// The button hides after one use, so the models cannot be added to the group a second
			// time.
			_OptionsButton.SetVisible(false);
			_Div1.IDivLineView_SetVisible(true);

			_BdaApiMode = new BdaApiMode(_Context, _MyLayout.GetGroup(), _BDA);
			_BdaUseDemux = new BdaUseDemux(_Context, _MyLayout.GetGroup(), _BDA);
			_BdaUseTunerRequest = new BdaUseTunerRequest(_Context, _MyLayout.GetGroup(), _BDA);
			_BdaSymbolInKS = new BdaSymbolInKS(_Context, _MyLayout.GetGroup(), _BDA);

			// The hybrid C/T option appears only when the device reports that it supports it.
			if (_BDA.m_bHybridTuner_C_T_Possible)
				_BdaHybrCT = new BdaHybrCT(_Context, _MyLayout.GetGroup(), _BDA);
			UIElementModelsViewCreator.Factory.CreateDivLiveView(_MyLayout.GetGroup());
			_BdaNoMoreOne = new BdaNoMoreOne(_Context, _MyLayout.GetGroup(), _BDA);

			// The DiSEqC repeat and delay fields exist only in satellite mode; otherwise they stay
			// null and are skipped on save.
			if (_bSatMode)
			{
				_DiseqRepeats = new TextBoxModel(_Context, _MyLayout.GetGroup(),
				   Loc.g.GetString(@"repeat diseqc"), _BDA.m_DiseqRepeatCount2.ToString(), "BDA_rep");
				_DiseqRepeats.SetMinWidthID(ESetMinWidthIDParam.TextBoxShortWidth);

				_DiseqDelay = new TextBoxModel(_Context, _MyLayout.GetGroup(),
					Loc.g.GetString(@"Diseqc delay"), _BDA.m_DiseqDelay.TotalMilliseconds.ToString(), "BDA_delay");
				_DiseqDelay.SetMinWidthID(ESetMinWidthIDParam.TextBoxShortWidth);
			}

			// The host must re-measure the layout after the group gains controls.
			_Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
		}

		public bool GetParametersFromUI()
		{
			if (_BDA == null)
				return false; // для системных устройств (Win 8+) этого делать не нужно, там нативное окно

			_BdaApiMode.OnOK();
			_BdaUseDemux.OnOK();
			_BdaUseTunerRequest.OnOK();
			_BdaSymbolInKS.OnOK();
			if (_BdaHybrCT != null)
				_BdaHybrCT.OnOK();
			_BdaNoMoreOne.OnOK();

			if (_DiseqRepeats != null)
				_BDA.m_DiseqRepeatCount2 = MyStrings.SafeToInt(_DiseqRepeats.GetValueFromUI());

			if (_DiseqDelay != null)
				_BDA.m_DiseqDelay = TimeSpan.FromMilliseconds(MyStrings.SafeToInt(_DiseqDelay.GetValueFromUI()));

			// Returns true only when the engine accepts the new settings.
			return CPC.Engines.ProgEngine.EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.BDA_Set(_DeviceID, _BDA) ==
				CPC.Engines.ProgEngine.IEnginePlatformApi.EDialogResult.OK;
		}
	}
#endif

#if DUPLICATE // built from src/UIC/DialogPanels/TVSourcesDlgPanels/ProvidersDlg/DVB/DvbTunerPropertiesHelper.cs
	/// <summary>
	/// Настройки устройства DVB
	/// </summary>
	public class DvbTunerProperties : BaseDlgPanel
	{
		/// <summary>
		/// Static, so every open instance of this panel shares one tuner type and result action.
		/// </summary>
		private static Providers.DvbTunerProviderType _ProviderType;
		private static DialogResultAction _ResultAction;
		private MyGroupModel _LnbLayout;
		private UIElementModels.ComboBox.DiseqDeviceType _DiseqDeviceType;
		private ButtonModel _DiseqOptions;
		private LnbPropertiesHelper _LnbPropertiesHelper = new LnbPropertiesHelper();
		private BdaPropertiesHelper _BdaPropertiesHelper;

		private List<TvSourceItem> _TvSourceItemButtons = new List<TvSourceItem>();

		public DvbTunerProperties(DlgPanelsFactory.CreateParams p)
						: base(p.cp)
		{
			var prov = p.Imps != null ?
					p.Imps.Provider as Providers.DvbTunerProvider : null;
			// With no provider given, the tuner is looked up by device ID, and p.Imps must then be
			// non-null.
			if (prov != null)
				_ProviderType = prov.GetProviderType() as Providers.DvbTunerProviderType;
			else
				_ProviderType = (Providers.DvbTunerProviderType)Providers.TvSourcesManager._m.GetTunerForDevice(p.Imps.DeviceID);

			// With no tuner found the panel stays empty; the overrides below check _ProviderType
			// for null.
			if (_ProviderType == null)
				return;

			if (p != null)
				_ResultAction = p.Imps.ResultAction;

			if (_ProviderType.GetTunerType() == BaseTypes.ETunerType.TT1_DiSEqC)
			{
				// The DiSEqC selector must exist before UpdateLnbPropertiesLinearLayout, which
				// reads its Current value.
				_DiseqDeviceType = new UIElementModels.ComboBox.DiseqDeviceType(this, _ProviderType, 0);
				_DiseqDeviceType.OnChangeEvent += OnDieseqDeviceChange;
				_DiseqOptions = new ButtonModel(this, Creator.RootGroup, Loc.g.GetString(@"UI Options"), "", DiseqOptionsClick, false, true);
				// Positioner options only make sense for USALS.
				_DiseqOptions.SetVisible(_DiseqDeviceType.Current == BaseTypes.EDiseqTypes.DiseqEasy_USALS);
			}

			_LnbLayout = new MyGroupModel(this);
			UpdateLnbPropertiesLinearLayout();

			// A pure BDA tuner has no LNB block above it, so no separating divider is needed.
			bool needTopDiv = _ProviderType.GetTunerType() != BaseTypes.ETunerType.TT_BDA;
			_BdaPropertiesHelper = new BdaPropertiesHelper(this, Creator.RootGroup, _ProviderType.GetDeviceID(), needTopDiv, _ProviderType.GetTunerType() == BaseTypes.ETunerType.TT1_DiSEqC);

			// some custom
			AddCustomModels();

			if (p.Imps.bShowDisableTvSource)
			{
				if (GlobalCPC.CpcPlatform != BaseTypes.Platform.Win32_XP)
					UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
				new OptionsDisableTvSourceButton2(this, _ProviderType.DeviceInfo, _ResultAction);
			}
		}

		protected void HideTransponderListButton()
		{
			_LnbPropertiesHelper.HideTranspondersList();
		}

		protected BaseTypes.EDiseqTypes GetDiseqType()
		{
			return _DiseqDeviceType.Current;
		}

		protected List<BaseTypes.ShortProviderID> GetCurrentProvider()
		{
			var a = _LnbPropertiesHelper._PositionComboBox as UIElementModels.ComboBox.Satelitte;
			if (a == null)
				return null;
			return a.GetCurrentrProviders();
		}

		protected virtual void AddCustomModels()
		{
		}

		#region overrides

		public override string GetCaption()
		{
			if (_ProviderType != null)
				return _ProviderType.GetCaption();
			return "noname";
		}

		#endregion overrides

		#region models

		public override string GetCustomButtonCaptionOrNull()
		{
			if (_ProviderType == null)
				return null;
			var t = _ProviderType.GetTunerType();
			if (t == BaseTypes.ETunerType.TT_Unknown || t == BaseTypes.ETunerType.TT_Internet)
				return null;
			return Loc.g.GetString(@"Button_Scan");
		}

		void DiseqOptionsClick(object obj, EventArgs ar)
		{
			// XP gets the older positioner command dialog for port 0.
			if (GlobalCPC.CpcPlatform == BaseTypes.Platform.Win32_XP)
			{
				DlgPanelInitParams par = new DlgPanelInitParams();
				par.ObjectParam = _ProviderType.GetPort(0);
				OwnerAppWindow.IUIMainApi_SwitchMode(LeftSide.ELeftSideMode.ProgDvb_PositionerCommandsDialog, RightSide.ERightSideMode.NoChange, par);
			}
			else

				OwnerAppWindow.IUIMainApi_SwitchMode(LeftSide.ELeftSideMode.PositionerProperties, RightSide.ERightSideMode.NoChange, new DlgPanelInitParams());
		}
		#endregion models

		#region Methods

		// Refill some controls layout
		void UpdateLnbPropertiesLinearLayout()
		{
			// The layout is rebuilt from scratch each time the DiSEqC type changes.
			_LnbLayout.RemoveAll();

			BaseTypes.ETunerType ttype = _ProviderType.GetDeviceIDWT().m_TunerType;
			if (ttype == BaseTypes.ETunerType.TT1_DiSEqC)
			{
				// NONE and USALS use a single LNB; the other DiSEqC types switch between ports.
				if (_DiseqDeviceType.Current == BaseTypes.EDiseqTypes.NONE || _DiseqDeviceType.Current == BaseTypes.EDiseqTypes.DiseqEasy_USALS)
					_LnbPropertiesHelper.Init(this, _LnbLayout.GetGroup(), ttype, _ProviderType, 0, _ProviderType, null);
				else
				{
					// несколько портов
					_LnbPropertiesHelper.Reset(_ProviderType);
					Providers.TvSourceItem tps = _ProviderType.GetPort(0);
					if (tps != null)
					{
						// Параметры сгруппированы по портам
						UIElementModelsViewCreator.Factory.CreateDivLiveView(_LnbLayout.GetGroup());
						int cnt = tps.GetPortCount();
						for (int a = 0; a < cnt; a++)
						{
							// One item per switch port, each opening that port's own settings.
							var btn = new TvSourceItem(this, _LnbLayout.GetGroup(), tps, a);
							// The list is never cleared, so entries from earlier rebuilds stay in
							// it.
							_TvSourceItemButtons.Add(btn);
						}
					}
				}
			}
			else
			{
				_LnbPropertiesHelper.Init(this, _LnbLayout.GetGroup(), ttype, _ProviderType, 0, _ProviderType, null);
			}
		}

		#endregion Methods

		public override void BeforeDestroy()
		{
			if (_LnbPropertiesHelper != null)
				_LnbPropertiesHelper.BeforeDestroy();
			base.BeforeDestroy();
		}

		protected virtual void OnDieseqDeviceChange(int index, string value)
		{
			_DiseqOptions.SetVisible(_DiseqDeviceType.Current == BaseTypes.EDiseqTypes.DiseqEasy_USALS);

			// Current values are saved before the rebuild so that edits are not lost when the
			// controls are replaced.
			GetParametersFromUI();

			UpdateLnbPropertiesLinearLayout();

			Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
		}

		private void GetParametersFromUI()
		{
			// The BDA step applies the device settings whenever they were opened; without it the
			// device options would not be kept.
			_LnbPropertiesHelper.GetParametersFromUI();
			// сделает OK для устройства, если свойства были сброшены(например когда меняли диск). Иначе(добавить надо будет еще и кнопку Применить) если возврат - то настройки устройства не запомнятся!!
			_BdaPropertiesHelper.GetParametersFromUI();
		}

		public override bool DoCustomButton()
		{
			if (_ProviderType == null)
				return false;

			GetParametersFromUI();

			// The tuner is registered and the tree is saved before scanning, so the scanner sees
			// the current settings.
			Providers.ProvidersManager.AddNewProviderTypeBeforeAction(_ProviderType);
			Providers.TvSourcesManager._m.SaveTree(null, null);

			var allProviders = _ProviderType.GetProvidersOfTuner(Providers.EGetProvidersType.All);
			if (allProviders.Count > 0)
			{
				if (allProviders.Count > 1)
				{
					var strList = new List<string>();
					foreach (var p in allProviders)
						strList.Add(p.GetCaption());
					// With several providers on the tuner, the user picks which one to scan.
					PlatformDialogs.ShowCustomListDlg(strList, -1, Loc.g.GetString("Button_Scan"), (int index) =>
					{
						OwnerAppWindow.MouseManager.SetWaitingCursor(true);
						var ddd = allProviders[index] as Providers.DvbTunerProvider;
						SatIpProperties.StartScannerDialog(OwnerAppWindow, ddd);
						OwnerAppWindow.MouseManager.SetWaitingCursor(false);
					}, false);
				}
				else
				{
					OwnerAppWindow.MouseManager.SetWaitingCursor(true);
					var ddd = allProviders[0] as Providers.DvbTunerProvider;
					// The waiting cursor has to be reset on both paths, including the failure
					// path.
					if (!SatIpProperties.StartScannerDialog(OwnerAppWindow, ddd))
					{
						OwnerAppWindow.MouseManager.SetWaitingCursor(false);
						return false;
					}
					OwnerAppWindow.MouseManager.SetWaitingCursor(false);
				}
			}

			return true;
		}

		public override BaseDlgPanel.EResult DoSelfOK(bool isHardwareKey)
		{
			if (_ProviderType == null)
				return BaseDlgPanel.EResult.Normal;

			GetParametersFromUI();

			Providers.ProvidersManager.AddNewProviderTypeBeforeAction(_ProviderType);
			Providers.TvSourcesManager._m.SaveTree(null, null);

			// The result callback fires at most once, because it is cleared after it is called.
			if (_ResultAction != null)
				_ResultAction.Action(true);
			_ResultAction = null;
			return BaseDlgPanel.EResult.Normal;
		}

		public override bool OnCancel()
		{
			if (_ResultAction != null)
				_ResultAction.Action(false);
			_ResultAction = null;
			// False leaves closing of the dialog to the caller.
			return false;
		}

		internal static void UpdateDVBTables()
		{
			// обновить таблицы DVB - Скачать и обработать файлы обновлений DVB таблиц
			bool isNewTaskNotAdded;
			// Queues a DVB tables update; it is added only when the constructor reports that a new
			// task was created.
			ExchangeHub.FilesIndexTask ts = new ExchangeHub.FilesIndexTask(ExchangeHub.Task.EForceMode.SoftEnabled,
						out isNewTaskNotAdded, DateTime.MinValue, ExchangeHub.FilesIndexTask.EID.DVBTables);
			if (!isNewTaskNotAdded)
			{
				List<ExchangeHub.Task> lst = new List<ExchangeHub.Task>();
				lst.Add(ts);
				ExchangeHub.TaskManager._m.AddTasks(lst);
			}
		}
	}
#endif

	public class LnbProperties : BaseDlgPanel
	{
		private static DialogResultAction _ResultAction;
		//-- data
		protected static Providers.Satellite.Objects.Lnb _Lnb;

		private LnbPropertiesHelper _LnbPropertiesHelper = new LnbPropertiesHelper();

		public LnbProperties(ContextParams cp, DlgPanelInitParams imps) : base(cp)
		{
			// When imps does not carry an Lnb, _Lnb is null and the calls below throw.
			_Lnb = imps != null ? imps.TvSourceItem as Providers.Satellite.Objects.Lnb : null;
			if (imps != null)
				_ResultAction = imps.ResultAction;
			if (_Lnb != null)
				_Lnb.PublicGetProviders(Providers.EGetProvidersType.All | Providers.EGetProvidersType.Parent | Providers.EGetProvidersType.Children);

			Providers.TvSourceItem tun = _Lnb.GetParent();
			// The LNB's position under its parent tuner is used as the port index.
			_LnbPropertiesHelper.Init(this, Creator.RootGroup, BaseTypes.ETunerTypes.DVB_S, tun,
				tun.FindObject(_Lnb), _Lnb.GetTuner() as Providers.DvbTunerProviderType, _Lnb);

			AddCustomModels();
		}

		public override void BeforeDestroy()
		{
			if (_LnbPropertiesHelper != null)
				_LnbPropertiesHelper.BeforeDestroy();
			base.BeforeDestroy();
		}

		protected void HideTransponderListButton()
		{
			_LnbPropertiesHelper.HideTranspondersList();
		}

		protected virtual void AddCustomModels()
		{
		}

		#region overrides

		public override string GetCaption()
		{
			return Loc.g.GetString("LnbProperties");
		}

		#endregion overrides

		#region models

		public override string GetCustomButtonCaptionOrNull()
		{
			return Loc.g.GetString(@"Button_Scan");
		}


		private void GetParametersFromUI()
		{
			_LnbPropertiesHelper.GetParametersFromUI();
		}

		public override bool DoCustomButton()
		{
			GetParametersFromUI();
			var allProviders = _Lnb.PublicGetProviders(Providers.EGetProvidersType.All | Providers.EGetProvidersType.Parent | Providers.EGetProvidersType.Children);
			if (allProviders.Count > 0)
			{
				OwnerAppWindow.MouseManager.SetWaitingCursor(true);

				// The scan uses the first provider found for this LNB.
				var ddd = allProviders[0] as Providers.DvbTunerProvider;
				if (!SatIpProperties.StartScannerDialog(OwnerAppWindow, ddd))
				{
					OwnerAppWindow.MouseManager.SetWaitingCursor(false);
					return false;
				}
				OwnerAppWindow.MouseManager.SetWaitingCursor(false);
			}
			return true;
		}

		#endregion models

		public override BaseDlgPanel.EResult DoSelfOK(bool isHardwareKey)
		{
			GetParametersFromUI();
			if (_ResultAction != null)
				_ResultAction.Action(true);
			_ResultAction = null;
			return BaseDlgPanel.EResult.Normal;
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
