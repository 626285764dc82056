using BaseEngine;
using BaseTypes;

namespace CPC.Engines.MultiChannel
{
    /// <summary>
    /// A page of the video area that shows one or more graphs (UI side).
    /// </summary>
    public interface IBaseVideoWindow
    {
        bool IBaseVideoWindow_SelectGraphOnPage(GraphID graph);
        bool IBaseVideoWindow_UpdateCaptionIfPresent(GraphID graph, string caption);
        bool IBaseVideoWindow_RemoveGraphIfNeed(GraphID graph);
        void IBaseVideoWindow_NotEngineModes_OnSetChannel(GraphID graph, Channel ch);
    }

    /// <summary> the page with the graphs that record in the background </summary>
    public interface IBackgroundRecordPage : IBaseVideoWindow
    {
        void AddGraph(GraphDescription descr);
    }

    /// <summary> the page with the picture-in-picture panels </summary>
    public interface IPipPanelsPage : IBaseVideoWindow
    {
        void AddGraph(GraphDescription descr, GraphID wnd);
        void AddGraphs(object list);
    }

    /// <summary> a page that shows one channel </summary>
    public interface IVideoPage : IBaseVideoWindow
    {
    }
}
