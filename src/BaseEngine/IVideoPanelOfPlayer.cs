/*
 * Contract for a video panel that a graph attaches to: connect with a surface events receiver,
 * disconnect, request surface recreate or resend, and add or remove views.
 */
namespace BaseEngine
{
    public interface IVideoPanelOfPlayer
    {
        void IVideoPanelOfPlayer_OnPlayerEngineConnect(IMySurfaceEvents receiver);
        void IVideoPanelOfPlayer_OnPlayerEngineDisconnect();
        void IVideoPanelOfPlayer_RequestRecreateOfSurface();
        MySurfaceWrapper IVideoPanelOfPlayer_RequestResendOfSurface();
        void IVideoPanelOfPlayer_OnPlayerEngineConnect_AddView(object formsView, IMyLayoutInterface api);
        void IVideoPanelOfPlayer_OnPlayerEngineDisconnect_RemoveView(object formsView);
    }
}
