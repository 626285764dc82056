/*
 * Indicator that appears when the current media reports subtitles, and opens the subtitle list
 * dialog when clicked.
 */
using CPC;
using CPC.Engines;
using UIC.PopupDialogs;

namespace UIC.OSD.ChannelInfo.Indicators {
    class IndicatorSubtitles : IndicatorBase {
        public IndicatorSubtitles(object parent, IIndicatorButtonFactory factory) : base(parent, factory) { }

        public override string GetResourceID() {
            return "toolbar_subtitles";
        }

        public override string GetToolTip() {
            return Loc.g.GetString("Subtitles");
        }

        protected override bool IsItRequiredToShow(UpdateVisibleParams p) {
            // Null media properties keep it hidden.
            return p.MP != null && p.MP.m_IsSubtitlesPresent;
        }

        public override void OnClick() {
            // A click does nothing unless the engine allows subtitles and the indicator is
            // currently visible.
            if (Main.Engine_IsSubtitlesPossible() && IsVisible2) {
                PopupStreamsSelectionDlg.ShowsubtitlesListDialog();
            }
        }
    }
}
