using UIC.Actions;

namespace ElmeVex.Actions
{
	/// <summary>
	/// Picture-in-picture action that turns PIP on or moves it to another window, bound to P and to
	/// the "PIP" remote key.
	/// </summary>
	class CPIPAction : BaseAction
	{
		public CPIPAction()
		{
			_BindKey_User = MyKeycode.P;
			this._RcKey = "PIP";
        }

        /// <summary>
        /// Explicit EAction value; keep it distinct from the ID returned by CTogglePIPAction.
        /// </summary>
        public override EAction GetID() { return EAction.PIP; }
        public override EActionType GetActionType() { return EActionType.Service; }
        public override string GetECommandString() { return "PIP"; }


        public override string GetCaption()
		{
			return CPC.Loc.g.GetString("Action_PIP");
        }

        public override bool IsImportantCommandLineAction() { return true; }

        /// <summary>
        /// The PIP change runs only when the billing check returns true; otherwise only its limit
        /// message is shown.
        /// </summary>
        public override void Execute(ExecuteParam prm)
		{
			if (CPC.PlatformDepended.AppBilling.CheckAndShowLimitMessage())
				UIC.Actions.Items.PIP.ActionPipRealization(UIC.Actions.Items.PIP.EPipToggleMode.EnableOrSwitchWindow);
		}

    }
}
