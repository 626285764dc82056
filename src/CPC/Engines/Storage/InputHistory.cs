using System;
using System.Collections.Generic;
using CPC.Engines.Settings;

namespace CPC.Engines.Storage
{
    /// <summary>
    /// What the user typed into url boxes, newest first, kept in the ini per kind of box.
    /// </summary>
    public class InputHistory
    {
        public enum Aliases { QuickLine, GuideUrl, M3uUrl, VodListUrl, YoutubeUrl }

        public static InputHistory _m = new InputHistory();

        const int MAX = 20;

        static string Section(Aliases a)
        {
            return "InputHistory_" + a.ToString();
        }

        public List<string> GetHistory(Aliases a)
        {
            var list = new List<string>();
            if (CpcEnginesOptions.Ini == null)
                return list;
            for (int i = 0; i < MAX; i++)
            {
                string s = CpcEnginesOptions.Ini.ReadString(Section(a), i.ToString(), "");
                if (s.Length == 0)
                    break;
                list.Add(s);
            }
            return list;
        }

        /// <summary> puts s first; an equal older entry is removed </summary>
        public void AddHistory(Aliases a, string s)
        {
            if (string.IsNullOrEmpty(s) || CpcEnginesOptions.Ini == null)
                return;
            List<string> list = GetHistory(a);
            list.RemoveAll(x => string.Equals(x, s, StringComparison.OrdinalIgnoreCase));
            list.Insert(0, s);
            for (int i = 0; i < MAX; i++)
                CpcEnginesOptions.Ini.WriteString(Section(a), i.ToString(), i < list.Count ? list[i] : "");
        }
    }
}
