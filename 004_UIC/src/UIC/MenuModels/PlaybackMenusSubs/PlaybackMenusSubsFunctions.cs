/*
 * Builds the entries of the playback submenus: letterbox, picture ratio for the current channel or
 * for a whole channel tree, audio tracks, video settings, alternative streams and subtitles. Each
 * Create method appends UicMenuItem entries to the given list, giving each entry a click handler
 * and a parameter object. Where a method takes the ref current index, it uses it to report which
 * entry to highlight, as a position in that list. The click handlers cast the parameter back and
 * apply the choice through the Switch* helpers or the engine, then close or step back the
 * left-side menu.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UIC.MenuModels.PlaybackMenusSubs
{
using CPC;
using CPC.Customization;
using CPC.Engines.CoolSub;
using CPC.Engines.Layout;
using CPC.Engines.Settings;
using CPC.Managers;
using CPC.PlatformDepended;
using BaseTypes;
using LeftSide;
using RightSide;
using Managers;
using CPC.Loc;
using  AppWindows;
using Tools;
using Actions;
using Actions.Items;
using DialogPanels;
using CPC.Engines;
using BaseEngine;
using ChList;
/// <summary>
/// Меню Playback
/// </summary>
class PlaybackMenusSubsFunctions
{
	/// <summary>
	/// Reads the current channel's letterbox once, so a missing channel leaves NoLetterBox as the
	/// value to match; if no entry matches, current keeps whatever the caller passed in.
	/// </summary>
	public static void CreateLetterBox (UicMenuItemList list, ref int current)
	{
	ELetterBox[] letterboxes = LetterBoxFunctions.GetList(); ELetterBox currentLetterBox = ELetterBox.NoLetterBox;
	Channel current2 = CurrentChannelStore.UI_GetCurrent_Channel(); if (current2 != null) currentLetterBox = current2.m_LetterBox; foreach (ELetterBox lb in letterboxes)
	{ string text = LetterBoxFunctions.ToLocString(lb); if (lb == currentLetterBox) { current = list.Count; }
	list.Add (new UicMenuItem (list.OwnerAppWindow, text, OnLetterBoxClick, lb));
	} }
	/// <summary>
	/// param is always an ELetterBox because CreateLetterBox stores one per item; after applying
	/// it, the left side is switched to None and the right side is left unchanged.
	/// </summary>
	static void OnLetterBoxClick (AppWindow wnd, int index, object param) { SwitchLetterBox.SetLetterBox ((ELetterBox)param); wnd.IUIMainApi_SwitchMode(ELeftSideMode.None, ERightSideMode.NoChange, null); }
/// <summary>
/// With div set, a caption X comes back as " - X"; otherwise it is returned unchanged.
/// </summary>
public static string GetRationCaption (Ratio r, bool div)
{ var hs = RatioExtension.ToLocSting(r); if (div == false) return hs; else return " - " + hs; }
	static void OnRatioClick (AppWindow wnd, int index, object param) { SwitchRatio.SetRatio (   (Ratio)param); wnd.IUIMainApi_SwitchMode(ELeftSideMode.None, ERightSideMode.NoChange, null); }
	/// <summary>
	/// Ratio  - меню однои панели канала
	/// </summary>
	public static void CreatoratioListOne (UicMenuItemList list, ref int current)
	{
	// The Unknow ratio doubles as the automatic entry, and ratios are compared by Value rather
	// than by reference.
	Ratio unknowRatio = Ratio.Unknow(); Ratio cur = unknowRatio;
	Channel current2 = CurrentChannelStore.UI_GetCurrent_Channel(); if (current2 != null) cur = current2.m_Ratio;
	foreach (Ratio rt in RatioExtension.ListForUI)
	{ string text = RatioExtension.ToLocSting(rt); if (rt.Value == unknowRatio.Value) {  Ratio autoRatio = Main.CurrentGraph_GetAutoRatio(); if (autoRatio.Value != unknowRatio.Value) { text += string.Format (" [{0}]", (RatioExtension.ToLocSting(autoRatio))); } }
	list.Add (new UicMenuItem (list.OwnerAppWindow, text, OnRatioClick, rt));
	// This runs after Add, hence Count - 1; if several entries matched, the last one would win.
	if (cur.Value == rt.Value) current = list.Count - 1;
	}
	}
	/// <summary>
	/// Gives every channel in the tree ratio r and saves only the devices whose channels actually
	/// changed, collecting each DevID at most once even if a channel is enumerated more than once.
	/// channelIfCurrent is set whenever the current channel is in the tree, even if its ratio was
	/// already r. A null tree changes nothing and yields null.
	/// </summary>
	static void SetRatioForNodes (ChList.ChannelTree tree, Ratio r, out Channel channelIfCurrent)
	{ channelIfCurrent = null; if (tree == null) return;
	List <uint> DevIDs = new List<uint> ();
	Channel currentCh = CurrentChannelStore.UI_GetCurrent_Channel ();
	foreach (Channel ch in tree.Enums_GetNotUniqueAllChannels ())
	{ if (currentCh == ch) channelIfCurrent = ch;
	if (ch.m_Ratio.Value != r.Value)
	{ ch.m_Ratio = r; uint d = ch.m_ID.m_DevID.All; if (DevIDs.IndexOf (d) < 0) DevIDs.Add (d); }
	}
	// When nothing changed, no save happens; when something did, only the listed devices are
	// saved, without extension data or trees.
	if (DevIDs.Count > 0)
	{ var sp = new ChList.SaveParameters (); sp.bIncludeExt = false; sp.bIncludeTrees = false; sp.DevIDList = DevIDs; ChannelList._m.Save (sp); }
	}
	/// <summary>
	/// The first channel seeds currentRatio and sets inited; each later channel is compared with
	/// it, and the first mismatch sets notSame and stops. An empty tree leaves inited false and
	/// currentRatio untouched.
	/// </summary>
	static bool CollectRatioFromNodeList (ChList.ChannelTree tree, ref Ratio currentRatio, ref bool notSame, ref bool inited)
	{ foreach (Channel si in tree.Enums_GetNotUniqueAllChannels ())
	{ if (inited) { if (si.m_Ratio.Value == currentRatio.Value) continue; notSame = true; break; }
	else { inited = true; currentRatio = si.m_Ratio; } } return notSame; }
	/// <summary>
	/// Carries the chosen ratio together with its target tree, because a menu item holds only one
	/// parameter object.
	/// </summary>
	class RatioTag { public Ratio Ratio; public ChannelTree Tree; public RatioTag (Ratio r, ChannelTree t) { Ratio = r; Tree = t; } }
	/// <summary>
	/// The new ratio is applied to live playback only when the current channel belongs to the
	/// changed tree; the TV channel list is then shown again in either case.
	/// </summary>
	static void OnRatioClick_All (AppWindow wnd, int index, object o)
	{ RatioTag tag = o as RatioTag; Channel curchannel; SetRatioForNodes (tag.Tree, tag.Ratio, out curchannel); if (curchannel != null) SwitchRatio.SetRatio (tag.Ratio); MenuPanelFunctions.ShowTvChannelList (wnd); }
	/// <summary>
	/// Параметры для списка каналов Ratio - единое меню
	/// </summary>
	public static void Channelist_RatioForAlll (DlgPanelInitParams imps, UicMenuItemList list, ref int current)
	{
	// Example: if every channel in the tree is 16:9, ratio becomes 16:9 and that entry is
	// highlighted; if the ratios are mixed, no entry is highlighted; with a null or empty tree
	// ratio stays Unknow, so the automatic entry is highlighted.
	Ratio ratio = Ratio.Unknow (); bool notSame = false, inited = false;
	if (imps.ChannelTree != null) CollectRatioFromNodeList (imps.ChannelTree, ref ratio, ref notSame, ref inited);
	foreach (Ratio rt in RatioExtension.ListForUI)
	{ list.Add(new UicMenuItem (list.OwnerAppWindow, RatioExtension.ToLocSting(rt), OnRatioClick_All, new RatioTag (rt, imps.ChannelTree)));
	if (!notSame && ratio.Value == rt.Value) current = list.Count - 1; } }
	/// <summary>
	/// With no list passed in, the tracks and the selected index both come from the current graph;
	/// a caller-supplied list keeps the caller's selectedIndex, where -1 marks nothing. The click
	/// handler looks up lnglist[i] by the item's position, so positions match only when the list
	/// starts empty.
	/// </summary>
	public static void CreateAudioStreamsList (UicMenuItemList list, ref int current, List<BaseEngine.StreamItem> lnglist = null, int selectedIndex = -1)
	{ if (lnglist == null) lnglist = CPC.Engines.Main.CurrentGraph_GetAudioStreams(out selectedIndex); int index = 0;
	foreach (BaseEngine.StreamItem s in lnglist) { UicMenuItem iTem = new UicMenuItem (list.OwnerAppWindow, s.Text, (AppWindow wnd, int i, object j) => { SwitchAudioTrack.SetAudioTrack (lnglist[i]); MenuPanelFunctions.LeftMenuItemTvRadioBack (wnd); }, s);
	// Only the selected track is checkable, and it is shown checked.
	iTem.IsCheckable = (index == selectedIndex); iTem.Checked = (index == selectedIndex);
	// If no items were added, a single "..." entry is added that goes back without exiting.
	list.Add (iTem); index++; } if (list.Count == 0) list.Add (new UicMenuItem (list.OwnerAppWindow, "...", () => { list.OwnerAppWindow.IUIMainApi_Back (EBackType.NotExit, ELeftSideDialogButton.Unknow, false); })); }
	/// <summary>
	/// Align, Brightness, Transparency, Zoom
	/// </summary>
	public static void CreateVideoFunctions (UicMenuItemList list)
	{ Channel current0 = CurrentChannelStore.UI_GetCurrent_Channel(); if (current0 == null || current0.ChannelType != EChannelType.TV) return;
	string text = g.GetString ("Ratio");
	if (current0.m_Ratio.Value != Ratio.Unknow().Value && current0.m_Ratio.Value != new Ratio (4, 3).Value)
	{ text = text + " " + GetRationCaption (current0.m_Ratio, true); }
	list.Add (new UicMenuItem (list.OwnerAppWindow, EMenuMode.Ratio, null));
	text = g.GetString ("LetterBox"); if (current0.m_LetterBox != ELetterBox.NoLetterBox) { text = text + " " + LetterBoxFunctions.ToLocString (current0.m_LetterBox); }
	list.Add (new UicMenuItem (list.OwnerAppWindow, EMenuMode.LetterBox, null));
	// Both 0 and 100 count as no zoom; for example, a zoom of 150 appends " 150%".
	text = g.GetString ("Zoom"); if (current0.m_Zoom != 0 && current0.m_Zoom != 100) { text += string.Format (" {0}%", (current0.m_Zoom)); }
	// The Zoom item, the auto-size submenu and the brightness or color item are all added only
	// inside this OSD check.
	if (list.OwnerAppWindow.OSD != null) { list.Add (new UicMenuItem (list.OwnerAppWindow, text, () => { list.OwnerAppWindow.OSD.ShowZoomInfoPanel (true); }));
	if (GlobalCPC.CpcPlatform == ECpcPlatformType.Android)
	{ AddAutoSizeWindowMenu (list); }
	// The item is labelled Color when more than one color parameter exists and the platform is not
	// Android, and Brightness otherwise; the panel is opened through Sync.UIRunAsync.
	if (GlobalUI.bIsBrightnessPossible) { bool b = VideoColorsController.GetAllColorParameters().Count > 1 && GlobalCPC.CpcPlatform != ECpcPlatformType.Android; list.Add (new UicMenuItem (list.OwnerAppWindow, b ? g.GetString ("Color") : g.GetString ("Brightness"), () => { Sync.UIRunAsync (list.OwnerAppWindow.OSD.ShowBrightnessPanel); })); } } }
	public static void AddAutoSizeWindowMenu (UicMenuItemList list)
	{ UicMenuItemList sublist = new UicMenuItemList (list.OwnerAppWindow); sublist.AddActionItem (EAction.ZoomIn); sublist.AddActionItem (EAction.ZoomOut); sublist.Add (new UicMenuItem (list.OwnerAppWindow, "100%", (AppWindow wnd, int i, object o) => { ZoomIn.SetZoom (100); }, 0)); list.Add (new UicMenuItem (g.GetString ("Zoom"), sublist)); }
	static void OnStreamClick (AppWindow wnd, int index, object param)
	{ if (param is UInt16) CPC.Engines.Main.SwitchSubChannel (GraphID.Current (), (UInt16)param, true); else { Channel ch = param as Channel; if (ch != null) CPC.Engines.Main.SetCurrentChannel (SetChannelParams.ParamsForChannelID (ch.m_ID, true)); } MenuPanelFunctions.LeftMenuItemTvRadioBack (wnd); }
	public static void CreateChannelStreams (UicMenuItemList list, ref int current)
	{ UInt16 selected; Dictionary<object, string> dict = CPC.Engines.MultiLink.GetListForMenu (out selected);
	if (dict != null)
	{
	foreach (KeyValuePair<object, string> kv in dict) { list.Add (new UicMenuItem (list.OwnerAppWindow, kv.Value, OnStreamClick, kv.Key));
	// Only UInt16 keys can be selected: when selected is 0, the entry at list position 0 is
	// chosen, otherwise the key must equal selected. Channel keys are never marked.
	int ii = list.Count - 1; bool sel = false; if (kv.Key is UInt16) sel = (selected == 0) ? (ii == 0) : (selected == (UInt16)kv.Key);
	if (sel) { current = ii; list[ii].SetChecked (true); } } }
	}
	static void OnSubtitlesClick (AppWindow wnd, int index, object param)
	{ SwitchAudioTrack.SetSubtitlesTrack ((BaseEngine.StreamItem)param); MenuPanelFunctions.LeftMenuItemTvRadioBack (wnd); }
	public static void CreateChannelSubtitles (UicMenuItemList list, ref int current)
	{ { list.Add (new UicMenuItem (list.OwnerAppWindow, g.GetString ("Disabled"), OnSubtitlesClick, null)); int selected; var lngs = CPC.Engines.Main.CurrentGraph_GetSubtitles (out selected);
	foreach (BaseEngine.StreamItem sti in lngs) { list.Add (new UicMenuItem (list.OwnerAppWindow, sti.Text, OnSubtitlesClick, sti)); }
	if (list.Count > 1)
	{ if (EnginesSettings.bEnableSubtitles == false) current = 0; else { current = Math.Max (1, selected + 1); if (current >= list.Count) current = -1; } }
	else { list[0].SetChecked (!EnginesSettings.bEnableSubtitles); } } }
}
}
