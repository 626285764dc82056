/*
 * Installs downloaded update files with the DotNetZip (Ionic.Zip) library: clearing read-only
 * attributes, telling local paths from URLs, replacing one file with the single entry of an
 * archive, and extracting a whole archive into a folder. updateFile2 renames the existing file to
 * a "_old" copy before writing the new one, so its catch block can put the old file back. Results
 * are logged to TaskManager's log and returned as a bool instead of being thrown.
 */
using System;
using System.Text;
using System.IO;
using System.Windows.Forms;

namespace ElmeVex.ExchangeHub
{
    class FileFunctions
    {
        /// <summary>
        /// Goes depth-first, clearing the flag on this directory's files before moving into each
        /// subdirectory. The attributes of the directories themselves are left unchanged.
        /// </summary>
        internal static void ClearReadOnlyAttributes(DirectoryInfo dirInfo)
        {
            foreach (FileInfo file in dirInfo.GetFiles())
            {
                file.Attributes &= ~FileAttributes.ReadOnly;            // clear attribute
            }

            foreach (DirectoryInfo subDir in dirInfo.GetDirectories())
            {
                ClearReadOnlyAttributes(subDir);                        // clear read only attributes of all subdirs
            }
        }
        /// <summary>
        /// The read-only flag moves with the file when it is renamed, and File.Delete throws on a
        /// read-only file, so clearing it here lets the "_old" copy be deleted later.
        /// </summary>
        static void ClearReadOnlyAttributesOfFile(string fname)
        {
            File.SetAttributes(fname, File.GetAttributes(fname) & ~FileAttributes.ReadOnly);
        }

        internal static bool IsLocalFile(string name)
        {
            return name.Length < 7 || name.IndexOf("://") < 0;
        }


        /// <summary>
        /// using DotNetZip library
        /// </summary>
        internal static bool updateFile2(string tmp_name, string dest_file, DateTime time)
        {
            bool r = false;
            bool moved = false;
            Ionic.Zip.ZipFile zip = null;

            try
            {
                zip = new Ionic.Zip.ZipFile(tmp_name);
                zip.ExtractExistingFile = Ionic.Zip.ExtractExistingFileAction.OverwriteSilently;
                // Only an archive with exactly one entry is accepted, because that entry is
                // written straight into dest_file whatever its own name is.
                if (zip.Entries.Count == 1)
                {
                    if (File.Exists(dest_file))
                    {
                        ClearReadOnlyAttributesOfFile(dest_file);
                        // The rename lets FileMode.CreateNew below succeed. If a "_old" file
                        // already exists, Move throws while moved is still false, so the catch
                        // leaves both files alone.
                        File.Move(dest_file, dest_file + "_old");
                        moved = true;
                    }
                    bool b = false;
                    using (FileStream fs = new FileStream(dest_file, FileMode.CreateNew))
                    {
                        foreach (Ionic.Zip.ZipEntry e in zip.Entries)
                        {
                            // Only the first entry is written into the stream; b records that an
                            // extraction took place.
                            e.Extract(fs);
                            b= true;
                            break;
                        }
                    }
                    if (!b)
                    {
                        File.Move(dest_file + "_old", dest_file);
                        TaskManager._m.m_Log.WriteLine("zip extract error");
                    }
                    else
                    {
                        if (File.Exists(dest_file + "_old"))
                        {
                            File.Delete(dest_file + "_old");
                        }
                        // The new file gets the caller's time as its last-write time instead of
                        // the time of extraction.
                        File.SetLastWriteTime(dest_file, time);
                        TaskManager._m.m_Log.WriteLine("Updated file :" + dest_file);
                        r = true;
                    }
                }
                else
                    TaskManager._m.m_Log.WriteLine("zip not correct");
            }
            catch
            {
                TaskManager._m.m_Log.WriteLine("Update file error! " + dest_file);
                // The restore runs only when this call did the rename. A partly written dest_file
                // is deleted first, because File.Move will not overwrite an existing file.
                if (moved && File.Exists(dest_file + "_old"))
                {
                    try
                    {
                        if (File.Exists(dest_file))
                            File.Delete(dest_file);
                        File.Move(dest_file + "_old", dest_file);
                    }
                    catch
                    {
                    }
                }
            }
            finally
            {
                if (zip != null)
                    zip.Dispose();
            }
            return r;
        }

        internal static bool ProcessUnZip(string zipFileName, string unzipFolder)
        {
            try
            {
                Ionic.Zip.ZipFile zf=null;
                bool fixedEncoding = false;
                try
                {
                    // The archive is first opened with code page 866 for entry names. If that
                    // encoding is unavailable or the open fails, the catch below reopens the
                    // archive with the library's default settings.
                    System.Text.Encoding enc = System.Text.Encoding.GetEncoding(866);  // 866 - DOS encoding
                    zf = new Ionic.Zip.ZipFile(enc);
                    zf.Initialize(zipFileName);
                    int cntNdx = 0, cntPdt = 0;
                    foreach (Ionic.Zip.ZipEntry e in zf.Entries)
                    {
                        string ext = Path.GetExtension(e.FileName).ToLower();
                        if (ext == ".ndx")
                            cntNdx++;
                        if (ext == ".pdt")
                            cntPdt++;
                    }
                    // Code page 866 is kept only when the archive holds at least one ".ndx" and at
                    // least one ".pdt" entry; otherwise the archive is reopened with the default
                    // name encoding.
                    fixedEncoding = cntNdx > 0 && cntPdt > 0;
                    if (!fixedEncoding)
                    {
                        zf.Dispose();
                        zf = new Ionic.Zip.ZipFile(zipFileName);
                    }
                }
                catch
                {
                    zf = new Ionic.Zip.ZipFile(zipFileName);
                }

                // Existing files in unzipFolder are overwritten. Any failure, including one while
                // opening the archive, makes the method return false.
                zf.ExtractAll(unzipFolder, Ionic.Zip.ExtractExistingFileAction.OverwriteSilently);
                zf.Dispose();
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

    }
}
