/*
 * Lists one folder of an SMB share for the VOD browser by talking SMB2 directly, then hands the
 * resulting folder and film nodes to the owner. RequestList chooses the folder (the configured
 * root, or the Url of an opened folder node), splits it into server, share and relative path with
 * TryParseSmbPath, logs in, opens the directory, reads every page of entries and turns them into
 * nodes. CombinePath builds child folder paths in the same form as their parent so they parse
 * again when opened, while BuildUncPath gives each film a backslash UNC path for its stream, tag
 * lookup and thumbnail. Each call creates its own SMB2Client and tears it down in a finally block,
 * so no connection outlives a request.
 */
using System;
using System.Collections.Generic;
using VOD.VodSources.VodFilesFolder;
using BaseTypes;
using static CPC.PlatformDepended;
using SMBLibrary;
using SMBLibrary.Authentication.NTLM;
using SMBLibrary.Authentication.GSSAPI;
using SMBLibrary.Client;

namespace VOD.VodSources.VodSources.VodSMB
{
    /// <summary>
    /// Lists a share folder directly over SMB2 with SMBLibrary, independent of Windows share
    /// connections.
    /// </summary>
    internal class VodSmbVodSource : VodFilesFolderVodSource
    {
        public VodSmbVodSource(VodSmbProviderType providerType) : base(providerType)
        {
        }
        /// <summary>
        /// Errors, including configuration errors, reach the owner as a message through
        /// FilesReceived rather than as exceptions.
        /// </summary>
        public override void RequestList(VodRequestParams req)
        {
            // The configured root is the default, and it is also the base that child paths are
            // combined with below.
            var vodFolder = _ProviderType.Folder;
            try
            {
                var nodes = new List<VodNode>();
                // This is null at the top level. Only a VodSimpleFolder as the last item changes
                // the folder; any other item type keeps the root.
                var lastItem = req.LastItemInPathOrNull;
                // When browsing into a subfolder, its Url replaces the configured root.
                if (lastItem != null && lastItem.Item is VodSimpleFolder)
                {
                    vodFolder = (lastItem.Item as VodSimpleFolder).Url;
                }
                // This catches a blank configured root as well as a folder node with a blank Url.
                // Every exception thrown inside this try ends up in the outer catch and is
                // reported as a message.
                if (string.IsNullOrWhiteSpace(vodFolder))
                {
                    throw new InvalidOperationException("SMB folder is not configured");
                }
                if (!TryParseSmbPath(vodFolder, out var server, out var share, out var relativePath))
                {
                    throw new InvalidOperationException("Invalid SMB path: " + vodFolder);
                }
                // When the type is not a VodSmbProviderType, smbType is null, the credentials
                // below are empty and the Windows connection step is skipped.
                var smbType = _ProviderType as VodSmbProviderType;
                // Credentials are read from the type's fields directly, without the provider-side
                // fallbacks.
                var login = smbType?.m_Login ?? string.Empty;
                var password = smbType?.m_Password ?? string.Empty;
                // Connect the share in Windows first so thumbnails can be read from the remote paths.
                if (smbType != null &&
                    FileThumbnails.IsAvailable &&
                    FileThumbnails.CanReadRemotePaths)
                {
                    // Only the share root is connected here. This affects Windows path access, not
                    // the SMB2 listing below.
                    smbType.EnsureWindowsConnectionForFolder($@"\\{server}\{share}");
                }
                SmbDiscovery.SplitLogin(login, out var libvlcUsername, out var libvlcPassword);
                // A fresh client per request; the null and false values below record how far setup
                // got so the finally block undoes only completed steps.
                var client = new SMB2Client();
                ISMBFileStore fileStore = null;
                object dirHandle = null;
                var connected = false;
                try
                {
                    // Direct TCP transport is SMB over TCP without the NetBIOS session layer.
                    if (!client.Connect(server, SMBTransportType.DirectTCPTransport))
                    {
                        throw new InvalidOperationException("Cannot connect to SMB server: " + server);
                    }
                    // SplitLogin's outputs are passed as SMBLibrary Login's domain and user name
                    // arguments, together with the stored password.
                    var status = client.Login(libvlcUsername, libvlcPassword, password);
                    // Any status other than success aborts the listing before a share is opened.
                    if (status != NTStatus.STATUS_SUCCESS)
                    {
                        throw new InvalidOperationException(
                            "SMB login failed (" + status + "). Check the user name and password. " +
                            "For a domain account use DOMAIN\\user.");
                    }
                    // Set only after a successful login, so Logoff runs only for a logged-on
                    // session.
                    connected = true;
                    fileStore = client.TreeConnect(share, out status);
                    // A null store and a failed status are both treated as failure. The store may
                    // still be non-null here, and the finally block then disconnects it.
                    if (fileStore == null || status != NTStatus.STATUS_SUCCESS)
                    {
                        if (status == NTStatus.STATUS_ACCESS_DENIED)
                        {
                            throw new InvalidOperationException(
                                "SMB access denied for \\\\" + server + "\\" + share +
                                ". The account has no permission to this share. " +
                                "Administrative shares such as C$, D$ or T$ require an administrator account.");
                        }
                        throw new InvalidOperationException(
                            "SMB tree connect failed for \\\\" + server + "\\" + share + ": " + status);
                    }
                    // An empty relativePath opens the share root.
                    status = fileStore.CreateFile(
                        out dirHandle,
                        out _,
                        relativePath,
                        AccessMask.GENERIC_READ,
                        FileAttributes.Normal,
                        ShareAccess.Read,
                        CreateDisposition.FILE_OPEN,
                        CreateOptions.FILE_DIRECTORY_FILE,
                        null);
                    if (status != NTStatus.STATUS_SUCCESS)
                    {
                        throw new InvalidOperationException("SMB open directory failed: " + status);
                    }
                    // All pages are collected before any node is built, so a failure on a later
                    // page discards the whole listing.
                    var entries = new List<QueryDirectoryFileInformation>();
                    // The listing arrives in pages. Entries returned with a status are kept before
                    // the status is checked, and STATUS_NO_MORE_FILES ends the loop.
                    while (true)
                    {
                        // The "*" pattern returns every entry, including the "." and ".." entries
                        // skipped below.
                        status = fileStore.QueryDirectory(
                            out var page,
                            dirHandle,
                            "*",
                            FileInformationClass.FileDirectoryInformation);
                        if (page != null)
                        {
                            entries.AddRange(page);
                        }
                        if (status == NTStatus.STATUS_NO_MORE_FILES)
                        {
                            break;
                        }
                        if (status != NTStatus.STATUS_SUCCESS)
                        {
                            throw new InvalidOperationException("SMB list directory failed: " + status);
                        }
                    }
                    // Only FileDirectoryInformation entries match the information class requested
                    // above; anything else is ignored.
                    foreach (var entry in entries)
                    {
                        if (!(entry is FileDirectoryInformation file))
                        {
                            continue;
                        }
                        if (file.FileName == "." || file.FileName == "..")
                        {
                            continue;
                        }
                        // The Directory attribute bit decides between a folder node and a possible
                        // film; files that are not media files are dropped.
                        var isDirectory = (file.FileAttributes & FileAttributes.Directory) != 0;
                        // Child paths keep the same form as vodFolder, so a folder node can be
                        // parsed again when it is opened.
                        var path = CombinePath(vodFolder, file.FileName);
                        if (isDirectory)
                        {
                            // The node's Url is the combined path, which becomes vodFolder when
                            // the user opens this folder.
                            var def = new VodSimpleFolder(file.FileName, path);
                            def.PresentFlags = VodBaseItem.EPresentFlags.SmallLogoUrl | VodBaseItem.EPresentFlags.Caption;
                            nodes.Add(new VodNode(def.Caption, def));
                        }
                        else if (VodFilesFolderProvider.IsMediaFile(file.FileName))
                        {
                            var film = new VodFilm();
                            film.PresentFlags = VodBaseItem.EPresentFlags.Description |
                                                VodBaseItem.EPresentFlags.ReadyForOpen |
                                                VodBaseItem.EPresentFlags.Caption;
                            // Files always get a UNC path built from server, share and relative
                            // path, whatever form the folder used. Example: server nas, share
                            // video, relative kids and a.mkv give \\nas\video\kids\a.mkv.
                            var relative = string.IsNullOrEmpty(relativePath)
                                               ? file.FileName
                                               : CombinePath(relativePath, file.FileName);
                            // Example: server nas, share video and relative kids\a.mkv give
                            // \\nas\video\kids\a.mkv.
                            var uncPath = BuildUncPath(server, share, relative);
                            film.SubStreams.Add(new VodFilmFile(uncPath));
                            var caption = file.FileName;
                            // A tag title, when found, replaces the file name. Hiding the
                            // extension is applied afterwards to whichever caption was chosen.
                            if (_ProviderType.UseCaptionFromTags)
                            {
                                var tag = VodCaptionHelper.TryGetTagTitle(uncPath, file.LastWriteTime);
                                if (!string.IsNullOrEmpty(tag))
                                {
                                    caption = tag;
                                }
                            }
                            if (_ProviderType.HideExt)
                            {
                                caption = VodCaptionHelper.ApplyHideExt(caption);
                            }
                            film.FilmInfo._Caption = caption;
                            film.FilmInfo.DateInProviderBase = file.LastWriteTime;
                            // EndOfFile is the file's length in bytes.
                            film.FilmInfo.FileSize = file.EndOfFile;
                            // Thumbnails are offered only when the helper can read remote paths.
                            if (FileThumbnails.IsAvailable && FileThumbnails.CanReadRemotePaths)
                            {
                                // Because uncPath already starts with two backslashes,
                                // ToThumbnailPath returns it unchanged here.
                                film.FilmInfo.SmallLogoUrl = VodThumbnailHelper.MakeUrl(ToThumbnailPath(uncPath), file.LastWriteTime);
                                film.PresentFlags |= VodBaseItem.EPresentFlags.SmallLogoUrl;
                            }
                            // The node key is always the raw file name, even when the caption came
                            // from a tag or had its extension hidden.
                            nodes.Add(new VodNode(file.FileName, film));
                        }
                    }
                    // Sorting runs once over folders and films together, after the whole directory
                    // has been read.
                    SortNodes(nodes, req.SortType);
                    // The full list is delivered in one call; there is no partial delivery while
                    // pages arrive.
                    _Owner.IVodSourceOwner_FilesReceived(new FilmsReceiverParams(
                        req.VodPath, nodes, FilmsReceiverParams.EListStep.LastItemsAppended2));
                }
                finally
                {
                    // Cleanup runs in reverse order of setup. Each step ignores its own failure so
                    // the next one still runs, and Disconnect always runs.
                    if (dirHandle != null && fileStore != null)
                    {
                        try
                        {
                            fileStore.CloseFile(dirHandle);
                        }
                        catch
                        {
                        }
                    }
                    if (fileStore != null)
                    {
                        try
                        {
                            fileStore.Disconnect();
                        }
                        catch
                        {
                        }
                    }
                    if (connected)
                    {
                        try
                        {
                            client.Logoff();
                        }
                        catch
                        {
                        }
                    }
                    try
                    {
                        client.Disconnect();
                    }
                    catch
                    {
                    }
                }
            }
            catch (Exception e)
            {
                // By the time this runs, the inner finally block has already closed whatever was
                // opened, so only the message reaches the owner.
                _Owner.IVodSourceOwner_FilesReceived(new FilmsReceiverParams(req.VodPath, e.Message));
            }
        }
        private static bool TryParseSmbPath(string path, out string server, out string share, out string relativePath)
        {
            server = null;
            share = null;
            relativePath = null;
            if (string.IsNullOrWhiteSpace(path))
            {
                return false;
            }
            var trimmed = path.Trim();
            if (trimmed.StartsWith("smb://", StringComparison.OrdinalIgnoreCase))
            {
                trimmed = trimmed.Substring("smb://".Length);
            }
            trimmed = trimmed.Replace('/', '\\').Trim('\\');
            if (trimmed.Length == 0)
            {
                return false;
            }
            var firstSep = trimmed.IndexOf('\\');
            // A server and at least one character after its separator are required, so a lone name
            // such as nas fails.
            if (firstSep <= 0 || firstSep == trimmed.Length - 1)
            {
                return false;
            }
            server = trimmed.Substring(0, firstSep);
            var rest = trimmed.Substring(firstSep + 1);
            var secondSep = rest.IndexOf('\\');
            if (secondSep < 0)
            {
                share = rest;
                relativePath = string.Empty;
            }
            else
            {
                share = rest.Substring(0, secondSep);
                // Inner separators stay as backslashes. Example: \\nas\video\kids\2020\ gives
                // relative path kids\2020.
                relativePath = rest.Substring(secondSep + 1).Trim('\\');
            }
            // A doubled separator right after the server leaves an empty share, and the path is
            // rejected here.
            return server.Length > 0 && share.Length > 0;
        }
        private static string CombinePath(string folder, string name)
        {
            var sep = folder.IndexOf('/') >= 0 && folder.IndexOf('\\') < 0 ? '/' : '\\';
            return folder.TrimEnd('\\', '/') + sep + name;
        }
        private static string BuildUncPath(string server, string share, string relativePath)
        {
            // TrimStart keeps a relative path that starts with a backslash from producing a
            // doubled separator after the share.
            var unc = @"\\" + server + @"\" + share;
            if (!string.IsNullOrEmpty(relativePath))
            {
                unc += @"\" + relativePath.TrimStart('\\');
            }
            return unc;
        }
        private static string ToThumbnailPath(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return path;
            }
            if (path.StartsWith("smb://", StringComparison.OrdinalIgnoreCase))
            {
                return @"\\" + path.Substring("smb://".Length).Replace('/', '\\');
            }
            if (path.StartsWith("//", StringComparison.Ordinal))
            {
                return @"\\" + path.Substring(2).Replace('/', '\\');
            }
            return path;
        }
    }
}
