/*
 * Supplies the file and folder names a file dialog shows for a given folder. Files are listed by
 * short name, with those matching the extension mask placed first. Folders are sorted, and a
 * folder that cannot be listed falls back to the platform's root folders.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;

using CPC;

using NoPCL;

namespace PriroRel.PopupDialogs.FileDialogs
{
  public class FileDialogsHelper
  {
    public string[] GetFilesInCurrentFolder(string currentFolder, string extmask)
    {
      // Returns an empty array when the path is empty, the folder cannot be opened, or any step
      // throws.
      string[] arrFiles = new string[0];
      if (!string.IsNullOrEmpty(currentFolder))
        try
        {
          PclFolder folder = API.Owner.Folder_FromPath(currentFolder);
          if ((object) folder != null)
          {
            string[] fullpath = folder.GetShortFileNames("*.*");

            if (fullpath != null)
              arrFiles = this.MySortFiles(fullpath, extmask);
          }
        }
        catch
        {
        }
      return arrFiles;
    }

    public string[] GetFoldersInCurrentFolder(string currentFolder, out bool errorfolder)
    {
      errorfolder = false;

      // An empty path means the top level, shown as the platform's root folders.
      if (string.IsNullOrEmpty(currentFolder))
        return CPC.PlatformDepended.FileSystem.GetRootFolders();

      PclFolder folder = currentFolder == "" ? (PclFolder) null : API.Owner.Folder_FromPath(currentFolder);

      string[] arrDirs = (string[]) null;

      try
      {
        arrDirs = (object) folder == null ? (string[]) null : folder.GetDirectoriesShortNames();

        // A folder that yields no listing is reported through errorfolder and replaced by the root
        // folders.
        if(arrDirs != null)
          Array.Sort(arrDirs);
        else
        {
          arrDirs = CPC.PlatformDepended.FileSystem.GetRootFolders();
          errorfolder = true;
        }
      }
      catch(Exception ex)
      {
        try
        {
          // After an exception, a path starting with '/' is retried through System.IO without that
          // slash; those results are full paths rather than short names. Otherwise, or if the
          // retry fails, the result is null, and the original error is logged either way.
          if(!string.IsNullOrEmpty(currentFolder) && currentFolder[0] == '/')
          {
            arrDirs = System.IO.Directory.GetDirectories(currentFolder.Substring(1));
            if(arrDirs != null)
              Array.Sort(arrDirs);
            else
            {
              arrDirs = CPC.PlatformDepended.FileSystem.GetRootFolders();
              errorfolder = true;
            }
          }
        }
        catch
        {
        }

        UILog.Log("Error! GetDirectories ex: " + currentFolder + " - " + ex.ToString());
      }

      return arrDirs;
    }

    private string[] MySortFiles(string[] files, string extList)
    {
      // A wildcard mask returns the names in their original order.
      if(extList == "*" || extList == "*.*")
        return files;

      List<string> textFilesList = new List<string>();
      List<string> files2 = new List<string>();

      extList = extList.ToLower();

      if(string.IsNullOrEmpty(extList))
        textFilesList.AddRange((IEnumerable<string>) files);
      else
      {
        foreach(string str in files)
        {
          string extension = Path.GetExtension(str).ToString().ToLower();
          // Matching is a substring test against the lower-cased mask. With 'm3u;pls', the file
          // 'a.M3U' gives 'm3u', which is found, so it goes into the first group. Names without an
          // extension go into the second group.
          if(extension.Length > 1 && extList.IndexOf(extension.Substring(1)) >= 0)
            textFilesList.Add(str);
          else
            files2.Add(str);
        }
      }

      // Each group is sorted on its own and matches come first; an empty mask puts all files into
      // one sorted group.
      textFilesList.Sort();
      files2.Sort();
      textFilesList.AddRange((IEnumerable<string>) files2);

      return textFilesList.ToArray();
    }
  }
}
