/*
 * Adds the LibVLC section to an options panel. When needTopMark is set, a divider and a label with
 * the player name come first. The hardware and audio-device elements are then created against the
 * same panel.
 */
using CPC.Engines.ProgEngine;
using UIC.UIElementModels.CheckBox;
using UIC.UIElementModels.ComboBox;
using UIC.UIElementModels;

namespace UIC.DialogPanels.OptionsDlgPanels.Helpers
{
    class LibVlcOptionsHelpler
    {
        LibVlcHardware _LibVlcHardware;
        LibVlcAudioDevice _LibVlcAudioDevice;

        public LibVlcOptionsHelpler(BaseDlgPanel context, bool needTopMark)
        {
            if (needTopMark)
            {
                UIElementModelsViewCreator.Factory.CreateDivLiveView(context.Creator.RootGroup);
                new LabelModel(context, context.Creator.RootGroup, CPC.Engines.PlaybackModesConsts.LibVLCPlayerName, true, false, false);
            }
            _LibVlcHardware = new LibVlcHardware(context);
            _LibVlcAudioDevice = new LibVlcAudioDevice(context);
        }
    }
}
