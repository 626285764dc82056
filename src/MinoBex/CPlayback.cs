/*
 * Exposes playback control as static calls that forward straight to native Module1 functions and
 * return their results unchanged, plus a class holding time-shift status values. Boolean results
 * are marshalled as one-byte values. GetTsFileChannel turns a native channel pointer from the
 * current TS file into a managed Channel.
 */
using System;
using System.Runtime.InteropServices;

namespace MinoBex
{
    public struct CPlayback
    {
        public class CTimeShiftStatus
        {
            /// <summary>
            /// The reset argument is not read. The two UTC start fields are not assigned, so they
            /// keep the default DateTime, which is also DateTime.MinValue.
            /// </summary>
            public CTimeShiftStatus([MarshalAs(UnmanagedType.U1)] Boolean reset)
            {
                m_RecordTime = DateTime.MinValue;
                m_BeginTime = DateTime.MinValue;
                m_EndTime = DateTime.MinValue;
                m_ViewTime = DateTime.MinValue;
                m_StartRecordTime = DateTime.MinValue;
                m_BufferUsed = 0;
            }
            public DateTime m_BeginTime;
            public DateTime m_EndTime;
            public DateTime m_ViewTime;
            public DateTime m_RecordTime;
            public DateTime m_StartRecordTime;
            public int m_BufferUsed;
            public DateTime m_UtcEngineStartTime;
            public DateTime m_UtcProviderStartTime;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static Boolean IsFile()
        {
            return Module1.Playback_IsFile();
        }
        public static void Pause()
        {
            Module1.Playback_Pause();
        }
        public static void Stop()
        {
            Module1.Playback_Stop();
        }
        [return: MarshalAs(UnmanagedType.U1)]
        public static Boolean NavToEnd()
        {
            return Module1.Playback_Last();
        }
        [return: MarshalAs(UnmanagedType.U1)]
        public static Boolean NavToBegin()
        {
            return Module1.Playback_First();
        }

        unsafe public static BaseTypes.Channel GetTsFileChannel()
        {
            TChannel* c = Module1.Playback_GetChannelFromTsFile();
            // A null native pointer gives null rather than a Channel wrapping nothing, so callers
            // must check the result.
            if (c==null) return null;
            return new BaseTypes.Channel((void*)c);
        }
    }
}
