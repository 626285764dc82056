/*
 * Builds the audio section of the codec options and keeps its combo boxes in step with the
 * engine's codec settings. It first adds three decoder combo boxes (AAC, MPEG, AC3). Then come two
 * renderer groups, one for general output and one for AC3 output, each opened by a divider line.
 * Each group has a type combo box and a device combo box bound to the same WinCodec, and an
 * AudioRenderersHelper links the two. UpdateSettingsOnUI refreshes the decoder combos and has both
 * helpers derive type and device again from the current codec ID; the settings argument is not
 * read.
 */
using UIC.UIElementModels;
using UIC.AppWindows;

namespace UIC.DialogPanels.OptionsDlgPanels.Helpers
{
    class AudioCodecsHelper
    {
        UIElementModels.ComboBox.CodecCombobox _AudioAAC;
        UIElementModels.ComboBox.CodecCombobox _AudioMPG;
        UIElementModels.ComboBox.CodecCombobox _AudioAC3;

        AudioRenderersHelper _AudioRenderersHelper;
        UIElementModels.ComboBox.CodecCombobox _AudioRendererType;
        UIElementModels.ComboBox.CodecCombobox _AudioRendererDevice;

        AudioRenderersHelper _Ac3AudioRenderersHelper;
        UIElementModels.ComboBox.CodecCombobox _AudioAc3RendererType;
        UIElementModels.ComboBox.CodecCombobox _AudioAc3RendererDevice;

        public AudioCodecsHelper(BaseDlgPanel context, UIElementModels.UIElementModelsViewCreator Creator)
        {
            _AudioAAC = new UIElementModels.ComboBox.CodecCombobox(context, CPC.Engines.ProgEngine.WinCodec.AudioAAC, "AAC", "");
            _AudioMPG = new UIElementModels.ComboBox.CodecCombobox(context, CPC.Engines.ProgEngine.WinCodec.AudioMPG, "mpeg", "");
            _AudioAC3 = new UIElementModels.ComboBox.CodecCombobox(context, CPC.Engines.ProgEngine.WinCodec.AudioAC3, "AC3", "");

             UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
            _AudioRendererType = new UIElementModels.ComboBox.CodecCombobox(context, CPC.Engines.ProgEngine.WinCodec.AudioRenderer, CPC.Loc.g.GetString("Audio output"), "");
            // Device combo has no caption of its own; AudioRenderersHelper copies its full list
            // and then rewrites it to match the selected type.
            _AudioRendererDevice = new UIElementModels.ComboBox.CodecCombobox(context, CPC.Engines.ProgEngine.WinCodec.AudioRenderer, "", "");

            UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
            _AudioAc3RendererType = new UIElementModels.ComboBox.CodecCombobox(context, CPC.Engines.ProgEngine.WinCodec.AudioAC3Renderer, CPC.Loc.g.GetString("Audio output") + " [AC3]", "");
            _AudioAc3RendererDevice = new UIElementModels.ComboBox.CodecCombobox(context, CPC.Engines.ProgEngine.WinCodec.AudioAC3Renderer, "", "");


            // Helpers are made only after both combos of a pair exist, because their constructor
            // copies the device list and replaces the type list.
            _AudioRenderersHelper = new AudioRenderersHelper(_AudioRendererType, _AudioRendererDevice, CPC.Engines.ProgEngine.WinCodec.AudioRenderer);
            _Ac3AudioRenderersHelper = new AudioRenderersHelper(_AudioAc3RendererType, _AudioAc3RendererDevice, CPC.Engines.ProgEngine.WinCodec.AudioAC3Renderer);
        }
        
        public void UpdateSettingsOnUI(CPC.Engines.Settings.AllSettings s)
        {
            _AudioAAC.UpdateValue();
            _AudioMPG.UpdateValue();
            _AudioAC3.UpdateValue();
            
            // Renderer pairs are refreshed through their helpers rather than UpdateValue, so the
            // type combo is set first and the device list is rebuilt to match it.
            _AudioRenderersHelper.UpdateValueFromCurrentID();
            _Ac3AudioRenderersHelper.UpdateValueFromCurrentID();
        }
    }
}
