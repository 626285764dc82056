/*
 * Builds the edit and channel-list context menu for the channel tree shown in the main form, and
 * supplies the shortcut actions that edit that tree. The Create overloads find the target node,
 * either the one under the mouse or the first selected one, and ask the source tree what that node
 * allows. They then pass the capabilities and the groups that can't be controlled to the wider
 * Create overload, which builds the items. The overrides and nested action classes fetch the
 * current UI channel tree from MainForm._m each time they run instead of holding it. Cut reuses
 * Copy's clipboard helper and then Delete's removal without a dialog.
 */
namespace ElmeVex.Menu
{
    using BaseTypes;
    using CPC.Loc;
    using CPC.UI.MenuPanels;
    using DaldeRix.Skins.Channels;
    using ElmeVex;
    using ElmeVex.PEWrapper;
    using System;
    using System.IO;
    using System.Diagnostics;
    using System.Drawing;
    using System.Windows.Forms;

    using ChList;
    using NotModalForms;
    using PopupDialogs;
    using UIC;
    using UIC.AppWindows;
    using UIC.Actions.MenuHotKeysActions;
    using UIC.LeftMenuPages.TopMenu;
    using UIC.PlatformDepended;

    internal class EditAndChannelListContextMenu : UicEditAndChannelListContextMenu
    {
        /// <summary>
        /// For callers that don't need the resolved list node. The node found is thrown away.
        /// </summary>
        public UicMenuItemList Create(bool fromMainMenu)
        {
            ChList.Node retChListNode = null;
            return Create(fromMainMenu, ref retChListNode);
        }

        /// <summary>
        /// When fromMainMenu is false, the node under the mouse pointer is the target. If that node
        /// is not already among the selected nodes, the selection is replaced by it. A right-click
        /// inside a multi-selection therefore keeps the whole selection, while one outside it moves
        /// the selection first. ch_node is written only when a source tree exists; otherwise it
        /// keeps the value passed in.
        /// </summary>
        public UicMenuItemList Create(bool fromMainMenu, ref ChList.Node ch_node)
        {
            var gui_ch_tree = MainForm._m.GetUIChannelTree();
            ChannelNode current_node = null;
            // Defaults used when there is no UI tree: zero caps, no groups, no mask mode and a
            // null source tree.
            ChList.EListCaps caps = 0;
            ChList.Tree.EGroupType[] non_controllable_groups = new ChList.Tree.EGroupType[0];
            bool isMaskMode = false;
            ChList.ChannelTree m_SourceTree = null;
            if (gui_ch_tree != null)
            {
                if (fromMainMenu == false)
                {
                    Point point = gui_ch_tree.PointToClient(Control.MousePosition);
                    current_node = gui_ch_tree.GetNodeAt(point);

                    if (current_node != null)
                        if (gui_ch_tree.SelectedNodes == null || Array.IndexOf(gui_ch_tree.SelectedNodes, current_node) < 0)
                            gui_ch_tree.SelectedNode = current_node;
                }

                m_SourceTree = gui_ch_tree.m_SourceTree;
                if (gui_ch_tree.m_SourceTree != null)
                {
                    isMaskMode = gui_ch_tree.IsMaskMode();
                    // Covers a call from the main menu and a right-click on empty space: the first
                    // selected node is used instead.
                    if (current_node == null)
                    {
                        var list = gui_ch_tree.SelectedNodes;
                        if (list != null && list.Length > 0)
                            current_node = list[0];
                    }
                    // current_node may still be null here, for example when nothing is selected
                    // and nothing is under the pointer.
                    ch_node = ChTreeGuiControl.GetMyNode(current_node);
                    caps = gui_ch_tree.m_SourceTree.Info_GetCaps(ch_node, gui_ch_tree.IsMaskMode(), out non_controllable_groups);
                }
            }
            
            return Create(AppWindowsManager.CurrentWindow, caps, non_controllable_groups, m_SourceTree, isMaskMode, ch_node, fromMainMenu);
        }

