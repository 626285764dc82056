/*
 * Builds the dislike-related channel-list menu entries. AddDislikeItem adds a checked toggle for
 * one channel node. DislikedMenu builds a submenu over the tree returned by
 * ChListMenuSubsFunctions.GetParamOrCurrentTree: a reset of the skip counters, then sharing and
 * deleting the files of disliked channels when any exist. The disliked node list is taken once,
 * when the submenu is built, and the Share and Delete handlers both work on that captured list.
 * Each channel's file is found through the local-files provider that owns the channel's device ID.
 */
using System;
using System.Collections.Generic;
using UIC;
using UIC.AppWindows;
using UIC.Actions;
using ChList;
using CPC;
using CPC.Customization;
using CPC.Engines.Storage;
using BaseTypes;
using static CPC.Loc;
using NoPCL;
using ChList.Helpers;
using ChList.Tree;
using Providers;
using ChList.Storage;
using UIC.PopupDialogs;
using UIC.DialogPanels;
using UIC.PlatformDepended;
using Providers.Devices;
using Providers.LocalFiles;

namespace UIC.MenuModels.ChListMenuSubs
{
    internal class ChListMenuSubsDislike
    {
        /// <summary>
        /// Adds nothing for a null node or a non-channel node, or when customization hides the
        /// delete/properties menu.
        /// </summary>
        public static void AddDislikeItem(UicMenuItemList list, Node node)
        {
            if (node != null)
            {
                if (node.Type is Node.EType.Channel)
                {
                    if (CPC.Customization.Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.Menu_DeleteOrProperites)) if (node.Type is Node.EType.Channel) return;

                    // The toggle is offered only for IPTV channels whose device
                    // NetProviders.IsNeedSkipCounter accepts, and only while the Dislike flag is
                    // not hidden. Its check mark mirrors ChannelsCountersManager.IsDislikeChannel
                    // at build time.
                    if (node.Type is Node.EType.Channel && node.Channel.m_TunerType is BaseTypes.ETunerTypes.IPTV && Providers.Devices.NetProviders.IsNeedSkipCounter(node.Channel.m_ID.m_DevID))
                    {
                        if (!CPC.Customization.Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.Dislike))
                        {
                            list.AddActionItem(UIC.Actions.EAction.ToggleDislike).SetChecked(ChannelsCountersManager.IsDislikeChannel(node.Channel));
                        }
                    }
                }
            }
        }
        public static void DislikedMenu(UIC.DialogPanels.DlgPanelInitParams imps, UicMenuItemList list, bool isGUImenu, object param)
        {
            var tree = ChListMenuSubsFunctions.GetParamOrCurrentTree(imps);
            // With no tree the submenu stays empty, and the helper has already played the error
            // sound.
            if (tree == null) return;

            // The reset item is added even when nothing is disliked. It zeroes m_SkipCounter on
            // every channel node whose counter is positive and saves only the SkipCounter field of
            // each changed channel, so channels with a zero counter are not written.
            var b = new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("Relation reset"), delegate
            {
                if (tree != null) foreach (var item in tree.Enums_GetAllChannelsNodes())
                    {
                        if (item.Channel.m_SkipCounter > 0)
                        {
                            item.Channel.m_SkipCounter = 0;
                            ChList.ChannelList._m.TrySaveSingleChannelFromBase(item.Channel, item.Channel.m_ID, ChannelsStorage.EQickSaveFields.SkipCounter);
                        }
                    }

                MenuPanelFunctions.ShowEpgOrTvChannelList(list.OwnerAppWindow);
            });
            list.Add(b);

            var disliked_nodes = tree != null ? tree.Enums_GetDislikedChannelsNodes() : new List<Node>();
            // With no disliked channels the submenu holds just the reset item.
            if (disliked_nodes.Count == 0) return;

            // Sharing is offered only where the platform reports that sharing files is possible.
            if (GlobalUI.IsShareFilesPossible)
            {
                b = new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("Share"), delegate
                {
                    var uris = new List<string>();
                    LocalFilesProviderBase local_provider = null;

                    foreach (var node in disliked_nodes)
                    {
                        // The dislike state is checked again at click time, so channels that
                        // stopped being disliked after the menu was built are left out.
                        if (node.Type is Node.EType.Channel && ChannelsCountersManager.IsDislikeChannel(node.Channel))
                        {
                            // The provider is reused while consecutive channels share the same
                            // network base of device ID. It is looked up again when the device
                            // changes or when the last lookup found no local-files provider.
                            // Channels without such a provider, or without a restorable file name,
                            // add no URI.
                            if (local_provider is null || !local_provider.GetDeviceID().IsSameNetBase2(node.Channel.m_ID.m_DevID))
                            {
                                local_provider = ProvidersManager._m.FindProviderForDeviceID(node.Channel.m_ID.m_DevID) as LocalFilesProviderBase;
                            }
                            {
                                if (local_provider != null)
                                {
                                    var uri = local_provider.RestoreFileName(node.Channel);
                                    if (!string.IsNullOrEmpty(uri))
                                        uris.Add(uri);
                                }
                            }
                        }
                    }

                    UIC.PlatformDepended.API.Clipboard.ShareUris(uris);

                    MenuPanelFunctions.ShowEpgOrTvChannelList(list.OwnerAppWindow);
                });
                list.Add(b);
            }

            // Delete shares the customization flag that also hides the single-channel dislike
            // toggle.
            if (!CPC.Customization.Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.Menu_DeleteOrProperites))
            {
                list.Add(new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("Delete"), delegate
                {
                    var items = new List<Node>();

                    var cap = Loc.g.GetString("Confirmation_Delete");
                    // The message is the confirmation text with the count under it. For example,
                    // three disliked nodes give the text, a newline and "(3 " followed by the
                    // localized files word and ")". The count is of nodes, not of files found.
                    var msg = string.Format("{0}\n({1})", cap, disliked_nodes.Count.ToString() + " " + Loc.g.GetString("FolderInfo_files"));

                    MessageBox.ShowMessageBox(Loc.g.GetString("Caption_Confirmation"), msg, delegate ()
                    {
                        var recycled_paths = new List<string>();

                        LocalFilesProviderBase local_provider = null;

                        // File names are restored first, with the same provider caching as in
                        // Share, and only then does DeleteSelectedOrList remove the nodes and the
                        // tree get saved.
                        foreach (var node in disliked_nodes)
                        {
                            if (local_provider is null || !local_provider.GetDeviceID().IsSameNetBase2(node.Channel.m_ID.m_DevID))
                            {
                                local_provider = ProvidersManager._m.FindProviderForDeviceID(node.Channel.m_ID.m_DevID) as LocalFilesProviderBase;
                            }
                            {
                                if (local_provider != null)
                                {
                                    var filename = local_provider.RestoreFileName(node.Channel);
                                    if (!string.IsNullOrEmpty(filename))
                                        recycled_paths.Add(filename);
                                }
                            }
                        }

                        tree.DeleteSelectedOrList(disliked_nodes); tree.Save(null);

                        foreach (var recycled_path in recycled_paths)
                        {
                            // Each file is deleted in its own try block, so a failure is logged
                            // and the remaining files are still processed. Paths that no longer
                            // exist are skipped.
                            try
                            {
                                if (System.IO.File.Exists(recycled_path))
                                    System.IO.File.Delete(recycled_path);
                            }
                            catch (Exception ex)
                            {
                                UILog.Log("Delete files error! " + ex.ToString());
                            }
                        }
                    }, list.OwnerAppWindow);

                    // This runs right after ShowMessageBox is called; the deletion itself sits in
                    // the callback passed to it.
                    list.OwnerAppWindow.IUIMainApi_Back(EBackType.NormalAndNoCloseMessageBox, ELeftSideDialogButton.OK, false);
                }));
            }
        }
    }

}
