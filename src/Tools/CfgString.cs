namespace Tools
{
	/// <summary>
	/// Case changes for config keys and file names, independent of the user's culture.
	/// </summary>
	public static class CfgString
	{
		public static string ToLower(string s) { return s == null ? null : s.ToLowerInvariant(); }
		public static string ToUpper(string s) { return s == null ? null : s.ToUpperInvariant(); }
	}
}
