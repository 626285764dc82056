using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using BaseTypes;

namespace Tools
{
	/// <summary>
	/// Record and snapshot file names from a format: %channel%, %event%, %description%, %date%
	/// (yyyy-MM-dd) and %time% (HH-mm-ss) are replaced, characters not allowed in file names
	/// become '_'.
	/// </summary>
	public class RecordFileNameGenerator
	{
		/// <summary>
		/// The guide event being recorded.
		/// </summary>
		public class EpgParams
		{
			public string Caption;
			public string Description;
		}

		public static RecordFileNameGenerator _m = new RecordFileNameGenerator();

		/// <summary>
		/// Formats offered in the options; the first is the default record format.
		/// </summary>
		public List<string> Examples = new List<string>
		{
			"%channel%_%date%_%time%",
			"%channel%_%date%_%time%_%event%",
			"%channel%",
		};

		public string Make(string format, Channel ch, EpgParams epg, DateTime localTime)
		{
			if (string.IsNullOrEmpty(format))
				format = Examples[0];
			string s = format
				.Replace("%channel%", ch != null ? (ch.m_Caption ?? "") : "")
				.Replace("%event%", epg != null ? (epg.Caption ?? "") : "")
				.Replace("%description%", epg != null ? (epg.Description ?? "") : "")
				.Replace("%date%", localTime.ToString("yyyy-MM-dd"))
				.Replace("%time%", localTime.ToString("HH-mm-ss"));
			StringBuilder sb = new StringBuilder(s.Length);
			char[] bad = Path.GetInvalidFileNameChars();
			foreach (char c in s)
				sb.Append(Array.IndexOf(bad, c) >= 0 || c == ':' || c == '\\' || c == '/' ? '_' : c);
			return sb.ToString().Trim();
		}
	}
}
