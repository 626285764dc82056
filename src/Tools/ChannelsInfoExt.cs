using BaseTypes;

namespace Tools
{
	public static class ChannelsInfoExt
	{
		/// <summary>
		/// "12380 MHz 27500" for tuner channels (frequency kept in kHz), the host for streams.
		/// </summary>
		public static string GetTransponderCaption(Channel ch)
		{
			if (ch == null)
				return "";
			if (ch.m_Frequency <= 0)
				return MyUrl.GetHostForUiCaption(ch.m_Url ?? "");
			string s = (ch.m_Frequency / 1000) + " MHz";
			if (ch.m_SymbolRate > 0)
				s += " " + (ch.m_SymbolRate >= 1000000 ? ch.m_SymbolRate / 1000 : ch.m_SymbolRate);
			return s;
		}
	}
}
