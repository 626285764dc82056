/*
 * Keeps parental-control settings (an admin password, an age limit, an enabled flag and a list of
 * blocked channels) and answers whether a channel or an age rating may be shown. Every check lets
 * content through unless protection is enabled, an admin password is set and the password last
 * given to SetPassword differs from it. Load resets to defaults, then reads an encoded text from
 * the registry and falls back to a data file. Save writes the same text to both places. The text
 * holds key=value lines and one line per channel, ends with a checksum line, and is shifted per
 * character by a key.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;

namespace ElmeVex.bc
{
    public class ParentControl
    {
        private bool m_bEnabled;
        private List<BaseTypes.ChannelID> m_Channels = new List<BaseTypes.ChannelID>();
        private string m_CurrentPassword = "";
        private string m_AdminPassword = "";
        private int m_Age = 16;

        public ParentControl() { }

        /// <summary>
        /// Stores the entered password even when it is wrong, so later checks compare against it;
        /// returns whether it matches.
        /// </summary>
        public bool SetPassword(string p)
        {
            m_CurrentPassword = p;
            return m_AdminPassword == m_CurrentPassword;
        }

        public bool CheckChannel(BaseTypes.ChannelID id)
        {
            if (!m_bEnabled) return true;
            if (m_AdminPassword.Length == 0) return true;
            if (m_CurrentPassword == m_AdminPassword) return true;
            // Only channels found in the list are blocked.
            return (IsChannelInList(id)) ? false : true;
        }

        public bool CheckAge(int age)
        {
            // An age of 0 is always allowed. Otherwise, with limit 16, a rating of 18 is refused
            // and 12 is allowed.
            if (!m_bEnabled || age == 0) return true;
            if (m_AdminPassword.Length == 0) return true;
            if (m_CurrentPassword == m_AdminPassword) return true;
            return (m_Age >= age);
        }

        public bool SetAdminPassword(string old_psw, string new_psw)
        {
            // While protection is off, the old password is not required.
            if (!IsDisabledProtection() && m_AdminPassword != old_psw) return false;
            m_AdminPassword = new_psw;
            return true;
        }

        /// <summary>
        /// Does not persist; call Save to keep the change.
        /// </summary>
        public void SetParams(bool bEnabled, int age)
        {
            m_bEnabled = bEnabled;
            m_Age = age;
        }

        public int GetAge()
        {
            return m_Age;
        }

        public bool IsChannelInList(BaseTypes.ChannelID id)
        {
            foreach (BaseTypes.ChannelID ch in m_Channels)
                if (ch.CompareID(id) == 0) return true;
            return false;
        }

        public bool UpdateChannelState(BaseTypes.ChannelID id, bool in_list)
        {
            int idx = -1;
            for (int i = 0; i < m_Channels.Count; i++)
            {
                if (m_Channels[i].CompareID(id) == 0)
                {
                    idx = i;
                    break;
                }
            }
            if (in_list && idx == -1)
                m_Channels.Add(id);
            if (!in_list && idx != -1)
                m_Channels.RemoveAt(idx);
            // True when the requested membership differs from the earlier one. For example, adding
            // a channel that is already listed gives false, and nothing is saved.
            bool ischanged = (in_list != (idx != -1));
            if (ischanged) Save();
            return ischanged;
        }

        public bool IsDisabledProtection()
        {
            return (m_AdminPassword.Length == 0 || !m_bEnabled);
        }

        private bool CheckLoadedText(string s)
        {
            if (s.Length == 0) return false;
            s = MyCryptString(s, true);
            int pos = s.IndexOf("\nsum=");
            // A position of 0 is rejected as well, so at least one character must come before the
            // checksum.
            if (pos <= 0) return false;
            uint v1 = GlobalResources.SafeToUInt32(s.Substring(pos + 5));
            // Sums the text up to and including the newline before "sum=", which is the same span
            // Save summed.
            uint v2 = MySumOfString(s.Substring(0, pos + 1));
            return (v1 == v2);
        }

        public void Load()
        {
            // Defaults are set first, so a failed or missing load leaves protection disabled.
            m_CurrentPassword = "";
            m_AdminPassword = "";
            m_Age = 16;
            m_bEnabled = false;
            m_Channels.Clear();
            string s = "";
            try
            {
                RegistryKey rk = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Prog");
                s = (rk == null) ? "" : (string)rk.GetValue("PC", "");
            }
            catch
            {
            }
            if (!CheckLoadedText(s))
            {
                if (File.Exists(GetFileName()))
                {
                    s = File.ReadAllText(GetFileName(), Encoding.UTF8);
                    if (!CheckLoadedText(s)) return;
                }
                else return;
            }
            s = MyCryptString(s, true);
            string[] lines = s.Split('\n');
            foreach (string line in lines)
            {
                // Skips short and empty lines. The "sum=" line matches no prefix and is ignored.
                if (line.Length < 4) continue;
                if (line.Substring(0, 4) == "psw=")
                {
                    m_AdminPassword = line.Substring(4);
                }
                else if (line.Substring(0, 4) == "age=")
                {
                    m_Age = GlobalResources.SafeToInt(line.Substring(4));
                }
                else if (line.Substring(0, 3) == "en=")
                {
                    m_bEnabled = (line[3] == '1');
                }
                else if (line[0] == '{')
                {
                    BaseTypes.ChannelID ch = new BaseTypes.ChannelID();
                    ch.PutFromString(line);
                    m_Channels.Add(ch);
                }
            }
        }

        private uint MySumOfString(string s)
        {
            // Each step doubles the sum and adds the character, so high bits are shifted out. For
            // "ab": 255, then 510+97=607, then 1214+98=1312.
            uint sum = 0xff;
            for (int i = 0; i < s.Length; i++) sum = (sum << 1) + s[i];
            return sum;
        }

        public static string MyCryptString(string s, bool decode)
        {
            int sl = s.Length;
            int kl = m_CryptKey.Length;
            char[] res = new char[sl];
            for (int i = 0; i < sl; i++)
                res[i] = (char)(s[i] + (decode ? -1 : 1) * m_CryptKey[i % kl]);
            return new string(res);
        }

        public void Save()
        {
            string s = "";
            s += "psw=" + m_AdminPassword + "\n";
            s += "age=" + m_Age.ToString() + "\n";
            s += "en=" + (m_bEnabled ? "1" : "0") + "\n";
            for (int i = 0; i < m_Channels.Count; i++)
                s += m_Channels[i].GetAsString() + "\n";
            s += "sum=" + MySumOfString(s).ToString() + "\n";
            string s_crypt = MyCryptString(s, false);
            // When nothing is configured, the stored value and the file are removed instead of
            // being written.
            bool bEmpty = (m_Channels.Count == 0 && m_AdminPassword.Length == 0 && !m_bEnabled);
            try
            {
                RegistryKey rk = null;
                rk = Registry.LocalMachine.CreateSubKey("SOFTWARE\\Prog",
                            RegistryKeyPermissionCheck.ReadWriteSubTree);
                if (bEmpty)
                    rk.DeleteValue("PC", false);
                else
                    rk.SetValue("PC", s_crypt, RegistryValueKind.String);
            }
            catch
            {
            }
            // Registry errors are swallowed above, but file errors are not caught here and reach
            // the caller.
            if (bEmpty)
                System.IO.File.Delete(GetFileName());
            else
                System.IO.File.WriteAllText(GetFileName(), s_crypt, Encoding.UTF8);
        }

        private string GetFileName()
        {
            return CMyOptions.GetApplicationDataPath() + @"ProgDVBNet_pc.dat";
        }
        private static string m_CryptKey = "єГl(<$Д,Й_и?ЧЎ-^Ьр4T0A?Л~?<YP&XЕy )р3_`?0нBжRгЙ=MуIо?N}лдилK>@";
    }
}
