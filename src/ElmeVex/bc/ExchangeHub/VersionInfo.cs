/*
 * Parses a version string into a list of integer components and compares two versions component by
 * component. The constructor keeps the original text for ToString. It then has cutOffLetter turn a
 * trailing letter into an extra numeric component, and parseVersion splits the result on dots,
 * keeping only parts that parse as integers. The relational operators, IsEqual and CompareTo all
 * work on that parsed list alone.
 */
using System;
using System.Collections.Generic;

namespace ElmeVex.bc.ExchangeHub
{
    public class VersionInfo
    {
        String _version;
        List<int> _versionNumbers = new List<int>();

        public VersionInfo(String version)
        {
            // A null or empty version is stored and parsed as "0", giving the single component 0.
            if (version == null || version == String.Empty)
            {
                _version = "0";
            }
            else
            {
                _version = version;
            }

            parseVersion(_version);
        }

        String cutOffLetter(String version)
        {
            if (version.Length == 0)
            {
                return String.Empty;
            }

            // Case is ignored, so 1.2B and 1.2b parse the same; a last character outside a to z
            // leaves the string unchanged.
            Char lastLetter = Char.ToLower(version[version.Length - 1]);

            if (lastLetter > 'z' || lastLetter < 'a')
            {
                return version;
            }

            version = version.Substring(0, version.Length - 1);
            int dots = 0;

            foreach (Char a in version)
            {
                if (a == '.')
                {
                    dots++;
                }
            }

            for (; dots < 2; dots++)
            {
                version += ".0";
            }

            version += "." + (Char)((lastLetter - 'a') + '1');
            return version;
        }

        void parseVersion(String version)
        {
            version = cutOffLetter(version);
            String[] versionNumbers = version.Split('.');
            int number = 0;

            foreach (String numberH in versionNumbers)
            {
                number = 0;
                // Parts that are not integers are skipped rather than failing, so 1.x.3 yields [1,
                // 3].
                if (!Int32.TryParse(numberH, out number))
                {
                    continue;
                }

                _versionNumbers.Add(number);
            }
        }

        /// <summary>-1, 0 or 1.</summary>
        public int CompareTo(VersionInfo v)
        {
            // Built from the two operators, so 0 comes only when neither is greater, which happens
            // only for the same length and the same values, matching IsEqual.
            return this > v ? 1 : this < v ? -1 : 0;
        }

        public static bool IsEqual(VersionInfo first, VersionInfo second)
        {
            // Versions with different component counts are never equal, so 1.2 and 1.2.0 differ.
            if (first._versionNumbers.Count != second._versionNumbers.Count)
            {
                return false;
            }
            else
            {
                for (int i = 0; i < first._versionNumbers.Count; i++)
                {
                    if (first._versionNumbers[i] != second._versionNumbers[i])
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        public static bool operator >(VersionInfo first, VersionInfo second)
        {
            int checkNumber = first._versionNumbers.Count;

            if (second._versionNumbers.Count < checkNumber)
            {
                checkNumber = second._versionNumbers.Count;
            }

            for (int i = 0; i < checkNumber; i++)
            {
                if (first._versionNumbers[i] > second._versionNumbers[i])
                {
                    return true;
                }
                else if (first._versionNumbers[i] < second._versionNumbers[i])
                {
                    return false;
                }
            }

            // When the shared prefix is equal, the longer version wins, so 1.2.0 > 1.2 is true.
            if (first._versionNumbers.Count > second._versionNumbers.Count)
            {
                return true;
            }

            return false;
        }

        public static bool operator <(VersionInfo first, VersionInfo second)
        {
            int checkNumber = first._versionNumbers.Count;

            if (second._versionNumbers.Count < checkNumber)
            {
                checkNumber = second._versionNumbers.Count;
            }

            for (int i = 0; i < checkNumber; i++)
            {
                if (first._versionNumbers[i] < second._versionNumbers[i])
                {
                    return true;
                }
                else if (first._versionNumbers[i] > second._versionNumbers[i])
                {
                    return false;
                }
            }

            // This mirrors the rule in operator >: with an equal prefix, the shorter version is
            // less.
            if (first._versionNumbers.Count < second._versionNumbers.Count)
            {
                return true;
            }

            return false;
        }

        public override String ToString()
        {
            // Returns the text as given, or "0", not the normalized component list.
            return _version;
        }
    }
}
