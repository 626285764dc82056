/*
 * Surface lifecycle callbacks for init, format or size change, destroy and a possible first frame;
 * MeldaTraGraph implements them.
 */
namespace BaseEngine
{
    public interface IMySurfaceEvents
    {
        void ISourceEvents_Init(MySurfaceWrapper s, string dbg);
        bool ISourceEvents_IsRecreateSurfaceEveryTime();
        void ISourceEvents_Changed(MySurfaceWrapper s, int androidPixelFormat, int width, int height);
        void ISourceEvents_Destroy();
        void ISourceEvents_PossibleFirstFrame();
    }
}
