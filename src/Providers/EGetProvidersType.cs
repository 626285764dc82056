/*
 * Provider query options as bit flags: each member other than All has its own bit, 1 through 1 <<
 * 24, so they combine with |.
 */
using System;

namespace Providers
{
	/// <summary>Which providers a query returns.</summary>
	[Flags]
	public enum EGetProvidersType
	{
		/// <summary>
		/// All is zero, the empty combination, so a test like (x &amp; All) != 0 never succeeds.
		/// </summary>
		All = 0,
		AllPortSameTuner = 1 << 0,
		All_includingDeleted = 1 << 1,
		BaseProvider = 1 << 2,
		Children = 1 << 3,
		Enible = 1 << 4,
		FilterGlobalGuide = 1 << 5,
		ForceList = 1 << 6,
		GET_DVB_BASE = 1 << 7,
		InitializedOnly = 1 << 8,
		NoDataEPGAndJustSelected_TP = 1 << 9,
		NoTuners = 1 << 10,
		OnlyForGlobalGuideLinks = 1 << 11,
		OnlyFronts = 1 << 12,
		OnlyGridProviders = 1 << 13,
		OnlyNetProviders = 1 << 14,
		OnlyParentWithOptions = 1 << 15,
		OnlyPassiveStoraged = 1 << 16,
		OnlySelected = 1 << 17,
		OnlyTvCategory = 1 << 18,
		Only_TvRadio = 1 << 19,
		Parent = 1 << 20,
		ScanOptionsItems = 1 << 21,
		Source = 1 << 22,
		TfirstScan = 1 << 23,
		WithoutTransponders = 1 << 24
	}
}
