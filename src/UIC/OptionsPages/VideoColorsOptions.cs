/*
 * Color adjustment page: one trackbar per color parameter, a reset button, and the color profiles
 * element below a divider. Simple mode hides the divider and the profiles. Entering the page
 * enables the profiles only when the selected renderer reports support for adjustments.
 */
using CPC.Customization;
using CPC.Engines.ProgEngine.EnginePlatformApiCPCImp.UnifiedVideoRendererAPITypes;
using CPC.Engines.Settings;

using System;
using System.Collections.Generic;

using UIC.Initializers;
using UIC.LeftSide;
using UIC.Managers;
using UIC.UIControls;
using UIC.UIElementModels;
using UIC.UIElementModels.TrackBar;

namespace UIC.OptionsPages
{
    public class VideoColorsOptions : LeftSideBasePage
    {
        private IDivLineView _Div;
        private UIElementBaseModel _ColorProfiles;
        private bool _bSimpleMode = false;
        private List<TrackBarVideoColorParameterModel> _ColorParameterModels = new List<TrackBarVideoColorParameterModel>();


        public VideoColorsOptions(object parentView, ContextParams cp) : base(
            cp)
        {
            #region
            
            // The trackbar models are kept in a list so the reset button can reach each of them.
            VideoColorsController.GetAllColorParameters().ForEach(
              p => 
                    {
                         _ColorParameterModels.Add(new TrackBarVideoColorParameterModel(this, p));
                    });
            
            #endregion

            new ButtonModel(this, Creator.RootGroup, CPC.Loc.g.GetString("Relation reset"), "", ColorReset, false, false);
            {
                _Div = UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
            }

            _ColorProfiles = UIElementModelsViewCreator.Factory.CreateProgDVBElement(this,
                EProgDVBElements.ColorProfiles);
        }

        public override string GetCaption()
        {
            return CPC.Loc.g.GetString("Color");
        }
        private void ColorReset(object sender, EventArgs args)
        {
            _ColorParameterModels.ForEach(p => p.Reset());
        }

        public override void SwitchSimpleMode(bool simple)
        {
            // The flag starts false, so a first call with false returns at once and the divider
            // and profiles stay as created.
            if (_bSimpleMode == simple) return;
            _bSimpleMode = simple;

            if (_Div != null) _Div.IDivLineView_SetVisible(!simple);
            if (_ColorProfiles != null) _ColorProfiles.SetVisible(!simple);

            // The owner is told after the visibility changes so it can lay the page out again.
            Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
        }

        public override void SwitchToThisPage()
        {
            string currentVRId = Helpers.VideoRendererIDSource.g_IGetVideoRendererID.IGetVideoRendererID_Get();

            // Bit test: true only when SupportsAdjustments is set in the capabilities of the
            // renderer ID taken from the video codecs page; other flags do not matter.
            bool bColorEnable = ((CPC.Engines.ProgEngine.EnginePlatformApiCPCImp
                .g_DefaultEnginePlatformApi.OsWrapper.EnAPI_Video_GetRenderSupportedCaps(currentVRId) & DirectRenderAPIFlags.SupportsAdjustments) == DirectRenderAPIFlags.SupportsAdjustments);

            if (_ColorProfiles != null) _ColorProfiles.SetEnabled(bColorEnable);
        }

        public override void UpdateSettingsOnUI(AllSettings s)
        {

        }

    }
}
