/*
 * Declares the OSD operations the actions layer calls: queries on open dialogs and wanted keys,
 * show and toggle commands that take the triggering CAction, and remote-key forwarding using
 * COSDManager.EKeys.
 */
using ElmeVex.Actions;

namespace ElmeVex
{
    public interface IOSDManager
    {
        bool Actions_IsDialogPresent(COSDManager.EDialogType type);
        bool Actions_IsNeedThisKey(COSDManager.EKeys key);
        bool Actions_ShowVolume(CAction act);
        bool Actions_ShowTimeShift(CAction act);
        bool Actions_ShowChannelList(CAction act);
        bool Actions_ShowEqualizerPanel(CAction act);
        bool Actions_ShowMainDialog(CAction act);
        bool Actions_ShowZoom(CAction act);
        void Actions_Zoom(CAction act);
        bool Actions_Teletext(CAction act);
        void Actions_RefreshSmallMenuIfOpened(CAction act);
        void Actions_EnableSubtitles(bool en);
        bool Actions_SendRcKey(COSDManager.EKeys key);
        bool Actions_Cancel();
        bool Actions_Info(CAction act, bool isRecordMode);//show Info
        void Actions_Epg(CAction act, bool osd);//EPG or Program database browser
        void Actions_Scheduler(CAction act);
        /// <summary>
        /// Receives one COSDManager.EKeys value rather than a CAction.
        /// </summary>
        void Actions_ShowGlobalNumberMode(COSDManager.EKeys Key);
        /// <summary>
        /// skipEvent is an out parameter, so every implementation must assign it before returning
        /// on every path.
        /// </summary>
        void Actions_ExitConfirmation(bool show, CAction act, out bool skipEvent);
    }
}
