namespace UIC.UIElementModels.List
{
    // Gets the clicks on the rows of a list.
    public interface IListItemBaseModelClickReceiver
    {
        void OnItemClickFromItem(ListItemBaseModel item, EClickSource eClickSource);
    }
}
