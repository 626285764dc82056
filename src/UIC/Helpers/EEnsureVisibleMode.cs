/*
 * Modes for bringing a focused list item into view; SetFocusedItem takes one.
 */
namespace UIC.Helpers
{
    public enum EEnsureVisibleMode
    {
        NotSet,
        None,
        MakeVisible,
        Center,
        MakeVisibleWithEvenInInfinityList,
    }
}
