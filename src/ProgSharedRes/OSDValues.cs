namespace ProgSharedRes
{
	public static class OSDValues
	{
		public static class Subtitles
		{
			/// <summary>
			/// Largest subtitle font size in points, before the user's scale.
			/// </summary>
			public const double MaxSubtitlesSize = 36;
		}
	}
}
