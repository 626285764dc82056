/*
 * Binds a checkbox to Options.bSearchInAllLists. GetValue reads the flag, and OnOK writes the
 * checkbox state back only when it differs. OnOK then reports Changed, or NoChanged when the flag
 * already matched.
 */
using System.Text;

using static CPC.Loc;

namespace UIC.UIElementModels.CheckBox
{
	class SearchInAllLists : BaseModel
	{
		public SearchInAllLists (UIC.DialogPanels.BaseDlgPanel context)
			: base(context, null)
		{
		}

		public override UIC.DialogPanels.EApplyDialogResult OnOK()
		{
			if (Options.bSearchInAllLists == GetValueFromUI())
				return UIC.DialogPanels.EApplyDialogResult.NoChanged;

			Options.bSearchInAllLists = GetValueFromUI();
			return UIC.DialogPanels.EApplyDialogResult.Changed;
		}

		protected override bool GetValue()
		{
			return Options.bSearchInAllLists;
		}
		protected override string GetValueName()
		{
			return "Options_GlobalS";
		}
		protected override string GetCaption()
		{
			return CPC.Loc.g.GetString("Search in all lists");
		}
	}
}
