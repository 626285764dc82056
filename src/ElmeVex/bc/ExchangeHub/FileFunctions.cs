/*
 * Replaces a file on disk with a copy carried inside a zip archive, and provides small file-system
 * helpers for that. updateFile first calls ProcessUnZip to extract the archive into a temporary
 * folder. ProcessUnZip picks the encoding for entry names, then asks EntriesStayInFolder to
 * confirm that no entry would land outside that folder before it extracts anything. updateFile
 * then parks the current file under an _old suffix, moves the extracted file into its place,
 * stamps its write time and deletes the parked copy.
 */
using System;
using System.IO;
using Ionic.Zip;
using System.Text;

namespace ElmeVex.bc.ExchangeHub

{
    class FileFunctions
    {
        /// <summary>
        /// Removes attributes Read Only for files and subdirectories in folder
        /// </summary>
        /// <param name="dirInfo"></param>
        internal static void ClearReadOnlyAttributes(DirectoryInfo dirInfo)
        {
            // Only file attributes are changed; the directories themselves keep their own
            // attributes, and each subdirectory is handled by the recursive call below.
            foreach (FileInfo fileInfo in dirInfo.GetFiles())
            {
                // Masking with the complement clears just the ReadOnly bit and keeps every other
                // attribute, e.g. ReadOnly|Archive becomes Archive.
                fileInfo.Attributes = fileInfo.Attributes & ~FileAttributes.ReadOnly;
            }

            foreach (DirectoryInfo dir in dirInfo.GetDirectories())
            {
                ClearReadOnlyAttributes(dir);
            }
        }
        /// <summary>
        /// Removes attributs "read only" for file
        /// </summary>
        /// <param name="fname"></param>
        private static void ClearReadOnlyAttributesOfFile(string fname)
        {
            // Same masking as in ClearReadOnlyAttributes, applied to one file before updateFile
            // renames it.
            File.SetAttributes(fname, File.GetAttributes(fname) & ~FileAttributes.ReadOnly);
        }

        /// <summary>
        /// Check if name is a path on local file system
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        internal static bool IsLocalFile(string name)
        {
            return ((name.Length < 7) || (name.IndexOf(@"://") < 0));
        }

        /// <summary>
        /// Updates file in directory by file in TempDirectory
        /// </summary>
        /// <param name="tmp_name"></param>
        /// <param name="dest_file"></param>
        /// <param name="time"></param>
        /// <returns></returns>
        internal static bool updateFile(string tmp_name, string dest_file, DateTime time, string TempDirectory)
        {
            // Records whether the current file was parked under the _old name, so the catch block
            // only tries to restore a file this call moved.
            bool renamedOld = false;
            try
            {
                // tmp_name is the archive; when extraction fails or is refused, false is returned
                // and the destination is left untouched.
                if (ProcessUnZip(tmp_name, TempDirectory))
                {
                    if (File.Exists(dest_file))
                    {
                        ClearReadOnlyAttributesOfFile(dest_file);
                        File.Move(dest_file, dest_file + (@"_old"));
                        renamedOld = true;
                    }
                    // The archive must hold an entry at its root whose name matches the
                    // destination file name, e.g. dest_file D:\app\data.pdt with TempDirectory
                    // C:\T moves C:\T\data.pdt; if that file is missing the move throws and the
                    // catch puts the old file back.
                    File.Move(TempDirectory + (@"\") + Path.GetFileName(dest_file), dest_file);
                    // The caller's timestamp replaces the extraction time, so the file carries the
                    // time supplied for this update.
                    File.SetLastWriteTime(dest_file, time);
                    if (File.Exists(dest_file + "_old"))
                    {
                        // The parked copy is removed only after the new file is in place.
                        File.Delete(dest_file + "_old");
                    }
                    return true;
                }
            }
            catch
            {
                // Put the original file back if the new one did not take its place.
                if (renamedOld && !File.Exists(dest_file) && File.Exists(dest_file + "_old"))
                {
                    try
                    {
                        File.Move(dest_file + "_old", dest_file);
                    }
                    catch { }
                }
            }
            return false;
        }
        /// <summary>
        /// Unzips zipped file into folder
        /// </summary>
        /// <param name="zipFileName"></param>
        /// <param name="unzipFolder"></param>
        /// <returns></returns>
        internal static bool ProcessUnZip(string zipFileName, string unzipFolder)
        {
            try
            {
                ZipFile zip = null;

                bool needReZip = false;

                try
                {
                    // Entry names are first read with the code page 866 encoding, and this reading
                    // is kept only when the archive holds at least one .ndx and at least one .pdt
                    // entry.
                    Encoding currentEncoding = Encoding.GetEncoding(866);
                    zip = new ZipFile(currentEncoding);
                    zip.Initialize(zipFileName);
                    int countNDX = 0;
                    int countPDT = 0;
                    foreach (ZipEntry E in zip.Entries)
                    {
                        // ToLower makes the extension test case-insensitive, so DATA.PDT is
                        // counted too.
                        string fileExtention = System.IO.Path.GetExtension(E.FileName).ToLower();
                        if (fileExtention == ".ndx")
                        {
                            countNDX++;
                        }
                        if (fileExtention == ".pdt")
                        {
                            countPDT++;
                        }                        
                    }

                    needReZip = ((countNDX > 0) && (countPDT > 0));
                    if (!needReZip)
                    {
                        zip.Dispose();
                        // Any other archive is reopened with the library's default name encoding.
                        zip = new ZipFile(zipFileName);
                    }
                }
                catch
                {
                    // If opening with code page 866 throws, the archive is opened again with the
                    // default encoding; an exception from this second attempt reaches the outer
                    // catch and yields false.
                    zip = new ZipFile(zipFileName);
                }

                // Nothing is written unless every entry passes the check.
                if (!EntriesStayInFolder(zip, unzipFolder))
                {
                    zip.Dispose();
                    return false;
                }

                // Files already present in the folder are replaced without prompting.
                zip.ExtractAll(unzipFolder, ExtractExistingFileAction.OverwriteSilently);
                zip.Dispose();
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Checks that every entry of the archive resolves to a path inside the folder
        /// </summary>
        private static bool EntriesStayInFolder(ZipFile zip, string unzipFolder)
        {
            // A null or empty folder means the current directory; the trailing separator added
            // below keeps a sibling such as C:\tmp2 from passing as inside C:\tmp.
            string baseFolder = Path.GetFullPath(String.IsNullOrEmpty(unzipFolder) ? "." : unzipFolder);
            if (!baseFolder.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                baseFolder += Path.DirectorySeparatorChar;
            }

            foreach (ZipEntry entry in zip.Entries)
            {
                // GetFullPath resolves .. segments, so with base C:\tmp\ an entry ..\x.txt becomes
                // C:\x.txt, fails the case-insensitive prefix test and rejects the whole archive.
                string target = Path.GetFullPath(Path.Combine(baseFolder, entry.FileName));
                if (!target.StartsWith(baseFolder, StringComparison.OrdinalIgnoreCase))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
