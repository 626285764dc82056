/*
 * Builds the menu entries for disliked channels: a per-channel toggle, and a submenu that resets,
 * shares or deletes the disliked channels of a tree. AddDislikeItem adds the toggle only for
 * network-tuner channels whose device NetProviders reports as needing a skip counter, and only
 * while both hide flags it checks are off. DislikedMenu resolves the tree through
 * ChListMenuSubsFunctions.GetParamOrCurrentTree and always adds the reset item. Share and Delete
 * are added only when the tree has disliked channels. Both turn each channel into a local file
 * name through the provider that owns its device.
 */
using System.Collections.Generic;
using BaseTypes;
using ChList;
using ChList.Storage;
using CPC;
using CPC.Customization;
using CPC.Engines.Storage;
using CPC.Loc;
using CPC.PlatformDepended;
using Providers;
using Providers.Devices;
using Providers.LocalFiles;
using UIC.AppWindows;
using UIC.DialogPanels;
using UIC.Menus.Abstract;
using UIC.MenuModels.ChListMenuSubs;
using UIC.PlatformDepended.API;
using UIC.PopupDialogs;

namespace UIC.MenuModels.ChListMenuSubs
{
    internal class ChListMenuSubsDislike
    {
        public static void AddDislikeItem(UicMenuItemList list, Node node)
        {
            if (node != null && node.Type == Node.EType.Channel && !Manager.Current.IsHide(BaseCustom.EHideFlags.Menu_DeleteOrProperites) && node.Type == Node.EType.Channel && node.Channel.m_TunerType == ETunerType.Network && NetProviders.IsNeedSkipCounter(node.Channel.m_ID.m_DevID))
            {
                if (Manager.Current.IsHide(BaseCustom.EHideFlags.Dislike) == false)
                {
                    // The check mark shows the channel's current dislike state, so the same action
                    // reads as "dislike" or "undo dislike".
                    list.AddActionItem(Actions.EAction.ToggleDislike).SetChecked(ChannelsCountersManager.IsDislikeChannel(node.Channel));
                }
            }
        }

        public static void DislikedMenu(DlgPanelInitParams imps, UicMenuItemList list, bool isGUImenu, object param)
        {
            // A null tree has already played the error sound, so the menu is simply left empty.
            ChannelTree tree = ChListMenuSubsFunctions.GetParamOrCurrentTree(imps);
            if (tree == null)
            {
                return;
            }

            // Reset covers every channel in the tree, not only the disliked list, by zeroing the
            // skip counter that marks a dislike.
            UicMenuItem mit = new UicMenuItem(list.OwnerAppWindow, g.GetString("Relation reset"), delegate
            {
                if (tree != null)
                {
                    foreach (Node nd in tree.Enums_GetAllChannelsNodes())
                    {
                        // Only channels whose counter was positive are changed and saved, and only
                        // their Counters fields are written.
                        if (nd.Channel.m_SkipCounter > 0)
                        {
                            nd.Channel.m_SkipCounter = 0;
                            ChList.ChannelList._m.TrySaveSingleChannelFromBase(nd.Channel, nd.Channel.m_ID, ChannelsStorage.EQickSaveFields.Counters);
                        }
                    }
                }

                MenuPanelFunctions.ShowEpgOrTvChannelList(list.OwnerAppWindow);
            }
            );
            list.Add(mit);

            // This list is taken once when the menu is built, and both the Share and Delete
            // closures work on that same list later.
            List<Node> disliked_nodes = tree != null ? tree.Enums_GetDislikedChannelsNodes() : new List<Node>();
            if (disliked_nodes.Count == 0)
            {
                return;
            }

            if (GlobalUI.IsShareFilesPosssible)
            {
                mit = new UicMenuItem(list.OwnerAppWindow, g.GetString("Share"), delegate
                {
                    List<string> list_files = new List<string>();
                    LocalFilesProviderBase p = null;
                    foreach (Node nd in disliked_nodes)
                    {
                        // Share checks the dislike state again at click time, so a channel
                        // undisliked since the menu opened is left out.
                        if (nd.Type == Node.EType.Channel && ChannelsCountersManager.IsDislikeChannel(nd.Channel))
                        {
                            // The last provider is kept while consecutive channels share its
                            // network base, which avoids a lookup for each channel of the same
                            // device.
                            if (p == null || p.GetDeviceID().IsSameNetBase2(nd.Channel.m_ID.m_DevID) == false)
                            {
                                p = ProvidersManager._m.FindProviderForDeviceID(nd.Channel.m_ID.m_DevID) as LocalFilesProviderBase;
                            }

                            // Channels without a local-files provider, or with no restorable file
                            // name, add nothing to the list.
                            if (p != null)
                            {
                                string fn = p.RestoreFileName(nd.Channel);
                                if (!string.IsNullOrEmpty(fn))
                                {
                                    list_files.Add(fn);
                                }
                            }
                        }
                    }

                    // The list passed here may be empty if no disliked channel resolved to a file.
                    Clipboard.ShareUris(list_files);
                    MenuPanelFunctions.ShowEpgOrTvChannelList(list.OwnerAppWindow);
                }
                );
                list.Add(mit);
            }

            if (!Manager.Current.IsHide(BaseCustom.EHideFlags.Menu_DeleteOrProperites))
            {
                list.Add(new UicMenuItem(list.OwnerAppWindow, g.GetString("Delete"), delegate
                {
                    // The count is that of the captured list; with 3 nodes the second line reads
                    // "(3 " plus the localized files word and ")".
                    string msg = string.Format("{0}\n({1})", g.GetString("Confirmation_Delete"), disliked_nodes.Count + " " + g.GetString("FolderInfo_files"));
                    MessageBox.ShowMessageBox(
                        g.GetString("Caption_Confirmation"),
                        msg,
                        delegate
                        {
                            // File names are resolved before the nodes are removed and the tree is
                            // saved; the files themselves are deleted only after that.
                            List<string> list_files = new List<string>();
                            LocalFilesProviderBase p = null;
                            foreach (Node nd in disliked_nodes)
                            {
                                if (p == null || p.GetDeviceID().IsSameNetBase2(nd.Channel.m_ID.m_DevID) == false)
                                {
                                    p = ProvidersManager._m.FindProviderForDeviceID(nd.Channel.m_ID.m_DevID) as LocalFilesProviderBase;
                                }

                                if (p != null)
                                {
                                    string fn = p.RestoreFileName(nd.Channel);
                                    if (!string.IsNullOrEmpty(fn))
                                    {
                                        list_files.Add(fn);
                                    }
                                }
                            }

                            // NoBindingsMove is passed as the delete mode, then the tree is saved
                            // at once so the removal persists.
                            tree.DeleteSelectedOrList(disliked_nodes, ChannelTree.EDeleteChannelsMode.NoBindingsMove);
                            tree.Save(null);
                            foreach (string s in list_files)
                            {
                                // Each file gets its own try, so one failed delete is logged and
                                // the remaining files are still processed.
                                try
                                {
                                    if (System.IO.File.Exists(s))
                                    {
                                        System.IO.File.Delete(s);
                                    }
                                }
                                catch (System.Exception ex)
                                {
                                    UILog.Log("Delete files error! " + ex.ToString());
                                }
                            }

                        },
                        list.OwnerAppWindow
                        );
                    // This back step runs as soon as the message box is raised, not from its
                    // callback, using a back type that names the box as not to be closed.
                    list.OwnerAppWindow.IUIMainApi_Back(EBackType.NormalAndNoCloseMessageBox, ELeftSideDialogButton.OK, false);
                }
                )
                );
            }
        }
    }
}
