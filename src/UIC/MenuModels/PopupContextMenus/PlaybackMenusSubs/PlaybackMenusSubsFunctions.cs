/*
 * Builds submenus for the playback context menu: letterbox, aspect ratio (for the current channel
 * or for every channel in a tree), audio tracks, sub-channel streams, subtitles, and video tools
 * such as zoom and brightness. Each builder appends items to the given list. Builders that take a
 * ref current index set it to the position of the active choice, so the caller can highlight it.
 * The click handlers receive each item's parameter, apply the change to the current playback or
 * channel settings, and then return to the previous menu or channel list. The ratio-for-all path
 * changes every channel in a tree and saves only the devices whose channels actually changed.
 */
using System;
using System.Collections.Generic;
using System.Text;
using CPC.PlatformDepended;
using CPC.Engines;
using CPC.Customization;
using UIC.LeftSide;
using BaseTypes;
using UIC.AppWindows;
using UIC.Actions.Items;
using Tools;
using CPC.Loc;
using UIC.PopupDialogs;
using UIC.PlatformDepended;
using UIC.Managers;
using ChList;
using UIC.Actions;

namespace UIC.MenuModels.PopupContextMenus.PlaybackMenusSubs
{
    class PlaybackMenusSubsFunctions
    {
        /// <summary>
        /// current is set to the list position the item is about to take (list.Count before Add),
        /// so it is correct even when the list already holds items. With no current channel, the
        /// None entry is the one marked.
        /// </summary>
        public static void CreateLetterBox(UicMenuItemList list, ref int current)
        {
            ELetterBox[] itm = LetterBoxFunctions.GetList();
            ELetterBox l = ELetterBox.None;
            Channel ch = CurrentChannelStore.UI_GetCurrent_Channel();
            if (ch != null)
                l = ch.m_LetterBox;
            foreach (ELetterBox i in itm)
            {
                string t = LetterBoxFunctions.ToLocString(i);
                if (i == l)
                    current = list.Count;
                list.Add(new UicMenuItem(list.OwnerAppWindow, t, OnLetterBoxClick, i));
            }
        }
        static void OnLetterBoxClick(AppWindow wnd, int index, object param)
        {
            SwitchLetterBox.SetLetterBox((ELetterBox)param);
            wnd.IUIMainApi_SwitchMode(ELeftSideMode.None, RightSide.ERightSideMode.NoChange);
        }

        static public string GetRationCaption(Ratio r, bool div)
        {
            // With div set, the caption gets a leading " - " separator for appending to another
            // label.
            string ret = r.ToLocSting();
            if (div)
                return " - " + ret;
            return ret;
        }
        static void OnRatioClick(AppWindow wnd, int index, object param)
        {
            SwitchRatio.SetRatio((Ratio)param);
            wnd.IUIMainApi_SwitchMode(ELeftSideMode.None, RightSide.ERightSideMode.NoChange);
        }


        /// <summary>
        /// current is set after the Add, so list.Count - 1 is the new item's position.
        /// </summary>
        public static void CreatoratioListOne(UicMenuItemList list, ref int current)
        {
            Ratio unk = Ratio.Unknow();
            Ratio cr = unk;
            Channel ch = CurrentChannelStore.UI_GetCurrent_Channel();
            if (ch != null)
                cr = ch.m_Ratio;

            foreach (Ratio r in RatioExtension.ListForUI)
            {
                string cap = r.ToLocSting();
                // The Unknown entry means automatic; when the playing graph reports a known auto
                // ratio, it is appended in brackets so the user sees what automatic resolves to.
                if (r.Value == unk.Value)
                {
                    Ratio rauto = Main.CurrentGraph_GetAutoRatio();
                    if (rauto.Value != unk.Value)
                        cap += string.Format(" [{0}]", rauto.ToLocSting());
                }

                list.Add(new UicMenuItem(list.OwnerAppWindow, cap, OnRatioClick, r));
                if (cr.Value == r.Value)
                    current = list.Count - 1;
            }
        }

