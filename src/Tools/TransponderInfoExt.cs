using BaseTypes;

namespace Tools
{
	public static class TransponderInfoExt
	{
		/// <summary>
		/// "12380 V 27500" for satellite, "474 MHz" for the other tuners (frequency kept in kHz).
		/// </summary>
		public static string GetTransponderCaption(TransponderInfo t, ETunerTypes type)
		{
			if (type == ETunerTypes.DVB_S)
				return string.Format("{0} {1} {2}", t.m_Frequency / 1000, t.m_IsVertPol ? "V" : "H", t.m_SymbolRate);
			return (t.m_Frequency / 1000) + " MHz";
		}
	}
}
