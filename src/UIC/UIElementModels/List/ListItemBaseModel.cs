/*
 * Row model that raises PropertyChanged for bound views and forwards clicks to a receiver.
 * ListStateAndBackground calls UpdateBackgroundColor on rows whose selected, marked or pressed
 * state changed, and that call only raises a BackgroundColor change for the view to read again.
 */
using System.ComponentModel;

namespace UIC.UIElementModels.List
{
    /// <summary>
    /// One row of a list; views bind to its properties and repaint on PropertyChanged.
    /// </summary>
    public class ListItemBaseModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected ListStateAndBackground _Owner;
        protected IListItemBaseModelClickReceiver _ClickReceiver;

        public ListItemBaseModel(ListStateAndBackground owner, IListItemBaseModelClickReceiver clickReceiver)
        {
            _Owner = owner;
            _ClickReceiver = clickReceiver;
        }

        public void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(name));
        }

        // Called by the view when the row is clicked.
        public void OnClick(EClickSource eClickSource)
        {
            // A row built with a null receiver ignores clicks.
            if (_ClickReceiver != null) _ClickReceiver.OnItemClickFromItem(this, eClickSource);
        }

        public virtual string GetTextForWidth()
        {
            return "";
        }

        public virtual bool IsSame(ListItemBaseModel p)
        {
            // Default is reference identity; an override can compare content instead.
            return this == p;
        }

        public virtual void UpdateBackgroundColor()
        {
            OnPropertyChanged("BackgroundColor");
        }

        public virtual bool IsGroupHeaderOrFakeItem()
        {
            return false;
        }
    }
}
