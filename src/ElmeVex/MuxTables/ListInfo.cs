/*
 * Holds the region, city, list ID and provider describing one transponder list, and builds text
 * from them. Region IDs join a region and city with "##" and lowercase the result; ExtractRegionID
 * splits such an ID back apart. GetTransponderCaption formats a single transponder differently for
 * each tuner type.
 */
using System;
using System.Linq;

using CommonInterfaces;


namespace ElmeVex.MuxTables
{
	/// <summary>
	/// Information from ListInfo is written to the output INI file -- not modified!
	/// </summary>
	public class ListInfo
	{
		public string m_Region = "";
		public string m_City = "";
		public CommonInterfaces.Comparable.CTransponderListID m_ID;
		public string m_Provider;

		/// <summary>
		/// Full name for list of TSs, including region and possiby city and
		/// provider (if present). Example: Western Europe - City - Satellite Provider.
		/// </summary>
		public string Caption
		{
			get
			{
				// The provider is shown only when both provider and city are set; e.g. region
				// "West", empty city and provider "P" give just "West".
				if (string.IsNullOrEmpty(m_Provider) || string.IsNullOrEmpty(m_City))
				{
					// no provider
					if (!string.IsNullOrEmpty(m_City))
						return m_Region + " - " + m_City;
					else
						return m_Region;
				}
				else
				{
					return string.Format("{0} - {1} - {2}", m_Region, m_City, m_Provider);
				}

			}
			set
			{
				// The whole text becomes the region and the city is cleared, so the getter then
				// returns that text alone, whatever the provider holds.
				m_Region = value;
				m_City = "";

			}
		} // Caption

		//________________ GetRegionStringID ________________
		public static string GetRegionStringID(string region, string city)
		{
			// Builds the same lowercased "region##city" string that GetRegionID wraps and
			// ExtractRegionID splits.
			return (region + "##" + city).ToLower();
		} // GetRegionStringID


		//________________ GetRegionID ________________
		public static CommonInterfaces.Comparable.CTransponderListID GetRegionID(BaseTypes.ETunerTypes type, string region, string city)
		{
			return new CommonInterfaces.Comparable.CTransponderListID(type, (region + "##" + city).ToLower());
		} // GetRegionID

		public static bool ExtractRegionID(string regID, out string region, out string city)
		{
			region = "";
			city = "";
			// Splits at the first "##". Because IDs are built lowercased, the recovered region and
			// city come back lowercase. The method returns true in every case.
			int n = regID.IndexOf("##");
			if (n >= 0)
			{
				region = regID.Substring(0, n);
				city = regID.Substring(n + 2, regID.Length - n - 2);
			}
			else
			{
				// no city
				region = regID;
			}

			return true;
		} // ExtractRegionID

		//_________________ GetM3uBaseItemID __________________
		internal string GetM3uBaseItemID()
		{
			// Unlike the region IDs, this keeps the original case, adds the provider and starts
			// with "~".
			return string.Format("~{0}##{1}##{2}", m_Region, m_City, m_Provider);
		}


		//_________________ GetTransponderCaption __________________
		public static string GetTransponderCaption(MinoBex.CTransponderInfo tr, bool long_style)
		{
			string t = "";

			switch (tr.m_DeviceID.m_Type)
			{
				case BaseTypes.ETunerTypes.kDVBS:
					{ // Hot Bird 13B/C, Turksat 42E, Astra 19.2E, etc.   12577 - V - 27500
						// Integer division truncates both values, e.g. frequency 12577000,
						// vertical, symbol rate 27500000 gives "12577 - V - 27500".
						t = (tr.m_Frequency / 1000).ToString() + " - " + (tr.m_IsVertPol ? "V" : "H")
							+ " - " + (tr.m_SymbolRate / 1000).ToString();

						if (BaseTypes.Values.IsDvbS2(tr.m_Modulation))
						{
							t += " [S2]";
						}

					}
					break;

				case BaseTypes.ETunerTypes.kDVBC:
					{
						t = string.Format("{0}.{1:000} - {2} - {3}", tr.m_Frequency / 1000, tr.m_Frequency % 1000,
							tr.m_SymbolRate / 1000, BaseTypes.Values.ModulationAsString(tr.m_Modulation));

					}
					break;

				case BaseTypes.ETunerTypes.kDVBT:
				case BaseTypes.ETunerTypes.kATSC: // same, displays frequency, bandwidth
					{
						// 96 khz == 96000 hz
						int sym_rate_display = tr.m_SymbolRate / 1000;

						string sym_rate_s;
						// Keeps only one truncated decimal digit: 6750000 becomes 6750 and shows
						// as "6.7", while 8000000 shows as "8".
						if (sym_rate_display % 1000 != 0)
							sym_rate_s = (sym_rate_display / 1000) + "." + ((sym_rate_display / 100) % 10).ToString();
						else
							sym_rate_s = (sym_rate_display / 1000).ToString();

						t = string.Format("{0}.{1:000} - {2} MHz", tr.m_Frequency / 1000, tr.m_Frequency % 1000,
							sym_rate_s);

						if (!string.IsNullOrEmpty(tr.m_ChName))
							t = tr.m_ChName + ": " + t;
					}
					break;


				case BaseTypes.ETunerTypes.kAnalogTV:
					{

						int f0 = tr.m_Frequency / 1000;

						t = f0.ToString() + "MHz" +
							(tr.m_Modulation == BaseTypes.EModulationValues.NTSC
							? ""
							:
                            " - " + BaseTypes.Values.AnalogModulationTypeAsString(tr.m_Modulation));
					} // analog TV start

					break;

				case BaseTypes.ETunerTypes.kNetwork:
					t = tr.m_Url;
					break;

				case BaseTypes.ETunerTypes.kPVR:
					t = (tr.m_Frequency / 1000).ToString() + " MHz";
					break;
			} // switch


			// Tuner types without a case above return an empty string.
			return t;
		} // GetTransponderCaption

	} // ListInfo


} // ProgDvbNet.MuxTables
