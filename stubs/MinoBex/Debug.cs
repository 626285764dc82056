// Stand-in for the old engine wrapper's error text query (014_MinoBex native half).
using CPC.Engines.ProgEngine;

namespace MinoBex
{
	public class Debug
	{
		public static string GetLastErrorText()
		{
			return ((StandInEngine)EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.OsWrapper).LastError;
		}
	}
}
