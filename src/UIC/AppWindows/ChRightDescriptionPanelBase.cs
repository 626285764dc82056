/*
 * Declares what a right-hand channel description panel must offer: a visibility query, hiding,
 * refreshing from a channel with its EPG data and channel-list node, and taking focus.
 */
using UIC.Managers;
using NoPCL;

using UIC.UIElementModels;
using UIC.Actions;
using UIC.AppWindows;

using CPC;

namespace UIC.AppWindows
{
    public abstract class ChRightDescriptionPanelBase
    {
        public abstract bool IsVisible();
        public abstract void Hide();

        public abstract void Update(BaseTypes.Channel ch, EPG.Data.EpgChannel epgChannel, ChList.Node chnode);
        public abstract void RequestFocus();

    }
}
