/*
 * Options page for video colour. It builds one track bar per parameter from
 * VideoColorsController.GetAllColorParameters, a reset button that resets every track bar, and,
 * after a divider, a colour-profiles element. Simple mode hides the divider and profiles element
 * and has the page owner update after the visibility change. When the page is shown, the profiles
 * element is enabled only if the renderer ID from VideoRendererIDSource reports the LightControl
 * capability.
 */
using System;
using System.Collections.Generic;
using NoPCL;
using CPC;
using static CPC.Loc;
using UIC.UIElementModels;
using UIC.UIElementModels.ComboBox;
using UIC.UIElementModels.CheckBox;
using CPC.Engines;
using CPC.Customization;
using UIC.UIElementModels.TrackBar;
using UIC.AppWindows;
using static CPC.Engines.Main;
using UIC.LeftSide;
using UIC.Managers;
using CPC.Engines.ProgEngine;
using CPC.Engines.Settings;

namespace UIC.DialogPanels.OptionsDlgPanels
{
    public class VideoColorsOptions : BaseDlgPanel
    {
        private IDivLineView _Div;
        /// <summary>
        /// One model per colour parameter, in the order GetAllColorParameters gives; ColorReset
        /// walks this list.
        /// </summary>
        private List<TrackBarVideoColorParameterModel> _ColorParameterModels = new List<TrackBarVideoColorParameterModel>();
        private UIElementBaseModel _ColorProfiles = null;
        
        public VideoColorsOptions(BaseDlgPanel.ContextParams cp) : base(cp)
        {
            VideoColorsController.GetAllColorParameters().ForEach(p =>
            {
                _ColorParameterModels.Add(new TrackBarVideoColorParameterModel(this, p));
            });

            new ButtonModel(this, Creator.RootGroup, g.GetString("Relation reset"), "", ColorReset, false, false);            
            
            _Div = UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
            _ColorProfiles = UIElementModelsViewCreator.Factory.CreateProgDVBElement(this, EProgDVBElements.ColorProfiles);
        }
        public override string GetCaption()
        {
            return g.GetString("Color");
        }
        private void ColorReset(object sender, EventArgs args)
        {
            _ColorParameterModels.ForEach(p => p.Reset());
        }
        /// <summary>
        /// Starts false, so a first SwitchSimpleMode(false) returns without touching visibility.
        /// </summary>
        bool _bSimpleMode = false;
        public override void SwitchSimpleMode(bool simple)
        {
            if (_bSimpleMode == simple) return;
            _bSimpleMode = simple;

            if (_Div!=null) _Div.IDivLineView_SetVisible(!simple);
            if (_ColorProfiles != null) _ColorProfiles.SetVisible(!simple);

            // Called after each real change, so the owner can react to elements being shown or
            // hidden.
            Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
        }
        public override void SwitchToThisPage()
        {
            // VideoRendererIDSource.g_IGetVideoRendererID must be assigned before this page is
            // shown.
            string id = Helpers.VideoRendererIDSource.g_IGetVideoRendererID.IGetVideoRendererID_Get();
            // Bit test: true only when LightControl is set among the renderer's supported caps.
            bool bIsEnabled = (EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.OsWrapper.EnAPI_Video_GetRenderSupportedCaps(id) & BaseEngine.EVideoRenderCaps.LightControl) == BaseEngine.EVideoRenderCaps.LightControl;
            if (_ColorProfiles!=null) _ColorProfiles.SetEnabled(bIsEnabled);
        }
        public override void UpdateSettingsOnUI(AllSettings s)
        {
        }        
    }
}
