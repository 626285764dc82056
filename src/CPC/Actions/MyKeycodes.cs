/*
 * Turns raw key codes from keyboards, gamepads, remotes and mice into the few codes the UI acts
 * on, and decides whether a key counts as menu, back, OK or arrow. UpdateBindedList fills a sorted
 * list of keys bound to actions. Update2 and the Is* checks search that list, so a bound gamepad
 * or remote key keeps its own meaning instead of becoming Menu, Enter or Back. Update2 also reads
 * the key copies that PageUp and PageDown keep in statics. Until UpdateBindedList runs the list is
 * empty, so every such key is remapped.
 */
using System;
using System.Collections.Generic;

namespace CPC.Actions
{
    public class MyKeycodes
    {
        /// <summary>
        /// Update2 treats a true result as the press being consumed and returns Unknown instead of
        /// Back.
        /// </summary>
        public static bool OnBackGlobalFunction()
        {
            return CpcApi.Owner.HideKeyboardIfNeed();
        }

        public static bool IsMenuKey(MyKeycode key)
        {
            if (key == MyKeycode.Menu)
                return true;

            // These keys count as Menu only while no action is bound to them; IsBackKey and
            // IsOKKey apply the same rule.
            if (key == MyKeycode.TvContentsMenu || key == MyKeycode.TvMediaContextMenu ||  key == MyKeycode.ButtonY)
            {
                if (MyKeycodes._BindedKeys.BinarySearch(key) < 0)
                    return true;
            }


            return false;
        }
        public static bool IsBackKey(MyKeycode key)
        {
            if (key == MyKeycode.Back || key == MyKeycode.Escape)
                return true;

            if (key == MyKeycode.ButtonSelect || key == MyKeycode.ButtonB || key == MyKeycode.XButton2) 
            { 
                if (MyKeycodes._BindedKeys.BinarySearch(key)<0)
                    return true;
            }

            return false;
        }

        public static bool IsOKKey(MyKeycode key)
        {
            if (key == MyKeycode.Enter || key == MyKeycode.DpadCenter)
                return true;

            if (key == MyKeycode.ButtonThumbr || key == MyKeycode.ButtonA)
            {
                if (MyKeycodes._BindedKeys.BinarySearch(key) < 0)
                    return true;
            }

            return false;
        }

        public static bool IsBackFromTextEditor(MyKeycode key)
        {
            return IsOKKey(key) || IsBackKey(key) || key == MyKeycode.DpadUp || key == MyKeycode.DpadDown || key == MyKeycode.PageUp || key == MyKeycode.PageDown;
        }

        public static bool IsArrowKey2(MyKeycode key)
        {
            return key == MyKeycode.DpadLeft || key == MyKeycode.DpadUp || key == MyKeycode.DpadRight || key == MyKeycode.DpadDown;
        }
        public static bool IsArrowKeyAndPage(MyKeycode key)
        {
            return key == MyKeycode.DpadLeft || key == MyKeycode.DpadUp || key == MyKeycode.DpadRight || key == MyKeycode.DpadDown || key == MyKeycode.PageDown || key == MyKeycode.PageUp;
        }

        /// <summary>
        /// UpdateBindedList keeps this sorted because every lookup uses BinarySearch, which gives
        /// wrong answers on an unsorted list.
        /// </summary>
        static List<MyKeycode> _BindedKeys = new List<MyKeycode>();

        public static MyKeycode Update2(MyKeycode key)
        {
            // Unknown is excluded because the PageUp and PageDown constructors leave their user
            // keys Unknown, which would otherwise turn every Unknown key into PageDown. PageDown
            // is checked first, so a key bound to both becomes PageDown.
            if (key != MyKeycode.Unknown)
            {
                if (key == PageDown.StaticKeyOS)
                    return MyKeycode.PageDown;

                if (key == PageDown.StaticKeyUser)
                    return MyKeycode.PageDown;

                if (key == PageUp.StaticKeyOS)
                    return MyKeycode.PageUp;

                if (key == PageUp.StaticKeyUser)
                    return MyKeycode.PageUp;
            }
            switch (key)
            {
                case MyKeycode.GamepadLeftThumbstickDown: return MyKeycode.DpadDown;
                case MyKeycode.GamepadLeftThumbstickUp: return MyKeycode.DpadUp;
                case MyKeycode.GamepadLeftThumbstickLeft: return MyKeycode.DpadLeft;
                case MyKeycode.GamepadLeftThumbstickRight: return MyKeycode.DpadRight;

                // A bound key falls through the break and is returned unchanged, so the user
                // binding wins over the built-in remap; for example, ButtonY bound to an action
                // stays ButtonY.
                case MyKeycode.ButtonY:
                case MyKeycode.TvContentsMenu:
                case MyKeycode.TvMediaContextMenu:
                    if (_BindedKeys.BinarySearch(key) < 0)
                        return MyKeycode.Menu;
                    break;

                case MyKeycode.DpadCenter:
                    return MyKeycode.Enter;


                case MyKeycode.ButtonA:
                case MyKeycode.ButtonThumbr:
                    if (_BindedKeys.BinarySearch(key) < 0)
                        return MyKeycode.Enter;
                    break;


                // Outside the Windows platform XButton2 passes through unchanged.
                case MyKeycode.XButton2:
                    if (Customization.GlobalCPC.IsWindowsCpcPlatform)
                    {
                        if (_BindedKeys.BinarySearch(key) >= 0)
                            return key;

                        return MyKeycode.Back;
                    }
                    break;

                // Back and Escape skip the bound list and become Back, or Unknown when
                // OnBackGlobalFunction reports the press handled.
                case MyKeycode.Back:
                case MyKeycode.Escape:
                    {
                        if (!OnBackGlobalFunction())
                            return MyKeycode.Back;

                        return MyKeycode.Unknown;
                    }

                case MyKeycode.ButtonB:
                case MyKeycode.ButtonSelect:
                    if (_BindedKeys.BinarySearch(key) < 0)
                    {
                        if (!OnBackGlobalFunction())
                            return MyKeycode.Back;

                        return MyKeycode.Unknown;
                    }
                    break;

                default:
                    return key;
            }

            return key;
        }

        /// <summary>
        /// Replaces the whole list rather than merging it, then sorts it for BinarySearch;
        /// duplicates are kept and do not change whether a key is found.
        /// </summary>
        public static void UpdateBindedList(List<MyKeycode> codes)
        {
            MyKeycodes._BindedKeys.Clear();
            _BindedKeys.AddRange(codes);
            MyKeycodes._BindedKeys.Sort();
        }

        /// <summary>
        /// Relies on Num0 to Num9 and A to Z being consecutive enum values; for example Num3 gives
        /// "3", and C is 'A' plus 2, giving "C". Any other key gives an empty string.
        /// </summary>
        public static string KeyCode2Char(MyKeycode key)
        {
            if (key >= MyKeycode.Num0 && key <= MyKeycode.Num9)
                return (key - MyKeycode.Num0).ToString();

            if (key >= MyKeycode.A && key <= MyKeycode.Z)
                return ((char)((int)'A' + key - MyKeycode.A)).ToString();

            return "";
        }
    }
}