        /// <summary>
        /// Opens the selected channel's local file, or its folder when openfolder is true, with the
        /// shell's default handler. It beeps when there is no tree, no selection, or the node is
        /// not a local file. Any exception from Process.Start is swallowed, so a missing file gives
        /// no feedback.
        /// </summary>
        protected override void OpenFileInOtherApplication(bool openfolder)
        {
            var ctc = MainForm._m.GetUIChannelTree();
            if (ctc == null)
            {
                GuiSounds.ErrorBeep();
                return;
            }
            ChannelNode cn = ctc.SelectedNode;
            if (cn == null)
                GuiSounds.ErrorBeep();
            else
            {
                var n = ChTreeGuiControl.GetMyNode(cn);
                if (n == null || !n.IsLocalFile)
                    GuiSounds.ErrorBeep();
                else
                {
                    try
                    {
                        if (openfolder)
                        {
                            // Example: an m_Url of "a\b\c.ts" gives the directory "a\b", which is
                            // opened instead of the file.
                            string dir = Path.GetDirectoryName(n.Channel.m_Url);
                            Process.Start(dir);
                        }
                        else
                        {
                            Process.Start(n.Channel.m_Url);
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// wnd and current are not used. The properties dialog takes the UI tree itself, and a
        /// false result only triggers a beep.
        /// </summary>
        protected override void ShowChannelPropertiesDialog(AppWindow wnd, ChList.Node current)
        {
            if (NotModalFormManager.ShowPropertiesDialog(MainForm._m, MainForm._m.GetUIChannelTree()) == false)
                GuiSounds.ErrorBeep();
        }

        /// <summary>
        /// Inserts a new folder relative to the selected node, or with a null target when nothing
        /// is selected. It then selects the folder and starts an in-place rename. BeginUpdate and
        /// EndUpdate bracket the insert on the control.
        /// </summary>
        public static void DoNewFolder()
        {
            var ctc = MainForm._m.GetUIChannelTree();
            if (ctc == null)
            {
                GuiSounds.ErrorBeep();
                return;
            }

            ChList.Node target = ctc.SelectedNode != null ? ChTreeGuiControl.GetMyNode(ctc.SelectedNode) : null;
            ctc.BeginUpdate();
            ChList.Node retNode = ctc.m_SourceTree.Creator_InsertNewFolder(target);
            ctc.EndUpdate();

            // The returned list node is mapped back to its control node so that it can be selected
            // and edited.
            ctc.SelectedNode = ctc.GetControlNode(retNode);
            ctc.BeginEditNode(ctc.SelectedNode);
        }

        public static void DoNewChannel()
        {
            DialogParams param = new DialogParams(AppWindowsManager.CurrentWindow);
            param.Channel = Tools.ItvFunctions.GetChannelForCustomUrl("http://", "");
            param.isNew = true;
            PlatformDialogs.PopupBaseUIElemetsDlg(EUIElementsDialogID.PropertiesDialog, param);
        }

        /// <summary>
        /// Adds a "New" submenu with Folder and Channel entries. They call the static DoNewFolder
        /// and DoNewChannel, which also work outside this menu.
        /// </summary>
        protected override void AddNew(UicMenuItemList list)
        {
            UicMenuItemList f = new UicMenuItemList(list.OwnerAppWindow);
            f.AddProcItem(g.GetString("Folder"), new System.Action(DoNewFolder));
            f.AddProcItem(g.GetString("Channel"), new System.Action(DoNewChannel));

            list.Add(new UicMenuItem(TopMenuBase.PLoc.GetString("MF_MM_Edit_New"), f));
        }

        /// <summary>
        /// currentNode is ignored. All selected nodes of the UI tree are stored instead, and
        /// _MultiFavoritesNodes keeps its old value when there is no tree.
        /// </summary>
        protected override void GetMultiFavoritesNodes(ChList.Node currentNode)
        {
            var control = MainForm._m.GetUIChannelTree();
            if (control != null)
            {
                _MultiFavoritesNodes = control.GetSelectedNodes();
            }
        }

        /// <summary>
        /// The favorites caption at index changes only when the modal form closes with OK. The
        /// using block disposes the form either way.
        /// </summary>
        protected override void MultiFavoritesRenameToolStripMenuItemClick(AppWindow wnd, int index, object param)
        {
            using (EditStringForm ef = new EditStringForm())
            {
                ef.m_Line = ChList.Helpers.PredefindedTreeCaptions._m.GetFavoritesCaption(index);
                ef.Text = g.GetString("Rename");
                ef.DescrLine.Text = "";

                if (ef.ShowDialog(MainForm._m) == DialogResult.OK)
                {
                    ChList.Helpers.PredefindedTreeCaptions._m.SetFavoritesCaption(index, ef.m_Line);
                }
            }
        }

        public class RenameMenuHotKeyAction : BaseMenuHotKeyAction
        {
            public RenameMenuHotKeyAction() : base(g.GetString("Rename"), Shortcuts.Rename)
            {
            }

            /// <summary>
            /// Returns false without starting an edit when there is no tree, a label is already
            /// being edited, or nothing is selected.
            /// </summary>
            public override bool Execute()
            {
                var tv = MainForm._m.GetUIChannelTree();
                if (tv == null || tv.IsEditing || tv.SelectedNode == null)
                    return false;

                tv.BeginEditNode(tv.SelectedNode);
                return true;
            }
        }

        public class UndoMenuHotKeyAction : BaseMenuHotKeyAction
        {
            public UndoMenuHotKeyAction()
                : base(TopMenuBase.PLoc.GetString("MF_MM_Edit_Undo"), Shortcuts.Undo)
            {
            }

            /// <summary>
            /// The result is the history's own answer, so it is also false when nothing could be
            /// undone.
            /// </summary>
            public override bool Execute()
            {
                var ch_tc = MainForm._m.GetUIChannelTree();
                return ch_tc != null && ch_tc.m_SourceTree.m_History.Undo();
            }
        }

        public class RedoMenuHotKeyAction : BaseMenuHotKeyAction
        {
            public RedoMenuHotKeyAction()
                : base(TopMenuBase.PLoc.GetString("MF_MM_Edit_Redo"), Shortcuts.Redo)
            {
            }

            /// <summary>
            /// Mirrors Undo: false when there is no tree or the history has nothing to redo.
            /// </summary>
            public override bool Execute()
            {
                var ch_tc = MainForm._m.GetUIChannelTree();
                return ch_tc != null && ch_tc.m_SourceTree.m_History.Redo();
            }
        }

        public class CopyMenuHotKeyAction : BaseMenuHotKeyAction
        {
            public CopyMenuHotKeyAction() : base(g.GetString("Copy"), Shortcuts.Copy)
            {
            }

            public override bool Execute()
            {
                return ExecuteHelper();
            }

            /// <summary>
            /// Copies the current list tree's text form, which ChannelList returns, to the
            /// clipboard; Cut also uses this. Passing copy=false to SetDataObject means the text is
            /// not kept after the application exits. The call retries 5 times, 100 ms apart, if the
            /// clipboard is busy. If it still fails, a message box is shown and the method returns
            /// false. With no current tree it returns false without touching the clipboard.
            /// </summary>
            public static bool ExecuteHelper()
            {
                var tree = ChList.ChannelList._m.GetCurrentTree();
                if (tree != null)
                {
                    string txt = tree.CopyToText();
                    try
                    {
                        Clipboard.Clear();
                        Clipboard.SetDataObject(txt, false, 5 /*total retries*/, 100 /*every 100 ms*/);
                        return true;
                    }
                    catch (Exception)
                    {
                        MessageBox.Show(MainForm._m, "Clipboard locked by other application!", "Error");
                    }
                }
                return false;
            }
        }

        public class PasteMenuHotKeyAction : BaseMenuHotKeyAction
        {
            public PasteMenuHotKeyAction() : base(TopMenuBase.PLoc.GetString("MF_MM_Edit_Paste"), Shortcuts.Paste)
            {
            }

            /// <summary>
            /// Pastes only Unicode text, inserting it at the selected node's list node. The result
            /// follows InsertFromText, so a failed insert or a non-text clipboard returns false.
            /// </summary>
            public override bool Execute()
            {
                var ch_tc = MainForm._m.GetUIChannelTree();
                if (ch_tc != null)
                {
                    Node n = ChTreeGuiControl.GetMyNode(ch_tc.SelectedNode);
                    if (Clipboard.ContainsText(TextDataFormat.UnicodeText)
                        && ch_tc.m_SourceTree.InsertFromText(Clipboard.GetText(), n, true))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public class CutMenuHotKeyAction : BaseMenuHotKeyAction
        {
            public CutMenuHotKeyAction() : base(TopMenuBase.PLoc.GetString("MF_MM_Edit_Cut"), Shortcuts.Cut)
            {
            }

            /// <summary>
            /// Copy must succeed before anything is removed. Removal then runs with withDialog
            /// false, so no confirmation is asked.
            /// </summary>
            public override bool Execute()
            {
                if (!CopyMenuHotKeyAction.ExecuteHelper())
                    return false;

                return DeleteNodesMenuHotKeyAction.ExecuteWithParam(false);
            }
        }

        public class DeleteNodesMenuHotKeyAction : BaseMenuHotKeyAction
        {
            public DeleteNodesMenuHotKeyAction() : base(g.GetString("Delete"), Shortcuts.Delete)
            {
            }

            public override bool Execute()
            {
                return ExecuteWithParam(true);
            }

            /// <summary>
            /// Returns false when the channels tab is hidden, there is no tree, or the count is
            /// zero. For a ChannelTree the count comes from the lines of CopyToText: lines that are
            /// channel IDs count as channels and folder lines as folders. For example, 3 channel
            /// lines and 1 folder line give 3 and 1. For any other list type, every selected node
            /// counts as a channel.
            /// </summary>
            public static bool ExecuteWithParam(bool withDialog)
            {
                var form1 = MainForm._m;
                if (!form1.ChannelsTabControl.Visible)
                    return false;
                var ch_tc = form1.GetUIChannelTree();
                if (ch_tc == null)
                    return false;

                int count_folders = 0;
                int count_channels = 0;
                if (ch_tc.GetListType() == typeof(ChannelTree))
                {
                    // calculate number of selected items
                    string[] texts = ch_tc.m_SourceTree.CopyToText().Split('\n');
                    foreach (string tr in texts)
                    {
                        string tr1 = tr.Trim();
                        if (ChannelID.IsChannelID(tr1))
                            count_channels++;
                        else if (ChannelTree.IsFolder(tr1))
                            count_folders++;
                    }
                }
                else
                {
                    count_channels = ch_tc.SelectedNodes == null ? 0 : ch_tc.SelectedNodes.Length;
                }
                if (count_channels + count_folders == 0)
                    return false;

                // Without a dialog, removal always goes ahead. With a dialog, the user's answer
                // decides.
                bool toRemove = !withDialog;
                bool fileDelete = false;

                if (withDialog)
                {
                    // The file count from the statistics picks the question. With no files it is a
                    // Yes/No removal prompt that defaults to No; otherwise it is the three-way
                    // prompt.
                    ch_tc.m_SourceTree.Info_GetStatistic(out _, out var fileCount);
                    if (fileCount == 0)
                        toRemove = MessageBox.Show(MainForm._m, TopMenuBase.PLoc.GetString("DoYouWishToRemoveChannelsFromList"),
                          g.GetString("Caption_Confirmation"), MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                          MessageBoxDefaultButton.Button2) == DialogResult.Yes;
                    else
                    {
                        // Button3, Cancel, is the default. No removes only the list entries. Cancel
                        // leaves both toRemove and fileDelete false, so nothing is removed.
                        var r = MessageBox.Show(MainForm._m, TopMenuBase.PLoc.GetString("DoYouWishToDeleteFileOnDiskAlso"),
                           g.GetString("Caption_Confirmation"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question,
                           MessageBoxDefaultButton.Button3);
                        toRemove = r == DialogResult.Yes || r == DialogResult.No;
                        fileDelete = r == DialogResult.Yes;
                    }
                }

                if (toRemove)
                {
                    if (fileDelete)
                    {
                        // Files on disk are deleted first, using the selected nodes of the UI
                        // control for this tree. After that, the list entries are removed.
                        var control = ChList.ChannelList._m.GetUiChannelTreeIfCurrent(ch_tc.m_SourceTree);
                        Providers.LocalFiles.ChListSyncFunctions.DeleteFilesFromSelectedItem(control.GetSelectedNodes());
                    }

                    // The customization flag, false by default, chooses the mode. When set,
                    // channels are marked inactive; otherwise they are only removed from the
                    // current list. The tree is then saved.
                    ch_tc.m_SourceTree.DeleteSelectedOrList(null, Customization._m.GetFlag(Customization.EFlags.DeleteDoDeleteChannelsFromBase, false) ? ChannelTree.EDeleteChannelsMode.SetInactive : ChannelTree.EDeleteChannelsMode.RemoveFromCurrent);
                    ch_tc.m_SourceTree.Save(null);
                }
                // Returns true even when the user declined, because the key was still handled.
                return true;
            }
        }

        public class SelectAllMenuHotKeyAction : BaseMenuHotKeyAction
        {
            public SelectAllMenuHotKeyAction()
                : base(TopMenuBase.PLoc.GetString("MF_MM_Edit_Select All"), Shortcuts.SelectAll)
            {
            }

            public override bool Execute()
            {
                // Selects every node of the UI tree; returns false only when there is no tree.
                var ctc = MainForm._m.GetUIChannelTree();
                if (ctc != null)
                {
                    ctc.SelectAllNodes();
                    return true;
                }
                return false;
            }
        }

        public class ShowFindDialogMenuHotKeyAction : BaseMenuHotKeyAction
        {
            public ShowFindDialogMenuHotKeyAction()
                : base(g.GetString("Find channel"), Shortcuts.Find)
            {
            }

            public override bool Execute()
            {
                // The find dialog is used only while a current list tree exists; otherwise the
                // method returns false.
                var tree = ChList.ChannelList._m.GetCurrentTree();
                if (tree != null)
                {
                    FindChannel.InvertShow(MainForm._m);
                    return true;
                }
                return false;
            }
        }

        public class FindNextMenuHotKeyAction : BaseMenuHotKeyAction
        {
            public FindNextMenuHotKeyAction() : base(TopMenuBase.PLoc.GetString("MF_MM_Edit_Find next"), Shortcuts.FindNext)
            {
            }

            public override bool Execute()
            {
                // Returns the result of FindChannel.FindNext itself, and false when there is no
                // current tree.
                if (ChList.ChannelList._m.GetCurrentTree() != null)
                {
                    return FindChannel.FindNext(MainForm._m);
                }
                return false;
            }
        }
    }
}
