using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using CPC;
using CPC.Customization;
using static CPC.PlatformDepended;
using BaseTypes;
using Providers;
using Providers.OTTBase;
using VOD.VodSources.VodFilesFolder;

namespace VOD.VodSources.VodSources.VodSMB
{
    public class VodSmbProvider : VodFilesFolderProvider
    {
        #region Windows resource type constants and DLL imports
        private const int ResourceTypeDisk = 0x00000001; // RESOURCETYPE_DISK
        private const int ConnectTemporary = 0x00000004; // CONNECT_TEMPORARY
        /// <summary>
        /// Imports the Unicode WNetAddConnection2W from mpr.dll; it returns a Win32 error code, and
        /// SetLastError keeps the last error readable after the call.
        /// </summary>
        [DllImport("mpr.dll", EntryPoint = "WNetAddConnection2W", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern int WNetAddConnection2(ref NetResource netResource, string password, string username, int flags);
        /// <summary>
        /// The sequential Unicode layout mirrors the native NETRESOURCEW, so field order and types
        /// must stay as declared for marshalling to work.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct NetResource
        {
            public int dwScope;
            public int dwType;
            public int dwDisplayType;
            public int dwUsage;
            public string lpLocalName;
            public string lpRemoteName;
            public string lpComment;
            public string lpProvider;
        }
        #endregion
        #region properties
        /// <summary>
        /// Both read straight from the shared provider type on each access; the cast throws if the
        /// type is not a VodSmbProviderType.
        /// </summary>
        public string Login => ((VodSmbProviderType)GetProviderType()).m_Login;
        public string Password => ((VodSmbProviderType)GetProviderType()).m_Password;
        #endregion
        public VodSmbProvider(DeviceIDWT dev, ProviderType pt, bool vod) : base(dev, pt, vod)
        {
        }
        /// <summary>
        /// Apply user settings from the configuration dialog to the shared provider type.
        /// </summary>
        public void Configure(string folder, string login, string password, string caption)
        {
            ((VodSmbProviderType)GetProviderType()).m_Folder = folder ?? string.Empty;
            ((VodSmbProviderType)GetProviderType()).m_Login = login ?? string.Empty;
            ((VodSmbProviderType)GetProviderType()).m_Password = password ?? string.Empty;
            // Null settings are stored as empty strings, so the later IsNullOrEmpty fallbacks
            // treat null and empty alike; an empty caption keeps the current caption.
            if (!string.IsNullOrEmpty(caption))
            {
                m_Caption = caption;
            }
        }
        /// <summary>
        /// Root folder path; smb:// URIs are converted to UNC, other paths stay unchanged.
        /// </summary>
        public override string GetRootFolder()
        {
            var folder = ResolveFolder();
            if (string.IsNullOrWhiteSpace(folder))
            {
                return folder;
            }
            if (folder.StartsWith("smb://", StringComparison.OrdinalIgnoreCase))
            {
                folder = SmbUriToUnc(folder);
            }
            return folder;
        }
        public override List<Channel> ReadFolders(ref bool bTerminate)
        {
            // The share connection is made before the base class lists files, so on Windows the
            // listing runs with the stored credentials; elsewhere the call does nothing.
            EnsureWindowsConnectionForFolder(GetRootFolder());
            return base.ReadFolders(ref bTerminate);
        }
        /// <summary>
        /// Final playback URL for the selected file.
        /// Windows receives a UNC path; other platforms use an smb:// URI.
        /// </summary>
        public override bool UpdateDynamicUrlBeforeOpenChannel(GetUrlBaseParams prms, IGetUrlBaseCommandResult resultApi, bool forceNewSession)
        {
            // A null or empty result keeps the channel's original URL; the method always reports
            // success.
            var url = BuildPlaybackUrl(prms.CopyOfChannel.m_Url);
            if (!string.IsNullOrEmpty(url))
            {
                prms.CopyOfChannel.m_Url = url;
            }
            return true;
        }
        internal string BuildPlaybackUrl(string fileUrl)
        {
            // Relative file URLs are joined to the resolved folder first; absolute ones pass
            // through unchanged.
            var fullPath = CombineWithFolder(fileUrl);
            if (string.IsNullOrEmpty(fullPath))
            {
                return fullPath;
            }
            if (CPC.Customization.GlobalCPC.IsWin32WindowsCpcPlatform)
            {
                if (fullPath.StartsWith("smb://", StringComparison.OrdinalIgnoreCase))
                {
                    fullPath = SmbUriToUnc(fullPath);
                }
                EnsureWindowsConnection(fullPath);
                return fullPath;
            }
            // The path must name at least a host and a share, otherwise ToLibVlcSmbUri throws
            // ArgumentException.
            return ToLibVlcSmbUri(fullPath, ResolveLogin(), ResolvePassword());
        }
        /// <summary>
        /// Provider instances can differ from GetProviderType(); prefer configured values.
        /// </summary>
        private VodSmbProvider FindConfiguredSibling()
        {
            // Checks every other loaded VodSmbProvider with the same DllID and returns the first
            // one with a non-empty Folder; any exception during the search is swallowed and yields
            // null.
            try
            {
                var dllId = GetProviderType().GetDeviceID().DllID;
                foreach (var provider in ProvidersManager._m.GetProviders())
                {
                    if (!(provider is VodSmbProvider smb) || ReferenceEquals(smb, this))
                    {
                        continue;
                    }
                    if (smb.GetProviderType().GetDeviceID().DllID == dllId && !string.IsNullOrEmpty(smb.Folder))
                    {
                        return smb;
                    }
                }
            }
            catch
            {
            }
            return null;
        }
        private VodSmbProviderType FindConfiguredType()
        {
            // Returns this provider's type when it already has a folder, otherwise the instance
            // last registered for the same device ID, or null.
            if (!(GetProviderType() is VodSmbProviderType pt))
            {
                return null;
            }
            if (!string.IsNullOrEmpty(pt.m_Folder))
            {
                return pt;
            }
            return VodSmbProviderType.FindConfigured(pt.GetDeviceID());
        }
        private string ResolveFolder()
        {
            // Lookup order is this provider's Folder, then the configured type's m_Folder, then a
            // sibling's Folder; if all are empty, the original empty or null value comes back.
            var folder = Folder;
            if (!string.IsNullOrEmpty(folder))
            {
                return folder;
            }
            var type = FindConfiguredType();
            if (type != null && !string.IsNullOrEmpty(type.m_Folder))
            {
                return type.m_Folder;
            }
            var sibling = FindConfiguredSibling();
            return sibling != null ? sibling.Folder : folder;
        }
        private string ResolveLogin()
        {
            // Same three-step fallback as ResolveFolder, applied to the login.
            var login = Login;
            if (!string.IsNullOrEmpty(login))
            {
                return login;
            }
            var type = FindConfiguredType();
            if (type != null && !string.IsNullOrEmpty(type.m_Login))
            {
                return type.m_Login;
            }
            var sibling = FindConfiguredSibling();
            return sibling != null ? sibling.Login : login;
        }
        private string ResolvePassword()
        {
            // Same fallback for the password; a sibling is chosen by its folder, so its password
            // is returned even if it is empty.
            var password = Password;
            if (!string.IsNullOrEmpty(password))
            {
                return password;
            }
            var type = FindConfiguredType();
            if (type != null && !string.IsNullOrEmpty(type.m_Password))
            {
                return type.m_Password;
            }
            var sibling = FindConfiguredSibling();
            return sibling != null ? sibling.Password : password;
        }
        private string CombineWithFolder(string fileUrl)
        {
            // Whitespace input comes back unchanged, and trimmed absolute paths or URIs are never
            // joined.
            if (string.IsNullOrWhiteSpace(fileUrl))
            {
                return fileUrl;
            }
            var url = fileUrl.Trim();
            if (IsAbsolutePathOrUri(url))
            {
                return url;
            }
            var folder = (ResolveFolder() ?? string.Empty).Trim();
            if (string.IsNullOrEmpty(folder))
            {
                return url;
            }
            // Windows and SMB folders: join with the separator used by the folder path.
            if (folder.IndexOf('\\') >= 0)
            {
                // Example: folder \\nas\media\ and url movies/a.mkv give \\nas\media\movies\a.mkv,
                // with forward slashes in the file part turned into backslashes.
                return folder.TrimEnd('\\', '/') + "\\" + url.TrimStart('\\', '/').Replace('/', '\\');
            }
            return folder.TrimEnd('\\', '/') + "/" + url.TrimStart('\\', '/').Replace('\\', '/');
        }
        private static bool IsAbsolutePathOrUri(string url)
        {
            if (url.StartsWith("smb://", StringComparison.OrdinalIgnoreCase) ||
                url.StartsWith(@"\\", StringComparison.Ordinal) ||
                url.StartsWith("//", StringComparison.Ordinal))
            {
                return true;
            }
            return url.Length >= 3 &&
                   char.IsLetter(url[0]) &&
                   url[1] == ':' &&
                   (url[2] == '\\' || url[2] == '/');
        }
        internal static string SmbUriToUnc(string uri)
        {
            if (string.IsNullOrWhiteSpace(uri) || !uri.StartsWith("smb://", StringComparison.OrdinalIgnoreCase))
            {
                return uri;
            }
            // Everything up to the last @ is user info and is dropped, since the UNC form carries
            // no credentials.
            var rest = uri.Substring("smb://".Length);
            var at = rest.LastIndexOf('@');
            if (at >= 0)
            {
                rest = rest.Substring(at + 1);
            }
            var parts = rest.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0)
            {
                return uri;
            }
            var sb = new StringBuilder(@"\\");
            for (var i = 0; i < parts.Length; i++)
            {
                if (i > 0)
                {
                    sb.Append('\\');
                }
                sb.Append(Uri.UnescapeDataString(parts[i]));
            }
            return sb.ToString();
        }
        internal void EnsureWindowsConnectionForFolder(string folder)
        {
            // Acts only on Windows with a non-blank folder; a relative folder is first joined to
            // the resolved root.
            if (!CPC.Customization.GlobalCPC.IsWin32WindowsCpcPlatform || string.IsNullOrWhiteSpace(folder))
            {
                return;
            }
            var full = CombineWithFolder(folder);
            if (full.StartsWith("smb://", StringComparison.OrdinalIgnoreCase))
            {
                full = SmbUriToUnc(full);
            }
            EnsureWindowsConnection(full);
        }
        /// <summary>
        /// Establish an authenticated connection to the share (\\host\share),
        /// so that later file opens use the stored credentials.
        /// </summary>
        private void EnsureWindowsConnection(string fullPath)
        {
            if (string.IsNullOrEmpty(fullPath))
            {
                return;
            }
            if (!fullPath.StartsWith(@"\\", StringComparison.Ordinal))
            {
                return;
            }
            var parts = fullPath.Substring(2).Split(new[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries);
            // A host and a share are required; only \\host\share is connected, never the deeper
            // path.
            if (parts.Length < 2)
            {
                return;
            }
            var resource = new NetResource
            {
                dwType = ResourceTypeDisk,
                lpRemoteName = @"\\" + parts[0] + @"\" + parts[1],
                lpComment = null,
                lpLocalName = null,
                lpProvider = null,
                dwDisplayType = 0,
                dwScope = 0,
                dwUsage = 0
            };
            // Empty credentials are passed as null, which lets Windows use its defaults, and
            // CONNECT_TEMPORARY keeps the connection from being remembered. If the DLL or its
            // entry point is missing, no connection is attempted and the path is used as is.
            try
            {
                // ERROR_ALREADY_ASSIGNED is returned when the share is already connected - safe to ignore.
                WNetAddConnection2(ref resource, string.IsNullOrEmpty(ResolvePassword()) ? null : ResolvePassword(), string.IsNullOrEmpty(ResolveLogin()) ? null : ResolveLogin(), ConnectTemporary);
            }
            catch (DllNotFoundException)
            {
                // Not available on this platform.
            }
            catch (EntryPointNotFoundException)
            {
            }
        }
        /// <summary>
        /// Converts a UNC share path into a <c>smb://</c> URI for libVLC / FFmpeg.
        /// </summary>
        /// <param name="uncPath">
        /// Windows UNC path, e.g. <c>\\server\share\folder\file.mp4</c>,
        /// <c>//server/share/folder/file.mp4</c>, or already <c>smb://...</c>.
        /// </param>
        /// <param name="username">Optional SMB user (octets escaped in URI).</param>
        /// <param name="password">Optional SMB password.</param>
        /// <param name="port">Optional SMB port (omitted from the URI when not given).</param>
        public string ToLibVlcSmbUri(string uncPath, string username = null, string password = null, int? port = null)
        {
            // Blank input is rejected with ArgumentException rather than turned into an empty URI.
            if (string.IsNullOrWhiteSpace(uncPath))
                throw new ArgumentException("UNC path cannot be empty.", nameof(uncPath));

            var s = uncPath.Trim();

            // Already an smb URI — same syntax as FFmpeg's SMB protocol.
            var wasUri = s.StartsWith("smb://", StringComparison.OrdinalIgnoreCase);
            if (wasUri)
                s = s.Substring("smb://".Length);

            // Backslashes become slashes and a leading // is dropped, so \\nas\share and
            // //nas/share both yield the segments nas and share.
            s = s.Replace('\\', '/');
            if (s.StartsWith("//", StringComparison.Ordinal))
                s = s.Substring(2);

            var parts = s.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            // Fewer than two segments means there is no share name, which is rejected.
            if (parts.Length < 2)
                throw new ArgumentException(
                    "UNC path must include both a host and a share name.",
                    nameof(uncPath));

            var server = parts[0];
            // Share and file segments are percent-escaped; input that was already a URI is
            // unescaped first, so %20 does not turn into %2520.
            var share = Uri.EscapeDataString(wasUri ? Uri.UnescapeDataString(parts[1]) : parts[1]);
            var fileComponents = parts.Skip(2).Select(p => Uri.EscapeDataString(wasUri ? Uri.UnescapeDataString(p) : p)).ToArray();
            var file = string.Join("/", fileComponents);
            // With no file segments the path is just /share.
            var path = string.IsNullOrEmpty(file)
                ? "/" + share
                : "/" + share + "/" + file;

            // A given port is appended to the host; the host itself is left unescaped.
            var authority = port.HasValue ? $"{server}:{port.Value}" : server;
            if (!string.IsNullOrEmpty(username))
            {
                var user = Uri.EscapeDataString(username);
                authority = (string.IsNullOrEmpty(password)
                                 ? user
                                 : user + ":" + Uri.EscapeDataString(password))
                            + "@" + authority;
            }

            return "smb://" + authority + path;
        }
    }
}
