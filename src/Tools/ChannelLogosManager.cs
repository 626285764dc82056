using System.Collections.Generic;
using BaseTypes;
using NoPCL;
using NoPCLImp;

namespace Tools
{
	/// <summary>
	/// Finds the logo file of a channel: the name found before, the downloaded picture of its
	/// logo url, a picture named like the channel in the logo folders (first when the options
	/// say so), else a name in the platform's logo base (returned as prefix + ' ' + name).
	/// </summary>
	public abstract class ChannelLogosManager
	{
		/// <summary>
		/// Name of the channel's logo in the platform's logo base, or null.
		/// </summary>
		protected abstract string TryFindLogoInBaseByName(string caption);

		/// <summary> true when the channel has a logo url or a logo file found before </summary>
		public static bool IsChannelHaveLinkToLogo(Channel ch)
		{
			return !string.IsNullOrEmpty(ch.m_LogoUrl) || !string.IsNullOrEmpty(ch.m_LogoFileNameCache);
		}

		/// <summary>
		/// The logo file, or null; the answer is kept in the channel (m_LogoFileNameCache, "" for
		/// none) until it is cleared.
		/// </summary>
		public PclFile TryGetLocalFileName(Channel ch, string basePrefix)
		{
			if (ch == null)
				return null;
			if (ch.m_LogoFileNameCache != null)
				return ch.m_LogoFileNameCache.Length > 0 ? new PclFileImp(ch.m_LogoFileNameCache) : null;
			bool userFirst = ChList.ChListOptions.bUserLogosMostPriority;
			string r = userFirst ? ChLogos.ChannelLogosUserFolder._m.LookFullFileNameByCaption(ch.m_Caption) : null;
			if (r == null && !string.IsNullOrEmpty(ch.m_LogoUrl))
			{
				PclFile f = ExchangeHub.LogosDownloader.GetLocalFileNameForHttp(ExchangeHub.LogosDownloader.EType.ChLogo, ch.m_LogoUrl);
				if (f != null && f.IsExists())
					r = f.GetLongFileName();
			}
			if (r == null && !userFirst)
				r = ChLogos.ChannelLogosUserFolder._m.LookFullFileNameByCaption(ch.m_Caption);
			if (r == null)
			{
				string n = TryFindLogoInBaseByName(ch.m_Caption ?? "");
				if (!string.IsNullOrEmpty(n))
					r = basePrefix + " " + n;
			}
			ch.m_LogoFileNameCache = r ?? "";
			return r == null ? null : new PclFileImp(r);
		}

		/// <summary>
		/// Adds the names of the pictures in the logo folders; current is the channel's caption
		/// when one of them is its logo, else "".
		/// </summary>
		public virtual void GetImageList2(Channel ch, List<string> list, out string current)
		{
			ChLogos.ChannelLogosUserFolder._m.GetNames(list);
			current = "";
			if (ch != null && ChLogos.ChannelLogosUserFolder._m.LookFullFileNameByCaption(ch.m_Caption) != null)
				current = ch.m_Caption;
		}
	}
}
