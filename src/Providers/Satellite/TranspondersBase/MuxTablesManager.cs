/*
 * Scans the Transponders data folder once per tuner type into a cached list of ListInfo, which the
 * name lookups share until Refresh clears it. LoadTranspondersList reads one list file's
 * transponder lines into the caller's list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using BaseTypes;
using NoPCL;

namespace Providers.Satellite.TranspondersBase
{
	/// <summary>The transponder lists, in the Transponders folder of the data folder: one file a
	/// list, "DVB_S/192.txt" (position in tenths, "-50" for 5.0W, first line "#name=...") or
	/// "DVB_C/name.txt"; lines "frequency kHz;symbol rate;H|V".</summary>
	public class MuxTablesManager
	{
		public static MuxTablesManager _m = new MuxTablesManager();

		/// <summary>
		/// Null until the first read; keyed only by the four tuner types ReadIfNeed scans.
		/// </summary>
		Dictionary<ETunerTypes, List<ListInfo>> m_Lists;

		public PclFolder GetTranspondersPath2(ETunerTypes t, bool create)
		{
			var root = Tools.MyFolders.GetDataPath().OpenOrCreateFolder("Transponders");
			// With create false the folder may not exist, so ReadIfNeed checks the path before
			// listing it.
			return create ? root.OpenOrCreateFolder(t.ToString()) : root.OpenDirInfo(t.ToString());
		}

		public void Refresh() { m_Lists = null; }

		void ReadIfNeed()
		{
			if (m_Lists != null) return;
			m_Lists = new Dictionary<ETunerTypes, List<ListInfo>>();
			foreach (ETunerTypes t in new[] { ETunerTypes.DVB_S, ETunerTypes.DVB_C, ETunerTypes.DVB_T, ETunerTypes.ATSC })
			{
				var l = new List<ListInfo>();
				var dir = GetTranspondersPath2(t, false).GetPath();
				if (Directory.Exists(dir))
					foreach (var f in Directory.GetFiles(dir, "*.txt").OrderBy(x => x))
					{
						var n = Path.GetFileNameWithoutExtension(f);
						var first = File.ReadLines(f).FirstOrDefault() ?? "";
						// A first line "#name=X" gives caption "X"; otherwise the file name is the
						// caption.
						var cap = first.StartsWith("#name=") ? first.Substring(6) : n;
						int pos;
						// For DVB_S a numeric file name such as "-50" becomes position -50. Any
						// other DVB_S file, and every other type, gets an id of the type with the
						// full file path as Url.
						var id = t == ETunerTypes.DVB_S && int.TryParse(n, out pos) ? new CTransponderListID(pos) : new CTransponderListID(t, f);
						l.Add(new ListInfo(id, cap));
					}
				m_Lists[t] = l;
			}
		}

		public List<ListInfo> GetListByType(ETunerTypes t)
		{
			ReadIfNeed();
			List<ListInfo> l;
			// Returns a copy, so callers can change it without touching the cache.
			return m_Lists.TryGetValue(t, out l) ? new List<ListInfo>(l) : new List<ListInfo>();
		}

		public Dictionary<int, string> GetSatNames()
		{
			return GetListByType(ETunerTypes.DVB_S).ToDictionary(x => x.m_ID.SatPosition, x => x.Caption);
		}
		public List<string> GetSatNames(ETunerTypes t, out List<int> positions)
		{
			var l = GetListByType(t);
			// The positions list matches the captions index by index; entries that are not
			// satellite positions give 0.
			positions = l.Select(x => x.m_ID.SatPosition).ToList();
			return l.Select(x => x.Caption).ToList();
		}

		public string GetSatelliteName(int pos, bool withPosition)
		{
			var l = GetListByType(ETunerTypes.DVB_S).FirstOrDefault(x => x.m_ID.SatPosition == pos);
			var p = CTransponderListID.PositionToString(pos);
			// An unknown position falls back to the bare position text, e.g. "19.2E".
			if (l == null) return p;
			return withPosition ? p + " " + l.Caption : l.Caption;
		}

		public void LoadTranspondersList(LoadTranspondersListParams prm)
		{
			var id = prm.ListID;
			// A satellite list is found by position in the DVB_S folder, e.g. 192 gives "192.txt";
			// other lists use the stored path.
			var f = id.TunerType == ETunerTypes.DVB_S ? Path.Combine(GetTranspondersPath2(ETunerTypes.DVB_S, false).GetPath(), id.SatPosition + ".txt") : id.Url;
			// If the file is missing, the list is left untouched.
			if (string.IsNullOrEmpty(f) || !File.Exists(f)) return;
			foreach (var line in File.ReadAllLines(f))
			{
				var p = line.Split(';');
				int fr, sr;
				// Skips '#' lines and lines whose first two fields are not integers. For example,
				// "11778000;27500;v" gives frequency 11778000, rate 27500, vertical; with no third
				// field the transponder is horizontal.
				if (line.StartsWith("#") || p.Length < 2 || !int.TryParse(p[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out fr) || !int.TryParse(p[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out sr)) continue;
				prm.List.Add(new TransponderInfo { m_Frequency = fr, m_SymbolRate = sr, m_IsVertPol = p.Length > 2 && p[2].Trim().ToUpperInvariant() == "V" });
			}
		}
	}
}
