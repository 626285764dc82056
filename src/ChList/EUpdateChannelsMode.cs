using System;

namespace ChList
{
	/// <summary>How an import treats channels: add new ones too, or only update known ones.</summary>
	public enum EUpdateChannelsMode {
		All = 0,
		OnlyExisting,
		AddAllNewChannels,
		UCM_APPEND
	}
}
