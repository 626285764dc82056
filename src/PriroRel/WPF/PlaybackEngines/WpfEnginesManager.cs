/*
 * Builds a playback engine for a graph from the requested engine type, and maps an engine setting
 * to its display caption. Creation handles only the media player and CP types and returns null for
 * any other type.
 */
using BaseEngine;
using BaseEngineCP;
using CPC.Engines;
using CPC.Engines.Settings.UI;
using CPC.Engines.CPCProgEngine;
using CPC.Engines.Settings;
using PriroRel.WPF.PlaybackEngines.MP;

namespace PriroRel.WPF.PlaybackEngines
{
    class WpfEnginesManager
    {
        public static IBaseEngine CreatePlaybackEngine(GraphID graphID, EPlaybackEngineType way, ref string error)
        {
            Log.WriteLine("CreatePlaybackEngine " + way);
            // Cleared before the switch, so it is reset even when no engine is returned.
            PlaybackEnginesManager._bBackAfterExternalPlayer = false;
            switch (way)
            {
                case EPlaybackEngineType.MediaPlayer:
                    {
                        return new WpfMediaPlayerEngine(graphID);
                    }
                case EPlaybackEngineType.CP:
                    {
                        var eng = new ProgDvbEngineCPC(graphID, out var bOk, ref error, way == EPlaybackEngineType.Examination, EngineWrapper.ProgEngine.EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi);
                        // A failed CP construction is reported through bOk and yields null; error
                        // is handed to the constructor by reference.
                        return bOk ? (IBaseEngine)eng : null;
                    }
            }
            return null;
        }
        public static string GetModeCaption(EnginesSettings.EEngine m)
        {
            switch (m)
            {
                case EnginesSettings.EEngine.MovePlayer:
                    return "MovePlayer";
                case EnginesSettings.EEngine.DvbEngine:
                    return EngineWrapper.ProgEngine.ProgDvbEngine.ProgDVBEngineName;
            }
            // Any engine setting other than the two listed gets an empty caption.
            return ("");
        }

    }
}
