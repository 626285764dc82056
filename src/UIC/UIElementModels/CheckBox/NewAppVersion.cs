using static CPC.Loc;
using System.Text;
using UIC.DialogPanels;

namespace UIC.UIElementModels.CheckBox
{
	class NewAppVersion : BaseModel
    {
		public NewAppVersion(BaseDlgPanel context)
			: base(context)
		{
		}

		public override EApplyDialogResult OnOK()
		{
			// The notifier is compared first, so settings are saved only on a real change.
			if (ExchangeHub.TaskManager._m.NewVersionNotificator.IsEnabled == GetValueFromUI()) return EApplyDialogResult.NoChanged;
			ExchangeHub.TaskManager._m.NewVersionNotificator.SetEnableState(GetValueFromUI());
			// Saving right after SetEnableState keeps the notifier state from being lost.
			ExchangeHub.TaskManager._m.Settings.SaveSettings();
			return EApplyDialogResult.Changed;
		}

		protected override bool GetValue()
		{
			return ExchangeHub.TaskManager._m.NewVersionNotificator.IsEnabled;
		}

		protected override string GetValueName()
		{
			return "NewAppVersion";
		}

		protected override string GetCaption()
		{
			return g.GetString("new app versions");
		}
	}
}
