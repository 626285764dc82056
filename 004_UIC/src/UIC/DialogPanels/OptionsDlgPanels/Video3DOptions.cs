/*
 * Builds the 3D video page from three generic factory elements and a status line. It enables those
 * elements only when the selected video renderer reports 3D support. The constructor calls
 * SwitchToThisPage so the state is right before the first display, and each later visit checks it
 * again.
 */
using CPC.Customization;
using CPC.Engines;
using CPC.Engines.ProgEngine;
using CPC.Engines.Main;
using UIC.UIElementModels;

namespace UIC.DialogPanels.OptionsDlgPanels
{
    public class Video3DOptions : BaseDlgPanel
    {
        UIElementBaseModel _D3Method;
        UIElementBaseModel _D3Parallax;
        UIElementBaseModel _D3Swap;
        /// <summary>
        /// Tracks simple mode only to skip repeated calls; no control on this page changes
        /// visibility.
        /// </summary>
        bool _bSimpleMode;

        public Video3DOptions(ContextParams cp)
            : base(cp)
        {
            _D3Method = UIElementModelsViewCreator.Factory.CreateMeldaTraElement(this, EMeldaTraElements.D3Method);
            _D3Parallax = UIElementModelsViewCreator.Factory.CreateMeldaTraElement(this, EMeldaTraElements.D3Parallax);
            _D3Swap = UIElementModelsViewCreator.Factory.CreateMeldaTraElement(this, EMeldaTraElements.D3Swap);
            new StatusLineModel(this, Creator.RootGroup)
                .SetNormalText(Loc.g.GetString("3D function request"));
            SwitchToThisPage();          
        }

        #region Global

        override public string GetCaption()
        {
            return Loc.g.GetString("3D");
        }

        override public void SwitchSimpleMode(bool simple)
        {
            if (_bSimpleMode == simple)
                return;
            _bSimpleMode = simple;

            Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
        }

        override public void UpdateSettingsOnUI(CPC.Engines.Settings.AllSettings s)
        {
        }

        #endregion Global

        override public void SwitchToThisPage()
        {
            // The _D3Method check guards all three elements, since they are created together.
            if (_D3Method != null)
            {
                // Stays false when no renderer ID source is registered, which disables all three
                // elements.
                bool bVideo3DSupported = false;
                if (DialogPanels.OptionsDlgPanels.Helpers.VideoRendererIDSource.g_IGetVideoRendererID != null)
                {
                    string selectedVideoRendererID = DialogPanels.OptionsDlgPanels.Helpers.VideoRendererIDSource.g_IGetVideoRendererID.IGetVideoRendererID_Get();
                    // Masks the renderer caps with SUP_3D, so caps that hold SUP_3D among other
                    // flags still count as supported.
                    bVideo3DSupported = ((EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.OsWrapper.EnAPI_Video_GetRenderSupportedCaps(selectedVideoRendererID) & EnAPI_VRenderCaps.SUP_3D) == EnAPI_VRenderCaps.SUP_3D);
                }
                _D3Method.SetEnabled(bVideo3DSupported);
                _D3Parallax.SetEnabled(bVideo3DSupported);
                _D3Swap.SetEnabled(bVideo3DSupported);
            }
        }


    }
}
