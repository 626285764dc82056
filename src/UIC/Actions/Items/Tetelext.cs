/*
 * Teletext action on T and the "Teletext" remote key. Execute toggles between teletext on the
 * right with its menu on the left and plain Video2 with the left side closed. IsGoodKeyCode
 * accepts the key only when the engine's current channel has a positive teletext PID.
 */
using CPC.Engines;
using UIC.LeftSide;
using UIC.RightSide;
using UIC.DialogPanels;
using static CPC.Loc;

namespace UIC.Actions.Items
{
    /// <summary>
    /// Opens teletext with its menu, or goes back to the video from it.
    /// </summary>
    public class Tetelext : BaseAction
    {
        public Tetelext()
        {
            _BindKey_User = MyKeycode.T;
            bGoodForNotPlayback = true;
            _RcKey = "Teletext";
        }

        public override string GetCaption() { return g.GetString("Teletext"); }
        public override EAction GetID() { return EAction.Teletext; }
        public override EActionType GetActionType() { return EActionType.Navigation; }
        public override string GetECommandString() { return ECommandStrings.Teletext; }

        /// <summary>
        /// Only offered when the current channel has a teletext PID.
        /// </summary>
        public override bool IsGoodKeyCode(MyKeycode key)
        {
            if (!base.IsGoodKeyCode(key)) return false;
            // The engine's current channel is checked here, not the UI one; with no channel the
            // key is refused.
            BaseTypes.Channel ch = CurrentChannelStore.Engine_GetCurrentChannel();
            return ch != null && ch.GetTeletextPid() > 0;
        }

        public override void Execute(ExecuteParam prm)
        {
            // Leaving teletext always returns to Video2, whatever panel was shown before it.
            if (ActionsWindow.IUIMainApi_VideoPanel_GetMode() == ERightSideMode.Teletext)
                ActionsWindow.IUIMainApi_SwitchMode(ELeftSideMode.None, ERightSideMode.Video2, new DlgPanelInitParams());
            else
                ActionsWindow.IUIMainApi_SwitchMode(ELeftSideMode.TeletextMenu, ERightSideMode.Teletext, new DlgPanelInitParams());
        }
    }
}
