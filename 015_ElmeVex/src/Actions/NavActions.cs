using PritaRio.Actions;
using UIC.Actions.Items;

namespace ElmeVex.Actions
{
    // Playback navigation: start of the event, step back, step forward, back to live.
    class CnavFirstAction : CUicAction { public CnavFirstAction() : base(new TimeshiftStart(), EActionType.Navigation) { } }
    class CnavPrevAction : CUicAction { public CnavPrevAction() : base(new TimeshiftLeft(), EActionType.Navigation) { } }
    class CnavNextAction : CUicAction { public CnavNextAction() : base(new TimeshiftRight(), EActionType.Navigation) { } }
    class CnavLastAction : CUicAction { public CnavLastAction() : base(new TimeshiftEnd(), EActionType.Navigation) { } }
}
