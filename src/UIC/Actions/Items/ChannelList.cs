using UIC.MenuModels;
using static CPC.Loc;

namespace UIC.Actions.Items
{
    public class ChannelList : BaseAction
    {
        public ChannelList()
        {
            bGoodForNotPlayback = true;
            _BindKey_User = MyKeycode.L;
            _RcKey = "ChannelList";
        }

        public override string GetCaption() { return g.GetString("Action_ChannelList"); }
        public override EAction GetID() { return EAction.ChannelList; }
        public override EActionType GetActionType() { return EActionType.ChangeChannel; }
        public override string GetECommandString() { return ECommandStrings.ChannelList; }

        public override void Execute(ExecuteParam prm)
        {
            MenuPanelFunctions.ShowTvChannelList(ActionsWindow);
        }
    }
}
