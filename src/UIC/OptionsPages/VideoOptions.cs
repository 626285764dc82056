/*
 * Video options page whose constructor picks controls by platform. Desktop builds with FFmpeg get
 * the renderer and deinterlace controls, plus an OpenGL control only on Win32. All platforms get
 * letterbox, pixel ratio and overscan, and the mobile platform adds video size detection, high
 * quality resize and multi display elements. Simple mode hides the advanced controls,
 * SwitchToThisPage enables the mobile elements only for renderers that support adjustments, and
 * ApplyOptions saves the settings and pushes them to the running engine.
 */
using CPC.Customization;
using CPC.Initializers;


using UIC.Initializers;
using UIC.LeftSide;
using UIC.Managers;
using UIC.OptionsPages.Helpers;
using UIC.UIControls;
using UIC.UIElementModels;
using UIC.UIElementModels.CheckBox;
using UIC.UIElementModels.ComboBox;

namespace UIC.OptionsPages
{
    public class VideoOptions : LeftSideBasePage
    {
        #region

        private OpenGLRenderer _OpenGL = null;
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

        private MoreOptionsButtonHelper _MoreOptionsButtonHelper = null;
        #endregion

        private bool _bSimpleMode = false;

        #region Constructors

        public VideoOptions(object parentView, ContextParams cp)
            : base(cp)
        {
            // 32x
            if ((CPlatform.CpcMobile != GlobalCPC.CpcPlatform) && (GlobalCPC.IsFFMpegPossible))
            {
                // H264/Mpeg2
                if (CPlatform.Win32 == GlobalCPC.CpcPlatform)
                {
                    // The OpenGL control and its divider exist only on Win32; elsewhere both stay
                    // null and SwitchSimpleMode skips them.
                    _OpenGL = new OpenGLRenderer(this);
                    _Div2 = UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
                }
                _VideoRendererX32 = new VideoRendererX32(this);

                _DeinterlaceOfH264 = new DeinterlaceOfH264(this);
                _DeinterlaceOfMpeg2 = new DeinterlaceOfMpeg2(this);
               
                _Div3 = UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
            }
            
            // These three panels are built on every platform and are not touched by simple mode.
            _LetterBoxComboxPanel = new LetterBox(this);
            _PixelRatioPanel = new PixelRatio(this);
            _OverscanPanel = new Overscan(this);
            
            // CPC MD

            if (GlobalCPC.CpcPlatform == CPlatform.CpcMobile)
            {
                _Div1 = UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
                // These elements exist only on the mobile platform; elsewhere they stay null,
                // which the null checks in SwitchSimpleMode and SwitchToThisPage rely on.
                _DetectVideoSize = UIElementModelsViewCreator.Factory.CreateProgDVBElement(this, EProgDVBElements.DetectVideoSize);

                _HiQualityResize = UIElementModelsViewCreator.Factory.CreateProgDVBElement(this, EProgDVBElements.HiQualityResize);

                // +MD

                _Div1 = UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
                _MultiDisplay_Mode = UIElementModelsViewCreator.Factory.CreateProgDVBElement(this, EProgDVBElements.MD_Mode);
                _MultiDisplay_Display = UIElementModelsViewCreator.Factory.CreateProgDVBElement(this, EProgDVBElements.MD_Display);                
            }

            // Created after all other controls. Its constructor may already switch this page to
            // simple mode, but this field is still null at that moment, so that switch does not
            // reach OnSimple.
            _MoreOptionsButtonHelper = new MoreOptionsButtonHelper(this);
        }

        #endregion

        /// <summary>
        /// The base result decides the rest: on cancel nothing is saved or applied. Otherwise the
        /// AV settings are saved first, and then the current engine, if one exists, applies them.
        /// </summary>
        public override EApplyDialogResult ApplyOptions()
        {
            EApplyDialogResult result = base.ApplyOptions();

            if (result != EApplyDialogResult.eadrCanceled)
            {
                CPC.Engines.Settings.EnginesSettings.AV.Save();

                BaseEngine.IBaseEngine CurrentEngine = CPC.Engines.Main.Engines.Current;
                if (CurrentEngine != null)
                    CurrentEngine.Engine_ApplySettings();
            }

            return result;
        }

        /// <summary>
        /// Hides the advanced controls when simple is true and shows them when false. The guard
        /// makes repeated calls with the same value do nothing, including a first call with false.
        /// The More options button gets the same mode, and the owner lays the page out last.
        /// </summary>
        public override void SwitchSimpleMode(bool simple)
        {
            if (_bSimpleMode == simple) return;
            _bSimpleMode = simple;

            if (_DetectVideoSize != null) _DetectVideoSize.SetVisible(!simple);
            if (_HiQualityResize != null) _HiQualityResize.SetVisible(!simple);
            if (_MultiDisplay_Mode != null) _MultiDisplay_Mode.SetVisible(!simple);
            if (_MultiDisplay_Display != null) _MultiDisplay_Display.SetVisible(!simple);
            if (_Div1 != null) _Div1.IDivLineView_SetVisible(!simple);
            if (_OpenGL != null) _OpenGL.SetVisible(!simple);
            if (_VideoRendererX32 != null) _VideoRendererX32.SetVisible(!simple);
            if (_DeinterlaceOfH264 != null)_DeinterlaceOfH264.SetVisible(!simple);
            if (_DeinterlaceOfMpeg2 != null) _DeinterlaceOfMpeg2.SetVisible(!simple);

            if (_Div2 != null) _Div2.IDivLineView_SetVisible(!simple);
            if (_Div3 != null) _Div3.IDivLineView_SetVisible(!simple);

            if (_MoreOptionsButtonHelper != null) _MoreOptionsButtonHelper.OnSimple( simple);

           Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();

        }

        public override void SwitchToThisPage()
        {
            // The renderer ID comes from the video codecs page through the static source, which
            // must already be set.
            string currentVRId = Helpers.VideoRendererIDSource.g_IGetVideoRendererID.IGetVideoRendererID_Get();

            bool bCurrentDetectVideoSizeSupport = ((
                CPC.Engines.ProgEngine.EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.OsWrapper.EnAPI_Video_GetRenderSupportedCaps(currentVRId) &
                CPC.Engines.ProgEngine.EnginePlatformApiCPCImp.UnifiedVideoRendererAPITypes.DirectRenderAPIFlags.SupportsAdjustments) ==
                CPC.Engines.ProgEngine.EnginePlatformApiCPCImp.UnifiedVideoRendererAPITypes.DirectRenderAPIFlags.SupportsAdjustments);

            // See EnAPI_Video_GetRenderSupportedCaps()!

            if (_DetectVideoSize != null) _DetectVideoSize.SetEnabled(bCurrentDetectVideoSizeSupport);
            // All four elements share one test on the SupportsAdjustments flag; on non-mobile
            // platforms they are null and nothing changes.
            if (_HiQualityResize != null) _HiQualityResize.SetEnabled(bCurrentDetectVideoSizeSupport);
            if (_MultiDisplay_Mode != null) _MultiDisplay_Mode.SetEnabled(bCurrentDetectVideoSizeSupport);
            if (_MultiDisplay_Display != null) _MultiDisplay_Display.SetEnabled(bCurrentDetectVideoSizeSupport);
        }

        public override void UpdateSettingsOnUI(AllSettings s)
        {

        }

        public override string GetCaption()
        {
            return CPC.Loc.g.GetString("Options_Video");
        }
        }
    }
