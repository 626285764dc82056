/*
 * Options page for video. Outside Android, and only when FFmpeg is possible, it adds the renderer
 * and deinterlace controls, plus an OpenGL control and divider on Win32. Every platform gets the
 * letterbox, pixel ratio and overscan panels. Android adds video size detection, high-quality
 * resize and multi-display elements. A MoreOptionsButtonHelper comes last and may switch the page
 * to simple mode at once. SwitchSimpleMode hides the optional elements while simple;
 * SwitchToThisPage enables the Android-only elements by the renderer's LightControl capability.
 * ApplyOptions saves EnginesSettings.AV and applies it to the current engine.
 */
using System.Runtime.Remoting.Messaging;
using System.Text;
using System.Windows.Forms;
using NoPCL;
using static CPC.Loc;
using UIC.UIElementModels;
using UIC.UIElementModels.ComboBox;
using UIC.UIElementModels.CheckBox;
using CPC.Engines;
using CPC.Customization;
using UIC.AppWindows;
using static CPC.Engines.Main;
using UIC.LeftSide;
using CPC.Engines.ProgEngine;
using UIC.DialogPanels.OptionsDlgPanels.Helpers;
using CPC.Engines.Settings;

namespace UIC.DialogPanels.OptionsDlgPanels
{
    public class VideoOptions : BaseDlgPanel
    {
        /// <summary>
        /// An element field stays null when its platform branch is skipped, which is why every
        /// later use checks it.
        /// </summary>
        private OpenGLRenderer _OpenGL;
        private VideoRendererX32 _VideoRendererX32;
        private DeinterlaceOfMpeg2 _DeinterlaceOfMpeg2;
        private DeinterlaceOfH264 _DeinterlaceOfH264;
        private LetterBox _LetterBoxComboxPanel;
        private PixelRatio _PixelRatioPanel;
        private Overscan _OverscanPanel;
        private IDivLineView _Div1;
        private IDivLineView _Div2;
        private IDivLineView _Div3;
        private UIElementBaseModel _DetectVideoSize;
        private UIElementBaseModel _HiQualityResize;
        private UIElementBaseModel _MultiDisplay_Mode;
        private UIElementBaseModel _MultiDisplay_Display;
        private MoreOptionsButtonHelper _MoreOptionsButtonHelper;

        public VideoOptions(ContextParams cp) : base(cp)
        {
        //通用
            if (GlobalCPC.CpcPlatform != CPC.Customization.ECpcPlatform.Android)
            {
                if (GlobalCPC.IsFFMpegPossible)
                {
                    // The OpenGL control and its divider exist only on Win32.
                    if (GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.Win32)
                    {
                        _OpenGL = new OpenGLRenderer(this);
                        _Div2 = UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
                    }
                  
                    _VideoRendererX32 = new VideoRendererX32(this);
                    _DeinterlaceOfH264 = new DeinterlaceOfH264(this);
                    _DeinterlaceOfMpeg2 = new DeinterlaceOfMpeg2(this);

                    _Div3 = UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
                }
            }
        //位置部分
            _LetterBoxComboxPanel = new LetterBox(this);
            _PixelRatioPanel = new PixelRatio(this);
            _OverscanPanel = new Overscan(this);
            if (GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.Android)
            {
                _Div1 = UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
                _DetectVideoSize = UIElementModelsViewCreator.Factory.CreateProgDVBElement(this, EProgDVBElements.DetectVideoSize);
                _HiQualityResize = UIElementModelsViewCreator.Factory.CreateProgDVBElement(this, EProgDVBElements.HiQualityResize);                
             //Line
                _Div1 = UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
                _MultiDisplay_Mode = UIElementModelsViewCreator.Factory.CreateProgDVBElement(this, EProgDVBElements.MD_Mode);
                _MultiDisplay_Display = UIElementModelsViewCreator.Factory.CreateProgDVBElement(this, EProgDVBElements.MD_Display);
            }

            // Created last, because its constructor may call SwitchSimpleMode(true) on this page.
            // Those hide calls act only on elements already assigned, so a field set later would
            // stay visible until the next mode change.
            _MoreOptionsButtonHelper = new MoreOptionsButtonHelper(this);
        }
        public override EApplyDialogResult ApplyOptions()
        {

            // The base result decides; with NotSave nothing is saved or applied. Settings are
            // saved first, then the current engine, if any, applies them; with no engine only the
            // save happens.
            EApplyDialogResult r = base.ApplyOptions();
            if (r != EApplyDialogResult.NotSave)
            {
                EnginesSettings.AV.Save();

                BaseEngine.IBaseEngine e = CPC.Engines.Main.Engines.Current;
                if (e != null) e.Engine_ApplySettings();
            }

            return r;
        }   

        /// <summary>
        /// Starts false, so a first call with false returns early and leaves all elements as
        /// created.
        /// </summary>
        bool _bSimpleMode = false;

        public override void SwitchSimpleMode(bool simple)
        {
            // The early return also skips the owner update when the mode does not change.
            if (_bSimpleMode == simple) return;
            _bSimpleMode = simple;

            if (_DetectVideoSize != null) _DetectVideoSize.SetVisible(!simple);
            if (_HiQualityResize != null) _HiQualityResize.SetVisible(!simple);
            if (_MultiDisplay_Mode != null) _MultiDisplay_Mode.SetVisible(!simple);
            if (_MultiDisplay_Display != null) _MultiDisplay_Display.SetVisible(!simple);
            if (_Div1 != null) _Div1.IDivLineView_SetVisible(!simple);

            if (_OpenGL != null) _OpenGL.SetVisible(!simple);
            if (_VideoRendererX32 != null) _VideoRendererX32.SetVisible(!simple);
            if (_DeinterlaceOfH264 != null) _DeinterlaceOfH264.SetVisible(!simple);
            if (_DeinterlaceOfMpeg2 != null) _DeinterlaceOfMpeg2.SetVisible(!simple);
            if (_Div2 != null) _Div2.IDivLineView_SetVisible(!simple);
            if (_Div3 != null) _Div3.IDivLineView_SetVisible(!simple);

            // The helper's button and divider follow the opposite rule: visible only while simple.
            if (_MoreOptionsButtonHelper != null) _MoreOptionsButtonHelper.OnSimple(simple);

            Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
        }
        

        public override void SwitchToThisPage()
        {
            // VideoRendererIDSource.g_IGetVideoRendererID must be assigned before this page is
            // shown.
            string id = Helpers.VideoRendererIDSource.g_IGetVideoRendererID.IGetVideoRendererID_Get();

            // Renderer caps that include LightControl give true; any other caps give false. False
            // disables the four Android-only elements; elsewhere they are null and nothing
            // changes.
            bool bIsEnabled = (EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.OsWrapper.EnAPI_Video_GetRenderSupportedCaps(id) & BaseEngine.EVideoRenderCaps.LightControl) == BaseEngine.EVideoRenderCaps.LightControl;

            if (_DetectVideoSize != null) _DetectVideoSize.SetEnabled(bIsEnabled);
            if (_HiQualityResize != null) _HiQualityResize.SetEnabled(bIsEnabled);
            if (_MultiDisplay_Mode != null) _MultiDisplay_Mode.SetEnabled(bIsEnabled);
            if (_MultiDisplay_Display != null) _MultiDisplay_Display.SetEnabled(bIsEnabled);
        }
        
        /// <summary>
        /// Nothing to refresh; the page's elements carry their own values.
        /// </summary>
        public override void UpdateSettingsOnUI(AllSettings s)
        {
        }
        public override string GetCaption()
        {
            return g.GetString("Options_Video");
        }
 
    }
}
