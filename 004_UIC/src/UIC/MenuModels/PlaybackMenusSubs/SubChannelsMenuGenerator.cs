/*
 * Fills a menu with a channel's alternative stream URLs and acts on the one chosen.
 * InitSubChannelsMenuItem fetches the collection for the filter, clears the menu and passes the
 * collection to a recursive helper, which adds one item per URL and nests lists for child URLs.
 * The filter is stored in each URL's m_GuiTag while building, so SubChannelsClick can tell which
 * mode an item came from. That method then switches to a channel, plays the sub-channel through
 * the current channel, or starts a clip download.
 */
using System;
using System.Collections.Generic;

namespace UIC.MenuModels.PlaybackMenusSubs
{
using BaseEngine;
using BaseTypes;
using ChList;
using CPC.Engines;
using CPC.Engines.CoolSub;
using CPC.Engines.Layout;
using CPC.PlatformDepended;
using CPC.Customization;
using Tools;
using Settings = CPC.Engines.Settings.EnginesSettings;

public class SubChannelsMenuGenerator
{
	/// <summary>
	/// While false, chains of single children are flattened and a lone top-level entry that has
	/// children is replaced by those children.
	/// </summary>
	static bool bMakeAllTree;
	/// <summary>
	/// Longer URLs are shown as "... " followed by their last 80 characters.
	/// </summary>
	const int MAX_URL_LEN_IN_MENU = 80;
	/// <summary>
	/// Returns true only when it descended straight into a lone top entry's children. isPossible is
	/// set to true when any added item is enabled and is never reset here.
	/// </summary>
	static bool InitSubChannelsMenuItemHelper (UicMenuItemList menulist, Tools.AdditionStreamUrlManager.EFilter eFilter, ref bool isPossible, List<AdditionStreamUrl
		> subs2, AdditionStreamUrl current, bool isCrypted, List<Channel> sameChannels)
	{
	// Each same channel whose device has a provider becomes an item captioned with that provider's
	// name; channels without a provider are skipped.
	if (sameChannels != null) { foreach (Channel ch in sameChannels) { Providers.Provider pp = Providers.ProvidersManager._m.FindProviderForDeviceID (ch.m_ID.m_DevID);
	if (pp != null)
	{ string pp2 = pp.GetCaption (); UicMenuItem mi = menulist.AddProcItem (pp2, () => { SubChannelsClick (ch); }); } } }
	if (!bMakeAllTree && subs2.Count == 1 && subs2[0].m_Childs != null)
	{ InitSubChannelsMenuItemHelper (menulist, eFilter, ref isPossible, subs2[0].m_Childs, current, isCrypted, null); return true; }
	bool bIndexs = Tools.SubChannelsManager._m.IsNeedIndexs (subs2, isCrypted);
	if (Tools.SubChannelsManager._m.IsNeedSort (subs2)) subs2.Sort (Tools.SubChannelsManager._m.SortCompare);
	bool isLongUrl = false;
	{ Channel ch = CurrentChannelStore.UI_GetCurrent_Channel (); if (ch != null) { Providers.Provider pp = Providers.ProvidersManager._m.FindProviderForDeviceID (ch.m_ID.m_DevID);
	// A URL line is shown under captions only when the current channel's provider has the
	// Capability_LongUrl flag.
	if (pp != null) { isLongUrl = (pp.GetAvailableFunctions () & BaseTypes.EPGetPrgInfoEx.Capability_LongUrl) == BaseTypes.EPGetPrgInfoEx.Capability_LongUrl; } } }

	for (int si = 0; si < subs2.Count; si++)
	{ AdditionStreamUrl sub = subs2[si];

	if (!bMakeAllTree)
	{ while (sub.m_Childs != null && sub.m_Childs.Count == 1) { sub = sub.m_Childs[0]; } }
	// Embedded and Igmp links get no item.
	if (sub.m_LinkType == EAdditionStreamUrlType.TypeEmbeded || sub.m_LinkType == EAdditionStreamUrlType.Igmp) continue;
	// Numbers come from the menu's running count, so earlier items shift them: after two provider
	// items, the first URL is shown as #3.
	string caption = SubChannelsManager.GenSubChannelCaption (sub, isCrypted); if (bIndexs) caption = string.Format ("#{0} {1}", menulist.Count + 1, caption);
	UicMenuItem mi = menulist.AddProcItem (caption, () => { SubChannelsClick (sub); });
	// Items are never checked in FirstVolume mode.
	mi.Checked = (sub == current && eFilter != AdditionStreamUrlManager.EFilter.FirstVolume);
	if (!isCrypted && isLongUrl) { string trim = sub.m_Url; if (trim.Length > MAX_URL_LEN_IN_MENU) trim = "... " + trim.Substring (trim.Length - MAX_URL_LEN_IN_MENU);
	mi.Text = mi.Text + "\r\n" + trim;
	}
	mi.bEnabled = (eFilter == AdditionStreamUrlManager.EFilter.FirstVolume) ? sub.m_IsDownloadPossible : sub.m_IsSupportedForPlayback; if (mi.bEnabled) isPossible = true;
	sub.m_GuiTag = (int)eFilter;
	// In FirstVolume mode, a leaf that cannot be played is disabled even when it is downloadable.
	if (eFilter == AdditionStreamUrlManager.EFilter.FirstVolume && sub.m_IsSupportedForPlayback == false && sub.m_Childs == null) mi.bEnabled = false;
	// A child submenu is attached only when it is non-empty; enabled children still set
	// isPossible.
	if (sub.m_Childs != null) { UicMenuItemList newlist = new UicMenuItemList (menulist.OwnerAppWindow);
	InitSubChannelsMenuItemHelper (newlist, eFilter, ref isPossible, sub.m_Childs, current, isCrypted, null); if (newlist.Count > 0) mi.SubList = newlist; } }
	return false;
	}
	public static bool InitSubChannelsMenuItem (Graph graph, UicMenuItemList menulist, Tools.AdditionStreamUrlManager.EFilter eFilter, ref bool isPossible, AdditionStreamUrlCollection subs = null)
	{ Channel current = CurrentChannelStore.GetLocalCopyOfCurrentChannel(graph);
	List<Channel> sameChannel = new List<Channel> ();
	GraphID graphid = (graph == null) ? GraphID.Current () : graph.ID;
	// In Playable mode the collection is always rebuilt, together with same channels from other
	// providers; in other modes a collection passed by the caller is used as it is.
	if (eFilter == Tools.AdditionStreamUrlManager.EFilter.Playable)
	{ subs = Tools.SubChannelsManager.GetSubChannelsAndSameChannelsFromOtherProviders (current, graphid, subs); }
	else
	{ if (subs == null) subs = Tools.AdditionStreamUrlManager.GetAdditionStreamUrlCollecttion (current, graphid, eFilter); }

	// The menu is cleared before the null check, so any failure leaves it empty.
	menulist.Clear();
	if (subs == null)
	{ return false; }
	if (sameChannel.Count == 0 && subs.m_SubChannels.Count == 0) return false;
	// The crypted flag comes from the current channel's URL, and the result reports whether any
	// item was added.
	InitSubChannelsMenuItemHelper (menulist, eFilter, ref isPossible, subs.m_SubChannels, subs.m_Current, Channel.IsCrypterUrl (current.m_Url), sameChannel); return menulist.Count > 0;
	}
	public static void SubChannelsClick (object tag)
	{ Channel ch = tag as Channel;
	// A Channel tag just switches to that channel.
	if (ch != null) { CPC.Engines.Main.SetCurrentChannel (new CPC.Engines.SetChannelParams (ch, false)); return; }
	Channel current = CurrentChannelStore.UI_GetCurrent_Channel ();
	if (tag != null && tag is AdditionStreamUrl && current != null)
	{
	AdditionStreamUrl s = (AdditionStreamUrl)tag; AdditionStreamUrlManager.EFilter eFilter = (AdditionStreamUrlManager.EFilter)s.m_GuiTag;
	// Playback happens only for a playable URL built in Playable mode; any other URL falls through
	// to the download below.
	if (s.m_IsSupportedForPlayback && eFilter == AdditionStreamUrlManager.EFilter.Playable) // считается самоценным
	{ if (current != null)
	{
		{ Channel chinlist = ChList.ChannelList._m.FindChannel(current.m_ID);
	if (chinlist != null)
	{ if (s.m_ID != 0 && chinlist.SubStreams == null) chinlist.SubStreams = new Channel.SubStreamsBlock ();
	if (chinlist.SubStreams != null) { chinlist.SubStreams.m_SubChannelID = s.m_ID; }
	// The chosen ID is saved before the channel is set again, so the restart picks it up.
	ChList.ChannelList._m.TrySaveSingleChannelFromBase (chinlist, ChList.Storage.ChannelsStorage.EQickSaveFields.None, true);
	CPC.Engines.Main.SetCurrentChannel (new CPC.Engines.SetChannelParams (chinlist, false));
	return; }
	else
	{ Channel temp = Tools.ItvFunctions.GetChannelForCustomUrl(current.m_Url, current.m_Caption);
	if (temp == null) { CPC.PlatformDepended.Dialogs.ErrorMessageBox ("GetChannelForCustomUrl Error!"); return; }
	if (s.m_ID != 0 && temp.SubStreams == null) temp.SubStreams = new Channel.SubStreamsBlock ();
	if (temp.SubStreams != null) { temp.SubStreams.m_SubChannelID = s.m_ID; }
	CPC.Engines.Main.SetCurrentChannel (new CPC.Engines.SetChannelParams (temp, false));
	return; }
	} }
	return; }
	// The download starts only if the billing limit check passes.
	if (CPC.PlatformDepended.AppBilling.CheckAndShowLimitMessage() == false) return; // проверка выполняется до загрузки
	ExchangeHub.ClipsDownloadManager.DownloadSubChannelClip (current, s); }
	}
}
}
