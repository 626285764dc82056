/*
 * Pause-only action with no key bindings which acts only when hybrid timeshift is enabled.
 */
using CPC.Engines;
using static CPC.Loc;

namespace UIC.Actions.Items
{
    /// <summary>
    /// Pauses timeshift playback unless it is paused already.
    /// </summary>
    public class SetPause : BaseAction
    {
        public override string GetCaption() { return g.GetString("Action_Pause"); }
        public override EAction GetID() { return EAction.SetPause; }
        public override EActionType GetActionType() { return EActionType.Navigation; }
        public override string GetECommandString() { return ECommandStrings.SetPause; }

        public override void Execute(ExecuteParam prm)
        {
            // Checking IsLastPausedState keeps a repeated command from calling Pause again on an
            // already paused buffer.
            if (HybridTimeShift._m.Enabled && !HybridTimeShift._m.IsLastPausedState)
            {
                HybridTimeShift._m.Pause();
                // OSD may be null, so the timeshift view is refreshed only when it exists.
                if (ActionsWindow.OSD != null)
                    ActionsWindow.OSD.ShowTimeshift(false);
            }
        }
    }
}
