/*
 * Builds the toolbar for the EPG grid view: a caption controller, an optional search panel whose
 * own buttons go into _AllButtons first, then the Now, timeline toggle, back-to-TV, description
 * switch and context menu buttons, and finally the search button. All buttons share buttonsGroup
 * and _ButtonBaseParams from the base class. The two width-check overrides give the base class the
 * menu as the important item and four other buttons as candidates.
 */
using CPC;
using System.Collections.Generic;
using System.Linq;
using UIC.Actions;
using UIC.ChannelList.Search;
using UIC.Layouts;
using UIC.LeftSide;
using UIC.UIElementModels;
using UIC.UIElementModels.TopButtons;
using UIC.UIElementModels.TopPanel;

namespace UIC.RightSide.UicEpg
{
	public class EpgGridButtonsAndSearchLayout : ToolBarLayoutBase
	{
		TopButtonEpgPanelToTV _TopButtonEpgPanelToTV;
		TopButtonEpgTimelineToggle _TopButtonEpgTimelineToggle;
		TopButtonEpgSwitchDescription _TopButtonEpgSwitchDescription;
		TopButtonEpgPanelNow _TopButtonEpgPanelNow;
		TopButtonChannelOrPlaybackContextMenu _TopButtonMenu;

		public EpgGridButtonsAndSearchLayout(IButtonsAndSearchLayoutOwner o, IGroup buttonsGroup, IGroup captionGroup, AppWindows.AppWindow wnd) : base(o, wnd, true, buttonsGroup)
		{
			_CaptionController = new ToolBarLayoutCaptionModelController(captionGroup, wnd);
			// The flag is false when the same group is passed for both captions and buttons.
			_CaptionController.bNotSameGroup = captionGroup != buttonsGroup;
			// The search panel exists only when customization allows grid search; otherwise
			// _SearchTextPanelController is not assigned here, which is why the later uses check
			// it for null.
			if (CPC.Customization.GlobalUI.IsEpgGridSearchPossible)
			{
				_SearchTextPanelController = new SearchTextPanelController(buttonsGroup, _ButtonBaseParams, true, false);
				// Registers the new controller with the window's search manager as created but not
				// yet used.
				wnd.AppWindowSearchManager.CreatedButNotUsedSearchTextPanelController = _SearchTextPanelController;
				// The panel's buttons are added to _AllButtons before any toolbar button, so they
				// come first in the list.
				_SearchTextPanelController.Panel.GetButtons(_AllButtons);
			}

			bool bSimple = true;
			// The Now button gets the search panel, or null when grid search is off.
			_AllButtons.Add(_TopButtonEpgPanelNow = new TopButtonEpgPanelNow(buttonsGroup, _ButtonBaseParams, _SearchTextPanelController != null ? _SearchTextPanelController.Panel : null));
			if (bSimple)
				_AllButtons.Add(_TopButtonEpgTimelineToggle = new TopButtonEpgTimelineToggle(buttonsGroup, _ButtonBaseParams));
			_AllButtons.Add(_TopButtonEpgPanelToTV = new TopButtonEpgPanelToTV(buttonsGroup, _ButtonBaseParams));
			if (bSimple)
				_AllButtons.Add(_TopButtonEpgSwitchDescription = new TopButtonEpgSwitchDescription(buttonsGroup, _ButtonBaseParams));

			_AllButtons.Add(_TopButtonMenu = new TopButtonChannelOrPlaybackContextMenu(buttonsGroup, _ButtonBaseParams, TopButtonMenuBase.EContextMenuPlace.RightSide));
			// The search button is appended after the menu, and only when the panel exposes one.
			if (_SearchTextPanelController != null && _SearchTextPanelController.Panel.SearchButton != null)
				_AllButtons.Add(_SearchTextPanelController.Panel.SearchButton);

			// This layout passes false here, while the list layout passes true.
			AfterCreate(false);
		}


		protected override void GetImportantButtonsForWidthCheck(List<ITopPanelItem> items)
		{
			// Only the context menu is given as important in the grid view.
			items.Add(_TopButtonMenu);
		}

		protected override void GetButtonsForWidthCheck(List<ITopPanelItem> items)
		{
			// check from end:
			items.Add(_TopButtonEpgPanelToTV);
			items.Add(_TopButtonEpgTimelineToggle);
			items.Add(_TopButtonEpgSwitchDescription);
			items.Add(_TopButtonEpgPanelNow);
		}
	}
}
