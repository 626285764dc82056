using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using BaseEngine;
using BaseTypes;
using ProviderParams = BaseEngine.ProviderParams;

namespace CPC.Engines.ProgEngine
{
    /// <summary>
    /// Text forms of the objects passed to the engine: one "name=value" line per public field
    /// (struct fields as "name.field=value", arrays of structs as "name.index.field=value"); other
    /// arrays and class fields are left out.
    /// </summary>
    public static class JniTextConvertor
    {
        static void Write(StringBuilder sb, string prefix, object o)
        {
            if (o == null)
                return;
            foreach (FieldInfo f in o.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                Type t = f.FieldType;
                object v = f.GetValue(o);
                if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(TimeSpan) || t == typeof(DateTime))
                {
                    if (v == null)
                        continue;
                    string s = v is DateTime ? ((DateTime)v).ToFileTimeUtc().ToString(CultureInfo.InvariantCulture) : Convert.ToString(v, CultureInfo.InvariantCulture);
                    sb.Append(prefix).Append(f.Name).Append('=').Append(s.Replace("\r", "").Replace("\n", " ")).Append('\n');
                }
                else if (t.IsValueType && !t.IsArray)
                    Write(sb, prefix + f.Name + ".", v);
                else if (t.IsArray && v != null && t.GetElementType().IsValueType && !t.GetElementType().IsPrimitive)
                {
                    Array a = (Array)v;
                    for (int i = 0; i < a.Length; i++)
                        Write(sb, prefix + f.Name + "." + i.ToString(CultureInfo.InvariantCulture) + ".", a.GetValue(i));
                }
            }
        }

        static string ToJni(object o)
        {
            StringBuilder sb = new StringBuilder();
            Write(sb, "", o);
            return sb.ToString();
        }

        public static string TransponderInfoParamsToJni(TransponderInfo tr)
        {
            return ToJni(tr);
        }

        /// <summary> bufferingMs above zero replaces the provider's own buffering time </summary>
        public static string ProviderParamsToJni(ProviderParams p, int bufferingMs)
        {
            if (p == null)
                return "";
            string s = ToJni(p);
            if (bufferingMs > 0)
                s += "m_BufferingInMs=" + bufferingMs.ToString(CultureInfo.InvariantCulture) + "\n";
            return s;
        }

        public static string JniFromChannel(Channel ch)
        {
            return ToJni(ch);
        }

        /// <summary> the channel's text description fields, and the provider's user agent where the channel has none </summary>
        public static string ChannelExtFieldsParamsToJni(ProviderParams p, Channel ch)
        {
            string s = ch == null ? "" : ToJni(ch.m_TextDescription);
            if (p != null && !String.IsNullOrEmpty(p.m_UserAgent) && (ch == null || String.IsNullOrEmpty(ch.m_IptvUserAgent)))
                s += "m_IptvUserAgent=" + p.m_UserAgent + "\n";
            return s;
        }

        /// <summary>
        /// Plugin menu from the engine's list: one item a line, "id TAB caption TAB flags", led by one
        /// TAB per sub-level; flags hold 'c' checked, 'd' disabled, 's' separator.
        /// </summary>
        public static PluginMenuItem Text2PluginsMenus(string text)
        {
            PluginMenuItem root = new PluginMenuItem();
            root.m_SubItems = new List<PluginMenuItem>();
            if (String.IsNullOrEmpty(text))
                return root;
            List<PluginMenuItem> levels = new List<PluginMenuItem>();
            levels.Add(root);
            foreach (string line in text.Split('\n'))
            {
                string l = line.TrimEnd('\r');
                int depth = 0;
                while (depth < l.Length && l[depth] == '\t')
                    depth++;
                string[] parts = l.Substring(depth).Split('\t');
                int id;
                if (!int.TryParse(parts[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out id))
                    continue;
                PluginMenuItem it = new PluginMenuItem();
                it.m_ID = id;
                it.m_Caption = parts.Length > 1 ? parts[1] : "";
                string flags = parts.Length > 2 ? parts[2] : "";
                it.m_bChecked = flags.IndexOf('c') >= 0;
                it.m_bDisabled = flags.IndexOf('d') >= 0;
                it.m_bSeparator = flags.IndexOf('s') >= 0;
                int d = Math.Min(depth, levels.Count - 1);
                if (levels[d].m_SubItems == null)
                    levels[d].m_SubItems = new List<PluginMenuItem>();
                levels[d].m_SubItems.Add(it);
                levels.RemoveRange(d + 1, levels.Count - d - 1);
                levels.Add(it);
            }
            return root;
        }

        /// <summary> the engine's time: a decimal FILETIME in UTC </summary>
        public static DateTime DateTimeFromStateString(string s)
        {
            long ft;
            if (!long.TryParse(s.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out ft) || ft < 0)
                return DateTime.MinValue;
            return DateTime.FromFileTimeUtc(ft);
        }
    }
}
