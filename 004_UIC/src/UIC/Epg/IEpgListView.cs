using BaseTypes;
using CPC.Customization;
using CPC.CustomUI.CommonData;
using UIC.AppWindows;
using UIC.Schedule;
using UIC.Services.EpgNotificationsService;
using static UIC.UIElementModels.ListHC.ListItemGroupModelAdapter;
using UIC.UIElementModels;
using UIC.UIElementModels.BaseListKeyImp;
using UIC.UIElementModels.List;
using UIC.UIElementModels.ListHC;
using UIC.UIElementModels.TopButtons;
using UIC.UIElementModels.RAM;
using UIC.Helpers;

namespace UIC.Epg
{
    /// <summary>
    /// A view that shows the EPG list; the model drives selection, refresh and the description
    /// through it.
    /// </summary>
    public interface IEpgListView
    {
        object GetViewObject();
        void InitToolbar(IUIKeyEvent keyEvents, NoPCL.SimpleEventHandler focusOnToolbar);
        void OnBeforeDestroyView();
        void RefreshList(bool isSearch);
        /// <summary>
        /// The return value reports whether the index could be selected.
        /// </summary>
        bool SetSelectedItem(int index, EEnsureVisibleMode evm);
        void UpdateShowDescription2(bool isNeedDescription);
        /// <summary>
        /// May return null when the view has no keyboard list handling.
        /// </summary>
        IBaseListKeyImpOwner GetBaseListKeyImpOwnerOrNull();
        bool IsSupportEmptyNode();
        void DoRequestFocus();
    }
}
