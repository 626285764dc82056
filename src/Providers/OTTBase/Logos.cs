/*
 * Normalizes a channel logo URL: empty URLs pass through, a lowercased channel-name lookup can
 * override the result, and root-relative paths get the root URL prepended.
 */
using System;

namespace Providers.OTTBase
{
    class Logos
    {
        static string[] g_FixedNames = { };
        internal static string UpdateLogoUrl(string chName, string url, string rootUrl)
        {
            // Keep empty URL
            if (String.IsNullOrEmpty(url)) return url;

            // Improved versions
            int i = Array.IndexOf(g_FixedNames, chName.ToLower());
            // The lookup uses the lowercased channel name, so only lowercase table entries can
            // match.
            if (i >= 0)
            {
                return g_FixedNames[i];
            }

            // Relative URL?
            if (url[0] == '/')
            {
                // Plain concatenation: root "base" plus "/a.png" gives "base/a.png", and a root
                // ending in a slash yields a double slash.
                url = rootUrl + url;
            }

            return url;
        }
    }
}
