/*
 * Binds a checkbox to the m_bShowMostPopularChannels flag on the ChListOptions instance _m. OnOK
 * stores a differing checkbox state and returns Changed, or returns NoChanged with no side
 * effects.
 */
using System.Text;

using static CPC.Loc;

namespace UIC.UIElementModels.CheckBox
{
	class ChannelsMostPopular : BaseModel
	{
		public ChannelsMostPopular (UIC.DialogPanels.BaseDlgPanel context)
			: base(context, null)
		{
		}

		public override UIC.DialogPanels.EApplyDialogResult OnOK()
		{
			if (ChList.ChListOptions._m.m_bShowMostPopularChannels == GetValueFromUI())
				return UIC.DialogPanels.EApplyDialogResult.NoChanged;

			ChList.ChListOptions._m.m_bShowMostPopularChannels = GetValueFromUI();
			// The most-popular list state is refreshed only after a real change, once the new flag
			// value is stored.
			ChList.MostPopularTree.RefreshMostPopularListState();
			return UIC.DialogPanels.EApplyDialogResult.Changed;
		}

		protected override bool GetValue()
		{
			return ChList.ChListOptions._m.m_bShowMostPopularChannels;
		}
		protected override string GetValueName()
		{
			return "Options_MostPopular";
		}
		protected override string GetCaption()
		{
			return CPC.Loc.g.GetString("ChannelListCaption_MostPopular");
		}
	}
}
