/*
 * Panel for USALS positioner settings: an enable checkbox, country and city pickers, longitude and
 * latitude boxes, and the positioner delay. Country and city come from the "Usals" section of the
 * options ini, while the coordinates and the enabled flag come from the DVB engine settings.
 * Ticking the checkbox shows or hides the dependent controls and asks the menu owner to lay out
 * again. ApplyOptions always writes country and city, and saves and applies the engine settings
 * only when something differs.
 */
using System;
using System.Text;

using BaseTypes;

using CPC;
using CPC.Engines;
using CPC.Engines.Settings;

using UIC.AppWindows;
using UIC.RightSide;
using UIC.UIElementModels;
using UIC.UIElementModels.CheckBox;
using UIC.UIElementModels.ComboBox;
using UIC.UIElementModels.NumberUpDownPanel;

using Loc = CPC.Loc;
using ENU = CPC.Engines.Settings;
using Tools;
using BaseModel2 = UIC.UIElementModels.CheckBox.BaseModel2;

namespace UIC.DialogPanels.TVSourcesDlgPanels.ProvidersDlg.DVB
{
	public class PositionerProperties : BaseDlgPanel
	{
		public PositionerProperties(ContextParams cp, DlgPanelInitParams imps) : base(cp)
		{
			ENU.DVBEngineSettings.SUsalsSettings settings = ENU.EnginesSettings.DVBEngine.m_Usals;

			UIElementModelsViewCreator b = cp.Creator;
			_Usals = new BaseModel2(this, "USALS", settings.m_bEnabled);

			_Country = new UsalsCountrys(this);
			_City = new UsalsCity(this, _Country);
			_Country.Init(CpcEnginesOptions.Ini.ReadString(INI_KEY, "Country", ""));
			_City.InitCity(CpcEnginesOptions.Ini.ReadString(INI_KEY, "City", ""));


			// Degrees are passed to L1000toString as whole thousandths, truncated by the cast. For
			// example, 37.6176 becomes 37617.
			_City._Longitude = new TextBoxModel(this, b.RootGroup, Loc.g.GetString("Longitude"), UsalsCity.L1000toString((int)(settings.m_Longitude * 1000)), "long", null);
			_City._Latitude = new TextBoxModel(this, b.RootGroup, Loc.g.GetString("Latitude"), UsalsCity.L1000toString((int)(settings.m_Latitude * 1000)), "lat", null);

			_Usals.Changed += OnUsalsChange;

			_Div0 = UIElementModelsViewCreator.Factory.CreateDivLiveView(b.RootGroup);
			_PositionerDelay = new PositionerDelay(this, b.RootGroup);

			UpdateUsalsVisible();
		}

		public override string GetCaption()
		{
			return Loc.g.GetString("Positioner");
		}

		void UpdateUsalsVisible()
		{
			bool v = _Usals.GetValueFromUI();
			_Div0.IDivLineView_SetVisible(v);
			_Country.SetVisible(v);
			_City.SetVisible(v);

			_City._Latitude.SetVisible(v);
			_City._Longitude.SetVisible(v);
		}

		void OnUsalsChange(bool v)
		{
			UpdateUsalsVisible();
			Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
		}

		/// <summary>
		/// Values closer than 0.1 count as the same. For example, 55.75 against 55.80 is not
		/// treated as a change by itself.
		/// </summary>
		private bool IsSame(double v1, double v2)
		{
			return Math.Abs(v1 - v2) < 0.1;
		}

		public override EApplyDialogResult ApplyOptions()
		{
			CpcEnginesOptions.Ini.WriteString(INI_KEY, "City", _City.GetUIValue());
			CpcEnginesOptions.Ini.WriteString(INI_KEY, "Country", _Country.GetUIValue());

			//USALS
			ENU.DVBEngineSettings.SUsalsSettings settings = ENU.EnginesSettings.DVBEngine.m_Usals;
			// The parse result is divided by 10000 before it is compared with the stored degrees.
			double lat = MyStrings.SafeToDouble2(_City._Latitude.GetValueFromUI(), 4) / 10000;
			double lon = MyStrings.SafeToDouble2(_City._Longitude.GetValueFromUI(), 4) / 10000;

			// _PositionerDelay.OnOK() comes first in the chain, so it always runs and commits the
			// delay. A non-zero result counts as a change.
			var res = _PositionerDelay.OnOK() != 0 || settings.m_bEnabled != _Usals.GetValueFromUI() || !IsSame(lat, settings.m_Latitude) || !IsSame(lon, settings.m_Longitude);

			if (res)
			{
				settings.m_Latitude = lat;
				settings.m_Longitude = lon;
				settings.m_bEnabled = _Usals.GetValueFromUI();
				EnginesSettings.DVBEngine.Save();
				ProgDvbEngineSettings.ApplySettings2();
			}
			return res?EApplyDialogResult.Changed:EApplyDialogResult.NoChanged;
		}

		const string INI_KEY = "Usals";

		BaseModel2 _Usals;
		UsalsCountrys _Country;
		UsalsCity _City;
		IDivLineView _Div0;

		PositionerDelay _PositionerDelay;

	}
}
