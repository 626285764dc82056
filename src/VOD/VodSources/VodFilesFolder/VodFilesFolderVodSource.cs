/*
 * Lists one directory level at a time as a catalogue. The root is the folder from the provider
 * type. Each subdirectory becomes a folder whose Url is its full path, so opening it lists that
 * path next. Films carry a caption, write time and size, so they can be sorted by name or date
 * before the level goes to the owner. VodDlnaVodSource overrides RequestList and reuses the
 * protected owner and SortNodes.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace VOD.VodSources.VodFilesFolder
{
    /// <summary>A media folder as a VOD catalogue: sub folders are folders, media files are films.</summary>
    public class VodFilesFolderVodSource : IVodSource
    {
        protected VodFilesFolderProviderType _ProviderType;
        protected IVodSourceOwner _Owner;

        public VodFilesFolderVodSource(VodFilesFolderProviderType providerType)
        {
            _ProviderType = providerType;
        }

        public string IVodSource_GetCaption() { return _ProviderType.GetCaption(); }
        public BaseTypes.DeviceID IVodSource_GetDeviceID() { return _ProviderType.GetDeviceID(); }
        public bool IVodSource_IsPossibleOpenByFilmID() { return false; }
        public void IVodSource_SetOwner(IVodSourceOwner owner) { _Owner = owner; }
        public void IVodSource_RequestList(VodRequestParams req) { RequestList(req); }
        /// <summary>Files have no details beyond what the list gives.</summary>
        public bool IVodSource_RequestDetails(VodNode node) { return false; }

        public virtual void RequestList(VodRequestParams req)
        {
            try
            {
                string folder = _ProviderType.Folder;
                var last = req.LastItemInPathOrNull;
                // Any VodSimpleFolder at the end of the path is taken to hold a directory path, as
                // set when subdirectories are listed below.
                if (last != null && last.Item is VodSimpleFolder)
                    folder = ((VodSimpleFolder)last.Item).Url;
                var nodes = new List<VodNode>();
                // An empty or missing folder makes this call throw, and the catch reports the
                // message to the owner.
                foreach (var d in Directory.GetDirectories(folder))
                {
                    var def = new VodSimpleFolder(Path.GetFileName(d), d);
                    nodes.Add(new VodNode(def.Caption, def));
                }
                foreach (var f in Directory.GetFiles(folder))
                {
                    if (!VodFilesFolderProvider.IsMediaFile(f))
                        continue;
                    var info = new FileInfo(f);
                    var film = new VodFilm();
                    film.PresentFlags = VodBaseItem.EPresentFlags.Caption | VodBaseItem.EPresentFlags.ReadyForOpen;
                    film.SubStreams.Add(new VodFilmFile(f));
                    string caption = null;
                    if (_ProviderType.UseCaptionFromTags)
                        caption = VodCaptionHelper.TryGetTagTitle(f, info.LastWriteTime);
                    if (caption == null)
                        caption = _ProviderType.HideExt ? VodCaptionHelper.ApplyHideExt(info.Name) : info.Name;
                    film.FilmInfo._Caption = caption;
                    film.FilmInfo.DateInProviderBase = info.LastWriteTime;
                    film.FilmInfo.FileSize = info.Length;
                    nodes.Add(new VodNode(info.Name, film));
                }
                // With sort type None the loop order stays: folders first, then files, each in the
                // order the file system returned them.
                SortNodes(nodes, req.SortType);
                // The list is built even when there is no owner, but it is then discarded.
                if (_Owner != null)
                    _Owner.IVodSourceOwner_FilesReceived(new FilmsReceiverParams(req.VodPath, nodes, FilmsReceiverParams.EListStep.LastItemsAppended2));
            }
            catch (Exception e)
            {
                if (_Owner != null)
                    _Owner.IVodSourceOwner_FilesReceived(new FilmsReceiverParams(req.VodPath, e.Message));
            }
        }

        /// <summary>Folders first, then films, each by caption (or by date, newest first).</summary>
        protected static void SortNodes(List<VodNode> nodes, VodRequestParams.ESortType type)
        {
            // None leaves both the order and the Index values untouched.
            if (type == VodRequestParams.ESortType.None)
                return;
            nodes.Sort((a, b) =>
            {
                bool fa = a.Item is VodFolderBase, fb = b.Item is VodFolderBase;
                if (fa != fb)
                    return fa ? -1 : 1;
                // Date order applies only to films and puts the newest first. Folders are still
                // ordered by caption.
                if (type == VodRequestParams.ESortType.Date && !fa)
                    return b.FilmInfo_Get().DateInProviderBase.CompareTo(a.FilmInfo_Get().DateInProviderBase);
                return string.Compare(a.GetCaption(), b.GetCaption(), StringComparison.CurrentCultureIgnoreCase);
            });
            // Index is rewritten to match each node's position after sorting.
            for (int i = 0; i < nodes.Count; i++)
                nodes[i].Index = i;
        }
    }
}
