using System.Collections.Generic;
using System.IO;
using System.Text;

namespace IniFiles
{
	public partial class CIniFile
	{
		/// <summary>
		/// Removes the section header and all its lines; nothing when it is missing.
		/// </summary>
		public void DeleteSection(string Section)
		{
			List<string> lines = Load();
			int end;
			int s = FindSection(lines, Section, out end);
			if (s < 0)
				return;
			lines.RemoveRange(s, end - s);
			File.WriteAllLines(m_IniName, lines.ToArray(), Encoding.UTF8);
		}
	}
}
