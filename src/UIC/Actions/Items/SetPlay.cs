/*
 * Play action with no key bindings that forwards the command's string parameter to hybrid
 * timeshift.
 */
using CPC.Engines;
using static CPC.Loc;

namespace UIC.Actions.Items
{
    /// <summary>
    /// Continues paused playback; a parameter "+", "-" or "end" moves the position instead.
    /// </summary>
    public class SetPlay : BaseAction
    {
        public override string GetCaption() { return g.GetString("Action_Play"); }
        public override EAction GetID() { return EAction.SetPlay; }
        public override EActionType GetActionType() { return EActionType.Navigation; }
        public override string GetECommandString() { return ECommandStrings.SetPlay; }

        public override void Execute(ExecuteParam prm)
        {
            // prm.String is passed to Play unchecked; without timeshift the command is dropped
            // silently, with no error sound.
            if (HybridTimeShift._m.Enabled)
                HybridTimeShift._m.Play(prm.String);
        }
    }
}
