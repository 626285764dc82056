/*
 * Dislike toggle for online TV channels whose device needs skip counting. GetResourceID recomputes
 * the dislike state of the store's current channel and caches it in _LastValue. The visibility
 * rule compares that cache with the parameter channel and refreshes the button on a mismatch. A
 * click runs the ToggleDislike action and then refreshes, which re-reads the state through
 * GetResourceID.
 */
using BaseTypes;
using CPC.Engines.Storage;
using Providers.Devices;

namespace UIC.OSD.ChannelInfo.Indicators
{
    class IndicatorDislike : IndicatorBase
    {
        /// <summary>
        /// Dislike state seen by the last image lookup. It is used only to detect changes.
        /// </summary>
        private bool _LastValue = false;

        public IndicatorDislike(object parent, IIndicatorButtonFactory factory) : base(parent, factory)
        {

        }

        public override string GetResourceID()
        {
        	BaseTypes.Channel channel = CPC.Engines.CurrentChannelStore.UI_GetCurrent_Channel();
            // A missing channel counts as not disliked and gets the disabled image.
            _LastValue = channel != null && ChannelsCountersManager.IsDislikeChannel(
            	channel);
            return _LastValue ? "list_dislike" : UIImages.list_dislike_disabled;
        }

        public override string GetToolTip()
        {
            return CPC.Loc.g.GetString("Dislike");
        }

        protected override bool IsItRequiredToShow(UpdateVisibleParams p)
        {
            if(p.Channel == null) return false;
            if(p.Channel.m_TunerType != ETunerTypes.OnlineTV) return false;
            if(!NetProviders.IsNeedSkipCounter(p.Channel.m_ID.m_DevID)) return false;
            // GetResourceID reads the store's current channel, while this compares against
            // p.Channel. A mismatch triggers a refresh, which updates _LastValue.
            if (_LastValue != ChannelsCountersManager.IsDislikeChannel(p.Channel))
            {
                if (_Button != null) _Button.UpdateLogoImageAndVisible();
            }
            return true;
        }

        public override void OnClick()
        {
            if (IsVisible2)
            {
                Actions.ActionsManager._m.Execute(UIC.Actions.EAction.ToggleDislike);
                if (_Button != null) _Button.UpdateLogoImageAndVisible();
            }
        }
    }
}
