/*
 * Binds a checkbox to ChList.ChListOptions.bChannelsHistory. GetValue reads the flag, and OnOK
 * writes the checkbox state back only when it differs from the stored flag. OnOK returns Changed
 * after a write and NoChanged when the two already match.
 */
using System.Text;

using static CPC.Loc;

namespace UIC.UIElementModels.CheckBox
{
	class ChannelsHistory : BaseModel
	{
		public ChannelsHistory (UIC.DialogPanels.BaseDlgPanel context)
			: base(context, null)
		{
		}

		public override UIC.DialogPanels.EApplyDialogResult OnOK()
		{
			if (ChList.ChListOptions.bChannelsHistory == GetValueFromUI())
				return UIC.DialogPanels.EApplyDialogResult.NoChanged;

			ChList.ChListOptions.bChannelsHistory = GetValueFromUI();
			return UIC.DialogPanels.EApplyDialogResult.Changed;
		}

		protected override bool GetValue()
		{
			return ChList.ChListOptions.bChannelsHistory;
		}
		protected override string GetValueName()
		{
			return "Options_ChannelsHistory";
		}
		protected override string GetCaption()
		{
			return CPC.Loc.g.GetString("History");
		}
	}
}
