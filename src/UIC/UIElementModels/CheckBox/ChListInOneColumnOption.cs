/*
 * Binds a checkbox to Options.bForceOneColumnList. GetValue reads the flag. OnOK compares it with
 * the checkbox state and writes the checkbox value back only when the two differ, returning
 * Changed after a write and NoChanged when they already match.
 */
using System.Text;

using static CPC.Loc;

namespace UIC.UIElementModels.CheckBox
{
	class ChListInOneColumnOption : BaseModel
	{
		public ChListInOneColumnOption (UIC.DialogPanels.BaseDlgPanel context)
			: base(context, null)
		{
		}

		public override UIC.DialogPanels.EApplyDialogResult OnOK()
		{
			if (Options.bForceOneColumnList == GetValueFromUI())
				return UIC.DialogPanels.EApplyDialogResult.NoChanged;

			Options.bForceOneColumnList = GetValueFromUI();
			return UIC.DialogPanels.EApplyDialogResult.Changed;
		}

		protected override bool GetValue()
		{
			return Options.bForceOneColumnList;
		}
		protected override string GetValueName()
		{
			return "Options_ChListOneСolumn";
		}
		protected override string GetCaption()
		{
			return CPC.Loc.g.GetString("Always one column");
		}
	}
}
