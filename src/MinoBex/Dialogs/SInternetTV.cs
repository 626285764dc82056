/*
 * Declares SInternetTV, a 24-byte native struct with sequential layout that managed code treats as
 * opaque, and InternetTV, a settings class derived from Base that holds radio and TV buffer sizes
 * in bytes and a maximum bandwidth.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing;
using BaseTypes;

namespace MinoBex.Dialogs
{
    [Microsoft.VisualC.MiscellaneousBits(0x41)]
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    [Microsoft.VisualC.DebugInfoInPDB]
    [System.Runtime.CompilerServices.NativeCppClass]
    internal struct SInternetTV
    {
        private Int32 ku;
    }

    public class InternetTV : Base
    {
        public Int32 m_RadioBufferingBufferInBytes;
        public Int32 m_TVBufferingBufferInBytes;
        public Int32 m_MaximumBandwidth;
    }
}
