/*
 * Defines the hibernate action that the action framework registers and calls. It identifies itself
 * by a custom action ID, the command string "Hibernate" and a localized caption, and flags itself
 * as usable by the scheduler and as an important command-line action. On execution it hands off to
 * the platform layer's hibernate function.
 */
using ProgDVB;
using IxroTor.Tools;
using UIC.OSD;

namespace ElmeVex
{
    namespace Actions
    {
        //----------------------------------------
        internal class CHibernateAction : UIC.Actions.BaseAction
        {
            public CHibernateAction() : base()
            {
            }

            //--------------------------------------------
            public override UIC.Actions.EActionType GetActionType()
            {
                return UIC.Actions.EActionType.ACTION_TYPE_OTHER;
            }

            //--------------------------------------------
            public override UIC.Actions.EAction GetID()
            {
                return UIC.Actions.EAction.ACTION_CUSTOM_Hibernate;
            }

            //--------------------------------------------
            public override string GetECommandString()
            {
                return "Hibernate";
            }
            //----------------------------
            public override string GetCaption()
            {
                // The caption is looked up under the "ActionHibernate" key on every call, so it
                // follows whatever localization is active at that moment.
                return PLoc.P.GetString("ActionHibernate");
            }
            //----------------------------
            public override bool IsSchedulerAction()
            {
                return true;
            }
            //----------------------------
            public override bool IsImportantCommandLineAction()
            {
                return true;
            }

            //---------------
            public override void Execute(UIC.Actions.BaseAction.ExecuteParam prm)
            {
                // Unlike actions that need a graph or channel, this one has no precondition and
                // never sets prm.BoolResult, so the caller sees that field's default value.
                CPC.PlatformDepended.SystemFunctions.Hibernate();
            }
        }
    }
}
