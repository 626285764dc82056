/*
 * Packs device and channel identities into fixed-width integers and converts them to and from
 * strings. DeviceID splits a 32-bit value into a high DllID half, whose top bit marks a
 * non-network device, and a low SubID half. ChannelID combines a DeviceID, a service ID and a
 * 64-bit transponder value. That transponder value holds either DVB tuning fields, a folded MD5
 * hash of an IPTV or online-TV key, or a raw OttID. ShortProviderID and the DVB properties read
 * the same bit positions that SetDvbChannelID and SetFromChannel write, so the layouts must change
 * together.
 */
using System;
using System.Runtime.InteropServices;
using BaseEngine.DeviceInfo;

namespace BaseTypes
{
    [StructLayout(LayoutKind.Explicit)]
    public partial struct DeviceID
    {
        /// <summary>
        /// The whole identity: DllID in bits 16..31 and SubID in bits 0..15, so dllid 2 and subid
        /// 10 give 0x0002000A.
        /// </summary>
        [FieldOffset(0)]
        public uint All;

        public DeviceID(ushort dllid, ushort subid)
        {
            All = (uint)(dllid << 16) | subid;
        }

        public DeviceID(uint v)
        {
            All = v;
        }

        /// <summary>
        /// Keeps only the SubID half and clears DllID, including the non-network flag, so IDs that
        /// differ only in DllID map to the same base.
        /// </summary>
        public DeviceID GetNetBaseDeviceID()
        {
            return new DeviceID
            {
                All = (All & 0xFFFF),
            };
        }

        /// <summary>
        /// Bit 31 clear means a network device; setting true clears that bit and false sets it,
        /// leaving the other 31 bits intact.
        /// </summary>
        public bool IsNetDevice
        {
            [return: MarshalAsAttribute(UnmanagedType.U1)]
            get { return (All & 0x80000000) == 0; }
            [param: MarshalAsAttribute(UnmanagedType.U1)]
            set { All = (All & 0x7FFFFFFFu) | (value ? 0u : 0x80000000u); }
        }

        public ushort SubID
        {
            get { return (ushort)All; }
            set { All = (All & 0xFFFF0000) | value; }
        }

        public ushort DllID
        {
            get { return (ushort)(All >> 16); }
            set { All = (All & 0x0000FFFF) | ((uint)value << 16); }
        }

        /// <summary>
        /// Orders IDs by the full value, so DllID dominates and SubID breaks ties.
        /// </summary>
        public int Compare(DeviceID dev)
        {
            // Unsigned comparison, so the sign is correct for any two IDs.
            return All.CompareTo(dev.All);
        }

        /// <summary>
        /// True when the low 16 bits match, whatever the DllID halves hold.
        /// </summary>
        [return: MarshalAsAttribute(UnmanagedType.U1)]
        public bool IsSameNetBase(DeviceID dev)
        {
            return ((All ^ dev.All) & 0xFFFF) == 0;
        }

        [return: MarshalAsAttribute(UnmanagedType.U1)]
        public bool op_Equality(DeviceID other)
        {
            return (All == other.All);
        }

        [return: MarshalAsAttribute(UnmanagedType.U1)]
        public bool op_Inequality(DeviceID other)
        {
            return (All != other.All);
        }

        /// <summary>
        /// Unsigned difference reinterpreted as int, so 5 minus 7 gives 0xFFFFFFFE, read as -2.
        /// </summary>
        public int op_Subtraction(DeviceID other)
        {
            return (int)(All - other.All);
        }

        public static DeviceID Empty()
        {
            return new DeviceID
            {
                All = 0
            };
        }

        [return: MarshalAsAttribute(UnmanagedType.U1)]
        public bool IsEmpty()
        {
            return All == 0;
        }
    }

    /// <summary>
    /// Pairs a DeviceID with the tuner type it was found on.
    /// </summary>
    public struct DeviceIDWT
    {
        public DeviceID m_ID;
        public ETunerTypes m_TunerType;

        public ushort SubID { get { return (ushort)m_ID.All; } }
        public ushort DllID { get { return (ushort)(m_ID.All >> 16); } }

        /// <summary>
        /// h becomes the DllID half and l the SubID half.
        /// </summary>
        public DeviceIDWT(ushort h, ushort l, ETunerTypes type)
        {
            m_ID = new DeviceID((uint)h << 16 | (uint)l);
            m_TunerType = type;
        }

