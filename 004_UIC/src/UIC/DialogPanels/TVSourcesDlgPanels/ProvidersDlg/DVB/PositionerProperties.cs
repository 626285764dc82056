/*
 * Dialog panel for USALS positioner settings: an enable switch, country and city choices, latitude
 * and longitude fields, and the positioner delay. Country and city are read from and written to
 * the common ini under the Usals key, while coordinates and the enable flag live in the DVB engine
 * settings. Toggling USALS shows or hides the location controls.
 */
using System;
using CPC;
using CPC.Engines.Settings;
using CPC.Loc;
using UIC.LeftSide;
using UIC.UIElementModels;
using UIC.UIElementModels.CheckBox;
using UIC.PlatformDepended.API;
using UIC.UIElementModels.ComboBox;
using UIC.UIElementModels.NumberUpDownPanel;
using Tools;

namespace UIC.DialogPanels.TVSourcesDlgPanels.ProvidersDlg.DVB
{
  public class PositionerProperties : BaseDlgPanel
  {
    const string INI_KEY = "Usals";
    BaseModel2 _Usals;
    UsalsCountrys _Country;
    UIC.UIElementModels.ComboBox.UsalsCity _City;
    UIC.UIElementModels.IDivLineView _Div0;
    PositionerDelay _PositionerDelay;

    public PositionerProperties(BaseDlgPanel.ContextParams cp, DlgPanelInitParams imps)
      : base(cp)
    {
      CPC.Engines.Settings.DVBEngineSettings.SUsalsSettings up = CPC.Engines.Settings.EnginesSettings.DVBEngine.m_Usals;
      

      UIElementModelsViewCreator Creator = cp.Creator;
      
      


      _Usals = new BaseModel2(this, "USALS", up.m_bEnabled);
      _Country = new UsalsCountrys(this);
      _City = new UIC.UIElementModels.ComboBox.UsalsCity(this, _Country);

      _Country.Init(CpcEnginesOptions.CommonIni.ReadString(INI_KEY, "Country", ""));
      _City.InitCity(CpcEnginesOptions.CommonIni.ReadString(INI_KEY, "City", ""));

      // Stored degrees are scaled by 1000 and truncated to int before formatting, so 50.1234 is
      // passed as 50123.
      _City._Longitude = new TextBoxModel(this, Creator.RootGroup, Loc.g.GetString("Longitude"), UIC.UIElementModels.ComboBox.UsalsCity.L1000toString((int)(up.m_Longitude * 1000.0)), "long");
      _City._Latitude = new TextBoxModel(this, Creator.RootGroup, Loc.g.GetString("Latitude"), UIC.UIElementModels.ComboBox.UsalsCity.L1000toString((int)(up.m_Latitude * 1000.0)), "lat");

      


      _Usals.Changed += OnUsalsChange;
      _Div0 = UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
      _PositionerDelay = new PositionerDelay(this, Creator.RootGroup);
      UpdateUsalsVisible();

    }
    public override string GetCaption()
    {
      return Loc.g.GetString("Positioner");
    }



    /// <summary>
    /// Visibility follows the checkbox value currently in the UI, not the stored setting.
    /// </summary>
    void UpdateUsalsVisible()
    {
      bool b = _Usals.GetValueFromUI();
      
      
			_Div0.IDivLineView_SetVisible(b);
      _Country.SetVisible(b);
      _City.SetVisible(b);
      _City._Latitude.SetVisible(b);
      _City._Longitude.SetVisible(b);
    }

    void OnUsalsChange(bool v)
    {
      UpdateUsalsVisible();
      Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
    }

    /// <summary>
    /// Values closer than 0.1 count as unchanged, so a stored 50.0 and an entered 50.05 are treated
    /// as the same.
    /// </summary>
    private bool IsSame(double v1, double v2)
    {
      return (Math.Abs(v1 - v2) < 0.1);
    }

    public override EApplyDialogResult ApplyOptions()
    {
			// Country and city are written on every apply, even when the result is NoChanged.
			CpcEnginesOptions.CommonIni.WriteString(INI_KEY, "City", _City.GetUIValue());
      CpcEnginesOptions.CommonIni.WriteString(INI_KEY, "Country", _Country.GetUIValue());
      CPC.Engines.Settings.DVBEngineSettings.SUsalsSettings up = CPC.Engines.Settings.EnginesSettings.DVBEngine.m_Usals;
      
      double latitude = MyStrings.SafeToDouble2(_City._Latitude.GetValueFromUI(), 4)/10000.0;
      double longitude = MyStrings.SafeToDouble2(_City._Longitude.GetValueFromUI(), 4)/ 10000.0;
      

			// The positioner delay's OnOK comes first in the chain so it always runs;
			// short-circuiting skips the later comparisons once a change is found. Settings are
			// saved and reapplied only when something changed.
			bool bWasChanges = _PositionerDelay.OnOK() != EApplyDialogResult.NoChanged ||
           (up.m_bEnabled != _Usals.GetValueFromUI()) ||
          !IsSame(latitude, up.m_Latitude) ||
          !IsSame(longitude, up.m_Longitude);

			if (bWasChanges)
      {
        up.m_Latitude = latitude;
        up.m_Longitude = longitude;
        up.m_bEnabled = _Usals.GetValueFromUI();


        EnginesSettings.DVBEngine.Save();
        MeldaTraEngineSettings.ApplySettings2();
      }
      return (bWasChanges) ? EApplyDialogResult.Changed : EApplyDialogResult.NoChanged;
    }

  }


}
