namespace Tools
{
	public static class StreamMediaFormatUnpack
	{
		/// <summary>
		/// Bitrate field of the engine's format text; 0 when missing.
		/// </summary>
		public static int GetBitrate(string formatPack)
		{
			return MyStrings.SafeToInt(MediaInfoString.GetValue('b', formatPack));
		}
	}
}
