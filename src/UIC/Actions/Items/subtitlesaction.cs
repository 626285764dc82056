/*
 * Opens the channel subtitles menu on the left side. It does this only when the engine reports
 * subtitles are possible and the right-side video panel is in Video2 mode. In any other case the
 * action does nothing.
 */
using System.Text;
using static CPC.Loc;
using CPC.Engines;
using UIC.AppWindows;

namespace UIC.Actions.Items
{
    public class SubtitlesAction : BaseAction
    {
        public SubtitlesAction()
        {
            _RcKey = "Subtitles";
        }

        public override string GetCaption()
        {
            return g.GetString("Subtitles");
        }

        public override EAction GetID()
        {
            return EAction.Subtitles;
        }

        public override EActionType GetActionType()
        {
            return EActionType.Service;
        }

        public override string GetECommandString()
        {
            return "Subtitle";
        }

        public override void Execute(ExecuteParam prm)
        {
            if 
            (
                !Main.Engine_IsSubtitlesPossible()
            ) 
                return;

            var videoMode = ActionsWindow.IUIMainApi_VideoPanel_GetMode();
            // The right side is passed NoChange, so only the left panel switches, to the menu in
            // ChannelSubtitles mode.
            if(videoMode == UIC.RightSide.ERightSideMode.Video2)
                ActionsWindow.IUIMainApi_SwitchMode
                (
                    UIC.LeftSide.ELeftSideMode.Menu, 
                    UIC.RightSide.ERightSideMode.NoChange, 
                    new UIC.DialogPanels.DlgPanelInitParams(UIC.LeftSide.EMenuMode.ChannelSubtitles)
                );
        }
    }
}
