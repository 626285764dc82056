/*
 * Connects the playback-engine library to this application by implementing the owner interface the
 * engines call back into. Engine creation builds one MeldaTra engine type for two engine kinds,
 * while UI-thread work goes to the sync controller in PEMain.st.InitParameters. Caption,
 * limit-message and reminder calls are passed to UIApi._m, and MainCDManager._m serves as the
 * stream-information owner and the source of the main window handle. Settings queries get fixed
 * answers: no AC3 way, volume 100, no global volume, no Chromecast and zero codecs. The sync
 * controller, UIApi._m and MainCDManager._m with its Parent must be set before the engines call
 * these members.
 */
using System.Windows.Forms;
using CPC.Engines.CPCProgEngine;

namespace ElmeVex.CD
{
    public class CpcEnginesManagerWrapper : CPC.Engines.ICpcEnginesManagerOwner
    {
        #region ICpcEnginesManagerOwner

        public CPC.Engines.EnginesSettings.EAc3PlaybackWay GetDefaultAc3Way() => CPC.Engines.EnginesSettings.EAc3PlaybackWay.no;

        public bool IsAc3PossibleForProgEngine() => true;

        public BaseEngineCP.IBaseEngine Engines_CreatePlaybackEngine(BaseEngine.GraphID graphID,
            CPC.Engines.EPlaybackEngineType way, ref string error)
        {
            CPC.Engines.Log.WriteLine("CreatePlaybackEngine " + way.ToString());

            // Clears the shared static flag on every create call, before the type is checked, so
            // it is reset even when the switch returns null.
            CPC.Engines.PlaybackEnginesManager._bBackAfterExternalPlayer = false;

            switch (way)
            {
                // Both kinds share one construction path; the fourth constructor argument is true
                // only for eMeldaTraCsNet, so eElmeVex passes false.
                case CPC.Engines.EPlaybackEngineType.eElmeVex:
                case CPC.Engines.EPlaybackEngineType.eMeldaTraCsNet:
                {
                    bool bOK;
                    // The constructor reports success through bOK and writes its message straight
                    // into the caller's ref error.
                    var engine = new MeldaTraEngineCPC(graphID, out bOK, out error, way == CPC.Engines.EPlaybackEngineType.eMeldaTraCsNet, EngineWrapper.ProgEngine.EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi);
                    // On failure the caller gets null, and error holds the constructor's message.
                    if (!bOK)
                        return null;
                    else
                        return engine;
                }
                // Unlisted kinds return null without touching error, so the caller still sees
                // whatever string it passed in.
                default: return null;
            }
        }

        /// <summary>
        /// Blocks until the sync controller has run the action.
        /// </summary>
        public void Threads_UIRun(NoPCL.SimpleEventHandler action) => PEMain.st.InitParameters.SyncController.SyncController_Invoke(action);

        /// <summary>
        /// Queues the action through BeginInvoke and returns without waiting.
        /// </summary>
        public void Threads_AsyncUIRun(NoPCL.SimpleEventHandler action) => PEMain.st.InitParameters.SyncController.SyncController_BeginInvoke(action);

        /// <summary>
        /// Uses the same BeginInvoke path as Threads_AsyncUIRun, so both always queue.
        /// </summary>
        public void Threads_AlwaysAsyncUIRun(NoPCL.SimpleEventHandler action) => PEMain.st.InitParameters.SyncController.SyncController_BeginInvoke(action);

        public bool Threads_IsAppNotStoped()
        {
            System.Console.WriteLine("Threads_IsAppNotStoped not impl!");
            return true;
        }

        public void IAppMainWindow_SetAppCaption(BaseTypes.Channel ch, string fname) => UIApi._m.ActionList_UpdateApplicationCaption(ch, fname);

        public bool CheckAndShowLimitMessage() => UIApi._m.ActionList_CheckAndShowLimitMessage();

