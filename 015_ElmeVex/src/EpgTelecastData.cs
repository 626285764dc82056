/*
 * Holds one EPG telecast: its UTC start, duration, content code, crypted flag, age value and a
 * caption and description for each integer language ID. Save writes these to a binary stream, and
 * Load reads them back in the same field order, so the two methods must change together. Caption
 * and Description use the EpgStorage default language when it is present; otherwise they take
 * whichever entry the table enumerates first. Content turns the numeric code into a localized
 * label through a static lookup table. The first constructor call builds that table, and every
 * instance shares it.
 */
namespace ElmeVex
{
	using System;
	using System.Collections;
	using System.IO;
	using System.Text;
	using ElmeVex.library;

	// Summary:
	//		Class that stores data for a single EPG telecast.

	public class EpgTelecastData
	{
		// Summary:
		//		Class that stores data for a single EPG telecast, IComparer implementation.
		public class IEpgTelecastDataComparer: IComparer
		{
			/// <summary>
			/// Orders EpgTelecastData and EpgGuideForm.EpgGridData items by UTC start time, so both
			/// kinds can be sorted or searched together.
			/// </summary>
			public virtual int Compare(object x, object y)
			{
				// Any other object, including null, gets a default DateTime (DateTime.MinValue),
				// so it sorts before every real telecast.
				DateTime xUtcTime = (x is EpgTelecastData) ? (x as EpgTelecastData).m_UtcTime : 
									(x is EpgGuideForm.EpgGridData) ? (x as EpgGuideForm.EpgGridData).m_UtcTime : new DateTime();
				DateTime yUtcTime = (y is EpgTelecastData) ? (y as EpgTelecastData).m_UtcTime : 
									(y is EpgGuideForm.EpgGridData) ? (y as EpgGuideForm.EpgGridData).m_UtcTime : new DateTime();
				return xUtcTime.CompareTo(yUtcTime);
			}
		}

		// Summary:
		//		Struct that stores title and description.
		//
		public struct EpgTelecastText
		{
			public string m_Caption;
			public string m_Description;
		}

