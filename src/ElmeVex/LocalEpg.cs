namespace ElmeVex
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using EpgTimer;
	using ElmeVex.library;

	// Summary:
	//		Class that stores EPG data for a channel
	//
	public partial class EpgChannelData
	{
		// Summary:
		//		Class that compares EpgChannelData objects by ID
		//
		public class IEpgChannelComparerByID: IComparer<EpgChannelData>
		{
			public virtual int Compare(EpgChannelData ch1, EpgChannelData ch2)
			{
				// Orders by m_ChannelID alone, so channels with equal IDs compare as equal.
				return ch1.m_ChannelID.CompareTo(ch2.m_ChannelID);
			}
		}
	
		// Summary:	Channel caption.
		public string m_Caption;
		// Summary:	Service provider.
		public string m_Provider;
		// Summary: Channel logo index.
		public int m_ImageIndex;
		// Summary: Next telecast.
		public EpgTelecastData m_NextTelecast;
		// Summary: Currently active telecast (null if there is none).
		public EpgTelecastData m_ActiveTelecast;
		// Summary: ArrayList of telecasts.
		public ArrayList m_Telecasts = new ArrayList();
		// Summary: helper variable holding the time offset of the last telecast active from the app.
		public TimeSpan	m_TimeOffsetCache = TimeSpan.MinValue;

		// Summary:
		//		Number of telecasts for the channel.
		//
		public int Count
		{
			get
			{
				return m_Telecasts.Count;
			}
		}

		// Summary:
		//		Find telecast active at the specified point in time (UTC).
		//
		// Parameters:
		//		time		Time in UTC.
		//
		// Returns:		
		//		Index of telecast in Telecasts ArrayList that is active at specified time
		//		or -1 if no telecast is found.
		//
		// Description:
		//		The ArrayList of telecasts must be sorted chronologically.
		//
		public int FindTelecast(DateTime time)
		{
			for (int i = 0; i < m_Telecasts.Count; i++)
			{
				EpgTelecastData evt = (EpgTelecastData)m_Telecasts[i];
				// The end bound is inclusive, so when one telecast ends as the next begins, the
				// earlier one is returned. With 10:00–11:00 and 11:00–12:00, time 11:00 gives
				// index 0.
				if (time > (evt.m_UtcTime + evt.m_Duration))
					continue;
				// Relies on chronological order: once a telecast starts after the time, no later
				// one can contain it, so a gap between telecasts yields -1.
				if (time < evt.m_UtcTime)
					break;
				return i;
			}
			return -1;
		}

		// Summary:
		//		Gets or sets telecast at a specified index.
		//
		public EpgTelecastData this [int index]
		{
			get
			{
				// Out-of-range reads return null and out-of-range writes are ignored rather than
				// throwing. An element that is not an EpgTelecastData also reads as null.
				if ((index < 0) || (index >= m_Telecasts.Count))
					return null;
				return m_Telecasts[index] as EpgTelecastData;
			}
			set
			{
				if ((index >= 0) && (index < m_Telecasts.Count))
					m_Telecasts[index] = value;
			}
		}
	}

	// Summary:
	//		Class that stores per language title and description for EPG telecast
	//
	public class MultiLanguageString: Hashtable
	{
		// Summary:
		//		Class to cast a MultiLanguageString object to string
		//
		public static implicit operator string (MultiLanguageString mlstr)
		{
			// Returns the value for whichever key the Hashtable enumerates first, not the first
			// one added, and null for a null or empty object. Keys must be strings, or the loop's
			// cast throws.
			string key = null;
			if (mlstr != null) 
				foreach(string k in mlstr.Keys)
				{
					key = k;
					break;
				}
			return (key != null) ?  (string)mlstr[key] : null;
		}

		// Summary:
		//		Gets the string value for language specified
		//
		public string GetValue(string lang)
		{
			// A missing language falls back to the implicit string conversion, so the result may
			// be in another language, or null if the object is empty.
			if (!Contains(lang))
				return (string)this;
			return (string)this[lang];
		}

		// Summary:
		//		Adds a MultiLanguageString to an extisting one.
		//
		// Parameters:
		//		mlstr		MultiLanguageString object to add.
		//		newLine		Insert new line (or space) between the existing and added string.
		//
		public void Add(MultiLanguageString mlstr, bool newLine)
		{
			// Only languages already present here are extended. A language found only in mlstr is
			// dropped, and an empty object gains nothing.
			if (Keys.Count <= 0)
				return;

			// copy keys to prevent Keys.Count from changing when
			// we modify the string 
			string[] keys = new string[Keys.Count];
			// Assigning through the indexer while enumerating Keys would make the enumerator throw
			// InvalidOperationException, so the loop runs over this snapshot.
			Keys.CopyTo(keys, 0);

			foreach (string lang in keys)
				if (mlstr.Contains(lang))
				{
					string s = (string)this[lang];
					// With newLine false, the two strings are joined with nothing between them.
					if (newLine)
						s +=  Environment.NewLine;
					s += (string)mlstr[lang];
					this[lang] = s;
				}
		}

		// Summary:
		//		Adds a string to an extisting one.
		//
		// Parameters:
		//		s			String to add.
		//		newLine		Insert new line (or space) between the existing and added string.
		//
		public void Add(string s, bool newLine)
		{
			if (Keys.Count <= 0)
				return;

			// copy keys to prevent Keys.Count from changing when
			// we modify the string 
			string[] keys = new string[Keys.Count];
			Keys.CopyTo(keys, 0);

			foreach (string lang in keys)
			{
				string s1 = (string)this[lang];
				if (newLine)
					s1 +=  Environment.NewLine;
				// The same text is appended to every language's value.
				s1 += s;
				this[lang] = s1;
			}
		}
	}

	// Summary:
	//		Class that stores programmes read from a XML TV file
	//
	public class XmlTVProgramme
	{
		// Summary:
		//		Class that compares two XmlTVProgramme objects by start time
		//
		public class IXmlTVProgrammeComparer: IComparer
		{
			public virtual int Compare(Object x, Object y)
			{
				// Both arguments must be XmlTVProgramme; any other element makes the cast throw
				// during a sort.
				return ((XmlTVProgramme)x).m_start.CompareTo(((XmlTVProgramme)y).m_start);
			}
		}

		// Summary:
		//		Convert to a EpgTelecastData.
		//
		public EpgTelecastData CreateEpgTelecast()
		{
			EpgTelecastData t = new EpgTelecastData();
			// m_start is a local time when it comes from ReadTime, so it is converted here to fill
			// the UTC field.
			t.m_UtcTime     = m_start.ToUniversalTime();
			// Taken from the unconverted times; a stop before start gives a negative duration.
			t.m_Duration    = m_stop - m_start;
			t.m_Content     = 0;
			t.m_Crypted     = false;
			t.m_ParentControl = 0;
			// Languages come from m_title only. A description missing in a language falls back
			// through GetValue to another language's text. Two language codes that map to the same
			// ID keep the later one.
			foreach (string lang in m_title.Keys)
			{
				int iLang = EpgStorage.GetLanguageID(lang);
				EpgTelecastData.EpgTelecastText txt = new EpgTelecastData.EpgTelecastText();
				txt.m_Caption     = m_title.GetValue(lang);
				txt.m_Description = m_description.GetValue(lang);
				t.m_Text[iLang] = txt;
			}
			return t;
		}

		// Summary:	Start time.
		public DateTime m_start;
		// Summary:	Stop time.
		public DateTime m_stop;
		// Summary:	Programme title.
		public MultiLanguageString m_title;
		// Summary:	Programme description.
		public MultiLanguageString m_description;
	}

	// Summary:
	//		Class that stores channel read from a XML TV file
	//
	public class XmlTVChannel
	{
		// Summary:
		//		Convert a string to time.
		//
		public DateTime ReadTime(string xmlTVTimeStr)
		{
			string s = xmlTVTimeStr.Trim();
			// Accepted layout is yyyyMMdd, optionally followed by HHmmss and then a zone suffix.
			// Shorter input or any parse failure ends in the exception below.
			if (s.Length >= 8)
				try
				{
					double tz = 0;
					int year  = int.Parse(s.Substring(0, 4));
					int month = int.Parse(s.Substring(4, 2));
					int day   = int.Parse(s.Substring(6, 2));
					// This is only a coarse range check. An impossible date such as day 31 in a
					// 30-day month makes the DateTime constructor throw, which is reported the
					// same way.
					if ((month > 0) && (month <= 12) && (day > 0) && (day <= 31))
					{
						int hour = 0, minute = 0, sec = 0; 
						if (s.Length >= 14)
						{
							tz = 0;
							hour   = int.Parse(s.Substring(8, 2));
							minute = int.Parse(s.Substring(10, 2));
							sec    = int.Parse(s.Substring(12, 2));
							if (s.Length > 14)
							{
								string timezone = s.Substring(14).Trim().ToUpper();
								// The longest name that is a prefix of the suffix wins, and among
								// names of equal length the earlier one is used. TimeZoneValues must hold the
								// matching offset at the same index. A suffix that matches no name
								// must already be a numeric offset.
								int match = -1;
								for (int i = 0; i < TimeZoneNames.Length; i++)
									if (timezone.StartsWith(TimeZoneNames[i]) && ((match < 0) || (TimeZoneNames[i].Length > TimeZoneNames[match].Length)))
										match = i;
								if (match >= 0)
									timezone = TimeZoneValues[match];
								int timeTZ = int.Parse(timezone);
								// Converts [+-]hhmm to hours from the absolute value and then
								// applies the sign. +0130 parses as 130, giving 1 + 30/60 = 1.5,
								// and -0530 gives -5.5.
								tz = Math.Abs(timeTZ) / 100 + Math.Abs(timeTZ) % 100 / 60.0;
								if (timeTZ < 0)
									tz = -tz;
							}
						}
						// Subtracting the offset gives UTC, so 20:00 with +0130 becomes 18:30.
						// Without a suffix the time is taken as UTC, and a date alone as midnight
						// UTC.
						DateTime time = new DateTime(year, month, day, hour, minute, sec).AddHours(-tz);
						// The value has Kind Unspecified, which ToLocalTime treats as UTC, so the
						// result is the machine's local time.
						return TimeZone.CurrentTimeZone.ToLocalTime(time);
					}
				}
				catch (Exception)
				{ 
				}
			// Reached for too-short input, a failed range check or any caught parse error. The
			// original exception is not passed on.
			throw new Exception(Strings.ElmeVex_EpgChannelData_Failed_to_parse_time);
		}

		// Summary:
		//		Shift programmes times with specified minutes
		//
		public void ShiftProgrammesTimes(int minutes)
		{
			foreach (XmlTVProgramme prog in m_Programmes)
			{
				// Start and stop move together, so durations are unchanged; a negative value moves
				// programmes earlier.
				prog.m_start = prog.m_start.AddMinutes(minutes);
				prog.m_stop = prog.m_stop.AddMinutes(minutes);
			}
		}

		// Summary: MultiLanguageString object with channel name. 
		public MultiLanguageString m_DisplayName;
		// Summary: ArrayList of programmes.
		public ArrayList m_Programmes = new ArrayList();
		// Summary: Time zone names used in XMLTV files
		protected static string[] TimeZoneNames = { Strings.ElmeVex_EpgChannelData_WEST, 
													Strings.ElmeVex_EpgChannelData_WET, 
													Strings.ElmeVex_EpgChannelData_EST, 
													Strings.ElmeVex_EpgChannelData_CST,  
													Strings.ElmeVex_EpgChannelData_EDT, 
													Strings.ElmeVex_EpgChannelData_CDT,
													Strings.ElmeVex_EpgChannelData_MDT,
													Strings.ElmeVex_EpgChannelData_MST,
													Strings.ElmeVex_EpgChannelData_MEST,
													Strings.ElmeVex_EpgChannelData_MESZ,
													Strings.ElmeVex_EpgChannelData_NFT,
													Strings.ElmeVex_EpgChannelData_AT,
													Strings.ElmeVex_EpgChannelData_GMT,
													Strings.ElmeVex_EpgChannelData_UTC,
													Strings.ElmeVex_EpgChannelData_UT,
													Strings.ElmeVex_EpgChannelData_A, Strings.ElmeVex_EpgChannelData_ACDT, Strings.ElmeVex_EpgChannelData_ACST, Strings.ElmeVex_EpgChannelData_ADT, Strings.ElmeVex_EpgChannelData_AEDT, Strings.ElmeVex_EpgChannelData_AEST, Strings.ElmeVex_EpgChannelData_AHDT, Strings.ElmeVex_EpgChannelData_AHST, Strings.ElmeVex_EpgChannelData_AKDT, Strings.ElmeVex_EpgChannelData_AKST, Strings.ElmeVex_EpgChannelData_AST, Strings.ElmeVex_EpgChannelData_AWDT, Strings.ElmeVex_EpgChannelData_AWST, Strings.ElmeVex_EpgChannelData_B, Strings.ElmeVex_EpgChannelData_BST, Strings.ElmeVex_EpgChannelData_C, Strings.ElmeVex_EpgChannelData_CEDT, Strings.ElmeVex_EpgChannelData_CEST, Strings.ElmeVex_EpgChannelData_CET, Strings.ElmeVex_EpgChannelData_CXT, Strings.ElmeVex_EpgChannelData_D, Strings.ElmeVex_EpgChannelData_E, Strings.ElmeVex_EpgChannelData_EDT, Strings.ElmeVex_EpgChannelData_EEDT, Strings.ElmeVex_EpgChannelData_EEST, Strings.ElmeVex_EpgChannelData_EET, Strings.ElmeVex_EpgChannelData_EST, Strings.ElmeVex_EpgChannelData_ET, Strings.ElmeVex_EpgChannelData_F
												  };
		// Corresponding values (UTC offset as [+-]hhmm, same order as TimeZoneNames[])
		protected static string[] TimeZoneValues = { Strings.ElmeVex_EpgChannelData__1, 
													 Strings.ElmeVex_EpgChannelData__1, 
													 Strings.ElmeVex_EpgChannelData__1, 
													 Strings.ElmeVex_EpgChannelData__1, 
													 Strings.ElmeVex_EpgChannelData__1, 
													 Strings.ElmeVex_EpgChannelData__1, 
													 Strings.ElmeVex_EpgChannelData__1, 
													 Strings.ElmeVex_EpgChannelData_100, 
													 Strings.ElmeVex_EpgChannelData_100, 
													 Strings.ElmeVex_EpgChannelData_100, 
													 Strings.ElmeVex_EpgChannelData_130, 
													 Strings.ElmeVex_EpgChannelData_400, 
													 Strings.ElmeVex_EpgChannelData_0, 
													 Strings.ElmeVex_EpgChannelData_0, 
													 Strings.ElmeVex_EpgChannelData_0, 
													 Strings.ElmeVex_EpgChannelData_100, 
													 Strings.ElmeVex_EpgChannelData_100, 
													 Strings.ElmeVex_EpgChannelData_100,
													 Strings.ElmeVex_EpgChannelData_900, 
													 Strings.ElmeVex_EpgChannelData_900, 
													 Strings.ElmeVex_EpgChannelData_900, 
													 Strings.ElmeVex_EpgChannelData_900, 
													 Strings.ElmeVex_EpgChannelData_800, 
													 Strings.ElmeVex_EpgChannelData_800, 
													 Strings.ElmeVex_EpgChannelData_800, 
													 Strings.ElmeVex_EpgChannelData_800, 
													 Strings.ElmeVex_EpgChannelData_1000,
													 Strings.ElmeVex_EpgChannelData_1000, 
													 Strings.ElmeVex_EpgChannelData_1000, 
													 Strings.ElmeVex_EpgChannelData_1000, 
													 Strings.ElmeVex_EpgChannelData_700, 
													 Strings.ElmeVex_EpgChannelData_700,
													 Strings.ElmeVex_EpgChannelData_700, 
													 Strings.ElmeVex_EpgChannelData_700, 
													 Strings.ElmeVex_EpgChannelData_500, 
													 Strings.ElmeVex_EpgChannelData_500, 
													 Strings.ElmeVex_EpgChannelData_500, 
													 Strings.ElmeVex_EpgChannelData_500, 
													 Strings.ElmeVex_EpgChannelData__500, 
													 Strings.ElmeVex_EpgChannelData__500, 
													 Strings.ElmeVex_EpgChannelData__500, 
													 Strings.ElmeVex_EpgChannelData__500, 
													 Strings.ElmeVex_EpgChannelData__500, 
													 Strings.ElmeVex_EpgChannelData__500
												   };
	}
}
