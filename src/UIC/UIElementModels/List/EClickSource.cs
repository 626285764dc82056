/*
 * How a list row was activated; Keyboard and KeyboardOK are aliases of KeyboardShortOK.
 */
namespace UIC.UIElementModels.List
{
    public enum EClickSource
    {
        ShortTouch,
        LongTouch2,
        KeyboardShortOK,
        KeyboardLongOK,
        RightKey,
        Keyboard = KeyboardShortOK,
        KeyboardOK = KeyboardShortOK,
    }
}
