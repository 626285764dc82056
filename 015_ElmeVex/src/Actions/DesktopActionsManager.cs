using UIC.Actions;

namespace ElmeVex.Actions
{
    /// <summary>
    /// The UIC action list of the desktop: the UIC actions, then the CActionList actions whose
    /// save names the UIC list lacks (Play, Normal, ShowOSDMainMenu, CancelRecord...), so
    /// ExecuteByAlias from the toolbar and the forms reaches them. Set as ActionsManager._m
    /// before its Init.
    /// </summary>
    public class DesktopActionsManager : ActionsManager
    {
        protected override void InitList()
        {
            base.InitList();
            foreach (CAction a in CActionList._m.m_Actions)
            {
                if (FindByAlias(a.GetSaveName()) == null)
                    _ActionsList.Add(new DesktopAction(a));
            }
        }

        /// <summary>
        /// A desktop action under the UIC interface; its keys stay in Controls.ini.
        /// </summary>
        class DesktopAction : BaseAction
        {
            readonly CAction m_Action;

            public DesktopAction(CAction a) { m_Action = a; }
            public override EAction GetID() { return EAction.None; }
            public override EActionType GetActionType() { return EActionType.None; }
            public override string GetECommandString() { return m_Action.GetSaveName(); }
            public override string GetCaption() { return m_Action.GetCaption(); }
            public override void Execute(ExecuteParam prm)
            {
                object r = m_Action.Execute(prm.String);
                prm.BoolResult = r is bool ? (bool)r : r != null;
            }
        }
    }
}
