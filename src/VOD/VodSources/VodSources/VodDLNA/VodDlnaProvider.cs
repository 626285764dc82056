/*
 * Presents a DLNA server's folder tree as a list of playable channels, reusing a file-folder
 * provider as its base. ReadFolders walks from Folder through VodDlnaVodSource.BrowseChildren
 * recursively. Each audio or video item with a new stream URL becomes a Channel with a running
 * index. Before a channel opens, its URL is normalized against Folder: backslashes become slashes,
 * scheme-less paths are made absolute, and characters outside the allowed URI set are
 * percent-encoded.
 */
using BaseTypes;
using ChList;
using CPC.Customization;
using System;
using System.Collections.Generic;
using System.Text;

namespace VOD.VodSources.VodSources.VodDLNA
{
    class VodDlnaProvider : VOD.VodSources.VodFilesFolder.VodFilesFolderProvider
    {
        /// <summary>
        /// Depth starts at 0 and the walk stops only above 16, so up to 17 levels are read, root
        /// included.
        /// </summary>
        private const int MaxDlnaScanDepth = 16;

        public VodDlnaProvider(BaseTypes.DeviceIDWT dev, Providers.ProviderType pt, bool vod)
            : base(dev, pt, vod)
        {
        }

        /// <summary>
        /// A null folder is stored as empty, which makes ReadFolders return no channels. An empty
        /// caption leaves the current caption unchanged.
        /// </summary>
        public void Configure(string folder, string caption)
        {
            ((VOD.VodSources.VodFilesFolder.VodFilesFolderProviderType)GetProviderType()).m_Folder = folder ?? string.Empty;
            if (!string.IsNullOrEmpty(caption))
                m_Caption = caption;
        }

        public override bool UpdateDynamicUrlBeforeOpenChannel(Providers.OTTBase.GetUrlBaseParams prms, Providers.OTTBase.IGetUrlBaseCommandResult resultApi, bool forceNewSession)
        {
            // Only the copy handed in is rewritten, and the method returns true in every case.
            prms.CopyOfChannel.m_Url = NormalizePlaybackUrl(prms.CopyOfChannel.m_Url, Folder);
            return true;
        }

        public override List<Channel> ReadFolders(ref bool bTerminate)
        {
            List<Channel> allChannels = new List<Channel>();
            // Shared across the whole recursion, so a URL found in two folders yields only one
            // channel.
            System.Collections.Generic.HashSet<string> seenUrls = new System.Collections.Generic.HashSet<string>(StringComparer.OrdinalIgnoreCase);
            ushort index = 0;
            ReadDlnaFolder(Folder, string.Empty, allChannels, seenUrls, ref index, ref bTerminate, 0);
            return allChannels;
        }

        private void ReadDlnaFolder(string folder, string folderNameForChannel, List<Channel> result, System.Collections.Generic.HashSet<string> seenUrls, ref ushort index, ref bool bTerminate, int depth)
        {
            if (bTerminate || depth > MaxDlnaScanDepth || string.IsNullOrWhiteSpace(folder))
                return;

            List<VodNode> nodes;
            try
            {
                nodes = VodDlnaVodSource.BrowseChildren(folder, Settings.m_bHideExt, Settings.m_bUseCaptionFromTags);
            }
            catch (Exception e)
            {
                ChannelList.g_Log.WriteLine("DLNA scan error! " + e.ToString());
                return;
            }

            foreach (VodNode node in nodes)
            {
                if (bTerminate)
                    return;

                VodSimpleFolder folderItem = node.Item as VodSimpleFolder;
                if (folderItem != null)
                {
                    string folderName = folderItem.Caption;
                    // With bMore2Levels, nested names chain as "Parent❚Child"; otherwise a channel
                    // carries only its nearest folder's caption.
                    if (GlobalCPC.bMore2Levels && !string.IsNullOrEmpty(folderNameForChannel))
                        folderName = folderNameForChannel + "❚" + folderName;

                    ReadDlnaFolder(folderItem.Url, folderName, result, seenUrls, ref index, ref bTerminate, depth + 1);
                    continue;
                }

                VodFilm film = node.Item as VodFilm;
                if (film == null || film.SubStreams.Count == 0)
                    continue;

                // Only the first sub-stream of a film becomes a channel.
                VodFilmFile file = film.SubStreams[0];
                if (file == null || string.IsNullOrEmpty(file.Url) || !seenUrls.Add(file.Url))
                    continue;

                bool isAudio = Providers.LocalFiles.FilesExt.IsAudioExt(file.Format);
                bool isVideo = Providers.LocalFiles.FilesExt.IsVideoExt(file.Format);
                if (!isAudio && !isVideo)
                    continue;

                BaseTypes.DeviceIDWT dev = GetDeviceIDWT();
                Channel chn = new Channel();
                chn.m_ID.m_DevID = dev.m_ID;
                // The transponder ID is derived from the stream URL, so the same URL maps to the
                // same channel identity across scans.
                chn.m_ID.GenTransponderID(file.Url);
                chn.m_ID.m_SID = Channel.EMPTY_SID_VALUE;
                chn.m_TunerType = dev.m_TunerType;
                // The tag caption is preferred, and the node's own caption is used when the tag
                // caption is empty.
                chn.m_Caption = string.IsNullOrEmpty(film.FilmInfo._Caption) ? node.GetCaption() : film.FilmInfo._Caption;
                chn.m_Url = file.Url;
                chn.m_FolderName = folderNameForChannel;
                // Set to 0 for audio formats and 100 otherwise.
                chn.m_VideoPID = (ushort)(isAudio ? 0 : 100);
                chn.m_Description = film.FilmInfo.ShortDescription;
                chn.m_IndexInSourceList = index++;
                chn.m_ImportTime = 0;
                result.Add(chn);
            }
        }

