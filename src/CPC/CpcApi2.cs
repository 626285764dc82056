/*
 * Defines the CPCAPI2 compilation symbol for this file and declares the bridge through which this
 * library reaches its host application. The host implements ICpcOwnerApi and passes it to Init,
 * which stores it in the static Owner field. Every later call here goes through that field, so
 * Init has to run first. The interface groups the host's services: engine and player creation,
 * UI-thread dispatch, dialogs, localization, settings, system power actions and record folders.
 * AsyncShowProviderLoginErrorMessageBox shows a provider's permission error on the UI thread and,
 * from the box's callback, opens that provider's properties dialog.
 */
#define CPCAPI2
using System;
using System.Collections.Generic;
using System.Text;
using Tools;
using BaseTypes;
using static UIC.Engines.ProgEngine.UIPlayerForProgEngine.MediaPlayerPlus;
using UIC.Engines.ProgEngine.UIPlayerForProgEngine;
using UIC.Engines;
using CPC.Scanner;
using System.IO;
using Providers;
using Providers.Satellite;
using Providers.Devices;
using BaseEngineCP;
using static ChList.Import.M3uFormat;
using static Providers.Devices.NetProviders;
using BaseEngine;
using EngineWrapper.ProgEngine;
using NoPCL;
using CPC.Engines;
using CPC.Engines.Settings;
using CPC.Engines.MP;
using CPC.Scheduler;

namespace CPC
{
    public class CpcApi2
    {
        /// <summary>
        /// This is the single shared host reference. It is null until Init runs, so any member that
        /// calls through it before then throws a NullReferenceException.
        /// </summary>
        public static ICpcOwnerApi Owner;

        /// <summary>
        /// Chooses which options page ShowOptionsAfterError opens. None comes first, so it is the
        /// enum's default value.
        /// </summary>
        public enum EOptionsPages
        {
            None,
            Guide,
            VideoCodecs,
            AudioCodecs

        }

        public interface ICpcOwnerApi
        {

            EnginesSettings.EAc3PlaybackWay GetDefaultAc3Way();
            bool IsAc3PossibleForProgEngine();

            IBaseEngine Engines_CreatePlaybackEngine(GraphID graphID, EPlaybackEngineType way, ref string error);
            BaseUIPlayerImplementation IMediaPlayerPlusOwner_CreatePlayerImplementation(MediaPlayerOwnerForEngine owner);
            IEnginePlusImpBase IMediaPlayerPlusOwner_CreatePlusPlayer(
                UIC.Engines.UIPlayerForProgEngineManager own, EUIPlayerType uitype);

            /// <summary>
            /// Let to execute delegate on UI thread in sync with not UI threads
            /// </summary>            
            void Threads_UIRun(SimpleEventHandler action);

            /// <summary>
            /// Async UI thread call
            /// </summary>            
            void Threads_AsyncUIRun(SimpleEventHandler action);

            /// <summary>
            /// Always Async UI thread call
            /// </summary>            
            void Threads_AlwaysAsyncUIRun(SimpleEventHandler action);


            bool Threads_IsAppNotStoped();


            void IAppMainWindow_SetAppCaption(BaseTypes.Channel ch, string fname);
            bool CheckAndShowLimitMessage(bool dvbfunction);

            void Dlg_OnRecordErrorMessage(BaseEngine.ERecordResult rr, string fname);
            void Dlg_SpeedResult(int frames, int durationMS, int scale100ms);
            void Dlg_ErrorText(string error);
            void ShowOptionsAfterError(EOptionsPages page);

            void Dlg_MessageBox(string caption, string text, SimpleEventHandler ev);
            void Dlg_NotSupportError(bool ac3, string typeOrNull);
            void Dlg_OnReminder(SReminderParams p);
            void Dlg_OnNewNetworkChannel(Channel channel);
            void Dlg_OnClipDownload(string url);


            bool GetUIChListStateIsAllChannels();

            bool Engines_IsChromecastEnabled();

            int GetCodecsPossible();
            bool IsUseGlobalVolume();
            int GetDefaultVolume();
            Stream CreateStreamWithLocalizationText(string name);
            LanguageID GetLocDefaultLanguageID();
            string Get2CharsIDOfLocalization();

            ChList.Node FindNodeInTrees(Channel ch);

            /// <summary>
            /// Called on case user want to close an application.
            /// </summary>
            void CloseApp();

            #region SystemActions

            /// <summary>
            /// System-wide sleep function
            /// </summary>
            void Sleep();

            /// <summary>
            /// System-wide switch-off power function
            /// </summary>
            void System_PowerOff(bool IsNeedDialog);

            /// <summary>
            /// System-wide hibernate function
            /// </summary>
            void Hibernate();

            /// <summary>
            /// Send some key to external remote control manager
            /// If there's no, then function will do nothing
            /// </summary>
            void SendRemoteControlKey(string key);
            #endregion

            void System_TryRunAceStreamEngine();
            IntPtr GetMainWinHandleForEngineStart();
            IUIPlayerForProgEngineManager CreatePlayerForProgEngineManager(
                CPC.Engines.ProgEngine.MeldaTraGraph en, CPC.Engines.ProgEngine.IEnginePlatformApi api);

            void OnFinishFilePlayback(GraphID graphID);
            void AddCustomMetaProviders(List<MetaProvider> list);
            void GetForcedDevices(List<DeviceIDWT> forceEnabledList);

            string GetRecordDirectoryAndAsk();
            List<string> GetRecordDirectories();

            Dictionary<string, string> GetMediaStoreApiFiles();

            /// <summary>
            /// Returns true if the type of connection is either Wifi or cable
            /// On Android used to skip playback video tests make a less CPU loading
            /// </summary>
            bool IsWiFiOrCable();

            void ErrorBeep();

            void DoScanProviders(List<Provider> providers);
        }

        /// <summary>
        /// Any previously stored owner is replaced, so a second call swaps the host for every later
        /// call through Owner.
        /// </summary>
        public static void Init(CpcApi2.ICpcOwnerApi api)
        {
            Owner = api;
        }

        /// <summary>
        /// The caption of the provider whose login failed becomes the message box title. The body
        /// text comes from the localized "Permission problem msg" string.
        /// </summary>
        public static void AsyncShowProviderLoginErrorMessageBox(Provider prov)
        {
            // Threads_UIRun is documented to run the delegate on the UI thread in sync with the
            // calling thread, so the box is built there even when this is called from a worker
            // thread.
            CpcApi2.Owner.Threads_UIRun(() =>
            {
                CpcApi2.Owner.Dlg_MessageBox(prov.GetCaption(), Loc.g.GetString("Permission problem msg"),
                    () =>
                    {
                        // This runs only when the message box callback fires. prov must be a
                        // CustomListProvider or this cast throws InvalidCastException.
                        PEMain.st.Dialogs.ProviderPropertiesDlg(new ProvidersEngine.ProviderPropertiesDlgParams(null, (CustomListProvider)prov, prov.GetDeviceID()) { ErrorText = "" });
                    }
                    );
            }
                );
        }
    }
}