        public static DeviceIDWT Empty()
        {
            return new DeviceIDWT
            {
                m_ID        = new DeviceID(0, 0),
                m_TunerType = ETunerTypes.UNKNOW
            };
        }

    }
}  // BaseTypes

namespace BaseEngine.DeviceInfo
{
    public class DevDllNameID
    {
        public string DllNameID;
        public ushort SubID;
        [return: MarshalAsAttribute(UnmanagedType.U1)]
        public bool StrictSame(DevDllNameID d)
        {
            return ((d.DllNameID == DllNameID) && (d.SubID == SubID));
        }
    }

    /// <summary>
    /// Descriptive record for one device, keyed by m_ID.
    /// </summary>
    public class DeviceInfo
    {
        public string       m_Name2;
        public DevDllNameID m_DllNameID;
        public String       m_Author;
        public Int32        m_Version;
        public Int32        m_ApiVersion;
        public ECaps        m_Caps;
        public EState       m_State;
        public BaseTypes.DeviceIDWT m_ID;

        public DeviceInfo(BaseTypes.DeviceIDWT devID) { m_ID = devID; }
        public DeviceInfo() { }
    }

} // BaseEngine.DeviceInfo

namespace BaseTypes
{
    [StructLayout(LayoutKind.Sequential)]
    public struct ShortProviderID
    {
        /// <summary>
        /// The device IDs must match exactly. Only DVB-S channels also compare tuning fields, and
        /// both fields are read from the channel's transponder value.
        /// </summary>
        [return: MarshalAsAttribute(UnmanagedType.U1)]
        public bool IsSameProviderID(Channel ch)
        {
            if (m_DeviceID.All != ch.m_ID.m_DevID.All)
                return false;

            if (ch.m_TunerType == ETunerTypes.DVB_S)
            {
                ulong cid = ch.m_ID.m_TransponderID;
                // LNB port sits in bits 32..39 and position in bits 48..63, the same layout
                // SetDvbChannelID builds.
                if (m_Lnb != (byte)(cid >> 32)) return false;
                if (m_Position != (uint)(cid >> 48)) return false;
            }

            return true;
        }

        public ushort m_Position;
        public byte   m_Lnb;
        public DeviceID m_DeviceID;
        public ETunerTypes m_TunerType;
    }

    /// <summary>
    /// Top 2 bits of m_Value hold the id type and the low 62 bits the number.
    /// </summary>
    public struct OttID
    {
        internal UInt64 m_Value;

        public OttID(EOttIdType type, string id)
        {
            UInt64 n = 0;
            // TryParse leaves n at 0 when the text is not a valid unsigned number, so only the
            // type bits remain.
            UInt64.TryParse(id, out n);
            m_Value = (UInt64)type << 62 | n;
        }

        public OttID(EOttIdType type, UInt64 v)
        {
            m_Value = (UInt64)type << 62 | v;
        }

        internal OttID(UInt64 v)
        {
            m_Value = v;
        }

        public static OttID Empty()
        {
            return new OttID { m_Value = 0 };
        }

        public Int32 Compare(OttID v)
        {
            return m_Value.CompareTo(v.m_Value);
        }

        /// <summary>
        /// Zero means both type 0 and number 0.
        /// </summary>
        public bool IsEmpty
        {
            [return: MarshalAsAttribute(UnmanagedType.U1)]
            get { return m_Value == 0; }
        }

        public EOttIdType Type
        {
            get { return (EOttIdType)(m_Value >> 62); }
        }

        public string AsString()
        {
            // Drops the two type bits and prints the number in decimal.
            ulong v = m_Value & 0x3FFFFFFFFFFFFFFF;
            return v.ToString();
        }
    }

    [StructLayout(LayoutKind.Explicit)]
    public partial struct ChannelID
    {
        /// <summary>
        /// Explicit offsets: DevID at 0, SID at 8, transponder at 16.
        /// </summary>
        [FieldOffset(8)]
        public ushort         m_SID;

        [FieldOffset(0)]
        public DeviceID m_DevID;

        [FieldOffset(16)]
        public UInt64   m_TransponderID;

        /// <summary>
        /// Shared lazily by every ChannelID and created on first use by GenTransponderID.
        /// </summary>
        public static System.Security.Cryptography.MD5CryptoServiceProvider m_Hash_MD5 = null;

