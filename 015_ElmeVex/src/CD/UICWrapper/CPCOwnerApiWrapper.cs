/*
 * Implements ICpcOwnerApi for this Windows Forms host. It opens localization files from disk and
 * forwards UI-thread work to the sync controller held in PEMain.st.InitParameters. Every other
 * member either does nothing or returns a fixed value: AC3 reported as possible, codec caps None,
 * Chromecast off, and null from the engine and player factories. The thread methods reach the same
 * controller as the UIC owner wrapper, so work from both APIs is marshalled the same way.
 */
using System;
using System.Collections.Generic;
using CPC.CpcApi;
using System.Windows.Forms;
using ElmeVex.CD.UICWrapper.UIElements;
using BaseTypes;
using System.IO;
using UIC.PopupDialogs;
using CPC.Helpers;
using DaldeRix.Skins;
using BaseEngineCP;
using UIC;
using UIC.Engines.ProgEngine.UIPlayerForProgEngine;
using CPC.Engines.MP;
using BaseEngine;

namespace ElmeVex.CD.UICWrapper
{
    class CPCOwnerApiWrapper : ICpcOwnerApi
    {
        public void SaveTextHandler(string fname, string text, bool isAppnedOrNew)
        {
        }

        public Stream CreateStreamWithLocalizationText(string name)
        {
            // Builds <application path>/Localization/<name>. For example, name "ru.txt" gives
            // <app>\Localization\ru.txt. Path.Combine supplies the separators, and a rooted name
            // would replace the whole prefix.
            string fn = Path.Combine(MyFolders.GetApplicationPath().GetPath(),
                    "Localization",
                    name
                );
            // Opened read-only. A missing file throws FileNotFoundException rather than returning
            // null, and the caller owns the stream and must dispose it.
            return new FileStream(fn, FileMode.Open, FileAccess.Read);
        }

        public bool IsAc3PossibleForProgEngine()
        {
            return true;
        }


        public CPC.Engines.EnginesSettings.EAc3PlaybackWay GetDefaultAc3Way()
        {
            return CPC.Engines.EnginesSettings.EAc3PlaybackWay.WhenPossibleAndNoAudioDecoder;
        }


        public void Beep_Error()
        {
        }

        public void System_CloseApp()
        {
        }
        public void System_Sleep()
        {
        }
        public void System_PowerOff(bool IsNeedDialog)
        {
        }
        public void System_TryRunAceStreamEngine()
        {
        }
        public void System_OpenUrl(string url)
        {
        }

        public IntPtr GetMainWinHandleForEngineStart()
        {
            // A zero handle means no main window is handed to engines when they start.
            return IntPtr.Zero;
        }

        public BaseEngineCP.IEnginePlatformApi.EEngineCodecsCaps GetEngineCodecsCaps()
        {
            return BaseEngineCP.IEnginePlatformApi.EEngineCodecsCaps.None;
        }


        public bool Engines_IsChromecastEnabled()
        {
            return false;
        }


        #region Threads
        public void Threads_UIRun(System.Action action)
        {
            // Uses the Invoke form, so the call waits until the action has run through the
            // controller, unlike the two BeginInvoke variants below.
            PEMain.st.InitParameters.SyncController.SyncController_Invoke(action);
        }
        public void Threads_AsyncUIRun(System.Action action)
        {
            PEMain.st.InitParameters.SyncController.SyncController_BeginInvoke(action);
        }
        public void Threads_AlwaysAsyncUIRun(System.Action action)
        {
            // Makes the same call as Threads_AsyncUIRun, so in this host the two methods behave
            // identically.
            PEMain.st.InitParameters.SyncController.SyncController_BeginInvoke(action);
        }

        public bool Threads_IsAppNotStoped()
        {
            // Writes a console line on every call and always reports the app as running, so a loop
            // that polls this never ends because of its answer.
            System.Console.WriteLine("Threads_IsAppNotStoped not impl!");
            return true;
        }


        #endregion

        #region MessageBox

        public void MessageBox_WithCustom(string caption, string text, SimpleHandler evOk, string custom, SimpleHandler evCustom)
        {
        }

        public void MessageBox_List(List<string> list, int current, string caption, SelectItemEventHandler ev)
        {
        }

        public void MessageBox_Chromecast(List<CPC.Engines.ChromecastDeviceInfo> list, int current, string caption, SelectShromecastItemEventHandler ev)
        {
        }

        #endregion



        #region Compatibility

        public BaseEngineCP.IBaseEngine Engines_CreatePlaybackEngine(BaseEngine.GraphID graphID, CPC.Engines.EPlaybackEngineType way, ref string error)
        {
            return null;
        }

        #endregion Compatibility

        #region IMediaPlayerPlusOwner


        public CPC.Engines.MP.BaseUIPlayerImplementation IMediaPlayerPlusOwner_CreatePlayerImplementation(UIC.Engines.ProgEngine.UIPlayerForProgEngine.MediaPlayerPlus.MediaPlayerOwnerForEngine owner)
        {
            return null;
        }
        public IEnginePlusImpBase IMediaPlayerPlusOwner_CreatePlusPlayer(UIC.Engines.UIPlayerForProgEngineManager own, UIC.Engines.ProgEngine.UIPlayerForProgEngine.EUIPlayerType uitype)
        {
            return null;
        }

        #endregion IMediaPlayerPlusOwner

        

        public bool HideKeyboardIfNeed()
        {
            return false;
        }

    }


}
