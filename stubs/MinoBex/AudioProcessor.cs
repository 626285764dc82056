// Stand-in for the old engine wrapper's audio processor (AGC, equalizer) settings: the stand-in
// engine decodes no audio, so the processor is reported absent and settings are only kept.
using CPC.Engines.ProgEngine;

namespace MinoBex
{
	public class AudioProcessor
	{
		public class Settings
		{
			public bool bIsPressent;
			public bool bAgcEnabled;

			static bool g_Agc;

			public static Settings Get()
			{
				Settings s = new Settings();
				s.bIsPressent = EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.OsWrapper.EnAPI_AP_IsPressent() != IEnginePlatformApi.EAPState.None;
				s.bAgcEnabled = g_Agc;
				return s;
			}

			public static void Set(Settings s)
			{
				g_Agc = s.bAgcEnabled;
				EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.OsWrapper.EnAPI_AP_SetSettings(s.bAgcEnabled, false, 0, false);
			}
		}
	}
}
