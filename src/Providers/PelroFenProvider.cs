/*
 * Adds a login, password, server and quality choice to a custom playlist source and stores them as
 * extra keys beside the base playlist settings.
 */
using BaseTypes;

namespace Providers
{
	/// <summary>A subscription playlist service with a login, a server and a quality choice.</summary>
	public class PelroFenProvider : CustomListProvider
	{
		public enum EServers { Default = 0, Germany1, Germany2, Netherlands, France, Spain, Czech, Germany = Germany1 }
		/// <summary>
		/// Several names share a value (b and Origenal, m and Middle, Germany and Germany1), so
		/// Enum.ToString in Save may write either name; TryParse reads both back.
		/// </summary>
		public enum EQuality { Origenal = 0, Middle, b = Origenal, m = Middle }

		public string _Login = "";
		public string _Password = "";
		public EServers _Server;
		public EQuality _Quality;

		public PelroFenProvider(DeviceIDWT devID, ProviderType type) : base(devID, type) { }

		public override void Save(ProvidersConfigFile ini, string key)
		{
			base.Save(ini, key);
			ini.WriteString(key, "PLogin", _Login);
			ini.WriteString(key, "PPassword", _Password);
			ini.WriteString(key, "Server", _Server.ToString());
			ini.WriteString(key, "Quality", _Quality.ToString());
		}
		public override void Load(ProvidersConfigFile ini, string key)
		{
			base.Load(ini, key);
			_Login = ini.ReadString(key, "PLogin", "");
			_Password = ini.ReadString(key, "PPassword", "");
			// TryParse on a missing or unknown name sets the field to 0, that is Default or
			// Origenal, and does not keep the earlier value.
			System.Enum.TryParse(ini.ReadString(key, "Server", ""), out _Server);
			System.Enum.TryParse(ini.ReadString(key, "Quality", ""), out _Quality);
		}
	}
}
