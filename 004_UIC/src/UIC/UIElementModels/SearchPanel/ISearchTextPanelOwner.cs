namespace UIC.UIElementModels.SearchPanel
{
    /// <summary>
    /// Receives input from the search text panel.
    /// </summary>
    public interface ISearchTextPanelOwner
    {
        void ISearchTextPanelOwner_OnEnterKey(string txt);
        void ISearchTextPanelOwner_OnMenu();
        void ISearchTextPanelOwner_OnTextChanged(string txt);
        bool ISearchTextPanelOwner_IsNeedSearchButton();
    }
}
