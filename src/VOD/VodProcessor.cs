/*
 * Browses the source one folder at a time. DoItem, DoBack, GoHome and sort changes edit the path
 * of opened nodes and call Request, which copies that path into a VodRequestParams and hands it to
 * the source on a pool thread. The source answers through IVodSourceOwner_FilesReceived, which
 * keeps only answers for the current folder, links the nodes to their parent and passes them to
 * the page. Details work the same way: RequestDetails records a tag per node, and the answer
 * callback takes that tag back. ConnectUI must be called with a source before any request does
 * anything, and Stop detaches both page and source.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using BaseTypes;
using Providers.OTTBase;

namespace VOD
{
    /// <summary>
    /// Browses one VOD source for the VOD pages: keeps the path of opened folders, asks the source
    /// for lists and details (off the UI thread) and passes the answers to the connected page.
    /// </summary>
    public class VodProcessor : IVodProcessor, IVodSourceOwner
    {
        /// <summary>The VOD page; called from worker threads.</summary>
        public interface IVodProcessorUIOwner
        {
            void IVodProcessorOwner_AfterStarted(string err);
            void IVodProcessorOwner_BeforeNewRequest(bool beforeNewChannels);
            void IVodProcessorOwner_FilesReceived(FilmsReceiverParams p, bool IsFirst);
            void IVodProcessorOwner_Progress(string progress);
            void IVodProcessorOwner_FileDetailsReceived(VodNode film, ApiCommandErrorArgs args, ERequestDetailsTag tag);
        }

        /// <summary>Device of the source in use (channels of its films are made on it).</summary>
        public static DeviceID CurrentSourceDeviceID;

        public event FileDetailsReceivedHandler FileDetailsReceived;

        IVodProcessorUIOwner _UI;
        IVodSource _Source;
        readonly List<VodNode> _Path = new List<VodNode>();
        /// <summary>
        /// Nodes of the last accepted answer, or of the root folder. Search and root-level
        /// next/prev read this list, and it is the same list object the parent node keeps as
        /// Childs.
        /// </summary>
        List<VodNode> _Received = new List<VodNode>();
        readonly List<VodNode> _Favorites = new List<VodNode>();
        /// <summary>
        /// Holds one tag per node until its details answer arrives; a second request for the same
        /// node overwrites the tag. It is locked because pool threads and the caller both touch it.
        /// </summary>
        readonly Dictionary<VodNode, ERequestDetailsTag> _DetailsTags = new Dictionary<VodNode, ERequestDetailsTag>();
        readonly List<VodSortType> _SortTypes = new List<VodSortType> {
            new VodSortType(VodRequestParams.ESortType.Caption, CPC.Loc.g.GetString("Sort by name")),
            new VodSortType(VodRequestParams.ESortType.Date, CPC.Loc.g.GetString("Sort by date")) };
        VodSortType _Sort;
        string _Filter;
        bool _bFavorites;
        /// <summary>
        /// Set and cleared from pool threads and read by the page through IsProcessIndicator, hence
        /// volatile.
        /// </summary>
        volatile bool _bBusy;
        /// <summary>
        /// Each Request takes the next number, and a queued list request runs only if its number is
        /// still the latest. The check is made only before the source call starts.
        /// </summary>
        int _RequestNumber;

        public VodProcessor()
        {
            _Sort = _SortTypes[0];
        }

        public void ConnectUI(IVodProcessorUIOwner ui, IVodSource source)
        {
            // The page is replaced even when the source is unchanged; in that case no new request
            // is made and AfterStarted is not called.
            _UI = ui;
            if (source == null || source == _Source)
                return;
            _Source = source;
            _Source.IVodSource_SetOwner(this);
            CurrentSourceDeviceID = source.IVodSource_GetDeviceID();
            // A new source always starts at its root.
            _Path.Clear();
            Request();
            if (_UI != null)
                _UI.IVodProcessorOwner_AfterStarted(null);
        }

        public void Stop()
        {
            // Cleared first so that answers arriving later no longer reach the page.
            _UI = null;
            if (_Source != null)
                _Source.IVodSource_SetOwner(null);
            _Source = null;
            _bBusy = false;
        }

        void Request()
        {
            if (_Source == null)
                return;
            _bBusy = true;
            if (_UI != null)
                _UI.IVodProcessorOwner_BeforeNewRequest(true);
            var req = new VodRequestParams();
            // Copied so that later path changes do not alter a request already queued.
            req.VodPath.AddRange(_Path);
            req.SortType = _Sort.Type;
            // Example: two quick requests get 1 and 2; when the first work item runs,
            // _RequestNumber is 2, so the source is never asked for it.
            int n = Interlocked.Increment(ref _RequestNumber);
            // Captured so that Stop setting _Source to null does not break a queued item.
            var src = _Source;
            ThreadPool.QueueUserWorkItem(o => { if (n == _RequestNumber) src.IVodSource_RequestList(req); });
        }

        public void IVodSourceOwner_FilesReceived(FilmsReceiverParams p)
        {
            var last = p.VodPath.Count == 0 ? null : p.VodPath[p.VodPath.Count - 1];
            // Drops answers for a folder the user has left, comparing the last path node by
            // reference; at the root both sides are null.
            if (last != (_Path.Count == 0 ? null : _Path[_Path.Count - 1]))
                return;
            for (int i = 0; i < p.Nodes.Count; i++)
            {
                // Parent and Index are what next/prev navigation and ApplyCurrentPath rely on.
                p.Nodes[i].Parent = last;
                p.Nodes[i].Index = i;
            }
            if (last != null)
            {
                last.Childs = p.Nodes;
                last.DataState = p.Error == null ? VodNode.EDataState.LOADED : VodNode.EDataState.ERROR_LOADING;
            }
            // At the root no node holds the children, so only _Received keeps them.
            _Received = p.Nodes;
            _bBusy = false;
            if (_UI != null)
                _UI.IVodProcessorOwner_FilesReceived(p, true);
        }

        public void IVodSourceOwner_FileDetailsReceived(VodNode node, string errorOrNull)
        {
            ERequestDetailsTag tag;
            lock (_DetailsTags)
            {
                // An answer with no recorded tag is reported with None. The entry is removed so
                // the dictionary does not keep the node.
                if (!_DetailsTags.TryGetValue(node, out tag))
                    tag = ERequestDetailsTag.None;
                _DetailsTags.Remove(node);
            }
            // Cleared on any details answer, even while a list request is still running.
            _bBusy = false;
            var args = new ApiCommandErrorArgs(errorOrNull);
            if (FileDetailsReceived != null)
                FileDetailsReceived(node, args, tag);
            if (_UI != null)
                _UI.IVodProcessorOwner_FileDetailsReceived(node, args, tag);
        }

        public ESourceFlags GetSourceFlags() { return ESourceFlags.Sort; }

        public string GetCurrentFolderCaption()
        {
            if (_Path.Count > 0)
                return _Path[_Path.Count - 1].GetCaption();
            return _Source == null ? "" : _Source.IVodSource_GetCaption();
        }

        /// <summary>Opens a folder; films are opened by the page.</summary>
        public bool DoItem(VodNode node)
        {
            // Only folders enter the path, and opening one drops the current filter.
            if (node == null || !(node.Item is VodFolderBase))
                return false;
            _Path.Add(node);
            _Filter = null;
            Request();
            return true;
        }

        public bool DoBack()
        {
            if (_Path.Count == 0)
                return false;
            // At the root nothing changes and no request is made.
            _Path.RemoveAt(_Path.Count - 1);
            Request();
            return true;
        }

        public void GoHome()
        {
            _Path.Clear();
            Request();
        }

        public void RefreshRequest() { Request(); }

        /// <summary>Makes the folder of node the current one (without asking the source again).</summary>
        public void ApplyCurrentPath(VodNode node)
        {
            // Rebuilds the path from the parent chain, root first. Example: a film inside folder B
            // inside folder A gives [A, B]; the node itself is not included.
            var path = new List<VodNode>();
            for (var p = node == null ? null : node.Parent; p != null; p = p.Parent)
                path.Insert(0, p);
            _Path.Clear();
            _Path.AddRange(path);
        }

        public bool RequestDetails(VodNode node, ERequestDetailsTag tag, TimeSpan delay)
        {
            if (_Source == null || node == null)
                return false;
            // Stored before queuing so that the answer always finds its tag.
            lock (_DetailsTags)
                _DetailsTags[node] = tag;
            _bBusy = true;
            var src = _Source;
            ThreadPool.QueueUserWorkItem(o =>
            {
                if (delay > TimeSpan.Zero)
                    Thread.Sleep(delay);
                // A false return means the node already has its details, so an answer with no
                // error is sent at once from this pool thread.
                if (!src.IVodSource_RequestDetails(node))
                    IVodSourceOwner_FileDetailsReceived(node, null);
            });
            return true;
        }

        public void StopCurrentDownloadProcess()
        {
            // Invalidates list requests queued but not started; source calls already running still
            // answer.
            Interlocked.Increment(ref _RequestNumber);
            _bBusy = false;
        }

        public bool IsProcessIndicator() { return _bBusy; }

        public List<VodNode> SearchInReceivedListOrTakeAll(string text)
        {
            // The favorites list when selected, otherwise the nodes of the current folder.
            var list = _bFavorites ? _Favorites : _Received;
            // Returns a copy, so the caller may change it.
            if (string.IsNullOrEmpty(text))
                return new List<VodNode>(list);
            return list.FindAll(n => (n.GetCaption() ?? "").IndexOf(text, StringComparison.CurrentCultureIgnoreCase) >= 0);
        }

        public void SearchRequest(VodFilterParams p)
        {
            // The result is built from the lists already held, not asked of the source; a null
            // parameter clears the filter.
            _Filter = p == null ? null : p.Name;
            if (_UI != null)
                _UI.IVodProcessorOwner_FilesReceived(new FilmsReceiverParams(new List<VodNode>(_Path), SearchInReceivedListOrTakeAll(_Filter), FilmsReceiverParams.EListStep.Source), true);
        }

        public List<VodSortType> GetSortTypes() { return _SortTypes; }
        public VodSortType GetCurrentSortType() { return _Sort; }
        public void SelectSortBy(VodSortType t)
        {
            // An unknown sort type keeps the current one but still requests the list again.
            _Sort = _SortTypes.Find(x => x.IsSame(t)) ?? _Sort;
            Request();
        }

        /// <summary>File catalogues have no genres.</summary>
        public List<VodGenre2> GetLastGenres() { return new List<VodGenre2>(); }
        public VodGenre2 GetLastGenreInPath() { return VodGenre2.All(); }
        public void DoSelectGenre(VodGenre2 g) { }

        public List<VodNode> GetVodFavoritesList() { return _Favorites; }
        public bool IsFavoritesListSelected() { return _bFavorites; }
        public void SelectFavoritesList(bool b)
        {
            _bFavorites = b;
            SearchRequest(new VodFilterParams { Name = _Filter });
        }

        /// <summary>The next (or previous) item of the same folder.</summary>
        public VodNode RequestNextOrPrevItem(VodNode node, bool next)
        {
            // Nodes without a parent are looked up in the root list.
            var list = node == null ? null : node.Parent != null ? node.Parent.Childs : _Received;
            if (list == null)
                return null;
            int i = list.IndexOf(node) + (next ? 1 : -1);
            // Example: the first node with next false gives index -1 and null. A node not in the
            // list gives index 0 but fails the second IndexOf check, so the result is null.
            return i >= 0 && i < list.Count && list.IndexOf(node) >= 0 ? list[i] : null;
        }

        public string GetDefaultExtForDownload() { return ".ts"; }

        /// <summary>Asks for the small logos of the films (each node tells when its logo is there).</summary>
        public bool RequestReceiveFilmsByIndexes(List<VodNode> nodes)
        {
            // Only films whose logo was never asked for; RequestSmallLogo moves the state on, so
            // each logo is asked for once.
            foreach (var n in nodes)
                if (n.SmallLogoDataState == VodNode.EDataState.NOT_LOADED && n.Item is VodFilm)
                    n.RequestSmallLogo();
            return true;
        }

        public bool RequestReceiveFilmsByIndex(List<VodNode> nodes, int index)
        {
            // An out-of-range index gives false without asking for anything.
            return index >= 0 && index < nodes.Count && RequestReceiveFilmsByIndexes(new List<VodNode> { nodes[index] });
        }
    }
}
