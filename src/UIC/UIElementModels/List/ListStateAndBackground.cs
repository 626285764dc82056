/*
 * Tracks one selected, one marked and one pressed row per list. Each setter keeps the old row,
 * stores the new one and repaints both, so the old row loses its highlight and the new one gains
 * it.
 */
namespace UIC.UIElementModels.List
{
    /// <summary>
    /// Selected, marked and pressed row of one list; a change repaints the rows concerned.
    /// </summary>
    public class ListStateAndBackground
    {
        public delegate void ItemSelectHandler(ListItemBaseModel item);
        public event ItemSelectHandler ItemSelected;

        public ListItemBaseModel SelectedItem { get; private set; }
        public ListItemBaseModel MarkedItem { get; private set; }
        public ListItemBaseModel PressedItem { get; private set; }

        // ItemSelected fires on a change, or always when force is set.
        public void OnSelect(ListItemBaseModel item, bool force)
        {
            ListItemBaseModel old = SelectedItem;
            // The same item without force does nothing: no repaint and no event.
            if (old == item && !force) return;
            SelectedItem = item;
            Repaint(old, item);
            if (ItemSelected != null) ItemSelected(item);
        }

        public void OnMarkedItem(ListItemBaseModel item, bool reset)
        {
            ListItemBaseModel old = MarkedItem;
            // reset clears the mark whatever item is passed.
            MarkedItem = reset ? null : item;
            Repaint(old, MarkedItem);
        }

        public void OnPressed(ListItemBaseModel item, bool repaint)
        {
            ListItemBaseModel old = PressedItem;
            PressedItem = item;
            // With repaint false the pressed row changes silently, and the backgrounds update only
            // on a later repaint.
            if (repaint) Repaint(old, item);
        }

        private static void Repaint(ListItemBaseModel a, ListItemBaseModel b)
        {
            if (a != null) a.UpdateBackgroundColor();
            // When b is the same row as a it is skipped, so a row that stays in place is repainted
            // once.
            if (b != null && b != a) b.UpdateBackgroundColor();
        }
    }
}
