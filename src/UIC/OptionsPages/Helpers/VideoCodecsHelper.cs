/*
 * Builds the video codec comboboxes: H.264, MPEG-2 and H.265 decoders, a post processor and a
 * video renderer, separated by divider lines, with an extra hint element on mobile. The class also
 * serves the selected renderer ID through IGetVideoRendererID. The color and video pages read that
 * ID through the static VideoRendererIDSource field when they become active, so an instance must
 * be stored there before either page is shown.
 */
using CPC.Engines.ProgEngine;

using System.Text;

using UIC.LeftSide;
using UIC.Managers;
using UIC.OptionsPages.Helpers;
using UIC.UIControls;
using UIC.UIControls.ComboBox;
using UIC.UIElementModels;
using UIC.UIElementModels.ComboBox;

namespace UIC.OptionsPages.Helpers
{
    public class VideoRendererIDSource
    {
        /// <summary>
        /// Read without a null check by VideoColorsOptions and VideoOptions in SwitchToThisPage.
        /// </summary>
        public static IGetVideoRendererID g_IGetVideoRendererID;
    }

    class VideoCodecsHelper : IGetVideoRendererID
    {
        private CodecCombobox _VideoH264Codec;
        private CodecCombobox _VideoMpegCodec;
        private CodecCombobox _VideoH265Codec;
        private CodecCombobox _VideoPostProcessor;
        private CodecCombobox _VideoRenderer;

        public VideoCodecsHelper(LeftSideBasePage context, UIElementModelsViewCreator Creator)
        {
            _VideoH264Codec = new CodecCombobox(context, CPC.Engines.ProgEngine.WinCodec.VideoH264, "h.264/AVC", "");
            _VideoMpegCodec = new CodecCombobox(context, CPC.Engines.ProgEngine.WinCodec.VideoMPEG2, "mpeg2", "");
            _VideoH265Codec = new CodecCombobox(context, CPC.Engines.ProgEngine.WinCodec.VideoH265, "H.265/HEVC", "");
            UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
            _VideoPostProcessor = new CodecCombobox(context, CPC.Engines.ProgEngine.WinCodec.VideoPostProcessor, "Post processor", "");

           if (CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.CPlatform.CpcMobile)
            {
               UIElementModelsViewCreator.Factory.CreateProgDVBElement(context, EProgDVBElements.VideoPostProcessorHint);
            }

            UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
            _VideoRenderer = new CodecCombobox(context, CPC.Engines.ProgEngine.WinCodec.VideoRenderer, "Video renderer", CPC.Loc.g.GetString("VideoRendererRecommend"));
            _VideoRenderer.OnChangeEvent += new BaseModel.OnChangeEventHandler(OnVRChanged);
        }

        private void OnVRChanged(int index, string value)
        {
        }

        /// <summary>
        /// The settings argument is not read; each combobox reloads from its own codec.
        /// </summary>
        public void UpdateSettingsOnUI(CPC.Engines.Settings.AllSettings s)
        {
            _VideoH264Codec.UpdateValue();
            _VideoMpegCodec.UpdateValue();
            _VideoH265Codec.UpdateValue();
            _VideoRenderer.UpdateValue(); 
            _VideoPostProcessor.UpdateValue();

        }

        /// <summary>
        /// Returns the key of the selected renderer, which the pages pass to the renderer
        /// capability query.
        /// </summary>
        public string IGetVideoRendererID_Get()
        {
            return _VideoRenderer.GetID();
        }
    }
}
