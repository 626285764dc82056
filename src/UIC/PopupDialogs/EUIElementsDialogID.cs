/*
 * Identifiers for the UI element popup dialogs, numbered consecutively from 1 with None as 0. The
 * explicit values keep each ID unchanged if members are reordered.
 */
namespace UIC.PopupDialogs
{
    public enum EUIElementsDialogID
    {
        None = 0,
        ChannelProperties = 1,
        DownloadInstaller = 2,
        VersionNotification = 3,
        OpenURL = 4,
        Rename = 5,
        ParentControl = 6,
        AskPassword = 7,
        LearnKey = 8,
        SchedulerTask = 9,
        ReminderPropertiesTask = 10,
        DoReminder = 11,
        MessageBox = 12,
        SleepTimer = 13,
        PurchasesDlg = 14,
        DownloadSkin = 15,
        RecordingInfoDlg = 16,
        RecordingEditDlg = 17,
        AccessAuthentication = 18
    }
}
