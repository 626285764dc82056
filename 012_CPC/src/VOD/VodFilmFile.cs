namespace VOD
{
    /// <summary>One playable file (or stream) of a film.</summary>
    public class VodFilmFile
    {
        public string Url;
        public string Caption;

        public VodFilmFile(string url)
        {
            Url = url;
            Caption = VodCaptionHelper.GetFileNameFromUrl(url);
        }
    }
}
