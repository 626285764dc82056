/*
 * View contract for the channel info panel. The caller pushes in the caption, transponder,
 * format-or-error, network state, recording, current and next EPG texts, EPG duration and a graph
 * chart, mostly as pairs of a text setter and a visibility setter.
 */
namespace UIC.OSD.ChannelInfo
{
    public interface IUICChannelInfoView
    {
        void SetChannelCaptionText(string caption, bool bLongCaptionMode);
        void SetTransponderInfoText(string txt);
        void SetTransponderInfoVisible(bool visible);
        void SetChFormatOrErrorColor(bool isError);
        void SetChFormatOrErrorText(string txt, string tooltip);
        void SetChFormatOrErrorVisible(bool visible);
        void SetNetworkStateOrHintText(string txt);
        /// <summary>
        /// Unlike the setter above, this one also hides the element when the text is empty.
        /// </summary>
        void SetNetworkStateOrHintTextOrHideIfEmpty(string txt);
        void SetNetworkStateOrHintVisible(bool visible);
        void SetRecordInfoVisible(bool v);
        void SetRecordFileNameTextAndHideIfEmpty(string txt);
        void SetRecordedSizeTextAndHideIfEmpty(string txt);
        bool IsCurrentEpgVisible();
        void SetCurrentEpgCaptionTextAndHideIfEmpty(string s, string tooltip);
        void SetCurrentEpgDescriptionTextAndHideIfEmpty(string s, string tooltip);
        /// <summary>
        /// bForceHide is passed alongside the line limit so the description can be hidden in the
        /// same call.
        /// </summary>
        void SetCurrentEpgDescriptionMaxLines(int maxLines, bool bForceHide);
        void SetEpgDurationFrameVisible(bool v);
        void SetEpgDurationOrHide(string durationStr, int durationPercent);
        /// <summary>
        /// Each following-event text comes with a short form.
        /// </summary>
        void SetEpgNextTextsOrHide(string next, string nextShort, string nextAfterNext, string nextAfterNextShort);
        void SetEpgNextMaxLines(int maxLines);
        void SetVisibleGraphChart(bool b);
        void RefreshGraphChart();
        double GetRootLayoutWidth();
    }
}
