namespace UIC.LeftSide
{
    /// <summary>
    /// Results of a dialog's apply step. Changed and the two refresh values are separate bits that
    /// can be combined, while Error is -1.
    /// </summary>
    [System.FlagsAttribute]
    public enum EApplyDialogResult
    {
        Error = -1,
        NoChanged = 0,
        Changed = 1,
        ChangedNeedRefreshChannel = 2,
        ChangedNeedRefreshRestartApp = 4,
    }
}
