/*
 * Sorts raw key codes from keyboards, TV remotes, gamepads and mice into common navigation
 * meanings. Update2 maps alternate inputs onto canonical Menu, Enter, Back, Page and Dpad codes,
 * and the Is*Key tests accept the same alternates. Both consult one static sorted list of
 * user-bound keys. A gamepad or remote key found in that list keeps its own code instead of acting
 * as Menu, OK or Back. KeyCode2String and KeyCode2Char turn codes into display text;
 * KeyCode2String removes modifier flags first.
 */
using System;
using System.Collections.Generic;
using UIC.Actions.Items;

namespace UIC.Actions
{
    public class MyKeycodes
    {
        /// <summary>
        /// Menu always counts. TvContentsMenu, TvMediaContextMenu and ButtonY count only while
        /// absent from the bound list, so once ButtonY is bound to an action, this returns false
        /// for it.
        /// </summary>
        public static bool IsMenuKey(MyKeycode key)
        {
            if (key == MyKeycode.Menu)
                return true;
            if (key == MyKeycode.TvContentsMenu || key == MyKeycode.TvMediaContextMenu || key == MyKeycode.ButtonY)
                if(_BindedKeys.BinarySearch(key) < 0)
                    return true;
            return false;
        }

        /// <summary>
        /// Back and Escape always count; ButtonSelect, ButtonB and XButton2 count only while
        /// unbound. Unlike Update2, the XButton2 case here does not depend on the platform.
        /// </summary>
        public static bool IsBackKey(MyKeycode key)
        {
            if (key == MyKeycode.Back || key == MyKeycode.Escape)
                return true;
            if( key == MyKeycode.ButtonSelect || key == MyKeycode.ButtonB || key == MyKeycode.XButton2 )
                if (_BindedKeys.BinarySearch(key) < 0)
                    return true;
            return false;
        }

        /// <summary>
        /// Enter and DpadCenter always count; ButtonThumbr and ButtonA count only while unbound,
        /// matching what Update2 turns into Enter.
        /// </summary>
        public static bool IsOKKey(MyKeycode key)
        {
            if (key == MyKeycode.Enter || key == MyKeycode.DpadCenter)
                return true;
            if( key == MyKeycode.ButtonThumbr || key == MyKeycode.ButtonA )
                if (_BindedKeys.BinarySearch(key) < 0)
                    return true;
            return false;
        }

        /// <summary>
        /// Any OK or Back key, including unbound gamepad alternates, ends editing, as do vertical
        /// Dpad and page keys; left and right are not included.
        /// </summary>
        public static bool IsBackFromTextEditor(MyKeycode key)
        {
            return IsOKKey(key) || IsBackKey(key) || key == MyKeycode.DpadUp || key == MyKeycode.DpadDown || key == MyKeycode.PageUp || key == MyKeycode.PageDown;
        }

        public static bool IsArrowKey2(MyKeycode key)
        {
            return key == MyKeycode.DpadLeft || key == MyKeycode.DpadUp || key == MyKeycode.DpadRight || key == MyKeycode.DpadDown;
        }

        /// <summary>
        /// Same set as IsArrowKey2 plus the two page keys.
        /// </summary>
        public static bool IsArrowKeyAndPage(MyKeycode key)
        {
            return key == MyKeycode.DpadLeft || key == MyKeycode.DpadUp || key == MyKeycode.DpadRight || key == MyKeycode.DpadDown || key == MyKeycode.PageDown || key == MyKeycode.PageUp;
        }

        /// <summary>
        /// Returns the canonical code for key, or key itself when nothing applies or when a bound
        /// gamepad or remote key must keep its own meaning.
        /// </summary>
        public static MyKeycode Update2(MyKeycode key)
        {
            // Unknown is excluded so it cannot match a StaticKeyOS or StaticKeyUser that is set to
            // Unknown.
            if(key != MyKeycode.Unknown)
            {
                // Page keys are checked before the switch, so a key chosen as
                // PageDown.StaticKeyUser turns into PageDown even if the switch below would map it
                // differently.
                if( key == PageDown.StaticKeyOS || key == PageDown.StaticKeyUser )
                    return MyKeycode.PageDown;
                if( key == PageUp.StaticKeyOS || key == PageUp.StaticKeyUser )
                    return MyKeycode.PageUp;
            }

            switch (key)
            {
            case MyKeycode.GamepadLeftThumbstickDown:
                return MyKeycode.DpadDown;
            case MyKeycode.GamepadLeftThumbstickUp:
                return MyKeycode.DpadUp;
            case MyKeycode.GamepadLeftThumbstickLeft:
                return MyKeycode.DpadLeft;
            case MyKeycode.GamepadLeftThumbstickRight:
                return MyKeycode.DpadRight;
            case MyKeycode.ButtonY:
            case MyKeycode.TvContentsMenu:
            case MyKeycode.TvMediaContextMenu:
                // A bound key leaves the switch through break and is returned unchanged at the
                // end.
                if (_BindedKeys.BinarySearch(key) < 0)
                    return MyKeycode.Menu;
                break;
            case MyKeycode.DpadCenter:
                return MyKeycode.Enter;
            case MyKeycode.ButtonThumbr:
            case MyKeycode.ButtonA:
                if (_BindedKeys.BinarySearch(key) < 0)
                    return MyKeycode.Enter;
                break;
            case MyKeycode.XButton2:
                // XButton2 becomes Back only on Windows platforms; elsewhere, and whenever it is
                // bound, it is returned unchanged.
                if (CPC.Customization.GlobalCPC.IsAnyWindowsCpcPlatform)
                {
                    if (_BindedKeys.BinarySearch(key) >= 0)
                        return key;
                    return MyKeycode.Back;
                }
                break;
            case MyKeycode.Escape:
            case MyKeycode.Back:
                return MyKeycode.Back;
            case MyKeycode.ButtonSelect:
            case MyKeycode.ButtonB:
                if (_BindedKeys.BinarySearch(key) < 0)
                    return MyKeycode.Back;
                break;
            default:
                return key;
            }
            return key;
        }

