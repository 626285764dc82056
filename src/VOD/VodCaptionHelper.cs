using System;
using System.IO;

namespace VOD
{
    /// <summary>Captions of files in file catalogues.</summary>
    public static class VodCaptionHelper
    {
        /// <summary>The caption without its file extension.</summary>
        public static string ApplyHideExt(string caption)
        {
            if (string.IsNullOrEmpty(caption))
                return caption;
            string ext = Path.GetExtension(caption);
            return ext.Length > 1 && ext.Length <= 5 ? caption.Substring(0, caption.Length - ext.Length) : caption;
        }

        /// <summary>Last part of an url or path, unescaped.</summary>
        public static string GetFileNameFromUrl(string url)
        {
            if (string.IsNullOrEmpty(url))
                return "";
            string s = url;
            int q = s.IndexOfAny(new[] { '?', '#' });
            if (q >= 0 && s.IndexOf("://") > 0)
                s = s.Substring(0, q);
            s = s.TrimEnd('/', '\\');
            int n = Math.Max(s.LastIndexOf('/'), s.LastIndexOf('\\'));
            if (n >= 0)
                s = s.Substring(n + 1);
            return Uri.UnescapeDataString(s);
        }

        /// <summary>
        /// Title tag of a media file, read from an ID3v1 tag at the end of the file; null when there is none.
        /// </summary>
        public static string TryGetTagTitle(string path, DateTime lastWrite)
        {
            try
            {
                using (var fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    if (fs.Length < 128)
                        return null;
                    fs.Seek(-128, SeekOrigin.End);
                    var b = new byte[128];
                    if (fs.Read(b, 0, 128) != 128 || b[0] != 'T' || b[1] != 'A' || b[2] != 'G')
                        return null;
                    string t = System.Text.Encoding.GetEncoding(1252).GetString(b, 3, 30).TrimEnd('\0', ' ');
                    return t.Length == 0 ? null : t;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
