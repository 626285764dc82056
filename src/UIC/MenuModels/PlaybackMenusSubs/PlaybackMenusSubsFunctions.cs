/*
 * Builds the playback side menus for the current channel: letterbox, aspect ratio (for one channel
 * or for a whole channel tree), audio tracks, video functions, sub-channel streams and subtitles.
 * Each Create method appends items to a caller-supplied UicMenuItemList and reports the item to
 * highlight through the ref current index. That state is read from CurrentChannelStore or the
 * current graph. Every item carries its value as the item parameter, and a matching static click
 * handler casts it back. The handler applies the value through the Switch* action classes or Main,
 * then closes or returns the left-side menu.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using BaseEngine;
using BaseTypes;
using ChList;
using CPC;
using CPC.Customization;
using CPC.Engines;
using CPC.Engines.Settings;
using static CPC.Loc;
using static CPC.PlatformDepended;
using ExchangeHub;
using ElmeVex.Menu;
using Providers;
using UIC.Actions;
using UIC.Actions.Items;
using UIC.AppWindows;
using UIC.DialogPanels;
using UIC.LeftSide;
using UIC.Managers;
using UIC.RightSide;
using Tools;

namespace UIC.MenuModels.PlaybackMenusSubs
{
	internal class PlaybackMenusSubsFunctions
	{   //*********LETTER BOX
		/// <summary>
		/// Current is set before Add, so list.Count is the index the matching item is about to get.
		/// With no current channel the letterbox value stays 0, and only a mode equal to 0 is
		/// marked.
		/// </summary>
		public static void CreateLetterBox(UicMenuItemList list, ref int current)
		{
			ELetterBox[] listOfNames = CPC.Helpers.LetterBoxFunctions.GetList();
			ELetterBox letterBox = 0;
			Channel ch = CurrentChannelStore.UI_GetCurrent_Channel();
			if (ch != null)
			{
				letterBox = ch.m_LetterBox;
			}

			foreach (ELetterBox ltb in listOfNames)
			{
				string name = CPC.Helpers.LetterBoxFunctions.GetLetterBoxCaption(ltb);
				if (ltb == letterBox) current = list.Count;
				list.Add(new UicMenuItem(list.OwnerAppWindow, name, OnLetterBoxClick, ltb));
			}
		}

		/// <summary>
		/// Applies the chosen mode to playback and closes the left-side menu, leaving the right
		/// side unchanged.
		/// </summary>
		private static void OnLetterBoxClick(AppWindow wnd, int index, object param)
		{
			ELetterBox r = (ELetterBox)param;
			SwitchLetterBox.SetLetterBox(r);
			wnd.IUIMainApi_SwitchMode(ELeftSideMode.None, UIC.RightSide.ERightSideMode.NoChange, null);
		}


		//***********RATIO
		public static string GetRationCaption(Ratio r, bool div)
		{
			// With div the caption is prefixed by " - " so it can follow another label; without it
			// the bare localized ratio is returned.
			string s = r.ToLocSting();
			return div ? " - " + s : s;
		}

		/// <summary>
		/// Same flow as OnLetterBoxClick: the item's Ratio is applied to playback and the left menu
		/// is closed.
		/// </summary>
		private static void OnRatioClick(AppWindow wnd, int index, object param)
		{
			Ratio r = (Ratio)param;
		    SwitchRatio.SetRatio(r);
			wnd.IUIMainApi_SwitchMode(ELeftSideMode.None, ERightSideMode.NoChange, null);
		}

		/// <summary>
		/// The highlighted entry is the last one equal to the channel's ratio, or the Unknown entry
		/// when there is no current channel.
		/// </summary>
		public static void CreatoratioListOne(UicMenuItemList list, ref int current)
		{
		    Ratio current_for_one_current = Ratio.Unknow();
		    Ratio current_for_one = current_for_one_current;

            Channel ch = CurrentChannelStore.UI_GetCurrent_Channel();
		    if (ch != null)
		    {
		        current_for_one = ch.m_Ratio;
		    }

            foreach ( Ratio r in RatioExtension.ListForUI)
			{
				string s = r.ToLocSting();
				// The Unknown entry also shows the graph's auto ratio in brackets, e.g. an auto
				// ratio of 16:9 appends " [16:9]". Nothing is appended when the graph itself
				// reports Unknown.
				if (r.Value == current_for_one_current.Value)
				{
					Ratio defratio = Main.CurrentGraph_GetAutoRatio();
					if (defratio.Value != current_for_one_current.Value)
					{
						s += string.Format(" [{0}]", defratio.ToLocSting());
					}
				}
			    list.Add(new UicMenuItem(list.OwnerAppWindow, s, OnRatioClick, r));
                // Count - 1 because the item has already been added.
                if (current_for_one.Value == r.Value) current = list.Count - 1;
			}
		}

		/// <summary>
		/// Sets r on every channel of the tree and reports the current channel if the tree holds
		/// it. Only the devices whose channels actually changed are saved.
		/// </summary>
		private static void SetRatioForNodes(ChannelTree tree, Ratio r, out Channel channelIfCurrent)
		{
			channelIfCurrent = null;
			if (tree == null) return;

			List<uint> deviceIDList = new List<uint>();
			Channel current_ch = CurrentChannelStore.UI_GetCurrent_Channel();
			foreach (Channel ch in tree.Enums_GetNotUniqueAllChannels())
			{
				if(current_ch == ch) channelIfCurrent = ch;
				if (ch.m_Ratio.Value != r.Value)
				{
					ch.m_Ratio = r;
					// Device IDs are kept distinct because ToDictionary below throws on duplicate
					// keys. Several changed channels of one device, or one channel listed twice,
					// add a single entry.
					if (deviceIDList.IndexOf(ch.m_ID.m_DevID.All) < 0) deviceIDList.Add(ch.m_ID.m_DevID.All);
				}

			}
			// Nothing is saved when every channel already had r. The save covers only the listed
			// devices, with bIncludeExt and bIncludeTrees off.
			if (deviceIDList.Count > 0)
			{
				SaveParameters sp = new SaveParameters();
				sp.bIncludeExt = false;
				sp.bIncludeTrees = false;
				sp.DevIDList = new SortedDictionary<uint, bool>(System.Linq.Enumerable.ToDictionary(deviceIDList, x => x, x => true));
				ChList.ChannelList._m.Save(sp);
			}
		}

		/// <summary>
		/// The first channel's ratio becomes the reference and sets inited. The loop stops at the
		/// first channel that differs and sets notSame. An empty tree leaves currentRatio and
		/// inited unchanged. The result is notSame.
		/// </summary>
		private static bool CollectRatioFromNodeList(ChannelTree tree, ref Ratio currentRatio, ref bool notSame, ref bool inited)
		{
			List<Channel> chlist = tree.Enums_GetNotUniqueAllChannels();
			foreach (Channel ch in chlist)
			{
				if (inited)
				{
					if (ch.m_Ratio.Value != currentRatio.Value)
					{
						notSame = true;
						break;
					}
				}
				else
				{
					inited = true;
					currentRatio = ch.m_Ratio;
				}
			}
			return notSame;
		}
		
		/// <summary>
		/// Pairs a ratio with its target tree so one click handler can serve every item of the
		/// for-all list.
		/// </summary>
		private class RatioTag
		{
			public RatioTag(Ratio r, ChannelTree t)
			{
				this.Ratio = r;
				this.Tree = t;
			}
			public Ratio Ratio;
			public ChannelTree Tree;
		}

		/// <summary>
		/// Writes the ratio to the whole tree. Playback is switched only when the current channel
		/// belongs to that tree, and then the TV channel list is shown again.
		/// </summary>
		private static void OnRatioClick_All(AppWindow wnd, int index, object o)
		{
			RatioTag tag = o as RatioTag;
			Channel current;
			SetRatioForNodes(tag.Tree, tag.Ratio, out current);
			if(current != null) UIC.Actions.Items.SwitchRatio.SetRatio(tag.Ratio);
			MenuPanelFunctions.ShowTvChannelList(wnd);
		}

		/// <summary>
		/// A ratio is highlighted only when all channels of the tree share it; with mixed ratios
		/// nothing is highlighted. With no tree or an empty tree, curr stays Unknown, so the
		/// Unknown entry is highlighted if it is listed.
		/// </summary>
		public static void ChannelList_RatioForAll(DlgPanelInitParams imps, UicMenuItemList list, ref int current)
		{
		    Ratio curr = Ratio.Unknow();
			bool notSame = false;
			bool inited = false;

			if (imps.ChannelTree != null)
			{
				CollectRatioFromNodeList(imps.ChannelTree, ref curr, ref notSame, ref inited);
			}

		    foreach (Ratio ratio in RatioExtension.ListForUI)
			{
				list.Add(new UicMenuItem(list.OwnerAppWindow, ratio.ToLocSting(), OnRatioClick_All, new RatioTag(ratio, imps.ChannelTree)));
				if (!notSame && curr.Value == ratio.Value)
					current = list.Count - 1;
			}
		}

        //*********AUDIO-VIDEO-SUBTITLES
		//LEFT MENU for Audio!
		public static void CreateAudioStreamsList(UicMenuItemList list, ref int current, List<StreamItem> lnglist = null, int selectedIndex = -1)
		{
            // Without a caller list, the streams and selected index come from the current graph,
            // overriding any selectedIndex passed in.
            if (lnglist == null) lnglist = Main.CurrentGraph_GetAudioStreams(out selectedIndex);
			int index = 0;
			foreach (StreamItem si in lnglist)
			{
				// The handler picks the stream from lnglist by the index the menu passes in, then
				// returns to the TV/radio left menu.
				UicMenuItem mi = new UicMenuItem(list.OwnerAppWindow, si.Text, delegate(AppWindow wnd, int inx, object p)
																				{
				                                                              SwitchAudioTrack.SetAudioTrack(lnglist[inx]);
																				    MenuPanelFunctions.LeftMenuItemTvRadioBack(wnd);
																				}, si);
				// Only the selected stream is checkable and checked; with selectedIndex -1 none
				// is.
				mi.IsCheckable = index == selectedIndex;
				mi.Checked = index == selectedIndex;
				list.Add(mi);
				index++;
			}
			// Count covers the whole list. A list still empty after the loop gets a single "..."
			// item that goes back without exiting.
			if (list.Count == 0)
			{
				list.Add(new UicMenuItem(list.OwnerAppWindow, "...", delegate()
																		{
																		//Back
																		 list.OwnerAppWindow.IUIMainApi_Back(EBackType.NotExit, ELeftSideDialogButton.Unknow);
																		}));
			}
		}

		/// <summary>
		/// Adds items only for a current TV channel: Ratio and LetterBox submenus by menu mode,
		/// then Zoom, the WP8 zoom submenu and Brightness or Color. The last three require the
		/// window's OSD.
		/// </summary>
		public static void CreateVideoFunctions(UicMenuItemList list)
		{
			Channel ch = CurrentChannelStore.UI_GetCurrent_Channel();
			if (ch != null)
			{

				if (ch.ChannelType == EChannelType.Tv)
				{
					string s = CPC.Loc.g.GetString("Ratio");
					if (
					   (ch.m_Ratio.Value != Ratio.Unknow().Value) &&
						(ch.m_Ratio.Value != new Ratio(4, 3).Value)
						)
					{
						s = s + " " + GetRationCaption(ch.m_Ratio, true);
					}
					list.Add(new UicMenuItem(list.OwnerAppWindow, EMenuMode.Ratio, null));

					s = CPC.Loc.g.GetString("LetterBox");
					if (ch.m_LetterBox != ELetterBox.LBM_NONE)
					{
						s = s + " " + CPC.Helpers.LetterBoxFunctions.GetLetterBoxCaption(ch.m_LetterBox);
					}
					list.Add(new UicMenuItem(list.OwnerAppWindow, EMenuMode.LetterBox, null));

					//--zoom
					s = CPC.Loc.g.GetString("Zoom");
					// Zoom values 0 and 100 get no suffix; e.g. 150 gives "Zoom 150%".
					if (ch.m_Zoom != 0 && ch.m_Zoom != 100)
					{
						s += string.Format(" {0}%", ch.m_Zoom);
					}
					if (list.OwnerAppWindow.OSD != null)
					{
						list.Add(new UicMenuItem(list.OwnerAppWindow, s, delegate() { list.OwnerAppWindow.OSD.ShowZoomInfoPanel(true); }));
                        if (GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.CPE_WP8)
                        {
                            PlaybackMenusSubsFunctions.AddAutoSizeWindowMenu(list);
                        }

                        if (GlobalUI.bIsBrightnessPossible)
                        {
                            // With at most one color parameter, or on WP8, the item is labelled
                            // Brightness, otherwise Color. The panel is opened through
                            // Sync.UIRunAsync rather than directly in the click.
                            bool hasOnlyBrightnessParameter = VideoColorsController.GetAllColorParameters().Count <= 1 || GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.CPE_WP8;
                            s = hasOnlyBrightnessParameter ? CPC.Loc.g.GetString("Brightness") : CPC.Loc.g.GetString("Color");
                            list.Add(new UicMenuItem(list.OwnerAppWindow, s, () => Sync.UIRunAsync(list.OwnerAppWindow.OSD.ShowBrightnessPanel)));
                        }
					}
				}
			}

		}
		
        /// <summary>
        /// Submenu with zoom-in and zoom-out actions plus an item that resets zoom to 100%.
        /// </summary>
        public static void AddAutoSizeWindowMenu(UicMenuItemList list)
        {
            UicMenuItemList zoomList = new UicMenuItemList(list.OwnerAppWindow);
            //Добавляяем пункты:
            zoomList.AddActionItem(EAction.ZoomIn);
            zoomList.AddActionItem(EAction.ZoomOut);
            zoomList.Add(new UicMenuItem(list.OwnerAppWindow, "100%", (wnd, i, o) => { ZoomIn.SetZoom(100); }, 0));//zoom = 100%

            list.Add(new UicMenuItem(CPC.Loc.g.GetString("Zoom"), zoomList));
        }

		
		//LEFT MENU for Channels
		private static void OnStreamClick(AppWindow wnd, int index, object param)
		{
		    // The parameter is either a ushort sub-channel key, switched on the current graph, or
		    // a Channel, switched by its ID. Any other value only returns to the TV/radio menu.
		    if (param is ushort)
		    {
		        Main.SwitchSubChannel(GraphID.Current(), (ushort)param, true);
		    }
		    else
		    {
		        Channel ch = param as Channel;
		        if (ch != null)
                {
                    Main.SetCurrentChannel(SetChannelParams.ParamsForChannelID(ch.m_ID, true));
                }
		    }
		    MenuPanelFunctions.LeftMenuItemTvRadioBack(wnd);
		}

		public static void CreateChannelStreams(UicMenuItemList list, ref int current)
		{
            ushort current_key;
			// Keys are either ushort sub-channel keys or Channel objects; only ushort keys can be
			// checked.
			Dictionary<object, string> ld = MultiLink.GetListForMenu(out current_key);
            if (ld != null)
			{
				foreach (KeyValuePair<object, string> kvp in ld)
				{
					list.Add(new UicMenuItem(list.OwnerAppWindow, kvp.Value, OnStreamClick, kvp.Key));
					int itemIndex = list.Count - 1;
					bool isChecked = false;
                    if (kvp.Key is ushort)
                    {
                        // A current key of 0 checks the item at list index 0, e.g. keys 0, 3, 5
                        // with current 0 check index 0. Otherwise the item whose key equals the
                        // current key is checked.
                        isChecked = current_key == 0 ? (itemIndex == 0) : current_key == (ushort)kvp.Key;
                    }

                    if (isChecked)
					{
						current = itemIndex;
						list[itemIndex].SetChecked(true);
					}
				}
			}
		}
		
        private static void OnSubtitlesClick(AppWindow wnd, int index, object param)
		{
			// The parameter is null for the Disabled item.
			StreamItem si = (StreamItem) param;
		    SwitchAudioTrack.SetSubtitlesTrack(si);
			MenuPanelFunctions.LeftMenuItemTvRadioBack(wnd);
		}

		public static void CreateChannelSubtitles(UicMenuItemList list, ref int current)
		{
			// Disabled is added first with a null parameter, so stream i sits at index i + 1 when
			// the list starts empty.
			list.Add(new UicMenuItem(list.OwnerAppWindow, CPC.Loc.g.GetString("Disabled"), OnSubtitlesClick, null));
			int selindex;
			List<StreamItem> l = Main.CurrentGraph_GetSubtitles(out selindex);
			foreach (StreamItem si in l)
			{
				list.Add(new UicMenuItem(list.OwnerAppWindow, si.Text, OnSubtitlesClick, si));
			}
			if (list.Count > 1)
			{
				// With subtitles off globally, Disabled is highlighted. Otherwise the graph's
				// selected stream is highlighted shifted by one, e.g. selindex 2 gives 3 and -1
				// gives 1. An index past the end gives -1.
				if (!EnginesSettings.bEnableSubtitles) current = 0;
				else
				{
					current = Math.Max(1, selindex + 1);
                    if (current >= list.Count) current = -1;
				}
			}
			else
			{
				// With no subtitle streams only Disabled exists, and it is checked when subtitles
				// are off.
				list[0].SetChecked(!EnginesSettings.bEnableSubtitles);
			}
		}
	}
}
