/*
 * Builds the playback top menu from the current engine and channel state, and adds a submenu of
 * channels taken from the back history. Create reads two values once: whether any playback is
 * running and which channel is current. Those two values decide the transport and time-shift
 * entries, the video, stream and codec items, and the Information entry. GetHistoryList turns each
 * history entry that still resolves to a channel into an item. Clicking that item calls
 * OnClickProc with a signed step count, which goes to Back or Forward on the shared channel
 * history.
 */
using System;
using System.Collections.Generic;
using BaseTypes;
using ChList;
using UIC.LeftSide;
using UIC.MenuModels;
using UIC.MenuModels.PopupContextMenus;

namespace UIC.MenuModels.TopMenus
{
    public class PlaybackTopMenu
    {
        public static UicMenuItemList Create(UIC.AppWindows.AppWindow wnd)
        {
            UicMenuItemList list = new UicMenuItemList(wnd);
            bool isPlayback = CPC.Engines.Main.IsAnyPlayback();
            Channel c = CPC.Engines.CurrentChannelStore.UI_GetCurrent_Channel();
            // AddActionItem returns null when the action is not registered, so the enable flag is
            // set only on a real item. Without playback, Pause and Stop stay visible but disabled.
            UicMenuItem m = list.AddActionItem(UIC.Actions.EAction.TogglePause);
            if (m != null)
                m.bEnabled = isPlayback;
            m = list.AddActionItem(UIC.Actions.EAction.Stop);
            if (m != null)
                m.bEnabled = isPlayback;

            // Time-shift navigation is offered only while something is playing, and only on
            // Windows platform builds.
            if (isPlayback && CPC.Customization.GlobalCPC.IsAnyWindowsCpcPlatform)
            {
                list.AddSeparatorMark();
                list.AddActionItem(UIC.Actions.EAction.TimeShiftStart);
                list.AddActionItem(UIC.Actions.EAction.TimeShiftLeft);
                list.AddActionItem(UIC.Actions.EAction.TimeShiftRight);
                list.AddActionItem(UIC.Actions.EAction.TimeShiftEnd);
            }

            list.AddSeparatorMark();
            // Everything in this block is skipped when the hide flag for radio-only mode is set.
            // The time-shift and history items added below still appear in that case.
            if (!CPC.Customization.Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.HideTvModeOnlyRadio))
            {
                if (c != null)
                {
                    if (c.ChannelType == EChannelType.tv)
                        list.AddSubMenu(EMenuMode.Video2);
                    ProgDvbVideoContextMenu.AddStreams(c, list);
                }

                list.AddSeparatorMark();
                // Only these three platforms get the codec list submenu and the plugins entry.
                // Other platforms get only the playback-mode items, and only while playing.
                if (CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.GlobalCPC.EApp.Win32 ||
                    CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.GlobalCPC.EApp.Win64 ||
                    CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.GlobalCPC.EApp.iOS_MacCatalyst)
                {
                    if (isPlayback)
                    {
                        list.AddSubMenu(EMenuMode.WinGraphCodecList);
                        UIC.MenuModels.PageMenus.GenChannelContextMenu.AddPlayBackMode(CPC.Engines.CurrentChannelStore.CurrentPlaybackChannelParams, list);
                    }
                    if (PluginsMenu.IsPressent())
                        RootTopMainMenu.AddMenuToTop(list, CPC.Loc.g.GetString("Plugins"),
                            delegate()
                            {
                                return PluginsMenu.Create(list.OwnerAppWindow);
                            });
                }
                else if (isPlayback)
                    UIC.MenuModels.PageMenus.GenChannelContextMenu.AddPlayBackMode(CPC.Engines.CurrentChannelStore.CurrentPlaybackChannelParams, list);

                // The Information entry switches the left side to the channel format info page and
                // leaves the right side unchanged.
                if (c != null)
                    list.AddProcItem(CPC.Loc.g.GetString("Information"), () =>
                    {
                        list.OwnerAppWindow.IUIMainApi_SwitchMode(ELeftSideMode.ChFormatInfo, UIC.RightSide.ERightSideMode.NoChange, new UIC.DialogPanels.DlgPanelInitParams());
                    });
            }
            if (c != null)
                UIC.MenuModels.PageMenus.GenChannelContextMenu.AddTimeShiftIfNeed(list, false);

            list.AddSeparatorMark();
            UicMenuItemList subhist = GetHistoryList(list.OwnerAppWindow, true);
            if (subhist.Count > 0)
            {
                if (CPC.Customization.Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.HideTvModeOnlyRadio))
                    list.AddSeparatorMark();
                list.AddSubList(CPC.Loc.g.GetString("History"), subhist);
            }

            return list;
        }

        /// <summary>
        /// The sign of id chooses the direction and its magnitude the number of steps. For example,
        /// -2 calls Back(2, true) and 3 calls Forward(3, true).
        /// </summary>
        static void OnClickProc(int id)
        {
            if (id < 0)
                CPC.Engines.Storage.ChannelsHistory._m.Back(-id, true);
            else
                CPC.Engines.Storage.ChannelsHistory._m.Forward(id, true);
        }

        public static UicMenuItemList GetHistoryList(UIC.AppWindows.AppWindow wnd, bool isback)
        {
            UicMenuItemList ret = new UicMenuItemList(wnd);
            List<CPC.Engines.Storage.ChannelsHistory.HistoryItem> hlist = isback ?
                CPC.Engines.Storage.ChannelsHistory._m.GetBackList(false) : CPC.Engines.Storage.ChannelsHistory._m.GetForwardList();
            DateTime curDate = DateTime.Now.Date;
            UicMenuItem.EMenuLogos logo = UicMenuItem.EMenuLogos.None;
            // The index advances even when a channel lookup fails. An item's step count therefore
            // matches its position in the history list, not its position in the menu.
            for (int i = 0; i < hlist.Count; i++)
            {
                string name = "";
                Int32 align;
                Channel chl = ChList.ChannelList._m.FindChannel(hlist[i].m_ChannelID);
                if (chl != null)
                {
                    // Any exception while building the caption or event description is swallowed.
                    // name keeps whatever was assigned so far, so one bad entry does not stop the
                    // rest of the list.
                    try
                    {
                        name = chl.m_Caption;
                        // When the history entry yields a non-empty description for today's date,
                        // it goes on a second line under the channel caption.
                        string ev = hlist[i].GetChannelDescription(chl, curDate);
                        if (!String.IsNullOrEmpty(ev))
                            name += "\r\n" + ev;
                    }
                    catch { }
                    switch (chl.ChannelType)
                    {
                        case EChannelType.radio:
                            logo = UicMenuItem.EMenuLogos.Radio;
                            break;
                        case EChannelType.tv:
                            logo = UicMenuItem.EMenuLogos.TV;
                            break;
                    }

                    // For a back list the first entry becomes -1, the second -2, and so on; a
                    // forward list uses +1, +2 and so on.
                    if (isback)
                        align = -(i + 1);
                    else
                        align = (i + 1);
                    // align is declared inside the loop body, so each lambda captures its own
                    // value and not the last one.
                    ret.AddProcItem(name, () => { OnClickProc(align); }).MenuLogos = logo;
                }
            }
            return ret;
        }
    }
}
