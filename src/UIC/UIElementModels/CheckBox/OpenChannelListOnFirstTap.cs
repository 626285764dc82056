/*
 * Checkbox model for the VideoTapMode.bChannelListOnFirstTap flag: its initial state is read from
 * that flag, and OnOK writes the checkbox value back only when the two differ.
 */
namespace UIC.UIElementModels.CheckBox
{
	using UIC.Managers;
	using UIC.LeftSide;

	internal class OpenChannelListOnFirstTap : BaseModel
	{
		public OpenChannelListOnFirstTap(UIC.LeftSide.LeftSideBasePage context) : base(context, null) { }

		//*********************************************************************************************
		public override EApplyDialogResult OnOK()
		{
			// Comparing first lets OnOK return NoChanged when the checkbox still matches the
			// stored flag, leaving the flag unwritten.
			if (VideoTapMode.bChannelListOnFirstTap == GetValueFromUI())
				return EApplyDialogResult.NoChanged;

			// GetValueFromUI is called again here rather than reusing the value read above.
			VideoTapMode.bChannelListOnFirstTap = GetValueFromUI();
			return EApplyDialogResult.Changed;
		}

		//*********************************************************************************************
		protected override bool GetValue() { return UIC.Managers.VideoTapMode.bChannelListOnFirstTap; }
		protected override string GetValueName() { return "Options_OpenChannelListOnFirstTap"; }
		protected override string GetCaption() { return CPC.Loc.g.GetString("Open channel list on first tap"); }
	}
}
