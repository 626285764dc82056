/*
 * Reads JTV program guides, made of pairs of .ndx index files and .pdt text files, from a
 * directory or a zip archive into an ImportEpgChannelsList with one channel per pair. Both ReadJTV
 * overloads work the same way. They first pick one text encoding by sampling the longest title of
 * the first pair that yields a guess. They then decode every pair through RawReadJTVList into
 * EpgEvent lists and wrap each non-empty list in an ImportEpgChannel named after the file. The
 * path-based helpers only open FileStreams and delegate to the stream-based parsers, so both
 * sources share one binary layout. A failure in one pair is swallowed so the others still load,
 * while an outer failure sets the error text and returns the channels built so far.
 */
using System;
using NoPCL;
using BaseTypes;
using ExchangeHub;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using Tools;

namespace EPG.Data
{
    /// <summary>
    /// Stateless helper: all members are static, and the only shared output is the log, written
    /// through Log.
    /// </summary>
    class JtvImport
    {
        /// <summary>
        /// One archive pair that shares a base name, the entry name without its extension. It is
        /// added to the pair list only once both Ndx and Pdt are set.
        /// </summary>
        class FilePair
        {
            public ZipArchiveEntry Ndx;
            public ZipArchiveEntry Pdt;
            public String Name;
        }

        /// <summary>
        /// Prefixes every message with "JtvImport:" and writes nothing when logging is disabled, so
        /// callers can log freely.
        /// </summary>
        static void Log( String s ) 
        {
            if(TaskManager._m.m_Log.IsLogEnabled)
            TaskManager._m.m_Log.WriteLine( "JtvImport:" + s );  
        }

