/*
 * Contract for views that show a VodNode list. It has lifecycle hooks around panel init, requests
 * and destruction. It also applies a list with a selected index and gives index-based focus and
 * item access.
 */
using System.Collections.Generic;
using VOD;

namespace UIC.UIElementModels
{
    public interface IVodCollectionModelView
    {
        void IVodCollectionModelView_BeforeDestroy();
        void IVodCollectionModelView_AfterInitPanel();
        void IVodCollectionModelView_BeforeRequest(bool beforeNewChannels);

        void IVodCollectionModelView_ApplyList(bool isFirst, List<VodNode> list, int selectedIndex);

        int IVodCollectionModelView_GetCount();
        void IVodCollectionModelView_SetFocusItem(int index);
        int IVodCollectionModelView_GetFocusIndex();

        void IVodCollectionModelView_RequestFucus();

        VodNode IVodCollectionModelView_GetItem(int index);
        
    }
}
