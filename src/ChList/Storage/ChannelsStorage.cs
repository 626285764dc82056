using System;
using System.Collections.Generic;
using System.Linq;
using BaseTypes;
using NoPCL;

namespace ChList.Storage
{
	/// <summary>The channel base: every channel of every source, saved in channelbase.txt in the channels folder.</summary>
	public class ChannelsStorage
	{
		public enum EQickSaveFields { Undefined = 0, None = 0, QuickSaveFields_0Normal, Params, Settings, SkipCounter }

		const string FILE_NAME = "channelbase.txt";
		List<Channel> m_Channels = new List<Channel>();

		public List<Channel> GetAll() { return m_Channels; }
		public int GetChannelsCount() { return m_Channels.Count; }
		public void Clear() { m_Channels.Clear(); }

		public Channel FindChannel(ChannelID id)
		{
			return m_Channels.FirstOrDefault(c => c.m_ID.Equals(id));
		}

		public void GetAllChannelsWithSameName(Channel ch, List<Channel> res)
		{
			res.AddRange(m_Channels.Where(c => c != ch && string.Equals(c.m_Caption, ch.m_Caption, StringComparison.CurrentCultureIgnoreCase)));
		}

		public List<Channel> GetSubChannelListProc(ESubListType t)
		{
			switch (t)
			{
				case ESubListType.Tv: return m_Channels.Where(c => c.GetChannelType() == EChannelType.Tv).ToList();
				case ESubListType.DVBS: return m_Channels.Where(c => c.m_TunerType == ETunerTypes.DVB_S).ToList();
			}
			return new List<Channel>(m_Channels);
		}

		public void ApplyUpdateProviderArchiveAPI(DeviceID dev, ECatchupType type)
		{
			foreach (var c in m_Channels)
				if (c.m_ID.m_DevID.All == dev.All) c.m_CatchupType = type;
		}

		/// <summary>Adds new channels, updates known ones (keeping what the user changed).</summary>
		public void Import(ImportChannelsParams prms)
		{
			foreach (var ch in prms.Channels)
			{
				int i = m_Channels.FindIndex(c => c.m_ID.Equals(ch.m_ID));
				if (i < 0) { if (prms.m_Mode == EUpdateChannelsMode.OnlyExisting) continue; m_Channels.Add(ch); prms.NewChannelsCounter++; }
				else if (m_Channels[i].m_UserChangedFlags == 0)
				{
					// what the list read again does not give stays: the user's marks (adult, favourites), folder, Radio box (video PID), language streams and teletext PID
					ch.m_Flags = (ch.m_Flags & ~EChFlags.ManualFlagsMask) | (m_Channels[i].m_Flags & EChFlags.ManualFlagsMask);
					ch.m_Favorites1_9 = m_Channels[i].m_Favorites1_9;
					if (ch.m_FolderName == null) ch.m_FolderName = m_Channels[i].m_FolderName;
					if (ch.m_VideoPID == 0) ch.m_VideoPID = m_Channels[i].m_VideoPID;
					if (ch.m_LngStreams == null) ch.m_LngStreams = m_Channels[i].m_LngStreams;
					m_Channels[i] = ch;
				}
			}
			if (prms.m_ScanPoints == null) return;
			var ids = new HashSet<ChannelID>(prms.Channels.Select(c => c.m_ID));
			prms.RemovedChannelsCounter += m_Channels.RemoveAll(c => !ids.Contains(c.m_ID) && prms.m_ScanPoints.Exists(p => p.IsSameProviderID(c)));
		}

		public List<Channel> RemoveAll(Predicate<Channel> match)
		{
			var r = m_Channels.FindAll(match);
			m_Channels.RemoveAll(match);
			return r;
		}

		public void Save(Channel ch)
		{
			if (!m_Channels.Contains(ch)) Replace(ch.m_ID, ch);
		}
		public void Replace(ChannelID oldID, Channel ch)
		{
			int i = m_Channels.FindIndex(c => c.m_ID.Equals(oldID));
			if (i < 0) m_Channels.Add(ch); else m_Channels[i] = ch;
		}

