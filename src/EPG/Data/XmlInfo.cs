/*
 * Stores document-level attributes as string name-value pairs.
 */
using System;
using System.Collections.Generic;



namespace EPG.Data
{
    public class XmlInfo
    {
        public Dictionary<String, String> m_DocAttrs = new Dictionary<string, string>();
    }
}
