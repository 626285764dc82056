/*
 * Lists the short names of the files and subfolders of a folder path for file dialogs, reading
 * them through a NoPCL folder object. Files are never dropped by the extension mask, only ordered:
 * names whose extension matches the mask come first, and each group is sorted. When the path is
 * empty, the folder listing returns the root folders; when the path cannot be read, it also
 * returns the root folders and sets errorfolder.
 */
using CPC;
using static CPC.PlatformDepended;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using NoPCL;

namespace PriroRel.PopupDialogs.FileDialogs
{
    public class FileDialogsHelper
    {
        public string[] GetFilesInCurrentFolder(string currentFolder, string extmask)
        {
            // Stays empty when the path is empty, when the folder lookup yields null, or when any
            // exception is swallowed below.
            string[] arf = new string[0];
            if (!String.IsNullOrEmpty(currentFolder))
            {
                try
                {
                    PclFolder fb = NoPCL.API.Owner.Folder_FromPath(currentFolder);
                    if (fb != null)
                    {
                        // The mask is applied afterwards by MySortFiles, so every file is fetched
                        // here.
                        string[] af = fb.GetShortFileNames("*.*");
                        if ( af != null )
                            arf = MySortFiles(af, extmask);
                    }
                }
                catch { }
            }
            return arf;
        }

        public string[] GetFoldersInCurrentFolder(string currentFolder, out bool errorfolder)
        {
            // An empty path returns the roots with errorfolder still false, since that case is not
            // an error.
            errorfolder = false;
            if (String.IsNullOrEmpty(currentFolder))
                return FileSystem.GetRootFolders();

            PclFolder fb = (currentFolder == "") ? null : NoPCL.API.Owner.Folder_FromPath(currentFolder);
            string[] dirs = null;

            try
            {
                // A missing folder or a null listing is treated like a failure: it gets the roots
                // and sets errorfolder.
                dirs = (fb == null) ? null : (fb.GetDirectoriesShortNames());
                if (dirs != null)
                    Array.Sort(dirs);
                else
                {
                    dirs = FileSystem.GetRootFolders();
                    errorfolder = true;
                }
            }
            catch (Exception exx)
            {
                try
                {
                    // On failure, a path starting with '/' is retried through Directory with the
                    // slash removed. Any other path, or a failed retry, falls back to the drive
                    // roots and sets errorfolder.
                    if ( !String.IsNullOrEmpty(currentFolder) && currentFolder[0] == '/')
                    {
                        dirs = Directory.GetDirectories(currentFolder.Substring(1));
                        if (dirs != null)
                            Array.Sort(dirs);
                        else
                        {
                            dirs = FileSystem.GetRootFolders();
                            errorfolder = true;
                        }
                    }
                }
                catch { }

                if (dirs == null)
                {
                    dirs = FileSystem.GetRootFolders();
                    errorfolder = true;
                }

                // The error is logged even when the slash-stripped retry succeeded.
                UILog.Log("Error! GetDirectories ex: "+currentFolder+" - "+exx.ToString());

            }
            return dirs;
        }

        private string[] MySortFiles(string[] files, string extList)
        {
            // A wildcard mask returns the names as given, unsorted.
            if (extList == "*" || extList == "*.*")
            {
                return files;
            }

            List<string> filelist = new List<string>();
            List<string> otherFiles = new List<string>();

            if (extList != null)
                extList = extList.ToLower();

            if (String.IsNullOrEmpty(extList))
                filelist.AddRange(files);
            else
            {
                foreach (string f in files)
                {
                    string ext = Path.GetExtension(f).ToLower();
                    // The extension without its dot is searched as a substring of the lowercased
                    // mask. For example, with the mask "txt;log" and the files b.log, a.jpg and
                    // c.txt, the result is b.log, c.txt, a.jpg. A name with no extension has
                    // length 0 here, so it goes to otherFiles.
                    if (ext.Length > 1 && extList.IndexOf(ext.Substring(1)) >= 0)
                    {
                        filelist.Add(f);
                    }
                    else
                    {
                        otherFiles.Add(f);
                    }
                }
            }

            filelist.Sort();
            otherFiles.Sort();

            filelist.AddRange(otherFiles);
            return filelist.ToArray();
        }
    }
}
