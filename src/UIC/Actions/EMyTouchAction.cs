/*
 * Touch and pointer event codes in which several names share a value. Pointer1Down and PointerDown
 * are both 5, and PointerIdShift, PointerIndexShift and Scroll are all 8. The right-button and
 * double-click codes start at 50000.
 */
namespace UIC.Actions
{
    public enum EMyTouchAction
    {
        Down = 0,
        Up = 1,
        Move = 2,
        Cancel = 3,
        Outside = 4,
        Pointer1Down = 5,
        PointerDown = 5,
        Pointer1Up = 6,
        PointerUp = 6,
        HoverMove = 7,
        PointerIdShift = 8,
        PointerIndexShift = 8,
        Scroll = 8,
        HoverEnter = 9,
        HoverExit = 10,
        ButtonPress = 11,
        ButtonRelease = 12,
        Unknow = 240,
        RightButtonDown = 50000,
        RightButtonUp = 50001,
        LeftDblClick = 50002,
    }
}
