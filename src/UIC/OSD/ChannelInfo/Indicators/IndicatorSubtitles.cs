/*
 * Indicator that is needed only when the current media properties report subtitles; clicking it
 * opens the subtitle list dialog.
 */
using System.Text;
using UIC.PopupDialogs;
using UIC.AppWindows;
using UIC.RightSide;
using UIC.PlatformDepended;
using CPC;
using CPC.Engines;

namespace UIC.OSD.ChannelInfo.Indicators
{
    class IndicatorSubtitles : IndicatorBase
    {
        public IndicatorSubtitles(object parent, IIndicatorButtonFactory factory) : base(parent, factory)
        { }

        public override string GetResourceID()
        {
            return "toolbar_subtitles";
        }

        public override string GetToolTip()
        {
            return CPC.Loc.g.GetString("Subtitles");
        }

        protected override bool IsItRequiredToShow(UpdateVisibleParams p)
        {
            // With no media properties yet, such as before playback starts, the indicator is not
            // needed.
            return p.MP != null && p.MP.m_IsSubtitlesPresent;
        }

        public override void OnClick()
        {
            // The click does nothing unless the engine allows subtitles and the last visibility
            // pass actually showed this indicator.
            if (Main.Engine_IsSubtitlesPossible() && IsVisible2)
            {
                PopupStreamsSelectionDlg.ShowsubtitlesListDialog();
            }
        }
    }
}
