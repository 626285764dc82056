/*
 * Builds the playback top-level menu and its channel-history sublist as UicMenuItemList objects.
 * Create adds pause and stop items that are enabled only while something plays, and time-shift
 * actions on Windows platforms. Unless the radio-only hide flag is set, it then adds channel,
 * stream, codec, playback-mode and information entries. It ends with a History sublist built by
 * GetHistoryList. GetHistoryList turns the ChannelsHistory back or forward list into items whose
 * clicks call OnClickProc with a signed step count. Separators are only requested through
 * AddSeparatorMark and show up as a divider on the next item added.
 */
using BaseEngine;
using ChList;
using CPC.Customization;
using CPC.Engines;
using CPC.Engines.Storage;
using System.Collections.Generic;
using System.Windows.Forms;
using UIC.AppWindows;
using UIC.LeftSide;
using UIC.MenuModels.PageMenus;
using UIC.MenuModels.PopupContextMenus;
using UIC.RightSide;
using UIC.RightSide.UicVOD;
using BaseTypes;
using CPC;
using System;
using UIC.Actions;

namespace UIC.MenuModels.TopMenus
{
	public class PlaybackTopMenu
	{
		public static UicMenuItemList Create(UIC.AppWindows.AppWindow wnd)
		{
			UicMenuItemList list = new UicMenuItemList(wnd);
			// Read once and reused for the enabled state of pause and stop and to decide whether
			// the time-shift, codec and playback-mode entries appear.
			bool bAnyPlay = CPC.Engines.Main.IsAnyPlayback();

			BaseTypes.Channel curCh = CurrentChannelStore.UI_GetCurrent_Channel();
			UicMenuItem mi= list.AddActionItem(UIC.Actions.EAction.TogglePause);
			// AddActionItem returns null when the action is not registered in ActionsManager, so
			// the enabled flag is set only on a real item.
			if(mi != null) mi.bEnabled = bAnyPlay;
			mi= list.AddActionItem(UIC.Actions.EAction.Stop);
			if(mi != null) mi.bEnabled = bAnyPlay;
            // The four time-shift actions appear only while playing on a Windows platform, behind
            // their own divider.
            if (bAnyPlay && CPC.Customization.GlobalCPC.IsAnyWindowsCpcPlatform)
            {
                list.AddSeparatorMark();
                list.AddActionItem(UIC.Actions.EAction.TimeShiftStart);
                list.AddActionItem(UIC.Actions.EAction.TimeShiftLeft);
                list.AddActionItem(UIC.Actions.EAction.TimeShiftRight);
                list.AddActionItem(UIC.Actions.EAction.TimeShiftEnd);
            }
			list.AddSeparatorMark();
			// Channels group
			if (!CPC.Customization.Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.HideTvModeOnlyRadio))
			{
				if (curCh != null)
				{
					if (curCh.ChannelType == BaseTypes.EChannelType.Tv)
					{
						// The Video submenu is offered only for TV channels, but stream entries
						// are added for the current channel of any type.
						list.AddSubMenu(UIC.LeftSide.EMenuMode.Video2) ;
					}
						
					ProgDvbVideoContextMenu.AddStreams(curCh, list);						
				}
				list.AddSeparatorMark();

				// On these three platforms the codec list and the Plugins menu are offered. On
				// every other platform only the playback-mode entries are added, and only while
				// playing.
				if (CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.Win9Xwmp ||
					CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.WinMsCe ||
					CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.WindowWin)
				{
					if(bAnyPlay)
					{
						list.AddSubMenu(EMenuMode.WinGraphCodecList);
						GenChannelContextMenu.AddPlayBackMode(
							CurrentChannelStore.CurrentPlaybackChannelParams,
							list);
					}
                    if (PluginsMenu.IsPresent())
                        RootTopMainMenu.AddMenuToTop(list, CPC.Loc.g.GetString("Plugins"),
                            delegate () { return PluginsMenu.Create(list.OwnerAppWindow); });
				}
                else if (bAnyPlay)
                {
                    GenChannelContextMenu.AddPlayBackMode(
                        CurrentChannelStore.CurrentPlaybackChannelParams,
                        list);
                }

				if(curCh != null) list.AddProcItem(CPC.Loc.g.GetString("Information"),
					delegate()
					{
						// Opens the channel format info panel on the left and leaves the right
						// side as it is.
						list.OwnerAppWindow.IUIMainApi_SwitchMode(
							ELeftSideMode.ChFormatInfo, ERightSideMode.NoChange,
							new UIC.DialogPanels.DlgPanelInitParams());
					}) ;
			}

