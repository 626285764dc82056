/*
 * Defines a 64-bit flag set of the actions and menu entries a list node allows. Each named
 * capability takes its own bit, so values combine with | and are tested with &. Several names are
 * aliases that share another member's value.
 */
using System;

namespace ChList
{
	/// <summary>What can be done with a node of a list.</summary>
	[Flags]
	public enum EListCaps : ulong
	{
		/// <summary>
		/// None, LcNothing, NOTHING, NoCaps and none all equal zero, so any of them means no
		/// capability, and a bitwise test against them is never nonzero.
		/// </summary>
		None = 0,
		Append = 1 << 0,
		CanChangeChNumbers = 1 << 1,
		CanChangeProperties = 1 << 2,
		CanChangeSatPositions = 1 << 3,
		ChannelProperties = 1 << 4,
		Copy = 1 << 5,
		Delete = 1 << 6,
		KB_Copy = 1 << 7,
		KB_Cut = 1 << 8,
		KB_Paste = 1 << 9,
		LcCanAllStyle = 1 << 10,
		LcCanBackgroundRecord = 1 << 11,
		LcCanBadFunctions = 1 << 12,
		LcCanForceLogoOnTextChannels = 1 << 13,
		LcCanGroupBy = 1 << 14,
		LcCanOpen = Open, // the channel menus' names of Open, ChannelProperties, Properties and Rename
		LcCanOpenInPipOrBackground = 1 << 16,
		LcCanRandom = 1 << 17,
		LcCanTempRandom = 1 << 18,
		/// <summary>
		/// The Lc aliases take the value of the general member, so setting Properties also makes a
		/// test for LcProperties true.
		/// </summary>
		LcChannelProperties = ChannelProperties,
		LcNothing = 0,
		LcOpenInApplication = 1 << 20,
		LcProperties = Properties,
		LcRename = Rename,
		LcSortByCanBeDo = 1 << 23,
		LcYoutubeChannel = 1 << 24,
		MainMenu_EditMenu_CopyTo = 1 << 25,
		MainMenu_EditMenu_Move = 1 << 26,
		MainMenu_Favorites = 1 << 27,
		MainMenu_NoOnlyInTop = 1 << 28,
		MainMenu_Selection = 1 << 29,
		MarkFavorite = 1 << 30,
		/// <summary>
		/// From bit 31 up the shift uses 1UL. An int 1 &lt;&lt; 31 is negative and cannot convert
		/// to the ulong base type, and an int shift count is taken modulo 32, so 1 &lt;&lt; 32
		/// would give 1.
		/// </summary>
		Menu_Copy = 1UL << 31,
		Menu_Move = 1UL << 32,
		Move = 1UL << 33,
		NOTHING = 0,
		NoCaps = 0,
		Open = 1UL << 34,
		OpenFileByOtherApp = 1UL << 35,
		Paste = 1UL << 36,
		Properties = 1UL << 37,
		Rename = 1UL << 38,
		SelectAll = 1UL << 39,
		SetNum = 1UL << 40,
		ShowChannelNumbers = 1UL << 41,
		ShowChannelSatPositions = 1UL << 42,
		Undelete = 1UL << 43,
		Undo = 1UL << 44,
		none = 0
	}
}
