/*
 * Sorts file names into audio or video by their lowercased extension, checked against two
 * semicolon-separated lists.
 */
using System.IO;

namespace Providers.LocalFiles
{
	/// <summary>Media file kinds by extension.</summary>
	public static class FilesExt
	{
		public const string AUDIO = ".mp3;.mp2;.ogg;.wav;.wma;.aac;.ac3;.flac;.m4a;.mpa;.opus";
		public const string VIDEO = ".ts;.mpg;.mpeg;.mp4;.mkv;.avi;.flv;.wmv;.webm;.3gp;.mov;.m2ts;.vob;.divx;.f4v";

		/// <summary>The lowercased extension with its dot, or "".</summary>
		public static string GetExtensionFromFileName(string name)
		{
			try { return (Path.GetExtension(name) ?? "").ToLowerInvariant(); }
			catch (System.ArgumentException) { return ""; }
		}

		static bool In(string list, string name)
		{
			var e = GetExtensionFromFileName(name);
			// Wrapping both sides in semicolons matches whole entries only: ".ts" finds ";.ts;"
			// but ".t" finds nothing. A bare "." or no extension has length of at most 1 and is
			// rejected.
			return e.Length > 1 && (";" + list + ";").IndexOf(";" + e + ";") >= 0;
		}

		public static bool IsAudioExt(string name) { return In(AUDIO, name); }
		public static bool IsVideoExt(string name) { return In(VIDEO, name); }
		public static bool IsSupportedVideoOrAudio(string name) { return IsAudioExt(name) || IsVideoExt(name); }
	}
}
