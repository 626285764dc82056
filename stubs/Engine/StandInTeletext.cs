// Stand-in for the native engine's teletext decoder: it decodes no stream. It gives the pages a
// user writes in the Teletext folder of the data folder, one text file a page: 100.txt is page 100,
// 100-2.txt its subpage 2; 25 rows of 40 characters (shorter rows and pages are filled with blanks).
// A page file that is new or changed counts as a page received.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace BaseEngine
{
	class StandInTeletextApi : TeletextApi
	{
		class Page { public DateTime Written; public uint Update; public string File; }

		readonly SortedDictionary<int, Page> _Pages = new SortedDictionary<int, Page>();
		uint _LastUpdate;

		public static string Folder() { return Tools.MyFolders.GetDataPath().OpenDirInfo("Teletext").GetPath(); }

		/// <summary> reads the folder: a new or rewritten file gets the next update number </summary>
		void Scan()
		{
			string[] files = Directory.Exists(Folder()) ? Directory.GetFiles(Folder(), "*.txt") : new string[0];
			var seen = new HashSet<int>();
			foreach (string f in files)
			{
				string[] n = Path.GetFileNameWithoutExtension(f).Split('-');
				int page, sub = 0;
				if (!int.TryParse(n[0], out page) || page < 100 || page > 999 || (n.Length > 1 && !int.TryParse(n[1], out sub)) || sub < 0 || sub > 99) continue;
				int key = page * 100 + sub;
				seen.Add(key);
				DateTime w = File.GetLastWriteTimeUtc(f);
				Page p;
				if (!_Pages.TryGetValue(key, out p) || p.Written != w)
					_Pages[key] = new Page { Written = w, Update = ++_LastUpdate, File = f };
			}
			foreach (int key in new List<int>(_Pages.Keys))
				if (!seen.Contains(key)) _Pages.Remove(key);
		}

		public override string GetPage(int page, int subpage, ref int numberOfUpdate)
		{
			Scan();
			Page p;
			if (!_Pages.TryGetValue(page * 100 + subpage, out p)) return null;
			var sb = new StringBuilder();
			string[] rows = File.ReadAllLines(p.File, Encoding.UTF8);
			for (int i = 0; i < 25; i++)
			{
				string row = i < rows.Length ? rows[i] : "";
				sb.Append(row.Length > 40 ? row.Substring(0, 40) : row.PadRight(40));
			}
			numberOfUpdate = (int)p.Update;
			return sb.ToString();
		}

		public override bool GetPresentPageArray(bool[] ar)
		{
			Scan();
			Array.Clear(ar, 0, ar.Length);
			foreach (int key in _Pages.Keys)
				if (key / 100 < ar.Length) ar[key / 100] = true;
			return true;
		}

		public override bool GetPresentSubPageArray(int page, bool[] ar)
		{
			Scan();
			Array.Clear(ar, 0, ar.Length);
			foreach (int key in _Pages.Keys)
				if (key / 100 == page && key % 100 < ar.Length) ar[key % 100] = true;
			return true;
		}

		/// <summary> the pages received since update number requestMinNumberOfUpdate (false: no pages at all) </summary>
		public override bool GetTeletextState(uint requestMinNumberOfUpdate, ref uint lastNumberOfUpdate, List<int> pages, List<int> subpages, ref int totalcount)
		{
			Scan();
			foreach (var p in _Pages)
			{
				if (p.Value.Update < requestMinNumberOfUpdate) continue;
				pages.Add(p.Key / 100);
				subpages.Add(p.Key % 100);
			}
			lastNumberOfUpdate = _LastUpdate;
			totalcount = _Pages.Count;
			return _Pages.Count > 0;
		}
	}
}
