/*
 * Each public method reads the whole file again, finds section and key by a linear scan and, for
 * writes, rewrites the whole file in UTF-8; nothing is kept between calls. A section runs from its
 * header to the next line starting with "[" or to the end of the file, and a key is the trimmed
 * text before the first "=". A missing file reads as empty, so reads return their defaults.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace IniFiles
{
    /// <summary>
    /// Reading and writing of the ini file: "[Section]" lines, "key=value" lines; names compare
    /// ignoring case, as the Windows profile functions do.
    /// </summary>
    public partial class CIniFile
    {
        List<string> Load()
        {
            if (m_IniName == null || !File.Exists(m_IniName))
                return new List<string>();
            return new List<string>(File.ReadAllLines(m_IniName, Encoding.UTF8));
        }

        static bool IsSection(string line, string section)
        {
            // Example: "  [ Updates ]" matches "updates", since both the line and the name inside
            // the brackets are trimmed.
            string t = line.Trim();
            return t.StartsWith("[") && t.EndsWith("]") &&
                string.Equals(t.Substring(1, t.Length - 2).Trim(), section, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Index of the section header, or -1; end receives the index after its last line.
        /// </summary>
        static int FindSection(List<string> lines, string section, out int end)
        {
            // The last section runs to the end of the file.
            end = lines.Count;
            // The first matching header wins; a later header with the same name is never searched.
            for (int i = 0; i < lines.Count; i++)
            {
                if (!IsSection(lines[i], section))
                    continue;
                for (int j = i + 1; j < lines.Count; j++)
                {
                    // Any line that starts with "[" after trimming ends the section, even one that
                    // is not a full header.
                    if (lines[j].TrimStart().StartsWith("["))
                    {
                        end = j;
                        break;
                    }
                }
                return i;
            }
            return -1;
        }

        static int FindKey(List<string> lines, int begin, int end, string name)
        {
            for (int i = begin; i < end; i++)
            {
                // k > 0 skips lines without "=" and lines starting with it; the first matching key
                // wins.
                int k = lines[i].IndexOf('=');
                if (k > 0 && string.Equals(lines[i].Substring(0, k).Trim(), name, StringComparison.OrdinalIgnoreCase))
                    return i;
            }
            return -1;
        }

        public bool IsKeyExists(string Section, string name)
        {
            List<string> lines = Load();
            int end;
            int s = FindSection(lines, Section, out end);
            return s >= 0 && FindKey(lines, s + 1, end, name) >= 0;
        }

        public string ReadString(string Section, string name) { return ReadString(Section, name, ""); }

        public string ReadString(string Section, string name, string def)
        {
            List<string> lines = Load();
            int end;
            int s = FindSection(lines, Section, out end);
            if (s < 0)
                return def;
            int k = FindKey(lines, s + 1, end, name);
            if (k < 0)
                return def;
            // The value is everything after the first "=", trimmed: "a = b=c" gives "b=c".
            return lines[k].Substring(lines[k].IndexOf('=') + 1).Trim();
        }

        public void WriteString(string Section, string name, string value)
        {
            List<string> lines = Load();
            // A null value is written as empty; the name is written as passed.
            string line = name + "=" + (value ?? "");
            int end;
            int s = FindSection(lines, Section, out end);
            // A missing section is appended at the end of the file together with the key.
            if (s < 0)
            {
                lines.Add("[" + Section + "]");
                lines.Add(line);
            }
            else
            {
                int k = FindKey(lines, s + 1, end, name);
                if (k >= 0)
                    lines[k] = line;
                else
                {
                    // after the last non-empty line of the section
                    while (end > s + 1 && lines[end - 1].Trim().Length == 0)
                        end--;
                    // Example: "[S]", "a=1", "", "[T]" gives end 3, the blank line moves it to 2,
                    // and the new key goes right after "a=1".
                    lines.Insert(end, line);
                }
            }
            // The folder is created so that the first write to a new location does not fail.
            string dir = Path.GetDirectoryName(m_IniName);
            if (!string.IsNullOrEmpty(dir))
                Directory.CreateDirectory(dir);
            File.WriteAllLines(m_IniName, lines.ToArray(), Encoding.UTF8);
        }

        public int ReadInt(string Section, string name, int def)
        {
            int v;
            // A missing key gives null, which TryParse rejects, so missing and non-numeric values
            // both return def.
            return int.TryParse(ReadString(Section, name, null), out v) ? v : def;
        }

        public void WriteInt(string Section, string name, int value)
        {
            WriteString(Section, name, value.ToString());
        }

        public Dictionary<string, string> ReadSection(string Section)
        {
            var res = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            List<string> lines = Load();
            int end;
            int s = FindSection(lines, Section, out end);
            // The s >= 0 test in the condition makes a missing section return an empty dictionary;
            // a repeated key keeps its last value here, while ReadString takes the first.
            for (int i = s + 1; s >= 0 && i < end; i++)
            {
                int k = lines[i].IndexOf('=');
                if (k > 0)
                    res[lines[i].Substring(0, k).Trim()] = lines[i].Substring(k + 1).Trim();
            }
            return res;
        }
    }
}