		// Summary:	table of language and EpgTelecastText.
		public Hashtable m_Text = new Hashtable();
		// Summary: Telecast start time in UTC.
		public DateTime m_UtcTime;
		// Summary: Telecast duration (time).
		public TimeSpan m_Duration;
		// Summary: Content code.
		public uint m_Content;
		// Summary: True if telecast is crypted.
		public bool m_Crypted;
		// Summary: Age limit.
		public sbyte m_ParentControl;
		// Summary: Contents in human readable form.
		protected static byte[] m_contentCodes			= { 0x10, 0x11, 0x12, 0x13, 0x14, 0x15, 0x16, 0x17, 0x18,
															0x20, 0x21, 0x22, 0x23, 0x24,
															0x30, 0x31, 0x32, 0x33,
															0x40, 0x41, 0x42, 0x43, 0x44, 0x45, 0x46, 0x47, 0x48, 0x49, 0x4A, 0x4B,
															0x50, 0x51, 0x52, 0x53, 0x54, 0x55,
															0x60, 0x61, 0x62, 0x63, 0x64, 0x65, 0x66,
															0x70, 0x71, 0x72, 0x73, 0x74, 0x75, 0x76, 0x77, 0x78, 0x79, 0x7A, 0x7B,
															0x80, 0x81, 0x82, 0x83,
															0x90, 0x91, 0x92, 0x93, 0x94, 0x95, 0x96, 0x97,
															0xA0, 0xA1, 0xA2, 0xA3, 0xA4, 0xA5, 0xA6, 0xA7,
															0xB0, 0xb1, 0xB2, 0xB3
														  };
		/// <summary>
		/// Parallel to m_contentCodes: the string at index i is the label for the code at index i,
		/// so both arrays must keep the same order and length.
		/// </summary>
		protected static string[] m_contentStrings		= { Strings.ElmeVex_EpgChannelData_Movie_drama_unspecified,
															Strings.ElmeVex_EpgChannelData_Movie_detective_thriller,
															Strings.ElmeVex_EpgChannelData_Adventure_western_war,
															Strings.ElmeVex_EpgChannelData_Science_fiction_fantasy_horror,
															Strings.ElmeVex_EpgChannelData_Comedy,
															Strings.ElmeVex_EpgChannelData_Soap_melodram_folkloric,
															Strings.ElmeVex_EpgChannelData_Romance,
															Strings.ElmeVex_EpgChannelData_Serious_classical_religious_historical_movie_drama,
															Strings.ElmeVex_EpgChannelData_Adult_movie_drama,

															Strings.ElmeVex_EpgChannelData_News_current_affairs_unspecified,
															Strings.ElmeVex_EpgChannelData_News_Weather_report,
															Strings.ElmeVex_EpgChannelData_News_Magazine,
															Strings.ElmeVex_EpgChannelData_Documentary,
															Strings.ElmeVex_EpgChannelData_Discussion_Interview_Debate,

															Strings.ElmeVex_EpgChannelData_Show_Game_show_unspecified,
															Strings.ElmeVex_EpgChannelData_Show_Game_show_Quiz_Contest,
															Strings.ElmeVex_EpgChannelData_Variety_showVariety_show,
															Strings.ElmeVex_EpgChannelData_Talk_show,

															Strings.ElmeVex_EpgChannelData_Sports_unspecified,
															Strings.ElmeVex_EpgChannelData_Special_events,
															Strings.ElmeVex_EpgChannelData_Sports_magazines,
															Strings.ElmeVex_EpgChannelData_Football_Soccer,
															Strings.ElmeVex_EpgChannelData_Tennis_squash,
															Strings.ElmeVex_EpgChannelData_Team_sports_excluding_football,
															Strings.ElmeVex_EpgChannelData_Athletics,
															Strings.ElmeVex_EpgChannelData_Motor_sport,
															Strings.ElmeVex_EpgChannelData_Water_sport,
															Strings.ElmeVex_EpgChannelData_Winter_sports,
															Strings.ElmeVex_EpgChannelData_Equestrian,
															Strings.ElmeVex_EpgChannelData_Martial,

															Strings.ElmeVex_EpgChannelData_Childrenamp_Youth_unspecified,
															Strings.ElmeVex_EpgChannelData_Preschool_children,
															Strings.ElmeVex_EpgChannelData_Entertainment_610_years_old,
															Strings.ElmeVex_EpgChannelData_Entertainment_1114_years_old,
															Strings.ElmeVex_EpgChannelData_Entertainment_1618_years_old,
															Strings.ElmeVex_EpgChannelData_Teenagers,

															Strings.ElmeVex_EpgChannelData_Music_Ballet_Dance_unspecified,
															Strings.ElmeVex_EpgChannelData_Rock_Pop,
															Strings.ElmeVex_EpgChannelData_Serious_music_classic_music,
															Strings.ElmeVex_EpgChannelData_Folk_traditional_music,
															Strings.ElmeVex_EpgChannelData_Jazz,
															Strings.ElmeVex_EpgChannelData_Musical_opera,
															Strings.ElmeVex_EpgChannelData_Ballet,

															Strings.ElmeVex_EpgChannelData_Arts_Culture_without_music_Performing_arts_unspecified,
															Strings.ElmeVex_EpgChannelData_Performing_arts,
															Strings.ElmeVex_EpgChannelData_Fine_arts,
															Strings.ElmeVex_EpgChannelData_Religion,
															Strings.ElmeVex_EpgChannelData_Popular_culture_traditional_arts,
															Strings.ElmeVex_EpgChannelData_Literature,
															Strings.ElmeVex_EpgChannelData_Film_movieexpeprimental_filmmovieforeign_filmmovie,
															Strings.ElmeVex_EpgChannelData_Film_movieexpeprimental_filmmovieforeign_filmmovie,
															Strings.ElmeVex_EpgChannelData_Broadcasting_pressPress_broadcasting,
															Strings.ElmeVex_EpgChannelData_New_mediaNew_media,
															Strings.ElmeVex_EpgChannelData_Arts_magazinesArts_magazines,
															Strings.ElmeVex_EpgChannelData_Fashion,

															Strings.ElmeVex_EpgChannelData_Social_Political_issues_Economics_unspecified,
															Strings.ElmeVex_EpgChannelData_Magazines_reports_documentary,
															Strings.ElmeVex_EpgChannelData_Economics_Social_advisory,
															Strings.ElmeVex_EpgChannelData_Remarkable_people,

															Strings.ElmeVex_EpgChannelData_Education_Science_Factual_topics_unspecified,
															Strings.ElmeVex_EpgChannelData_Nature_animals_Environment,
															Strings.ElmeVex_EpgChannelData_Technologyamp_Natural_Sciences,
															Strings.ElmeVex_EpgChannelData_Medicinephysiologypsychology,
															Strings.ElmeVex_EpgChannelData_Foreign_countriesexpeditions,
															Strings.ElmeVex_EpgChannelData_Social_spiritual_sciences,
															Strings.ElmeVex_EpgChannelData_Further_education,
															Strings.ElmeVex_EpgChannelData_Languages,

															Strings.ElmeVex_EpgChannelData_Leisure_hobbies_unspecified,
															Strings.ElmeVex_EpgChannelData_Touristtravel,
															Strings.ElmeVex_EpgChannelData_Handicrafts,
															Strings.ElmeVex_EpgChannelData_Motoring,
															Strings.ElmeVex_EpgChannelData_Fitnesshealth,
															Strings.ElmeVex_EpgChannelData_Cooking,
															Strings.ElmeVex_EpgChannelData_Advertisementshopping,
															Strings.ElmeVex_EpgChannelData_Gardening,

															Strings.ElmeVex_EpgChannelData_Original_language,
															Strings.ElmeVex_EpgChannelData_Black_and_white,
															Strings.ElmeVex_EpgChannelData_Unpublished,
															Strings.ElmeVex_EpgChannelData_Live_broadcast
														  };
		/// <summary>
		/// Lookup from a byte code to its label. It stays null until the first instance is
		/// constructed, and Content relies on that having happened.
		/// </summary>
		protected static Hashtable m_htContent = null;

