namespace VOD
{
    /// <summary>One playable file (or stream) of a film.</summary>
    public class VodFilmFile
    {
        public string Url;
        public string Caption;
        /// <summary>file extension or stream type, e.g. "mp4"</summary>
        public string Format;

        public string GetCaptionOrFormat()
        {
            return string.IsNullOrEmpty(Caption) ? Format : Caption;
        }

        public VodFilmFile(string url)
        {
            Url = url;
            Caption = VodCaptionHelper.GetFileNameFromUrl(url);
        }
    }
}
