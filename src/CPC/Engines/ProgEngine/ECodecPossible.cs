/*
 * Flag set of playable codecs, with audio codecs in the low byte and video codecs in the next
 * byte. NotInited sets every bit below ECP_NONE, so it also contains every codec flag.
 */
using System;

namespace CPC.Engines.ProgEngine
{
    [Flags]
    public enum ECodecPossible
    {
        ECP_NONE = 0x10000000,
        NotInited = 0xFFFFFFF,

        ECP_AUDIO_MPG = 0x00000001,
        ECP_AUDIO_AAC = 0x00000002,
        ECP_AUDIO_AC3 = 0x00000004,
        ECP_AUDIO_EAC3 = 0x00000008,
        ECP_AUDIO_AC3_SPDIF = 0x00000010,

        ECP_VIDEO_MPEG2 = 0x00000100,
        ECP_VIDEO_H264 = 0x00000200,
        ECP_VIDEO_H265 = 0x00000400
   }

}
