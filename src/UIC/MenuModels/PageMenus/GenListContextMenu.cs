/*
 * Builds the context menu for a channel list's disliked channels. One item clears skip counters
 * across the tree. When disliked nodes exist and deletion is not hidden, a second item asks for
 * confirmation, removes those nodes from the tree, saves it, and deletes their local files.
 */
using ChList;
using CPC;
using Providers.LocalFiles;
using UIC.Helpers;
using UIC.PopupDialogs;
using System;
using System.Collections.Generic;
using System.Text;
using UIC.LeftSide;
using UIC.MenuModels.PopupContextMenus.ChListMenuSubs;
using UIC.PlatformDepended;

namespace UIC.MenuModels.PageMenus
{
    class GenListContextMenu
    {
        /// <summary>
        /// Leaves the list empty when no tree is found; GetParamOrCurrentTree has already played
        /// the error sound.
        /// </summary>
        public static void ChannelList_DislikedMenu(LeftSideInitParams imps, UicMenuItemList list, bool isGUImenu, object param)
        {

            ChannelTree tree = ChListMenuSubsFunctions.GetParamOrCurrentTree(imps);

            if (tree == null)
            {
                return;
            }


            // Clears m_SkipCounter only on channels whose count is positive, saves just those
            // channels' parameter fields, then shows the EPG or channel list.
            UicMenuItem m = new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("Relation reset"), delegate ()
            {
                if (tree != null)
                {
                    foreach (Node node in tree.Enums_GetAllChannelsNodes())
                    {
                        if (node.Channel.m_SkipCounter > 0)
                        {
                            node.Channel.m_SkipCounter = 0;
                            ChList.ChannelList._m.TrySaveSingleChannelFromBase(node.Channel, node.Channel.m_ID, ChList.Storage.ChannelsStorage.EQickSaveFields.Params);
                        }
                    }
                }

                MenuPanelFunctions.ShowEpgOrTvChannelList(list.OwnerAppWindow);
            }
            );


            list.Add(m);


            // The disliked nodes are captured once, when the menu is built; the delete action
            // works on this list, not on a fresh query.
            List<Node> disliked_nodes = (tree != null) ? tree.Enums_GetDislikedChannelsNodes() : new List<Node>();

            if (disliked_nodes.Count > 0)
            {
                if (!CPC.Customization.Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.Menu_DeleteOrProperites))
    				list.Add(new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("Delete"), delegate ()
                {
                    // The caption adds the snapshot count, e.g. 3 nodes append "(3 " plus the
                    // localized files word and ")".
                    string caption = string.Format("{0}\n({1})", Loc.g.GetString("Confirmation_Delete"), disliked_nodes.Count.ToString() + " " + Loc.g.GetString("FolderInfo_files"));
                    MessageBox.ShowMessageBox(Loc.g.GetString("Caption_Confirmation"), caption, () =>
                    {

                        // File paths are resolved while the nodes are still in the tree; files on
                        // disk are removed only after the tree is saved.
                        List<string> files_to_delete_l = new List<string>();
                        LocalFilesProviderBase l_prov = null;

                        foreach (Node node in disliked_nodes)
                        {

                            // The provider is looked up again only when the channel's device ID is
                            // not on the same net base as the cached provider. Channels whose
                            // provider is not a LocalFilesProviderBase add no file.
                            if (l_prov == null
                                || !l_prov.GetDeviceID().IsSameNetBase(node.Channel.m_ID.m_DevID))
                            {
                                l_prov = Providers.ProvidersManager._m.FindProviderForDeviceID(node.Channel.m_ID.m_DevID) as LocalFilesProviderBase;
                            }

                            if (l_prov != null)
                            {
                                string fname = l_prov.RestoreFileName(node.Channel);

                                if (!string.IsNullOrEmpty(fname))
                                {
                                    files_to_delete_l.Add(fname);
                                }
                            }
                        }

                        tree.DeleteSelectedOrList(disliked_nodes, ChannelTree.EDeleteChannelsMode.FromCurrent);

                        tree.Save(null);

                        // Each delete has its own try, so one failure is logged and the remaining
                        // files are still processed.
                        foreach (string fname in files_to_delete_l)
                        {
                            try
                            {
                                if (System.IO.File.Exists(fname))
                                {
                                    System.IO.File.Delete(fname);
                                }
                            }
                            catch (Exception e)
                            {
                                UILog.Log("Delete files error! " + e.ToString());
                            }
                        }
                    }, list.OwnerAppWindow);
                    // Runs right after ShowMessageBox is called, not from the confirmation
                    // callback.
                    list.OwnerAppWindow.IUIMainApi_Back(AppWindows.EBackType.NormalAndNoCloseMessageBox, AppWindows.ELeftSideDialogButton.OK, false);
                }));
            }
        }
    }
}
