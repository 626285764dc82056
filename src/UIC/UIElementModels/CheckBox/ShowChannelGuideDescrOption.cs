/*
 * Binds a checkbox to Options.bShowGuideDescriptionInChannelList. GetValue reads the flag. OnOK
 * compares it with the checkbox, stores the checkbox value only on a difference, and returns
 * Changed after a write or NoChanged otherwise.
 */
using System.Text;

using static CPC.Loc;

namespace UIC.UIElementModels.CheckBox
{
	class ShowChannelGuideDescrOption : BaseModel
	{
		public ShowChannelGuideDescrOption (UIC.DialogPanels.BaseDlgPanel context)
			: base(context, null)
		{
		}

		public override UIC.DialogPanels.EApplyDialogResult OnOK()
		{
			if (Options.bShowGuideDescriptionInChannelList == GetValueFromUI())
				return UIC.DialogPanels.EApplyDialogResult.NoChanged;

			Options.bShowGuideDescriptionInChannelList = GetValueFromUI();
			return UIC.DialogPanels.EApplyDialogResult.Changed;
		}

		protected override bool GetValue()
		{
			return Options.bShowGuideDescriptionInChannelList;
		}
		protected override string GetValueName()
		{
			return "Options_ChannelGuideDescr";
		}
		protected override string GetCaption()
		{
			return CPC.Loc.g.GetString("ShowChannelGuideDescr");
		}
	}
}
