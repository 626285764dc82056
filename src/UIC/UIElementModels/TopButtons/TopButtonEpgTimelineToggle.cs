/*
 * A toolbar button that steps the guide layout kept in the shared EpgGridSettings.GridMode and
 * then shows the guide again. Because the mode is shared, a click changes it for every reader.
 * ShowGuide is queued on the UI thread after the mode is set, so the guide is rebuilt with the new
 * layout.
 */
using System.Collections.Generic;

using UIC.AppWindows;
using UIC.OptionsElements;
using UIC.UIElementModels.PrgList.Progress;
using CPC.Customization;
using CPC.Platforms;
using UIC.Actions;

namespace UIC.UIElementModels.TopButtons
{
	public class TopButtonEpgTimelineToggle : TopButtonBase
	{
		public TopButtonEpgTimelineToggle(IGroup group, TopButtonsParams prms)
			: base(group, prms)
		{
			// This sets the initial enabled state; OnUpdateVisible ignores both passed modes.
			this.OnUpdateVisible(UIC.LeftSide.ELeftSideMode.None, UIC.RightSide.ERightSideMode.NoneExt2);
		}

		public override string GetImageName()
		{
			return "menu_guide";
		}

		public override void OnClick()
		{
			// With GridTV allowed, clicks cycle List, Grid, GridTV, then back to List; a mode
			// outside these three is left as is.
			if (CPC.Customization.GlobalUI.IsEpgGridTVPossible)
			{
				switch (UIC.OptionsElements.EpgGridSettings.GridMode)
				{
					case UIC.OptionsElements.EpgGridSettings.EGuideMode.List:
						UIC.OptionsElements.EpgGridSettings.GridMode = UIC.OptionsElements.EpgGridSettings.EGuideMode.Grid;
						break;

					case UIC.OptionsElements.EpgGridSettings.EGuideMode.Grid:
						UIC.OptionsElements.EpgGridSettings.GridMode = UIC.OptionsElements.EpgGridSettings.EGuideMode.GridTV;
						break;

					case UIC.OptionsElements.EpgGridSettings.EGuideMode.GridTV:
						UIC.OptionsElements.EpgGridSettings.GridMode = UIC.OptionsElements.EpgGridSettings.EGuideMode.List;
						break;
				}
			}
			else
			{
				// Without GridTV the click toggles: List becomes Grid, and any other mode,
				// including GridTV, becomes List.
				UIC.OptionsElements.EpgGridSettings.GridMode = UIC.OptionsElements.EpgGridSettings.GridMode == UIC.OptionsElements.EpgGridSettings.EGuideMode.List
					? UIC.OptionsElements.EpgGridSettings.EGuideMode.Grid
					: UIC.OptionsElements.EpgGridSettings.EGuideMode.List;
			}

			CPC.PlatformDepended.Sync.UIRunAsync(() => UIC.Actions.Items.SwitchToGuide.ShowGuide(false));
		}

		public override void OnUpdateVisible(UIC.LeftSide.ELeftSideMode m, UIC.RightSide.ERightSideMode vm)
		{
			// This depends only on global customization, not on the current side modes.
			this._bEnabled = CPC.Customization.GlobalUI.IsEpgGridPossible;
			this.ApplyVisible();
		}
	}
}
