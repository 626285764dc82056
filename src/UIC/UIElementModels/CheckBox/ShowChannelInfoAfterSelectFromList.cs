/*
 * Binds a checkbox to Options.bShowChannelInfoAfterSelectFromList. GetValue reads the flag. OnOK
 * writes the checkbox state into it only when the two differ, and returns Changed after that write
 * or NoChanged when the stored flag already equals the checkbox.
 */
using System.Linq;
using System.Text;

using static CPC.Loc;

namespace UIC.UIElementModels.CheckBox
{
	class ShowChannelInfoAfterSelectFromList : BaseModel
	{
		public ShowChannelInfoAfterSelectFromList (UIC.DialogPanels.BaseDlgPanel context)
			: base(context, null)
		{
		}

		public override UIC.DialogPanels.EApplyDialogResult OnOK()
		{
			if (Options.bShowChannelInfoAfterSelectFromList == GetValueFromUI())
				return UIC.DialogPanels.EApplyDialogResult.NoChanged;

			Options.bShowChannelInfoAfterSelectFromList = GetValueFromUI();
			return UIC.DialogPanels.EApplyDialogResult.Changed;
		}

		protected override bool GetValue()
		{
			return Options.bShowChannelInfoAfterSelectFromList;
		}
		protected override string GetValueName()
		{
			return "Options_howChannelInfoAfterSelectFromList";
		}
		protected override string GetCaption()
		{
			return CPC.Loc.g.GetString("Show ChInfo after open chennel from list");
		}
	}
}
