/*
 * Downloads a logo or picture into a cache file under the data folder's Logos/<type> folder. The
 * file name is derived from the url at construction. Execute downloads only when that file is
 * missing. OnFinish routes the outcome by type through static events shared by all instances:
 * ChLogo and ICONS_CH_DIR go to the channel event, ThumbnailSmall to the small event and Thumbnail
 * to the large one. ClearLogosOnDisk deletes the cached files of every type.
 */
using System;
using System.Collections.Generic;
using BaseTypes;
using NoPCL;

namespace ExchangeHub
{
    /// <summary>
    /// Downloads a channel logo or a film picture into the logo cache folder and tells the
    /// listeners when it is there (or failed).
    /// </summary>
    public class LogosDownloader : Task
    {
        public enum EType { ChLogo, ICONS_CH_DIR, Thumbnail, ThumbnailSmall }

        public class VodLogoUpdateParams
        {
            public PclFile File;
            public object Tag;
            public bool bError;
        }

        public delegate void OnUpdateChLogoHandler(ChannelID id, object tag, string fnameOrNull);
        public delegate void OnUpdateVodSmallLogoHandler(VodLogoUpdateParams p);
        public delegate void OnUpdateVodLargeLogoHandler(VodLogoUpdateParams p);

        public static event OnUpdateChLogoHandler OnUpdateChLogoEvent;
        public static event OnUpdateVodSmallLogoHandler OnUpdateVodSmallEvent;
        public static event OnUpdateVodLargeLogoHandler OnUpdateVodLargeEvent;

        readonly EType _Type;
        readonly ChannelID _ChannelID;
        readonly object _Tag;
        readonly PclFile _Dest;

        public LogosDownloader(EType type, string url, ChannelID id, object tag)
            : base(EForceMode.None)
        {
            _Type = type;
            m_Url = url;
            _ChannelID = id;
            _Tag = tag;
            _Dest = GetLocalFileNameForHttp(type, url);
            m_bIsServiceTask = true;
        }

        public override bool IsDownloading() { return true; }

        static PclFolder GetFolder(EType type)
        {
            return Tools.MyFolders.GetDataPath().OpenOrCreateFolder("Logos").OpenOrCreateFolder(type.ToString());
        }

        /// <summary>Cache file of an url (or of a name) in the folder of its kind.</summary>
        public static PclFile GetLocalFileNameForHttp(EType type, string url)
        {
            // A name without "://" after its first character is used as given, with only invalid
            // file name characters replaced.
            string name = url ?? "";
            if (name.IndexOf("://") > 0)
            {
                string ext = System.IO.Path.GetExtension(new Uri(name).AbsolutePath);
                // ".jpeg" (5 characters) is kept, while a longer extension is dropped.
                if (ext.Length > 5)
                    ext = "";
                // The name becomes the hash in 8 hex digits plus the url length in hex plus the
                // extension: hash 0x1A2B3C4D, length 40 and ".png" give "1A2B3C4D28.png".
                name = ((uint)name.GetHashCode()).ToString("X8") + name.Length.ToString("X") + ext;
            }
            foreach (char c in System.IO.Path.GetInvalidFileNameChars())
                name = name.Replace(c, '_');
            return GetFolder(type).OpenFileInfo(name);
        }

        public static void ClearLogosOnDisk()
        {
            foreach (EType t in Enum.GetValues(typeof(EType)))
            {
                var folder = GetFolder(t);
                // A file that cannot be deleted is skipped, so the remaining files are still
                // removed.
                foreach (var f in folder.GetShortFileNames("*"))
                {
                    try
                    {
                        folder.OpenFileInfo(f).DeleteFile();
                    }
                    catch (Exception)
                    { }
                }
            }
        }

        protected internal override EResult Execute()
        {
            try
            {
                // An existing cache file counts as OK without a download, so listeners get its
                // path.
                if (!_Dest.IsExists())
                    using (var wc = new System.Net.WebClient())
                        _Dest.WriteAllBytes(wc.DownloadData(m_Url));
                return EResult.OK;
            }
            catch (Exception)
            {
                // Any failure becomes Error, which the listeners see as a null file name or bError
                // set.
                return EResult.Error;
            }
        }

        public override void OnFinish(EResult result, List<Task> newTasks)
        {
            bool err = result != EResult.OK;
            switch (_Type)
            {
                case EType.ChLogo:
                case EType.ICONS_CH_DIR:
                    if (OnUpdateChLogoEvent != null)
                        OnUpdateChLogoEvent(_ChannelID, _Tag, err ? null : _Dest.GetLongFileName());
                    break;
                default:
                    var p = new VodLogoUpdateParams { File = _Dest, Tag = _Tag, bError = err };
                    // The default branch covers Thumbnail and ThumbnailSmall; Thumbnail goes to
                    // the large event.
                    if (_Type == EType.ThumbnailSmall)
                    {
                        if (OnUpdateVodSmallEvent != null)
                            OnUpdateVodSmallEvent(p);
                    }
                    else if (OnUpdateVodLargeEvent != null)
                        OnUpdateVodLargeEvent(p);
                    break;
            }
        }
    }
}
