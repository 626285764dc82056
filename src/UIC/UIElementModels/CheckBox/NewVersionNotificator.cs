/*
 * Binds a checkbox to the IsEnabled state of the new-version notificator held by
 * ExchangeHub.TaskManager._m. OnOK calls SetEnableState only when the checkbox differs from
 * IsEnabled, and it returns Changed from both paths.
 */
using System.Text;
using static CPC.Loc;

namespace UIC.UIElementModels.CheckBox
{
	class NewVersionNotificator : BaseModel
	{
		public NewVersionNotificator(UIC.DialogPanels.BaseDlgPanel context)
			: base(context, null)
		{
		}

		public override UIC.DialogPanels.EApplyDialogResult OnOK()
		{
			if (ExchangeHub.TaskManager._m.NewVersionNotificator.IsEnabled == GetValueFromUI())
				return UIC.DialogPanels.EApplyDialogResult.Changed;

			ExchangeHub.TaskManager._m.NewVersionNotificator.SetEnableState(GetValueFromUI());
			return UIC.DialogPanels.EApplyDialogResult.Changed;
		}

		protected override bool GetValue()
		{
			return ExchangeHub.TaskManager._m.NewVersionNotificator.IsEnabled;
		}
		protected override string GetValueName()
		{
			return "Options_NewVersionNotificator";
		}
		protected override string GetCaption()
		{
			return CPC.Loc.g.GetString("Check for updates on startup");
		}
	}
}
