/*
 * Turns an M3U-style playlist into a two-level catalogue. Every request rereads the whole
 * playlist, either from a local file or over HTTP, and walks it line by line. An #EXTINF line sets
 * the title, group and logo for the next url line. That url line then becomes either a folder for
 * its group or a film. At the root, grouped entries collapse into one folder per group and
 * ungrouped entries are films. Inside a folder, only the entries of that group are listed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace VOD.VodSources.VODList
{
    /// <summary>
    /// A playlist as a catalogue: its groups (group-title) are folders, its entries films.
    /// </summary>
    public class VodListVodSource : IVodSource
    {
        readonly VodListProviderType _Type;
        IVodSourceOwner _Owner;
        static readonly Regex g_Group = new Regex("group-title=\"([^\"]*)\"", RegexOptions.IgnoreCase);
        static readonly Regex g_Logo = new Regex("tvg-logo=\"([^\"]*)\"", RegexOptions.IgnoreCase);

        public VodListVodSource(VodListProviderType type)
        {
            _Type = type;
        }

        VodListProvider Provider { get { return (VodListProvider)_Type.m_SingleProvider; } }

        public string IVodSource_GetCaption() { return _Type.GetCaption(); }
        public BaseTypes.DeviceID IVodSource_GetDeviceID() { return _Type.GetDeviceID(); }
        public bool IVodSource_IsPossibleOpenByFilmID() { return false; }
        public void IVodSource_SetOwner(IVodSourceOwner owner) { _Owner = owner; }
        public bool IVodSource_RequestDetails(VodNode node) { return false; }

        string[] ReadLines()
        {
            string url = Provider.Url;
            // A url that names an existing local file is read directly. Anything else is
            // downloaded as UTF-8 text.
            if (File.Exists(url))
                return File.ReadAllLines(url);
            using (var wc = new System.Net.WebClient())
            {
                wc.Encoding = System.Text.Encoding.UTF8;
                // Removing '\r' before splitting on '\n' makes CRLF and LF playlists give the same
                // lines.
                return wc.DownloadString(url).Replace("\r", "").Split('\n');
            }
        }

        public void IVodSource_RequestList(VodRequestParams req)
        {
            if (_Owner == null)
                return;
            try
            {
                var last = req.LastItemInPathOrNull;
                // A folder's Url holds its group name, so null here means the root is being
                // listed.
                string group = last != null && last.Item is VodSimpleFolder ? ((VodSimpleFolder)last.Item).Url : null;
                var folders = new List<string>();
                var nodes = new List<VodNode>();
                string title = null, grp = "", logo = "";
                foreach (var raw in ReadLines())
                {
                    var l = raw.Trim();
                    if (l.StartsWith("#EXTINF", StringComparison.OrdinalIgnoreCase))
                    {
                        int c = l.LastIndexOf(',');
                        // The title is the text after the last comma. For example, "#EXTINF:-1
                        // group-title=\"News\",Channel A" gives "Channel A". Without a comma the
                        // title is empty, and the url's file name is used as the caption later.
                        title = c >= 0 ? l.Substring(c + 1).Trim() : "";
                        var m = g_Group.Match(l);
                        grp = m.Success ? m.Groups[1].Value : "";
                        m = g_Logo.Match(l);
                        logo = m.Success ? m.Groups[1].Value : "";
                        continue;
                    }
                    if (l.Length == 0 || l.StartsWith("#"))
                        continue;
                    // At the root, the first entry of each group adds that group's folder, and
                    // later entries of the same group add nothing. The url itself is not listed at
                    // the root.
                    if (group == null && grp != "")
                    {
                        if (!folders.Contains(grp))
                        {
                            folders.Add(grp);
                            nodes.Add(new VodNode(grp, new VodSimpleFolder(grp, grp)));
                        }
                    }
                    else if (group == null || grp == group)
                    {
                        var film = new VodFilm();
                        film.SubStreams.Add(new VodFilmFile(l));
                        film.FilmInfo._Caption = string.IsNullOrEmpty(title) ? VodCaptionHelper.GetFileNameFromUrl(l) : title;
                        film.PresentFlags = VodBaseItem.EPresentFlags.Caption | VodBaseItem.EPresentFlags.ReadyForOpen;
                        if (logo != "")
                        {
                            film.FilmInfo.SmallLogoUrl = logo;
                            film.PresentFlags |= VodBaseItem.EPresentFlags.SmallLogoUrl;
                        }
                        nodes.Add(new VodNode(l, film));
                    }
                    // Resetting after each url line keeps one entry's #EXTINF data from carrying
                    // over to a following url that has no #EXTINF line.
                    title = null;
                    grp = logo = "";
                }
                _Owner.IVodSourceOwner_FilesReceived(new FilmsReceiverParams(req.VodPath, nodes, FilmsReceiverParams.EListStep.LastItemsAppended2));
            }
            catch (Exception e)
            {
                _Owner.IVodSourceOwner_FilesReceived(new FilmsReceiverParams(req.VodPath, e.Message));
            }
        }
    }
}
