// Stand-in for the helper of the native engine wrapper that holds its character map, which the native
// wrapper uses to read its own hidden strings. The stand-in engine hides and reads nothing, so the map
// carries no real content here; the program only shifts some of its characters at start.
namespace CPC.Engines.ProgEngine
{
	public static class Helper
	{
		public static string MyMap = new string('\0', 16);
	}
}
