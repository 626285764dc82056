/*
 * Builds the Edit menu's key actions, each pairing a caption and shortcut with an Execute that
 * works on the main window's channel tree or the find window. Execute returns false when there is
 * nothing to act on and true once it acted; Find next passes on FindChannelForm.FindNext's own
 * result.
 */
using UIC.Actions.MenuHotKeysActions;

namespace ElmeVex.Menu
{
    /// <summary>
    /// The Edit menu's key actions on the channel tree of the main window; the UIC Edit menu
    /// (UicEditTopMenu) lists them by their keys.
    /// </summary>
    internal static class EditMenuHotKeyActions
    {
        /// <summary>
        /// Each call makes five new action objects, in the order Rename, Undo, Redo, Find, Find
        /// next.
        /// </summary>
        internal static BaseMenuHotKeyAction[] Create()
        {
            return new BaseMenuHotKeyAction[] { new RenameMenuHotKeyAction(), new UndoMenuHotKeyAction(), new RedoMenuHotKeyAction(),
                new ShowFindDialogMenuHotKeyAction(), new FindNextMenuHotKeyAction() };
        }

        class RenameMenuHotKeyAction : BaseMenuHotKeyAction
        {
            public RenameMenuHotKeyAction() : base(CPC.Loc.g.GetString("Rename"), Shortcuts.Rename)
            {
            }

            public override bool Execute()
            {
                var tv = MainForm._m.GetUIChannelTree();
                // no second edit box while one is open
                if (tv == null || tv.IsEditing || tv.SelectedNode == null)
                    return false;
                // Starts in-place editing of the selected node's label; the rename itself happens
                // in the tree's edit handling.
                tv.BeginEditNode(tv.SelectedNode);
                return true;
            }
        }

        class UndoMenuHotKeyAction : BaseMenuHotKeyAction
        {
            public UndoMenuHotKeyAction() : base(PLoc.P.GetString("MF_MM_Edit_Undo"), Shortcuts.Undo)
            {
            }

            public override bool Execute()
            {
                var ch_tc = MainForm._m.GetUIChannelTree();
                // Undo goes through the source tree's history, checked first so that an empty
                // history returns false instead of calling Undo.
                if (ch_tc == null || !ch_tc.m_SourceTree.m_History.IsPossibleUndo()) return false;
                ch_tc.m_SourceTree.m_History.Undo();
                return true;
            }
        }

        class RedoMenuHotKeyAction : BaseMenuHotKeyAction
        {
            public RedoMenuHotKeyAction() : base(PLoc.P.GetString("MF_MM_Edit_Redo"), Shortcuts.Redo)
            {
            }

            public override bool Execute()
            {
                var ch_tc = MainForm._m.GetUIChannelTree();
                // Same pattern as Undo, using the history's redo side.
                if (ch_tc == null || !ch_tc.m_SourceTree.m_History.IsPossibleRedo()) return false;
                ch_tc.m_SourceTree.m_History.Redo();
                return true;
            }
        }

        class ShowFindDialogMenuHotKeyAction : BaseMenuHotKeyAction
        {
            public ShowFindDialogMenuHotKeyAction() : base(CPC.Loc.g.GetString("Find channel"), Shortcuts.Find)
            {
            }

            public override bool Execute()
            {
                // Checks the channel list's current tree, not the main window's channel tree that
                // the other actions use.
                if (ChList.ChannelList._m.GetCurrentTree() == null)
                    return false;
                // a second press hides the find window
                NotModalForms.FindChannel.InvertShow(MainForm._m);
                return true;
            }
        }

        class FindNextMenuHotKeyAction : BaseMenuHotKeyAction
        {
            public FindNextMenuHotKeyAction() : base(PLoc.P.GetString("MF_MM_Edit_Find next"), Shortcuts.FindNext)
            {
            }

            public override bool Execute()
            {
                // FindNext decides the result, so this action reports whatever it returns.
                return FindChannelForm.FindNext();
            }
        }
    }
}
