/*
 * Owner of a left-side popup base page; the page calls it to close itself.
 */
using ChList;

namespace UIC.PopupDialogs
{
    public interface IPopupLeftSideBasePageOwner
    {
        void IPopupLeftSideBasePageOwner_Close();
    }
}
