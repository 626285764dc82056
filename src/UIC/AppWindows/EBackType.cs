/*
 * Kinds of back request passed to back handling, for example by the channel list.
 */
namespace UIC.AppWindows
{
    public enum EBackType
    {
        Normal,
        NotExit,
        UpToNextMenuLevel,
        NormalAndNoCloseMessageBox,
        LongPress,
        Channels,
        Simple,
        SmartEpg,
        BackAtChannel,
    }
}
