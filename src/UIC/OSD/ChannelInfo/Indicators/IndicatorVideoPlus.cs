/*
 * Sub-streams button. It is hidden for IsFileOld playback. Otherwise it shows for a multi-link
 * channel, or in debug screenshot mode when the ProgDVB engine is possible. A click opens the
 * sub-streams list.
 */
using BaseTypes;
using CPC.Customization;
using CPC.Engines;
using EPG;

namespace UIC.OSD.ChannelInfo.Indicators
{
    class IndicatorVideoPlus : IndicatorBase
    {
        public IndicatorVideoPlus(object parent, IIndicatorButtonFactory factory) : base(parent, factory)
        {

        }

        public override string GetResourceID()
        {
            return "toolbar_video_plus";
        }

        public override string GetToolTip()
        {
            return CPC.Loc.g.GetString("Streams");
        }

        protected override bool IsItRequiredToShow(UpdateVisibleParams p)
        {
			if (HybridTimeShift._m.IsFileOld)
				return false;
			// The debug override needs both conditions. A non-multi-link channel outside debug
			// mode hides the button.
			return MultiLink.IsMultiLink2(p.Channel) || ( GlobalCPC.ScreenShortMode == GlobalCPC.EScreenShotMode.DebugMode && GlobalCPC.IsProgDVBEnginePossible );
        }

        public override void OnClick()
        {
            if(IsVisible2) PopupDialogs.PopupStreamsSelectionDlg.ShowSubStreamsListDialog();
        }
    }
}
