/*
 * Implements ILocalization over platform resources and Loc, caching Loc's two-char ID and
 * lowercasing the current culture's language code.
 */
using System;
using System.Globalization;
using CPC;
using static CPC.PlatformDepended;
using BaseTypes;

namespace UIC
{
	public class UICLocalization : ILocalization
	{
		protected string _TwoCharsNameCache = "";
		public UICLocalization()
		{
		}
		public string ReadLocalizationText(string name)
		{
			return UIC.PlatformDepended.API.AppResources.ReadLocalizationTextResource(name);
		}
		public virtual LanguageID GetLocDefaultLanguageID()
		{
			return Loc.DefaultLanguageID;
		}
		public virtual string Get2CharsIDOfLocalization()
		{
			// An empty string marks the cache as unfilled, so if Loc.Lng2ID is itself empty it is
			// read again on every call.
			if (_TwoCharsNameCache == "")
				_TwoCharsNameCache = Loc.Lng2ID;
			return _TwoCharsNameCache;
		}
		/// <summary>
		/// Return two chars language name of the current culture.
		/// </summary>
		public virtual string GetLocalRegion()
		{
			// This fallback is returned when reading the culture throws, after the exception is
			// written to the startup log.
			string ret = "us";
			try
			{
				ret = Tools.CfgString.ToLower(CultureInfo.CurrentCulture.TwoLetterISOLanguageName);
			}
			catch (Exception e)
			{
				Tools.StartupLog.stWriteLine("loc: GetRegion ex " + e.ToString());
			}
			return(ret);
		}
	}
}
