/*
 * Puts the machine into hibernation or standby as scheduler and command-line actions. Each Execute
 * passes a PowerState to AsyncExecute and returns true at once. The work then happens in
 * AsyncExecuteMethod, which force-closes the launcher before asking UIApi for the suspend state.
 * Each override uses its own fixed PowerState and does not read the obj argument.
 */
using System.Data;
using System.Text;
using System.Windows.Forms;
using BaseEngine;
using ChList;
using Tools;
using CPC;

namespace ElmeVex.Actions
{
	internal class CHibernateAction : CAction
	{
		// constructor

		public CHibernateAction()
		{
                        m_ActionType = PritaRio.Actions.EActionType.System;
		}

		public override string GetSaveName()
		{
			return "Hibernate";
		}
		public override string GetCaption()
		{

			return Loc.GetString("ActionHibernate");
		}
		

		public override bool IsSchedulerAction()
		{
			return true;
                }

                public override bool IsImportantCommandLineAction()
                {
                        return true;
                }


                protected override void AsyncExecuteMethod(object obj)
                {
                        // Closes the launcher first, then requests hibernation; this runs through
                        // AsyncExecute, not on the caller's stack.
                        CommonWin32.MeldaTraExtAPI.RemoteControlOptions.ForceCloseLuancher();

                        UIApi._m.ActionList_SetSuspendState(PowerState.Hibernate);
                }


                public override object Execute(string cmd)
		{
                        AsyncExecute(PowerState.Hibernate);
			// Returns true at once, before the asynchronous hibernate has run.
			return true;
		}
	}

	/// <summary>
	/// Differs from the hibernate action only in save name, caption and the PowerState it requests.
	/// </summary>
	internal class CStandByAction : CAction
	{
		// constructor

		public CStandByAction()
		{
                        m_ActionType = PritaRio.Actions.EActionType.System;
		}

		public override string GetSaveName()
		{
			return "StandBy";
		}
		public override string GetCaption()
		{
			return Loc.GetString("ActionStandBy");
		}
		
                public override bool IsSchedulerAction()
                {
                        return true;
                }
                
                public override bool IsImportantCommandLineAction()
                {
                        return true;
                }


                protected override void AsyncExecuteMethod(object obj)
                {
                        // Same order as in the hibernate action: close the launcher, then suspend.
                        CommonWin32.MeldaTraExtAPI.RemoteControlOptions.ForceCloseLuancher();

                        // Must stay after the launcher close, matching the hibernate order.
                        UIApi._m.ActionList_SetSuspendState(PowerState.Suspend);
                }

		public override object Execute(string cmd)
		{
                        AsyncExecute(PowerState.Suspend);
			// Like the hibernate action, true means only that the request was queued, not that
			// suspension succeeded.
			return true;
		}
	}
}
