/*
 * Exit action on the "Exit" remote key, flagged good without playback, which hands the closing of
 * the application to the message box code.
 */
using static CPC.Loc;

namespace UIC.Actions.Items
{
    public class Exit : BaseAction
    {
        public Exit()
        {
            _RcKey = "Exit";
            bGoodForNotPlayback = true;
        }

        public override string GetCaption() { return g.GetString("Action_Exit"); }
        public override EAction GetID() { return EAction.Exit; }
        public override EActionType GetActionType() { return EActionType.System; }
        public override string GetECommandString() { return ECommandStrings.Exit; }

        public override void Execute(ExecuteParam prm)
        {
            // The parameter is ignored, and CloseApplicationDialog does all the work.
            PopupDialogs.MessageBox.CloseApplicationDialog();
        }
    }
}
