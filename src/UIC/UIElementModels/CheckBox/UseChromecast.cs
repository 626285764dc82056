/*
 * Binds a checkbox to the enabled state of CPC.PlatformDepended.Chromecast, and disables the box
 * when IsPossible returns false. OnOK passes the checkbox state to SetEnabled on every call,
 * without comparing, and returns NoChanged.
 */
using static CPC.Loc;
using CPC.Customization;

namespace UIC.UIElementModels.CheckBox
{
	class UseChromecast : BaseModel
	{
		public UseChromecast (UIC.DialogPanels.BaseDlgPanel context)
			: base(context, null)
		{
			if (!CPC.PlatformDepended.Chromecast.IsPossible())
				SetEnabled(false);
		}

		public override UIC.DialogPanels.EApplyDialogResult OnOK()
		{
			CPC.PlatformDepended.Chromecast.SetEnabled(GetValueFromUI());
			return UIC.DialogPanels.EApplyDialogResult.NoChanged;
		}
		public bool GetUIValue()
		{
			return GetValueFromUI();
		}

		protected override bool GetValue()
		{
			return CPC.PlatformDepended.Chromecast.IsEnabled();
		}
		protected override string GetValueName()
		{
			return "Options_Chromecast";
		}
		protected override string GetCaption()
		{
			return "Chromecast";
		}
	}
}
