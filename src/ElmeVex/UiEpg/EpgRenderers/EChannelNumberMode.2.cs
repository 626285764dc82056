/*
 * Combinable flags for what a channel entry shows; for example, Number | Bitrate = 5.
 */
using System;

namespace ElmeVex.UiEpg.EpgRenderers
{
    [Flags]
    public enum EChannelNumberMode 
    {
        None = 0,
        Number = 1,
        SatPosition = 2,
        Bitrate = 4,
    }

}
