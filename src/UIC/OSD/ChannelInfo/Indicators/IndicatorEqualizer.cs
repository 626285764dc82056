/*
 * Equalizer button. It shows when the engine allows an equalizer, except in portrait display with
 * the Video2 right-side mode. A click sends the Equalizer command to the right side.
 */
using CPC.Engines;
using UIC.AppWindows;
using UIC.RightSide;


namespace UIC.OSD.ChannelInfo.Indicators
{
    class IndicatorEqualizer : IndicatorBase
    {
        public IndicatorEqualizer(object parent, IIndicatorButtonFactory factory) : base(parent, factory)
        {

        }

        public override string GetResourceID()
        {
            return "equalizer";
        }

        public override string GetToolTip()
        {
            return CPC.Loc.g.GetString("Eq_Caption");
        }

        protected override bool IsItRequiredToShow(UpdateVisibleParams p)
        {
            // Example: portrait with Video2 hides the button, and portrait with any other mode
            // shows it. In landscape the short-circuit means RightSideManager is never read.
            return Main.IsEqualizerPossible && (!OwnerAppWindow.DisplayState.IsPortrait ||
                                                !(OwnerAppWindow.RightSideManager.RightSideMode == ERightSideMode.Video2));
        }

        public override void OnClick()
        {
            OwnerAppWindow.RightSideManager.SendSimpleCommand(EUICSimpleCommands.Equalizer,null);
        }
    }
}
