/*
 * Defines the PIP command, bound to the PIP key and the "PIP" remote-control name, which asks the
 * shared PIP logic to switch picture-in-picture on.
 */
using System.Runtime.CompilerServices;
using UIC.Actions;

namespace ElmeVex.Actions;

internal class CPIPAction : BaseAction
{
    public CPIPAction()
    {
        _BindKey_User = MyKeycode.PIP;
        _RcKey = "PIP";
    }
    public override EAction GetID()
    {
        return EAction.PIP;
    }
    public override EActionType GetActionType()
    {
        return EActionType.mixtTVAPP;
    }
    public override string GetECommandString()
    {
        return "PIP";
    }
    public override string GetCaption()
    {
        return CPC.Loc.g.GetString("Action_PIP");
    }
    public override bool IsImportantCommandLineAction()
    {
        return true;
    }
    public override void Execute(ExecuteParam prm)
    {
		// PIP is requested only when the billing check returns true; otherwise nothing changes.
		if (CPC.PlatformDepended.AppBilling.CheckAndShowLimitMessage()) {

			// Passes ON rather than Toggle, so this action only ever asks for PIP on.
			UIC.Actions.Items.PIP.ActionPipRealization(UIC.Actions.Items.PIP.EPipToggleMode.mtmON);
		}
	}
}
