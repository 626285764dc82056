/*
 * Voice button that is enabled only in search mode when voice input is possible. A click asks the
 * voice manager to start speech-to-text for this panel.
 */
using UIC.UIElementModels.TopButtons;

namespace UIC.UIElementModels.SearchPanel
{
    // Starts voice input in search mode.
    public class TopButtonSearchVoice : TopButtonBase
    {
        private SearchTextPanelModel2 _Panel;

        public TopButtonSearchVoice(IGroup group, TopButtonsParams prms, SearchTextPanelModel2 panel)
            : base(group, prms)
        {
            _Panel = panel;
        }

        public override string GetImageName()
        {
            return "menu_voice";
        }

        public override string GetToolTipText()
        {
            return CPC.Loc.g.GetString("Voice search");
        }

        public override void OnClick()
        {
            Managers.VoiceManager._m.RequestVoiceToText(_Panel);
        }

        public override void OnUpdateVisible(LeftSide.ELeftSideMode p, RightSide.ERightSideMode vmp)
        {
            // IsPossible is checked on every visibility update, so the button shows only while
            // voice input is possible at that moment.
            _bEnabled = _Panel.IsSearchMode && Managers.VoiceManager.IsPossible();
        }
    }
}
