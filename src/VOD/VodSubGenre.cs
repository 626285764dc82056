/*
 * Stores a VOD sub-genre as an identifier with a display caption, keyed by the identifier.
 */
namespace VOD
{
    public class VodSubGenre
    {
        public string Caption;
        public string ID;

        public VodSubGenre(string id, string caption)
        {
            ID = id;
            Caption = caption;
        }

        public bool IsSame(VodSubGenre g)
        {
            // Captions are ignored; g must not be null.
            return ID == g.ID;
        }

        public bool IsEmpty
        {
            get { return string.IsNullOrEmpty(ID); }
        }
    }
}
