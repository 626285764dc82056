/*
 * Player implementation for the mode where the engine renders video itself. Surface, volume and
 * pause calls go straight to the engine platform API for the stored graph, and several hooks are
 * empty. PlayUrl only acts after media player mode has been used: a stop (null URL) then rebuilds
 * the graph's surface on the UI thread and hands it back to the engine.
 */
using BaseEngine;
using BaseTypes;
using BaseEngineCP;

namespace UIC.Engines.ProgEngine.UIPlayerForProgEngine
{
    public class InEngine : IEnginePlusImpBase
    {
        CPC.Engines.ProgEngine.IEnginePlatformApi _EnginePlatformApi;
        /// <summary>
        /// Shared by all instances; the MediaPlayerPlus constructor sets it, so a later stop in
        /// this mode restores the engine's surface.
        /// </summary>
        public static bool bNeedStopChannelAfterMPPMode;
        CPC.Engines.ProgEngine.MeldaTraGraph _MeldaTraGraph;

        public InEngine(CPC.Engines.ProgEngine.MeldaTraGraph graph, CPC.Engines.ProgEngine.IEnginePlatformApi api)
        {
            this._EnginePlatformApi = api;
            _MeldaTraGraph = graph;
        }

        public bool IsPipSupported()
        {
            // Picture-in-picture is reported as supported in this mode, unlike in MediaPlayerPlus.
            return true;
        }

        public EUIPlayerType GetUIPlayerType()
        {
            return EUIPlayerType.InEngine;
        }

        public void BeforeSetChannel(int lastSetChannelID, Channel ch)
        {
            
        }

        public void PlayUrl(int setChannelID, string url, bool froceStop)
        {
            CPC.Engines.Log.g_EngineLog.WriteLine("UIPlayURL in InEngine mode");
            // A non-null URL does nothing here apart from the log line.
            if (url == null && bNeedStopChannelAfterMPPMode)
            {
                CPC.CpcApi.Owner.Threads_AlwaysAsyncUIRun(()=> 
                {
                    if (_MeldaTraGraph != null)
                    {
                        CPC.Engines.Main.DoRequestRecreateOfSurface(_MeldaTraGraph.ID);
                        MySurfaceWrapper surface = CPC.Engines.Main.RequestSendOfSurface(_MeldaTraGraph.ID);
                        if (surface != null)
                            _EnginePlatformApi.EnAPI_Graph_SetSurfaceOrParentWnd(_MeldaTraGraph.ID, surface, "PlayURL");
                    }
                });
            }
        }

        public void SetSurface(MySurfaceWrapper surface, string debugStr)
        {
            _EnginePlatformApi.EnAPI_Graph_SetSurfaceOrParentWnd(_MeldaTraGraph.ID, surface, debugStr);
        }

        public void Engine_SetVolume(float volumeLog, float volumeLine)
        {
            // Only the linear volume is used, scaled to an integer percent and truncated: 0.555
            // becomes 55.
            _EnginePlatformApi.EnAPI_SetVolume_loc((int)((volumeLine) * 100));
        }

        public bool Engine_Pause(GraphID id)
        {
            return _EnginePlatformApi.EnAPI_Graph_Pause(id);
        }

        public IEqualizerImplementation Engine_GetEqualizer(bool force, out bool isPossibleNow, IEqualizerImplementation engineApi)
        {
            CPC.Engines.ProgEngine.IEnginePlatformApi.EAPState state = _EnginePlatformApi.EnAPI_AP_IsPressent();
            // Present allows the equalizer now and returns engineApi; None returns null; any other
            // state returns engineApi with isPossibleNow false.
            isPossibleNow = state == CPC.Engines.ProgEngine.IEnginePlatformApi.EAPState.Present;
            return state == CPC.Engines.ProgEngine.IEnginePlatformApi.EAPState.None ? null : engineApi;
        }

        public void Destroy()
        {
        }

        public void Engine_StopBeforUseTimeShift()
        {
        }

        public void SetBufferingStateIfNeed(bool buffering)
        {

        }

        public void SetVideoPanelInterface(IVideoPanelOfPlayer ipi)
        {

        }
    }
}
