/*
 * Builds the video section of an options page. It adds codec comboboxes for H.264, MPEG-2 and
 * H.265, a post-processor combobox (with a hint element on Android) and a video renderer combobox,
 * separated by divider lines. Through IGetVideoRendererID it lets a caller read the renderer
 * combobox's selected ID. UpdateSettingsOnUI refreshes all five comboboxes from their codecs; its
 * AllSettings argument is not read.
 */
using static CPC.Loc;
using System.Text;
using System.Windows.Forms;
using UIC.UIElementModels.ComboBox;
using CPC.Engines.ProgEngine;
using CPC.Customization;
using CPC.Engines.Settings;

namespace UIC.DialogPanels.OptionsDlgPanels.Helpers
{
    class VideoCodecsHelper : IGetVideoRendererID
    {
        CodecCombobox _VideoH264Codec, _VideoMpegCodec, _VideoH265Codec;
        CodecCombobox _VideoPostProcessor;
        CodecCombobox _VideoRenderer;
        public VideoCodecsHelper(BaseDlgPanel context, UIElementModels.UIElementModelsViewCreator Creator)
        {
        //'Video Codecs'
            _VideoH264Codec = new CodecCombobox(context, WinCodec.VideoH264, "h.264/AVC", "");
            _VideoMpegCodec = new CodecCombobox(context, WinCodec.VideoMPEG2, "mpeg2", "");
            _VideoH265Codec = new CodecCombobox(context, WinCodec.VideoH265, "H.265/HEVC", "");
            UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
        //'Video Effects'
            _VideoPostProcessor = new CodecCombobox(context, WinCodec.VideoPostProcessor, "Post processor", "");
            if (GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.Android)
            {
                UIElementModels.UIElementModelsViewCreator.Factory.CreateProgDVBElement(context, UIElementModels.EProgDVBElements.VideoPostProcessorHint);
            }
            UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
        //'Video Renderers'
            _VideoRenderer = new CodecCombobox(context, WinCodec.VideoRenderer, "Video renderer", g.GetString("VideoRendererRecommend"));
            _VideoRenderer.OnChangeEvent += new UIElementModels.ComboBox.BaseModel.OnChangeEventHandler(OnVRChanged);
        }
        void OnVRChanged(int index, string value)
        {
            bool b = index == 3 || index == 5;
        }

        public void UpdateSettingsOnUI(AllSettings s)
        {
            _VideoH264Codec.UpdateValue();
            _VideoMpegCodec.UpdateValue();
            _VideoH265Codec.UpdateValue();
            _VideoRenderer.UpdateValue();
            _VideoPostProcessor.UpdateValue();
        }
        /// <summary>
        /// Returns the ID of the renderer currently selected in the combobox, not a saved setting.
        /// </summary>
        public string IGetVideoRendererID_Get()
        {
            return _VideoRenderer.GetID();
        }

    }
}
