using System;
using System.Runtime.InteropServices;

namespace BaseTypes
{
    public partial struct Ratio
    {
        /// <summary>
        /// Holds two bytes in one field: the low byte is X and the high byte is Y. For example,
        /// Value 0x0910 gives X = 16 and Y = 9.
        /// </summary>
        public ushort Value;
        public byte X
        {
            get { return (byte)(Value); }
            // Clears only the low byte and ORs in the new X, so Y is kept.
            set { Value = (ushort)((ushort)(Value & 0xFF00) | value); }
        }
        public byte Y
        {
            get { return (byte)(Value >> 8); }
            // Keeps the low byte (X) and shifts the new Y into the high byte. For example, setting
            // Y = 9 on Value 0x0010 gives 0x0910.
            set { Value = (ushort)((ushort)(Value & 0x00FF) | (ushort)(value << 8)); }
        }
        /// <summary>
        /// Reads X divided by Y, so 16:9 stored as 0x0910 returns about 1.78.
        /// </summary>
        public float FloatValue
        {
            get
            {
                float val;
                ushort vt, v;
                v = Value;
                vt = (ushort)(v >> 8);
                // A zero high byte would divide by zero, so any Value with Y = 0 yields 0.0. This
                // covers the auto/unknown value 0.
                if (vt > 0) { val = (float)((ushort)(v & 255)) / (float)(vt); }
                else { val = 0.0f; }
                return val;
            }
        }
        public bool IsAutoOrUnknow
        {
            // The MarshalAs attribute only matters when this value crosses an interop boundary,
            // where the bool is marshaled as a single byte.
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                // Zero is the auto/unknown marker, the same value Unknow() builds.
                if (Value == 0) return true;
                else return false;
            }
        }
        public bool IsFree
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                // All bits set (X = 255, Y = 255) is the free marker built by FreeRatio().
                // FloatValue would still read it as 1.0.
                if (Value == 0xFFFF) return true;
                else return false;
            }
        }
        public Ratio(ushort v) 
        {
            Value = v;
        }
        public Ratio(byte x, byte y)
        {
            // Y goes to the high byte and X to the low byte, matching the X and Y properties. For
            // example, (16, 9) gives 9 * 256 + 16 = 0x0910.
            Value = (ushort)((y * 0x100) + (x));
        }
        public static Ratio Unknow()
        {
            Ratio r;
            r.Value = 0;
            return r;
        }
        public static Ratio FreeRatio()
        {
            Ratio r;
            r.Value = 0xFFFF;
            return r;
        }
    }
    public class Values
    {
        public static EModulationValues[] GetAllModulations()
        {
            // Returns every member of the enum, NotDefined included, as a fresh typed array.
            return (EModulationValues[])Enum.GetValues(typeof(EModulationValues));
        }
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool Is3D(E3DFormat f)
        {
            // Only None and m2D count as flat, so any other value, including an undefined numeric
            // cast, is reported as 3D.
            if ((f == E3DFormat.None) || (f == E3DFormat.m2D)) return false;
            else return true;
        }
        /// <summary>
        /// The ui flag only changes the labels for NotDefined and the two NBC modulations. The 16,
        /// 32 and 64 QAM labels carry a leading space so that all QAM labels are seven characters
        /// wide. A value not listed returns an empty string.
        /// </summary>
        public static String ModulationAsString(EModulationValues qam,[MarshalAs(UnmanagedType.U1)] bool ui)
        {
            String mod = "";
            switch (qam)
            {
                case EModulationValues.NotDefined: if (ui) mod = "Auto"; else mod = "M-AUTO"; break;
                case EModulationValues.m16QAM: mod = " 16-QAM"; break;
                case EModulationValues.m32QAM: mod = " 32-QAM"; break;
                case EModulationValues.m64QAM: mod = " 64-QAM"; break;
                case EModulationValues.m128QAM: mod = "128-QAM"; break;
                case EModulationValues.m256QAM: mod = "256-QAM"; break;

                case EModulationValues.mQPSK: mod = "QPSK"; break;
                case EModulationValues.mBPSK: mod = "BPSK"; break;
                case EModulationValues.mOQPSK: mod = "OQPSK"; break;
                case EModulationValues.m8VSB: mod = "8VSB"; break;
                case EModulationValues.m16VSB: mod = "16VSB"; break;
                case EModulationValues.m16APSK: mod = "16APSK"; break;
                case EModulationValues.m32APSK: mod = "32APSK"; break;
                case EModulationValues.mNBC_QPSK: if (ui) mod = "NBC-QPSK"; else mod = "NBC_QPSK"; break;
                case EModulationValues.mNBC_8PSK: if (ui) mod = "NBC-8PSK"; else mod = "NBC_8PSK"; break;
            }
            return mod;
        }
        public static EModulationValues ModulationFromString(string qam)
        {
            // Input is uppercased and trimmed before matching, so the space-padded QAM labels from
            // ModulationAsString match again. A null argument throws here.
            qam = qam.ToUpper().Trim();
            if (qam == "16-QAM"  ) return EModulationValues.m16QAM;
            if (qam == "32-QAM"  ) return EModulationValues.m32QAM;
            if (qam == "64-QAM"  ) return EModulationValues.m64QAM;
            if (qam == "128-QAM" ) return EModulationValues.m128QAM;
            if (qam == "256-QAM" ) return EModulationValues.m256QAM;
            // Only the non-ui texts are matched: "AUTO", "NBC-QPSK" and "NBC-8PSK" fall through to
            // the NotDefined default.
            if (qam == "M-AUTO"  ) return EModulationValues.NotDefined;
            if (qam == "QPSK"    ) return EModulationValues.mQPSK;
            if (qam == "BPSK"    ) return EModulationValues.mBPSK;
            if (qam == "OQPSK"   ) return EModulationValues.mOQPSK;
            if (qam == "8VSB"    ) return EModulationValues.m8VSB;
            if (qam == "16VSB"   ) return EModulationValues.m16VSB;
            if (qam == "16APSK"  ) return EModulationValues.m16APSK;
            if (qam == "32APSK"  ) return EModulationValues.m32APSK;
            if (qam == "NBC_QPSK") return EModulationValues.mNBC_QPSK;
            if (qam == "NBC_8PSK") return EModulationValues.mNBC_8PSK;
            return EModulationValues.NotDefined;
        }
        public static String RollOffAsString(ERollOffValues roff)
        {
            String mod = "";
            switch (roff)
            {
                // An enum value not listed leaves the result as an empty string.
                case ERollOffValues.NotDefined: mod = "Not defined"; break;
                case ERollOffValues.r20: mod = ".20"; break;
                case ERollOffValues.r25: mod = ".25"; break;
                case ERollOffValues.r35: mod = ".35"; break;
            }
            return mod;
        }
        public static ERollOffValues RollOffFromString(string rolloff)
        {
            // Matching is exact and case-sensitive. Any unmatched text maps to NotDefined.
            if (rolloff == "Not defined") return ERollOffValues.NotDefined;
            if (rolloff == ".20") return ERollOffValues.r20;
            if (rolloff == ".25") return ERollOffValues.r25;
            if (rolloff == ".35") return ERollOffValues.r35;
            return ERollOffValues.NotDefined;
        }
        public static String FecAsString(EFecValues fec)
        {
            // Unlike the other *AsString helpers, an unlisted value returns null here, not an
            // empty string.
            String mod =null;
            switch (fec)
            {
                case EFecValues.FEC_AUTO: mod = "auto"; break;
                case EFecValues.FEC_1_2 : mod = "1/2"; break;
                case EFecValues.FEC_2_3 : mod = "2/3"; break;
                case EFecValues.FEC_3_4 : mod = "3/4"; break;
                case EFecValues.FEC_3_5 : mod = "3/5"; break;
                case EFecValues.FEC_4_5 : mod = "4/5"; break;
                case EFecValues.FEC_5_6 : mod = "5/6"; break;
                case EFecValues.FEC_5_11: mod = "5/11"; break;
                case EFecValues.FEC_7_8 : mod = "7/8"; break;
                case EFecValues.FEC_8_9 : mod = "8/9"; break;
                case EFecValues.FEC_9_10: mod = "9/10"; break;
                case EFecValues.FEC_1_4: mod = "1/4"; break;
                case EFecValues.FEC_1_3: mod = "1/3"; break;
                case EFecValues.FEC_2_5: mod = "2/5"; break;
            }
            return mod;
        }
        public static EFecValues FecFromString(string fec)
        {
            // Exact, case-sensitive match. "auto" and any other unmatched text both fall to
            // FEC_AUTO at the end.
            if (fec == "1/2") return EFecValues.FEC_1_2;
            if (fec == "2/3") return EFecValues.FEC_2_3;
            if (fec == "3/4") return EFecValues.FEC_3_4;
            if (fec == "3/5") return EFecValues.FEC_3_5;
            if (fec == "4/5") return EFecValues.FEC_4_5;
            if (fec == "5/6") return EFecValues.FEC_5_6;
            if (fec == "5/11") return EFecValues.FEC_5_11;
            if (fec == "7/8") return EFecValues.FEC_7_8;
            if (fec == "8/9") return EFecValues.FEC_8_9;
            if (fec == "9/10") return EFecValues.FEC_9_10;
            if (fec == "1/4") return EFecValues.FEC_1_4;
            if (fec == "1/3") return EFecValues.FEC_1_3;
            if (fec == "2/5") return EFecValues.FEC_2_5;
            return EFecValues.FEC_AUTO;
        }
        public static String PilotAsString(EPilotValues pilot)
        {
            // An unlisted value returns an empty string.
            String mod = "";
            switch (pilot)
            {
                case EPilotValues.NotDefined: mod = "Not definded"; break;
                case EPilotValues.Off: mod = "Off"; break;
                case EPilotValues.On: mod = "On"; break;
            }
            return mod;
        }
        public static EPilotValues PilotFromString(string rolloff)
        {
            // Exact, case-sensitive comparison. Unmatched text gives NotDefined.
            if (rolloff == "Not defined") return EPilotValues.NotDefined;
            if (rolloff == "Off") return EPilotValues.Off;
            if (rolloff == "On") return EPilotValues.On;
            return EPilotValues.NotDefined;
        }
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsDvbS2(EModulationValues m)
        {
            // Only the APSK and NBC modulations return true. All QAM, PSK and VSB values, and
            // NotDefined, return false.
            switch (m)
            {
                case EModulationValues.m16APSK: case EModulationValues.m32APSK:
                case EModulationValues.mNBC_8PSK: case EModulationValues.mNBC_QPSK:
                    return true;
            }
            return false;
        }
    }
    public struct DvbModulationPack
    {
        /// <summary>
        /// Packs four byte-wide fields into one word. Bits 0-7 are Modulation, 8-15 FEC, 16-23
        /// Pilot and 24-31 RollOff. For example, 0x01020304 reads as modulation byte 4, FEC 3,
        /// pilot 2 and roll-off 1.
        /// </summary>
        public uint Value;
        public EModulationValues Modulation
        {
            get { return (EModulationValues)(Value & 0x000000FF); }
            // Each setter clears its own byte and ORs in the shifted enum value. The value is not
            // masked first, so an enum value must fit in 8 bits to leave the neighbouring fields
            // intact.
            set { Value = (Value & 0xFFFFFF00) | (uint)(value);}
        }
        public EFecValues FEC
        {
            get { return (EFecValues)((Value >> 8) & 0x000000FF); }
            set { Value = (Value & 0xFFFF00FF) | (uint)((uint)(value) << 8);}
        }
        public EPilotValues Pilot
        {
            get { return (EPilotValues)((Value >> 16) & 0x000000FF); }
            set { Value = (Value & 0xFF00FFFF) | (((uint)value) << 16); }
        }
        public ERollOffValues RollOff
        {
            // The top byte needs no mask because shifting right by 24 already drops the lower
            // three bytes.
            get { return (ERollOffValues)(Value >> 24); }
            set { Value = (Value & 0x00FFFFFF) | ((uint)(value) << 24); }
        }
    }
    public struct S2ExtParams
    {
        /// <summary>
        /// Bit layout: bits 0-17 are the PLS code, bits 18-19 the PLS type, bit 20 PLSCtl, bit 21
        /// the stream-ID control flag, bit 22 the auto flag, and bits 24-31 the input stream ID.
        /// Bit 23 is not touched by any accessor.
        /// </summary>
        public UInt32 Value;
        public bool MultiInputStreamAutoMode
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { if ((Value & (0x400000)) != 0) return true; else return false; }
            [param: MarshalAs(UnmanagedType.U1)]
            set {
                uint xv = 0x400000;
                if (!value) xv = 0;
                // Clears the auto bit first so that setting false turns it off, then ORs it back
                // in only when value is true.
                Value = (Value & (~0x400000U)) | xv; 
            }
        }
        public bool MultiInputStreamIDCtl
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { if ((Value & (0x200000)) != 0) return true; else return false; }
            [param: MarshalAs(UnmanagedType.U1)]
            set {
                uint xv = 0x200000;
                if (!value) xv = 0;
                Value = (Value & (~0x200000U)) | xv;
            }
        }
        public byte MultiInputStreamID
        {
            get { return (byte)(Value >> 24); }
            // Keeps the lower 24 bits and puts the byte into the top 8, so the stream ID never
            // disturbs the flags or the PLS fields.
            set { Value = (Value & (0xFFFFFF)) | ((uint)value << 24); }
        }
        public UInt32 PLSCode
        {
            get { return Value & 0x3FFFF; }
            // The mask clears bits 0-17 before the OR. The incoming code is not masked, so a code
            // above 0x3FFFF would also set bits in PLSType and the flags.
            set { const UInt32 SHIFT0_18_MASK = ~(uint)(0x3FFFF); Value = (Value & SHIFT0_18_MASK) | value; }
        }
        public EPhysycalLayerScramblingType PLSType
        {
            get { return (EPhysycalLayerScramblingType)((Value>>18) & 0x3); }
            // 0xFFF3FFFF clears just bits 18-19 before the type is shifted into them.
            set { Value = (Value & 0xFFF3FFFF) | ((uint)value << 18); }
        }
        public bool PLSCtl
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { if ((Value & 0x100000) != 0) return true; else return false; }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                uint xval = 0x100000;
                if (!value) xval = 0;
                Value = (Value & (~0x100000U)) | xval;
            }
        }

        public static S2ExtParams GetAutoPlpValue()
        {
            S2ExtParams p;
            // 0x440000 sets the auto-mode bit (0x400000) and bit 18 (0x040000). That yields
            // MultiInputStreamAutoMode = true and PLSType = 1, while the PLS code, both control
            // flags and the stream ID are zero.
            p.Value = 0x440000;
            return p;
        }
    }
    public struct EpgAliasFileID
    {
        public string ID;

        /// <summary>
        /// Strips known EPG file extensions repeatedly, so "guide.xml.gz" becomes "guide.xml" and
        /// then "guide". It stops at the first extension not in the list, so "guide.tar.gz" ends as
        /// "guide.tar". Comparison is case-sensitive, which is why FromFileName lowercases first.
        /// </summary>
        public static string CutAllExtensions(string s)
        {
            string ext = System.IO.Path.GetExtension(s);
            if (!string.IsNullOrEmpty(ext))
            {
                while ((ext == ".zip") || (ext == ".xml") || (ext == ".xmltv") || (ext == ".gz") || (ext == ".ndx") || (ext == ".pdt") || (ext == ".html") || (ext == ".htm"))
                {
                    // GetFileNameWithoutExtension also drops any directory part, so once a listed
                    // extension is removed the result is a bare file name.
                    s = System.IO.Path.GetFileNameWithoutExtension(s);
                    ext = System.IO.Path.GetExtension(s);
                    if (string.IsNullOrEmpty(ext)) break;
                }
            }
            return s;
        }
        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsSame(EpgAliasFileID s)
        {
            // Plain string equality, so two null IDs compare as the same.
            return ID == s.ID;
        }
        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsEmpty()
        {
            return string.IsNullOrEmpty(ID);
        }
        public EpgAliasFileID(string alias)
        {
            this.ID = alias;
        }
        public static EpgAliasFileID FromFileName(string name)
        {
            EpgAliasFileID x = new EpgAliasFileID();
            // A null or empty name returns the default value, whose ID is null.
            if (!string.IsNullOrEmpty(name))
            {
                string ext = System.IO.Path.GetExtension(name).ToLower();
                // For .pdt and .ndx files the ID is taken from the containing folder instead of
                // the file. For example, "C:\EPG\MyGuide\data.ndx" yields "myguide".
                if ((ext == ".pdt") || (ext == ".ndx"))
                {
                    name = System.IO.Path.GetDirectoryName(name);
                }
                int sindex = name.Length - 1;
                string shortStr = null;
                // Scans from the end for the last '\', '/' or ':' and keeps the text after it.
                // This makes the ID independent of which separator style or drive prefix the path
                // uses.
                for (; sindex >= 0; sindex--)
                {
                    char ch = name[sindex];
                    if ((ch == '\\') || (ch == '/') || (ch == ':'))
                    {
                        if (sindex >= 0)
                        {
                            shortStr = name.Substring(sindex + 1);
                        }
                        break;
                    }
                }
                // No separator was found, so the whole name is already the short name.
                if (shortStr == null)
                {
                    shortStr = name;
                }
                x.ID = CutAllExtensions(shortStr.ToLower());
            }
            return x;
        }

        public static EpgAliasFileID Empty()
        {
            EpgAliasFileID s;
            s.ID = null;
            return s;
        }
    }
    public class EpgAlias
    {
        /// <summary>
        /// The display name. The constructor taking a name may leave this null.
        /// </summary>
        string m_Name;
        /// <summary>
        /// The channel symbol ID. The constructors never leave it null: a null tvgid is stored as
        /// "".
        /// </summary>
        string m_SymbolID;
        public EpgAliasFileID m_FileID;
        public EpgAlias(EpgAliasFileID fid, string tvgname, string tvgid)
        {
            this.m_FileID = fid;
            this.m_Name = tvgname;
            this.m_SymbolID = tvgid;
            if (tvgid == null) this.m_SymbolID = "";
        }
        public EpgAlias()
        {
            this.m_FileID.ID = string.Empty;
            this.m_Name = string.Empty;
            this.m_SymbolID = string.Empty;
        }
        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsSameW(EpgAlias v2)
        {
            // File IDs must match exactly first. Then a non-empty, equal symbol ID is enough.
            // Otherwise the normalized names decide, so differing symbol IDs can still match on
            // name.
            if (v2 == null) return false;
            if (this.m_FileID.ID != v2.m_FileID.ID) return false;
            if ((this.m_SymbolID != "") && (this.m_SymbolID == v2.m_SymbolID)) return true;
            return (this.GetNameForCompare() == v2.GetNameForCompare());
        }
        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsSameWithoutFileID(EpgAlias v2)
        {
            if (v2 == null) return false;
            // Symbol IDs only settle the match when both are non-empty. Otherwise the result falls
            // back to the normalized names from GetNameForCompare.
            if (!string.IsNullOrEmpty(this.m_SymbolID) && !string.IsNullOrEmpty(v2.m_SymbolID) && (this.m_SymbolID == v2.m_SymbolID))
                return true;
            return (this.GetNameForCompare() == v2.GetNameForCompare());
        }
        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsPossibleForCompareTvIDWithoutFileID()
        {
            return m_SymbolID != "";
        }
        public int CompareTvIDWithoutFileID(EpgAlias v2)
        {
            // An alias with no symbol ID always sorts before the other one, whatever v2 holds.
            // When it has one, the comparison is the culture-sensitive string.CompareTo.
            if (m_SymbolID == "") return -1;
            return this.m_SymbolID.CompareTo(v2.m_SymbolID);
            
        }
        public int CompareNamesWithoutFileID(EpgAlias v2)
        {
            // Compares the lowercased, underscore-normalized names with culture-sensitive
            // ordering.
            return string.Compare(this.GetNameForCompare(), v2.GetNameForCompare());
        }
        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsEmpty()
        {
            // The file ID is ignored here: an alias with a file ID but no name and no symbol still
            // counts as empty.
            if (string.IsNullOrEmpty(this.m_Name) && string.IsNullOrEmpty(this.m_SymbolID))
                return true;
            return false;
        }
        /// <summary>
        /// Produces "fileID::symbol::name", or "fileID::name" when there is no symbol, or just the
        /// name when there is no file ID. UnpackFromString reads this format back.
        /// </summary>
        public string PackToString()
        {
            if (!string.IsNullOrEmpty(this.m_FileID.ID))
            {
                string str = this.m_FileID.ID + "::";
                if (!string.IsNullOrEmpty(this.m_SymbolID))
                {
                    str = str + this.m_SymbolID + "::";
                }
                return (str + this.m_Name);
            }
            return this.m_Name;
        }
        public static EpgAlias UnpackFromString(string s)
        {
            EpgAlias alias = new EpgAlias();
            int index = s.IndexOf("::");
            if (index >= 0)
            {
                alias.m_FileID.ID = s.Substring(0, index);
                // Searches for a second separator only after the first one. For example,
                // "xmltv::ch1::Channel One" gives file ID "xmltv", symbol "ch1" and name "Channel
                // One".
                int symbolEnd = s.IndexOf("::", index + 2);
                // The search starts at index + 2, so any hit is already greater than zero.
                if (symbolEnd > 0)
                {
                    alias.m_SymbolID = s.Substring(index + 2, (symbolEnd - index) - 2);
                    alias.m_Name = s.Substring(symbolEnd + 2);
                    return alias;
                }
                // Only one separator was found, so the remainder is the name and the symbol stays
                // "" from the default constructor.
                alias.m_Name = s.Substring(index + 2);
            }
            else
            {
                alias.m_Name = s;
            }
            return alias;
        }
        /// <summary>
        /// When there is a symbol but no name, the symbol alone is returned, without the file ID
        /// even when withoutFileID is false.
        /// </summary>
        public string GetUiCaption([MarshalAs(UnmanagedType.U1)] bool withoutFileID)
        {
            string name = m_Name;
            if (!string.IsNullOrEmpty(m_SymbolID))
            {
                if (string.IsNullOrEmpty(m_Name))
                {
                    return m_SymbolID;
                }
                string x = m_SymbolID;
                // Symbols made only of the characters '0' to '9' are left out of the caption. Any
                // other character appends the symbol, so "BBC One" with "bbc1.uk" becomes "BBC One
                // / bbc1.uk", while symbol "101" leaves "BBC One".
                for (int i = 0; i < x.Length; i++)
                {
                    if (((byte)x[i] < 0x30) || ((byte)x[i] > 0x39))
                    {
                        name = name + " / " + m_SymbolID;
                        break;
                    }
                }
            }
            string fmt;
            if (withoutFileID)
            {
                fmt = name;
            }
            else
            {
                // For example, "BBC One" with file ID "guide" becomes "BBC One - guide".
                fmt = string.Format("{0} - {1}", name, m_FileID.ID);
            }
            return fmt;
        }
        /// <summary>
        /// The comparison key is the name, or the symbol when the name is empty, lowercased with
        /// underscores turned into spaces. "BBC_One" becomes "bbc one", and an alias with neither
        /// field gives "".
        /// </summary>
        public string GetNameForCompare()
        {
            string a = this.m_Name;
            if (string.IsNullOrEmpty(a))
            {
                a = this.m_SymbolID;
            }
            if (string.IsNullOrEmpty(a))
            {
                return "";
            }
            return a.ToLower().Replace('_', ' ');
        }
        public string GetNameForCompare2()
        {
            // Returns the normalized symbol only when both a name and a symbol exist. Otherwise it
            // returns "", so aliases that have only one of the two never produce a second key.
            if (!string.IsNullOrEmpty(this.m_Name) && !string.IsNullOrEmpty(this.m_SymbolID))
            {
                return this.m_SymbolID.ToLower().Replace('_', ' ');
            }
            return "";
        }
        public string GetLinkNameForM3uExport()
        {
            return this.m_Name;
        }

        public static EpgAliasFileID QuickTakeFileIDFromPacketString(string s)
        {
            EpgAliasFileID id;
            // Reads only the file-ID part of PackToString output without building an EpgAlias. No
            // separator, or one at position 0, gives an empty ID.
            int index = s.IndexOf("::");
            if (index <= 0)
            {
                id.ID = string.Empty;
                return id;
            }
            id.ID = s.Substring(0, index);
            return id;
        }
    }
    public struct ChannelLngStream
    {
        public EStreamTypes m_StreamType;
        public sbyte m_SubType;
        public LanguageID m_LanguageID;
        /// <summary>
        /// Holds the teletext page number in hex-digit form (tens in the high nibble, units in the
        /// low one). GetEMM also reads this field as an EMM value.
        /// </summary>
        public ushort m_composition_page_id_PageNumber;
        /// <summary>
        /// Holds the teletext magazine number, where 0 stands for magazine 8. GetCaType also reads
        /// this field as a CA type.
        /// </summary>
        public ushort m_ancillary_page_id_MagazineNumber;
        public ushort m_Pid;

        public int GetChannelNumber()
        {
            int mn, pn;
            mn = m_ancillary_page_id_MagazineNumber;
            if (mn == 0) mn = 8;
            pn = m_composition_page_id_PageNumber;
            // Joins the magazine with the two page nibbles. For example, magazine 0 (read as 8)
            // with page 0x88 gives ((8 + 80) * 10) + 8 = 888.
            return (( (pn>>4) + mn*10) * 10) + (pn & 15);
        }
        public void SetByNumber(int v)
        {
            int pfst,phst;
            pfst = v/100;
            // v minus v/10*10 is the units digit, and the tens digit is multiplied by 16, packing
            // the page as two nibbles. For example, 150 gives 5 * 16 + 0 = 0x50 with magazine 1,
            // and 888 gives 0x88.
            m_composition_page_id_PageNumber  = (ushort)((v - (pfst*100))/10*16 - (v/10*10) + v);
            phst = pfst;
            // Magazine 8 is stored as 0, the reverse of the mapping in GetChannelNumber.
            if (phst == 8) phst = 0;
            m_ancillary_page_id_MagazineNumber = (ushort)phst;
        }
        /// <summary>
        /// GetCaType, GetEMM, GetECM and GetProviderID reuse the teletext and PID fields to carry
        /// conditional-access data, so a CA entry and a language stream share one layout.
        /// </summary>
        public ushort GetCaType()
        {
            return m_ancillary_page_id_MagazineNumber;
        }
        public ushort GetEMM()
        {
            return m_composition_page_id_PageNumber;
        }
        public ushort GetECM()
        {
            return m_Pid;
        }
        public uint GetProviderID()
        {
            return m_LanguageID.UIntValue;
        }
        /// <summary> name of the CA system family (high byte of CA_system_id), "" when unknown </summary>
        public string GetCaName()
        {
            // For example, a CA type of 0x0B00 shifts to 0x0B and gives "Conax".
            switch (GetCaType() >> 8)
            {
                case 0x01: return "Seca";
                case 0x05: return "Viaccess";
                case 0x06: return "Irdeto";
                case 0x09: return "NDS";
                case 0x0B: return "Conax";
                case 0x0D: return "Cryptoworks";
                case 0x0E: return "PowerVu";
                case 0x17: return "Betacrypt";
                case 0x18: return "Nagravision";
                case 0x26: return "BISS";
            }
            return "";
        }
        public bool IsSameID(ChannelLngStream s)
        {
            // Identity is the PID plus the stream type. Language, subtype and page fields are
            // ignored.
            return m_Pid == s.m_Pid && m_StreamType == s.m_StreamType;
        }
    }
    public class AdditionLink
    {
        public ushort m_ID;
        public string m_Url;
        public string m_FormatString;
        public string m_Caption;
    }
}
