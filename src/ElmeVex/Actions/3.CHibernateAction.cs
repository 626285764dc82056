/*
 * System action that hibernates the machine through SystemFunctions.Hibernate. It is offered to
 * the scheduler and flagged as an important command-line action; Execute ignores its parameter and
 * sets no result.
 */
using CPC.PlatformDepended;

namespace ElmeVex.Actions
{
	class CHibernateAction : UIC.Actions.BaseAction
	{
		public CHibernateAction ()
			: base ()
		{
		}

		public override UIC.Actions.EActionType GetActionType ()
		{
		   return UIC.Actions.EActionType.System;
		}

		public override UIC.Actions.EAction GetID ()
		{
		   return UIC.Actions.EAction.Hibernate;
		}

		public override string GetECommandString ()
		{
			return "Hibernate";
		}

		public override string GetCaption ()
		{
			return IxroTor.Tools.PLoc.P.GetString ("ActionHibernate");
		}
		public override bool IsSchedulerAction ()
		{
			return true;
		}
		public override bool IsImportantCommandLineAction ()
		{
			return true;
		}
		public override void Execute (UIC.Actions.BaseAction.ExecuteParam prm)
		{
			SystemFunctions.Hibernate ();
		}
	}
}