			if(curCh != null)
			{
				GenChannelContextMenu.AddTimeShiftIfNeed(list, false);
			}

			list.AddSeparatorMark();

			// Only the back history is listed here, so every entry steps backwards when clicked.
			UicMenuItemList hlist = PlaybackTopMenu.GetHistoryList(list.OwnerAppWindow, true);
			if (hlist.Count > 0)
			{
				if (CPC.Customization.Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.HideTvModeOnlyRadio))
					list.AddSeparatorMark();
				list.AddSubList(CPC.Loc.g.GetString("History"), hlist);
			}

            return list;
		}

		/// <summary>
		/// The sign picks the direction and the magnitude is the step count: -2 calls Back(2), 3
		/// calls Forward(3), and 0 goes to Forward(0).
		/// </summary>
		static void OnClickProc(int id)
		{
			if (id < 0)
				ChannelsHistory._m.Back(-id);
			else
				ChannelsHistory._m.Forward(id);
		}

		public static UicMenuItemList GetHistoryList(UIC.AppWindows.AppWindow wnd, bool isback)
		{
			UicMenuItemList list = new UicMenuItemList(wnd);

			List<ChannelsHistory.HistoryItem> cbl;
			if (isback)
				cbl = ChannelsHistory._m.GetBackList();
			else
				cbl = ChannelsHistory._m.GetForwardList();

			// Computed once so that every description in this list is built against the same day.
			System.DateTime today = System.DateTime.Now.Date;

			UicMenuItem.EMenuLogos en_logo = UicMenuItem.EMenuLogos.None;
			for (int i = 0; i < cbl.Count; i++)
			{
                String Caption = "";
				BaseTypes.Channel ch = ChList.ChannelList._m.FindChannel(cbl[i].m_ChannelID);
				// Entries whose channel is no longer in the channel list are skipped. The index i
				// still advances, so ids stay aligned with positions in the history list.
				if (ch == null) continue;

                // Any exception here is swallowed. The caption then keeps whatever was already
                // set: empty, or the bare channel caption.
                try
                {
                    Caption = ch.m_Caption;
                    String desc = cbl[i].GetChannelDescription(ch, today);
                    if (!string.IsNullOrEmpty(desc))
                    {
                        // The programme description goes on a second line under the channel name.
                        Caption += "\r\n" + desc;
                    }
                }
                catch
                {
                }

				switch (ch.ChannelType)
				{
					case BaseTypes.EChannelType.Radio:
						en_logo = UicMenuItem.EMenuLogos.Radio;
						break;
					case BaseTypes.EChannelType.Tv:
						en_logo = UicMenuItem.EMenuLogos.TV;
						break;
				}
				// The id is the 1-based position, negative for back entries. For example, the
				// third back entry gets -3, and OnClickProc then calls Back(3).
				int id;
				if (isback)
					id = -(i + 1);
				else
					id = (i + 1);

				// id is declared inside the loop, so each click delegate captures its own value
				// rather than the last one.
				UicMenuItem mitem = list.AddProcItem(Caption, delegate() { PlaybackTopMenu.OnClickProc(id); });
				mitem.MenuLogos = en_logo;
			}
			return list;
		}
	}
}
