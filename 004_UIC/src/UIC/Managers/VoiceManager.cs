/*
 * Runs one voice-to-text session at a time for a search text panel. RequestVoiceToText mutes
 * audio, marks the session busy and starts recognition. OnVoiceRecognizedText forwards each result
 * to the panel and ends the session on a final result or an error, and Stop ends the session
 * early. The mute state from before the session is saved, and audio is unmuted afterwards only if
 * it was unmuted then. The busy flag is mirrored to the main window's left-side auto-hide through
 * paired Begin/End calls.
 */
using CPC;
using CPC.Customization;
using CPC.Loc;
using CPC.PlatformDepended;
using System;
using CPC.Engines;
using UIC.AppWindows;
using UIC.PlatformDepended.API;
using UIC.PopupDialogs;
using UIC.UIElementModels.SearchPanel;

namespace UIC.Managers
{
    public class VoiceManager
    {
        public enum ERecognizedResult
        {
            Final,
            Intermediate,
            Error
        }

        public delegate void OnReceiveRecognizedTextHandler(ERecognizedResult result, string text);

        /// <summary>
        /// Shared instance that holds the busy flag, the saved mute state and the target panel.
        /// </summary>
        public static VoiceManager _m = new VoiceManager();

        private bool _InProcess = false;
        public bool InProcess
        {
            get
            {
                return _InProcess;
            }
        }

        /// <summary>
        /// Returns early when the flag is unchanged, so BeginSomeProcess and EndSomeProcess calls
        /// stay paired.
        /// </summary>
        private void SetInProcess(bool inProcess)
        {
            if (_InProcess == inProcess) return;
            _InProcess = inProcess;

            if (inProcess)
            {
                AppWindowsManager.MainWindow.AutoHideLeftSide.BeginSomeProcess(this);
            }
            else
            {
                AppWindowsManager.MainWindow.AutoHideLeftSide.EndSomeProcess(this);
                AppWindowsManager.MainWindow.AutoHideLeftSide.OnKeyEvent();
            }
        }
        private Boolean _OldMuteValue = false;
        private SearchTextPanelModel2 _SearchTextPanelModel = null;
        /// <summary>
        /// Returns false only when a session is already running. A failed or throwing request still
        /// returns true, after undoing the mute and the busy flag.
        /// </summary>
        public bool RequestVoiceToText(SearchTextPanelModel2 searchTextPanelModel)
        {
            if (_InProcess) return false;
            _SearchTextPanelModel = searchTextPanelModel;

            SetInProcess(true);

            _OldMuteValue = Audio._m.bMute;
            // Audio is muted before recognition starts. Every exit path restores it only if it was
            // unmuted beforehand.
            Audio._m.bMute = true;

            try
            {
                if (VoiceToText.Request())
                {
                    // The text box voice-search mode is not used on the browser platform.
                    if (GlobalCPC.CpcPlatform != CPC.PlatformID.BROWSER)
                    {
                        searchTextPanelModel.SetVoiceSearchModeForTextBox(true);
                    }
                }
                else
                {
                    if (!_OldMuteValue) Audio._m.bMute = false;
                    SetInProcess(false);
                }
            }
            catch(Exception e)
            {
                // Any exception from the request is reported to the user as a missing microphone
                // and logged.
                MessageBox.ShowErrorMessageBox(g.GetString("No microphone present"), AppWindowsManager.DefaultDialogWindow);
                CPC.UILog.Log("RequestVoiceToText Error!\r\n" + e.ToString());
                if (!_OldMuteValue) Audio._m.bMute = false;
                SetInProcess(false);
            }

            return true;
        }

        public void Stop()
        {
            VoiceToText.Request();
            // Mute is restored only while a session is running, so a Stop after the session ended
            // leaves audio alone.
            if (_InProcess && !_OldMuteValue) Audio._m.bMute = false;

            if (GlobalCPC.CpcPlatform != CPC.PlatformID.BROWSER)
            {
                _SearchTextPanelModel.SetVoiceSearchModeForTextBox(false);
            }
            SetInProcess(false);
        }

        public void OnVoiceRecognizedText(ERecognizedResult result, string text)
        {
            if (!_InProcess)
            {
                UILog.Log("OnVoiceRecognizedText in second time?");
            }
            else
            {
                if (result != ERecognizedResult.Intermediate)
                {
                    // Final and Error results end the session. Unmuting and the text-box reset are
                    // queued to the UI thread.
                    if (!_OldMuteValue) Sync.UIRunAsync(() => { Audio._m.bMute = false; });
                    SetInProcess(false);
                    if (GlobalCPC.CpcPlatform != CPC.PlatformID.BROWSER)
                    {
                        // The panel is copied to a local because the field is cleared at the end
                        // of this method, before the queued action runs.
                        SearchTextPanelModel2 panel = _SearchTextPanelModel;
                        Sync.UIRunAsync(() =>
                        {
                            if (panel != null) panel.SetVoiceSearchModeForTextBox(false);
                        });
                    }
                }

                // Null text is passed on as an empty string. Intermediate results keep the session
                // and the panel.
                if (_SearchTextPanelModel != null) _SearchTextPanelModel.OnVoiceRecognizedText(result, text == null ? "" : text);
            }

            // Runs even when no session was active, so a late final result also drops the panel
            // reference.
            if (result != ERecognizedResult.Intermediate) _SearchTextPanelModel = null;
        }

        public static Boolean IsPossible()
        {
            return VoiceToText.IsPossible();
        }
    }
}
