/*
 * Binds a checkbox to the chlist-on-all-screen setting, which Options keeps per OwnerAppWindow
 * through a getter and setter pair. OnOK compares the stored value for that window with the
 * checkbox and calls the setter only when they differ, then returns Changed. Otherwise it returns
 * NoChanged.
 */
using System.Text;

using static CPC.Loc;

namespace UIC.UIElementModels.CheckBox
{
	class ChListOnAllScreenOption : BaseModel
	{
		public ChListOnAllScreenOption (UIC.DialogPanels.BaseDlgPanel context)
			: base(context, null)
		{
		}

		public override UIC.DialogPanels.EApplyDialogResult OnOK()
		{
			if (Options.GetChListOnAllScreen(OwnerAppWindow) == GetValueFromUI())
				return UIC.DialogPanels.EApplyDialogResult.NoChanged;

			Options.SetChListOnAllScreen(OwnerAppWindow, GetValueFromUI());
			return UIC.DialogPanels.EApplyDialogResult.Changed;
		}

		protected override bool GetValue()
		{
			return Options.GetChListOnAllScreen(OwnerAppWindow);
		}
		protected override string GetValueName()
		{
			return "Options_ChListOnAllScreen";
		}
		protected override string GetCaption()
		{
			return CPC.Loc.g.GetString("ChList on all screen");
		}
	}
}
