/*
 * Builds the scheduler screen's toolbar from a clock, a divider and a button that goes back to TV,
 * all placed in the given group. AfterCreate runs last, once the items exist. For width checks,
 * the clock is listed as an important item and the TV button as an ordinary one.
 */
using System.Collections.Generic;
using UIC.Layouts;
using UIC.PlatformDepended.Common;
using UIC.RightSide.UicEpg;
using UIC.UIElementModels;
using UIC.UIElementModels.Navigation;
using UIC.UIElementModels.SearchPanel;
using UIC.UIElementModels.TopButtons;
using UIC.UIElementModels.TopPanel;

namespace UIC.RightSide.Scheduler
{
    using UIC;
    using UIC.AppWindows;

    public class SchedulerToolbarLayout : ToolBarLayoutBase
    {
        private ClockModel _ClockModel;
        private TopButtonEpgPanelToTV _TopButtonEpgPanelToTV;
        public SchedulerToolbarLayout(IButtonsAndSearchLayoutOwner o, IGroup buttonsGroup, AppWindow wnd)
            : base(o, wnd, true, buttonsGroup)
        {
            _ClockModel = new ClockModel(wnd, buttonsGroup);
            new HorizontalDivModel(buttonsGroup);
            // Only the TV button is registered in _AllButtons; the clock and the divider are not.
            this._AllButtons.Add(_TopButtonEpgPanelToTV = new TopButtonEpgPanelToTV(buttonsGroup, this._ButtonBaseParams));

            AfterCreate(true);
        }

        protected override void GetImportantButtonsForWidthCheck(List<ITopPanelItem> items)
        {
            items.Add(_ClockModel);
        }

        protected override void GetButtonsForWidthCheck(List<ITopPanelItem> items)
        {
            items.Add(_TopButtonEpgPanelToTV);
        }
    }
}
