/*
 * Callback contract that receives the newly selected channel node, together with a before_close
 * flag.
 */
using ChList;

namespace UIC.DialogPanels.ChListDlgPanels.ChannelProperies
{
    public interface IOnChangeSelectedChannel
    {
        void OnChangeSelectedChannel(Node selected, bool before_close);
    }
}
