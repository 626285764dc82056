using UIC.Actions;
using IxroTor.Tools;

namespace ElmeVex.Actions
{
	/// <summary>
	/// Turns picture-in-picture on or off, unlike CPIPAction, which enables it or switches its
	/// window.
	/// </summary>
	class CTogglePIPAction : BaseAction
	{
		public CTogglePIPAction()
		{
			// The MyKeycode values are combined with bitwise OR into one binding, so every flag
			// here is part of it.
			_BindKey_User = MyKeycode.Back | MyKeycode.Num1 | MyKeycode.D | MyKeycode.CONTROL;
        }

        public override EAction GetID() { return EAction.TogglePIP; }
        public override EActionType GetActionType() { return EActionType.Service; }
        public override string GetECommandString() { return "TogglePIP"; }


        public override string GetCaption()
		{
			return PLoc.P.GetString("Toggle PIP");
        }

        public override bool IsImportantCommandLineAction() { return true; }

        /// <summary>
        /// Behind the same billing check as CPIPAction, but it asks for EnableOrDisable instead of
        /// EnableOrSwitchWindow.
        /// </summary>
        public override void Execute(ExecuteParam prm)
		{
			if (CPC.PlatformDepended.AppBilling.CheckAndShowLimitMessage())
				UIC.Actions.Items.PIP.ActionPipRealization(UIC.Actions.Items.PIP.EPipToggleMode.EnableOrDisable);
        }

    }

}
