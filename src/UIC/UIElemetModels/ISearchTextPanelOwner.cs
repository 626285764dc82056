/*
 * Callbacks a search text panel sends to its owner: enter, menu, text change, focus, and whether a
 * search button is needed.
 */
using UIC.Helpers;

namespace UIC.UIElemetModels
{
    public interface ISearchTextPanelOwner
    {

        void ISearchTextPanelOwner_OnEnterKey(string txt);
        void ISearchTextPanelOwner_OnMenu();
        void ISearchTextPanelOwner_OnTextChanged(string txt);
        /// <summary>
        /// The handled flag is passed by ref, so the owner can set it for the caller.
        /// </summary>
        void ISearchTextPanelOwner_OnKeyPress(UICKeyEventArgs UicArgs, ref bool handled);
        void ISearchTextPanelOwner_OnTextBoxPanelFocus();

        bool ISearchTextPanelOwner_IsNeedSearchButton();
    }
}
