/*
 * Tells whether the program engine has registered its platform API.
 */
namespace CPC
{
	public static partial class PlatformDepended
	{
		public static class EnginesCreator
		{
			public static bool IsProgEngineLoaded()
			{
				return CPC.Engines.ProgEngine.IEnginePlatformApi.g_EnginePlatformApi != null;
			}
		}
	}
}
