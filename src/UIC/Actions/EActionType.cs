/*
 * Action categories with fixed values, from None (0) to Window (10).
 */
namespace UIC.Actions
{
    public enum EActionType
    {
        None = 0,
        Cursor = 1,
        Numbers = 2,
        Sound = 3,
        Video = 4,
        Navigation = 5,
        ChangeChannel = 6,
        Service = 7,
        System = 8,
        Record = 9,
        Window = 10,
    }
}
