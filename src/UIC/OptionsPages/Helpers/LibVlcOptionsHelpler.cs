/*
 * Adds the LibVLC settings to a page. When asked, a divider and a heading label with the player
 * name come first, followed by the hardware and audio device controls. Constructing these objects
 * places the controls; the fields only keep references to them.
 */
using CPC.Customization;
using CPC.Engines.PlaybackModes;


using UIC.LeftSide;
using UIC.Managers;
using UIC.UIControls;
using UIC.UIControls.ComboBox;
using UIC.UIElementModels;
using UIC.UIElementModels.CheckBox;
using UIC.UIElementModels.ComboBox;
using CPC.Engines;
using CPC.Engines.Settings;


namespace UIC.OptionsPages.Helpers
{
    class LibVlcOptionsHelpler
    {
        public LibVlcOptionsHelpler(LeftSideBasePage context, bool needTopMark)
        {
            #region vlc

                if (needTopMark)
                {                    
                    UIElementModelsViewCreator.Factory.CreateDivLiveView(context.Creator.RootGroup);
                    new LabelModel(context, context.Creator.RootGroup, PlaybackModesConsts.LibVLCPlayerName, true, false, false);
                }

            _LibVlcHadware = new LibVlcHardware(context);
            _LibVlcAudioDevice = new LibVlcAudioDevice(context);

            #endregion
        }

        private LibVlcHardware _LibVlcHadware;
        private LibVlcAudioDevice _LibVlcAudioDevice;
    }
}
