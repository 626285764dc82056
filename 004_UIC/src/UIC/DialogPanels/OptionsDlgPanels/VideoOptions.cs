/*
 * Video options page whose elements depend on the platform. Outside WinSt, and only when FFMpeg is
 * possible, it adds the x32 renderer checkbox and the deinterlace combos, plus an OpenGL checkbox
 * on Mac. Letterbox, pixel ratio and overscan are always added. WinSt gets detect-size,
 * high-quality-resize and multi-display elements. Elements that are not created stay null, and
 * every later method checks for null before using them. SwitchSimpleMode hides the advanced
 * elements and leaves the three common combos visible. SwitchToThisPage enables the WinSt elements
 * only when the selected renderer supports RGBA. ApplyOptions saves the AV settings and applies
 * them to the running engine.
 */
using UIC.UIElementModels;
using UIC.AppWindows;
using UIC.DialogPanels.OptionsDlgPanels.Helpers;

namespace UIC.DialogPanels.OptionsDlgPanels
{
    public class VideoOptions:BaseDlgPanel
    {
        UIElementModels.CheckBox.OpenGLRenderer _OpenGL = null;
        UIElementModels.CheckBox.VideoRendererX32 _VideoRendererX32;

        UIElementModels.ComboBox.DeinterlaceOfMpeg2 _DeinterlaceOfMpeg2;
        UIElementModels.ComboBox.DeinterlaceOfH264 _DeinterlaceOfH264;

        UIElementModels.ComboBox.LetterBox _LetterBoxComboxPanel;
        UIElementModels.ComboBox.PixelRatio _PixelRatioPanel;
        UIElementModels.ComboBox.Overscan _OverscanPanel;

        UIElementModels.IDivLineView _Div1 = null;
        UIElementModels.IDivLineView _Div2 = null;
        UIElementModels.IDivLineView _Div3 = null;

        UIElementModels.UIElementBaseModel _DetectVideoSize = null;
        UIElementModels.UIElementBaseModel _HiQualityResize = null;

        UIElementModels.UIElementBaseModel _MultiDisplay_Mode = null;
        UIElementModels.UIElementBaseModel _MultiDisplay_Display = null;

        MoreOptionsButtonHelper _MoreOptionsButtonHelper;
        /// <summary>
        /// Starts false, so a first call with false does nothing; the helper's
        /// SwitchSimpleMode(true) call is what first hides the advanced elements.
        /// </summary>
        bool _bSimpleMode;
        
        public VideoOptions(ContextParams cp):base(cp)
        {
            if( CPC.Customization.GlobalCPC.CpcPlatform != CPC.Customization.ECpcPlatform.WinSt )
            {
                if( CPC.Customization.GlobalCPC.IsFFMpegPossible )
                {
                    if( CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.Mac )
                    {
                        _OpenGL = new UIElementModels.CheckBox.OpenGLRenderer(this);
                        _Div2 = UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
                    }
                    _VideoRendererX32 = new UIElementModels.CheckBox.VideoRendererX32(this);
                    _DeinterlaceOfH264 = new UIElementModels.ComboBox.DeinterlaceOfH264(this);
                    _DeinterlaceOfMpeg2 = new UIElementModels.ComboBox.DeinterlaceOfMpeg2(this);
                    _Div3 = UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
                }
            }
            _LetterBoxComboxPanel = new UIElementModels.ComboBox.LetterBox(this);
            _PixelRatioPanel = new UIElementModels.ComboBox.PixelRatio(this);
            _OverscanPanel = new UIElementModels.ComboBox.Overscan(this);

            if (CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.WinSt)
            {
                _Div1 = UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
                _DetectVideoSize = UIElementModels.UIElementModelsViewCreator.Factory.CreateProgDVBElement(this, UIElementModels.EProgDVBElements.DetectVideoSize);
                _HiQualityResize = UIElementModels.UIElementModelsViewCreator.Factory.CreateProgDVBElement(this, UIElementModels.EProgDVBElements.HiQualityResize);

                // _Div1 now refers to the second divider, so SwitchSimpleMode shows or hides only
                // that one.
                _Div1 = UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
                _MultiDisplay_Mode = UIElementModels.UIElementModelsViewCreator.Factory.CreateProgDVBElement(this, UIElementModels.EProgDVBElements.MD_Mode);
                _MultiDisplay_Display = UIElementModels.UIElementModelsViewCreator.Factory.CreateProgDVBElement(this, UIElementModels.EProgDVBElements.MD_Display);
            }

            // Created last so that every element exists when the helper calls
            // SwitchSimpleMode(true); _MoreOptionsButtonHelper is still null during that call, so
            // OnSimple is not reached from it.
            _MoreOptionsButtonHelper = new MoreOptionsButtonHelper(this);

        }

