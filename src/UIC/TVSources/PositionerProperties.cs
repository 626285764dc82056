/*
 * Edits the USALS positioner settings. The constructor loads the enabled flag, latitude and
 * longitude from the DVB engine settings, and country and city from the common INI section; the
 * enabled checkbox toggles the visibility of the location controls. ApplyOptions always writes
 * country and city back, but it saves and reapplies the engine settings only when the delay, the
 * flag or either coordinate changed.
 */
using System;

using UIC.PlatformDepended.API;
using UIC.PlatformDepended;
using UIC.LeftSide;

using CPC.Loc;
using UIC.UIElementModels;
using UIC.UIElementModels.CheckBox;
using CPC.Engines.Settings;
using UIC.UIElementModels.ComboBox;



namespace UIC.TVSources
{
    public class PositionerProperties : LeftSideBasePage
    {
        BaseModel2 _Usals;
        UsalsCountrys _Country;
        UsalsCity _City;

        IDivLineView _Div0;
        UIC.UIElementModels.NumberUpDownPanel.PositionerDelay _PositionerDelay;

        const string INI_KEY = "Usals";


        public PositionerProperties(object parentView, LeftSideBasePage.ContextParams cp, LeftSideInitParams imps)
            : base( cp)
        {

            DVBEngineSettings.SUsalsSettings usalsSetup = EnginesSettings.DVBEngine.m_Usals;
            UIElementModelsViewCreator c = cp.Creator;
            
            this._Usals = new BaseModel2(this, "USALS", usalsSetup.m_bEnabled, null, null);

            this._Country = new UsalsCountrys(this);
            this._City = new UsalsCity(this, this._Country);



            this._Country.Init(CpcEnginesOptions.CommonIni.ReadString(INI_KEY, "Country", ""));
            this._City.InitCity(CpcEnginesOptions.CommonIni.ReadString(INI_KEY, "City", ""));

            // Coordinates are multiplied by 1000 and cast to int before formatting, so 50.1234
            // becomes 50123 (the cast truncates).
            this._City._Longitude = new TextBoxModel(this, c.RootGroup, g.GetString("Longitude"), UsalsCity.L1000toString((int)(usalsSetup.m_Longitude * 1000)), "long", null);
            this._City._Latitude = new TextBoxModel(this, c.RootGroup, g.GetString("Latitude"), UsalsCity.L1000toString((int)(usalsSetup.m_Latitude * 1000)), "lat", null);

            this._Usals.Changed += new UIC.UIElementModels.CheckBox.BaseModel.BoolEventHandler(OnUsalsChange);


            this._Div0 = UIElementModelsViewCreator.Factory.CreateDivLiveView(c.RootGroup);

            this._PositionerDelay = new UIC.UIElementModels.NumberUpDownPanel.PositionerDelay(this, c.RootGroup);
            // Called last because it reads the checkbox and touches the divider, country, city and
            // both coordinate boxes, all of which are created above.
            this.UpdateUsalsVisible();
        }




        public override string GetCaption()
        {
            return g.GetString("Positioner");
        }

        private void UpdateUsalsVisible()
        {
            bool bUsals = this._Usals.GetValueFromUI();

            this._Div0.IDivLineView_SetVisible(bUsals);
            this._Country.SetVisible(bUsals);
            this._City.SetVisible(bUsals);
            this._City._Latitude.SetVisible(bUsals);
            this._City._Longitude.SetVisible(bUsals);

        }

        private void OnUsalsChange(bool v)
        {
            UpdateUsalsVisible();
            // The owner must relayout the page after the visibility change.
            this.Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();

        }

        /// <summary>
        /// Coordinates count as unchanged within 0.1. For example, 50.05 against 50.0 differs by
        /// 0.05 and counts as the same, so tiny edits do not trigger a save.
        /// </summary>
        bool IsSame(double v1, double v2)
        {
            return Math.Abs(v1 - v2) < 0.1;
        }

        public override EApplyDialogResult ApplyOptions()
        {

            

            CpcEnginesOptions.CommonIni.WriteString(INI_KEY, "City", this._City.GetUIValue());
            CpcEnginesOptions.CommonIni.WriteString(INI_KEY, "Country", this._Country.GetUIValue());

            DVBEngineSettings.SUsalsSettings usalsSetup = EnginesSettings.DVBEngine.m_Usals;


            // The typed text is parsed with SafeToDouble2 and divided by 10000 before it is
            // compared with the stored value.
            double dLatitude = Tools.MyStrings.SafeToDouble2((this._City._Latitude.GetValueFromUI()), 4) / 10000;
            double dLongitude = Tools.MyStrings.SafeToDouble2((this._City._Longitude.GetValueFromUI()), 4) / 10000;


            // The positioner delay's OnOK comes first in the chain so it always runs; placed
            // later, short-circuit evaluation would skip it whenever an earlier term was true.
            bool bChanged = _PositionerDelay.OnOK() != EApplyDialogResult.NoChanged || 
                usalsSetup.m_bEnabled != this._Usals.GetValueFromUI() ||
                !this.IsSame(dLatitude, usalsSetup.m_Latitude) ||
                 !this.IsSame(dLongitude, usalsSetup.m_Longitude);


            // Latitude, longitude and the enabled flag are written together, then the engine
            // settings are saved and reapplied.
            if (bChanged )
            {
                usalsSetup.m_Latitude = dLatitude;
                usalsSetup.m_Longitude = dLongitude;
                usalsSetup.m_bEnabled = this._Usals.GetValueFromUI();

                EnginesSettings.DVBEngine.Save();

                MeldaTraEngineSettings.ApplySettings2();

            }

            if (!bChanged )
            {
                return EApplyDialogResult.NoChanged;
            }
                return EApplyDialogResult.Changed;            

        }//ApplyOptions..

    }
}
