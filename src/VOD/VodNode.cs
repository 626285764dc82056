using System.Collections.Generic;

namespace VOD
{
    /// <summary>A place in a catalogue tree: the item, its parent and (once loaded) its children.</summary>
    public class VodNode : IVodeBaseItemImageReceiver
    {
        public enum EDataState { NOT_LOADED, LOADING, LOADED, ERROR_LOADING }

        public delegate void LogoLoadedHandler(bool error, string fname, bool async, byte[] readyImage);
        public delegate void UpdatedHandler(VodNode node, VodBaseItem.EPresentFlags updatedFlags);

        /// <summary>The small picture arrived (or failed).</summary>
        public event LogoLoadedHandler SmallLogoLoaded;
        /// <summary>The item got more data (flags say which).</summary>
        public event UpdatedHandler Updated;
        public EDataState SmallLogoDataState = EDataState.NOT_LOADED;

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

        /// <summary>A place holder in a list whose film is not received yet.</summary>
        public bool IsFakeNodeForFutureFilm { get { return Item == null; } }

        /// <summary>Starts loading the small picture; SmallLogoLoaded tells the result.</summary>
        public void RequestSmallLogo()
        {
            var info = FilmInfo_Get();
            if (SmallLogoDataState == EDataState.LOADING)
                return;
            string url = info == null ? null : info.SmallLogoUrl;
            SmallLogoDataState = EDataState.LOADING;
            string r = VodLogos.GetOrRequestImage2(url, true, this, this);
            if (r == VodLogos.RESULT_WAITING)
                return;
            OnImage(r == VodLogos.RESULT_ERROR ? null : r, false);
        }

        public void OnAsyncImageUpdate(string fname, bool bError)
        {
            OnImage(bError ? null : fname, true);
        }

        void OnImage(string fname, bool async)
        {
            SmallLogoDataState = fname == null ? EDataState.ERROR_LOADING : EDataState.LOADED;
            if (SmallLogoLoaded != null)
                SmallLogoLoaded(fname == null, fname, async, null);
        }

        /// <summary>Called by the source when it added data to the item.</summary>
        public void DoUpdated(VodBaseItem.EPresentFlags flags)
        {
            if (Item != null)
                Item.PresentFlags |= flags;
            if (Updated != null)
                Updated(this, flags);
        }

        /// <summary>Files or episodes to choose from: the loaded children, else the film's files.</summary>
        public int GetChildFilmCount()
        {
            if (Childs != null && Childs.Count > 0)
                return Childs.Count;
            var f = Item as VodFilm;
            return f == null ? 0 : f.SubStreams.Count;
        }

        public bool IsSame(VodNode n)
        {
            return n != null && (n == this || (n.ID == ID && n.Item == Item));
        }

        public bool IsReadyDescription
        {
            get { return Item != null && (Item.PresentFlags & VodBaseItem.EPresentFlags.Description) != 0; }
        }

    }
}