        /// <summary>
        /// Click parameter for the ratio-for-all items, pairing the chosen ratio with the tree it
        /// applies to.
        /// </summary>
        class RatioTag
        {
            public Ratio Ratio;
            public ChannelTree Tree;
            public RatioTag(Ratio r, ChannelTree t)
            {
                Ratio = r;
                Tree = t;
            }
        }
        /// <summary>
        /// Every channel in the tree whose ratio differs is updated. Each changed channel's device
        /// ID is recorded once, and only those devices are saved, without extended data or trees.
        /// channelIfCurrent reports the playing channel if it is in the tree, changed or not. A
        /// null tree changes nothing.
        /// </summary>
        static void SetRatioForNodes(ChannelTree tree, Ratio r, out Channel channelIfCurrent)
        {
            channelIfCurrent = null;
            if (tree == null)
                return;

            List<uint> deviceID_List = new List<uint>();
            Channel cc = CurrentChannelStore.UI_GetCurrent_Channel();
            foreach (Channel c in tree.Enums_GetNotUniqueAllChannels())
            {
                if (cc == c)
                    channelIfCurrent = c;
                if (c.m_Ratio.Value != r.Value)
                {
                    c.m_Ratio = r;
                    uint deviceId = c.m_ID.m_DevID.All;
                    if (deviceID_List.IndexOf(deviceId) < 0)
                        deviceID_List.Add(deviceId);
                }
            }

            if (deviceID_List.Count > 0)
            {
                SaveParameters sp = new SaveParameters();
                sp.bIncludeExt = false;
                sp.bIncludeTrees = false;
                sp.DevIDList = deviceID_List;

                ChList.ChannelList._m.Save(sp);
            }
        }
        /// <summary>
        /// The first channel seeds currentRatio and sets inited; the scan stops at the first
        /// different ratio with notSame set. On an empty tree inited stays false and currentRatio
        /// is unchanged.
        /// </summary>
        static bool CollectRatioFromNodeList(ChannelTree tree, ref Ratio currentRatio, ref bool notSame, ref bool inited)
        {
            foreach (Channel c in tree.Enums_GetNotUniqueAllChannels())
            {
                if (inited)
                {
                    if (c.m_Ratio.Value != currentRatio.Value)
                    {
                        notSame = true;
                        break;
                    }
                    continue;
                }
                inited = true;
                currentRatio = c.m_Ratio;
            }
            return notSame;
        }

        /// <summary>
        /// If the playing channel is in the tree, the new ratio is also applied to playback at
        /// once, so the change shows without switching channels.
        /// </summary>
        static void OnRatioClick_All(AppWindow wnd, int index, object o)
        {
            RatioTag pTag = o as RatioTag;
            Channel channelIfCurrent;
            SetRatioForNodes(pTag.Tree, pTag.Ratio, out channelIfCurrent);
            if (channelIfCurrent != null)
                SwitchRatio.SetRatio(pTag.Ratio);

            MenuPanelFunctions.ShowTvChannelList(wnd);
        }
        /// <summary>
        /// An item is marked only when all channels share one ratio. When the tree is empty or
        /// null, cr stays Unknown, so the Unknown item is marked. With a null tree, clicking an
        /// item changes nothing because SetRatioForNodes returns early.
        /// </summary>
        public static void Channelist_RatioForAlll(LeftSideInitParams imps, UicMenuItemList list, ref int current)
        {
            Ratio unk = Ratio.Unknow();
            Ratio cr = unk;
            bool notSame = false;
            bool inited = false;
            if (imps.ChannelTree != null)
            {
                CollectRatioFromNodeList(imps.ChannelTree, ref cr, ref notSame, ref inited);
            }

            foreach (Ratio r in RatioExtension.ListForUI)
            {
                string cap = r.ToLocSting();
                list.Add(new UicMenuItem(list.OwnerAppWindow, cap, OnRatioClick_All, new RatioTag(r, imps.ChannelTree)));
                if (!notSame)
                    if (cr.Value == r.Value)
                        current = list.Count - 1;
            }
        }

