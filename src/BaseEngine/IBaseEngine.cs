/*
 * Declares the contract of a playback engine. It covers start-up and lifecycle calls, and playing
 * a channel, file or transponder on a graph named by a GraphID. It also looks up graphs and their
 * description list, answers capability queries and hands out scanner, teletext and device APIs.
 */
using System;
using System.Collections.Generic;
using BaseTypes;

namespace BaseEngine
{
    /// <summary>
    /// A playback engine: sets channels on its graphs and reports what it can do.
    /// </summary>
    public interface IBaseEngine
    {
        /// <summary>
        /// Success comes back as the bool, and err is passed by ref so an implementation can return
        /// a message.
        /// </summary>
        bool Engine_Init(EngineInitParams prm, ref string err);
        void Engine_ApplySettings();
        void Engine_Stop();
        void Engine_OnResume();
        /// <summary>
        /// The same isStillWorkingInBackground flag goes to DestroyUIPartOfEngineWithoutAPI, so
        /// both calls can tell whether work continues in the background.
        /// </summary>
        void Engine_OnSuspend(bool isStillWorkingInBackground);
        void DestroyUIPartOfEngineWithoutAPI(bool isStillWorkingInBackground);

        /// <summary>
        /// The returned GraphID can be tested with IsGood, IsInvalid or IsCurrent, which tell the
        /// negative special handles from real graphs numbered 0 and up.
        /// </summary>
        GraphID Engine_SetChannel(GraphID graphID, Channel ch, List<ProviderParams> pp, DateTime utcStartTime, ESetChildChannelMode mode, EChannelPlaybackModeTag forcePlaybackWay);
        bool Engine_PlaybackFile(string fname, bool isTest);
        TimeSpan Engine_SetTransponder(TransponderInfo tr, ProviderParams p, Channel EpgChannel);

        Graph Engine_GetCurrentGraph2();
        Graph Engine_GetGraph(GraphID grid);
        Graph Engine_GetGraphOrCurrent(GraphID grid);
        void OnSelectGraph(GraphID id);
        void OnCloseGraph(GraphID id);
        /// <summary>
        /// Adding the described graphs and choosing the current one happen in a single call.
        /// </summary>
        void AddNewGraphsIfNeedAndSelectCurrent(GraphDescription[] list, GraphID current);
        GraphDescriptionList Engine_GetGraphDescriptionList();

        bool Engine_IsSubtitlesPossible();
        bool Engine_IsAudioSwitchPossible();
        bool Engine_IsEqualizerPossible();
        /// <summary> the playback view must be rebuilt even when graph and channel are the same </summary>
        bool Engine_IsRequestTotalRecreate();

        EngineScannerApi Engine_GetScannerAPI();
        TeletextApi Engine_GetTeletextAPI();
        List<DeviceInfo.DeviceInfo> Engine_GetNotNetDevices(bool onlyStarted);
        bool Engine_StartDevices(List<DeviceInfo.DevDllNameID> list);
    }
}
