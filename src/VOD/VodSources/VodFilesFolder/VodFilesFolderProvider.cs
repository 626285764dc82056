/*
 * Decides which files count as media and turns a folder tree into channels for the channel list.
 * ReadFolders walks the root given by GetRootFolder, which by default is the folder set on the
 * provider type. It emits one channel per media file, captioned by file name and using the full
 * path as its url. Both GetRootFolder and ReadFolders are virtual.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BaseTypes;
using Providers;

namespace VOD.VodSources.VodFilesFolder
{
    /// <summary>The provider of a media folder (one for the VOD catalogue, one for the channel list).</summary>
    public class VodFilesFolderProvider : Provider
    {
        internal static readonly string[] g_MediaExts = {
            ".ts", ".mts", ".m2ts", ".mp4", ".m4v", ".mkv", ".avi", ".mpg", ".mpeg", ".mov", ".wmv", ".flv", ".webm",
            ".mp3", ".aac", ".m4a", ".ogg", ".flac", ".wav", ".wma" };

        protected readonly bool _bVod;

        public VodFilesFolderProvider(DeviceIDWT dev, ProviderType pt, bool vod)
            : base(dev, pt)
        {
            _bVod = vod;
        }

        public string Folder { get { return ((VodFilesFolderProviderType)GetProviderType()).m_Folder; } }

        public VodFilesFolderProviderType Settings { get { return (VodFilesFolderProviderType)GetProviderType(); } }

        public virtual string GetRootFolder() { return Folder; }

        internal static bool IsMediaFile(string name)
        {
            // The extension is lower-cased before lookup, so "Film.MKV" matches ".mkv". A file
            // without an extension gives "" and is not treated as media.
            return Array.IndexOf(g_MediaExts, Path.GetExtension(name).ToLowerInvariant()) >= 0;
        }

        /// <summary>One channel per media file under the root folder (sub folders included).</summary>
        public virtual List<Channel> ReadFolders(ref bool bTerminate)
        {
            var ret = new List<Channel>();
            string root = GetRootFolder();
            // A folder that is unset or missing yields an empty list, not an exception.
            if (string.IsNullOrEmpty(root) || !Directory.Exists(root))
                return ret;
            var pt = (VodFilesFolderProviderType)GetProviderType();
            foreach (var f in Directory.EnumerateFiles(root, "*", SearchOption.AllDirectories))
            {
                // This is checked before each file, so a stop request ends the walk early and
                // returns the channels found so far.
                if (bTerminate)
                    break;
                if (!IsMediaFile(f))
                    continue;
                var id = new ChannelID();
                id.m_DevID = GetDeviceID();
                // The channel id is derived from the full file path.
                id.GenTransponderID(f);
                var ch = new Channel(id);
                ch.m_Url = f;
                string cap = Path.GetFileName(f);
                ch.m_Caption = pt.m_bHideExt ? VodCaptionHelper.ApplyHideExt(cap) : cap;
                ret.Add(ch);
            }
            return ret;
        }
    }
}
