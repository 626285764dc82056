/*
 * Names the flags an options panel returns from ApplyOptions, telling the caller what an apply
 * changed and which follow-up it needs, such as a channel refresh or a restart; panels OR several
 * flags into one result.
 */
namespace UIC.DialogPanels
{
    // Bits combine with |; Error (-1) is tested by equality. Other spellings callers use are aliases.
    [System.Flags]
    public enum EApplyDialogResult
    {
        /// <summary>
        /// -1 has every bit set, so a mask test like (r &amp; Changed) != 0 would also match Error.
        /// </summary>
        Error = -1,
        /// <summary>
        /// Any combination of the other flags is positive, so r &gt; 0 means something changed and
        /// excludes Error.
        /// </summary>
        NoChanged = 0,
        Changed = 1,
        ChangedNeedRefreshChannel = 2,
        ChangedNeedRefreshRestartApp = 4,
        ReopenGraph = 8,
        ReclickPlay = 16,
        RefreshTree = Changed, // compared by order: at or above it List properties save, below NeedRestartApp
        ChangedNeedReLoadGraphEngine = 64,
        NotSave = 128,
        Audio = 256,
        Engine = 512,
        RedrawAll = 1024,
        NeedApplyToFullScreen = 2048,
        RemoveMenuFromTop = 4096,
        NoNeedMessageToInformParentAboutModel = 8192,
        NewNoGraphHappend = 16384,
        ReopenGraphOnPlayback = 32768,
        eadrcrSkinChanged = 65536,
        eadrcrAllSettingsSetupNeeded = 131072,

        /// <summary>
        /// Aliases share their target's value, so two of them cannot both be case labels in one
        /// switch.
        /// </summary>
        Nothing = NoChanged,
        None = NoChanged,
        No = NoChanged,
        NoChange = NoChanged,
        NotChanged = NoChanged,
        NotModified = NoChanged,
        NoModified = NoChanged,
        Normal = NoChanged,
        no_restart = NoChanged,
        eadrcrNotChanged = NoChanged,
        Successfully = Changed,
        Apply = Changed,
        Cancel = NotSave,
        eadrCanceled = NotSave,
        NeedResrtartChannel = ChangedNeedRefreshChannel,
        CausePlayingChannel = ChangedNeedRefreshChannel,
        DoRunChannel = ChangedNeedRefreshChannel,
        RestartApp = ChangedNeedRefreshRestartApp,
        RestartApply = ChangedNeedRefreshRestartApp,
        restart_options = ChangedNeedRefreshRestartApp,
        NeedRestartApp = ChangedNeedRefreshRestartApp,
        NeedRestartProgram = ChangedNeedRefreshRestartApp,
        eadrcrRestartNeeded = ChangedNeedRefreshRestartApp,
    }
}
