/*
 * Stores strings keyed by language, where Add joins repeated values for the same language with ";
 * ". Lookups fall back to the implicit String conversion.
 */
using BaseTypes;
using System;
using System.Collections.Generic;



namespace EPG.Data
{
    class MultiLanguageString
    {
        /// <summary>
        /// Returns the value of the first key the dictionary enumerates, or null if it is empty or
        /// mlstr is null.
        /// </summary>
        public static implicit operator String(MultiLanguageString mlstr)
        {
            if (mlstr == null)
                return null;
            foreach (UInt32 u in mlstr._Pairs.Keys)
            {
                return mlstr._Pairs[u];
            }
            return null;
        }
        public IEnumerable<UInt32> MultiKeys { get { return _Pairs.Keys; } }
        /// <summary>
        /// Always returns a default-constructed LanguageID, whatever has been added.
        /// </summary>
        public LanguageID SingleKey { get { return new LanguageID(); } }
        public String GetValue( LanguageID lang)
        {
            String msg; 
            if (_Pairs.TryGetValue(lang.UIntValue, out msg))
            {
                return msg;
            }
            // An unknown language falls back to the implicit conversion rather than null.
            return (String)this;
        }

        public void Add( String lngIDstr, String s)
        {
            LanguageID lngID = LanguageID.From2Chars(lngIDstr);
            String msg;
            if (_Pairs.TryGetValue(lngID.UIntValue, out msg))
            {
                // Add("en","A") followed by Add("en","B") stores "A; B".
                _Pairs[lngID.UIntValue] = msg + "; " + s;
            }
            else
            {
                _Pairs[lngID.UIntValue] = s;
            }
        }

        Dictionary<UInt32, String> _Pairs = new Dictionary<UInt32, String>();
    }
}
