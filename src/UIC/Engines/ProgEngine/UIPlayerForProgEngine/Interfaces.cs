/*
 * Declares two contracts: one for a player engine implementation, which takes channel, URL
 * playback, surface, volume, pause and equalizer calls, and one for its owner, which accepts
 * network connection status and a buffering value.
 */
using UIC.Engines.ProgEngine.UIPlayerForProgEngine;

namespace UIC.Engines.ProgEngine.UIPlayerForProgEngine {
public interface IEnginePlusImpBase {
    EUIPlayerType GetUIPlayerType(); 
    void Destroy();

    bool IsPipSupported();
    void BeforeSetChannel(int lastSetChannelID, BaseTypes.Channel ch);
    void PlayUrl(int setChannelID, string url, bool froceStop);

    void SetSurface(BaseEngine.MySurfaceWrapper surface, string debugStr); 
    void Engine_SetVolume(float volumeLog, float volumeLine);

    bool Engine_Pause(BaseEngine.GraphID id); // return true when success
    void Engine_StopBeforUseTimeShift();
    /// <summary>
    /// Besides returning an equalizer, reports through isPossibleNow whether using it is possible
    /// right now.
    /// </summary>
    BaseEngine.IEqualizerImplementation Engine_GetEqualizer(bool force, out bool isPossibleNow, BaseEngine.IEqualizerImplementation engineApi);
    void SetBufferingStateIfNeed(bool buffering);
    void SetVideoPanelInterface(BaseEngine.IVideoPanelOfPlayer ipi);
}


public interface IEnginePlusImpOwner {
    void EnginePlusImpOwner_SetState(bool sameThread, BaseEngine.ENetworkConnectionStatus state, int buffering);
}
}
