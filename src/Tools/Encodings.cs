using System.Collections.Generic;
using System.Text;

namespace Tools
{
	/// <summary>
	/// Text code pages offered for playlists and for the engine's channel texts.
	/// </summary>
	public static class Encodings
	{
		static readonly int[] CodePages = { 0, 65001, 1250, 1251, 1252, 1253, 1254, 1255, 1256, 1257, 866, 28591, 28592, 28595, 20866, 21866, 936, 950, 932, 949 };

		/// <summary>
		/// The encoding of a code page; UTF-8 for 0 or an unknown page.
		/// </summary>
		public static Encoding GetEncoding(int codepage)
		{
			if (codepage != 0)
			{
				try
				{
					return Encoding.GetEncoding(codepage);
				}
				catch (System.ArgumentException)
				{
				}
				catch (System.NotSupportedException)
				{
				}
			}
			return Encoding.UTF8;
		}

		static string Caption(int cp)
		{
			if (cp == 0)
				return CPC.Loc.g.GetString("Auto");
			try
			{
				return cp + " " + Encoding.GetEncoding(cp).EncodingName;
			}
			catch (System.Exception)
			{
				return cp.ToString();
			}
		}

		/// <summary>
		/// Fills captions and code pages; current becomes the index of the given page (0 if absent).
		/// </summary>
		public static void GetCodePages(int codepage, ref int current, List<string> captions, List<int> values)
		{
			current = 0;
			foreach (int cp in CodePages)
			{
				if (cp == codepage)
					current = values.Count;
				captions.Add(Caption(cp));
				values.Add(cp);
			}
		}

		public static void GetEngineCodePages(int codepage, out int current, List<string> captions, List<int> values)
		{
			current = 0;
			GetCodePages(codepage, ref current, captions, values);
		}
	}
}
