/*
 * Builds the toolbar for the EPG list view: a clock, a divider, a search panel that is always
 * created, then the same Now, timeline toggle, back-to-TV, description switch and context menu
 * buttons as the grid layout, with the search button last. The search panel's buttons enter
 * _AllButtons before the toolbar's own buttons. For the width check, the clock and the menu are
 * passed as important items and the EPG buttons as candidates.
 */
using CPC;
using System.Collections.Generic;
using System.Linq;
using UIC.ChannelList.Search;
using UIC.Layouts;
using UIC.LeftSide;
using UIC.UIElementModels;
using UIC.UIElementModels.TopButtons;
using UIC.UIElementModels.TopPanel;

namespace UIC.RightSide.UicEpg
{
	public class EpgListButtonsAndSearchLayout : ToolBarLayoutBase
	{
		ClockModel _ClockModel;
		TopButtonEpgPanelNow _TopButtonEpgPanelNow;
		TopButtonEpgSwitchDescription _TopButtonEpgSwitchDescription;
		TopButtonEpgTimelineToggle _TopButtonEpgTimelineToggle;
		TopButtonEpgPanelToTV _TopButtonEpgPanelToTV;

		TopButtonChannelOrPlaybackContextMenu _TopButtonMenu;

		public EpgListButtonsAndSearchLayout(IButtonsAndSearchLayoutOwner o, IGroup buttonsGroup, AppWindows.AppWindow wnd) : base(o, wnd, true, buttonsGroup)
		{
			_ClockModel = new ClockModel(wnd, buttonsGroup);
			// The divider is created for its place in buttonsGroup, and no reference to it is
			// kept; -1 is passed through unchanged.
			new HorizontalDivModel(buttonsGroup, -1);

			// Unlike the grid layout, search is created unconditionally here, with the last flag
			// true instead of false. Because `new` never yields null, the null checks below always
			// see a controller.
			_SearchTextPanelController = new SearchTextPanelController(buttonsGroup, _ButtonBaseParams, true, true);
			wnd.AppWindowSearchManager.CreatedButNotUsedSearchTextPanelController = _SearchTextPanelController;
			_SearchTextPanelController.Panel.GetButtons(_AllButtons);
			
			bool bSimple = true;
			_AllButtons.Add(_TopButtonEpgPanelNow = new TopButtonEpgPanelNow(buttonsGroup, _ButtonBaseParams, _SearchTextPanelController != null ? _SearchTextPanelController.Panel : null));
			if (bSimple)
				_AllButtons.Add(_TopButtonEpgTimelineToggle = new TopButtonEpgTimelineToggle(buttonsGroup, _ButtonBaseParams));
			_AllButtons.Add(_TopButtonEpgPanelToTV = new TopButtonEpgPanelToTV(buttonsGroup, _ButtonBaseParams));
			if (bSimple)
				_AllButtons.Add(_TopButtonEpgSwitchDescription = new TopButtonEpgSwitchDescription(buttonsGroup, _ButtonBaseParams));

			_AllButtons.Add(_TopButtonMenu = new TopButtonChannelOrPlaybackContextMenu(buttonsGroup, _ButtonBaseParams, TopButtonMenuBase.EContextMenuPlace.RightSide));
			if (_SearchTextPanelController != null && _SearchTextPanelController.Panel.SearchButton != null)
				_AllButtons.Add(_SearchTextPanelController.Panel.SearchButton);

			// The list layout passes true, where the grid layout passes false.
			AfterCreate(true);
		}


		protected override void GetImportantButtonsForWidthCheck(List<ITopPanelItem> items)
		{
			// The clock is listed before the menu as an important item.
			items.Add(_ClockModel);
			items.Add(_TopButtonMenu);
		}

		protected override void GetButtonsForWidthCheck(List<ITopPanelItem> items)
		{
			// check from end:
			items.Add(_TopButtonEpgPanelToTV);
			items.Add(_TopButtonEpgTimelineToggle);
			items.Add(_TopButtonEpgSwitchDescription);
			items.Add(_TopButtonEpgPanelNow);
			items.Add(_TopButtonEpgPanelToTV);
		}
	}
}