        /// <summary>
        /// When no list is passed, both the streams and the selected index come from the current
        /// graph; a caller that passes a list supplies its own selected index. The click handler
        /// looks up the stream by the index the menu passes, not by the item parameter.
        /// </summary>
        static public void CreateAudioStreamsList(UicMenuItemList list, ref int current, List<BaseEngine.StreamItem> lnglist = null, int selectedIndex = -1)
        {
            if (lnglist == null)
                lnglist = Main.CurrentGraph_GetAudioStreams(out selectedIndex);

            int index = 0;
            foreach (BaseEngine.StreamItem lng in lnglist)
            {
                UicMenuItem mi;
                mi = new UicMenuItem(list.OwnerAppWindow, lng.Text, delegate(AppWindow wnd, int index_arg, object param)
                {
                    SwitchAudioTrack.SetAudioTrack(lnglist[index_arg]);
                    MenuPanelFunctions.LeftMenuItemTvRadioBack(wnd);
                }, lng);
                // Only the selected track is made checkable, so no other item shows a check state;
                // current is not changed here.
                mi.IsCheckable = (index == selectedIndex);
                mi.Checked = (index == selectedIndex);
                list.Add(mi);
                ++index;
            }

            // If the list is still empty, a "..." placeholder is added whose only action is to go
            // back without exiting.
            if (list.Count == 0)
            {
                list.Add(new UicMenuItem(list.OwnerAppWindow, "...", delegate(){
                    list.OwnerAppWindow.IUIMainApi_Back(EBackType.NotExit);
                }));
            }
        }

        /// <summary>
        /// Only for a current channel of video type. The zoom caption shows the stored zoom unless
        /// it is 0 or 100; for example 125 gives "Zoom 125%".
        /// </summary>
        static public void CreateVideoFunctions(UicMenuItemList list)
        {
            Channel ch = CurrentChannelStore.UI_GetCurrent_Channel();
            if (ch != null)
                if (ch.ChannelType == EChannelType.Video)
                {
                    string caption = Loc.g.GetString("Ratio");
                    if (ch.m_Ratio.Value != BaseTypes.Ratio.Unknow().Value && ch.m_Ratio.Value != new Ratio(4, 3).Value)
                        caption = caption + " " + GetRationCaption(ch.m_Ratio, true);
                    list.Add(new UicMenuItem(list.OwnerAppWindow, EMenuMode.Ratio));

                    caption = Loc.g.GetString("LetterBox");
                    if (ch.m_LetterBox != ELetterBox.None)
                        caption = caption + " " + LetterBoxFunctions.ToLocString(ch.m_LetterBox);
                    list.Add(new UicMenuItem(list.OwnerAppWindow, EMenuMode.LetterBox));



                    caption = Loc.g.GetString("Zoom");
                    if (ch.m_Zoom != 0 && ch.m_Zoom != 100)
                        caption += string.Format(" {0}%", ch.m_Zoom);

                    // Zoom, the iOS window-size submenu and the brightness or color entry all need
                    // the OSD, so none appear without it.
                    if (list.OwnerAppWindow.OSD != null)
                    {
                        list.Add(new UicMenuItem(list.OwnerAppWindow, caption, () =>
                        {
                            list.OwnerAppWindow.OSD.ShowZoomInfoPanel(true);
                        }));
                        if (GlobalCPC.CpcPlatform == ECpcPlatform.iOS )
                           AddAutoSizeWindowMenu(list);

                        if (GlobalUI.bIsBrightnessPossible)
                        {
                            // Labelled "Color" only when more than one color parameter exists and
                            // the platform is not iOS; otherwise "Brightness".
                            bool bcolor = (VideoColorsController.GetAllColorParameters().Count > 1) && (GlobalCPC.CpcPlatform != ECpcPlatform.iOS);
                            list.Add(new UicMenuItem(list.OwnerAppWindow, bcolor?Loc.g.GetString("Color"):Loc.g.GetString("Brightness"), () =>
                            {
                                Sync.UIRunAsync(list.OwnerAppWindow.OSD.ShowBrightnessPanel);
                            }));
                        }
                    }
                }
        }

