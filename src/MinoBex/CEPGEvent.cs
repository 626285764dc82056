/*
 * Copies a native EPG event, given by pointer, into managed fields read at fixed byte offsets.
 */
using System;
using System.Security.Cryptography;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.IO.Pipes;
using Microsoft.Win32.SafeHandles;

namespace MinoBex
{
    public class CEPGEvent
    {
        internal unsafe CEPGEvent(EPGEventEngine* b)
        {
            // Reads a null-terminated UTF-16 string starting at that offset.
            this.m_Caption = new String((char*)((byte*)b + 28));
            this.m_Text = new String((char*)((byte*)b + 542));
            this.m_Time = DateTime.FromFileTimeUtc(*(Int64*)((byte*)b + 12));
            // Integer division by TicksPerSecond drops fractions, so 15,000,000 ticks become 1
            // second.
            this.m_Duration = TimeSpan.FromSeconds((*(Int64*)((byte*)b + 20)) / TimeSpan.TicksPerSecond);
            // The 32-bit values here and below are truncated to 16 bits by the casts.
            this.m_ID.m_SID = (UInt16)(*(Int32*)((byte*)b + 4));
            this.m_ID.m_TID = (UInt16)(*(Int32*)((byte*)b + 8));
        }

        public CChannelID m_ID;

        public System.DateTime m_Time;

        public System.TimeSpan m_Duration;

        public string m_Caption;

        public string m_Text;
    }
}
