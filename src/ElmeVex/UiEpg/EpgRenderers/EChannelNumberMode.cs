/*
 * Channel details as bit flags that combine, e.g. Number|Bitrate gives 5.
 */
using System;
using EPG.Data;

namespace ElmeVex.UiEpg.EpgRenderers;
[Flags()]
public enum EChannelNumberMode
{
	None = 0,
	Number = 1,
    SatPosition = 2,
    Bitrate = 4
}
