/*
 * Builds the color page: one track bar per color parameter from VideoColorsController, a reset
 * button, a divider and a color profiles element. The reset button calls Reset on every track bar
 * model. Simple mode hides only the divider and the profiles. Each visit re-reads the selected
 * renderer's capabilities to decide whether the profiles element is enabled.
 */
using System;
using System.Collections.Generic;
using CPC.Customization;
using CPC.Engines;
using CPC.Engines.ProgEngine;
using CPC.Engines.Main;
using CPC.Engines.Settings;
using UIC.Managers;
using UIC.UIElementModels;
using UIC.UIElementModels.TrackBar;

namespace UIC.DialogPanels.OptionsDlgPanels
{
    public class VideoColorsOptions : BaseDlgPanel
    {
        IDivLineView _Div;
        UIElementBaseModel _ColorProfiles;
        bool _bSimpleMode;
        /// <summary>
        /// Filled once in the constructor, in the order the controller returns the parameters;
        /// ColorReset walks the same list.
        /// </summary>
        List<TrackBarVideoColorParameterModel> _ColorParameterModels = new List<TrackBarVideoColorParameterModel>();

        public VideoColorsOptions(ContextParams cp)
            : base(cp)
        {
            VideoColorsController.GetAllColorParameters().ForEach(p => _ColorParameterModels.Add(new TrackBarVideoColorParameterModel(this, p)));
            // The button model is not kept in a field; its click is routed to ColorReset.
            new ButtonModel(this, Creator.RootGroup, Loc.g.GetString("Relation reset"), String.Empty, ColorReset, false, false);
            _Div = UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
            _ColorProfiles = UIElementModelsViewCreator.Factory.CreateMeldaTraElement(this, EMeldaTraElements.ColorProfiles);
        }

        #region Global

        override public string GetCaption()
        {
            return Loc.g.GetString("Color");
        }

        void ColorReset(object sender, EventArgs args)
        {
            _ColorParameterModels.ForEach(p => p.Reset());
        }


        override public void SwitchSimpleMode(bool simple)
        {
            if (_bSimpleMode == simple)
                return;
            _bSimpleMode = simple;

            if (_Div != null)
                _Div.IDivLineView_SetVisible(!simple);

            if (_ColorProfiles != null)
                _ColorProfiles.SetVisible(!simple);
            
            Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
        }

        override public void SwitchToThisPage()
        {
            // Reads the renderer ID from the registered source on every visit, so the profile
            // state follows the renderer currently selected.
            string selectedVideoRendererID = DialogPanels.OptionsDlgPanels.Helpers.VideoRendererIDSource.g_IGetVideoRendererID.IGetVideoRendererID_Get();
            bool bLightControl = ((EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.OsWrapper.EnAPI_Video_GetRenderSupportedCaps(selectedVideoRendererID) & BaseEngine.EVideoRenderCaps.LightControl) == BaseEngine.EVideoRenderCaps.LightControl);

            // Colour profiles are enabled only when the renderer reports light control.
            if (_ColorProfiles != null)
                _ColorProfiles.SetEnabled(bLightControl);
        }


        override public void UpdateSettingsOnUI(CPC.Engines.Settings.AllSettings s)
        {
        }

        #endregion Global
    }
}
