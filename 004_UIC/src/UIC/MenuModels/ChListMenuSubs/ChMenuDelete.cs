/*
 * Offers a "Delete" item for selected channel-list nodes and runs the delete once the user
 * confirms it. The confirmation text lists the selection through GetCaption. On OK, Download
 * channels first go through the file sync step. Only if all of those succeed is the selection
 * removed to the bin in its owner tree, the list refreshed and the tree saved. Afterwards the page
 * is closed or edit mode is switched off, depending on bPage; a failure only beeps.
 */
using System;
using System.Collections.Generic;
using System.Text;

using CPC;
using CPC.Epg;
using CPC.PlatformDepended;

using CPC.Tuners;
using CPC.Engines;
using CPC.Loc;
using CPC.Customization;

using UIC;
using UIC.AppWindows;
using UIC.LeftSide;
using UIC.MenuModels;
using UIC.DialogPanels;
using UIC.PopupDialogs;
using UIC.Actions;
using UIC.Helpers;
using UIC.MenuCommon;

using BaseTypes;

namespace UIC.MenuModels.ChListMenuSubs
{
    class ChMenuDelete
    {
        /// <summary>
        /// Joins node texts with commas, up to four names, and adds ", ... " with the total count
        /// when there are more. Example: six nodes A to F give "A, B, C, D, ... 6". Exactly four
        /// give "A, B, C, D", and an empty list gives an empty string.
        /// </summary>
        static string GetCaption(List<ChList.Node> nodes)
        {
            if (nodes.Count == 0)
                return "";

            StringBuilder caption = new StringBuilder();
            int count = 0;
            foreach (ChList.Node node in nodes)
            {
                if (count > 3)
                {
                    caption.Append(", ... ");
                    caption.Append(nodes.Count);
                    break;
                }
                if (caption.Length > 0)
                    caption.Append(", ");
                caption.Append(node.Text);
                count++;
            }

            return caption.ToString();
        }

        static public void AddItemIfNeed(UicMenuItemList list, List<ChList.Node> selectedNodes , bool bPage)
        {
            // A customization hide flag suppresses the item entirely.
            if (Manager.Current.IsHide(global::CPC.Customization.BaseCustom.EHideFlags.Menu_DeleteOrProperites))
                return;

            if (selectedNodes.Count == 0)
                return;

            list.Add(new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("Delete"), 
                delegate() {
                    RaiseMessageBoxForDelete(selectedNodes, list.OwnerAppWindow , bPage);
                }));
        }

        /// <summary>
        /// Precondition: selectedNodes must not be empty, because the OK handler reads
        /// selectedNodes[0]. AddItemIfNeed ensures this for the items it creates.
        /// </summary>
        static public void RaiseMessageBoxForDelete(List<ChList.Node> selectedNodes, AppWindow OwnerAppWindow , bool bPage)
        {
            string content = Loc.g.GetString("Confirmation_Delete") +
                string.Format("\n{0}", GetCaption(selectedNodes));

            MessageBox.ShowMessageBox(Loc.g.GetString("Caption_Confirmation"), content,
                delegate {
                    // Only Download channels go through FileSyncModifier. Each call's result is
                    // combined into bAllDeleted, so any failed file stops the tree delete.
                    bool bAllDeleted = true;
                    bool bDeleted;
                    ChList.ChannelTree ownerTree = selectedNodes[0].ParentChannelTree;
                    foreach (ChList.Node node in selectedNodes)
                        switch (node.Type)
                        {
                            case ChList.Node.EType.Folder:
                                {
                                    foreach (ChList.Node chNode in node.Nodes)
                                    {
                                        if (chNode.Type == ChList.Node.EType.Channel && chNode.Channel.m_TunerType == ETunerType.Download)
                                        {
                                            UIC.Providers.LocalFiles.FileSyncModifier.OnDelete(chNode.Channel, out bDeleted);
                                            bAllDeleted &= bDeleted;
                                        }
                                    }
                                }
                                break;

                            case ChList.Node.EType.Channel:
                                if (node.Channel.m_TunerType == ETunerType.Download)
                                {
                                    UIC.Providers.LocalFiles.FileSyncModifier.OnDelete(node.Channel, out bDeleted);
                                    bAllDeleted &= bDeleted;
                                }
                                break;
                        }

                    if (bAllDeleted && ownerTree != null)
                    {
                        // When the first node has a source node that lies in a tree, that tree
                        // becomes the owner and each node is replaced by its source. Nodes without
                        // a source are dropped. The caller's list is changed in place, and
                        // RemoveAt(i--) keeps the index on the next element.
                        ChList.Node an = selectedNodes[0].SourceNode;   //if search list and select back 
                        if (an != null)
                        {
                            ChList.ChannelTree tree = an.ParentChannelTree;
                            if (tree != null)
                            {
                                ownerTree = tree;
                                for (int i = 0; i < selectedNodes.Count; i++)
                                {
                                    ChList.Node child = selectedNodes[i].SourceNode;
                                    if (child != null)
                                        selectedNodes[i] = child;
                                    else
                                        selectedNodes.RemoveAt(i--);
                                }
                            }
                        }
                        // Removal to the bin comes before the refresh and the save, so the saved
                        // tree already reflects the delete.
                        ownerTree.DeleteSelectedOrList(selectedNodes, ChList.ChannelTree.EDeleteChannelsMode.remove_to_bin);
                        OwnerAppWindow.LeftSideManager.SendSimpleCommand(EUICSimpleCommands.RefreshChannelList);
                        ownerTree.Save();
                        // A delete started from a page leaves that page with Back. Otherwise edit
                        // mode is switched off.
                        if (bPage)
                        {
                            OwnerAppWindow.IUIMainApi_Back(EBackType.NormalAndNoCloseMessageBox, ELeftSideDialogButton.OK , false);
                        }
                        else
                        {
                            OwnerAppWindow.EditModeManager.Enable(false);
                        }
                    }
                    else
                        SystemFunctions.ErrorBeep();
                }, OwnerAppWindow);
        }

        /// <summary>
        /// Wraps a single node for AddItemIfNeed. A null node adds nothing, and bPage is false
        /// here.
        /// </summary>
        static public void AddDeleteItem(UicMenuItemList list , ChList.Node node)
        {
            if (node == null)
                return;
            List<ChList.Node> nodes = new List<ChList.Node>();
            nodes.Add(node);
            AddItemIfNeed(list, nodes , false);
        }

    }
}
