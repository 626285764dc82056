/*
 * Audio-streams button. It shows when the media parameters report more than one audio stream, or
 * always in debug screenshot mode. A click opens the audio stream list only if the engine allows
 * switching.
 */
using CPC.Customization;

namespace UIC.OSD.ChannelInfo.Indicators
{
    class IndicatorAudioPlus : IndicatorBase
    {
        public IndicatorAudioPlus(object parent, IIndicatorButtonFactory factory) : base(parent, factory)
        {

        }

        public override string GetResourceID()
        {
            return "toolbar_audio_plus";
        }

        public override string GetToolTip()
        {
            return CPC.Loc.g.GetString("Audio streams");
        }

        protected override bool IsItRequiredToShow(UpdateVisibleParams p)
        {
            // Example: m_AudioStreams of 1 hides the button and 2 shows it. A null MP hides it
            // unless debug screenshot mode is on.
            return (p.MP != null && p.MP.m_AudioStreams > 1) || GlobalCPC.ScreenShortMode == GlobalCPC.EScreenShotMode.DebugMode;
        }

        public override void OnClick()
        {
            // Both conditions are needed: the button can be visible in debug mode while the engine
            // cannot switch audio.
            if(CPC.Engines.Main.Engine_IsAudioSwitchPossible() && IsVisible2)
            {
                PopupDialogs.PopupStreamsSelectionDlg.ShowAudioListDialog();
            }
        }
    }
}
