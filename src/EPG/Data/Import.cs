/*
 * Works out whether an EPG source is a zip archive, a gzip stream, plain XMLTV or a JTV pair, and
 * hands it to the matching reader. The type comes from magic bytes first, then the file extension,
 * then a search for an XML declaration. ReadEpgFile is the entry point. It opens and later
 * disposes the streams it creates itself and leaves a caller-supplied stream open. The static
 * m_LastXmlInfo is cleared at the start of each ReadEpgFile call, so it only reflects the current
 * import.
 */
using System;
using NoPCL;
using ExchangeHub;
using System.Text;
using Tools;
using System.IO.Compression;
using System.IO;

namespace EPG.Data
{
    public class Import
    {
        /// <summary>
        /// Holds the XmlInfo from the latest plain-XMLTV or zip-entry parse. It stays null after a
        /// gzip or JTV import, or when parsing never ran.
        /// </summary>
        public static XmlInfo m_LastXmlInfo = null;
        /// <summary> the options' switch for XmlReader parsing; XMLTV is always read with XmlReader here </summary>
        public static bool bUseXmlReaderAlways = true;

        enum EType
        {
            Unknow,
            GZ,
            Zip,
            xmltv,
            jtv
        }

        /// <summary>
        /// Needs a seekable stream. Magic bytes win over the name, so a gzip file named guide.xml
        /// still returns GZ. The ".gz" extension only matters when the magic bytes are absent.
        /// </summary>
        static EType DetectType(Stream reader, string fname)
        {
            byte[] buf = new byte[100];
            // Rewinds both before and after the peek, so the chosen reader starts at byte 0.
            reader.Position = 0;
            reader.Read(buf, 0, 20);
            reader.Position = 0;

            // Zip local-header signature "PK\x03\x04".
            if ((buf[0] == 0x50) && (buf[1] == 0x4B) && (buf[2] == 0x03) && (buf[3] == 0x04))
            {
                return EType.Zip;
            }
            // Gzip signature: the two magic bytes plus the deflate method byte.
            if ((buf[0] == 0x1F) && (buf[1] == 0x8B) && (buf[2] == 0x08))
            {
                return EType.GZ;
            }

            if (fname != null)
            {
                // Extensions are compared against lower-case literals, so the name is lowered
                // first.
                String ext = CfgString.ToLower(Path.GetExtension(fname));
                if (ext == ".ndx" || ext == ".pdt")
                {
                    return EType.jtv;
                }
                if ((ext == ".xml") || (ext == ".xmltv"))
                {
                    return EType.xmltv;
                }
                if (ext == ".gz")
                {
                    return EType.GZ;
                }
            }

            // Only 20 bytes were read, so "<?xml" must start within them. A 3-byte UTF-8 BOM still
            // leaves room.
            String s = System.Text.Encoding.UTF8.GetString(buf);
            s = CfgString.ToLower(s);
            if (s.IndexOf("<?xml") >= 0)
            {
                return EType.xmltv;
            }
            return EType.Unknow;
        }

