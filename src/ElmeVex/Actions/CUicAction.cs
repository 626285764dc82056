using PritaRio.Actions;
using UicAction = UIC.Actions.BaseAction;

namespace ElmeVex.Actions
{
    /// <summary>
    /// Desktop binding of a UIC action: keys and remote code are kept by the action list, the work
    /// is done by the UIC action, under its command string.
    /// </summary>
    abstract class CUicAction : CAction
    {
        readonly UicAction m_Uic;

        protected CUicAction(UicAction uic, EActionType type)
        {
            m_Uic = uic;
            m_RcKey = uic.RcKey;
            m_ActionType = type;
        }
        public override string GetSaveName() { return m_Uic.GetECommandString(); }
        public override string GetCaption() { return m_Uic.GetCaption(); }
        public override object Execute(string cmd)
        {
            UicAction.ExecuteParam p = new UicAction.ExecuteParam(cmd);
            m_Uic.Execute(p);
            return p.ObjectResult;
        }
    }
}