        /// <summary>
        /// Kept sorted ascending so BinarySearch works. BinarySearch returns a negative value for
        /// an absent key. The list starts empty, so until bindings arrive, every alternate key is
        /// mapped.
        /// </summary>
        static List<MyKeycode> _BindedKeys = new List<MyKeycode>();

        /// <summary>
        /// Copies the given codes into the existing list rather than keeping the caller's list.
        /// Sorting is required, because every lookup uses BinarySearch.
        /// </summary>
        public static void UpdateBindedList(List<MyKeycode> codes)
        {
            _BindedKeys.Clear();
            _BindedKeys.AddRange(codes);
            _BindedKeys.Sort();
        }

        /// <summary>
        /// Uses the offset from the start of each range, which relies on contiguous enum values.
        /// For example, Num7 gives "7" and C gives "C". Any other key gives an empty string.
        /// </summary>
        public static string KeyCode2Char(MyKeycode key)
        {
            string s = "";

            if (key >= MyKeycode.Num0 && key <= MyKeycode.Num9)
                return s + (int)((int)key - (int)MyKeycode.Num0);
            if (key >= MyKeycode.A && key <= MyKeycode.Z)
                return s + (char)((char)'A' + (int)key - (int)MyKeycode.A);
            return "";
        }
        
        /// <summary>
        /// Mouse buttons get localized names and a few keys get short labels. Any other key uses
        /// its enum name with a leading Media or Dpad prefix removed, so MediaClose shows as Close.
        /// The length checks leave a name that is exactly the prefix unchanged.
        /// </summary>
        static string MyKeycode2String(MyKeycode key)
        {
            switch (key)
            {
            case MyKeycode.Unknown:
                return "";
            case MyKeycode.DpadLeft:
                return "Left";
            case MyKeycode.DpadRight:
                return "Right";
            case MyKeycode.DpadUp:
                return "Up";
            case MyKeycode.DpadDown:
                return "Down";
            case MyKeycode.MoveEnd:
                return "End";
            case MyKeycode.MoveHome:
                return "Home";
            case MyKeycode.NumpadAdd:
                return "Num+";
            case MyKeycode.NumpadSubtract:
                return "Num-";
            case MyKeycode.VolumeMute:
                return "Mute";
            case MyKeycode.VolumeDown:
                return "Vol-";
            case MyKeycode.VolumeUp:
                return "Vol+";
            case MyKeycode.MiddleButton:
                return CPC.Loc.g.GetString("MiddleButtonClick");
            case MyKeycode.MouseMiddleDbl:
                return CPC.Loc.g.GetString("MiddleButtonDoubleClick");
            case MyKeycode.LeftDblClickButton:
                return CPC.Loc.g.GetString("LeftButtonDoubleClick");
            case MyKeycode.XButton1:
                return CPC.Loc.g.GetString("XButton1click");
            case MyKeycode.XButton2:
                return CPC.Loc.g.GetString("XButton2click");
            case MyKeycode.MouseXButton1Dbl:
                return CPC.Loc.g.GetString("XButton1DoubleClick");
            case MyKeycode.MouseXButton2Dbl:
                return CPC.Loc.g.GetString("XButton2DoubleClick");
            case MyKeycode.MouseWheelUp:
                return CPC.Loc.g.GetString("MouseWheelUp");
            case MyKeycode.MouseWheelDown:
                return CPC.Loc.g.GetString("MouseWheelDown");
            }

            string s = key.ToString();
            if (s.Length > 5 && s.Substring(0, 5) == "Media")
                s = s.Substring(5);
            else
            if (s.Length > 4 && s.Substring(0, 4) == "Dpad")   // TV remote
                s = s.Substring(4);
            return s;
        }

        /// <summary>
        /// Each modifier flag that is present is appended and then cleared, so only the base key
        /// reaches MyKeycode2String. Modifiers always appear in the order Alt, Ctrl, Win, Shift;
        /// for example, D with CONTROL and ALT gives "Alt+Ctrl+D".
        /// </summary>
        public static string KeyCode2String(MyKeycode key)
        {
            string s = "";

            if ((key & MyKeycode.ALT) == MyKeycode.ALT)
            {
                s += "Alt+";
                key &= ~MyKeycode.ALT;
            }

            if ((key & MyKeycode.CONTROL) == MyKeycode.CONTROL)
            {
                s += "Ctrl+";
                key &= ~MyKeycode.CONTROL;
            }

            if ((key & MyKeycode.WINDOWS) == MyKeycode.WINDOWS)
            {
                s += "Win+";
                key &= ~MyKeycode.WINDOWS;
            }

            if ((key & MyKeycode.SHIFT) == MyKeycode.SHIFT)
            {
                s += "Shift+";
                key &= ~MyKeycode.SHIFT;
            }

            return s + MyKeycode2String(key);
        }
    }
}
