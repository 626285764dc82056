/*
 * Keeps sections of name/value pairs in memory, read from a file and written back to it as a
 * whole, with a default returned for any missing section or name.
 */
using System.Collections.Generic;
using NoPCL;

namespace Providers
{
	/// <summary>The file where providers keep their settings: "[section]" and "name=value" lines.</summary>
	public class ProvidersConfigFile
	{
		readonly Dictionary<string, Dictionary<string, string>> m_Data = new Dictionary<string, Dictionary<string, string>>();

		public static ProvidersConfigFile Load(PclFile f)
		{
			var r = new ProvidersConfigFile();
			if (!f.IsExists()) return r;
			Dictionary<string, string> sec = null;
			foreach (var l in f.ReadAllLines(null))
			{
				var s = l.Trim();
				// Lines before the first header are dropped because sec is still null; a repeated
				// header reuses its section, so later values override earlier ones.
				if (s.StartsWith("[") && s.EndsWith("]")) { sec = r.Section(s.Substring(1, s.Length - 2)); continue; }
				int i = s.IndexOf('=');
				// Because i > 0, lines with no '=' or an empty name are skipped; the value keeps
				// everything after the first '=', so 'a=b=c' stores b=c under a.
				if (sec != null && i > 0) sec[s.Substring(0, i)] = s.Substring(i + 1);
			}
			return r;
		}

		public void Save(PclFile f)
		{
			var l = new List<string>();
			foreach (var s in m_Data)
			{
				l.Add("[" + s.Key + "]");
				foreach (var kv in s.Value) l.Add(kv.Key + "=" + kv.Value);
			}
			f.WriteAllLinesDef(l.ToArray());
		}

		Dictionary<string, string> Section(string key)
		{
			Dictionary<string, string> d;
			if (!m_Data.TryGetValue(key, out d)) m_Data[key] = d = new Dictionary<string, string>();
			return d;
		}

		public bool HasSection(string key) { return m_Data.ContainsKey(key); }
		public IEnumerable<string> Sections() { return m_Data.Keys; }

		public string ReadString(string key, string name, string def)
		{
			Dictionary<string, string> d;
			string v;
			return m_Data.TryGetValue(key, out d) && d.TryGetValue(name, out v) ? v : def;
		}
		/// <summary>
		/// Newlines become spaces so that each value stays on one line and reads back whole; null
		/// is stored as empty.
		/// </summary>
		public void WriteString(string key, string name, string value) { Section(key)[name] = (value ?? "").Replace("\n", " "); }
	}
}
