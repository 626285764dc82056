using System.Collections.Generic;

namespace UIC.MultiChannel
{
    // A page that shows the video windows of several graphs (PiP panels, background records).
    public interface IMultiVideoWindowPage
    {
        void AddGraph(BaseEngine.GraphDescription descr);
        List<IBaseMultiChannelVideoWindow> GetVideoWindows();
        bool IMultiVideoWindowPage_SelectGraphOnPage(BaseEngine.GraphID current);
        bool IMultiVideoWindowPage_RemoveGraphIfNeed(BaseEngine.GraphID gr);
    }
}