        public void GenTransponderID(string url)
        {
            if (m_Hash_MD5 == null)
            {
                m_Hash_MD5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
            }

            // The 16-byte digest is folded to 8 bytes by XOR-ing byte i with byte i+8. Each step
            // shifts the value left by one byte, so hash[15]^hash[7] ends up in the top byte and
            // hash[8]^hash[0] in the lowest.
            byte[] hash = m_Hash_MD5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(url));
       
             m_TransponderID = (UInt64)(hash[15] ^ hash[7]);
             m_TransponderID = ((UInt64)(hash[14] ^ hash[6])) | m_TransponderID << 8;
             m_TransponderID = ((UInt64)(hash[13] ^ hash[5])) | m_TransponderID << 8;
             m_TransponderID = ((UInt64)(hash[12] ^ hash[4])) | m_TransponderID << 8;
             m_TransponderID = ((UInt64)(hash[11] ^ hash[3])) | m_TransponderID << 8;
             m_TransponderID = ((UInt64)(hash[10] ^ hash[2])) | m_TransponderID << 8;
             m_TransponderID = ((UInt64)(hash[9] ^ hash[1])) | m_TransponderID << 8;
             m_TransponderID = ((UInt64)(hash[8] ^ hash[0])) | m_TransponderID << 8;
        }

        public string GetAsString()
        {
            // Fixed-width uppercase hex, 8+1+16+1+4 = 30 characters. DevID 0x0002000A, transponder
            // 0x1F and SID 1 give "0002000A.000000000000001F.0001".
            return string.Format("{0:X8}.{1:X16}.{2:X4}", m_DevID.All, m_TransponderID, m_SID);
        }

        [return: MarshalAsAttribute(UnmanagedType.U1)]
        public bool PutFromString(string line)
        {
            // Both accepted formats need at least 30 characters.
            if (line.Length < 8+1+16+1+4)
                return false;

            // try to read old channel_id string
            if (line[8] == '.')
            {
                // Fields are parsed at fixed offsets as hex; the character at 25 is not checked
                // here. Fields parsed before a failing one keep their new values when false is
                // returned.
                if (!(uint.TryParse(line.Substring(0, 8), System.Globalization.NumberStyles.HexNumber, null, out m_DevID.All)))
                    return false;
                if (!(UInt64.TryParse(line.Substring(9, 16), System.Globalization.NumberStyles.HexNumber, null, out m_TransponderID)))
                    return false;
                if (!(ushort.TryParse(line.Substring(26, 4), System.Globalization.NumberStyles.HexNumber, null, out m_SID)))
                    return false;

                return true;
            }

            const string devstr        = " dev ";
            char[] devseparator  = {','};
            char[] ottseparator  = {','};

            // Brace format "{sid,transponder,ott dev type,sid,ott}", all decimal.
            if (line[0] == '{')
            {
                int openindex = line.IndexOf('{');
                int closeindex = line.IndexOf('}');
                int devindex = line.IndexOf(devstr);
                if (openindex >= 0 && devindex >= openindex && closeindex >= devindex)
                {
                    // The text between '{' and " dev " must split into exactly three parts.
                    string[] first = line.Substring(openindex + 1, devindex - (openindex + 1)).Split(devseparator);
                    if (first.Length != 3)
                        return false;

                    if (!(ushort.TryParse(first[0], out m_SID)))
                        return false;
                    if (!(ulong.TryParse(first[1], out m_TransponderID)))
                        return false;
                    ulong ott = 0;
                    if (!(ulong.TryParse(first[2], out ott)))
                        return false;
                    // The first ott value is folded into the transponder before the variable is
                    // reused below.
                    m_TransponderID  ^= ott;

                    uint type = 0;
                    uint sid  = 0;

                    // The text after " dev " must hold at least three comma-separated numbers: the
                    // tuner type, the sid and ott. With fewer parts, parsing returns false.
                    string[] second = line.Substring(devindex + devstr.Length, closeindex - (devindex + devstr.Length)).Split(ottseparator);
                    if (second.Length < 3)
                        return false;
                    if (!(uint.TryParse(second[0], out type)))
                        return false;
                    if (!(uint.TryParse(second[1], out sid)))
                        return false;
                    if (!(ulong.TryParse(second[2], out ott)))
                        return false;

                    // IPTV and OnlineTV get 0 for the network bit; any other tuner type gets
                    // 0x8000, which sets bit 31 and so marks a non-network device.
                    var net = ((type == (int)ETunerTypes.IPTV) || (type == (int)ETunerTypes.OnlineTV) ? 0 : 0x8000);

                    m_DevID.All        = (uint)((ushort)net << 16) | (m_DevID.All & 0xFFFF);
                    // Adds the low 15 bits of the second ott to the DllID half, wrapping at 16
                    // bits. With a non-network type and ott 3, the half becomes 0x8003.
                    m_DevID.All        = ((uint)((((m_DevID.All >> 16) + (uint)(((ushort)ott) & 0x7FFF)) & 0xFFFF)) << 16) | (m_DevID.All & 0x0000FFFF);

                    // The SubID half is replaced by the parsed sid. The full example "{5,100,0 dev
                    // t,10,3}" with a non-network t yields DevID 0x8003000A.
                    m_DevID.All        = (m_DevID.All & 0xFFFF0000) | (ushort)sid;
                    return true;
                }

                return false;
            }

            return false;
        }

