/*
 * Replaces a destination file with the single entry of a zip archive, and unpacks an archive into
 * a folder. updateFile2 moves any existing destination aside under an "_old" name and streams the
 * entry in through ZipArchiveEntryToStream. It then deletes the aside copy on success, or moves it
 * back on failure. UnZipJtv first reads entry names with code page 866 and keeps that reading only
 * if the archive then shows both .ndx and .pdt entries; otherwise it reopens with default name
 * decoding before calling MyFileFunctions.ExtractZip.
 */
#pragma warning disable CS1717
namespace ExchangeHub
{
    using NoPCL;
    using System;
    using System.IO;
    using System.IO.Compression;
    using System.Text;
    using Tools;

    internal class FileFunctions
    {
        /// <summary>
        /// Writes the decompressed entry at outStream's current position and leaves outStream open
        /// and not rewound, so the caller owns and closes it.
        /// </summary>
        public static void ZipArchiveEntryToStream(ZipArchiveEntry en, Stream outStream)
        {
            using (var stream = en.Open()) {
                stream.CopyTo(outStream);
            }
        }

        /// <summary>
        /// Returns true only when the archive has exactly one entry and it was written to
        /// dest_file; every other outcome logs a line and returns false.
        /// </summary>
        internal static bool updateFile2(PclFile tmp_file, PclFile dest_file, System.DateTime time)
        {
            bool res = false;
            // Declared outside the using block so the catch handler can still reach the aside copy
            // if anything throws after the move.
            PclFile movedOld = null;
            try {
                // The destination folder is created first, because the aside copy and the new file
                // both go into it.
                string dir = Path.GetDirectoryName(dest_file.GetLongFileName());
                if (!Directory.Exists(dir)) {
                    Directory.CreateDirectory(dir);
                }

                using (ZipArchive archive = ZipFile.OpenRead(tmp_file.GetLongFileName())) {

                    // Archives with zero or several entries are rejected before the destination is
                    // touched.
                    if (archive.Entries.Count == 1) {

                        PclFile oldFile = null;
                        if (dest_file.IsExists()) {
                            // Read-only attributes are cleared before the move; the aside copy
                            // sits in the same folder, named by GetShortFileName2 with "_old"
                            // appended.
                            dest_file.ClearReadOnlyAttributes();
                            oldFile = dest_file.OpenOtherFileInSameFolder(dest_file.GetShortFileName2() + "_old");
                            dest_file.MoveTo(oldFile);
                            movedOld = oldFile;
                        }

                        bool written = false;


                        using (var new_file_stream = dest_file.OpenOrCreateStreamForWrite()) {

                            // Only the first entry is copied; written records that the copy
                            // finished without throwing.
                            foreach (ZipArchiveEntry en in archive.Entries) {
                                ZipArchiveEntryToStream(en, new_file_stream);
                                written = true;
                                break;
                            }
                        }
                        // Called once the write stream is disposed, before the aside copy is
                        // deleted or the timestamp set.
                        dest_file.AfterCloseLastStream();


                        // If no entry was written, the aside copy goes back to its original name.
                        if (!written) {
                            if (oldFile != null) {
                                oldFile.MoveTo(dest_file);
                            }

                            TaskManager._m.m_Log.WriteLine("zip extract error");
                        } else {

                            if (oldFile != null && oldFile.IsExists()) {
                                oldFile.DeleteFile();
                            }

                            // meldatra.exe проверяет точную дату файла
                            if (CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.Windows_MeldaTra) {
                                try {
                                    // A failure to set the timestamp is swallowed, so the update
                                    // still counts as successful.
                                    File.SetLastWriteTime(dest_file.GetLongFileName(), time);
                                } catch {
                                }
                            }

                            TaskManager._m.m_Log.WriteLine("Updated file :" + dest_file.GetLongFileName());
                            res = true;
                        }

                    } else {
                        TaskManager._m.m_Log.WriteLine("zip not correct");
                    }
                }

            } catch (Exception ex) {
                // An exception after the move to "_old" puts that copy back in place.
                TaskManager._m.m_Log.WriteLine("Update file error! " + dest_file.GetLongFileName() + " - " + ex.ToString());
                if (movedOld != null && movedOld.IsExists()) {
                    // A failing restore is ignored and the method still returns false.
                    try {
                        movedOld.MoveTo(dest_file);
                    } catch {
                    }
                }
            }
            return (res);
        }



        /// <summary>
        /// Unpack jtv.zip file into destination folder.
        /// </summary>
        /// <param name="zipFileName">Name of unzipping jtv.zip file</param>
        /// <param name="unzipFolder">Folder pathname of destination</param>
        /// <returns>True if success</returns>
        internal static bool UnZipJtv(string zipFileName, string unzipFolder)
        {
            try {
                ZipArchive unzippedItems = null;
                try {
                    // The names of .NDX and .ndx entries both count, because the extension is
                    // lowercased before comparison.
                    Encoding enc = Encodings.GetEncoding(866);
                    unzippedItems = ZipFile.Open(zipFileName, ZipArchiveMode.Read, enc);
                    int ndx_count = 0, pdt_count = 0;
                    foreach (ZipArchiveEntry en in unzippedItems.Entries) {
                        string ext = CfgString.ToLower(Path.GetExtension(en.Name));
                        if (ext == ".ndx") {
                            ndx_count++;
                        }

                        if (ext == ".pdt") {
                            pdt_count++;
                        }
                    }

                    // Example: entries a.ndx and a.pdt keep the 866 reading; an archive holding
                    // only .ndx entries is reopened with default decoding.
                    if (!((ndx_count > 0) && (pdt_count > 0))) {
                        unzippedItems.Dispose();
                        unzippedItems = ZipFile.OpenRead(zipFileName);
                    }
                } catch {
                    // Any exception in the 866 attempt falls back to default decoding; if this
                    // reopen throws too, the outer catch returns false.
                    unzippedItems = ZipFile.OpenRead(zipFileName);
                }

                // Errors during extraction reach the outer catch, which makes the method return
                // false.
                MyFileFunctions.ExtractZip(unzippedItems, unzipFolder);
                unzippedItems.Dispose();
            } catch (Exception) {
                return false;
            }
            return true;
        }

    }
}
