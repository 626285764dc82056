/*
 * Binds a checkbox to the m_bSkipCryptedChannels flag on the ChListOptions instance _m, with a
 * localized caption and tooltip. OnOK stores the checkbox state only when it differs from the
 * flag, and returns Changed after the write or NoChanged when nothing differs.
 */
using System.Text;

using static CPC.Loc;

namespace UIC.UIElementModels.CheckBox
{
	class SkipCryptedChannels : BaseModel
	{
		public SkipCryptedChannels (UIC.DialogPanels.BaseDlgPanel context)
			: base(context, null)
		{
		}

		public override UIC.DialogPanels.EApplyDialogResult OnOK()
		{
			if (ChList.ChListOptions._m.m_bSkipCryptedChannels == GetValueFromUI())
				return UIC.DialogPanels.EApplyDialogResult.NoChanged;

			ChList.ChListOptions._m.m_bSkipCryptedChannels = GetValueFromUI();
			return UIC.DialogPanels.EApplyDialogResult.Changed;
		}

		protected override bool GetValue()
		{
			return ChList.ChListOptions._m.m_bSkipCryptedChannels;
		}
		protected override string GetValueName()
		{
			return "Options_SkipCrypted";
		}
		protected override string GetCaption()
		{
			return CPC.Loc.g.GetString("Not to add crypted channels to list");
		}
		protected override string GetToolTip()
		{
			return CPC.Loc.g.GetString("It is applied in scanning or importing time");
		}
	}
}
