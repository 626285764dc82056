/*
 * Builds the toolbar above the VOD list. It creates a caption controller and fills _AllButtons in
 * this order: the update indicator, the search panel's own buttons, VOD info, EPG-to-TV and the
 * channel-list context menu. The search panel controller is also handed to the window's search
 * manager as created but not yet used. The width-check overrides put the context-menu button in
 * the important list and the info, EPG and indicator buttons in the ordinary list.
 */
using System.Collections.Generic;

using UIC.RightSide.UicEpg;

namespace UIC.RightSide.UicVOD
{
    public class VodLeftSideCaptionLayout : Layouts.ToolBarLayoutBase
    {
        TopButtonVodInfo _TopButtonVodInfo;
        TopButtonEpgPanelToTV _TopButtonEpgPanelToTV;
        TopButtonVodUpdateIndicator _TopButtonVodUpdateIndicator;
        UIElementModels.TopButtons.TopButtonChannelListContextMenu _TopButtonChannelListContextMenu;

        public VodLeftSideCaptionLayout(IButtonsAndSearchLayoutOwner o, UIElementModels.IGroup buttonsGroup, AppWindows.AppWindow wnd) : base(o, wnd, true, buttonsGroup)
        {
            _CaptionController = new Layouts.ToolBarLayoutCaptionModelController(buttonsGroup, wnd);

            _AllButtons.Add(_TopButtonVodUpdateIndicator = new TopButtonVodUpdateIndicator(buttonsGroup, this._ButtonBaseParams));
            _SearchTextPanelController = new ChannelList.Search.SearchTextPanelController(buttonsGroup, this._ButtonBaseParams, false, true);
            // The search panel appends its buttons to _AllButtons here, between the indicator and
            // the info button.
            _SearchTextPanelController.Panel.GetButtons(_AllButtons);
            wnd.AppWindowSearchManager.CreatedButNotUsedSearchTextPanelController = _SearchTextPanelController;

            _AllButtons.Add(_TopButtonVodInfo = new TopButtonVodInfo(buttonsGroup, this._ButtonBaseParams));
            _AllButtons.Add(_TopButtonEpgPanelToTV = new TopButtonEpgPanelToTV(buttonsGroup, this._ButtonBaseParams));
            _AllButtons.Add(_TopButtonChannelListContextMenu = new UIElementModels.TopButtons.TopButtonChannelListContextMenu(buttonsGroup, this._ButtonBaseParams));

            // Runs only after every button and controller has been created and added.
            AfterCreate();
        }

        public override void OnDestroy()
        {
            // No cleanup of its own beyond the base class.
            base.OnDestroy();
        }

        protected override void GetImportantButtonsForWidthCheck(List<UIElementModels.TopButtons.ITopPanelItem> items)
        {
            items.Add(_TopButtonChannelListContextMenu);            
        }

        protected override void GetButtonsForWidthCheck(List<UIElementModels.TopButtons.ITopPanelItem> items)
        {
            items.Add(_TopButtonVodInfo);
            items.Add(_TopButtonEpgPanelToTV);
            items.Add(_TopButtonVodUpdateIndicator);
        }
    }
}
