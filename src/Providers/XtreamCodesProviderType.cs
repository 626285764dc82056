/*
 * Holds the login pair of an Xtream Codes source, which has a single provider, and stores the pair
 * beside the base settings in the providers config.
 */
using BaseTypes;

namespace Providers
{
	/// <summary>The kind of an Xtream Codes source: host, login and password.</summary>
	public class XtreamCodesProviderType : BaseNetProviderType
	{
		public static string g_DefaultRootHostList = "";
		public string m_Login = "";
		public string m_Password = "";

		public XtreamCodesProviderType(DeviceIDWT devID) : base(devID)
		{
			m_SingleProvider = new XtreamCodesProvider(devID, this);
		}

		public override void Save(ProvidersConfigFile ini, string key)
		{
			// Writes the base fields first, then Login and Password under the same key; Load reads
			// the same keys and uses empty strings when they are missing.
			base.Save(ini, key);
			ini.WriteString(key, "Login", m_Login);
			ini.WriteString(key, "Password", m_Password);
		}
		public override void Load(ProvidersConfigFile ini, string key)
		{
			base.Load(ini, key);
			m_Login = ini.ReadString(key, "Login", "");
			m_Password = ini.ReadString(key, "Password", "");
		}
	}
}
