namespace UIC.UIElementModels.SearchPanel
{
#if DUPLICATE // built from src/UIC/UIElementModels/ISearchTextPanelOwner.cs (UIC.UIElementModels.ISearchTextPanelOwner)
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
#endif
}