        /// <summary>
        /// Reads from file when stream is null. url is used only as the detection name when file is
        /// null. Returns null on a too-small file, an unknown type or any exception. error is
        /// filled only by the gzip, JTV and zip readers.
        /// </summary>
        static public ImportEpgChannelsList ReadEpgFile(PclFile file, Stream stream, String url,
            IProgressDisplay pd, ref String error, ImportEpgChannelsList importList)
        {
            m_LastXmlInfo = null;
            ImportEpgChannelsList list = null;
            Stream stream2 = null;
            Stream ReadStream = null;
            try
            {
                ReadStream = stream;
                if (ReadStream == null)
                {
                    // stream2 keeps the raw file stream so the finally block can dispose it and
                    // call AfterCloseLastStream.
                    stream2 = file.OpenExistsStreamForRead();
                    ReadStream = new BufferedStream(stream2);
                }

                // Applies only to files opened here; anything under 100 bytes is rejected before
                // detection.
                if (stream == null && ReadStream.Length < 100)
                {
                    TaskManager._m.m_Log.WriteLine("Error! ReaderEpg Size too small ");
                    return null;
                }

                EType fileType = DetectType(ReadStream, file == null ? url : file.GetShortFileName2());

                // GetTotalMemory(true) collects first, giving a settled baseline. The logged delta
                // is shifted by 20 bits, so 52,428,800 bytes shows as 50 MB. It can be negative.
                long beforeMemLoad = System.GC.GetTotalMemory(true);
                switch (fileType)
                {
                    case EType.xmltv:
                        {
                            XmlTVImport xmlTVImport = new XmlTVImport(pd);
                            list = xmlTVImport.ReadXmlFile(ReadStream, importList);
                            m_LastXmlInfo = xmlTVImport.m_LastXmlInfo;
                            break;
                        }

                    case EType.GZ:
                        {
                            list = ReadGzXmlTv(ReadStream, pd, ref error, importList);
                            break;
                        }
                    case EType.jtv:
                        {
                            // The JTV reader works from the directory of the file rather than this
                            // stream, so the stream is closed first. The directory name gets a
                            // trailing separator.
                            ReadStream.Close();
                            String dirName = Path.GetDirectoryName(file.GetLongFileName()) + Path.DirectorySeparatorChar;
                            list = JtvImport.ReadJTV(dirName, pd, ref error);
                            break;
                        }
                    case EType.Zip:
                        {
                            // A zip from a file is reopened by path in ReadFromZip, so the
                            // buffered stream is closed here. A caller's stream is reused as is.
                            if (stream == null)
                            {
                                ReadStream.Close();
                            }
                            list = ReadFromZip(file, stream, pd, ref error, importList);
                            break;
                        }
                }

                System.GC.Collect();
                long afterMemLoad = System.GC.GetTotalMemory(false);
                TaskManager._m.m_Log.WriteLine("Import add mem (MB) :" + ((afterMemLoad - beforeMemLoad) >> 20).ToString());
            }
            catch (Exception exc)
            {
                TaskManager._m.m_Log.WriteLine("Error! ReaderEpg Crash " + exc.Message);
                return null;
            }
            finally
            {
                // Only streams opened in this method are disposed. Streams already closed in the
                // JTV or zip branch are disposed again, and any error is swallowed.
                if (ReadStream != null && ReadStream != stream)
                {
                    try
                    {
                        if (ReadStream != null)
                        {
                            ReadStream.Dispose();
                            ReadStream = null;
                        }
                    }
                    catch { }
                    try
                    {
                        if (stream2 != null)
                        {
                            stream2.Dispose();
                            file.AfterCloseLastStream();
                            stream2 = null;
                        }
                    }
                    catch { }
                }
            }

            return list;
        }

        /// <summary>
        /// Rewinds first because DetectType and the caller may have moved the position. The
        /// GZipStream leaves the underlying reader open when it closes.
        /// </summary>
        static ImportEpgChannelsList ReadGzXmlTv(Stream reader, IProgressDisplay pd, ref String error, ImportEpgChannelsList importList)
        {
            ImportEpgChannelsList list = null;
            reader.Position = 0;
            using (GZipStream gzip = new GZipStream(reader, CompressionMode.Decompress, true))
            {
                XmlTVImport xmlTVImport = new XmlTVImport(pd);
                // Unlike the other XMLTV paths, m_LastXmlInfo is not copied here.
                list = xmlTVImport.ReadXmlFile(gzip, importList);
            }
            return list;
        }

        /// <summary>
        /// Entries over 100000 bytes are extracted to a temporary file, and smaller ones to a
        /// MemoryStream. Either way the parser gets a stream at position 0, and progress is
        /// advanced once after extraction.
        /// </summary>
        static ImportEpgChannelsList ReadXmlTvFromZip(ZipArchiveEntry ent, IProgressDisplay pd, ImportEpgChannelsList importList)
        {
            XmlTVImport xmlTVImport = new XmlTVImport(pd);
            ImportEpgChannelsList list = null;
            if (ent.Length > 100000)
            {
                PclFile TempFile = NoPCL.API.Owner.File_GetTempFile();
                try
                {
                    using (Stream mem = TempFile.OpenOrCreateStreamForWrite())
                    {
                        ExchangeHub.FileFunctions.ZipArchiveEntryToStream(ent, mem);
                        mem.Position = 0;

                        if (pd != null)
                            pd.IProgressDisplay_Inc();

                        list = xmlTVImport.ReadXmlFile(mem, importList);
                        m_LastXmlInfo = xmlTVImport.m_LastXmlInfo;
                    }

                    // Failures in the large-entry path are only logged, so list stays null. The
                    // temporary file is then deleted whether or not parsing succeeded.
                    TempFile.AfterCloseLastStream();
                }
                catch (Exception e)
                {
                    TaskManager._m.m_Log.WriteLine("Error! ReadXmlTvFromZip/File" + e.Message);
                }

                try
                {
                    TempFile.DeleteFile();
                }
                catch { }
            }
            else
            {
                // The cast cannot overflow here because this branch only handles entries of at
                // most 100000 bytes. Exceptions in this branch reach ReadFromZip's catch.
                using (MemoryStream mem = new MemoryStream((int)ent.Length))
                {
                    ExchangeHub.FileFunctions.ZipArchiveEntryToStream(ent, mem);
                    mem.Position = 0;
                    if (pd != null)
                        pd.IProgressDisplay_Inc();

                    list = xmlTVImport.ReadXmlFile(mem, importList);
                    m_LastXmlInfo = xmlTVImport.m_LastXmlInfo;
                }
            }

            return list;
        }

