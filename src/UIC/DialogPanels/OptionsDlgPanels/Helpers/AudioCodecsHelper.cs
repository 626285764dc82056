/*
 * Builds the audio section of an options page. It creates comboboxes for the AAC, MPEG and AC3
 * codecs, then two renderer sections, each after a divider line. Each section is a type combobox
 * and a device combobox for one renderer codec, the general audio renderer or the AC3 one. Each
 * pair goes to an AudioRenderersHelper, which rewrites the type list and filters the device list
 * by type. UpdateSettingsOnUI refreshes the codec comboboxes and resyncs both renderer pairs from
 * their current codec IDs.
 */
using System.Text;
using System.Windows.Forms;
using static CPC.Loc;
using UIC.UIElementModels.ComboBox;
using CPC.Engines.ProgEngine;
using CPC.Engines.Settings;

namespace UIC.DialogPanels.OptionsDlgPanels.Helpers
{
    class AudioCodecsHelper
    {
        private CodecCombobox _AudioAAC, _AudioMPG, _AudioAC3;
        private AudioRenderersHelper _AudioRenderersHelper;
        private CodecCombobox _AudioRendererType;
        private CodecCombobox _AudioRendererDevice;

        private AudioRenderersHelper _Ac3AudioRenderersHelper;
        private CodecCombobox _AudioAc3RendererType;
        private CodecCombobox _AudioAc3RendererDevice;

        public AudioCodecsHelper(BaseDlgPanel context, UIElementModels.UIElementModelsViewCreator Creator)
        {
            _AudioAAC = new CodecCombobox(context, WinCodec.AudioAAC, "AAC", "");
            _AudioMPG = new CodecCombobox(context, WinCodec.AudioMPG, "mpeg", "");
            _AudioAC3 = new CodecCombobox(context, WinCodec.AudioAC3, "AC3", "");

            UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
            _AudioRendererType = new CodecCombobox(context, WinCodec.AudioRenderer, g.GetString("Audio output"), "");
            // The device combobox starts with the full renderer list for this codec; the helper
            // below copies that list and then refills it per type.
            _AudioRendererDevice = new CodecCombobox(context, WinCodec.AudioRenderer, "", "");

            UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
            _AudioAc3RendererType = new CodecCombobox(context, WinCodec.AudioAC3Renderer, g.GetString("Audio output") + " [AC3]", "");
            _AudioAc3RendererDevice = new CodecCombobox(context, WinCodec.AudioAC3Renderer, "", "");
        //Renders
            _AudioRenderersHelper = new AudioRenderersHelper(_AudioRendererType, _AudioRendererDevice, WinCodec.AudioRenderer);
            _Ac3AudioRenderersHelper = new AudioRenderersHelper(_AudioAc3RendererType, _AudioAc3RendererDevice, WinCodec.AudioAC3Renderer);
        }

        /// <summary>
        /// The AllSettings argument is not read; every value comes from the comboboxes' own codecs.
        /// </summary>
        public void UpdateSettingsOnUI(AllSettings s)
        {
            _AudioAAC.UpdateValue();
            _AudioMPG.UpdateValue();
            _AudioAC3.UpdateValue();

            _AudioRenderersHelper.UpdateValueFromCurrentID();
            _Ac3AudioRenderersHelper.UpdateValueFromCurrentID();
        }
    }
}
