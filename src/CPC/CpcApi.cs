/*
 * Holds the two platform callback interfaces that the shared engine code calls into: ICpcOwnerApi
 * for system, threading, engine-creation and message-box services, and ICpcUICApi for UI queries
 * and dialogs. Owner is set through Init; UICOwner is a public field assigned directly.
 * SafeSaveText writes text through Owner when one is set and otherwise falls back to writing a
 * UTF-8 file itself.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace CPC
{
    public class CpcApi
    {
        /// <summary>
        /// Stays null until Init is called; SafeSaveText checks for that.
        /// </summary>
        public static ICpcOwnerApi Owner;
        /// <summary>
        /// No initializer is shown; callers such as the stream-information dialog use it without a
        /// null check.
        /// </summary>
        public static ICpcUICApi UICOwner;

        public interface ICpcOwnerApi
        {
            void SaveTextHandler(string fname, string text, bool isAppnedOrNew);

            System.IO.Stream CreateStreamWithLocalizationText(string name);

            bool IsAc3PossibleForProgEngine();

            CPC.Engines.ProgEngine.IEnginePlatformApi.EEngineCodecsCaps GetEngineCodecsCaps();

            Engines.Settings.EnginesSettings.EAc3PlaybackWay GetDefaultAc3Way();

            void RequestExternalStoragePermissionsIfNeed();

            void Beep_Error();

            void System_CloseApp();
            void System_RestartApp();
            void System_Sleep();
            void System_PowerOff(bool IsNeedDialog);
            void System_TryRunAceStreamEngine();
            void System_OpenUrl(string url);
            void System_ClearConfigAndRestartMeldaTra();
            void System_SetBrightness(double v);
            double System_GetBrightness();

            System.IntPtr GetMainWinHandleForEngineStart();

            /// <summary>
            /// Errors are returned through the ref string, so the caller supplies the initial
            /// value.
            /// </summary>
            BaseEngine.IBaseEngine Engines_CreatePlaybackEngine(BaseEngine.GraphID graphID, Engines.EPlaybackEngineType way, ref string error);

            Engines.MP.BaseUIPlayerImplementation IMediaPlayerPlusOwner_CreatePlayerImplementation(UIC.Engines.ProgEngine.UIPlayerForProgEngine.MediaPlayerPlus.MediaPlayerOwnerForEngine owner);

            UIC.Engines.ProgEngine.UIPlayerForProgEngine.IEnginePlusImpBase
                IMediaPlayerPlusOwner_CreatePlusPlayer(UIC.Engines.UIPlayerForProgEngineManager own,
                                                       UIC.Engines.ProgEngine.UIPlayerForProgEngine.EUIPlayerType uitype);

            bool Engines_IsChromecastEnabled();

            bool HideKeyboardIfNeed();

            void Threads_UIRun(Action action);

            void Threads_AsyncUIRun(Action action);

            void Threads_AlwaysAsyncUIRun(Action action);


            void MessageBox_WithCustom(string caption, string text, SimpleHandler evOk, string custom, SimpleHandler evCustom);

            /// <summary>
            /// The callback receives the index the user picked; current is the index shown as
            /// selected.
            /// </summary>
            void MessageBox_List(List<string> list, int current, string caption, SelectItemEventHandler ev);

            void MessageBox_Chromecast(List<Engines.ChromecastDeviceInfo> list, int current, string caption, SelectShromecastItemEventHandler ev);
        }

        public delegate void SimpleHandler();
        public delegate void SelectItemEventHandler(int index);
        public delegate void SelectShromecastItemEventHandler(List<Engines.ChromecastDeviceInfo> list, int index);


        public interface ICpcUICApi
        {
            UI.IUIMainApi GetMainActivityApi();
            void MessageBox_Error(string caption, string text);
            void MessageBox_Dlg(string caption, string text, SimpleHandler ev);
            void MessageBox_Tooltip(string text);

            bool PlaybackUI_IsPlayback();
            UI.EVideoPanelMode PlaybackUI_LastPanelMode();

            void CloseDialog_Show();

            void PopupChannelProperties_Show(BaseTypes.Channel channel, bool isNew);

            bool IptvBlindSearchScanDlg(Providers.BlindSearchIPTVProvider prov);
        }



        public static void Init(ICpcOwnerApi backapi)
        {
            Owner = backapi;
        }

        /// <summary>
        /// With no Owner yet, the file is written directly, so text can be saved before the
        /// platform registers.
        /// </summary>
        public static void SafeSaveText(string fname, string text, bool isAppnedOrNew)
        {
            if (Owner != null)
            {
                Owner.SaveTextHandler(fname, text, isAppnedOrNew);
            }
            else
            {
                try
                {
                    // Append keeps existing content and Create truncates it; FileShare.Read lets
                    // others read the file while it is open.
                    using (System.IO.FileStream f =
                        new System.IO.FileStream(fname, isAppnedOrNew ? System.IO.FileMode.Append : System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.Read))
                    {
                        // The UTF-8 byte order mark is written only when the file is empty, so
                        // appending to a 0-byte file gives mark plus text and appending to a
                        // non-empty file gives text only.
                        if (f.Length == 0)
                        {
                            f.Write(new byte[] { 0xEF, 0xBB, 0xBF }, 0, 3);
                        }
                        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(text);
                        f.Write(bytes, 0, bytes.Length);
                    }
                }
                catch { }
            }
        }

    }
}
