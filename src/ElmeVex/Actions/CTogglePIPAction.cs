/*
 * A service action on Ctrl+D that runs the PIP routine in EnableOrDisable mode. Unlike the P-key
 * action, it sets no remote key and takes its caption from PLoc.
 */
using System.Windows.Forms;
using PritaRio.Actions;
using IxroTor.Tools;

namespace ElmeVex.Actions
{
	class CTogglePIPAction : CAction
	{
		public CTogglePIPAction()
		{
			m_Key = Keys.D;
			m_KbModifier = Keys.Control;
			m_ActionType = EActionType.Service;
        }

        public override string GetSaveName() { return "TogglePIP"; }


        public override string GetCaption()
		{
			return PLoc.P.GetString("Toggle PIP");
        }

        public override bool IsImportantCommandLineAction() { return true; }

        public override object Execute(string cmd)
		{
			// If the billing limit check fails, the action returns false before any PIP change.
			if (!CPC.PlatformDepended.AppBilling.CheckAndShowLimitMessage())
				return false;
			UIC.Actions.Items.PIP.ActionPipRealization(UIC.Actions.Items.PIP.EPipToggleMode.EnableOrDisable);
			return true;
        }

    }

}
