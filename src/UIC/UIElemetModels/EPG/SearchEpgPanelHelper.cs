/*
 * Builds the EPG screen's top bar: a search text panel followed by three fixed buttons, all
 * sharing one parameter set made from the caller's owner window. Create makes the controls once
 * and appends them to a list; AddTopPanelItems appends those same instances again to another list,
 * in the same order, without creating new ones.
 */
using System.Collections.Generic;
using UIC.UIElementModels;
using UIC.UIElementModels.TopButtons;
using UIC.Managers;
using UIC.UIElementModels.SearchPanel;
using UIC.UIElementModels.Keyboards;


namespace UIC.UIElemetModels.EPG
{
    public class SearchEpgPanelHelper
    {
        public SearchTextPanelController SearchTextPanel;
        TopButtonEpgPanelNow _TopButtonEpgPanelNow;
        TopButtonEpgSwitchDescription _TopButtonEpgSwitchDescription;
        TopButtonEpgTimelineToggle _TopButtonEpgTimelineToggle;


        public void Create( List<ITopPanelItem> topButtons,  IGroup buttonsGroup, TopButtonsParams btnParams,
            ISearchTextPanelOwner epgListPanel, bool filterMode)
        {
            
            // Only the owner window is kept from the caller's parameters; the other two arguments
            // are fixed to null and false.
            var btnp_search = new TopButtonsParams(null, false, btnParams.OwnerAppWindow);

            SearchTextPanel = new SearchTextPanelController(buttonsGroup, btnp_search, false, filterMode);
            SearchTextPanel.SetOwner(epgListPanel);            
            // The on-screen keyboard is suppressed when input comes from a hardware keyboard.
            SearchTextPanel.Panel.SearchText.SetNotShowVirtualKeyboard (InputTypeManager.RcKeyboardMode == InputTypeManager.ETextInputType.HardwareKeyboard);
            SearchTextPanel.Panel.GetButtons (topButtons);

            // The "now" button is given the search panel, while the other two buttons are not.
            topButtons.Add(_TopButtonEpgPanelNow = new TopButtonEpgPanelNow(buttonsGroup, btnp_search, SearchTextPanel.Panel));
            topButtons.Add(_TopButtonEpgSwitchDescription = new TopButtonEpgSwitchDescription(buttonsGroup, btnp_search));
            topButtons.Add(_TopButtonEpgTimelineToggle = new TopButtonEpgTimelineToggle(buttonsGroup, btnp_search));

        }

        /// <summary>
        /// Requires Create to have run first.
        /// </summary>
        public void AddTopPanelItems (List<ITopPanelItem> items)
        {
            SearchTextPanel.Panel.GetButtons (items);
            items.Add(_TopButtonEpgPanelNow);
            items.Add(_TopButtonEpgSwitchDescription);
            items.Add(_TopButtonEpgTimelineToggle);
        }
        
    }
}
