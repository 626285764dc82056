/*
 * Holds a service source's account settings (login, passwords, HLS choice and chosen api server)
 * and saves them beside the base settings under the same key. When no server was chosen, the api
 * server falls back to the first url the kind offers. Subclasses override the virtual hooks to
 * offer server lists, a site, parent-password prompts and account queries.
 */
using System;
using BaseTypes;

namespace Providers.OTTBase
{
	/// <summary>The kind of a service source: account, api server and the service's extension api.</summary>
	public class OTTBaseProviderType : BaseNetProviderType
	{
		public string m_Login = "";
		public string m_Password = "";
		public string m_ParentPassword = "";
		public bool m_bUseHLS;
		/// <summary>Set while a dialog of this source is open.</summary>
		public bool IsBusyByDialog;
		string m_ApiServerUrl;

		public OTTBaseProviderType(DeviceIDWT devID) : base(devID) { }

		public virtual IProviderExtApi GetProviderExtApi() { return m_SingleProvider as IProviderExtApi; }
		public OTTBaseProvider GetTvProvider() { return m_SingleProvider as OTTBaseProvider; }

		public virtual string[] GetApiServerUrlCasesOrNull() { return null; }
		public virtual string[] GetApiServerNamesCasesOrNull() { return GetApiServerUrlCasesOrNull(); }
		public string GetApiServerUrlOrNull()
		{
			// A stored url wins; otherwise the first offered case is used, and null comes back
			// when the kind offers no list or an empty one.
			if (!string.IsNullOrEmpty(m_ApiServerUrl)) return m_ApiServerUrl;
			var c = GetApiServerUrlCasesOrNull();
			return c == null || c.Length == 0 ? null : c[0];
		}
		public void SetApiServerUrl(string url) { m_ApiServerUrl = url; }
		/// <summary>
		/// Any offered list counts as strict, even an empty one.
		/// </summary>
		public virtual bool IsStrictServerList() { return GetApiServerUrlCasesOrNull() != null; }
		public virtual string GetSiteUrl() { return ""; }
		public bool IsNeedUseHLS() { return m_bUseHLS; }
		public virtual bool IsRequestParentPassword() { return false; }
		public bool IsUserCaption() { return !string.IsNullOrEmpty(m_Caption); }
		public virtual bool IsPossibleRequestAccountInformation() { return false; }
		public delegate void OnAccountInformation(ProviderExtApi.AccountInformation ai, string error);

		/// <summary>Asks the service for the account state; the base kind has no account api and answers with an error at once.</summary>
		public virtual void RequestAccountInformation(OnAccountInformation done)
		{
			// The callback runs at once, before this method returns, with a null account and the
			// localized error.
			if (done != null) done(null, CPC.Loc.g.GetString("Not supported"));
		}

		public override void Save(ProvidersConfigFile ini, string key)
		{
			base.Save(ini, key);
			ini.WriteString(key, "Login", m_Login);
			ini.WriteString(key, "Password", m_Password);
			ini.WriteString(key, "ParentPassword", m_ParentPassword);
			ini.WriteString(key, "HLS", m_bUseHLS ? "1" : "0");
			ini.WriteString(key, "ApiServer", m_ApiServerUrl ?? "");
		}
		public override void Load(ProvidersConfigFile ini, string key)
		{
			base.Load(ini, key);
			m_Login = ini.ReadString(key, "Login", "");
			m_Password = ini.ReadString(key, "Password", "");
			m_ParentPassword = ini.ReadString(key, "ParentPassword", "");
			m_bUseHLS = ini.ReadString(key, "HLS", "0") == "1";
			// A missing key reads back as empty, which GetApiServerUrlOrNull treats as no choice,
			// just as a null url does after Save.
			m_ApiServerUrl = ini.ReadString(key, "ApiServer", "");
		}
	}
}
