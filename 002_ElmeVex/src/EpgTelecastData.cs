/*
 * Holds one scheduled broadcast entry: start time, duration, a packed content code, two flags and
 * caption and description texts for each language. Save and Load write and read the entry in one
 * fixed binary layout, so both must keep the same field order. Caption and Description return the
 * text for the storage's default language, or else text from any stored language. Content turns
 * the packed code into a German genre label through a lookup table that all instances share and
 * that the first constructor call builds. A nested comparer sorts these entries, mixed with
 * duplicate records, by start time.
 */
using System;
using System.Collections;

namespace ElmeVex
{
    public class EpgTelecastData
    {
        public DateTime m_Time;
        public TimeSpan m_Duration;
        /// <summary>
        /// Holds up to four one-byte content codes, which Content checks starting from the lowest
        /// byte.
        /// </summary>
        public UInt32  m_Content;
        public bool     m_Crypted;
        public sbyte    m_ParentControl;

        /// <summary>
        /// Maps a UInt32 language key to an EpgTelecastText; Save casts every key to UInt32, so a
        /// key of any other type makes Save return false.
        /// </summary>
        public Hashtable m_Text = new Hashtable();

        /// <summary>
        /// Each code pairs with the string at the same index in m_contentStrings, so adding an
        /// entry to only one array shifts every later label.
        /// </summary>
        protected static byte[] m_contentCodes = { 0x10, 0x11, 0x12, 0x13, 0x14, 0x15, 0x16, 0x17, 
                                        0x18, 0x20, 0x21, 0x22, 0x23, 0x24, 0x30, 0x31, 
                                        0x32, 0x33, 0x40, 0x41, 0x42, 0x43, 0x44, 0x45, 
                                        0x46, 0x47, 0x48, 0x49, 0x4a, 0x4b, 0x50, 0x51, 
                                        0x52, 0x53, 0x54, 0x55, 0x60, 0x61, 0x62, 0x63, 
                                        0x64, 0x65, 0x66, 0x70, 0x71, 0x72, 0x73, 0x74, 
                                        0x75, 0x76, 0x77, 0x78, 0x79, 0x7a, 0x7b, 0x80, 
                                        0x81, 0x82, 0x83, 0x90, 0x91, 0x92, 0x93, 0x94, 
                                        0x95, 0x96, 0x97, 0xa0, 0xa1, 0xa2, 0xa3, 0xa4, 
                                        0xa5, 0xa6, 0xa7, 0xb0, 0xb1, 0xb2, 0xb3 };

        protected static string[] m_contentStrings = {"Movie/Drama Allgemein", "Detektiv/Thriller", "Abenteuer/Western/Krieg", "Science Fiction/Fantasy/Horror", //0
                                             "Komödie", "Soap/Melodram/Folkloristisch", "Romanze", "Ernst/klassisch/religiöses Drama ", //4
                                             "Drama mit Volksmusik", "News allgemein", "News/Wetter", "News Magazin", //8
                                             "Dokumentation", "Diskussion/Interviews/Debatte", "Show/Game Show", "Quiz/Wettbewerb", // c
                                             "Varieté", "Talk Show", "Sport allgemein", "Sportveranstaltung", //10
                                             "Sportmagazin", "Fußball", "Tennis", "Team Sports", //14
                                             "Athletik", "Motorsport", "Wasserspor", "Wintersport", //18
                                             "Reitsport", "Kampfsport", "Kinder/Jugend (allgemein)", "Vorschulkind", //1c
                                             "Grundschulkind", "Jugend", "Musik/Ballet/Tanz allgemein", "Rock/Pop", //20
                                             "klassische Musik", "Folk/Traditional", "Jazz", "Musical/Oper", //24
                                             "Ballet", "Kunst/Kultur allgemein", "Kunst/religiöse Themen", "Literatur", //28
                                             "Film", "Studio Experimental", "Dokumentation (Bildmaterial)", "Kultiges Underground", //2c
                                             "Women's Stuff", "Gesundheit/Ernährung", "Lifestyle", "Natur/Animal/Umwelt", //30
                                             "Reise/Entdecken", "handwerkliche Künste", "Auto/Verkehr", "Kochen", //34
                                             "Werken", "Freizeit/Hobbies", "Shopping", "Lustiges", //38
                                             "Komödie", "Slapstick", "Satire/Unterhaltung", }; //3c


        /// <summary>
        /// Keys are boxed byte values, so a lookup must also pass a byte; a boxed UInt32 with the
        /// same value does not match.
        /// </summary>
        protected static Hashtable m_htContent = null;

        public EpgTelecastData()
        {
            // Only the first constructor call builds the table, and every instance then shares it.
            if (m_htContent == null)
            {
                m_htContent = new Hashtable(m_contentCodes.Length);

                // Pairing stops at the end of the shorter array, so codes past that point get no
                // label.
                for (int i = 0; i < m_contentCodes.Length && i < m_contentStrings.Length; i++)
                {
                    m_htContent.Add( m_contentCodes[i], m_contentStrings[i] );
                }
            }

        }

