/*
 * Builds the toolbar shown with the VOD list on the left side. It holds an update indicator, the
 * search panel's buttons, the VOD description toggle, TopButtonEpgPanelToTV and a channel-list
 * context-menu button, all added to the shared button list before AfterCreate runs. For width
 * checks, the base class gets the context-menu button as the important one and the other three as
 * ordinary ones. The search buttons take part in neither list.
 */
using System.Collections.Generic;

using UIC.ChannelList;
using UIC.ChannelList.Search;
using UIC.UIElementModels;
using UIC.UIElementModels.TopButtons;
using ExchangeHub;
using CPC.Customization;
using static UIC.PlatformDepended.API;
using UIC.AppWindows;
using UIC.Layouts;

using UIC.RightSide.UicEpg;
using TopButtonEpgPanelToTV = UIC.RightSide.UicEpg.TopButtonEpgPanelToTV;

namespace UIC.RightSide.UicVOD
{
    public class VodLeftSideCaptionLayout : UIC.Layouts.ToolBarLayoutBase
    {
        TopButtonVodInfo _TopButtonVodInfo = null;
        TopButtonEpgPanelToTV _TopButtonEpgPanelToTV = null;
        TopButtonVodUpdateIndicator _TopButtonVodUpdateIndicator = null;
        TopButtonChannelListContextMenu _TopButtonChannelListContextMenu = null;

        public VodLeftSideCaptionLayout(IButtonsAndSearchLayoutOwner o, IGroup buttonsGroup, AppWindow wnd)
            : base(o, wnd, true, buttonsGroup)
        {
            _CaptionController = new ToolBarLayoutCaptionModelController(buttonsGroup, wnd);

            // The order of the Add calls fixes the order in _AllButtons, so the update indicator
            // comes first and is followed by the search panel's buttons.
            _AllButtons.Add(_TopButtonVodUpdateIndicator = new TopButtonVodUpdateIndicator(buttonsGroup, _ButtonBaseParams));
            _SearchTextPanelController = new SearchTextPanelController(buttonsGroup, _ButtonBaseParams, false, true);
            _SearchTextPanelController.Panel.GetButtons(_AllButtons);
            // The same controller instance is also handed to the window's search manager, so the
            // layout and the manager refer to one object.
            wnd.AppWindowSearchManager.CreatedButNotUsedSearchTextPanelController = _SearchTextPanelController;

            _AllButtons.Add(_TopButtonVodInfo = new TopButtonVodInfo(buttonsGroup, _ButtonBaseParams));
            _AllButtons.Add(_TopButtonEpgPanelToTV = new TopButtonEpgPanelToTV(buttonsGroup, _ButtonBaseParams));
            _AllButtons.Add(_TopButtonChannelListContextMenu = new TopButtonChannelListContextMenu(buttonsGroup, _ButtonBaseParams));
            // Called last, once every button is in _AllButtons.
            AfterCreate(true);
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
        }

        protected override void GetImportantButtonsForWidthCheck(System.Collections.Generic.List<ITopPanelItem> items)
        {
            // Only the context-menu button counts as important; the description,
            // TopButtonEpgPanelToTV and indicator buttons are checked as ordinary buttons.
            items.Add(_TopButtonChannelListContextMenu);
        }

        protected override void GetButtonsForWidthCheck(System.Collections.Generic.List<ITopPanelItem> items)
        {
            items.Add(_TopButtonVodInfo);
            items.Add(_TopButtonEpgPanelToTV);
            items.Add(_TopButtonVodUpdateIndicator);
        }
    }
}
