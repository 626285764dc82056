namespace VOD
{
    /// <summary>A genre of a catalogue shown as a folder.</summary>
    public class VodGenreFolder2 : VodFolderBase
    {
        public VodGenre2 Genre;

        public VodGenreFolder2(VodGenre2 g)
        {
            Genre = g;
            PresentFlags = EPresentFlags.Caption;
        }

        public override string GetCaption() { return Genre.Caption; }
        public override string IRequestPathItem_GetItemID() { return Genre.ID; }
    }
}
