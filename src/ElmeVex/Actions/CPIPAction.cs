/*
 * A service action on the P key and the PIP remote key that runs the PIP routine in
 * EnableOrSwitchWindow mode.
 */
using System.Windows.Forms;
using PritaRio.Actions;

namespace ElmeVex.Actions
{
	class CPIPAction : CAction
	{
		public CPIPAction()
		{
			m_Key = Keys.P;
			m_RcKey = "PIP";
			m_ActionType = EActionType.Service;
        }

        public override string GetSaveName() { return "PIP"; }


        public override string GetCaption()
		{
			return CPC.Loc.g.GetString("Action_PIP");
        }

        public override bool IsImportantCommandLineAction() { return true; }

        public override object Execute(string cmd)
		{
			// If the billing limit check fails, the action returns false and leaves PIP untouched;
			// otherwise it returns true.
			if (!CPC.PlatformDepended.AppBilling.CheckAndShowLimitMessage())
				return false;
			UIC.Actions.Items.PIP.ActionPipRealization(UIC.Actions.Items.PIP.EPipToggleMode.EnableOrSwitchWindow);
			return true;
		}

    }
}
