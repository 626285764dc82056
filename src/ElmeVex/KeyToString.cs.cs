/*
 * Turns a key code plus modifier flags into a readable caption such as "Ctrl Shift A". A static
 * table holds captions for keys whose enum names read poorly, and it is filled lazily on the first
 * GetKeyboardKeyCaption call. Keys missing from the table fall back to their Keys enum name.
 */
using System;
using System.Windows.Forms;
using System.Collections;

namespace ElmeVex
{
    public class KeyToString
    {
        /// <summary>
        /// Maps Keys values to caption strings; it is shared by all calls and filled once.
        /// </summary>
        private static Hashtable m_KeysCaption = new Hashtable();

        /// <summary>
        /// Hashtable.Add throws on a duplicate key, so this must run only once; the Count check in
        /// GetKeyboardKeyCaption guards that.
        /// </summary>
        private static void InitKeysCaption()
        {
            m_KeysCaption.Add(Keys.None, " ");

            // Digit keys D0 to D9 have consecutive values, so D0 + i gives the key for digit i,
            // captioned "0" to "9".
            for (int i = 0; i < 10; ++i)
            {
                m_KeysCaption.Add((Keys)((int)Keys.D0 + i), i.ToString());
            }

            for (int i = 0; i < 10; ++i)
            {
                m_KeysCaption.Add((Keys)((int)Keys.NumPad0 + i), "Num " + i.ToString());
            }
            m_KeysCaption.Add(Keys.Back, "Backspace");
            m_KeysCaption.Add(Keys.Escape,"ESC");
            m_KeysCaption.Add(Keys.Space, "Spacebar");
            m_KeysCaption.Add(Keys.Prior, "Page Up");
            m_KeysCaption.Add(Keys.Next, "Page Down");
            m_KeysCaption.Add(Keys.Snapshot, "Print Screen");

            m_KeysCaption.Add(Keys.Multiply, "*");
            m_KeysCaption.Add(Keys.Add, "+");
            m_KeysCaption.Add(Keys.Separator, "-");
            m_KeysCaption.Add(Keys.Subtract, "-");
            m_KeysCaption.Add(Keys.Decimal, ".");
            m_KeysCaption.Add(Keys.Divide, "/");
            m_KeysCaption.Add(Keys.VolumeMute, "Mute");
            m_KeysCaption.Add(Keys.VolumeDown, "Volume Down");
            m_KeysCaption.Add(Keys.VolumeUp, "Volume Up");
            m_KeysCaption.Add(Keys.MediaNextTrack, "Next Track");
            m_KeysCaption.Add(Keys.MediaPreviousTrack, "Previous Track");
            m_KeysCaption.Add(Keys.MediaStop, "Stop");
            m_KeysCaption.Add(Keys.MediaPlayPause, "Pause");
            m_KeysCaption.Add(Keys.LaunchMail, "Launch Mail");
            m_KeysCaption.Add(Keys.SelectMedia, "Select Media");
            m_KeysCaption.Add(Keys.LaunchApplication1, "Application1");
            m_KeysCaption.Add(Keys.LaunchApplication2, "Application2");
            m_KeysCaption.Add(Keys.BrowserBack, "Browser Back");
            m_KeysCaption.Add(Keys.BrowserForward, "Browser Forward");
            m_KeysCaption.Add(Keys.BrowserRefresh, "Browser Refresh");
            m_KeysCaption.Add(Keys.BrowserStop, "Browser Stop");
            m_KeysCaption.Add(Keys.BrowserSearch, "Browser Search");
            m_KeysCaption.Add(Keys.BrowserFavorites, "Browser Favorites");
            m_KeysCaption.Add(Keys.BrowserHome, "Browser Home");

            m_KeysCaption.Add(Keys.OemBackslash, "\\");
            m_KeysCaption.Add(Keys.OemCloseBrackets, "]");
            m_KeysCaption.Add(Keys.OemMinus, "-");
            m_KeysCaption.Add(Keys.OemOpenBrackets, "[");
            m_KeysCaption.Add(Keys.OemPeriod, ".");
            m_KeysCaption.Add(Keys.OemPipe, "|");
            m_KeysCaption.Add(Keys.OemQuestion, "/");
            m_KeysCaption.Add(Keys.OemQuotes, "\"");
            m_KeysCaption.Add(Keys.OemSemicolon, ";");
            m_KeysCaption.Add(Keys.Oemcomma, ",");
            m_KeysCaption.Add(Keys.Oemplus, "+");
            m_KeysCaption.Add(Keys.Oemtilde, "`");
        }

        public static string GetKeyboardKeyCaption(System.Windows.Forms.Keys keyV, System.Windows.Forms.Keys KbModifer)
        {
            if (m_KeysCaption.Count == 0) InitKeysCaption();

            // Masking with Keys.KeyCode strips any modifier bits from keyV, so Keys.Control |
            // Keys.A becomes Keys.A; modifiers are read only from KbModifer.
            Keys kc = keyV & Keys.KeyCode;
            string s = (string)m_KeysCaption[kc];
            // The Hashtable indexer yields null for a missing key, so unlisted keys use their enum
            // name; for example, Keys.F5 gives "F5".
            if (string.IsNullOrEmpty(s)) s = kc.ToString();
            // Each prefix is prepended, so the last one checked ends up first: Shift and Ctrl
            // together give "Ctrl Shift A". With Keys.None the caption is a single space, so Ctrl
            // alone gives "Ctrl" followed by two spaces.
            if ((KbModifer & Keys.Shift) != 0) s = "Shift " + s;
            if ((KbModifer & Keys.Control) != 0) s = "Ctrl " + s;
            if ((KbModifer & Keys.Alt) != 0) s = "Alt " + s;

            return s;
        }

    }
}
