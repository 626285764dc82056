/*
 * Locates, lists and imports UI skins. The skin folder is resolved per platform and cached, and
 * two platforms also have a folder of skins shipped inside the application. GetSkinsList merges
 * both folders into a map from skin file name to caption, taken from each file's #caption line,
 * plus an empty key for no skin. Skins arrive either as a zip archive, which is extracted whole
 * into the skin folder, or as a skin file with a same-named sibling folder of resources, which are
 * copied across.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using CPC;
using Tools;
using CPC.Customization;
using CPC.Builds;
using System.IO.Compression;
using Microsoft.Win32;

using NoPCL;

using UIC;
using Loc = CPC.Loc;

namespace CPC.Managers {

    public class SkinManager{

        public static bool g_bSkinMode = false;

        /// <summary>
        /// Cache for g_SkinFolder; an empty value means the path has not been resolved yet.
        /// </summary>
        private static string g___SkinFolder = "";
        public static string g_SkinFolder
        {
            get
            {
                // The path is resolved once and cached. On a platform not listed below the cache
                // stays empty, so the lookup repeats on every read and the property returns an
                // empty string, which ReadSkinsList skips.
                if (string.IsNullOrEmpty(g___SkinFolder))
                    switch (GlobalCPC.CpcPlatform)
                    {
                        case ECpcPlatform.Android:
                        case ECpcPlatform.AndroidForLg:
                        case ECpcPlatform.AndroidForSamsung:
                        case ECpcPlatform.AndroidX86:
                            g___SkinFolder = MyFolders.GetDataPath().OpenDirInfo("Skins").GetPath();
                            break;

                        case ECpcPlatform.iOS:
                            g___SkinFolder = MyFolders.GetDataPath().OpenDirInfo("Skins").GetPath();
                            break;

                        case ECpcPlatform.Win32:
                        case ECpcPlatform.Linux:
                            g___SkinFolder = MyFolders.GetDataPath().OpenDirInfo("Skins").GetPath();
                            break;

                        // Store and RT builds keep skins in a Skins folder under the user's
                        // Documents folder instead of the app data path.
                        case ECpcPlatform.WindowsRT:
                        case ECpcPlatform.WindowsStore:
                            g___SkinFolder = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), (("Skins")));
                            break;
                    }

                return g___SkinFolder;
            }
        }

        public static string g_SkinFolderInstalled
        {
            get
            {
                // Only these two platforms ship skins inside the application folder; every other
                // platform gets null, which ReadSkinsList ignores.
                switch (GlobalCPC.CpcPlatform)
                {
                    case ECpcPlatform.iOS:
                    case ECpcPlatform.AndroidForSamsung:
                        return MyFolders.GetApplicationPath().OpenDirInfo("Skins").GetPath();
                }
                return null;
            }
        }

        public static Dictionary<string, string> GetSkinsList()
        {
            // Keys are skin file names and values are captions; the empty key stands for no skin
            // and carries the localized None text.
            Dictionary<string, string> ht = new Dictionary<string, string>();
            ht.Add("", CPC.Loc.g.GetString("None"));
            try
            {
                // Installed skins are read first, so a user skin with the same file name
                // overwrites their caption entry. Any exception ends the listing but keeps the
                // entries gathered so far.
                ReadSkinsList(g_SkinFolderInstalled, ht);
                ReadSkinsList(g_SkinFolder, ht);
            }
            catch
            {
            }
            return ht;
        }

        public static void ReadSkinsList(string folder, Dictionary<string, string> list)
        {
            // A null, empty or missing folder adds nothing.
            if (!string.IsNullOrEmpty(folder) && Directory.Exists(folder))
                foreach (string fileName in Directory.GetFiles(folder, "*.progtvskin"))
                {
                    // A file that cannot be read is skipped without stopping the scan of the
                    // folder.
                    try
                    {
                        string[] configLines = File.ReadAllLines(fileName);
                        foreach (string s in configLines)
                        {
                            // A line counts only when '=' comes after at least one character. For
                            // '#caption = Blue Night' the entry maps the file name to 'Blue
                            // Night'. Files with no such line are not listed, and if several lines
                            // match, the last one wins.
                            int i = s.IndexOf('=');
                            if (i > 0)
                            {
                                string tag = s.Substring(0, i).Trim();
                                if (tag == "#caption")
                                    list[Path.GetFileName(fileName)] = s.Substring(i + 1).Trim();
                            }
                        }
                    }
                    catch
                    {
                    }
                }
        }

        public static bool ImportSkinFromZipStream(Stream paramStream, string srZipFile, out string skiNameFile)
        {
            // A caller-supplied stream takes priority and srZipFile is then ignored; the stream is
            // left open for the caller.
            if (paramStream != null)
                return ImportSkinFromZipStream2(paramStream, out skiNameFile);

            try
            {
                // Otherwise the archive is opened from disk, and the file is closed when
                // extraction ends. A failure to open is logged and reported as false with a null
                // name.
                using (FileStream fs = new FileStream(srZipFile, FileMode.Open))
                {
                    return ImportSkinFromZipStream2(fs, out skiNameFile);
                }
            }
            catch (Exception excp)
            {
                CPC.UILog.Log(excp.ToString());
                skiNameFile = null;
                return false;
            }
        }
        
        public static bool ImportSkinFromZipStream2(Stream stream, out string skiNameFile)
        {
            // On every failure path inside this method the name stays empty and the result is
            // false.
            skiNameFile = "";
            bool bRes = false;
            if (stream != null)
            {
                try
                {
                    String strDestDir = g_SkinFolder;
                    if (!Directory.Exists(strDestDir))
                        Directory.CreateDirectory(strDestDir);

                    // leaveOpen is true, so disposing the archive does not close the caller's
                    // stream.
                    using (ZipArchive archive = new ZipArchive(stream, ZipArchiveMode.Read, true))
                    {
                        // The first entry whose extension is .progtvskin, in any letter case,
                        // names the skin, and its full path inside the archive is returned. An
                        // archive without such an entry is not extracted.
                        foreach (ZipArchiveEntry entry in archive.Entries)
                            if (Path.GetExtension(entry.FullName).ToLower() == ".progtvskin")
                            {
                                skiNameFile = entry.FullName;
                                bRes = true;
                                break;
                            }

                        // The whole archive, not only the skin file, goes into the skin folder,
                        // and the result is whatever ExtractZip reports.
                        if (bRes)
                            bRes = MyFileFunctions.ExtractZip(archive, strDestDir);
                    }
                }
                catch { bRes = false; }
            }
            return bRes;
        }

        public static bool ImportSkin(string srFile)
        {
            try
            {
                string strDestDir = g_SkinFolder;
                if (!Directory.Exists(strDestDir))
                    Directory.CreateDirectory(strDestDir);

                // The skin file keeps its name and replaces any existing copy.
                string strDestFile = Path.Combine(strDestDir, Path.GetFileName(srFile));
                File.Copy(srFile, strDestFile, true);

                // Resources live in a folder beside the skin file and named after it. For
                // C:\In\Blue.progtvskin the source is C:\In\Blue and the target is Skins\Blue.
                string strDir = Path.Combine(Path.GetDirectoryName(srFile), Path.GetFileNameWithoutExtension(srFile));
                string strDestDir2 = Path.Combine(strDestDir, Path.GetFileNameWithoutExtension(strDestFile));
                // The top-level files of an existing target folder are deleted first so stale
                // resources do not survive; its subfolders are left alone.
                if (Directory.Exists(strDestDir2))
                {
                    foreach (string file in Directory.GetFiles(strDestDir2))
                        File.Delete(file);
                }
                else
                    Directory.CreateDirectory(strDestDir2);

                // Only top-level files are copied. If the source folder is missing this throws and
                // the method returns false, even though the skin file has already been copied.
                foreach (string file in Directory.GetFiles(strDir))
                {
                    string strDestFile2 = Path.Combine(strDestDir2, Path.GetFileName(file));
                    File.Copy(file, strDestFile2, true);
                }
            }
            catch
            {
                return false;
            }

            return true;
        }
    }
}
