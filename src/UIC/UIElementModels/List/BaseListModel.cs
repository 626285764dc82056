using UIC.Helpers;

namespace UIC.UIElementModels.List
{
    /// <summary>
    /// Base of the list models (channel list, guide list): owner window, row state and click handling.
    /// </summary>
    public abstract class BaseListModel
    {
        public AppWindows.AppWindow OwnerAppWindow;
        public ListStateAndBackground ListStateAndBackground = new ListStateAndBackground();

        public abstract void Click(ListItemBaseModel item, EClickSource eClickSource);

        public virtual bool OnKeyPress(UICKeyEventArgs args)
        {
            return false;
        }

        internal virtual void OnRightTapped(ListItemBaseModel item)
        {
        }
    }
}
