using System;

using BaseTypes;

namespace BaseTypes.ChannelsTreeFormat
{
#if DUPLICATE // built from 006_BaseTypes
	[Flags]
	public enum EChannelNumberMode { None = 0, Numbers = 1, SatPositions = 2, Bitrates = 4, NoEpgStateAndNumbersField = 8 };
#endif
	public enum EGroupType { SatName = 0, NetworkName, ProviderName, Tramsponder, None }
#if DUPLICATE // built from 006_BaseTypes
	/// <summary>
	/// Unsort is -1, which keeps it apart from the zero-based sort orders.
	/// </summary>
	public enum ESortType { Caption = 0, Number, Type, Popularity, Unsort = -1 }
#endif
#if DUPLICATE // built from 006_BaseTypes
	public enum ESubListType { All = 0, RadioAndTV, Transponder, CurrentChannelList, ForDeviceID }
#endif
	
#if DUPLICATE // built from 006_BaseTypes
	public struct TreeNode
	{
		public string m_Caption;
		public ChannelID[] m_IDs;
	}
#endif
}
