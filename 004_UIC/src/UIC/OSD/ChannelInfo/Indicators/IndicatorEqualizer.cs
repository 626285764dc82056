/*
 * Defines two channel-info indicator buttons built on IndicatorBase. The first is shown when
 * CPC.Engines.Main reports an equalizer is possible, and its click sends the Equalizer command to
 * the window's right-side manager. The second is shown for channels that AudioVisualizationOptions
 * accepts, and its click opens that class's visualization list dialog. Each button supplies an
 * image resource ID, a tooltip string and a visibility test.
 */
using CPC.Loc;
using CPC.PlatformDepended;
using UIC.AppWindows;
using UIC.OptionsElements;
using UIC.PlatformDepended.API;
using UIC.RightSide;

namespace UIC.OSD.ChannelInfo.Indicators {
  internal class IndicatorEqualizer : IndicatorBase
    {
        public IndicatorEqualizer(object parent, IIndicatorButtonFactory factory) : base(parent, factory) { }

        public override string GetResourceID()
        {
            return "equalizer";
        }

        public override string GetToolTip()
        {
            return g.GetString("Eq_Caption");
        }

        protected override bool IsItRequiredToShow(UpdateVisibleParams p)
        {
            // The button is hidden only in portrait layout while the right side is in Video2 mode.
            // In landscape, or in any other mode, the equalizer check alone decides.
            return CPC.Engines.Main.IsEqualizerPossible
                   &&  (!OwnerAppWindow.DisplayState.IsPortrait  ||  OwnerAppWindow.RightSideManager.RightSideMode != ERightSideMode.Video2);
        }

        public override void OnClick()
        {
            OwnerAppWindow.RightSideManager.SendSimpleCommand(EUICSimpleCommands.Equalizer, null);
        }
    }


    internal class IndicatorToggleSpectr : IndicatorBase
    {
        public IndicatorToggleSpectr(object parent, IIndicatorButtonFactory factory) : base(parent, factory) { }


        public override string GetResourceID()
        {
            return "equalizer_spectrum";
        }

        public override string GetToolTip()
        {
            return g.GetString("Visualization");
        }

        protected override bool IsItRequiredToShow(UpdateVisibleParams p)
        {
            return AudioVisualizationOptions.IsPossibleVisualisation(p.Channel);
        }

        public override void OnClick()
        {
            AudioVisualizationOptions.ShowListDialog(OwnerAppWindow);
        }
    }
}