        [return: MarshalAsAttribute(UnmanagedType.U1)]
        public static bool IsChannelID(string line)
        {
            // Matches only the 30-character hex form, with dots at 8 and 25.
            return (line != null) && (line.Length == 8+1+16+1+4) && line[8] == '.' && line[25] == '.';
        }

        [return: MarshalAsAttribute(UnmanagedType.U1)]
        public bool IsEmpty()
        {
           // Only the SID decides emptiness; device and transponder are ignored.
           return m_SID == 0;
        }

        public void SetEmpty()
        {
            m_SID = 0;
        }

        /// <summary>
        /// Determines whether [is transport id inited] [the specified p_type].
        /// used in SetChannelData to verify is old channelfile id recived 
        /// old format CID="0002000a.000fda20fc000000.0001"
        /// </summary>
        /// <param name="type">The p_type.</param>
        /// <returns></returns>
        [return: MarshalAsAttribute(UnmanagedType.U1)]
        public bool IsTransportIdInited(ETunerTypes type)
        {
            // For DVB-S only the low 31 frequency bits count, so a value holding just
            // polarization, LNB or position counts as unset.
            return ((type == ETunerTypes.DVB_S) ? (m_TransponderID & 0x7FFFFFFF) != 0: m_TransponderID != 0);
        }

        public void SetItvID(string country, string name)
        {
            GenTransponderID(country + "_" + name);
            // Online-TV IDs are identified by the name hash alone, with the SID set to
            // Channel.EMPTY_SID_VALUE.
            m_SID = Channel.EMPTY_SID_VALUE;
        }

        /// <summary>
        /// Sets the iptv ID.
        /// In the old style, without a name or for the ACESTREAM device,
        /// the ID is the hash of the channel URL, otherwise the hash of
        /// [folder~]name.
        /// </summary>
        /// <param name="devID">The dev ID.</param>
        /// <param name="name">The name.</param>
        /// <param name="url">The URL.</param>
        /// <param name="folder">The folder.</param>
        /// <param name="sid">The sid.</param>
        public void SetIptvID(uint devID, string name, string url, string folder, UInt16 sid)
        {
            // While g_bOldStyleIptvIDGeneration keeps its default of true, the URL is always
            // hashed.
            if ((g_bOldStyleIptvIDGeneration) ||  
                (name == null) ||
                (devID & 0xFFFF) == 10 /*ACESTREAM*/)            
            {
                name = url;
            }
            else
            {
                if (!String.IsNullOrEmpty(folder))
                {
                    // A folder "News" and name "BBC" hash the key "News~BBC"; a null or empty
                    // folder hashes the bare name.
                    name = folder + "~" + name;
                }
            }

            GenTransponderID(name);
            m_SID = sid;
        }

        public void SetDvbChannelID(Int32   freq, 
                                    [MarshalAsAttribute(UnmanagedType.U1)]
                                    bool    isvert, 
                                    byte    lnb, 
                                    ushort  position,
                                    ushort sid,
                                    byte MIS_ID)
        {
            // Multiplying by 0x80000000 puts polarization at bit 31, lnb at 32..39, MIS_ID at
            // 40..47 and position at 48..63, with freq added below. Freq 12000, vertical, lnb 1,
            // position 2 and MIS_ID 0 give 0x0002000180002EE0.
            m_TransponderID = ((
                                (((ulong)position)*256 + (ulong)MIS_ID) * 256
                                + (ulong)lnb) * 2
                            + (ulong)( (isvert) ? 1 : 0)) * 0x80000000
                            + (ulong)freq;

            m_SID = sid;
        }



