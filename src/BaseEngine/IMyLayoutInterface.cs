/*
 * Layout contract for a video view: position and zoom, the surface events receiver, teardown, an
 * OpenGL query and re-sending the current surface.
 */
namespace BaseEngine
{
    public interface IMyLayoutInterface
    {
        void MyLayout2(int l, int t, int r, int b, float zoom, bool forceUpdate, bool needToForegroundInWPF, int shiftX, int shiftY);
        void SetMySurfaceEventsReceiver(IMySurfaceEvents receiver);

        IMySurfaceEvents GetMySurfaceEventsReceiver();
        void BeforeDestroy();
        bool IsOpenGLSurface();

        MySurfaceWrapper ResendOfSurface();

    }
}