        /// <summary>
        /// Zoom submenu of zoom-in, zoom-out and a fixed 100% item that sets zoom directly.
        /// </summary>
        static public void AddAutoSizeWindowMenu(UicMenuItemList list)
        {
            UicMenuItemList sub = new UicMenuItemList(list.OwnerAppWindow);
            sub.AddActionItem(EAction.ZoomIn);
            sub.AddActionItem(EAction.ZoomOut);
            sub.Add(new UicMenuItem(list.OwnerAppWindow, "100%", delegate(AppWindow wnd, int i, object o) { ZoomIn.SetZoom(100); }, (int)0));
            list.Add(new UicMenuItem(Loc.g.GetString("Zoom"), sub));
        }

        /// <summary>
        /// A ushort parameter switches the sub-channel inside the current graph, and a Channel
        /// parameter switches to that channel. Any other value switches nothing but still returns
        /// to the previous menu.
        /// </summary>
        static void OnStreamClick(AppWindow wnd, int index, object param)
        {
            if (param is ushort)
            {
                Main.SwitchSubChannel(BaseEngine.GraphID.Current(), (ushort)param, true);
            }
            else
            {
                Channel ch = param as Channel;
                if (ch != null)
                    Main.SetCurrentChannel(SetChannelParams.ParamsForChannelID(ch.m_ID, true));
            }
            MenuPanelFunctions.LeftMenuItemTvRadioBack(wnd);
        }

        /// <summary>
        /// Keys are either ushort sub-channel indexes or other objects; only ushort keys are
        /// matched against the current index. When curr_index is 0, the item at list position 0 is
        /// marked, if it has a ushort key. Example: curr_index 2 marks and checks the entry whose
        /// key is 2.
        /// </summary>
        static public void CreateChannelStreams(UicMenuItemList list, ref int current)
        {
            ushort curr_index;
            Dictionary<object, string> d = MultiLink.GetListForMenu(out curr_index);
            if (d != null)
            {
                foreach (var kvp in d)
                {
                    list.Add(new UicMenuItem(list.OwnerAppWindow, kvp.Value, OnStreamClick, kvp.Key));
                    int new_ind = list.Count - 1;
                    bool mark = false;
                    if (kvp.Key is ushort)
                    {
                        if (curr_index == 0)
                            mark = (new_ind == 0);
                        else
                            mark = (curr_index == (ushort)kvp.Key);
                    }
                    if (mark)
                    {
                        current = new_ind;
                        list[new_ind].SetChecked(true);
                    }
                }
            }
        }

        static void OnSubtitlesClick(AppWindow wnd, int index, object param)
        {
            SwitchAudioTrack.SetSubtitlesTrack((BaseEngine.StreamItem)param);
            MenuPanelFunctions.LeftMenuItemTvRadioBack(wnd);
        }
        /// <summary>
        /// Position 0 is always the disable entry with a null parameter, so stream i sits at
        /// position i + 1.
        /// </summary>
        static public void CreateChannelSubtitles(UicMenuItemList list, ref int current)
        {
            list.Add(new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("Subtitles_Disabled"), OnSubtitlesClick, null));

            int sel;
            List<BaseEngine.StreamItem> subs = Main.CurrentGraph_GetSubtitles(out sel);

            foreach (BaseEngine.StreamItem i in subs)
            {
                list.Add(new UicMenuItem(list.OwnerAppWindow, i.Text, OnSubtitlesClick, i));
            }

            // With subtitles off, the disable entry is current. Otherwise current is sel + 1 but
            // at least 1: sel -1 or 0 gives 1 and sel 2 gives 3, while a result past the list end
            // gives -1, meaning no mark.
            if (list.Count > 1)
            {
                if (!Engines.Settings.EnginesSettings.bEnableSubtitles)
                {
                    current = 0;
                }
                else
                {
                    current = Math.Max(1, sel + 1);
                    if (current >= list.Count)
                        current = -1;
                }
            }
            else
            {
                // With no subtitle streams, the disable entry is checked exactly when subtitles
                // are turned off.
                list[0].SetChecked(!Engines.Settings.EnginesSettings.bEnableSubtitles);
            }
        }

    }//class PlaybackMenusSubsFunctions
}
