/*
 * Creates one multi-video page through the channel manager on the first AddGraph call and adds
 * each graph to it. The constructor flag decides whether that page is a background-record page or
 * a PiP panels page. Additions and removals are also reported to the optional OnAddGraph and
 * OnRemoveGraph callbacks. When the page reports its own removal, the reference is cleared, so the
 * next AddGraph builds a new page.
 */
using BaseEngine;
using BaseTypes;
namespace UIC.MultiChannel
{
    using CPC.Engines;
    using static CPC.Loc;
    using CPC.Customization;
    using UIC.ChannelList;
    using UIC.DialogPanels;
    using UIC.Engines;
    using UIC.Helpers;
    using static UIC.PlatformDepended.API;
    using UIC.UIElementModels;
    using UIC.UIElementModels.List;

    public class MultiVideoWindowPageOwner
    {
        private MultiChannelManagerBase _MultiChannelManager;
        public delegate void OnAddGraphHandler(BaseEngine.GraphDescription descr);
        public OnAddGraphHandler OnAddGraph = null;
        public delegate void OnRemoveGraphHandler(BaseEngine.GraphID graphID);
        public OnRemoveGraphHandler OnRemoveGraph = null;
        public IMultiVideoWindowPage MultiVideoWindowPage
        {
            get { return _IMultiVideoWindowPage; }
        }
        private IMultiVideoWindowPage _IMultiVideoWindowPage = null;
        private bool _bBackgroundRecordMode;
        public MultiVideoWindowPageOwner(MultiChannelManagerBase cr, bool bBackgroundRecordMode)
        {
            this._MultiChannelManager = cr;
            this._bBackgroundRecordMode = bBackgroundRecordMode;
        }
        public void AddGraph(BaseEngine.GraphDescription descr)
        {
            // Creation is tried again on each call while the reference is null, so a creator that
            // returns null is retried next time.
            if (this._IMultiVideoWindowPage == null)
            {
                this._IMultiVideoWindowPage = this._bBackgroundRecordMode ? _MultiChannelManager.IMultiChannelCreator_CreateBackgroundRecordPage(this._MultiChannelManager, this):
                    _MultiChannelManager.IMultiChannelCreator_CreatePipPanelsPage(this._MultiChannelManager, this);
            }
            // The callback runs before the page gets the graph, and it runs even when descr is
            // null.
            if (this.OnAddGraph != null) this.OnAddGraph(descr);
            if (this._IMultiVideoWindowPage != null)
            {
                if (descr != null) {
                    this._IMultiVideoWindowPage.AddGraph(descr);
                }
            }
        }

        public void RemoveGraph(BaseEngine.GraphID graphID)
        {
            // Only the callback is told; the page itself gets no removal call from here.
            if (this.OnRemoveGraph != null) this.OnRemoveGraph(graphID);
        }

        public void OnRemovePage(IMultiVideoWindowPage b)
        {
            // Only the page currently held is forgotten, so a late removal notice from an earlier
            // page leaves a newer one in place.
            if (b == this._IMultiVideoWindowPage)
            {
                CPC.UILog.Log("VP: IMultiVideoWindowPage removed");
                this._IMultiVideoWindowPage = null;
            }
        }
    }
}
