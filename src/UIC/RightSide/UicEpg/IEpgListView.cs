/*
 * View contract for an EPG list. It exposes its platform view object, connects a toolbar to key
 * events and a focus callback, and refreshes rows for normal or search results. It also selects a
 * row by index with an ensure-visible mode, toggles descriptions and takes focus.
 */
using UIC.Helpers;
using static UIC.UIElementModels.BaseListKeyImp;

namespace UIC.RightSide.UicEpg
{
    public interface IEpgListView
    {
        object GetViewObject();
        void InitToolbar(IUIKeyEvent keyEvents, NoPCL.SimpleEventHandler focusOnToolbar);
        void OnBeforeDestroyView();
        void RefreshList(bool isSearch);
        bool SetSelectedItem(int index, EEnsureVisibleMode evm);
        void UpdateShowDescription2(bool isNeedDescription);
        IBaseListKeyImpOwner GetBaseListKeyImpOwnerOrNull();
        bool IsSupportEmptyNode();
        void DoRequestFocus();
    }
}