        /// <summary>
        /// Needs at least one file of each extension. These are not checked for matching names.
        /// </summary>
        public static bool IsGoodDirectory(String path)
        {
            try
            {
                return Directory.Exists(path) &&
                Directory.GetFiles(path, "*.ndx").Length > 0 &&
                Directory.GetFiles(path, "*.pdt").Length > 0;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Strips any folder and the extension, then turns underscores into spaces. For example,
        /// "tv/First_Channel.ndx" gives "First Channel".
        /// </summary>
        static String GetCaptionByName(String fname)
        {
            fname = Path.GetFileNameWithoutExtension(fname);
            return fname.Replace("_", " ");
        }

        /// <summary>
        /// Each .ndx file becomes one channel, numbered from 1 in file order. A file that fails or
        /// holds no entries is skipped silently and gets no number.
        /// </summary>
        public static ImportEpgChannelsList ReadJTV(string path, IProgressDisplay pd, ref String error)
        {
            ImportEpgChannelsList List = new ImportEpgChannelsList();
            try
            {
                String[] files = Directory.GetFiles(path, "*.ndx");
                if (files == null || files.Length == 0)
                {
                    return List;
                }

                // One progress step is reserved for encoding detection and one for each .ndx file,
                // so the bar reaches the end even when files are skipped.
                if (pd != null) pd.IProgressDisplay_Init(files.Length + 1);

                // 1251 is the fallback; the first pair that yields a detected encoding decides it
                // for all files.
                Encoding enc = Encodings.GetEncoding(1251);
                // Detection stops at the first file whose pair gives an answer. Files with a
                // missing partner or a large .pdt return null and are passed over.
                foreach (String fname in files)
                {
                    Encoding cand = DetectEncodingByLargesString(fname, enc);
                    if (cand != null)
                    {
                        enc = cand;
                        break;
                    }
                }

                if (pd != null) pd.IProgressDisplay_Inc();

                // The id rises only when a channel is actually added, so ids stay consecutive. For
                // example, with three files where the second is empty, the channels get 1 and 2.
                ulong TID = 1;
                foreach (String fname in files)
                {
                    // A broken file is skipped without logging, and the loop moves on to the next
                    // one.
                    try
                    {
                        List<EpgEvent> Src = RawReadJTVList(fname, enc);

                        if (Src != null && Src.Count > 0)
                        {
                            EPG.Data.ImportEpgChannel ch = new ImportEpgChannel();
                            ch.Captions.Add(GetCaptionByName(fname));
                            ch.AddAndSortList(Src);
                            ch.ChannelID.m_TransponderID = TID++;
                            ch.GenerationOfDuration();
                            List.Add(ch);
                        }
                    }
                    catch
                    {
                    }

                    if (pd != null) pd.IProgressDisplay_Inc();
                }
            }
            catch (Exception exc)
            {
                Log("JTV reading error!" + exc.Message);
                error = "JTV reading error!";
            }
            return List;
        }

        /// <summary>
        /// Entry names are sorted so each .ndx sits next to its same-named .pdt. A name change
        /// starts a new pair, dropping any half-filled one. For example, a.ndx, a.pdt, b.ndx gives
        /// one pair, "a".
        /// </summary>
        public static ImportEpgChannelsList ReadJTV(ZipArchive zip, IProgressDisplay pd, ref String error)
        {
            ImportEpgChannelsList List = new ImportEpgChannelsList();
            try
            {
                // Keys are entry names without folders. This lets the sorted name list below bring
                // each .ndx beside its .pdt.
                Dictionary<String, ZipArchiveEntry> rxFiles = new Dictionary<string, ZipArchiveEntry>();
                foreach (ZipArchiveEntry entry in zip.Entries)
                {
                    // Duplicate entry names in different folders overwrite each other; only the
                    // last one is kept.
                    rxFiles[entry.Name] = entry;
                }

                List<String> names = new List<string>();
                names.AddRange(rxFiles.Keys);
                // Sorting puts "x.ndx" just before "x.pdt". Base names are compared exactly, so
                // "A.ndx" and "a.pdt" never form a pair.
                names.Sort();

                FilePair fl = new FilePair();
                List<FilePair> PairsList = new List<FilePair>();
                for (int i = 0; i < names.Count; i++)
                {
                    String name = names[i];
                    String onlyName = Path.GetFileNameWithoutExtension(name);
                    String ext = CfgString.ToLower(Path.GetExtension(name));
                    if (ext == ".ndx")
                    {
                        // The first file of a new pair adopts its base name. A later file with the
                        // same name fills the other slot.
                        if (fl.Name == null)
                        {
                            fl.Name = onlyName;
                        }
                        else
                        {
                            // A different base name means the current pair can't be completed. It
                            // is logged and abandoned, for example b.ndx followed by c.ndx drops
                            // "b".
                            if (fl.Name != onlyName)
                            {
                                Log("JTV reading conflict " + onlyName + " " + fl.Name);
                                fl = new FilePair();
                                fl.Name = onlyName;
                            }
                        }
                        // If the same slot is seen twice under one name, the later entry replaces
                        // the earlier one.
                        fl.Ndx = rxFiles[name];
                    }
                    if (ext == ".pdt")
                    {
                        if (fl.Name == null)
                        {
                            fl.Name = onlyName;
                        }
                        else
                        {
                            if (fl.Name != onlyName)
                            {
                                Log("JTV reading conflict " + onlyName + " " + fl.Name);
                                fl = new FilePair();
                                fl.Name = onlyName;
                            }
                        }

                        fl.Pdt = rxFiles[name];
                    }

                    // A complete pair is saved at once, and a fresh FilePair starts, so the next
                    // name never clashes with it.
                    if (fl.Ndx != null && fl.Pdt != null)
                    {
                        PairsList.Add(fl);
                        fl = new FilePair();
                    }
                }

                // An archive with no complete pair returns an empty list without starting the
                // progress display.
                if (PairsList.Count == 0)
                    return List;


                if (pd != null) pd.IProgressDisplay_Init(PairsList.Count + 1);

                // Windows-1251 is kept unless detection finds something else.
                Encoding enc = Encodings.GetEncoding(1251);
                // Any failure while detecting keeps the current encoding, and reading goes on
                // regardless.
                try
                {
                    foreach (FilePair fp in PairsList)
                    {
                        // Each pair is decompressed twice, once here for detection and again below
                        // for reading, since both use fresh memory streams.
                        using (MemoryStream mem = new MemoryStream((int)fp.Ndx.Length))
                        {
                            ExchangeHub.FileFunctions.ZipArchiveEntryToStream(fp.Ndx, mem);
                            mem.Position = 0;
                            using (MemoryStream mem2 = new MemoryStream((int)fp.Pdt.Length))
                            {
                                ExchangeHub.FileFunctions.ZipArchiveEntryToStream(fp.Pdt, mem2);
                                mem2.Position = 0;
                                // The .pdt stream comes first and the .ndx second, matching the
                                // parameter order of the detector.
                                Encoding cand = DetectEncodingByLargesString(mem2, mem, enc);
                                if (cand != null)
                                {
                                    enc = cand;
                                    break;
                                }
                            }
                        }
                    }
                }
                catch { }

                if (pd != null) pd.IProgressDisplay_Inc();
                // Ids start at 1 and rise only for channels that are added, as in the directory
                // overload.
                ulong TID = 1;
                foreach (FilePair fp in PairsList)
                {
                    try
                    {
                        using (MemoryStream memNdx = new MemoryStream((int)fp.Ndx.Length))
                        {
                            ExchangeHub.FileFunctions.ZipArchiveEntryToStream(fp.Ndx, memNdx);
                            memNdx.Position = 0;
                            using (MemoryStream memPdt = new MemoryStream((int)fp.Pdt.Length))
                            {
                                ExchangeHub.FileFunctions.ZipArchiveEntryToStream(fp.Pdt, memPdt);
                                memPdt.Position = 0;
                                // The pair name is passed only so the import count can be logged.
                                List<EpgEvent> Src = RawReadJTVList(memPdt, memNdx, enc, fp.Name);
                                if (Src != null && Src.Count > 0)
                                {
                                    EPG.Data.ImportEpgChannel ch = new ImportEpgChannel();
                                    ch.Captions.Add(GetCaptionByName(fp.Name));
                                    ch.AddAndSortList(Src);
                                    ch.ChannelID.m_TransponderID = TID++;
                                    ch.GenerationOfDuration();
                                    List.Add(ch);
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                    if (pd != null) pd.IProgressDisplay_Inc();
                }
            }
            catch (Exception exc)
            {
                Log("JTV reading error!" + exc.Message);
                error = "JTV reading error!";
            }
            return List;
        }

        /// <summary>
        /// Picks the longest title over 50 bytes that lies within the .pdt file and lets the
        /// platform guess its encoding. Returns null when the .pdt is 100000 bytes or more, when no
        /// title qualifies, or on error.
        /// </summary>
        static Encoding DetectEncodingByLargesString(Stream fsPdt, Stream fsNdx, Encoding defEncoding)
        {
            Encoding enc = null;
            try
            {
                // Larger .pdt files are not sampled, and the method returns null for them.
                if (fsPdt.Length < 100000)
                {
                    BinaryReader brPdt = new BinaryReader(fsPdt);
                    BinaryReader brNdx = new BinaryReader(fsNdx);
                    long size = fsPdt.Length;
                    int bestPos = 0;
                    int bestLen = 0;
                    // The .ndx layout is a 16-bit count, then 12-byte records: 2-byte type, 8-byte
                    // FILETIME, 2-byte .pdt offset. The .pdt record at that offset is a 16-bit
                    // length followed by the text bytes.
                    ushort RecordCount = brNdx.ReadUInt16();
                    // Each record's fields are read in full even when unused, so the .ndx reader
                    // stays aligned on the 12-byte record boundary.
                    for (ushort i = 0; i < RecordCount; i++)
                    {
                        ushort type = brNdx.ReadUInt16();
                        long time = brNdx.ReadInt64();
                        ushort ofs = brNdx.ReadUInt16();

                        // The 16-bit offset is an absolute position in the .pdt, so each record
                        // needs its own seek.
                        fsPdt.Position = ofs;
                        ushort len = brPdt.ReadUInt16();
                        // Short titles give too few bytes for a reliable guess. For example, with
                        // titles of 30, 80 and 120 bytes, the 120-byte one is chosen.
                        if (len > 50)
                        {
                            // A record ending exactly at end of file lies within it.
                            if (len + ofs + 2 <= size)
                            {
                                if (len > bestLen)
                                {
                                    bestLen = len;
                                    bestPos = ofs;
                                }
                            }
                        }
                    }
                    // Only titles over 50 bytes are ever recorded, so this test passes exactly
                    // when a candidate was found.
                    if (bestLen >= 50)
                    {
                        // Skips the 2-byte length prefix.
                        fsPdt.Position = bestPos + 2;
                        try
                        {
                            byte[] ch = brPdt.ReadBytes(bestLen);
                            enc = PEMain.st.BackApi.Win_GetBytesArrayEncoding(ch, defEncoding);
                        }
                        catch
                        {
                            Log("DetectEncodingByLargesString excep!. Format Error!");
                        }
                    }
                }
            }
            catch( Exception exc )
            {
                 Log("DetectEncodingByLargesString excep!" + exc.Message);
            }
            return enc;
        }

        static Encoding DetectEncodingByLargesString(String NdxFileName, Encoding defEncoding)
        {
            // A missing .ndx or .pdt returns null, which the caller treats as "try the next file".
            if (!File.Exists(NdxFileName))
                return null;
            // Swaps the last three characters, so "x.ndx" gives "x.pdt". This assumes a
            // three-letter extension.
            String pdtFileName = NdxFileName.Substring(0, NdxFileName.Length - 3) + "pdt";
            if (!File.Exists(pdtFileName))
                return null;
            Encoding enc = null;

            try
            {
                // Both streams are opened read-only and closed before returning, so no file handle
                // outlives detection.
                using (FileStream fsPdt = new FileStream(pdtFileName, FileMode.Open, FileAccess.Read))
                {
                    using (FileStream fsNdx = new FileStream(NdxFileName, FileMode.Open, FileAccess.Read))
                    {
                        enc = DetectEncodingByLargesString(fsPdt, fsNdx, defEncoding);
                    }
                }
            }
            catch (Exception exc)
            {
                Log("DetectEncodingByLargesString excep!" + exc.Message);
            }
            return enc;
        }

        /// <summary>
        /// Any unreadable text clears the whole list, so a channel is either complete or empty.
        /// Records that would run past the end of the file are dropped individually. A .pdt of
        /// 100000 bytes or more yields an empty list.
        /// </summary>
        static List<EpgEvent> RawReadJTVList(Stream fsPdt, Stream fsNdx, Encoding enc, String name)
        {
            // The list is returned even after errors, so callers get an empty or partial list
            // rather than null.
            List<EpgEvent> L = new List<EpgEvent>();
            BinaryReader brPdt = null;
            BinaryReader brNdx = null;
            // Every event's title is stored under the default language key, since JTV carries no
            // language information.
            uint ldef = LanguageID.Default().UIntValue;

            try
            {
                // Larger .pdt files are skipped, and the list stays empty.
                if (fsPdt.Length < 100000)
                {
                    brPdt = new BinaryReader(fsPdt);
                    brNdx = new BinaryReader(fsNdx);
                    long size = fsPdt.Length;
                    ushort RecordCount = brNdx.ReadUInt16();
                    for (ushort i = 0; i < RecordCount; i++)
                    {
                        ushort type = brNdx.ReadUInt16();
                        long time = brNdx.ReadInt64();
                        ushort ofs = brNdx.ReadUInt16();

                        // Each record seeks to its own offset, so .pdt records may appear in any
                        // order or be shared between records.
                        fsPdt.Position = ofs;
                        ushort len = brPdt.ReadUInt16();
                        // Bounds check that counts the 2-byte length prefix. For example, with
                        // size 1000, ofs 990 and len 10, 10 + 990 + 2 = 1002 exceeds 1000, so the
                        // record is dropped.
                        if (len + ofs + 2 <= size)
                        {
                            String text = null;
                            try
                            {
                                // A decode failure is treated as a format error for the whole
                                // file, as the summary above describes.
                                byte[] ch = brPdt.ReadBytes(len);
                                text = enc.GetString(ch);
                            }
                            catch
                            {
                                Log("RawReadJTVList excep!. Format Error!");
                                L.Clear();
                                break;
                            }
                            EpgEvent ev = new EpgEvent();
                            EpgEventText et = new EpgEventText(text, String.Empty);
                            ev.Strings.Add(ldef, et);
                            // The FILETIME holds local wall-clock time. Relabelling it as Local
                            // before converting gives the real UTC instant.
                            ev.UtcTime = DateTime.SpecifyKind(DateTime.FromFileTimeUtc(time), DateTimeKind.Local).ToUniversalTime();
                            L.Add(ev);
                        }
                    }
                }
            }
            catch(Exception exc)
            {
                Log("RawReadJTVList excep!" + exc.Message);
            }

            // The log object is checked for null here as well, because this line can run after an
            // exception.
            if (TaskManager._m.m_Log != null && TaskManager._m.m_Log.IsLogEnabled)
            {
                Log(String.Format("Imported {0} items from {1}", L.Count, name));
            }
            return L;
        }

        /// <summary>
        /// Directory variant: missing files give an empty list rather than null, so ReadJTV skips
        /// that channel quietly.
        /// </summary>
        static List<EpgEvent> RawReadJTVList(String NdxFileName, Encoding enc)
        {
            List<EpgEvent> L = new List<EpgEvent>();
            if (!File.Exists(NdxFileName))
                return L;
            // Uses the same three-character extension swap as the detector to find the partner
            // .pdt.
            String pdtFileName = NdxFileName.Substring(0, NdxFileName.Length - 3) + "pdt";
            if (!File.Exists(pdtFileName))
                return L;
            uint ldef = LanguageID.Default().UIntValue;
            try
            {
                using (FileStream fsPdt = new FileStream(pdtFileName, FileMode.Open, FileAccess.Read))
                {
                    using (FileStream fsNdx = new FileStream(NdxFileName, FileMode.Open, FileAccess.Read))
                    {
                        // The full .ndx path is passed only for the import count in the log.
                        L = RawReadJTVList(fsPdt, fsNdx, enc, NdxFileName);
                    }
                }
            }
            catch (Exception exc)
            {
                Log( "RawReadJTVList excep!" + exc.Message);
            }

            return L;
        }
    }
}
