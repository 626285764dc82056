/*
 * Wraps 64-bit identifiers in two separate value types so one kind cannot be passed where the
 * other is expected; a value of zero means empty.
 */
using System;
using System.Runtime.InteropServices;

namespace BaseTypes
{
    public struct VodID
    {
        internal UInt64 m_Value;
        /// <summary>
        /// A default-constructed struct also has zero here, so it reports IsEmpty too.
        /// </summary>
        public static VodID Empty() { VodID v; v.m_Value = 0; return v; }
        public VodID(UInt64 v) { m_Value = v; }
        /// <summary>
        /// The result is marshalled as a single byte when crossing into native code.
        /// </summary>
        public bool IsEmpty { [return: MarshalAs(UnmanagedType.U1)] get { return (m_Value == 0); } }
        public String AsString() { return m_Value.ToString(); }
    }
    
    public struct NetProviderChannelID
    {
        internal UInt64 m_Value;
        public static NetProviderChannelID Empty() { NetProviderChannelID v; v.m_Value = 0; return v; }
        public NetProviderChannelID(UInt64 v) { m_Value = v; }
        public bool IsEmpty { [return: MarshalAs(UnmanagedType.U1)] get { return (m_Value == 0); } }
        public String AsString() { return m_Value.ToString(); }
    }
}
