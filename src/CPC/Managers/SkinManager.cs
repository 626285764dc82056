/*
 * Finds the skin folders for the current platform, lists the skins found there by reading a
 * caption line from each .progtvskin file, and imports skins from a zip stream, a zip file or a
 * loose skin file with its folder. The value of g_SkinFolder is cached in g___SkinFolder. It is
 * both the import target and the second folder read when listing, so a skin there overrides an
 * installed skin with the same file name. Listing and import errors are swallowed, and the import
 * methods report failure by returning false.
 */
using System.Collections.Generic;
using Tools;
using CPC.Customization;

namespace CPC.Managers
{
    public class SkinManager
    {
        /// <summary>
        /// The path is cached after the first non-empty result. On a platform that is not in the
        /// switch it stays empty, so every read re-runs the switch and returns the empty value.
        /// </summary>
        public static string g_SkinFolder
        {
            get
            {
                if (string.IsNullOrEmpty(g___SkinFolder))
                {
                    switch (CPC.Customization.GlobalCPC.CpcPlatform)
                    {
                        case ECpcPlatform.Linux_PC:
                        case ECpcPlatform.AndroidX86MC:
                        case ECpcPlatform.Microsoft_MediaCenter:
                        case ECpcPlatform.Android_Junior:
                            g___SkinFolder = Tools.MyFolders.GetDataPath().OpenDirInfo("Skins").GetPath();
                            break;
                        case ECpcPlatform.Windows_PC:
                            g___SkinFolder = Tools.MyFolders.GetDataPath().OpenDirInfo("Skins").GetPath();
                            break;
                        case ECpcPlatform.WebBrowser:
                        case ECpcPlatform.Android_MyTVOnline:
                            g___SkinFolder = Tools.MyFolders.GetDataPath().OpenDirInfo("Skins").GetPath();
                            break;

                        case ECpcPlatform.Android_ShareBox:
                        case ECpcPlatform.Android_Ks:
                            // These two platforms use the user's personal folder instead of the
                            // application data path.
                            g___SkinFolder = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "Skins");
                            break;
                    }
                }
                return g___SkinFolder;
            }
        }

        //то же самое что и выше, но папка части приложения
        public static string g_SkinFolderInstalled
        {
            // This value is not cached. It is null on every platform except Windows_PC and
            // Microsoft_MediaCenter, and ReadSkinsList treats null as nothing to read.
            get
            {
                switch (CPC.Customization.GlobalCPC.CpcPlatform)
                {
                    case ECpcPlatform.Windows_PC:
                    case ECpcPlatform.Microsoft_MediaCenter:
                        return Tools.MyFolders.GetApplicationPath().OpenDirInfo("Skins").GetPath();
                }
                return null;
            }
        }
        /// <summary>
        /// Keys are skin file names without a directory, and values are captions; the empty key
        /// with the localized "None" text is always present. The installed folder is read first and
        /// the data folder second, and ReadSkinsList assigns through the indexer, so for the same
        /// file name the data folder's caption wins. An exception stops further reading but keeps
        /// the entries already gathered.
        /// </summary>
        public static Dictionary<string, string> GetSkinsList()
        {
            Dictionary<string, string> list = new Dictionary<string, string>();
            list.Add("", Loc.g.GetString("None"));
            try
            {
                ReadSkinsList(g_SkinFolderInstalled, list);
                ReadSkinsList(g_SkinFolder, list);
            }
            catch
            {
            }
            return list;
        }

        /// <summary>
        /// Every line of the form key=value whose trimmed key is "#caption" sets the entry for that
        /// file. For example, " #caption = Dark " gives the caption "Dark". The check n &gt; 0
        /// needs at least one character before '='. If a file has several caption lines, the last
        /// one wins. A file with no caption line is not added, and an unreadable file is skipped.
        /// </summary>
        public static void ReadSkinsList(string folder, Dictionary<string, string> list)
        {
            if (!string.IsNullOrEmpty(folder))
                if (System.IO.Directory.Exists(folder))
                {
                    foreach (string f in System.IO.Directory.GetFiles(folder, "*.progtvskin"))
                    {
                        try
                        {
                            string[] ss = System.IO.File.ReadAllLines(f);
                            foreach (string s in ss)
                            {
                                int n = s.IndexOf('=');
                                if (n > 0)
                                {
                                    if (s.Substring(0, n).Trim() == "#caption")
                                    {
                                        list[System.IO.Path.GetFileName(f)] = s.Substring(n + 1).Trim();
                                    }
                                }
                            }
                        }
                        catch { }
                    }
                }
        }

