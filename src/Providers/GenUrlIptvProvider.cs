using System.Collections.Generic;
using BaseTypes;

namespace Providers
{
	/// <summary>A playlist whose url is made from a template with @login@ and @password@.</summary>
	public class GenUrlIptvProvider : CustomListProvider
	{
		/// <summary>A preset service: caption, playlist and guide url templates, update interval (minutes).</summary>
		public class DefaultValue
		{
			public string Caption;
			public string M3uTemplate;
			public string GuideTemplate;
			public int Interval;
			public bool m_bTokenMode;

			public DefaultValue(string caption, string m3u, string guide, int interval)
			{
				Caption = caption;
				M3uTemplate = m3u;
				GuideTemplate = guide;
				Interval = interval;
			}
		}

		public static List<DefaultValue> g_DefaultValues = new List<DefaultValue>();
		public static string g_VogListTemplate = "";
		public static bool IsPresent { get { return g_DefaultValues.Count > 0; } }

		public bool bTokenMode { get { var d = Default(); return d != null && d.m_bTokenMode; } }

		public GenUrlIptvProvider(DeviceIDWT devID, ProviderType type) : base(devID, type) { }

		DefaultValue Default() { return g_DefaultValues.Count > 0 ? g_DefaultValues[0] : null; }

		/// <summary>True when the template needs only a login (or token).</summary>
		public bool IsOnlyLogin() { var d = Default(); return d != null && d.M3uTemplate.IndexOf("@password@") < 0; }

		public override string GetChannelListM3uUrl()
		{
			var d = Default();
			if (d == null) return m_Url;
			var t = GetProviderType() as GenUrlIptvProviderType;
			return d.M3uTemplate.Replace("@login@", t == null ? ProviderParams.m_Login : t.m_Login).Replace("@password@", t == null ? ProviderParams.m_Password : t.m_Password);
		}
	}
}
