/*
 * History action with no key bindings, flagged good without playback. It shows the history channel
 * list on the left and leaves the right-side panel unchanged.
 */
using UIC.LeftSide;
using UIC.RightSide;
using UIC.DialogPanels;
using static CPC.Loc;

namespace UIC.Actions.Items
{
    public class SwitchToHistory : BaseAction
    {
        public SwitchToHistory()
        {
            bGoodForNotPlayback = true;
        }

        public override string GetCaption() { return g.GetString("History"); }
        public override EAction GetID() { return EAction.History; }
        public override EActionType GetActionType() { return EActionType.ChangeChannel; }
        public override string GetECommandString() { return ECommandStrings.SwitchToHistory; }

        public override void Execute(ExecuteParam prm)
        {
            // NoChange keeps whatever video or guide panel is currently shown.
            ActionsWindow.IUIMainApi_SwitchMode(ELeftSideMode.ChannelList_History, ERightSideMode.NoChange, new DlgPanelInitParams());
        }
    }
}
