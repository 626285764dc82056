/*
 * Turns a key code plus modifier flags into a readable shortcut caption such as "Ctrl Num 5". A
 * static table holds captions for digits, keypad, media, browser and punctuation keys. It is
 * filled on the first call and used by every later lookup.
 */
using System;
using System.Windows.Forms;
using System.Collections;

namespace ElmeVex
{
    public class KeyToString
    {
        /// <summary>
        /// Maps a Keys value to its caption, and Keys.None maps to a single space. Keys absent from
        /// the table read back as null.
        /// </summary>
        static System.Collections.Hashtable m_KeysCaption = new System.Collections.Hashtable();
        /// <summary>
        /// Add throws on a repeated key, so each Keys value may appear only once in this method.
        /// </summary>
        static private void InitKeysCaption()
        {
            m_KeysCaption.Add(Keys.None, " ");

            // Keys.D0 to D9 are consecutive, so D0 + i covers the top-row digits 0-9. NumPad0 + i
            // likewise covers the keypad digits as "Num 0" to "Num 9".
            for (int i = 0; i < 10; i++) m_KeysCaption.Add(Keys.D0 + i, i.ToString());
            for (int i = 0; i < 10; i++) m_KeysCaption.Add(Keys.NumPad0 + i, "Num " + i.ToString());

            m_KeysCaption.Add(Keys.Back, "Backspace");
            m_KeysCaption.Add(Keys.Escape, "ESC");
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

            m_KeysCaption.Add(Keys.OemBackslash, @"\");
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

        /// <summary>
        /// Modifier bits in keyV are dropped, and only KbModifier supplies the prefixes. The
        /// prefixes are built inside out, so Ctrl+Shift+A gives "Ctrl Shift A". Keys without a
        /// caption use the enum name.
        /// </summary>
        static public string GetKeyboardKeyCaption(Keys keyV, Keys KbModifier)
        {
            // An empty table means the captions are not yet loaded.
            if (m_KeysCaption.Count == 0) InitKeysCaption();
            // The table holds plain key codes only, so Keys.Control | Keys.A has to be reduced to
            // Keys.A before the lookup.
            Keys key = keyV & Keys.KeyCode;
            string key_caption = (string)m_KeysCaption[key];
            // Keys.None finds " ", which is not empty, so a lone Ctrl press gives "Ctrl" followed
            // by two spaces. Keys.F5 has no entry and becomes "F5".
            if (string.IsNullOrEmpty(key_caption)) key_caption = key.ToString();
            if ((KbModifier & Keys.Shift) != 0) key_caption = "Shift " + key_caption;
            if ((KbModifier & Keys.Control) != 0) key_caption = "Ctrl " + key_caption;
            if ((KbModifier & Keys.Alt) != 0) key_caption = "Alt " + key_caption;
            return key_caption;
        }
    }
}
