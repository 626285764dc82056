/*
 * Owner of a channel list model; it supplies the key handling implementation and receives item
 * clicks with their click source.
 */
using static UIC.UIElementModels.BaseListKeyImp;
using UIC.UIElementModels.List;

namespace UIC.UIElementModels
{
    public interface IChannelListModelOwner
    {
        BaseListKeyImp GetBaseListKeyImp();
        void OnClick(ListItemBaseModel item, EClickSource eClickSource);
    }
}
