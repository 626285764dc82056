/*
 * Turns a Windows Forms Keys value, which packs a key code together with modifier flags, into the
 * MyKeycode used by UIC actions. ToCPC splits off the modifiers, looks up the bare key code in the
 * static table g_ToCPCMap, and then ORs in ALT, SHIFT and CONTROL flags for each modifier that was
 * held. The table is built once, when the type is first initialized, and in the code shown it is
 * only read afterwards, so every call shares it. The mapping loses detail, because several
 * different keys map to one MyKeycode value.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace ElmeVex.bc
{
    /// <summary>
    /// Holds only static members, so callers use KeyConvertor.ToCPC directly and never need an
    /// instance.
    /// </summary>
    class KeyConvertor
    {
        /// <summary>
        /// Преобразователь выбранной кнопки клавиатуры в тип кнопки для CPC
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static UIC.Actions.MyKeycode ToCPC(Keys key)
        {
            // The lookup result starts as Unknown, and a key that is missing from the map is set
            // back to Unknown explicitly, because TryGetValue leaves its out value at the enum
            // default when it fails, and that default need not be Unknown.
            UIC.Actions.MyKeycode result_key = UIC.Actions.MyKeycode.Unknown;
            // Keys.Modifiers is the high-word mask holding the Shift, Control and Alt bits, so it
            // must be taken before the key is stripped; for Keys.Control | Keys.S, modifiers
            // becomes Control and key becomes S.
            Keys modifiers = key & Keys.Modifiers;
            // Keys.KeyCode masks the low 16 bits, leaving only the bare key that the table is
            // keyed on; without this step, any key pressed with a modifier would miss the lookup.
            key &= Keys.KeyCode;
            // A key absent from the table, such as a bare ShiftKey or ControlKey or any Oem key
            // other than minus and plus, becomes Unknown, yet it still receives modifier flags
            // below, so Ctrl with an unmapped key yields Unknown with CONTROL set.
            if (!g_ToCPCMap.TryGetValue (key, out result_key))
                result_key = UIC.Actions.MyKeycode.Unknown;

            // Each modifier is tested on its own and ORed in, so combinations build up:
            // Ctrl+Shift+F5 gives F5 | SHIFT | CONTROL. The order of the three tests does not
            // affect the result.
            if ((modifiers & Keys.Alt) != 0) result_key |= UIC.Actions.MyKeycode.ALT;
            if ((modifiers & Keys.Shift) != 0) result_key |= UIC.Actions.MyKeycode.SHIFT;
            if ((modifiers & Keys.Control) != 0) result_key |= UIC.Actions.MyKeycode.CONTROL;
            return result_key;
        }
        /// <summary>
        /// Some targets are shared, so they cannot be mapped back: Back and Delete both give Del;
        /// numpad and top-row digits both give Num0..Num9; BrowserStop and MediaStop both give
        /// MediaStop; LaunchApplication1 and LaunchApplication2 both give F22; LaunchMail and
        /// SelectMedia reuse F24 and F23. None maps to Unknown explicitly. The initializer calls
        /// Add for each entry, so a repeated Keys entry would throw while the type initializes, and
        /// the class would then fail on first use.
        /// </summary>
        private static SortedDictionary<System.Windows.Forms.Keys, UIC.Actions.MyKeycode> g_ToCPCMap = new SortedDictionary<System.Windows.Forms.Keys, UIC.Actions.MyKeycode>
        {
                {System.Windows.Forms.Keys.None, UIC.Actions.MyKeycode.Unknown},

                {System.Windows.Forms.Keys.Cancel, UIC.Actions.MyKeycode.Cancel},
                {System.Windows.Forms.Keys.Back, UIC.Actions.MyKeycode.Del},
                {System.Windows.Forms.Keys.Tab, UIC.Actions.MyKeycode.Tab},
                {System.Windows.Forms.Keys.Clear, UIC.Actions.MyKeycode.Clear},

                {System.Windows.Forms.Keys.Return, UIC.Actions.MyKeycode.Enter},

                {System.Windows.Forms.Keys.Pause, UIC.Actions.MyKeycode.MediaPause},
                {System.Windows.Forms.Keys.Escape, UIC.Actions.MyKeycode.Escape},

                {System.Windows.Forms.Keys.Space, UIC.Actions.MyKeycode.Space},
                {System.Windows.Forms.Keys.Prior, UIC.Actions.MyKeycode.PageUp},
                {System.Windows.Forms.Keys.Next, UIC.Actions.MyKeycode.PageDown},
                {System.Windows.Forms.Keys.End, UIC.Actions.MyKeycode.MoveEnd},
                {System.Windows.Forms.Keys.Home, UIC.Actions.MyKeycode.Home},
                {System.Windows.Forms.Keys.Left, UIC.Actions.MyKeycode.DpadLeft},
                {System.Windows.Forms.Keys.Up, UIC.Actions.MyKeycode.DpadUp},
                {System.Windows.Forms.Keys.Right, UIC.Actions.MyKeycode.DpadRight},
                {System.Windows.Forms.Keys.Down, UIC.Actions.MyKeycode.DpadDown},
                {System.Windows.Forms.Keys.Select, UIC.Actions.MyKeycode.ButtonSelect},

                {System.Windows.Forms.Keys.Print, UIC.Actions.MyKeycode.Print},
                {System.Windows.Forms.Keys.Execute, UIC.Actions.MyKeycode.Execute},
                {System.Windows.Forms.Keys.Snapshot, UIC.Actions.MyKeycode.Snapshot},

                {System.Windows.Forms.Keys.Insert, UIC.Actions.MyKeycode.Insert},
                {System.Windows.Forms.Keys.Delete, UIC.Actions.MyKeycode.Del},
                {System.Windows.Forms.Keys.Help, UIC.Actions.MyKeycode.Help},

                {System.Windows.Forms.Keys.NumPad0, UIC.Actions.MyKeycode.Num0},
                {System.Windows.Forms.Keys.NumPad1, UIC.Actions.MyKeycode.Num1},
                {System.Windows.Forms.Keys.NumPad2, UIC.Actions.MyKeycode.Num2},
                {System.Windows.Forms.Keys.NumPad3, UIC.Actions.MyKeycode.Num3},
                {System.Windows.Forms.Keys.NumPad4, UIC.Actions.MyKeycode.Num4},
                {System.Windows.Forms.Keys.NumPad5, UIC.Actions.MyKeycode.Num5},
                {System.Windows.Forms.Keys.NumPad6, UIC.Actions.MyKeycode.Num6},
                {System.Windows.Forms.Keys.NumPad7, UIC.Actions.MyKeycode.Num7},
                {System.Windows.Forms.Keys.NumPad8, UIC.Actions.MyKeycode.Num8},
                {System.Windows.Forms.Keys.NumPad9, UIC.Actions.MyKeycode.Num9},
                {System.Windows.Forms.Keys.D0, UIC.Actions.MyKeycode.Num0},
                {System.Windows.Forms.Keys.D1, UIC.Actions.MyKeycode.Num1},
                {System.Windows.Forms.Keys.D2, UIC.Actions.MyKeycode.Num2},
                {System.Windows.Forms.Keys.D3, UIC.Actions.MyKeycode.Num3},
                {System.Windows.Forms.Keys.D4, UIC.Actions.MyKeycode.Num4},
                {System.Windows.Forms.Keys.D5, UIC.Actions.MyKeycode.Num5},
                {System.Windows.Forms.Keys.D6, UIC.Actions.MyKeycode.Num6},
                {System.Windows.Forms.Keys.D7, UIC.Actions.MyKeycode.Num7},
                {System.Windows.Forms.Keys.D8, UIC.Actions.MyKeycode.Num8},
                {System.Windows.Forms.Keys.D9, UIC.Actions.MyKeycode.Num9},

                {System.Windows.Forms.Keys.A, UIC.Actions.MyKeycode.A},
                {System.Windows.Forms.Keys.B, UIC.Actions.MyKeycode.B},
                {System.Windows.Forms.Keys.C, UIC.Actions.MyKeycode.C},
                {System.Windows.Forms.Keys.D, UIC.Actions.MyKeycode.D},
                {System.Windows.Forms.Keys.E, UIC.Actions.MyKeycode.E},
                {System.Windows.Forms.Keys.F, UIC.Actions.MyKeycode.F},
                {System.Windows.Forms.Keys.G, UIC.Actions.MyKeycode.G},
                {System.Windows.Forms.Keys.H, UIC.Actions.MyKeycode.H},
                {System.Windows.Forms.Keys.I, UIC.Actions.MyKeycode.I},
                {System.Windows.Forms.Keys.J, UIC.Actions.MyKeycode.J},
                {System.Windows.Forms.Keys.K, UIC.Actions.MyKeycode.K},
                {System.Windows.Forms.Keys.L, UIC.Actions.MyKeycode.L},
                {System.Windows.Forms.Keys.M, UIC.Actions.MyKeycode.M},
                {System.Windows.Forms.Keys.N, UIC.Actions.MyKeycode.N},
                {System.Windows.Forms.Keys.O, UIC.Actions.MyKeycode.O},
                {System.Windows.Forms.Keys.P, UIC.Actions.MyKeycode.P},
                {System.Windows.Forms.Keys.Q, UIC.Actions.MyKeycode.Q},
                {System.Windows.Forms.Keys.R, UIC.Actions.MyKeycode.R},
                {System.Windows.Forms.Keys.S, UIC.Actions.MyKeycode.S},
                {System.Windows.Forms.Keys.T, UIC.Actions.MyKeycode.T},
                {System.Windows.Forms.Keys.U, UIC.Actions.MyKeycode.U},
                {System.Windows.Forms.Keys.V, UIC.Actions.MyKeycode.V},
                {System.Windows.Forms.Keys.W, UIC.Actions.MyKeycode.W},
                {System.Windows.Forms.Keys.X, UIC.Actions.MyKeycode.X},
                {System.Windows.Forms.Keys.Y, UIC.Actions.MyKeycode.Y},
                {System.Windows.Forms.Keys.Z, UIC.Actions.MyKeycode.Z},

                {System.Windows.Forms.Keys.Sleep, UIC.Actions.MyKeycode.Sleep},
                {System.Windows.Forms.Keys.Multiply, UIC.Actions.MyKeycode.NumpadMultiply},
                {System.Windows.Forms.Keys.Add, UIC.Actions.MyKeycode.NumpadAdd},
                {System.Windows.Forms.Keys.Separator, UIC.Actions.MyKeycode.Separator},
                {System.Windows.Forms.Keys.Subtract, UIC.Actions.MyKeycode.NumpadSubtract},
                {System.Windows.Forms.Keys.Decimal, UIC.Actions.MyKeycode.Decimal},
                {System.Windows.Forms.Keys.Divide, UIC.Actions.MyKeycode.NumpadDivide},

                {System.Windows.Forms.Keys.F1, UIC.Actions.MyKeycode.F1},
                {System.Windows.Forms.Keys.F2, UIC.Actions.MyKeycode.F2},
                {System.Windows.Forms.Keys.F3, UIC.Actions.MyKeycode.F3},
                {System.Windows.Forms.Keys.F4, UIC.Actions.MyKeycode.F4},
                {System.Windows.Forms.Keys.F5, UIC.Actions.MyKeycode.F5},
                {System.Windows.Forms.Keys.F6, UIC.Actions.MyKeycode.F6},
                {System.Windows.Forms.Keys.F7, UIC.Actions.MyKeycode.F7},
                {System.Windows.Forms.Keys.F8, UIC.Actions.MyKeycode.F8},
                {System.Windows.Forms.Keys.F9, UIC.Actions.MyKeycode.F9},
                {System.Windows.Forms.Keys.F10, UIC.Actions.MyKeycode.F10},
                {System.Windows.Forms.Keys.F11, UIC.Actions.MyKeycode.F11},
                {System.Windows.Forms.Keys.F12, UIC.Actions.MyKeycode.F12},
                {System.Windows.Forms.Keys.F13, UIC.Actions.MyKeycode.F13},
                {System.Windows.Forms.Keys.F14, UIC.Actions.MyKeycode.F14},
                {System.Windows.Forms.Keys.F15, UIC.Actions.MyKeycode.F15},
                {System.Windows.Forms.Keys.F16, UIC.Actions.MyKeycode.F16},
                {System.Windows.Forms.Keys.F17, UIC.Actions.MyKeycode.F17},
                {System.Windows.Forms.Keys.F18, UIC.Actions.MyKeycode.F18},
                {System.Windows.Forms.Keys.F19, UIC.Actions.MyKeycode.F19},
                {System.Windows.Forms.Keys.F20, UIC.Actions.MyKeycode.F20},
                {System.Windows.Forms.Keys.F21, UIC.Actions.MyKeycode.F21},
                {System.Windows.Forms.Keys.F22, UIC.Actions.MyKeycode.F22},
                {System.Windows.Forms.Keys.F23, UIC.Actions.MyKeycode.F23},
                {System.Windows.Forms.Keys.F24, UIC.Actions.MyKeycode.F24},

                {System.Windows.Forms.Keys.NumLock, UIC.Actions.MyKeycode.NumberKeyLock},
                {System.Windows.Forms.Keys.Scroll, UIC.Actions.MyKeycode.Scroll},

                {System.Windows.Forms.Keys.Apps, UIC.Actions.MyKeycode.AppSwitch},

		{System.Windows.Forms.Keys.MediaPreviousTrack, UIC.Actions.MyKeycode.MediaPrevious},
		{System.Windows.Forms.Keys.MediaNextTrack, UIC.Actions.MyKeycode.MediaNext},

		{System.Windows.Forms.Keys.BrowserRefresh, UIC.Actions.MyKeycode.Refresh},

		{System.Windows.Forms.Keys.MediaStop, UIC.Actions.MyKeycode.MediaStop},

		{System.Windows.Forms.Keys.MediaPlayPause, UIC.Actions.MyKeycode.MediaPlayPause},
		{System.Windows.Forms.Keys.BrowserSearch, UIC.Actions.MyKeycode.Search},
		{System.Windows.Forms.Keys.BrowserFavorites, UIC.Actions.MyKeycode.Favorites},
		{System.Windows.Forms.Keys.BrowserBack, UIC.Actions.MyKeycode.MediaStepBackward},
		{System.Windows.Forms.Keys.BrowserForward, UIC.Actions.MyKeycode.MediaStepForward},
		{System.Windows.Forms.Keys.BrowserStop, UIC.Actions.MyKeycode.MediaStop},
		{System.Windows.Forms.Keys.VolumeUp, UIC.Actions.MyKeycode.VolumeUp},
		{System.Windows.Forms.Keys.VolumeDown, UIC.Actions.MyKeycode.VolumeDown},
		{System.Windows.Forms.Keys.VolumeMute, UIC.Actions.MyKeycode.VolumeMute},

		{System.Windows.Forms.Keys.LaunchMail, UIC.Actions.MyKeycode.F24},
		{System.Windows.Forms.Keys.SelectMedia, UIC.Actions.MyKeycode.F23},
		{System.Windows.Forms.Keys.LaunchApplication1, UIC.Actions.MyKeycode.F22},
		{System.Windows.Forms.Keys.LaunchApplication2, UIC.Actions.MyKeycode.F22},


                {System.Windows.Forms.Keys.Play, UIC.Actions.MyKeycode.MediaPlay},
                {System.Windows.Forms.Keys.Zoom, UIC.Actions.MyKeycode.ZoomIn},
                {System.Windows.Forms.Keys.OemMinus, UIC.Actions.MyKeycode.Minus},
		{System.Windows.Forms.Keys.Oemplus, UIC.Actions.MyKeycode.Plus},

        };
    }
}
