/*
 * Holds one static MetaProvider per known network source kind and classifies device ids by the
 * kind kept in their SubID. GetAll returns the enabled kinds in a fixed order, and
 * EnabledNetDevicesList uses that list for its defaults. The Is… checks and
 * CreateProviderTypeDeviceID all go through Kind, so they agree on which kind an id belongs to.
 * Only five kinds get their own provider type; every other kind becomes an IPTV type holding one
 * provider picked by kind.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseTypes;

namespace Providers.Devices
{
	/// <summary>The kinds of network sources the program knows, and questions about net device ids.</summary>
	public static class NetProviders
	{
		/// <summary>One kind of network source: its base device id, caption and default state.</summary>
		public class MetaProvider
		{
			/// <summary>
			/// Instance 0 of the kind; GetUniqDeviceID numbers real sources from 1 up.
			/// </summary>
			public DeviceIDWT m_BaseDeviceID;
			public string m_Caption;
			public ENetProvID m_NetProvID;
			/// <summary>
			/// Cleared to drop the kind from GetAll, and so from every caller of GetAll, including
			/// the default device list.
			/// </summary>
			public bool m_bEnabled = true;
			/// <summary>
			/// Marks the kinds EnabledNetDevicesList returns while its file does not exist yet.
			/// </summary>
			public bool m_bDefaultEnabled;

			public MetaProvider(string caption, ENetProvID id, ETunerTypes type)
			{
				m_Caption = caption;
				m_NetProvID = id;
				// The kind goes in the second DeviceID argument, the SubID that Kind reads back.
				m_BaseDeviceID = new DeviceIDWT { m_ID = new DeviceID(0, (ushort)id), m_TunerType = type };
			}

			public void SetCaption(string c) { m_Caption = c; }
		}

		/// <summary>
		/// Four kinds (IPTV, Internet TV, My music, Recorded) are on by default; the rest start
		/// off.
		/// </summary>
		public static MetaProvider g_Iptv = new MetaProvider("IPTV", ENetProvID.M3uIptv, ETunerTypes.IPTV) { m_bDefaultEnabled = true };
		public static MetaProvider g_InternetTV = new MetaProvider("Internet TV", ENetProvID.InternetTV, ETunerTypes.IPTV) { m_bDefaultEnabled = true };
		public static MetaProvider g_GenUrlIPTV = new MetaProvider("IPTV (login)", ENetProvID.GenUrlIptv, ETunerTypes.IPTV);
		public static MetaProvider g_XtreamCodes = new MetaProvider("Xtream Codes", ENetProvID.XStrm, ETunerTypes.IPTV);
		public static MetaProvider g_BlindSearchIPTV = new MetaProvider("IPTV multicast search", ENetProvID.BlindSearchIPTV, ETunerTypes.IPTV);
		public static MetaProvider g_PresetM3uIptv = new MetaProvider("IPTV preset", ENetProvID.PresetM3u, ETunerTypes.IPTV);
		public static MetaProvider g_EdemTv = new MetaProvider("Edem TV", ENetProvID.EdemTVm3u, ETunerTypes.IPTV);
		public static MetaProvider g_TolkunTV = new MetaProvider("Tolkun TV", ENetProvID.NetProviders__TolkunTV, ETunerTypes.IPTV);
		public static MetaProvider g_VelrenorTV = new MetaProvider("Velrenor TV", ENetProvID.VelrenorTV, ETunerTypes.IPTV);
		public static MetaProvider g_FendeVel = new MetaProvider("FendeVel", ENetProvID.FendeVel, ETunerTypes.IPTV);
		public static MetaProvider g_DMichael = new MetaProvider("DMichael", ENetProvID.DMichael, ETunerTypes.IPTV);
		public static MetaProvider g_Stalker = new MetaProvider("Stalker", ENetProvID.Stalker, ETunerTypes.IPTV);
		/// <summary>
		/// SAT&gt;IP is the only kind whose base id carries DVB_S; all others use IPTV.
		/// </summary>
		public static MetaProvider g_SatIP = new MetaProvider("SAT>IP", ENetProvID.SatIP, ETunerTypes.DVB_S);
		public static MetaProvider g_YouTube = new MetaProvider("YouTube", ENetProvID.Youtube, ETunerTypes.IPTV);
		public static MetaProvider g_VodDlna = new MetaProvider("DLNA", ENetProvID.VodDlna, ETunerTypes.IPTV);
		public static MetaProvider g_LocalFiles_MyMusicFolder = new MetaProvider("My music", ENetProvID.MyMusicFolder, ETunerTypes.IPTV) { m_bDefaultEnabled = true };
		public static MetaProvider g_LocalFiles_Recorded = new MetaProvider("Recorded", ENetProvID.Recorded, ETunerTypes.IPTV) { m_bDefaultEnabled = true };

		public static List<MetaProvider> GetAll()
		{
			// A new list is built on each call, so callers may change it; this order is also the
			// order of the default device list.
			return new List<MetaProvider> { g_Iptv, g_InternetTV, g_GenUrlIPTV, g_XtreamCodes, g_BlindSearchIPTV, g_PresetM3uIptv, g_EdemTv, g_TolkunTV, g_VelrenorTV, g_FendeVel, g_DMichael, g_Stalker, g_SatIP, g_YouTube, g_VodDlna, g_LocalFiles_MyMusicFolder, g_LocalFiles_Recorded }.Where(m => m.m_bEnabled).ToList();
		}

		/// <summary>
		/// A net device's SubID is read back as its kind; any device that is not a net device gives
		/// UNKNOWN, which none of the checks below name.
		/// </summary>
		static ENetProvID Kind(DeviceID d) { return d.IsNetDevice ? (ENetProvID)d.SubID : ENetProvID.UNKNOWN; }

		public static bool IsLocalFilesDevice(DeviceID d) { var k = Kind(d); return k == ENetProvID.MyMusicFolder || k == ENetProvID.MyMusicFolderMediaLib || k == ENetProvID.Recorded; }
		public static bool IsVodDeviceID(DeviceID d) { var k = Kind(d); return k == ENetProvID.VodDlna || k == ENetProvID.__VodDlna || k == ENetProvID.Vodlist; }
		public static bool IsOttProvider(DeviceID d) { var k = Kind(d); return k == ENetProvID.Cydanor || k == ENetProvID.OttTelik || k == ENetProvID.OttTelik2 || k == ENetProvID.Stalker; }
		public static bool IsServiceDevice(DeviceID d) { return Kind(d) == ENetProvID.ProgDVBClient; }
		/// <summary>Sources whose channels are not counted for the most-popular list (files, VOD).</summary>
		public static bool IsNeedSkipCounter(DeviceID d) { return IsLocalFilesDevice(d) || IsVodDeviceID(d); }

		/// <summary>Makes the source kind object for a net device id.</summary>
		public static ProviderType CreateProviderTypeDeviceID(DeviceIDWT id)
		{
			// Kinds with their own provider type return here; every other kind falls to the
			// IptvProviderType below.
			switch (Kind(id.m_ID))
			{
				case ENetProvID.InternetTV: return new InternetTVProviderType(id);
				case ENetProvID.GenUrlIptv: return new GenUrlIptvProviderType(id);
				case ENetProvID.XStrm: return new XtreamCodesProviderType(id);
				case ENetProvID.SatIP: return new SatIpProviderType(id);
				case ENetProvID.VodSmb: return new VOD.VodSources.VodSources.VodSMB.VodSmbProviderType(id);
			}
			var t = new IptvProviderType(id);
			switch (Kind(id.m_ID))
			{
				// MyMusicFolderMediaLib shares the music folder provider.
				case ENetProvID.MyMusicFolder: case ENetProvID.MyMusicFolderMediaLib: t.m_SingleProvider = new LocalFiles.MyMusicFolderProvider(id, t); break;
				case ENetProvID.Recorded: t.m_SingleProvider = new LocalFiles.RecordedFilesProvider(id, t); break;
				case ENetProvID.BlindSearchIPTV: t.m_SingleProvider = new BlindSearchIPTVProvider(id, t); break;
				case ENetProvID.IptvOrgPlaylist: t.m_SingleProvider = new IptvOrgM3uProvider(id, t); break;
				case ENetProvID.PresetM3u: t.m_SingleProvider = new PresetM3uIPTVProvider(id, t); break;
				// Any kind not named, UNKNOWN included, gets a plain custom playlist provider.
				default: t.m_SingleProvider = new CustomListProvider(id, t); break;
			}
			return t;
		}
	}
}