        public void Dlg_OnRecordErrorMessag(BaseEngine.ERecordResult rr, string fname)
        {
            System.Console.WriteLine("Dlg_OnRecordErrorMessag not impl!");
        }

        public void Dlg_SpeedResult(int frames, int durationMS, int scale100ms)
        {
            System.Console.WriteLine("Dlg_SpeedResult not impl!");
        }

        public void Dlg_ImpossibleInRecord()
        {
            System.Console.WriteLine("Dlg_ImpossibleInRecord not impl!");
        }

        public void Dlg_ErrorText(string error)
        {
            System.Console.WriteLine("Dlg_ErrorText not impl!");
        }

        public void Dlg_NoSource()
        {
            System.Console.WriteLine("Dlg_NoSource not impl!");
        }

        public void Dlg_PlaybackError(string fname)
        {
            System.Console.WriteLine("Dlg_PlaybackError not impl!");
        }

        public void Dlg_NotSupportError(bool ac3, string typeOrNull)
        {
            System.Console.WriteLine("CreatePDlg_NotSupportErrorlayerForProgEngineManager not impl!");
        }

        public void Dlg_OnReminder(ProvidersEngine.Scheduler.SReminderParams p) => UIApi._m.ActionList_DoReminder(p);

        public bool GetUIChListStateIsAllChannels()
        {
            System.Console.WriteLine("GetUIChListStateIsAllChannels not impl!");
            return false;
        }

        public bool GetIsChannelsHistory() => false;

        public bool Engines_IsChromecastEnabled() => false;

        public int GetCodecsPossible() => 0;

        /// <summary>
        /// Passes the key to CPC.Loc, so the engines use the same localization table as the rest of
        /// the application.
        /// </summary>
        public string LocGetString(string s) => CPC.Loc.GetString(s);

        public bool IsUseGlobalVolume() => false;

        /// <summary>
        /// Volume 100 is returned as a fixed value, with no setting read.
        /// </summary>
        public int GetDefaultVolume() => 100;

        public BaseTypes.LanguageID GetLocDefaultLanguageID()
        {
            System.Console.WriteLine("GetLocDefaultLanguageID not impl!");
            return BaseTypes.LanguageID.Default();
        }

        public ChList.Node FindNodeInTrees(BaseTypes.Channel ch)
        {
            System.Console.WriteLine("FindNodeInTrees not impl!");
            return null;
        }

        public void CloseApp()
        {
            System.Console.WriteLine("CloseApp not impl!");
        }

        public void Sleep()
        {
            System.Console.WriteLine("Sleep not impl!");
        }

        #endregion

        #region IChannelInformationFromStreamOwner

        /// <summary>
        /// Hands out the shared MainCDManager._m instance, so stream information goes to that
        /// manager rather than to this wrapper.
        /// </summary>
        public PritaRio.EngineFunctions.IChannelInformationFromStreamOwner GetIChannelInformationFromStreamOwner() => MainCDManager._m;

        public void SendRemoteControlKey(string key)
        {
            System.Console.WriteLine("SendRemoteControlKey not impl!");
        }

        public void System_TryRunAceStreamEngine()
        {
            System.Console.WriteLine("System_TryRunAceStreamEngine not impl!");
        }

        /// <summary>
        /// Reads the Handle of MainCDManager._m.Parent, so the parent window must exist when an
        /// engine starts.
        /// </summary>
        public nint GetMainWinHandleForEngineStart() => MainCDManager._m.Parent.Handle;

        /// <summary>
        /// Ignores both en and api and builds a new MeldaTraUIPlayerForProgEngineManager on each
        /// call.
        /// </summary>
        public BaseEngineCP.IUIPlayerForProgEngineManager CreatePlayerForProgEngineManager(EngineWrapper.ProgEngine.MeldaTraGraph en, BaseEngineCP.IEnginePlatformApi api) => new MeldaTraUIPlayerForProgEngineManager();

        #endregion
    }
}
