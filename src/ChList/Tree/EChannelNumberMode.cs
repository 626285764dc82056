using System;

namespace ChList.Tree
{
	/// <summary>What a list shows before channel names (several spellings name one flag).</summary>
	[Flags]
	public enum EChannelNumberMode
	{
		Empty = 0,
		Nothing = 0,
		Unknown = 0,
		ShowChannelNumbers = 1 << 0,
		ChannelNumber = ShowChannelNumbers,
		Number = ShowChannelNumbers,
		DisplayNumbers = ShowChannelNumbers,
		DrawChannelNumber = ShowChannelNumbers,
		ShowSatPositions = 1 << 1,
		SatPosition = ShowSatPositions,
		SatellitePosition = ShowSatPositions,
		DisplaySatPositions = ShowSatPositions,
		BitrateNumber = 1 << 2,
		ByList = 1 << 3,
		Floating = 1 << 4,
		PhysicalChannelNo = 1 << 5,
		ShowDefaultNumbers = 1 << 6,
		Simple = 1 << 7,
		SortNumbers = 1 << 8,
		Symplify3dMarkerInEpgList = 1 << 9,
		ForceIntegerMarkerInEpgList = 1 << 10,
	}
}
