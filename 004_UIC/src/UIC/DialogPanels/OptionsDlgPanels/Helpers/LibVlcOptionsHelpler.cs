/*
 * Adds the LibVLC player options to a panel: an optional divider and heading label showing the
 * LibVLC player name, then a hardware checkbox and an audio device combo box, each built with the
 * panel as context.
 */
using CPC.Customization;
using CPC.Engines.Settings;
using UIC.UIElementModels;

namespace UIC.DialogPanels.OptionsDlgPanels.Helpers
{
    class LibVlcOptionsHelpler
    {
        UIElementModels.CheckBox.LibVlcHardware _LibVlcHadware;
        UIElementModels.ComboBox.LibVlcAudioDevice _LibVlcAudioDevice;
        public LibVlcOptionsHelpler(BaseDlgPanel context, bool needTopMark)
        {
            // needTopMark decides whether the divider and heading come before the two controls.
            if(needTopMark)
            {
                UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(context.Creator.RootGroup);
                new LabelModel(context, context.Creator.RootGroup, CPC.Engines.PlaybackModesConsts.LibVLCPlayerName, true, false, false);
            }
            _LibVlcHadware = new UIElementModels.CheckBox.LibVlcHardware(context);
            _LibVlcAudioDevice = new UIElementModels.ComboBox.LibVlcAudioDevice(context);
        }
    }
}
