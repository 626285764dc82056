/*
 * Runs one voice-to-text session at a time through the platform API and feeds the results into a
 * search text panel. RequestVoiceToText marks the session active, mutes audio, and remembers the
 * panel and the previous mute state. Stop, or a Final or Error result passed to
 * OnVoiceRecognizedText, ends the session, restores audio only if it was unmuted before, and
 * clears the active flag. The active flag also holds off the main window's left-side auto hide for
 * the session.
 */
using System;
using System.Text;
using System.Windows.Forms;

namespace UIC.Managers
{
    public class VoiceManager
    {
        public static VoiceManager _m = new VoiceManager();

        public enum ERecognizedResult
        {
            Final,
            Intermediate,
            Error
        };


        public delegate void OnReceiveRecognizedTextHandler(ERecognizedResult result, string text);

        bool _InProcess = false;
        public bool InProcess
        {
            get
            {
                return _InProcess;
            }
        }

        UIElementModels.SearchPanel.SearchTextPanelModel2 _SearchTextPanelModel = null;

        /// <summary>
        /// Repeated calls with the same value return early, so BeginSomeProcess and EndSomeProcess
        /// stay paired.
        /// </summary>
        void SetInProcess(bool inProcess)
        {
            if (_InProcess == inProcess) return;
            _InProcess = inProcess;
            if (inProcess)
                UIC.AppWindows.AppWindowsManager.MainWindow.AutoHideLeftSide.BeginSomeProcess(this);
            else
            {
                UIC.AppWindows.AppWindowsManager.MainWindow.AutoHideLeftSide.EndSomeProcess(this);
                UIC.AppWindows.AppWindowsManager.MainWindow.AutoHideLeftSide.OnKeyEvent();//default starttimer
            }
        }
        bool _OldMuteValue;
        /// <summary>
        /// Returns false only when a session is already running; it returns true even if Request
        /// fails or throws, in which case the mute state and active flag are already restored.
        /// </summary>
        public bool RequestVoiceToText(UIElementModels.SearchPanel.SearchTextPanelModel2 searchTextPanelModel)
        {
            if (_InProcess) return false;
            _SearchTextPanelModel = searchTextPanelModel;
            SetInProcess(true);
            _OldMuteValue = CPC.Engines.Audio._m.bMute;
            CPC.Engines.Audio._m.bMute = true;
            try
            {
                if (UIC.PlatformDepended.API.VoiceToText.Request())
                {
                    if (CPC.Customization.GlobalCPC.CpcPlatform != CPC.Customization.ECpcPlatform.ComputerApp)
                    {
                        searchTextPanelModel.SetVoiceSearchModeForTextBox(true);
                    }
                }
                else
                {
                    if (!_OldMuteValue)
                        CPC.Engines.Audio._m.bMute = false;
                    SetInProcess(false);
                }
            }
            catch (Exception ex)
            {
                // Any exception from the request is reported to the user as a missing microphone
                // and logged with full details.
                UIC.PopupDialogs.MessageBox.ShowErrorMessageBox(CPC.Loc.g.GetString("No microphone present"), UIC.AppWindows.AppWindowsManager.DefaultDialogWindow);
                CPC.UILog.Log("RequestVoiceToText Error!\r\n" + ex.ToString());
                if (!_OldMuteValue)
                    CPC.Engines.Audio._m.bMute = false;
                SetInProcess(false);
            }
            return true;
        }
        public void Stop()
        {
            // Stop calls Request again; it does not call a separate stop API. Audio is unmuted
            // here only if it was unmuted before the request.
            UIC.PlatformDepended.API.VoiceToText.Request();
            // Mute is restored only while a session is active, so a second Stop leaves audio as it
            // is.
            if (_InProcess && !_OldMuteValue)
                CPC.Engines.Audio._m.bMute = false;
            if (CPC.Customization.GlobalCPC.CpcPlatform != CPC.Customization.ECpcPlatform.ComputerApp)
            {
                _SearchTextPanelModel.SetVoiceSearchModeForTextBox(false);
            }
            SetInProcess(false);
        }
        public void OnVoiceRecognizedText(VoiceManager.ERecognizedResult result, string text)
        {
            if (!_InProcess)
            {
                CPC.UILog.Log("OnVoiceRecognizedText in second time?");
            }
            else
            {
                // Final and Error results end the session; Intermediate ones keep it active and
                // the panel attached.
                if (result != ERecognizedResult.Intermediate)
                {
                    if (!_OldMuteValue)
                        CPC.PlatformDepended.Sync.UIRunAsync(new Action(() =>
                        {
                            CPC.Engines.Audio._m.bMute = false;
                        }));
                    SetInProcess(false);


                    if (CPC.Customization.GlobalCPC.CpcPlatform != CPC.Customization.ECpcPlatform.ComputerApp)
                    {
                        // The panel is copied to a local because the field is cleared below before
                        // the queued UI action runs.
                        var panel = _SearchTextPanelModel;
                        CPC.PlatformDepended.Sync.UIRunAsync(new Action(() =>
                        {
                            if (panel != null)
                                panel.SetVoiceSearchModeForTextBox(false);
                        }));
                    }

                }
                // Null text is passed on as an empty string.
                if (_SearchTextPanelModel!=null)
                    _SearchTextPanelModel.OnVoiceRecognizedText(result, text == null ? "" : text);
            }
            // Runs even when no session is active, so a late final result still drops the panel
            // reference.
            if (result != ERecognizedResult.Intermediate)
            {
                _SearchTextPanelModel = null;
            }
            
        }

        public static bool IsPossible()
        {
            return UIC.PlatformDepended.API.VoiceToText.IsPossible();
        }
    }


}