        /// <summary>
        /// Returns false if any write throws; anything already written stays in the stream.
        /// </summary>
        public bool Save(System.IO.BinaryWriter bw)
        {
            try
            {
                System.Text.UnicodeEncoding ue = new System.Text.UnicodeEncoding();
                bw.Write(m_Time.Ticks);
                bw.Write(m_Duration.Ticks);
                bw.Write(m_Content);
                bw.Write(m_Crypted);
                bw.Write(m_ParentControl);

                // Each text is written as its length in characters, as a short, followed by its
                // UTF-16 bytes, two per character; Load relies on this when it doubles the count.
                bw.Write((byte)m_Text.Keys.Count);

                foreach (UInt32 language in m_Text.Keys)
                {
                    bw.Write(language);

                    // A null caption or description throws here, and Save then returns false.
                    EpgTelecastText ett = (EpgTelecastText)m_Text[language];
                    bw.Write((short)ett.m_Caption.Length);
                    bw.Write(ue.GetBytes(ett.m_Caption));

                    bw.Write((short)ett.m_Description.Length);
                    bw.Write(ue.GetBytes(ett.m_Description));
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads the fields in exactly the order Save writes them; when Load returns false, some
        /// fields may already hold new values.
        /// </summary>
        public bool Load(System.IO.BinaryReader br, DateTime fromTime)
        {
            try
            {
                System.Text.UnicodeEncoding ue = new System.Text.UnicodeEncoding();

                m_Time = new DateTime(br.ReadInt64());
                m_Duration = new TimeSpan(br.ReadInt64());
                m_Content = br.ReadUInt32();
                m_Crypted = br.ReadBoolean();
                m_ParentControl = br.ReadSByte();

                byte loop = br.ReadByte();
                for (int i = 0; i < loop; i++)
                {
                    int nCount;
                    UInt32 language = br.ReadUInt32();
                    EpgTelecastText ett = new EpgTelecastText();

                    // The stored count is in characters, so doubling it gives the byte count: a
                    // 5-character caption is stored as 5, and 10 bytes are read.
                    nCount = br.ReadInt16() * 2;
                    ett.m_Caption = ue.GetString(br.ReadBytes(nCount));
                    nCount = br.ReadInt16() * 2;
                    ett.m_Description = ue.GetString(br.ReadBytes(nCount));

                    // Texts are added to the existing table, and only an entry with the same
                    // language key is replaced, so loading into a used instance keeps its other
                    // languages.
                    m_Text[language] = ett;

                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        public string Caption
        {
            get
            {
                string caption = null;

                // Without default-language text, the first value the Hashtable enumerates is used;
                // that order is not defined, so any stored language may appear, and the result is
                // null when there is no text.
                if (m_Text.Contains(EpgStorage._m.DefaultLanguage) == true)
                {
                    caption = ((EpgTelecastText)m_Text[EpgStorage._m.DefaultLanguage]).m_Caption;
                }
                else
                {
                    foreach (EpgTelecastText ett in m_Text.Values)
                    {
                        caption = ett.m_Caption;
                        break;
                    }
                }

                return caption;
            }
        }

        public string Description
        {
            get
            {
                string description = null;
                // Uses the same language choice as Caption.
                if (m_Text.Contains(EpgStorage._m.DefaultLanguage) == true)
                {
                    description = ((EpgTelecastText)m_Text[EpgStorage._m.DefaultLanguage]).m_Description;
                }
                else
                {
                    foreach (EpgTelecastText ett in m_Text.Values)
                    {
                        description = ett.m_Description;
                        break;
                    }
                }
                return description;
            }
        }

        public string Content
        {
            get
            {
                // Example: for m_Content 0x1001, the low byte 0x01 has no entry; the shift leaves
                // 0x10, which is found, so the first label is returned. The loop ends once no bits
                // remain, so m_Content 0 returns "".
                for (UInt32 contentMask = m_Content; contentMask != 0; contentMask >>= 8)
                {
                    // The cast to Byte is needed so that the key matches the boxed byte keys of
                    // the table.
                    Byte content = (Byte)(contentMask & 0xff);

                    if (m_htContent.Contains(content))
                    {
                        return (string)m_htContent[content];
                    }
                }
                return "";
            }
        }

        /// <summary>
        /// Orders by m_Time; null, or an object that is neither EpgTelecastData nor
        /// EpgTelecastDuplicate, counts as DateTime(0) and sorts first.
        /// </summary>
        public class IEpgTelecastDataComparer : System.Collections.IComparer
        {
            public virtual int Compare(object x, object y)
            {
                DateTime dtX = x is EpgTelecastData ? (x as EpgTelecastData).m_Time : x is EpgTelecastDuplicate ? (x as EpgTelecastDuplicate).m_Time : new DateTime(0);
                DateTime dtY = y is EpgTelecastData ? (y as EpgTelecastData).m_Time : y is EpgTelecastDuplicate ? (y as EpgTelecastDuplicate).m_Time : new DateTime(0);

                return dtX.CompareTo(dtY);
            }
        }

        /// <summary>
        /// m_Text holds boxed copies of this struct, so changing a copy taken out of it has no
        /// effect until that copy is stored back.
        /// </summary>
        public struct EpgTelecastText
        {
            public string m_Caption;
            public string m_Description;
        }
    }
}
