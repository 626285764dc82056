namespace Tools
{
	/// <summary>
	/// The engine's media format text: fields "k:value" separated by ';', one letter per field
	/// (v video, a audio, b bitrate, c channels, r ratio, s sample rate).
	/// </summary>
	public static class MediaInfoString
	{
		/// <summary>
		/// Value of the field, "" when missing.
		/// </summary>
		public static string GetValue(char key, string s)
		{
			if (string.IsNullOrEmpty(s))
				return "";
			foreach (string f in s.Split(';'))
			{
				string t = f.Trim();
				if (t.Length >= 2 && t[0] == key && (t[1] == ':' || t[1] == '='))
					return t.Substring(2).Trim();
			}
			return "";
		}
	}
}
