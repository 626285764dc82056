/*
 * Adds and handles the "Adult channel" toggle for channel-list selections. AddItemIfNeed
 * classifies the selection through IsAdultNodes and shows a checkable item that is checked when
 * any channel is adult. It records that check state in g_LastAdultValue, and the click handler
 * applies its inverse to every channel collected from the selection. The public single-node
 * overloads toggle one channel directly. When parent control is requested, the change waits for
 * the OK handler of a popup panel.
 */
using System;
using System.Collections.Generic;

using BaseTypes;

using CPC.Loc;
using CPC.Tuners;
using CPC.Epg;

using UIC;
using UIC.AppWindows;
using UIC.MenuModels;

namespace UIC.MenuModels.ChListMenuSubs
{
    class ChMenuAdult
    {
        /// <summary>
        /// Check state of the last item built by AddItemIfNeed. The click handler reads it back, so
        /// a click acts on the state of the most recently built item.
        /// </summary>
        static bool g_LastAdultValue;

        enum EAdultNodesState
        {
            NoChannels=0,
            AnyAdult,
            NoAdult
        }

        /// <summary>
        /// Looks only at top-level nodes and the direct children of folders, and skips channels
        /// whose tuner type is Download. Returns AnyAdult at the first adult channel. Otherwise it
        /// returns NoAdult if at least one counted channel was seen, else NoChannels, which is also
        /// the result for an empty list.
        /// </summary>
        static EAdultNodesState IsAdultNodes(List<ChList.Node> nodes)
        {
            bool hasChannelsType = false;
            foreach (ChList.Node node in nodes)
            {
                switch (node.Type)
                {
                    case ChList.Node.EType.Folder:
                        {
                            foreach (ChList.Node chnode in node.Nodes)
                            {
                                if (chnode.Type == ChList.Node.EType.Channel)
                                    if (chnode.Channel.m_TunerType != ETunerType.Download)
                                    {
                                        hasChannelsType = true;
                                        if (chnode.Channel.IsFlag(EChFlags.Adult))
                                            return EAdultNodesState.AnyAdult;
                                    }
                            }
                        }
                        break;

                    case ChList.Node.EType.Channel:
                        if (node.Channel.m_TunerType != ETunerType.Download)
                        {
                            hasChannelsType = true;
                            if (node.Channel.IsFlag(EChFlags.Adult))
                                return EAdultNodesState.AnyAdult;
                        }
                        break;
                }
            }
            if (!hasChannelsType)
                return EAdultNodesState.NoChannels;

            return EAdultNodesState.NoAdult;
        }

        static public void AddItemIfNeed(UicMenuItemList list, List<ChList.Node> selectedNodes)
        {
            EAdultNodesState adultState = IsAdultNodes(selectedNodes);

            if (adultState != EAdultNodesState.NoChannels)
            {
                UicMenuItem item = new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("Adult channel"),
                    OnAdultChannelClick, selectedNodes);
                item.IsCheckable = true;
                // Example: one adult and two ordinary channels give AnyAdult, so the item is
                // checked and g_LastAdultValue becomes true. A click then sets v to false and
                // clears the adult state of all three channels.
                item.Checked = g_LastAdultValue = (adultState == EAdultNodesState.AnyAdult);
                list.Add(item);
            }
        }

        static void OnAdultChannelClick(AppWindow wnd, int index, Object param)
        {
            // The new value is fixed before any dialog opens, so it is the inverse of the check
            // state shown when the menu was built.
            bool v = !g_LastAdultValue;
            List<ChList.Node> folder_node = param as List<ChList.Node>;
            if (folder_node == null)
                return;

            // With parent control requested, the state is set only from the popup's OK event. The
            // edit-mode and list updates below still run at once.
            if (ChList.ChListOptions.g_ParentControl.IsParentControlRequested())
            {
                DialogPanels.DlgPanelInitParams pars = new DialogPanels.DlgPanelInitParams();
                pars.PopupOKEvent = new NoPCL.SimpleEventHandler(delegate {
                    OnAdultChannelClickSet(folder_node, v);
                });
                wnd.RaisePopupDlgPanel(LeftSide.ELeftSideMode.ParentControl, pars);
            }
            else
            {
                OnAdultChannelClickSet(folder_node, v);
            }
            wnd.EditModeManager.Enable(false);
            MenuPanelFunctions.ShowEpgOrTvChannelList(wnd);
        }

        /// <summary>
        /// Collects channel nodes and the direct channel children of folders, Download channels
        /// included. All of them are set to v in one SetChannelAdultChannelsState call.
        /// </summary>
        static void OnAdultChannelClickSet(List<ChList.Node> folders , bool v)
        {
            List<Channel> channels = new List<Channel>();
            foreach (ChList.Node node in folders)
                switch (node.Type)
                {
                    case ChList.Node.EType.Folder:
                        {
                            foreach (ChList.Node chnode in node.Nodes)
                            {
                                if (chnode.Type == ChList.Node.EType.Channel)
                                    channels.Add(chnode.Channel);
                            }
                        }
                        break;

                    case ChList.Node.EType.Channel:
                        channels.Add(node.Channel);
                        break;
                }
            ChList.ChListOptions.g_ParentControl.SetChannelAdultChannelsState(channels ,  v , true);
        }

        /// <summary>
        /// Toggles the current node of the channel list. Nothing happens when that node is null or
        /// is not a channel.
        /// </summary>
        static public void OnAdultChannelClick(AppWindow wnd)
        {
            ChList.Node node = wnd.ChannelListState.CurrentNode;
            OnAdultChannelClick(wnd, node);
        }

        static public void OnAdultChannelClick(AppWindow wnd , ChList.Node node)
        {
            if (node == null || node.Type != ChList.Node.EType.Channel)
                return;

            if (ChList.ChListOptions.g_ParentControl.IsParentControlRequested())
            {
                DialogPanels.DlgPanelInitParams pars = new DialogPanels.DlgPanelInitParams();
                pars.PopupOKEvent = new NoPCL.SimpleEventHandler(delegate {
                    // At OK time the current state is read through IsAdultChannel by channel ID
                    // and then inverted.
                    ChList.ChListOptions.g_ParentControl.SetChannelAdultChannelState(node.Channel, !ChList.ChListOptions.g_ParentControl.IsAdultChannel(node.Channel.m_ID), true);
                    MenuPanelFunctions.ShowEpgOrTvChannelList(wnd);
                    if (wnd.LeftSideManager != null)
                        wnd.LeftSideManager.SendSimpleCommand(EUICSimpleCommands.RefreshChannelList , null);
                });
                wnd.RaisePopupDlgPanel(LeftSide.ELeftSideMode.AskPassword , pars);
                // Returns early because the refresh below already runs inside the OK handler.
                return;
            }
            else
            {
                // Without parent control, the current state comes from the channel's Adult flag.
                bool flg = node.Channel.IsFlag(EChFlags.Adult);
                ChList.ChListOptions.g_ParentControl.SetChannelAdultChannelState(node.Channel, !flg, true);
                MenuPanelFunctions.ShowEpgOrTvChannelList(wnd);
            }
            if (wnd.LeftSideManager != null)
                wnd.LeftSideManager.SendSimpleCommand(EUICSimpleCommands.RefreshChannelList, null);
        }
    }
}
