/*
 * Stores a language as three lower-case characters packed into a uint. It converts between that
 * packed form, two-letter codes and English names. All conversions share lookup dictionaries that
 * Init builds on first use from one table of code rows, and each method that reads them calls Init
 * first. Lookups that miss mostly fall back to the raw code.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace BaseTypes
{
    /// <summary>
    /// ISO 639-2 language code packed into an UInt32: first char in bits 16..23, third in bits 0..7,
    /// as in DVB descriptors. Zero means no language.
    /// </summary>
    public struct LanguageID
    {
        public UInt32 UIntValue;

        /// <summary>
        /// Both are public mutable statics, so assigning one changes every later GetName result
        /// that uses it.
        /// </summary>
        public static string UnknowLanguage = "Unknown";
        public static string UnknowStream = "Unknown";

        // three-letter code, two-letter code, English name
        const string TABLE =
            "alb,sq,Albanian;ara,ar,Arabic;arm,hy,Armenian;aze,az,Azerbaijani;bel,be,Belarusian;ben,bn,Bengali;" +
            "bos,bs,Bosnian;bul,bg,Bulgarian;cat,ca,Catalan;chi,zh,Chinese;hrv,hr,Croatian;cze,cs,Czech;" +
            "dan,da,Danish;dut,nl,Dutch;eng,en,English;est,et,Estonian;fin,fi,Finnish;fre,fr,French;" +
            "geo,ka,Georgian;ger,de,German;gre,el,Greek;heb,he,Hebrew;hin,hi,Hindi;hun,hu,Hungarian;" +
            "ice,is,Icelandic;ind,id,Indonesian;gle,ga,Irish;ita,it,Italian;jpn,ja,Japanese;kaz,kk,Kazakh;" +
            "kor,ko,Korean;kur,ku,Kurdish;kir,ky,Kyrgyz;lav,lv,Latvian;lit,lt,Lithuanian;mac,mk,Macedonian;" +
            "may,ms,Malay;mlt,mt,Maltese;mol,mo,Moldavian;mon,mn,Mongolian;nor,no,Norwegian;per,fa,Persian;" +
            "pol,pl,Polish;por,pt,Portuguese;rum,ro,Romanian;rus,ru,Russian;srp,sr,Serbian;slo,sk,Slovak;" +
            "slv,sl,Slovenian;spa,es,Spanish;swe,sv,Swedish;tgk,tg,Tajik;tha,th,Thai;tur,tr,Turkish;" +
            "tuk,tk,Turkmen;ukr,uk,Ukrainian;urd,ur,Urdu;uzb,uz,Uzbek;vie,vi,Vietnamese;wel,cy,Welsh;" +
            "sqi,sq,Albanian;zho,zh,Chinese;ces,cs,Czech;nld,nl,Dutch;fra,fr,French;deu,de,German;" +
            "ell,el,Greek;isl,is,Icelandic;mkd,mk,Macedonian;msa,ms,Malay;fas,fa,Persian;ron,ro,Romanian;" +
            "slk,sk,Slovak;cym,cy,Welsh;hye,hy,Armenian;kat,ka,Georgian";

        /// <summary>
        /// Init fills these once. g_3ToName doubles as the built flag, so it is assigned after the
        /// other three.
        /// </summary>
        static Dictionary<string, string> g_3ToName, g_2To3, g_NameTo3;
        static Dictionary<string, string> g_3To2;

        static void Init()
        {
            if (g_3ToName != null)
                return;
            var threeToName = new Dictionary<string, string>();
            var twoToThree = new Dictionary<string, string>();
            var threeToTwo = new Dictionary<string, string>();
            var nameToThree = new Dictionary<string, string>();
            // Each row must have the form three,two,name; a row with fewer parts would throw
            // IndexOutOfRangeException on r[1] or r[2].
            foreach (string row in TABLE.Split(';'))
            {
                string[] r = row.Split(',');
                // Both code forms of a language map to the same name, so ger and deu both give
                // German.
                threeToName[r[0]] = r[2];
                threeToTwo[r[0]] = r[1];
                // the first row wins (bibliographic codes stand first)
                if (!twoToThree.ContainsKey(r[1])) twoToThree[r[1]] = r[0];
                // Name lookup also keeps the first row, so German maps back to ger, not deu.
                if (!nameToThree.ContainsKey(r[2])) nameToThree[r[2]] = r[0];
            }
            g_3To2 = threeToTwo; g_2To3 = twoToThree; g_NameTo3 = nameToThree;
            g_3ToName = threeToName;
        }

        public LanguageID(UInt32 v)
        {
            UIntValue = v;
        }

        public static LanguageID Default()
        {
            LanguageID l = new LanguageID();
            Init();
            string s = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
            string id3;
            // A UI culture of de gives ger through g_2To3. Any culture missing from the table,
            // including the invariant culture's iv, falls back to eng.
            l.SetLanguageID3(s != null && g_2To3.TryGetValue(s, out id3) ? id3 : "eng");
            return l;
        }

        public static LanguageID From2Chars(string s)
        {
            LanguageID l = new LanguageID();
            if (string.IsNullOrEmpty(s))
                return l;
            Init();
            s = s.ToLowerInvariant();
            string id3;
            // Only the first two letters are looked up, so en-US gives eng. On a miss, s itself is
            // stored and its first three characters become the code.
            if (s.Length >= 2 && g_2To3.TryGetValue(s.Substring(0, 2), out id3))
                l.SetLanguageID3(id3);
            else
                l.SetLanguageID3(s);
            return l;
        }

        public void SetLanguageID3(string s)
        {
            UIntValue = 0;
            if (string.IsNullOrEmpty(s))
                return;
            s = s.ToLowerInvariant();
            for (int i = 0; i < 3; i++)
                UIntValue = (UIntValue << 8) | (i < s.Length ? (byte)s[i] : (byte)' ');
        }

        public string GetLanguageID3()
        {
            if (UIntValue == 0)
                return "";
            char[] c = { (char)((UIntValue >> 16) & 0xFF), (char)((UIntValue >> 8) & 0xFF), (char)(UIntValue & 0xFF) };
            return new string(c).Trim();
        }

        public string GetLanguageID()
        {
            return GetLanguageID3();
        }

        public string GetLanguageID2()
        {
            Init();
            string id3 = GetLanguageID3(), id2;
            // A code outside the table is returned in its three-letter form.
            if (g_3To2.TryGetValue(id3, out id2))
                return id2;
            return id3;
        }

        public string GetName()
        {
            return GetName(-1);
        }

        /// <summary>
        /// English name of the language; the code when unknown; for an empty code UnknowStream
        /// with the number n+1 (if n >= 0).
        /// </summary>
        public string GetName(int n)
        {
            // With n = 2 the result is Unknown 3.
            if (UIntValue == 0)
                return n >= 0 ? UnknowStream + " " + (n + 1) : UnknowStream;
            Init();
            string id3 = GetLanguageID3(), name;
            if (g_3ToName.TryGetValue(id3, out name))
                return name;
            // A nonzero value made only of spaces trims to empty and gets UnknowLanguage.
            return id3 == "" ? UnknowLanguage : id3;
        }

        public bool IsSame(LanguageID l)
        {
            return UIntValue == l.UIntValue;
        }

        public void SetFromLanguageName(string name)
        {
            Init();
            string id3;
            // English names match case-sensitively, so German gives ger. Otherwise a
            // three-character text is taken as the code itself, and anything else sets the value
            // to 0.
            if (name != null && g_NameTo3.TryGetValue(name, out id3))
                SetLanguageID3(id3);
            else
                SetLanguageID3(name != null && name.Length == 3 ? name : null);
        }

        public static List<string> GetSortedLanguagesList()
        {
            Init();
            // Each name appears once because Init skips duplicate names. Ordinal sorting compares
            // char codes, so upper-case letters sort before lower-case ones.
            List<string> l = new List<string>(g_NameTo3.Keys);
            l.Sort(StringComparer.Ordinal);
            return l;
        }
    }
}
