using CPC.Engines;
using UIC.LeftSide;
using UIC.MenuModels;
using static CPC.Loc;

namespace UIC.Actions.Items
{
    /// <summary>
    /// Stops the current playback, or the given graph; an open channel context menu gives way to
    /// the channel list.
    /// </summary>
    public class Stop : BaseAction
    {
        public Stop()
        {
            _BindKey_OS = MyKeycode.MediaStop;
            _RcKey = "Stop";
        }

        public override string GetCaption() { return g.GetString("Action_Stop"); }
        public override EAction GetID() { return EAction.Stop; }
        public override EActionType GetActionType() { return EActionType.Navigation; }
        public override string GetECommandString() { return ECommandStrings.Stop; }

        public override void Execute(ExecuteParam prm)
        {
            // A graph given other than the current one (a background channel) is closed.
            if (prm.Graph != null && prm.Graph != Main.GetCurrentGraph())
            {
                prm.Graph.Close();
                return;
            }
            if (CurrentChannelStore.GetCurrentPlaybackParams() != null)
            {
                Main.SetCurrentChannel(SetChannelParams.ParamsForStopCurrent());
                var wnd = ActionsWindow;
                if (wnd.IUIMainApi_GetMenuMode() == ELeftSideMode.Menu && wnd.IUIMainApi_GetMenuSubMode() == EMenuMode.ChannelContext)
                    MenuPanelFunctions.ShowTvChannelList(wnd);
            }
        }
    }
}