        public override EApplyDialogResult ApplyOptions()
        {
            // A Cancel result from the base skips saving and applying; with no current engine the
            // settings are saved but not applied.
            EApplyDialogResult r = base.ApplyOptions();
            if (r != EApplyDialogResult.Cancel)
            {
                CPC.Engines.Settings.EnginesSettings.AV.Save();
                var e = CPC.Engines.Main.Engines.Current;
                if (e != null)
                {
                    e.Engine_ApplySettings();
                }
            }
            return r;
        }

        public override void SwitchSimpleMode(bool simple)
        {
            // Repeated calls with the same mode return early, which also skips the layout update
            // below.
            if( _bSimpleMode == simple ) return;

            _bSimpleMode = simple;

            if( _DetectVideoSize != null ) _DetectVideoSize.SetVisible(!simple);
            if( _HiQualityResize != null ) _HiQualityResize.SetVisible(!simple);

            if( _MultiDisplay_Mode != null ) _MultiDisplay_Mode.SetVisible(!simple);
            if( _MultiDisplay_Display != null ) _MultiDisplay_Display.SetVisible(!simple);

            if( _Div1 != null ) _Div1.IDivLineView_SetVisible(!simple);

            if( _OpenGL != null ) _OpenGL.SetVisible(!simple);
            if( _VideoRendererX32 != null ) _VideoRendererX32.SetVisible(!simple);
            if( _DeinterlaceOfH264 != null ) _DeinterlaceOfH264.SetVisible(!simple);
            if( _DeinterlaceOfMpeg2 != null ) _DeinterlaceOfMpeg2.SetVisible(!simple);
            if( _Div2 != null ) _Div2.IDivLineView_SetVisible(!simple);
            if( _Div3 != null ) _Div3.IDivLineView_SetVisible(!simple);

            if( _MoreOptionsButtonHelper != null ) _MoreOptionsButtonHelper.OnSimple(simple);

            // After visibility changes the owner must redo its layout; this happens once per real
            // mode switch.
            Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
        }

        public override void SwitchToThisPage()
        {
            // Read through the static source, so the renderer chosen on the codecs page decides
            // what this page allows.
            var vrid = VideoRendererIDSource.g_IGetVideoRendererID.IGetVideoRendererID_Get();
            // Bitmask test: true only when the VCSC_RGBA bit is set in the capabilities returned
            // for that renderer ID.
            bool bRendererHasRGBAsupport = (CPC.Engines.ProgEngine.EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.OsWrapper.EnAPI_Video_GetRenderSupportedCaps(vrid) & MAUIClientControlsCOMIntf_TLB.VCSupportedCaps.VCSC_RGBA) == MAUIClientControlsCOMIntf_TLB.VCSupportedCaps.VCSC_RGBA;
            
            if( _DetectVideoSize != null ) _DetectVideoSize.SetEnabled(bRendererHasRGBAsupport);
            if( _HiQualityResize != null ) _HiQualityResize.SetEnabled(bRendererHasRGBAsupport);

            if( _MultiDisplay_Mode != null ) _MultiDisplay_Mode.SetEnabled(bRendererHasRGBAsupport);
            if( _MultiDisplay_Display != null ) _MultiDisplay_Display.SetEnabled(bRendererHasRGBAsupport);
        }
        
        public override void UpdateSettingsOnUI(CPC.Engines.Settings.AllSettings s)
        {

        }
        
        public override string GetCaption()
        {
            return CPC.Loc.g.GetString("Options_Video");
        }
        
    }
}