        /// <summary>
        /// When a stream is given, srZipFile is ignored. Otherwise the file is opened, passed to
        /// the stream import and disposed afterwards. A failure to open is logged and returns false
        /// with a null name.
        /// </summary>
        public static bool ImportSkinFromZipStream(System.IO.Stream paramStream, string srZipFile, out string skinNameFile)
        {
            if (paramStream != null)
            {
                //импорт из потока
                return ImportSkinFromZipStream2(paramStream, out skinNameFile);
            }
            //импорт из файла
            try
            {
                using (System.IO.FileStream fileStr = new System.IO.FileStream(srZipFile, System.IO.FileMode.Open))
                {
                    return ImportSkinFromZipStream2(fileStr, out skinNameFile);
                }
            }
            catch (System.Exception e)
            {
                UILog.Log(e.ToString());
                skinNameFile = null;
                return false;
            }
        }

        /// <summary>
        /// The archive is opened with leaveOpen set to true, so the caller still owns and disposes
        /// the stream. The first entry whose lowercased extension is .progtvskin supplies
        /// skinNameFile, which is its full path inside the archive. Only then is the whole archive
        /// extracted into the skin folder, and the result is whatever ExtractZip returns. With no
        /// such entry the method returns false and the name stays empty.
        /// </summary>
        public static bool ImportSkinFromZipStream2(System.IO.Stream stream, out string skinNameFile)
        {
            skinNameFile = "";
            bool res = false;
            if (stream != null)
            {
                try
                {
                    string skinStrPath = g_SkinFolder;

                    if (!System.IO.Directory.Exists(skinStrPath))
                    {
                        System.IO.Directory.CreateDirectory(skinStrPath);
                    }

                    using (System.IO.Compression.ZipArchive zipArch = new System.IO.Compression.ZipArchive(stream, System.IO.Compression.ZipArchiveMode.Read, true))
                    {
                        foreach (System.IO.Compression.ZipArchiveEntry entry in zipArch.Entries)
                        {

                            string fileExt = System.IO.Path.GetExtension(entry.FullName).ToLower();
                            if (fileExt == ".progtvskin")
                            {
                                skinNameFile = entry.FullName;
                                res = true;
                                break;
                            }
                        }
                        if (res)
                            res = Tools.MyFileFunctions.ExtractZip(zipArch, skinStrPath);
                    }


                }
                catch { res = false; }
            }
            return res;

        }

        /// <summary>
        /// This public static flag is neither read nor written by the methods of this class.
        /// </summary>
        public static bool g_bSkinMode = false;

        /// <summary>
        /// Copies the skin file into the skin folder, overwriting any file of the same name, then
        /// copies the folder that sits beside it and shares its base name. For example,
        /// a\Blue.progtvskin goes to &lt;skins&gt;\Blue.progtvskin, and the files of a\Blue go to
        /// &lt;skins&gt;\Blue. Top-level files already in the target folder are deleted first;
        /// subfolders are neither cleared nor copied. If the source folder is missing, the method
        /// returns false after the skin file has already been copied.
        /// </summary>
        public static bool ImportSkin(string srFile)
        {
            try
            {
                string newFolder = g_SkinFolder;

                if (!System.IO.Directory.Exists(newFolder))
                {
                    System.IO.Directory.CreateDirectory(newFolder);
                }

                string srDstPath = System.IO.Path.Combine(newFolder, System.IO.Path.GetFileName(srFile));
                System.IO.File.Copy(srFile, srDstPath, true);

                string srDir = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(srFile), System.IO.Path.GetFileNameWithoutExtension(srFile));

                string newName = System.IO.Path.Combine(newFolder, System.IO.Path.GetFileNameWithoutExtension(srDstPath));
                if (System.IO.Directory.Exists(newName))
                {
                    foreach (string s in System.IO.Directory.GetFiles(newName))
                    {
                        System.IO.File.Delete(s);
                    }
                }
                else
                    System.IO.Directory.CreateDirectory(newName);

                foreach (string s in System.IO.Directory.GetFiles(srDir))
                {
                    string srImgFilePath = System.IO.Path.Combine(newName, System.IO.Path.GetFileName(s));
                    System.IO.File.Copy(s, srImgFilePath, true);
                }
            }
            catch { return false; }
            return true;
        }

       
        /// <summary>
        /// An empty value means the folder has not been resolved yet.
        /// </summary>
        private static string g___SkinFolder = "";
    }
}
