/*
 * Declares the calls a platform engine's graph makes on its UI player: picture-in-picture support,
 * channel start and stop, surface and panel setup, volume, pause and equalizer lookup.
 */
using BaseTypes;

namespace BaseEngine
{
    /// <summary>
    /// The UI player a graph of the platform engine draws through.
    /// </summary>
    public interface IUIPlayerForProgEngineManager
    {
        bool IsPipSupported();
        void BeforeSetChannel(EChannelPlaybackModeTag mode, int setChannelID, Channel ch);
        void ChangePlaybackMode(int setChID, EChannelPlaybackModeTag mode);
        void OnStopChannel();
        void SetSurface(MySurfaceWrapper s, string debugStr);
        void SetVideoPanelInterface(IVideoPanelOfPlayer ipi);
        void SetVolume(float volumeLog, float volumeLine);
        bool Engine_Pause(GraphID id);
        void Engine_StopBeforUseTimeShift();
        /// <summary>
        /// Whether an equalizer is usable now comes back through isPossibleNow, apart from the
        /// returned object.
        /// </summary>
        IEqualizerImplementation Engine_GetEqualizer(bool force, out bool isPossibleNow, IEqualizerImplementation engineApi);
    }
}