		// Summary:
		//		Class constructor
		//
		public EpgTelecastData()
		{
			// The table is built only once and then reused by every later instance.
			if (m_htContent == null)
			{
				m_htContent = new Hashtable(m_contentCodes.Length);
				// The keys are boxed bytes, so Content must look them up with a byte and not an
				// int. A duplicate code in m_contentCodes would make Hashtable.Add throw.
				for (int i = 0; i < m_contentCodes.Length; i++)
					m_htContent.Add(m_contentCodes[i], m_contentStrings[i]);
			}
		}

		// Summary:
		//		Save telecast data in binary form to a binary stream.
		//
		// Parameters:
		//		bw			Instance of BinaryWriter.
		//
		// Returns:		
		//		True if successful.
		//
		public bool Save(BinaryWriter bw)
		{
			try
			{
				UnicodeEncoding enc = new UnicodeEncoding();

				// Record layout: start ticks (Int64), duration ticks (Int64), content (UInt32),
				// crypted (bool), age (sbyte), language count (byte), then for each language its
				// ID (UInt32) and two length-prefixed strings.
				bw.Write(m_UtcTime.Ticks);
				bw.Write(m_Duration.Ticks);
				bw.Write(m_Content);
				bw.Write(m_Crypted);
				bw.Write(m_ParentControl);
				// The count is stored as one byte, so a table with more than 255 languages would
				// not round-trip.
				bw.Write((byte)m_Text.Keys.Count);
				// The language keys must be boxed ints; any other key type makes the cast throw,
				// and Save then returns false.
				foreach (int iLang in m_Text.Keys)
				{
					bw.Write((UInt32)iLang);
					EpgTelecastText t = (EpgTelecastText)m_Text[iLang];
					// The prefix is the character count, not the byte count. UnicodeEncoding
					// writes two bytes per UTF-16 unit, which is why Load doubles it. A string
					// longer than Int16.MaxValue would not round-trip.
					bw.Write((Int16)t.m_Caption.Length);
					bw.Write(enc.GetBytes(t.m_Caption));
					bw.Write((Int16)t.m_Description.Length);
					bw.Write(enc.GetBytes(t.m_Description));
				}
			}
			catch (Exception)
			{
				// Any exception, such as a null caption or a stream failure, ends up here. Fields
				// written before the failure stay in the stream.
				return false;
			}
			return true;
		}