        /// <summary>
        /// Only the SID and transponder are set, except for an UNKNOW tuner type, which also copies
        /// the device ID.
        /// </summary>
        public void SetFromChannel(Channel ch, Int32 lnb, Int32 position)
        {
            ulong h;

            switch(ch.m_TunerType)
            {
                // The provider name serves as the folder prefix of the hashed key.
                case ETunerTypes.IPTV:      SetIptvID(ch.m_ID.m_DevID.All,
                                                    ch.m_Caption, 
                                                    ch.m_Url, 
                                                    ch.m_ProviderName, 
                                                    ch.m_ID.m_SID); break;

                case ETunerTypes.OnlineTV: SetItvID (ch.m_NetworkName, ch.m_Caption);
                                            break;

                default:
                    if (ch.m_TunerType == ETunerTypes.UNKNOW)
                    { 
                        m_SID = ch.m_ID.m_SID;
                        m_DevID = ch.m_ID.m_DevID;
                        m_TransponderID = ch.m_ID.m_TransponderID;
                    }
                    else
                    {                   
                        // 0x1000000000000 is 2^48, so position lands in bits 48..63.
                        h = (ulong)ch.m_Frequency + (ulong)position*0x1000000000000;
                        m_TransponderID =   h;
                        // The top byte of m_S2Ext.Value goes to bits 40..47 and lnb to 32..39,
                        // matching SetDvbChannelID.
                        m_TransponderID = ((ulong)(byte)(ch.m_S2Ext.Value >> 24) * 0x100 + (ulong)lnb) * 0x100000000 + h;
                        // The polarization bit is added last at bit 31.
                        m_TransponderID = (uint)(((ch.m_IsVertPol) ? 1 : 0)) * 0x80000000 + m_TransponderID;

                        m_SID         = ch.m_ID.m_SID;
                    }
                    break;
            }
        }

        public Boolean IsVertPol
        {
            [return: MarshalAsAttribute(UnmanagedType.U1)]
            get { return (m_TransponderID & 0x80000000) != 0; }

            [param: MarshalAsAttribute(UnmanagedType.U1)]
            set { m_TransponderID = ((m_TransponderID & 0xFFFFFFFF7FFFFFFF) | ((ulong)(value ? 1 : 0)) << 31); }
        }

        public int Frequency
        {
            // Frequency is the low 31 bits; the setter keeps bit 31 and everything above it.
            get { return (int)(m_TransponderID & 0x7FFFFFFF); }
            set { m_TransponderID = (m_TransponderID & 0xFFFFFFFF80000000) | (ulong)value; }
        }

        public ushort Position
        {
            get { return (ushort)(m_TransponderID >> 48); }
            // The mask keeps bits 0..47 and replaces the top 16.
            set { m_TransponderID = ((m_TransponderID & 0xFFFFFFFFFFFF) | (ulong)(value) << 48); }
        }

        public byte LnbPort
        {
            get { return (byte)(m_TransponderID >> 32); }
            // The mask clears only bits 32..39.
            set { m_TransponderID = ((m_TransponderID & 0xFFFFFF00FFFFFFFF) | ((ulong)value << 32)); }
        }

        /// <summary>
        /// Process-wide switch read by SetIptvID.
        /// </summary>
        public static Boolean g_bOldStyleIptvIDGeneration = true;

        public OttID OttID
        {
            // Reinterprets the whole transponder value as a raw OttID, including its type bits.
            get { var id = new OttID(); id.m_Value = m_TransponderID; return id; }
            set { m_TransponderID = value.m_Value; }
        }

        /// <summary>
        /// OTT channels store the OttID directly in the transponder slot and use
        /// Channel.EMPTY_SID_VALUE as the SID.
        /// </summary>
        public ChannelID(OttID ottID, DeviceID ID)
        {
            m_DevID = ID;
            m_TransponderID = ottID.m_Value;
            m_SID = Channel.EMPTY_SID_VALUE;
        }
    }
}  // BaseTypes
