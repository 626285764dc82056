/*
 * Reports whether any recording is running by passing -1 to Module1.Record_IsRecording and
 * treating any nonzero result as true.
 */
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ChFormat;
using MinoBex;

namespace MinoBex.Record
{
    public class API
    {
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsAnyRecording()
        {
            return Module1.Record_IsRecording(-1) != 0;
        }
    }
}
