/*
 * Holds a playlist source's settings and turns them into an import: GetListFile yields a local
 * file, either the path itself or a download made through the optional proxy, and ImportChannels
 * reads it as W3U or M3U, fills guide links from the header and passes the channels to the channel
 * list. ScanOrUpdate and the background UpdateTask both end in ImportChannels. Save and Load write
 * and read every setting under one config key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseTypes;
using ChList.Import;

namespace Providers
{
	/// <summary>A playlist (M3U or W3U) from a file or an url; updating it imports its channels
	/// into the channel base.</summary>
	public class CustomListProvider : BaseNetProvider, IAutoUpdateInterface
	{
		/// <summary>
		/// Not null when set through SetUrl, which stores an empty string instead.
		/// </summary>
		protected string m_Url = "";
		public int M3uCodepage;
		/// <summary>
		/// Given in ImportChannels only to channels whose own catchup type is None; None here
		/// changes nothing.
		/// </summary>
		public ECatchupType m_CatchupType;
		public ImportParams.EFilter m_Filter;
		public int m_IntervalBetweenUpdatesInMinutes;
		/// <summary>
		/// These proxy fields serve both the playlist download in GetListFile and the stream urls
		/// of GenUrlWithProxy; both need the enable flag and a non-empty host.
		/// </summary>
		public string m_ProxyHost = "";
		public int m_ProxyPort;
		public bool m_bProxyEnable;
		public List<ElmeVex.ExchangeHub.XmlTvSource> m_XmlTvLinks = new List<ElmeVex.ExchangeHub.XmlTvSource>();
		public bool m_bImportChannelsAsRadio;
		public bool m_bImportXmlTVFromM3u = true;
		ELogoSourceOfProvider m_LogoSource;

		public CustomListProvider(DeviceIDWT devID, ProviderType type) : base(devID, type) { }

		public override IAutoUpdateInterface GetAutoUpdateInterface() { return this; }
		/// <summary>A playlist's streams carry subtitles.</summary>
		public override AvailableFunctions GetAvailableFunctions() { return AvailableFunctions.EFlags.SubtitlesAvailable; }
		public string IAutoUpdateInterface_GetChannelListUrlForDownload() { return GetChannelListM3uUrl() ?? ""; }

		public void SetUrl(string url) { m_Url = url ?? ""; }
		public virtual string GetChannelListM3uUrl() { return m_Url; }
		public ELogoSourceOfProvider GetLogoSourceOfProvider() { return m_LogoSource; }
		public void SetLogoSourceOfProvider(ELogoSourceOfProvider s) { m_LogoSource = s; }
		public void ClearEmptyEpgLinks() { m_XmlTvLinks.RemoveAll(x => x == null); }
		/// <summary>A udp/rtp url through the enabled proxy as http://host:port/udp/addr:port; other urls as they are.</summary>
		public string GenUrlWithProxy(string url)
		{
			if (!m_bProxyEnable || string.IsNullOrEmpty(m_ProxyHost) || string.IsNullOrEmpty(url)) return url;
			int i = url.IndexOf("://", StringComparison.Ordinal);
			string scheme = i > 0 ? url.Substring(0, i).ToLowerInvariant() : "";
			if (scheme != "udp" && scheme != "rtp") return url;
			return "http://" + m_ProxyHost + ":" + m_ProxyPort + "/" + scheme + "/" + url.Substring(i + 3).TrimStart('@');
		}

		public override string GetCaption()
		{
			if (!string.IsNullOrEmpty(m_Caption)) return m_Caption;
			var u = GetChannelListM3uUrl();
			return string.IsNullOrEmpty(u) ? base.GetCaption() : System.IO.Path.GetFileNameWithoutExtension(u.Split('?')[0]);
		}

		public override DetectChangesForUpdateData GetDetectChangesForUpdateData()
		{
			var d = base.GetDetectChangesForUpdateData();
			d.Url = GetChannelListM3uUrl();
			return d;
		}

		/// <summary>The playlist as a local file: the file itself, or a download of the url.</summary>
		protected NoPCL.PclFile GetListFile()
		{
			var url = GetChannelListM3uUrl();
			if (string.IsNullOrEmpty(url)) return null;
			if (url.IndexOf("://", StringComparison.Ordinal) < 0 || url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
				return NoPCL.API.Owner.File_FromUri(url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? new Uri(url).LocalPath : url);
			var tmp = NoPCL.API.Owner.File_GetTempFile();
			using (var wc = new System.Net.WebClient())
			{
				if (m_bProxyEnable && !string.IsNullOrEmpty(m_ProxyHost)) wc.Proxy = new System.Net.WebProxy(m_ProxyHost, m_ProxyPort);
				wc.DownloadFile(url, tmp.GetLongFileName());
			}
			return tmp;
		}

		/// <summary>Reads the playlist and merges its channels into the base; false if it could not be read.</summary>
		public bool ImportChannels()
		{
			NoPCL.PclFile f;
			// GetListFile can throw on a failed download; the message is logged and the import
			// reports false.
			try { f = GetListFile(); }
			catch (Exception e) { ChList.ChannelList.g_Log.WriteLine("playlist: " + e.Message); return false; }
			if (f == null) return false;
			var pr = new ImportParams { File = f, Codepage = M3uCodepage, M3uUrl = GetChannelListM3uUrl(), bIsRadioChannels = m_bImportChannelsAsRadio, Filter = m_Filter };
			List<Channel> chs;
			var info = new M3uFormat.M3uFileInfo();
			// The format is chosen by W3U.IsW3U on the file; info is passed only to the M3U
			// reader, so header guide links come from that path.
			if (W3U.IsW3U(f)) chs = W3U.ReadChannels(pr, new W3U.W3UInfo(), this);
			else chs = M3uFormat.ReadChannelsFromM3u(pr, info, this);
			if (chs == null || ChList.ChannelList._m == null) return false;
			// the header's url-tvg links take the empty or playlist-made guide links, in order
			var free = m_XmlTvLinks.Where(x => x.bFromM3u || string.IsNullOrEmpty(x.Url)).ToList();
			for (int i = 0; m_bImportXmlTVFromM3u && i < info.XmlTVLinks.Count; i++)
			{
				// When the header has more links than free entries, new sources are added to both
				// lists. Example: one free entry and three header links reuse it for the first and
				// add two. A link with a url that did not come from a playlist is never replaced.
				if (i == free.Count) { free.Add(new ElmeVex.ExchangeHub.XmlTvSource()); m_XmlTvLinks.Add(free[i]); }
				free[i].TrySetUrlFromM3u(info.XmlTVLinks[i]);
			}
			foreach (var ch in chs) if (m_CatchupType != ECatchupType.None && ch.m_CatchupType == ECatchupType.None) ch.m_CatchupType = m_CatchupType;
			// The source's short id is both the scan point and the only entry of the scan point
			// list.
			ChList.ChannelList._m.ImportChannels(new ChList.ImportChannelsParams(chs) { m_ScanPoint = GetShortProviderID(), m_ScanPoints = new List<ShortProviderID> { GetShortProviderID() } });
			return true;
		}

		public override bool ScanOrUpdate(ProvidersEngine.MyDialogOwner owner, List<ExchangeHub.Task> tasks, bool silent)
		{
			// A scan and an update are the same import here.
			return ImportChannels();
		}

		/// <summary>Re-reads the playlist in the background (its url as it is now).</summary>
		class UpdateTask : ExchangeHub.CustomByProviderTask
		{
			readonly CustomListProvider m_Provider;
			public UpdateTask(CustomListProvider p) : base(EForceMode.Default)
			{
				m_Provider = p;
				m_Url = p.GetChannelListM3uUrl();
				// The device id is appended, so each source's task gets a different class id.
				m_UniqClassID += p.GetDeviceID().All;
			}
			protected internal override EResult Execute() { return m_Provider.ImportChannels() ? EResult.OK : EResult.Error; }
		}

		public override void GetTaskListForProviderUpdate(List<ExchangeHub.Task> tasks)
		{
			// A source without a url adds no task.
			if (!string.IsNullOrEmpty(GetChannelListM3uUrl())) tasks.Add(new UpdateTask(this));
		}

		public override void Save(ProvidersConfigFile ini, string key)
		{
			base.Save(ini, key);
			ini.WriteString(key, "Url", m_Url);
			ini.WriteString(key, "Codepage", M3uCodepage.ToString());
			ini.WriteString(key, "Catchup", m_CatchupType.ToString());
			ini.WriteString(key, "Filter", m_Filter.ToString());
			ini.WriteString(key, "Interval", m_IntervalBetweenUpdatesInMinutes.ToString());
			// Stored as enable;host;port, for example 1;h;8080; Load takes the three parts only
			// when the split gives exactly three.
			ini.WriteString(key, "Proxy", (m_bProxyEnable ? "1" : "0") + ";" + m_ProxyHost + ";" + m_ProxyPort);
			ini.WriteString(key, "Radio", m_bImportChannelsAsRadio ? "1" : "0");
			ini.WriteString(key, "XmlTvFromM3u", m_bImportXmlTVFromM3u ? "1" : "0");
			ini.WriteString(key, "Login", ProviderParams.m_Login);
			ini.WriteString(key, "Password", ProviderParams.m_Password);
			// Guide links are written as a count plus keys XmlTvSource0, XmlTvSource0_Alias,
			// XmlTvSource0_FromM3u and so on.
			ini.WriteString(key, "XmlTvCount", m_XmlTvLinks.Count.ToString());
			for (int i = 0; i < m_XmlTvLinks.Count; i++)
			{
				ini.WriteString(key, "XmlTvSource" + i, m_XmlTvLinks[i].Url);
				ini.WriteString(key, "XmlTvSource" + i + "_Alias", m_XmlTvLinks[i].Alias);
				ini.WriteString(key, "XmlTvSource" + i + "_FromM3u", m_XmlTvLinks[i].bFromM3u ? "1" : "0");
			}
		}
		public override void Load(ProvidersConfigFile ini, string key)
		{
			base.Load(ini, key);
			m_Url = ini.ReadString(key, "Url", "");
			// TryParse sets 0, or the enum's zero value, when a value is missing or bad.
			int.TryParse(ini.ReadString(key, "Codepage", "0"), out M3uCodepage);
			Enum.TryParse(ini.ReadString(key, "Catchup", ""), out m_CatchupType);
			Enum.TryParse(ini.ReadString(key, "Filter", ""), out m_Filter);
			int.TryParse(ini.ReadString(key, "Interval", "0"), out m_IntervalBetweenUpdatesInMinutes);
			var p = ini.ReadString(key, "Proxy", "0;;0").Split(';');
			if (p.Length == 3) { m_bProxyEnable = p[0] == "1"; m_ProxyHost = p[1]; int.TryParse(p[2], out m_ProxyPort); }
			m_bImportChannelsAsRadio = ini.ReadString(key, "Radio", "0") == "1";
			m_bImportXmlTVFromM3u = ini.ReadString(key, "XmlTvFromM3u", "1") == "1";
			ProviderParams.m_Login = ini.ReadString(key, "Login", "");
			ProviderParams.m_Password = ini.ReadString(key, "Password", "");
			int n;
			int.TryParse(ini.ReadString(key, "XmlTvCount", "0"), out n);
			// Links are appended to m_XmlTvLinks as it stands; a missing XmlTvCount adds none.
			for (int i = 0; i < n; i++)
				m_XmlTvLinks.Add(new ElmeVex.ExchangeHub.XmlTvSource { Url = ini.ReadString(key, "XmlTvSource" + i, ""), Alias = ini.ReadString(key, "XmlTvSource" + i + "_Alias", ""), bFromM3u = ini.ReadString(key, "XmlTvSource" + i + "_FromM3u", "0") == "1" });
		}
	}
}