        /// <summary>
        /// Builds a fresh directory under the system temp path, named with the current UTC time in
        /// binary form. Any existing directory with that name is deleted first. Returns null if
        /// creation fails, otherwise the path without a trailing separator.
        /// </summary>
        static String GetTempDirectory()
        {
            String pathTemp = Path.GetTempPath();
            if (pathTemp[pathTemp.Length - 1] != Path.DirectorySeparatorChar)
            {
                pathTemp += Path.DirectorySeparatorChar;
            }

            pathTemp += "ProgJTVExtractor" + DateTime.UtcNow.ToBinary().ToString();
            try
            {
                if (Directory.Exists(pathTemp))
                {
                    Directory.Delete(pathTemp, true);
                }
            }
            catch { }

            try
            {
                Directory.CreateDirectory(pathTemp);
            }
            catch
            {
                return null;
            }


            return pathTemp;
        }

        /// <summary>
        /// Opens the archive by path when stream is null, passing the Encodings.GetEncoding(866)
        /// result as the entry-name encoding. Otherwise it wraps the caller's stream and leaves
        /// that stream open. Returns null on an empty archive or an exception.
        /// </summary>
        static ImportEpgChannelsList ReadFromZip(PclFile zipFile, Stream stream, IProgressDisplay pd, ref String error, ImportEpgChannelsList importList)
        {
            try
            {
                Encoding enc = Encodings.GetEncoding(866);
                using (ZipArchive archive =
                        (stream == null) ? ZipFile.Open(zipFile.GetLongFileName(), ZipArchiveMode.Read, enc)
                                         : new ZipArchive(stream, ZipArchiveMode.Read, true)
                      )
                {
                    int ndxCount = 0, pdtCount = 0;
                    ZipArchiveEntry anyEnt = null;

                    // The first .xml or .xmltv entry returns at once. The loop stops as soon as
                    // both an .ndx and a .pdt have been seen. For [a.ndx, a.pdt, b.xml] it breaks
                    // at a.pdt, reads JTV and never reaches b.xml. For [readme.txt, guide.xml] it
                    // reads XMLTV.
                    foreach (ZipArchiveEntry entry in archive.Entries)
                    {
                        anyEnt = entry;
                        String ext = CfgString.ToLower(Path.GetExtension(entry.Name));
                        if (ext == ".ndx")
                        {
                            ndxCount++;
                        }
                        if (ext == ".pdt")
                        {
                            pdtCount++;
                        }

                        if (ext == ".xml" || ext == ".xmltv")
                        {
                            return ReadXmlTvFromZip(entry, pd, importList);
                        }

                        if (ndxCount > 0 && pdtCount > 0) { break; }
                    }

                    if (ndxCount > 0 && pdtCount > 0)
                    {
                        return JtvImport.ReadJTV(archive, pd, ref error);
                    }
                    else
                    if (anyEnt != null)
                    {
                        // With no JTV pair and no XML extension, the last entry visited is tried
                        // as XMLTV. For [data.bin] that is data.bin.
                        return ReadXmlTvFromZip(anyEnt, pd, importList);
                    }
                }
            }
            catch (Exception exc)
            {
                // The only place this path sets error; the log also includes the inner exception
                // when there is one.
                error = "Unzipping file error!";
                TaskManager._m.m_Log.WriteLine("Error! Crash in ReadFromZip. " + exc.Message + "\n" + ((exc.InnerException==null)?"":exc.InnerException.ToString()));
            }
            return null;
        }
    }
}
