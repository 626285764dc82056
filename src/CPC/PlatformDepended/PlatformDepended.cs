namespace CPC
{
	/// <summary>
	/// Platform services of the CPC layer: the platform's implementations are kept here, and
	/// callers reach them as CPC.PlatformDepended.X (or X after "using static CPC.PlatformDepended").
	/// </summary>
	public static partial class PlatformDepended
	{
		/// <summary>
		/// Set at start (AppLoading.PrePrePreInit_InitFileSystem).
		/// </summary>
		public static ILocalization Localization;
	}
}
