/*
 * Defines the TogglePIP command, bound to Ctrl+P, which passes Toggle mode to the shared PIP logic
 * once the billing check passes.
 */
using BaseEngine;
using CPC.PlatformDepended;
using IxroTor.Tools;
using ElmeVex;
using System.Runtime.CompilerServices;
using UIC.Actions;
using UIC.Actions.Items;

namespace ElmeVex.Actions;
internal class CTogglePIPAction : BaseAction
{
    public CTogglePIPAction()
    {
        // Only the keyboard binding is set here; no remote-control name is assigned, unlike the
        // PIP action.
        base._BindKey_User = MyKeycode.CTRL_P;
    }
    public override EAction GetID()
    {
        return EAction.TogglePIP;
    }
    public override EActionType GetActionType()
    {
        return EActionType.mixtTVAPP;
    }
    public override string GetECommandString()
    {
        return "TogglePIP";
    }
    public override string GetCaption()
    {
        // The caption is looked up by its English text through PLoc.P rather than by a resource
        // key.
        return PLoc.P.GetString("Toggle PIP");
    }
    public override bool IsImportantCommandLineAction()
    {
        return true;
    }
	public override void Execute(ExecuteParam prm)
	{
		// A false billing result skips the toggle, leaving the PIP state as it was.
		if (AppBilling.CheckAndShowLimitMessage())
		{
			PIP.ActionPipRealization(PIP.EPipToggleMode.Toggle);
		}
	}
}
