using System;
using Tools;



namespace ElmeVex.ExchangeHub
{
	/// <summary>
	/// Summary description for XmlTvSource.
	/// </summary>
	public class XmlTvSource
	{
		public string Url = "";
		public string Alias = "";

		/// <summary>
		/// from M3U import
		/// </summary>
		public bool bFromM3u = false;

		//________________________ factory ______________________
		public static XmlTvSource FromFileName(string fname)
		{
			XmlTvSource t = new XmlTvSource();

			// Any file name gets the shared file alias rather than one derived from the path, and
			// is never marked as coming from M3U.
			t.Url = fname;
			t.Alias = AutoUpdateSettings.FILE_XmlTvSource_ALIAS;
			t.bFromM3u = false;

			return t;
		} // FromFileName

		//________________________ Alias ________________________
		public string GetAlias()
		{
			if(string.IsNullOrEmpty(Alias))
			{ 
				if (string.IsNullOrEmpty(Url))
					return "";

				string res = Url;
				if (MyStrings.IsUrlStrict(Url))
				{
					// http
					int n = res.IndexOf("://");
					res = res.Substring(n + 3);

					// cut possible http path
					n = res.IndexOf("/");
					// A slash at position 0 is left in place, so the host part is never cut to
					// empty.
					if(n>0)
						res = res.Substring(0, n);
				}
				else
				{
					// parse file name
					int n = Math.Max(res.LastIndexOf("\\"), res.LastIndexOf("/"));
					if(n>=0)
						res = res.Substring(n+1);
				}

				return res;
			} // alias end
			return Alias;
		} // GetAlias

		//__________________ load _____________________
		public static XmlTvSource Load(global::IniFiles.CIniFile ini, string key, int index)
		{
			XmlTvSource t = new XmlTvSource();

			string k = "XmlTvSource" + index.ToString();

			string def_value = ini.ReadString(key, k, "").Trim();

			// An empty or missing entry leaves every field at its default, so alias and flag are
			// read only for a source that exists.
			if (!string.IsNullOrEmpty(def_value))
			{
				t.Url = def_value;
				t.Alias = ini.ReadString(key, k + "_Alias", "").Trim();
				t.bFromM3u = ini.ReadBool(key, k + "_FromM3u", false);
			}

			return t;
		} // Load


		public void Save(global::IniFiles.CIniFile ini, string key, int index)
		{
			string k = "XmlTvSource" + index.ToString();

			// Keys are "XmlTvSource" plus the index, with "_Alias" and "_FromM3u" suffixes; Load
			// must use the same names.
			ini.WriteString(key, k, this.Url);
			ini.WriteString(key, k + "_Alias", this.Alias);
			ini.WriteBool(key, k + "_FromM3u", this.bFromM3u);
		} // Save

		//______________________ TrySetUrlFromM3u ________________________
		public bool TrySetUrlFromM3u(string url)
		{
			// set url from m3u if empty, or if bFromM3u flag is set

			if (string.IsNullOrEmpty(Url) || bFromM3u)
			{ // ok
				Url = url;
				bFromM3u = true;
				return true;
			} 
			else
			{ // cannot set url from m3u
				return false;
			}
		} // TrySetUrlFromM3u
		
		
	} // XmlTvSource
} // ProgDvbNet.ExchangeHub
