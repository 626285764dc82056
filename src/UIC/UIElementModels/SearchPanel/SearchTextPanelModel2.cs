/*
 * Holds the search line's text box model and its buttons, and switches them between normal and
 * search mode. SetMode stores the mode, updates the text box, then makes each button recompute and
 * apply its visibility; the buttons read IsSearchMode back from this object while doing so. Voice
 * input reaches the text box through SetVoiceSearchModeForTextBox and OnVoiceRecognizedText.
 */
using System.Collections.Generic;
using UIC.ChannelList.Search;
using UIC.Managers;
using UIC.UIElementModels.TopButtons;

namespace UIC.UIElementModels.SearchPanel
{
    /// <summary>
    /// Search line of a tool bar: the text box and its Search, Voice and Clear/Close buttons.
    /// The text box and the Voice/Clear buttons show only in search mode.
    /// </summary>
    public class SearchTextPanelModel2
    {
        public SearchTextModel SearchText;
        public TopButtonBase SearchButton;
        public TopButtonBase VoiceButton;
        public TopButtonBase ClearOrCloseButton;
        // Search filters the list in place instead of jumping to the found item.
        public bool bFilterItemByTextMode;

        /// <summary>
        /// Lets the buttons reach the searching implementation and BackPressed.
        /// </summary>
        public readonly ChannelList.Search.SearchTextPanelController SearchController;
        private bool _bSearchMode;
        /// <summary>
        /// Extra Search buttons for the OSD tool bar. They follow SetMode like the main buttons,
        /// but only GetOsdButtons returns them.
        /// </summary>
        private List<TopButtonBase> _OsdButtons = new List<TopButtonBase>();

        public SearchTextPanelModel2(IGroup group, TopButtonsParams buttonsParams, bool bStretchHorizontally, ChannelList.Search.SearchTextPanelController owner, bool filterMode)
        {
            SearchController = owner;
            bFilterItemByTextMode = filterMode;
            SearchText = new SearchTextModel(group, this, buttonsParams.OwnerAppWindow);
            VoiceButton = new TopButtonSearchVoice(group, buttonsParams, this);
            ClearOrCloseButton = new TopButtonSearchClear(group, buttonsParams, this);
            SearchButton = new TopButtonSearch(group, buttonsParams, this);
        }

        public bool IsSearchMode
        {
            get { return _bSearchMode; }
        }

        public void SetMode(bool searchMode)
        {
            // The flag must be set before the buttons update, because their OnUpdateVisible reads
            // IsSearchMode.
            _bSearchMode = searchMode;
            SearchText.EnableSearchMode(searchMode);
            UpdateButtons(VoiceButton);
            UpdateButtons(ClearOrCloseButton);
            UpdateButtons(SearchButton);
            foreach (TopButtonBase b in _OsdButtons) UpdateButtons(b);
        }

        private void UpdateButtons(TopButtonBase b)
        {
            AppWindows.AppWindow w = SearchText.OwnerAppWindow;
            // Each button first works out whether it is enabled from the current menu and video
            // panel modes, then ApplyVisible shows or hides it.
            b.OnUpdateVisible(w.IUIMainApi_GetMenuMode(), w.IUIMainApi_VideoPanel_GetMode());
            b.ApplyVisible();
        }

        public void GetButtons(List<ITopPanelItem> list)
        {
            list.Add(VoiceButton);
            list.Add(ClearOrCloseButton);
            list.Add(SearchButton);
        }

        // A second Search button for the OSD tool bar.
        public void CreateOsdInstanceButtons(IGroup group, TopButtonsParams buttonsParams)
        {
            // Each call adds one more button, so calling it twice leaves two OSD Search buttons.
            _OsdButtons.Add(new TopButtonSearch(group, buttonsParams, this));
        }

        public void GetOsdButtons(List<ITopPanelItem> list)
        {
            list.AddRange(_OsdButtons);
        }

        public void SetVoiceSearchModeForTextBox(bool listening)
        {
            // While listening, the box shows a prompt; when listening stops, the text is emptied.
            if (listening) SearchText.SetMessage(CPC.Loc.g.GetString("Speak now"));
            else SearchText.Text = "";
        }

        public void OnVoiceRecognizedText(VoiceManager.ERecognizedResult result, string text)
        {
            // Intermediate and Final results both replace the whole text, so each later result
            // overwrites the partial text. Errors leave the text unchanged.
            if (result == VoiceManager.ERecognizedResult.Error) return;
            SearchText.Text = text;
            SearchText.ResetSelectionAndCursorToEnd();
        }
    }
}
