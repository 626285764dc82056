using System;
using System.Net;

namespace EPG.Data
{
    /// <summary>Text conversions for guide import/export (HTML/XML escaping, XMLTV times).</summary>
    public static class EpgStrings
    {
        public static string ToWeb(string s)
        {
            return WebUtility.HtmlEncode(s ?? "");
        }

        public static string FromWeb(string s)
        {
            return WebUtility.HtmlDecode(s ?? "");
        }

        /// <summary>XMLTV time, e.g. "20240131203000 +0000".</summary>
        public static string XmltTV_DateTime2StringUtc(DateTime utc)
        {
            return utc.ToString("yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture) + " +0000";
        }
    }
}
