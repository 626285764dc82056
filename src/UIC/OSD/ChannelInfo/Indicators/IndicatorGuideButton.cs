/*
 * Guide button for TV channels that are not online TV. It shows only when the header API allows it
 * and the current EPG channel has at least one event, and never on ConnectBox. A click runs the
 * Guide action without a visibility check.
 */
using BaseTypes;
using CPC.Customization;

namespace UIC.OSD.ChannelInfo.Indicators
{
    class IndicatorGuideButton : IndicatorBase
    {
        public IndicatorGuideButton(object parent, IIndicatorButtonFactory factory) : base(parent, factory)
        {

        }

        public override string GetResourceID()
        {
            return "menu_guide";
        }

        public override string GetToolTip()
        {
            return CPC.Loc.g.GetString("Guide");
        }

        protected override bool IsItRequiredToShow(UpdateVisibleParams p)
        {
            if (GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.ConnectBox) return false;
            if (!OwnerAppWindow.AppWindowHeaderApi.IsPossible()) return false;
            if (p.Channel == null) return false;
            if (p.Channel.m_TunerType == ETunerTypes.OnlineTV) return false;
            if (p.Channel.ChannelType != EChannelType.Tv) return false;

            // Events are counted on the main storage's current EPG channel, not on p.Channel. With
            // zero events, or no EPG channel, the button is hidden.
            var epgChannel = EPG.EpgInstance.MainStorage.CurrentEpgChannel;
            return epgChannel != null && epgChannel.Events.Events.Count > 0;
        }

        /// <summary>
        /// Exposes the protected rule to callers outside the class hierarchy.
        /// </summary>
        internal bool IsItRequiredToShow2(UpdateVisibleParams p)
        {
        	return IsItRequiredToShow(p);
        }

        public override void OnClick()
        {
            Actions.ActionsManager._m.Execute(UIC.Actions.EAction.Guide);
        }
    }
}
