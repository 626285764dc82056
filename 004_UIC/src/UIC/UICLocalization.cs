/*
 * Supplies localization services to the UI layer: text from app resources, the default language
 * and two-letter ID from Loc, and the region from the current culture.
 */
using CPC.PlatformDepended;
using Tools;
using UIC.PlatformDepended.API;
using System;
using System.Globalization;
using BaseTypes;

namespace UIC
{
    public class UICLocalization : ILocalization
    {
        protected string _TwoCharsNameCache = "";

        public string ReadLocalizationText(string name)
        {
            return AppResources.ReadLocalizationTextResource(name);
        }

        public virtual LanguageID GetLocDefaultLanguageID()
        {
            return Loc.DefaultLanguageID;
        }

        public virtual string Get2CharsIDOfLocalization()
        {
            // Caches Loc.Lng2ID on the first call and returns the cached value afterwards; once
            // the cache is non-empty, it is never refreshed here.
            if (_TwoCharsNameCache == "")
            {
                _TwoCharsNameCache = Loc.Lng2ID;
            }
            return _TwoCharsNameCache;
        }

        public virtual string GetLocalRegion()
        {
            // Falls back to 'us' when reading the culture throws, and logs the exception to the
            // startup log.
            string text = "us";
            try
            {
                text = CfgString.ToLower(CultureInfo.CurrentCulture.TwoLetterISOLanguageName);
                return text;
            }
            catch (Exception ex)
            {
                StartupLog.stWriteLine("loc: GetRegion ex " + ex.ToString());
                return text;
            }
        }
    }
}