        internal static string NormalizePlaybackUrl(string url, string baseUrl)
        {
            if (string.IsNullOrWhiteSpace(url))
                return url;

            string normalized = url.Trim().Replace('\\', '/');
            if (!HasScheme(normalized))
                normalized = ResolveRelativeUrl(normalized, baseUrl);

            return EscapeUnsafeUrlChars(normalized);
        }

        private static bool HasScheme(string url)
        {
            int sep = url.IndexOf("://", StringComparison.Ordinal);
            if (sep <= 0 || !char.IsLetter(url[0]))
                return false;

            for (int i = 1; i < sep; i++)
            {
                char c = url[i];
                bool valid = (c >= 'A' && c <= 'Z') ||
                             (c >= 'a' && c <= 'z') ||
                             (c >= '0' && c <= '9') ||
                             c == '+' || c == '-' || c == '.';
                if (!valid)
                    return false;
            }

            return true;
        }

        private static string ResolveRelativeUrl(string url, string baseUrl)
        {
            if (string.IsNullOrWhiteSpace(url) || string.IsNullOrWhiteSpace(baseUrl))
                return url;

            Uri baseUri;
            if (!Uri.TryCreate(baseUrl.Trim(), UriKind.Absolute, out baseUri))
                return url;

            // Only paths starting with "/", "./" or "../" go through Uri combination relative to
            // the base path. Any other path is joined to the base's scheme and authority root,
            // ignoring the base path.
            if (url.StartsWith("/", StringComparison.Ordinal) ||
                url.StartsWith("./", StringComparison.Ordinal) ||
                url.StartsWith("../", StringComparison.Ordinal))
            {
                Uri combined;
                if (Uri.TryCreate(baseUri, url, out combined))
                    return combined.AbsoluteUri;
            }

            return baseUri.GetLeftPart(UriPartial.Authority) + "/" + url.TrimStart('/');
        }

        private static string EscapeUnsafeUrlChars(string url)
        {
            StringBuilder builder = new StringBuilder(url.Length + 16);
            for (int i = 0; i < url.Length; i++)
            {
                char c = url[i];
                // An existing %XX escape is copied as is, so already-encoded URLs are not encoded
                // twice. A '%' not followed by two hex digits becomes "%25".
                if (c == '%' && i + 2 < url.Length && IsHexDigit(url[i + 1]) && IsHexDigit(url[i + 2]))
                {
                    builder.Append(c);
                    builder.Append(url[i + 1]);
                    builder.Append(url[i + 2]);
                    i += 2;
                    continue;
                }

                if (c <= 0x7F && IsUriChar(c))
                {
                    builder.Append(c);
                    continue;
                }

                // Other characters are UTF-8 encoded: 'é' becomes "%C3%A9". A surrogate pair is
                // encoded together as one four-byte sequence.
                int count = 1;
                if (char.IsHighSurrogate(c) && i + 1 < url.Length && char.IsLowSurrogate(url[i + 1]))
                    count = 2;

                byte[] bytes = Encoding.UTF8.GetBytes(url.Substring(i, count));
                for (int b = 0; b < bytes.Length; b++)
                {
                    builder.Append('%');
                    builder.Append(bytes[b].ToString("X2"));
                }
                i += count - 1;
            }

            return builder.ToString();
        }

        private static bool IsUriChar(char c)
        {
            return (c >= 'A' && c <= 'Z') ||
                   (c >= 'a' && c <= 'z') ||
                   (c >= '0' && c <= '9') ||
                   c == '!' || c == '$' || c == '&' || c == '\'' || c == '(' || c == ')' ||
                   c == '*' || c == '+' || c == ',' || c == '-' || c == '.' || c == '/' || c == ':' ||
                   c == ';' || c == '=' || c == '?' || c == '@' || c == '~' || c == '_' || c == '[' || c == ']';
        }

        private static bool IsHexDigit(char c)
        {
            return (c >= '0' && c <= '9') || (c >= 'A' && c <= 'F') || (c >= 'a' && c <= 'f');
        }
    }
}
