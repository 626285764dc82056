/*
 * Holds channel-list settings in one static instance plus static fields, kept as "key=value" lines
 * in a file in the data folder. Load splits the lines into a dictionary and reads only the keys it
 * knows. A missing key leaves the numeric and enum fields unchanged, clears the flags, and turns
 * History on. Save writes every key back, followed by the parent-control entries. Changing the
 * numbering strategy saves at once and redraws the current list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ChList
{
	/// <summary>Options of the channel lists, kept as "name=value" lines in chlist.ini in the data folder.</summary>
	public class ChListOptions
	{
		public static ChListOptions _m = new ChListOptions();
		public static ParentControlStorage g_ParentControl = new ParentControlStorage();
		public static string UserLogosPath = "";
		public static bool bChannelsHistory = true;
		public static bool bUserLogosMostPriority;

		public enum EChNumberStrategy { ByNumber = 0, None = ByNumber, LcnOnlyNumbers, AllChannels, FromSource }

		/// <summary>Settings of the most-popular list; saved with the options.</summary>
		public class MostPopularSettings
		{
			public int m_MaxCount = 30;
			public void Save() { _m.Save(); }
		}

		public EChNumberStrategy m_ChNumberStrategy;
		public EChNumberStrategy m_DefaultChNumberStrategy;
		public int m_CurrentFavoriteBitIndex;
		public MostPopularSettings m_MostPopularSettings = new MostPopularSettings();
		public bool m_bNeedSortOfListOfTrees;
		public bool m_bShowLastImported;
		public bool m_bShowMostPopularChannels;
		public bool m_bSkipCryptedChannels;
		public string m_CurrentTree;

		const string FILE_NAME = "chlist.ini";

		static NoPCL.PclFile File() { return Tools.MyFolders.GetDataPath().OpenFileInfo(FILE_NAME); }

		public void Load()
		{
			var f = File();
			// With no file yet, only the strategy is reset, to the default; every other field
			// keeps its initial value.
			if (!f.IsExists()) { m_ChNumberStrategy = m_DefaultChNumberStrategy; return; }
			var d = new Dictionary<string, string>();
			foreach (var l in f.ReadAllLines(null))
			{
				int i = l.IndexOf('=');
				// i > 0 skips lines without '=' and lines that start with it. Only the first '='
				// splits the line, so "UserLogos=a=b" gives "a=b". A later duplicate key
				// overwrites an earlier one.
				if (i > 0) d[l.Substring(0, i)] = l.Substring(i + 1);
			}
			string v;
			// A value that fails to parse still sets its field, to ByNumber or 0, so
			// "PopularMax=abc" leaves m_MaxCount at 0.
			if (d.TryGetValue("Strategy", out v)) Enum.TryParse(v, out m_ChNumberStrategy);
			if (d.TryGetValue("Favorite", out v)) int.TryParse(v, out m_CurrentFavoriteBitIndex);
			if (d.TryGetValue("PopularMax", out v)) int.TryParse(v, out m_MostPopularSettings.m_MaxCount);
			m_bShowLastImported = d.TryGetValue("LastImported", out v) && v == "1";
			m_bShowMostPopularChannels = d.TryGetValue("Popular", out v) && v == "1";
			m_bSkipCryptedChannels = d.TryGetValue("SkipCrypted", out v) && v == "1";
			// Unlike the other flags, History is on when its key is absent and off only for a
			// value other than "1".
			bChannelsHistory = !d.TryGetValue("History", out v) || v == "1";
			bUserLogosMostPriority = d.TryGetValue("UserLogosFirst", out v) && v == "1";
			if (d.TryGetValue("UserLogos", out v)) UserLogosPath = v;
			// TryGetValue sets m_CurrentTree to null when the key is absent.
			d.TryGetValue("Current", out m_CurrentTree);
			g_ParentControl.Load(d);
		}

		public void Save()
		{
			var l = new List<string>
			{
				"Strategy=" + m_ChNumberStrategy,
				"Favorite=" + m_CurrentFavoriteBitIndex,
				"PopularMax=" + m_MostPopularSettings.m_MaxCount,
				"LastImported=" + (m_bShowLastImported ? 1 : 0),
				"Popular=" + (m_bShowMostPopularChannels ? 1 : 0),
				"SkipCrypted=" + (m_bSkipCryptedChannels ? 1 : 0),
				"History=" + (bChannelsHistory ? 1 : 0),
				"UserLogosFirst=" + (bUserLogosMostPriority ? 1 : 0),
				"UserLogos=" + UserLogosPath,
				"Current=" + m_CurrentTree,
			};
			g_ParentControl.Save(l);
			File().WriteAllLinesDef(l.ToArray());
		}

		/// <summary>Remembers which list is shown, for the next start.</summary>
		public void WriteCurrentChannelTree()
		{
			var t = ChannelList._m == null ? null : ChannelList._m.GetCurrentTree();
			// The saved name is what ChannelList.SelectByFileNameOrFirst matches on the next load.
			m_CurrentTree = t == null ? null : t.m_NameForSave3;
			Save();
		}

		public void SetChNumberStrategyAndUpdateLists(EChNumberStrategy s)
		{
			m_ChNumberStrategy = s;
			Save();
			var l = ChannelList._m;
			if (l == null) return;
			// Only FromSource touches channels: it copies each base channel's original number
			// back. The other strategies only store the setting and redraw.
			if (s == EChNumberStrategy.FromSource)
				foreach (var ch in l.GetAll()) ch.m_ChannelNumber = ch.m_OrigenalChannelNumber;
			if (l.m_UiChannelTree != null) l.m_UiChannelTree.TotalRecreate();
		}
	}
}
