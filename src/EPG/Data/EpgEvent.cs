/*
 * Holds one guide event: its start, its length, a 16-bit flag word and one text per language key,
 * and reads and writes it in a fixed binary layout. The flag word keeps an age limit in its low
 * byte and marker bits above it, and the static factories use those bits to build day-header and
 * archive rows. Text lookups fall back from the requested language to DefaultLanguage and then to
 * any stored text. Save2 and Load2 must keep the same field order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BaseTypes;

namespace EPG.Data
{
    /// <summary>
    /// One guide entry: start, duration, flags and texts per language.
    /// </summary>
    public class EpgEvent
    {
        const ushort FLAG_ADDITION_DESCRIPTION = 16384;
        const ushort FLAG_FAKE_DAY_HEADER = 8192;
        const ushort FLAG_ARCHIVE = 4096;
        const ushort FLAG_CRYPTED = 2048;
        /// <summary>
        /// The low eight bits hold the age limit that ParentControl reads and writes. The flag
        /// constants above all lie outside these bits.
        /// </summary>
        const ushort MASK_PARENT_CONTROL = 0xFF;

        /// <summary>
        /// Unix epoch, the zero point for the *Sec properties.
        /// </summary>
        static readonly DateTime g_Base = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        /// <summary>
        /// Public and static, so changing it sets the length of every archive event made afterwards
        /// but not of existing ones.
        /// </summary>
        public static TimeSpan g_ArchiveListStep = TimeSpan.FromHours(1);
        public static LanguageID DefaultLanguage = LanguageID.Default();

        public DateTime UtcTime;
        public TimeSpan Duration;
        public ushort m_ContentFlags;
        /// <summary>
        /// Keys are LanguageID.UIntValue values.
        /// </summary>
        public Dictionary<UInt32, EpgEventText> Strings = new Dictionary<UInt32, EpgEventText>();

        public DateTime UtcTimeAsDT { get { return UtcTime; } }
        public TimeSpan DurationAsTS { get { return Duration; } }
        public DateTime UtcEndTime { get { return UtcTime + Duration; } }
        public DateTime UtcEndTimeAsDT { get { return UtcEndTime; } }
        public int UtcTimeSec { get { return DataTime2Seconds(UtcTime); } }
        /// <summary>
        /// Truncates the fraction, so 90.9 seconds gives 90.
        /// </summary>
        public int DurationSec { get { return (int)Duration.TotalSeconds; } }
        public int UtcEndTimeSec { get { return UtcTimeSec + DurationSec; } }

        /// <summary>Seconds since 1970 UTC.</summary>
        public static int DataTime2Seconds(DateTime utc)
        {
            // Any time at or before 1970 gives 0, and anything past int.MaxValue seconds gives
            // int.MaxValue. For example, 1970-01-01 00:01:30 UTC gives 90.
            if (utc <= g_Base)
                return 0;
            double s = (utc - g_Base).TotalSeconds;
            return s >= int.MaxValue ? int.MaxValue : (int)s;
        }

        /// <summary>Age limit, 0 for none.</summary>
        public int ParentControl
        {
            get { return m_ContentFlags & MASK_PARENT_CONTROL; }
            // Clears the low byte, then writes only the low byte of value, so the flag bits are
            // kept. Flags 0x2800 set to 18 become 0x2812, and a value of 300 is stored as 44.
            set { m_ContentFlags = (ushort)((m_ContentFlags & ~MASK_PARENT_CONTROL) | (value & MASK_PARENT_CONTROL)); }
        }
        public bool IsFakeEventForDayHeader { get { return (m_ContentFlags & FLAG_FAKE_DAY_HEADER) != 0; } }
        public bool IsGeneratedForArchive { get { return (m_ContentFlags & FLAG_ARCHIVE) != 0; } }
        public bool IsCrypted { get { return (m_ContentFlags & FLAG_CRYPTED) != 0; } }

        /// <summary>Genre text for the guide; these events store no genre, so null.</summary>
        public string GetContentAsString(LanguageID lng)
        {
            return null;
        }

        public void SetAdditionDescriptorFlag()
        {
            m_ContentFlags |= FLAG_ADDITION_DESCRIPTION;
        }

        public static EpgEvent CreateFakeEventForDayHeader(string caption)
        {
            var ev = new EpgEvent();
            ev.m_ContentFlags = FLAG_FAKE_DAY_HEADER;
            // A null caption becomes an empty text, and the start and length stay at their
            // defaults.
            ev.Strings[DefaultLanguage.UIntValue] = new EpgEventText(caption ?? "", "");
            return ev;
        }

        public static EpgEvent GenerationForFakeArchive(DateTime utcTime)
        {
            var ev = new EpgEvent();
            ev.UtcTime = utcTime;
            ev.Duration = g_ArchiveListStep;
            ev.m_ContentFlags = FLAG_ARCHIVE;
            return ev;
        }

        /// <summary>Text in the given language, else the default one, else the first, else empty.</summary>
        public EpgEventText GetDefaultEpgText(LanguageID lng)
        {
            EpgEventText t;
            // Tries the requested language first, then DefaultLanguage. The loop below returns the
            // first remaining text in dictionary order.
            if (Strings.TryGetValue(lng.UIntValue, out t) || Strings.TryGetValue(DefaultLanguage.UIntValue, out t))
                return t;
            foreach (var v in Strings.Values)
                return v;
            return new EpgEventText();
        }
        public EpgEventText GetDefaultEpgText()
        {
            return GetDefaultEpgText(DefaultLanguage);
        }
        public string GetDefaultCaption(LanguageID lng)
        {
            return GetDefaultEpgText(lng).Caption;
        }
        public string GetDefaultCaption()
        {
            return GetDefaultEpgText().Caption;
        }

        public EpgEvent Clone()
        {
            var ev = (EpgEvent)MemberwiseClone();
            // A new dictionary is made, so adding or replacing texts on the copy leaves the
            // source's Strings unchanged.
            ev.Strings = new Dictionary<UInt32, EpgEventText>(Strings);
            return ev;
        }

        /// <summary>
        /// Layout: DateTime binary (8), duration ms (4), flags (2), string count (1); per string type (4),
        /// byte count (2), caption and description lengths (2+2), UTF-16 text.
        /// </summary>
        public bool Save2(BinaryWriter bw)
        {
            bw.Write(UtcTime.ToBinary());
            // Only whole milliseconds are written, and Load2 reads the same count back.
            bw.Write((UInt32)Duration.TotalMilliseconds);
            bw.Write(m_ContentFlags);
            bw.Write((byte)Strings.Count);
            foreach (var kv in Strings)
            {
                var t = kv.Value;
                // The text is UTF-16 at two bytes per character, so a 3-character text writes 6
                // bytes. The two lengths written with it let Load2 split it into caption and
                // description.
                byte[] b = System.Text.Encoding.Unicode.GetBytes(t.m_Text);
                bw.Write(kv.Key);
                bw.Write((UInt16)b.Length);
                bw.Write((Int16)t.m_CaptionLen);
                bw.Write((Int16)t.m_DescriptionLen);
                bw.Write(b);
            }
            return true;
        }

        public bool Load2(BinaryReader br)
        {
            UtcTime = DateTime.FromBinary(br.ReadInt64());
            Duration = TimeSpan.FromMilliseconds(br.ReadUInt32());
            m_ContentFlags = br.ReadUInt16();
            int n = br.ReadByte();
            for (int i = 0; i < n; i++)
            {
                UInt32 type = br.ReadUInt32();
                int count = br.ReadUInt16();
                int capLen = br.ReadInt16();
                int descLen = br.ReadInt16();
                byte[] b = br.ReadBytes(count);
                // A short read means the stream ended early. The event then keeps whatever fields
                // were already read.
                if (b.Length != count)
                    return false;
                string s = System.Text.Encoding.Unicode.GetString(b);
                // Rejects lengths that do not fit the text. A 10-character text with caption 4 and
                // description 7 fails, since 4 + 7 = 11 > 10.
                if (capLen < 0 || descLen < 0 || capLen + descLen > s.Length)
                    return false;
                // Assigned by key, so texts already in Strings under other keys stay.
                Strings[type] = new EpgEventText(s, capLen, descLen);
            }
            return true;
        }

        public bool Load(BinaryReader br)
        {
            return Load2(br);
        }
    }
}
