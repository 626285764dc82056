/*
 * Static helpers that switch the current audio or subtitle track on the current graph and apply
 * volume and mute settings to the engine.
 */
using BaseEngineCP;
using System.Windows.Forms;
using static CPC.Loc;
using BaseEngine;
using ProgDvbNet .Actions;

namespace ElmeVex.bc
  {
  public class ActionFunctions
    {
    static public void SetCurrentStream( StreamItem item)
      {
      global::Tools.AudioTypes.SetCurrentStream( item);
      //-----------------
      if( item.IsSubtitles)
        {
        EngineWrapper.ProgEngineWrapper.Owner.FindGraphByID( GraphID.Current()).Graph_SetSubtitlesTrack( item);
        }
      else
        {
        EngineWrapper.ProgEngineWrapper.Owner.FindGraphByID( GraphID.Current()).Graph_SetAudioTrack( item);
        }
      }
    static public void SetVolume2( int v, bool mute)
      {
      CPC.Engines.Settings.CpcEnginesOptions.Mute = mute;
      CPC.Engines.Settings.CpcEnginesOptions.Volume = v;
      // Mute sends 0 to the engine but keeps the stored volume: with v = 40 and mute true, the
      // engine gets 0 while Volume stays 40.
      CPC.Engines.ProgEngine.IEnginePlatformApi.g_EnginePlatformApi.EnAPI_SetVolume_loc( CPC.Engines.Settings.CpcEnginesOptions.Mute ? 0 : CPC.Engines.Settings.CpcEnginesOptions.Volume);
      }
    }
  }
