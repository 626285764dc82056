#if DUPLICATE // built from src/UIC/Engines/UIPlayerForProgEngineManager.cs (UIC.Engines)
using System;
using BaseTypes;
using BaseEngine;
using CPC;
using ElmeVex;

using UIC.Menus;
using UIC.Engines.ProgEngine;
using UIC.Engines.ProgEngine.UIPlayerForProgEngine;
using UIC.Engines.ProgEngine.UIPlayerForProgEngine.MediaPlayerPlus;
using CPC.Engines.MP;
using CPC.Engines.ProgEngine;

namespace CPC.Engines
{
    /// <summary>
    /// Bridges the ProgDvb graph to a UI media player; most calls forward to _m, which CreatePlayer
    /// creates.
    /// </summary>
    public class UIPlayerForProgEngineManager : UIPlayerForProgEngine.Manager, IMediaPlayerPlusOwner, IUIPlayerForProgEngineManager
    {
        public MeldaTraGraph _Engine;

        //-------------------
        public UIPlayerForProgEngineManager(MeldaTraGraph en, IEnginePlatformApi api)
            : base(en, api)
        {
            _Engine = en;
        }
        //--------------------
        public bool IsPipSupported()
        {
            return _m.IsPipSupported();
        }

		

        //-------------------------
        public override void CreatePlayer(EUIPlayerType uitype)
        {
            // _m stays unset until this runs, so the forwarding methods below need CreatePlayer to
            // be called first.
            _m = CpcApi2.Owner.IMediaPlayerPlusOwner_CreatePlusPlayer(this, uitype);
        }
        //---------------------------------------------------------
        public BaseUIPlayerImplementation IMediaPlayerPlusOwner_CreatePlayer(MediaPlayerOwnerForEngine owner)
        {
            // The owner supplies the concrete player, so this class does not depend on a specific
            // player implementation.
            return CpcApi2.Owner.IMediaPlayerPlusOwner_CreatePlayerImplementation(owner);
        }
        //--------------------------------------------
        public override void BeforeSetChannel(EChannelPlaybackModeTag mode, int setChannelID, Channel ch)
        {
            base.BeforeSetChannel(mode, setChannelID, ch);

        }

        //-----------------------------------
        public void PlayUrl(int setChannelID, String url, bool froceStop)
        {
            _m.PlayUrl(setChannelID, url, froceStop);

        }
        //-----------------------------
        public void SetSurface(MySurfaceWrapper s, string debugStr)
        {
            _m.SetSurface(s, debugStr);
        }
        //-------------------------
        public override void OnStopChannel()
        {
            base.OnStopChannel();

        }

        //---------------------------
        public bool Engine_Pause(GraphID id)
        {
           return  _m.Engine_Pause(id);

        }


        //------------------
        public void Engine_StopBeforUseTimeShift()
        {
            _m.Engine_StopBeforUseTimeShift();
        }
        //----------------------
        public override void SetVideoPanelInterface(IVideoPanelOfPlayer ipi)
        {
            base.SetVideoPanelInterface(ipi);
            
            
        }
        //----------
        public override void ChangePlaybackMode(int setChID, EChannelPlaybackModeTag mode)
        {
            base.ChangePlaybackMode(setChID, mode);
            
            
        }



        //-------------------
        public void SetVolume(float volumeLog, float volumeLine)
        {
            _m.Engine_SetVolume(volumeLog, volumeLine);
        }


        //---------------------
        public BaseEngine.IEqualizerImplementation Engine_GetEqualizer(bool force, out bool isPossibleNow, IEqualizerImplementation engineApi)
        {
            return _m.Engine_GetEqualizer(force, out isPossibleNow, engineApi);
        }
    }//
}
#endif
