using System.Collections.Generic;

namespace VOD
{
    /// <summary>A place in a catalogue tree: the item, its parent and (once loaded) its children.</summary>
    public class VodNode
    {
        public enum EDataState { NOT_LOADED, LOADING, LOADED, ERROR_LOADING }

        public delegate void LogoLoadedHandler(VodNode node);

        public string ID;
        public VodBaseItem Item;
        public VodNode Parent;
        public List<VodNode> Childs;
        /// <summary>Position in the parent's list.</summary>
        public int Index;
        public EDataState DataState = EDataState.NOT_LOADED;

        public VodNode(string id, VodBaseItem item)
            : this(id, item, null)
        {
        }
        public VodNode(string id, VodBaseItem item, VodNode parent)
        {
            ID = id;
            Item = item;
            Parent = parent;
        }

        public string GetCaption() { return Item == null ? ID : Item.GetCaption(); }

        public FilmInfo FilmInfo_Get()
        {
            var f = Item as VodFilm;
            return f == null ? null : f.FilmInfo;
        }

        /// <summary>Children are loaded.</summary>
        public bool IsDataReady() { return DataState == EDataState.LOADED && Childs != null; }
        public bool IsDataReady2() { return Childs != null; }

        public bool IsReadyDescription
        {
            get { return Item != null && (Item.PresentFlags & VodBaseItem.EPresentFlags.Description) != 0; }
        }

    }
}
