/*
 * Keeps a list of multicast address and port ranges for a playlist source and stores it in the
 * provider config as one string; new bands take their values from static defaults.
 */
using System.Collections.Generic;
using BaseTypes;

namespace Providers
{
	/// <summary>Finds multicast IPTV streams by trying ranges of addresses and ports.</summary>
	public class BlindSearchIPTVProvider : CustomListProvider
	{
		public class Band
		{
			/// <summary>
			/// Copied from the static defaults when a Band is made, so a later change to a default
			/// leaves existing bands as they are.
			/// </summary>
			public string FromMulticast = g_DefaultFromMulticast;
			public string ToMulticast = g_DefaultToMulticast;
			public string FromPort = g_DefaultFromPort;
			public string ToPort = g_DefaultToPort;
		}

		public static string g_DefaultCaptionOrEmpty = "";
		public static string g_DefaultFromMulticast = "239.0.0.1";
		public static string g_DefaultToMulticast = "239.0.0.255";
		public static string g_DefaultFromPort = "1234";
		public static string g_DefaultToPort = "1234";

		public List<Band> Bands = new List<Band>();

		public BlindSearchIPTVProvider(DeviceIDWT devID, ProviderType type) : base(devID, type) { }

		public override string GetCaption() { return string.IsNullOrEmpty(m_Caption) && g_DefaultCaptionOrEmpty.Length > 0 ? g_DefaultCaptionOrEmpty : base.GetCaption(); }

		public override void Save(ProvidersConfigFile ini, string key)
		{
			base.Save(ini, key);
			var l = new List<string>();
			foreach (var b in Bands) l.Add(b.FromMulticast + "-" + b.ToMulticast + ":" + b.FromPort + "-" + b.ToPort);
			ini.WriteString(key, "Bands", string.Join(",", l));
		}
		public override void Load(ProvidersConfigFile ini, string key)
		{
			base.Load(ini, key);
			Bands.Clear();
			// Entries that do not split into exactly two parts at ':' and at '-' are skipped, so
			// an empty value leaves no bands.
			foreach (var s in ini.ReadString(key, "Bands", "").Split(','))
			{
				var p = s.Split(':');
				if (p.Length != 2) continue;
				var a = p[0].Split('-');
				var b = p[1].Split('-');
				if (a.Length == 2 && b.Length == 2) Bands.Add(new Band { FromMulticast = a[0], ToMulticast = a[1], FromPort = b[0], ToPort = b[1] });
			}
		}
	}
}
