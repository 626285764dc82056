using CPC.Engines;
using PritaRio.Actions;
using UIC.Actions.Items;
using UicAction = UIC.Actions.BaseAction;

namespace ElmeVex.Actions
{
    // Playback navigation: start of the buffer, step back, step forward, back to live. The desktop
    // has no UIC OSD time window, so the step goes to the timeshift at once (as CnavPlayAction)
    // and the desktop's OSD timeshift window shows it.
    abstract class CnavSeekAction : CUicAction
    {
        readonly string m_Step;

        /// <summary> step: HybridTimeShift.Play's parameter; null for the buffer start </summary>
        protected CnavSeekAction(UicAction uic, string step) : base(uic, EActionType.Navigation) { m_Step = step; }

        public override object Execute(string cmd)
        {
            if (!HybridTimeShift._m.Enabled)
                return false;
            if (m_Step == null)
                HybridTimeShift._m.NavChangePosition(HybridTimeShift._m.ProviderBufferStartOrBegin, HybridTimeShift._m.TimeShiftGeneration + 1);
            else
                HybridTimeShift._m.Play(m_Step);
            UIApi.m_pOsdManager.Actions_ShowTimeShift(this);
            UIApi._m.ActionList_UpdateControlsState();
            return true;
        }
    }
    class CnavFirstAction : CnavSeekAction { public CnavFirstAction() : base(new TimeshiftStart(), null) { } }
    class CnavPrevAction : CnavSeekAction { public CnavPrevAction() : base(new TimeshiftLeft(), "-") { } }
    class CnavNextAction : CnavSeekAction { public CnavNextAction() : base(new TimeshiftRight(), "+") { } }
    class CnavLastAction : CnavSeekAction { public CnavLastAction() : base(new TimeshiftEnd(), "end") { } }
}