		// channelbase.txt: one channel a line, tab-separated "name=value" fields (tabs and line
		// breaks in values are written as \t and \n).
		static string Esc(string v) { return (v ?? "").Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", ""); }
		static string Unesc(string v)
		{
			var sb = new System.Text.StringBuilder(v.Length);
			for (int i = 0; i < v.Length; i++)
			{
				char c = v[i];
				if (c == '\\' && i + 1 < v.Length)
				{
					char e = v[++i];
					sb.Append(e == 'n' ? '\n' : e == 't' ? '\t' : e);
				}
				else sb.Append(c);
			}
			return sb.ToString();
		}

		// lng=: the channel's language streams, "type:pid:language" each, e.g. "Audio:101:eng,Audio:102:ger,Subtitle:201:eng"
		static string LngToString(ChannelLngStream[] l)
		{
			return l == null ? "" : string.Join(",", l.Select(s => s.m_StreamType + ":" + s.m_Pid + ":" + s.m_LanguageID.GetLanguageID3()));
		}
		static ChannelLngStream[] LngFromString(string v)
		{
			var r = new List<ChannelLngStream>();
			foreach (var p in v.Split(','))
			{
				var f = p.Split(':');
				EStreamTypes type; ushort pid;
				if (f.Length < 2 || !Enum.TryParse(f[0].Trim(), true, out type) || !ushort.TryParse(f[1].Trim(), out pid)) continue;
				var s = new ChannelLngStream { m_StreamType = type, m_Pid = pid };
				if (f.Length > 2) s.m_LanguageID.SetLanguageID3(f[2].Trim());
				r.Add(s);
			}
			return r.Count > 0 ? r.ToArray() : null;
		}

		static string ToLine(Channel c)
		{
			var f = new List<string>
			{
				"id=" + c.m_ID.GetAsString(), "name=" + Esc(c.m_Caption), "url=" + Esc(c.m_Url), "tuner=" + (int)c.m_TunerType,
				"num=" + c.m_ChannelNumber, "orig=" + c.m_OrigenalChannelNumber, "idx=" + c.m_IndexInSourceList, "flags=" + (int)c.m_Flags,
				"user=" + (int)c.m_UserChangedFlags, "fav=" + c.m_Favorites1_9, "catchup=" + (int)c.m_CatchupType, "arch=" + c.m_rawArchiveRecordTime,
				"lng=" + Esc(LngToString(c.m_LngStreams)),
				"shift=" + (long)c.m_EpgShift.TotalMinutes, "logo=" + Esc(c.m__LogoUrl), "genre=" + Esc(c.m_Genre), "region=" + Esc(c.m_Region),
				"prov=" + Esc(c.m_ProviderName), "net=" + Esc(c.m_NetworkName), "ua=" + Esc(c.m_IptvUserAgent), "ref=" + Esc(c.m_IptvReferer),
				"freq=" + c.m_Frequency, "sr=" + c.m_SymbolRate, "vpol=" + (c.m_IsVertPol ? 1 : 0), "time=" + c.m_ImportTime, "vpid=" + c.m_VideoPID, "tpid=" + c.GetTeletextPid(),
				"epg=" + Esc(c.m_EpgAlias == null ? "" : c.m_EpgAlias.PackToString()), "folder=" + Esc(c.m_FolderName),
			};
			return string.Join("\t", f);
		}

		static Channel FromLine(string line)
		{
			var d = new Dictionary<string, string>();
			foreach (var p in line.Split('\t'))
			{
				int i = p.IndexOf('=');
				if (i > 0) d[p.Substring(0, i)] = Unesc(p.Substring(i + 1));
			}
			string v;
			if (!d.TryGetValue("id", out v)) return null;
			var id = new ChannelID();
			if (!id.PutFromString(v)) return null;
			Func<string, long> n = k => { long x; return d.TryGetValue(k, out v) && long.TryParse(v, out x) ? x : 0; };
			Func<string, string> t = k => d.TryGetValue(k, out v) ? v : "";
			var c = new Channel(id);
			c.m_Caption = t("name"); c.m_Url = t("url"); c.m_TunerType = (ETunerTypes)n("tuner");
			c.m_ChannelNumber = (int)n("num"); c.m_OrigenalChannelNumber = (ushort)n("orig"); c.m_IndexInSourceList = (ushort)n("idx");
			c.m_Flags = (EChFlags)n("flags"); c.m_UserChangedFlags = (EUserChangedFlags)n("user"); c.m_Favorites1_9 = (byte)n("fav");
			c.m_CatchupType = (ECatchupType)n("catchup"); c.m_rawArchiveRecordTime = (ushort)n("arch"); c.m_EpgShift = TimeSpan.FromMinutes(n("shift"));
			if (t("logo").Length > 0) c.m__LogoUrl = t("logo");
			if (t("genre").Length > 0) c.m_Genre = t("genre");
			if (t("region").Length > 0) c.m_Region = t("region");
			c.m_ProviderName = t("prov"); c.m_NetworkName = t("net");
			if (t("lng").Length > 0) c.m_LngStreams = LngFromString(t("lng"));
			if (t("ua").Length > 0) c.m_IptvUserAgent = t("ua");
			if (t("ref").Length > 0) c.m_IptvReferer = t("ref");
			if (t("epg").Length > 0) c.m_EpgAlias = EpgAlias.UnpackFromString(t("epg"));
			if (t("folder").Length > 0) c.m_FolderName = t("folder");
			c.m_Frequency = (int)n("freq"); c.m_SymbolRate = (int)n("sr"); c.m_IsVertPol = n("vpol") == 1; c.m_ImportTime = (int)n("time"); c.m_VideoPID = (ushort)n("vpid");
			// the teletext PID is the PID of the channel's teletext stream
			if (n("tpid") > 0 && c.GetTeletextPid() == 0)
				c.m_LngStreams = (c.m_LngStreams ?? new ChannelLngStream[0]).Concat(new[] { new ChannelLngStream { m_StreamType = EStreamTypes.Teletext, m_Pid = (ushort)n("tpid") } }).ToArray();
			return c;
		}

		public void SaveFile(PclFolder folder)
		{
			try { folder.OpenFileInfo(FILE_NAME).WriteAllLinesDef(m_Channels.Select(ToLine).ToArray()); }
			catch (Exception e) { ChannelList.g_Log.WriteLine("channels save: " + e.Message); }
		}

		public void LoadFile(PclFolder folder)
		{
			m_Channels = new List<Channel>();
			if (!folder.FileExists(FILE_NAME)) return;
			try
			{
				foreach (var l in folder.OpenFileInfo(FILE_NAME).ReadAllLines(System.Text.Encoding.UTF8))
				{
					var c = FromLine(l);
					if (c != null) m_Channels.Add(c);
				}
			}
			catch (Exception e) { ChannelList.g_Log.WriteLine("channels load: " + e.Message); }
		}
	}
}
