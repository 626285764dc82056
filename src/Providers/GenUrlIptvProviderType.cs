using BaseTypes;

namespace Providers
{
	/// <summary>The kind of a login-based playlist source.</summary>
	public class GenUrlIptvProviderType : BaseNetProviderType
	{
		public string m_Login = "";
		public string m_Password = "";

		public GenUrlIptvProviderType(DeviceIDWT devID) : base(devID)
		{
			m_SingleProvider = new GenUrlIptvProvider(devID, this);
		}

		/// <summary>Puts the playlist url made from the login into the provider.</summary>
		public void MakeUrl()
		{
			var p = m_SingleProvider as GenUrlIptvProvider;
			if (p != null) p.SetUrl(p.GetChannelListM3uUrl());
		}

		public override void Save(ProvidersConfigFile ini, string key)
		{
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
