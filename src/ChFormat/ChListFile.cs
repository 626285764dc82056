/*
 * Resolves the path of a channel-list data file and wraps a fixed-size native byte buffer as a
 * read/write stream. GetChannelsFileName keeps a path that already ends in a list-file extension
 * and otherwise treats it as a folder prefix. MyMemStream allocates its buffer in the constructor,
 * exposes one UnmanagedMemoryStream over it, and frees both through Dispose.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.InteropServices;

namespace ChFormat
{
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
    [SuppressMessage("StyleCop.CSharp.SpacingRules", "SA1027:UseTabsCorrectly", Justification = "Reviewed.")]
    public class ChListFile
    {
        /// <summary>
        /// Throws NullReferenceException on a null path; for example "C:\\Lists\\" becomes
        /// "C:\\Lists\\Channels.dat", while "C:\\Lists\\a.CDT" is returned as is.
        /// </summary>
        private static string GetChannelsFileName(string path)
        {
            // A path of four characters or fewer, such as ".dat" alone, skips the extension check
            // and gets the suffix appended.
            if (path.Length > 4)
                {
                int startIndex = path.Length - 4;
                // ToLower makes the comparison case-insensitive, so ".DAT" and ".Cdt" also match.
                if (path.Substring(startIndex, 4).ToLower() == ".dat" || path.Substring(startIndex, 4).ToLower() == ".cdt")
                    {
                    return path;
                    }
                }
            // Plain concatenation adds no separator, so the caller's path must already end with
            // one when it names a folder.
            return path + "Channels.dat";
        }

        /// <summary>
        /// Owns native memory, so callers must call Dispose when they are done with it.
        /// </summary>
        public unsafe class MyMemStream : IDisposable
        {
            internal byte* m_pBuffer;
            internal int m_Size;
            internal UnmanagedMemoryStream m_pStream;

            /// <summary>
            /// A negative size wraps to a huge value in the ulong cast passed to the allocator.
            /// </summary>
            public MyMemStream(int size)
            {
                m_Size = size;
                m_pBuffer = (byte*)Module1.@new((ulong)size);

                // Length and capacity are both the full size, so the stream can read and write the
                // whole buffer but cannot grow past it.
                m_pStream = new UnmanagedMemoryStream(m_pBuffer, size, size, FileAccess.ReadWrite);
            }

            private void ReleaseBuffer()
            {
                if (m_pStream != null)
                {
                    m_pStream.Dispose();
                }
                Module1.delete(m_pBuffer);
                m_pBuffer = null;
            }

            public System.IO.UnmanagedMemoryStream GetUnmanagedMemoryStream()
            {
                return m_pStream;
            }

            /// <summary>
            /// Only the disposing path frees the stream and buffer; a call with false releases
            /// nothing.
            /// </summary>
            protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
            {
                if (disposing)
                {
                    if (m_pStream != null)
                    {
                        m_pStream.Dispose();
                    }
                    Module1.delete(m_pBuffer);
                    m_pBuffer = null;
                }
            }

            /// <summary>
            /// Suppressing finalization is consistent with all cleanup happening here.
            /// </summary>
            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
        }
    }
}
