/*
 * Binds a checkbox to the m_bShowLastImported flag on the ChListOptions instance _m. OnOK stores a
 * differing checkbox state, refreshes the last-imported list and returns Changed, or returns
 * NoChanged with no side effects.
 */
using System.Text;

using static CPC.Loc;

namespace UIC.UIElementModels.CheckBox
{
	class ChannelsLastImported : BaseModel
	{
		public ChannelsLastImported (UIC.DialogPanels.BaseDlgPanel context)
			: base(context, null)
		{
		}

		public override UIC.DialogPanels.EApplyDialogResult OnOK()
		{
			if (ChList.ChListOptions._m.m_bShowLastImported == GetValueFromUI())
				return UIC.DialogPanels.EApplyDialogResult.NoChanged;

			ChList.ChListOptions._m.m_bShowLastImported = GetValueFromUI();
			// Runs only when the flag really changed, and only after the new value has been
			// stored.
			ChList.ChListLastImported.RefreshLastImported();
			return UIC.DialogPanels.EApplyDialogResult.Changed;
		}

		protected override bool GetValue()
		{
			return ChList.ChListOptions._m.m_bShowLastImported;
		}
		protected override string GetValueName()
		{
			return "Options_LastImported";
		}
		protected override string GetCaption()
		{
			return CPC.Loc.g.GetString("ChannelList_LastImported");
		}
	}
}
