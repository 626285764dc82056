/*
 * VideoRendererIDSource holds one static IGetVideoRendererID that other panels read to learn the
 * chosen video renderer. VideoCodecsHelper implements that interface by returning the ID of its
 * renderer combo box. Its constructor adds combo boxes for H.264, MPEG-2 and H.265 decoders, a
 * divider, a post-processor combo (plus a hint element on WinSt), another divider, and the
 * renderer combo with a recommendation hint. UpdateSettingsOnUI refreshes each combo from its own
 * value; the settings argument is not read.
 */
using UIC.UIElementModels;
using UIC.AppWindows;

namespace UIC.DialogPanels.OptionsDlgPanels.Helpers
{
    public class VideoRendererIDSource
    {
        /// <summary>
        /// Shared by all panels and null until assigned; VideoOptions.SwitchToThisPage calls it
        /// without a null check.
        /// </summary>
        public static IGetVideoRendererID g_IGetVideoRendererID = null;
    }

    class VideoCodecsHelper:IGetVideoRendererID
    {
        UIElementModels.ComboBox.CodecCombobox _VideoH264Codec;
        UIElementModels.ComboBox.CodecCombobox _VideoMpegCodec;
        UIElementModels.ComboBox.CodecCombobox _VideoH265Codec;
        UIElementModels.ComboBox.CodecCombobox _VideoPostProcessor;
        UIElementModels.ComboBox.CodecCombobox _VideoRenderer;

        public VideoCodecsHelper(BaseDlgPanel context, UIElementModels.UIElementModelsViewCreator Creator)
        {

            _VideoH264Codec = new UIElementModels.ComboBox.CodecCombobox(context, CPC.Engines.ProgEngine.WinCodec.VideoH264, "h.264/AVC", "");
            _VideoMpegCodec = new UIElementModels.ComboBox.CodecCombobox(context, CPC.Engines.ProgEngine.WinCodec.VideoMPEG2, "mpeg2", "");
            _VideoH265Codec = new UIElementModels.ComboBox.CodecCombobox(context, CPC.Engines.ProgEngine.WinCodec.VideoH265, "H.265/HEVC", "");

            UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);

            _VideoPostProcessor = new UIElementModels.ComboBox.CodecCombobox(context, CPC.Engines.ProgEngine.WinCodec.VideoPostProcessor, "Post processor", "");
            // Only WinSt gets the hint element placed right after the post-processor combo.
            if( CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.WinSt ) UIElementModels.UIElementModelsViewCreator.Factory.CreateProgDVBElement(context, UIElementModels.EProgDVBElements.VideoPostProcessorHint);

            UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);

            _VideoRenderer = new UIElementModels.ComboBox.CodecCombobox(context, CPC.Engines.ProgEngine.WinCodec.VideoRenderer, "Video renderer", CPC.Loc.g.GetString("VideoRendererRecommend"));

            _VideoRenderer.OnChangeEvent += new UIElementModels.ComboBox.BaseModel.OnChangeEventHandler(OnVRChanged);
        }

        void OnVRChanged(int index, string value)
        {
            bool b = index == 3 || index == 5;
        }

        public void UpdateSettingsOnUI(CPC.Engines.Settings.AllSettings s)
        {
            _VideoH264Codec.UpdateValue();
            _VideoMpegCodec.UpdateValue();
            _VideoH265Codec.UpdateValue();
            _VideoRenderer.UpdateValue();
            _VideoPostProcessor.UpdateValue();
        }

        // Implement IGetVideoRendererID
        public string IGetVideoRendererID_Get()
        {
            // The renderer combo's current ID, which VideoOptions passes to the render capability
            // query.
            return _VideoRenderer.GetID();
        }
    }
}
