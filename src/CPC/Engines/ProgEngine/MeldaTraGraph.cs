/*
 * Base graph that forwards playback control (pause, volume, seek preparation and the PiP query) to
 * a UI player created by the subclass. It also receives surface lifecycle callbacks through
 * IMySurfaceEvents and hands each surface to that player. Attaching a video panel registers the
 * graph as the panel's surface events receiver. The owning engine is known only after InitEvents,
 * while DoneEvents and DisconnectEngine are the engine's teardown hooks.
 */
using BaseEngine;
using System;
using CPC.Engines.Settings;

namespace CPC.Engines.ProgEngine
{
    public abstract class MeldaTraGraph : Graph, IMySurfaceEvents
    {
        /// <summary>
        /// Reads the static default on every access rather than holding a per-graph instance.
        /// </summary>
        protected EnginePlatformApiCPCImp _EnginePlatformApi { get { return EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi; } }
        private IVideoPanelOfPlayer _VideoPanelOfPlayer;
        public IUIPlayerForProgEngineManager _UIPlayerForProgEngineManager;
        protected MeldaTraEngine2 _OwnerEngine;

        #region CreatePlayerForProgEngineManager();

        /// <summary>
        /// Called from this base constructor, so it runs before the subclass constructor body; an
        /// override must not depend on state that body sets.
        /// </summary>
        public abstract IUIPlayerForProgEngineManager CreatePlayerForProgEngineManager();
        #endregion


        public MeldaTraGraph(GraphID graphID)
            : base(graphID)
        {
            _UIPlayerForProgEngineManager = CreatePlayerForProgEngineManager();
        }

        /// <summary>
        /// The answer comes entirely from the UI player.
        /// </summary>
        public override bool IsPipSupported()
        {
            return this._UIPlayerForProgEngineManager.IsPipSupported();
        }

        /// <summary>
        /// Until this is called, XtvGraph_GetEngine returns null.
        /// </summary>
        public virtual void InitEvents(MeldaTraEngine2 ownerEngine)
        {
            this._OwnerEngine = ownerEngine;
        }

        /// <summary>
        /// Keeps the surface while the app keeps working in the background; otherwise it detaches
        /// the surface by passing null.
        /// </summary>
        public virtual void DoneEvents(bool isStillWorkingInBackground)
        {
            if (!isStillWorkingInBackground && this._UIPlayerForProgEngineManager != null)
                this._UIPlayerForProgEngineManager.SetSurface(null, "DoneEvents");
        }

        /// <summary>
        /// Only a panel attached through XtvGraph_SetVideoPanelInterface is notified; without one
        /// nothing happens.
        /// </summary>
        internal void DisconnectEngine()
        {
            if (_VideoPanelOfPlayer != null) _VideoPanelOfPlayer.IVideoPanelOfPlayer_OnPlayerEngineDisconnect();

        }

        public override IBaseEngine XtvGraph_GetEngine()
        {
            return this._OwnerEngine;
        }

        /// <summary> the channel the core set on this graph </summary>
        public override BaseTypes.Channel GetCurrentChannel()
        {
            // Read from CurrentChannelStore by this graph's ID, not from the engine's last
            // requested channel.
            return CurrentChannelStore.UI_GetCurrent_Channel(ID);
        }

        #region public void Pause()

        /// <summary>
        /// выполняет одну паузу
        /// </summary>
        public override bool Pause()
        {
            // The result comes from the UI player, which receives this graph's ID.
            return _UIPlayerForProgEngineManager.Engine_Pause(ID);
        }
        #endregion

        /// <summary>
        /// The UI player's time-shift stop runs before the base class changes the position.
        /// </summary>
        public override bool NavChangePosition(TimeSpan delta_time, int generation)
        {
            _UIPlayerForProgEngineManager.Engine_StopBeforUseTimeShift();
            return base.NavChangePosition(delta_time, generation);
        }


        #region void IControls.Controls_SetVideoInterface(IVideoPanelOfPlayer ipi)


        /// <summary>
        /// A null panel is ignored, so the previous panel stays attached. The panel is stored
        /// first, then this graph is registered as its surface events receiver, and then the panel
        /// is given to the UI player.
        /// </summary>
        public override void XtvGraph_SetVideoPanelInterface(IVideoPanelOfPlayer ipi)
        {
            if (ipi != null)
            {
                this._VideoPanelOfPlayer = ipi;
                ipi.IVideoPanelOfPlayer_OnPlayerEngineConnect(this);
                _UIPlayerForProgEngineManager.SetVideoPanelInterface(ipi);
            }
        }

        #endregion


        public override IVideoPanelOfPlayer XtvGraph_GetVideoPanelInterface()
        {
            return _VideoPanelOfPlayer;
        }


        #region void IControls.Controls_SetVolume(float volumeLog, float volumeLine)


        public override void Graph_SetVolume(float volumeLog, float volumeLine)
        {
            _UIPlayerForProgEngineManager.SetVolume(volumeLog, volumeLine);
        }

        #endregion

        #region IMySurfaceEvents

        /// <summary>
        /// Exceptions from SetSurface are logged and swallowed, so a surface failure does not reach
        /// the caller.
        /// </summary>
        public void ISourceEvents_Init(MySurfaceWrapper s, string dbg)
        {
            ProgEngineWrapperManager.LogLine("SourceEvents_Init " + dbg);
            try
            {
                ProgEngineWrapperManager.LogLine(">>>>>>>SetSurface ");
                _UIPlayerForProgEngineManager.SetSurface(s, dbg);
            }
            catch (Exception burnException)
            {
                ProgEngineWrapperManager.LogLine("SetDisplay Error " + burnException.Message);
            }
        }

        /// <summary>
        /// Always false.
        /// </summary>
        public bool ISourceEvents_IsRecreateSurfaceEveryTime()
        {
            return false;
        }

        /// <summary>
        /// Hands the changed surface to the player again. The format, width and height are only
        /// logged, and exceptions from SetSurface are swallowed without logging.
        /// </summary>
        public void ISourceEvents_Changed(MySurfaceWrapper ss, int format, int width, int height)
        {
            ProgEngineWrapperManager.LogLine($">>>>>>>SurfaceChanged {width}x{height} {format} {ss.SurfaceHandleValue} {_UIPlayerForProgEngineManager}");
            try
            {
                _UIPlayerForProgEngineManager.SetSurface(ss, "ISourceEvents_Changed");
            }
            catch
            {
            }
        }

        /// <summary>
        /// Detaches the surface. Unlike the other surface callbacks it has no try/catch, so
        /// exceptions from SetSurface reach the caller.
        /// </summary>
        public void ISourceEvents_Destroy()
        {
            _UIPlayerForProgEngineManager.SetSurface(null, "ISourceEvents_Destroy");
            ProgEngineWrapperManager.LogLine(">>>>>>>SurfaceDestroyed");
        }


        public void ISourceEvents_PossibleFirstFrame()
        {
        }
        #endregion
    }
}
