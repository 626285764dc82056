/*
 * Builds the scheduler's top toolbar from a clock, a horizontal divider and a back-to-TV button,
 * then finishes with AfterCreate(true) once all of them exist. For width checks the clock counts
 * as important and the TV button as an ordinary button. Only the TV button is added to the base's
 * button list, so OnDestroy stops the clock separately after the base teardown.
 */
using System.Collections.Generic;
using UIC.AppWindows;
using UIC.Layouts;
using BaseTypes;
using UIC.UIElementModels.TopPanel;
using UIC.LeftSide;
using UIC.UIElementModels.TopButtons;
using CPC.Customization;
using UIC.RightSide;
using UIC.OptionsElements;
using UIC.UIElementModels.SearchPanel;
using ChList;
using UIC.RightSide.UicEpg;
using TopButtonEpgPanelToTV = UIC.RightSide.UicEpg.TopButtonEpgPanelToTV;

namespace UIC.RightSide.Scheduler
{
	public class SchedulerToolbarLayout : ToolBarLayoutBase
	{
		private ClockModel _ClockModel;
		private TopButtonEpgPanelToTV _TopButtonEpgPanelToTV;

		public SchedulerToolbarLayout(IButtonsAndSearchLayoutOwner o, UIElementModels.IGroup buttonsGroup, AppWindow wnd)
			: base(o, wnd, true, buttonsGroup)
		{
			_ClockModel = new ClockModel(wnd, buttonsGroup);
			// No reference is kept; the divider is only created with buttonsGroup.
			new HorizontalDivModel(buttonsGroup);
			_AllButtons.Add(_TopButtonEpgPanelToTV = new TopButtonEpgPanelToTV(buttonsGroup, _ButtonBaseParams));
			// Called last so the base sees the clock, divider and button already created.
			AfterCreate(true);
		}

		protected override void GetImportantButtonsForWidthCheck(List<UIElementModels.TopButtons.ITopPanelItem> items)
		{
			items.Add(_ClockModel);
		}

		protected override void GetButtonsForWidthCheck(List<UIElementModels.TopButtons.ITopPanelItem> items)
		{
			items.Add(_TopButtonEpgPanelToTV);
		}

		/// <summary> the clock is no button of the base's list: its timer stops here </summary>
		public override void OnDestroy()
		{
			base.OnDestroy();
			_ClockModel.OnDestroy();
		}
	}
}
