/*
 * Shows a lock indicator on the channel info bar when the current channel has the adult flag set.
 * Its only behaviour is whether it is visible.
 */
namespace UIC.OSD.ChannelInfo.Indicators
{
    /// <summary>
    /// Display-only lock for adult channels. Clicking it does nothing.
    /// </summary>
    class IndicatorAdult : IndicatorBase
    {
        public IndicatorAdult(object parent, IIndicatorButtonFactory factory) : base(parent, factory)
        {

        }

        public override string GetResourceID()
        {
            return "lock_parent_control";
        }

        public override string GetToolTip()
        {
            return CPC.Loc.g.GetString("Adult channel");
        }

        protected override bool IsItRequiredToShow(UpdateVisibleParams p)
        {
            // A null channel hides the indicator before the flag is read.
            return p.Channel != null && p.Channel.IsFlag(BaseTypes.EChFlags.AdultChannel);
        }

        public override void OnClick()
        {

        }
    }
}
