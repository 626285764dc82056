/*
 * A StreamReader for XML that picks its encoding from the declaration in the first 100 bytes and
 * blanks control characters as it reads. FromStream returns a replacement stream through its ref
 * argument when a gzip stream cannot be rewound.
 */
using System;
using NoPCL;
using System.IO;
using System.IO.Compression;
using System.Text;
using Tools;

namespace EPG.Data
{
    class MySafeStreamReaderForXml : StreamReader
    {
        public int ReadCounter = 0;

        public MySafeStreamReaderForXml(String fname, Encoding en)
            : base(fname, en)
        { }

        /// <summary>
        /// This base constructor still detects a byte-order mark, which takes precedence over enc.
        /// </summary>
        protected MySafeStreamReaderForXml(Stream s, Encoding enc)
            : base(s, enc)
        {
        }

        /// <summary>
        /// For the header &lt;?xml version="1.0" encoding="windows-1251"?&gt;, the name between the
        /// quotes after encoding= is passed to Encoding.GetEncoding. An unknown name falls back to
        /// UTF-8.
        /// </summary>
        public static MySafeStreamReaderForXml FromStream(ref Stream stream)
        {
            Encoding enc = Encoding.UTF8;
            try
            {
                byte[] buf = new byte[100];
                stream.Read(buf, 0, buf.Length);
                String vhead = Encoding.ASCII.GetString(buf);
                int pos = vhead.IndexOf("encoding=\"");
                // A match at index 0 is ignored, since the attribute cannot open a real
                // declaration.
                if (pos>0)
                {
                    pos += "encoding=\"".Length;
                    int pos2 = vhead.IndexOf('\"', pos);
                    if (pos2 >= 0)
                    {
                        try
                        {
                            enc = Encoding.GetEncoding(vhead.Substring(pos, pos2 - pos));
                        }
                        catch
                        {
                            enc = Encoding.UTF8;
                        }
                    }
                }
                GZipStream gz = stream as GZipStream;
                // A GZipStream cannot seek, so its base stream is rewound and a new decompressor
                // replaces the caller's reference. The old GZipStream is not disposed here.
                if (!stream.CanSeek && gz != null)
                {
                    gz.BaseStream.Position = 0;
                    stream = new GZipStream(gz.BaseStream, CompressionMode.Decompress, true);
                }
                else
                {
                    // Throws on other non-seekable streams, and the catch rethrows.
                    stream.Position = 0;
                }
            }
            catch
            {
                throw;
            }

            return new MySafeStreamReaderForXml(stream, enc);
        }

        /// <summary>
        /// Control characters, including tab and newline, become spaces so stray bytes in bad feeds
        /// do not break XML parsing. ReadCounter counts characters, not bytes.
        /// </summary>
        public override int Read(char[] buffer, int index, int count)
        {
            int c = base.Read(buffer, index, count);
            for (int k = 0; k < c; k++)
            {
                if (buffer[index + k] < 32)
                {
                    buffer[index + k] = (char)32;
                }
            }
            // Accumulates across calls and is never reset here.
            ReadCounter += c;
            return c;
        }
    }
}