		// Summary:
		//		Load telecast data from a binary stream.
		//
		// Parameters:
		//		br			Instance of BinaryReader.
		//
		// Returns:		
		//		True if successful.
		//
		public bool Load(BinaryReader br, DateTime fromTime)
		{
			try
			{
				UnicodeEncoding enc = new UnicodeEncoding();
				// The ticks are read back as raw values, so the DateTime Kind is not kept. UTC
				// meaning relies on the convention of the field name.
				m_UtcTime = new DateTime(br.ReadInt64());
				m_Duration = new TimeSpan(br.ReadInt64());
				m_Content = br.ReadUInt32();
				m_Crypted = br.ReadBoolean();
				m_ParentControl = br.ReadSByte();
				// The order of reads must exactly mirror Save. Any mismatch shifts every later
				// field.
				byte nLangs = br.ReadByte();
				for (int i = 0; i < nLangs; i++)
				{
					int lang = (int)br.ReadUInt32();
					EpgTelecastText t = new EpgTelecastText();
					// Example: a stored length of 5 reads 10 bytes, which decode to 5 UTF-16
					// characters.
					int n = 2 * br.ReadInt16();
					t.m_Caption = enc.GetString(br.ReadBytes(n));
					n = 2 * br.ReadInt16();
					t.m_Description = enc.GetString(br.ReadBytes(n));
					// The indexer is used instead of Add, so a repeated language ID in the stream
					// overwrites the earlier entry rather than throwing.
					m_Text[lang] = t;
				}
			}
			catch (Exception)
			{
				// On a short or corrupt stream, fields read before the failure keep their new
				// values. The caller only sees false.
				return false;
			}
			return true;
		}

		// Summary:
		//		Caption (title) of telecast.
		//
		public string Caption
		{
			get
			{
				// If m_Text is empty, this remains null and is returned as-is.
				string caption = null;
				// try first default language
				if (m_Text.Contains(EpgStorage.m_DefaultLanguage))
					caption = ((EpgTelecastText)m_Text[EpgStorage.m_DefaultLanguage]).m_Caption;
				else foreach(EpgTelecastText t in m_Text.Values)
					{
						// Hashtable enumeration order is not defined, so with several non-default
						// languages the chosen caption is arbitrary.
						caption = t.m_Caption;
						break;
					}
				return caption;
			}
		}

		// Summary:
		//		Full description of telecast.
		//
		public string Description
		{
			get
			{
				// Uses the same selection rule as Caption. When no default-language entry exists,
				// the two properties may come from different languages, since each one enumerates
				// separately.
				string descr = null;
				// try first default language
				if (m_Text.Contains(EpgStorage.m_DefaultLanguage))
					descr = ((EpgTelecastText)m_Text[EpgStorage.m_DefaultLanguage]).m_Description;
				else foreach(EpgTelecastText t in m_Text.Values)
					{
						descr = t.m_Description;
						break;
					}
				return descr;
			}
		}

		// Summary:
		//		string contents
		//
		public string Content
		{
			get
			{
				byte n;
				// Scans the code one byte at a time, from the lowest byte up, and returns the
				// label of the first byte found in the table. Example: for 0x00003412 the loop
				// checks 0x12 first and only moves on to 0x34 when 0x12 has no label. The loop
				// ends as soon as no set bits remain, so a zero code skips the loop entirely.
				for (uint code = m_Content; code != 0; code >>= 8)
				{
					// A zero byte below higher nonzero bytes is checked too. It simply finds no
					// label, and the scan continues.
					n = (byte)(code & 0x000000ff);
					if (m_htContent.Contains(n))
						return (string)m_htContent[n];
				}
				// An empty string, not null, means that no byte of the code matched.
				return "";
			}
		}
	}
}
