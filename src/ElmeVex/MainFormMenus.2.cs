/*
 * Builds and updates two context menus for the main form's channel lists. The channel-list menu is
 * filled once by Create, which removes a placeholder item at the end. Its Opening handler calls
 * Create again as a guard, selects the node under the mouse, and then enables or checks each item
 * based on the current tree's kind, mask mode, undo history and the clicked node's type. The
 * group, sort, copy-to and move-to submenus fill in their checks, tags or entries only when their
 * drop-down opens. Several items share one main-form click handler, which tells them apart by Tag
 * or by sender. The tree-list menu is cleared and rebuilt on every opening, with one entry per
 * channel tab followed by the list-properties and list-editor commands.
 */
namespace ElmeVex
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using System.ComponentModel;
    using BaseTypes;
    using ChList;
    using Diseq;
    using Providers;
    using Skins;
    using ChFormat;
    using DaldeRix.Skins;
    using DaldeRix.Skins.Channels;

    partial class MainFormMenus
    {
        partial class ChannelListContextMenu : Base
        {
            /// <summary>
            /// Builds the channel-list menu the first time it is needed and attaches the main
            /// form's handlers. The Opening handler calls this on every opening, so it must stay
            /// idempotent.
            /// </summary>
            internal override void Create()
            {
                // Once the menu is built it holds 27 top-level items, so a count above one means
                // Create already ran and the items and handlers must not be added twice.
                if (m_MainForm.ChannelListContextMenu.Items.Count > 1)
                    return;
                this.openToolStripMenuItem = CreateItem("openToolStripMenuItem", "MF_ChListContext_Open");
                this.openInNewWindowToolStripMenuItem = CreateItem("openInNewWindowToolStripMenuItem", "MF_ChListContext_Open in new window");
                this.recordChannelInBackgroundToolStripMenuItem = CreateItem("recordChannelInBackgroundToolStripMenuItem", "MF_ChListContext_Record channel in background");
                this.toolStripMenuItem14 = CreateSeparator();
                this.favoriteMarkToolStripMenuItem = CreateItem("favoriteMarkToolStripMenuItem", "MF_ChListContext_Favorite");
                this.renameToolStripMenuItem1 = CreateItem("renameToolStripMenuItem1", "MF_ChListContext_Rename");
                this.toolStripMenuItem15 = CreateSeparator();
                this.channelPropertiesToolStripMenuItem = CreateItem("channelPropertiesToolStripMenuItem", "MF_ChListContext_Channel properties");
                this.toolStripMenuItem16 = CreateSeparator();
                this.UndoskinToolStripMenuItem2 = CreateItem("UndoskinToolStripMenuItem2", "MF_ChListContext_Undo");
                this.RedoskinToolStripMenuItem3 = CreateItem("RedoskinToolStripMenuItem3", "MF_ChListContext_Redo");
                this.skinToolStripSeparator9 = CreateSeparator();
                this.copyToolStripMenuItem1 = CreateItem("copyToolStripMenuItem1", "MF_ChListContext_Copy");
                this.CutToolStripMenuItem1 = CreateItem("CutToolStripMenuItem1", "MF_ChListContext_Cut");
                this.pasteToolStripMenuItem1 = CreateItem("pasteToolStripMenuItem1", "MF_ChListContext_Paste");
                this.deleteToolStripMenuItem2 = CreateItem("deleteToolStripMenuItem2", "MF_ChListContext_Delete");
                this.undeleteToolStripMenuItem = CreateItem("undeleteToolStripMenuItem", "MF_ChListContext_Undelete");
                this.moveToToolStripMenuItem = CreateItem("moveToToolStripMenuItem", "MF_ChListContext_Move To");
                this.copyToToolStripMenuItem = CreateItem("copyToToolStripMenuItem", "MF_ChListContext_Copy To");
                this.ContextNewToolStripMenuItem3 = CreateItem("ContextNewToolStripMenuItem3", "MF_ChListContext_New");
                this.skinToolStripSeparator8 = CreateSeparator();
                this.SelectAllskinToolStripMenuItem2 = CreateItem("SelectAllskinToolStripMenuItem2", "MF_ChListContext_Select All");
                this.skinToolStripSeparator10 = CreateSeparator();
                this.groupByToolStripMenuItem = CreateItem("groupByToolStripMenuItem", "MF_ChListContext_Group By");
                this.SortListToolStripMenuItem = CreateItem("SortListToolStripMenuItem", "MF_ChListContext_Sort");
                this.toolStripMenuItem17 = CreateSeparator();
                this.channelListPropertiesToolStripMenuItem = CreateItem("channelListPropertiesToolStripMenuItem", "MF_ChListContext_Channel list properties");

                this.newFolderToolStripMenuItem1 = CreateItem("newFolderToolStripMenuItem1", "MF_ChListContext_New_Folder");
                this.newChannelToolStripMenuItem1 = CreateItem("newChannelToolStripMenuItem1", "MF_ChListContext_New_Channel");
                this.NewIPCameraToolStripMenuItem = this.CreateItem("NewIPCameraToolStripMenuItem", "MF_ChListContext_New_IP-Camera");
                this.GroupBysatelliteNameToolStripMenuItem = CreateItem("GroupBysatelliteNameToolStripMenuItem", "MF_ChListContext_Group By_Satellite or Source");
                this.GroupBynetworkNameToolStripMenuItem = CreateItem("GroupBynetworkNameToolStripMenuItem", "MF_ChListContext_Group By_Network or Country");
                this.GroupByproviderNameToolStripMenuItem = CreateItem("GroupByproviderNameToolStripMenuItem", "MF_ChListContext_Group By_Provider or Genre");
                this.GroupBytransponderToolStripMenuItem = CreateItem("GroupBytransponderToolStripMenuItem", "MF_ChListContext_Group By_Transponder");
                this.GroupBynoneToolStripMenuItem = CreateItem("GroupBynoneToolStripMenuItem", "MF_ChListContext_Group By_None");
                this.SortListunsortToolStripMenuItem = CreateItem("SortListunsortToolStripMenuItem", "MF_ChListContext_Sort_Unsort");
                this.SortListbyCaptionToolStripMenuItem = CreateItem("SortListbyCaptionToolStripMenuItem", "MF_ChListContext_Sort_By Caption");
                this.SortListbyNumberToolStripMenuItem = CreateItem("SortListbyNumberToolStripMenuItem", "MF_ChListContext_Sort_By Number");
                this.SortListbyTypeAndCaptionToolStripMenuItem = CreateItem("SortListbyTypeAndCaptionToolStripMenuItem", "MF_ChListContext_Sort_By Type and Caption");
                this.SortListbyPopularityToolStripMenuItem = CreateItem("SortListbyPopularityToolStripMenuItem", "MF_ChListContext_Sort_By Popularity");

                // These three items share one click handler, so the Tag carries the mode that
                // handler reads to choose between playing, opening in a window and recording in
                // the background.
                this.openToolStripMenuItem.Tag = MinoBex.ESetChildChannelMode.E_PLAY_MODE;
                this.openInNewWindowToolStripMenuItem.Tag = MinoBex.ESetChildChannelMode.E_WINDOW_MODE;
                this.recordChannelInBackgroundToolStripMenuItem.Tag = MinoBex.ESetChildChannelMode.E_RECORD_MODE;

                this.openToolStripMenuItem.Click += new System.EventHandler(m_MainForm.openToolStripMenuItem_Click);
                this.openInNewWindowToolStripMenuItem.Click += new System.EventHandler(m_MainForm.openToolStripMenuItem_Click);
                this.recordChannelInBackgroundToolStripMenuItem.Click += new System.EventHandler(m_MainForm.openToolStripMenuItem_Click);
                // Each remaining item is wired to a main-form handler. Several are shared, so a
                // single handler can serve the context menu and any other menu that uses it.
                this.favoriteMarkToolStripMenuItem.Click += new System.EventHandler(m_MainForm.favoriteMarkToolStripMenuItem_Click);
                this.renameToolStripMenuItem1.Click += new System.EventHandler(m_MainForm.renameToolStripMenuItem_Click);
                this.channelPropertiesToolStripMenuItem.Click += new System.EventHandler(m_MainForm.channelPropertyToolStripMenuItem_Click);
                this.UndoskinToolStripMenuItem2.Click += new System.EventHandler(m_MainForm.undoToolStripMenuItem_Click);
                this.RedoskinToolStripMenuItem3.Click += new System.EventHandler(m_MainForm.redoToolStripMenuItem_Click);
                this.copyToolStripMenuItem1.Click += new System.EventHandler(m_MainForm.copyToolStripMenuItem_Click);
                this.CutToolStripMenuItem1.Click += new System.EventHandler(m_MainForm.cutToolStripMenuItem_Click);
                this.pasteToolStripMenuItem1.Click += new System.EventHandler(m_MainForm.pasteToolStripMenuItem_Click);
                this.deleteToolStripMenuItem2.Click += new System.EventHandler(m_MainForm.deleteToolStripMenuItem1_Click);
                this.undeleteToolStripMenuItem.Click += new System.EventHandler(m_MainForm.undeleteToolStripMenuItem_Click);
                this.channelListPropertiesToolStripMenuItem.Click += new System.EventHandler(m_MainForm.ChannelListPropertyToolStripMenuItem_Click);
                this.newFolderToolStripMenuItem1.Click += new System.EventHandler(m_MainForm.newFolderToolStripMenuItem_Click);
                this.newChannelToolStripMenuItem1.Click += new System.EventHandler(m_MainForm.newChannelToolStripMenuItem_Click);
                this.NewIPCameraToolStripMenuItem.Click += new System.EventHandler(m_MainForm.newIPCameraToolStripMenuItem_Click);
                // All five grouping items share one handler. Their Tag values are set only in
                // groupByToolStripMenuItem_DropDownOpening, so the handler relies on the drop-down
                // having opened first.
                this.GroupBysatelliteNameToolStripMenuItem.Click += new EventHandler(m_MainForm.GroupBysatelliteNameToolStripMenuItem_Click);
                this.GroupBynetworkNameToolStripMenuItem.Click += new EventHandler(m_MainForm.GroupBysatelliteNameToolStripMenuItem_Click);
                this.GroupByproviderNameToolStripMenuItem.Click += new EventHandler(m_MainForm.GroupBysatelliteNameToolStripMenuItem_Click);
                this.GroupBytransponderToolStripMenuItem.Click += new EventHandler(m_MainForm.GroupBysatelliteNameToolStripMenuItem_Click);
                this.GroupBynoneToolStripMenuItem.Click += new EventHandler(m_MainForm.GroupBysatelliteNameToolStripMenuItem_Click);
                // The five sorting items share one handler the same way. Their ESortType tags are
                // set in SortListToolStripMenuItem_DropDownOpening.
                this.SortListunsortToolStripMenuItem.Click += new EventHandler(m_MainForm.SortListunsortToolStripMenuItem_Click);
                this.SortListbyCaptionToolStripMenuItem.Click += new EventHandler(m_MainForm.SortListunsortToolStripMenuItem_Click);
                this.SortListbyNumberToolStripMenuItem.Click += new EventHandler(m_MainForm.SortListunsortToolStripMenuItem_Click);
                this.SortListbyTypeAndCaptionToolStripMenuItem.Click += new EventHandler(m_MainForm.SortListunsortToolStripMenuItem_Click);
                this.SortListbyPopularityToolStripMenuItem.Click += new EventHandler(m_MainForm.SortListunsortToolStripMenuItem_Click);

                // The order of this array is the on-screen order. Separators split the menu into
                // open, mark, properties, history, edit, selection, view and list-properties
                // blocks.
                this.m_MainForm.ChannelListContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[]
                {
                    this.openToolStripMenuItem,
                    this.openInNewWindowToolStripMenuItem,
                    this.recordChannelInBackgroundToolStripMenuItem,
                    this.toolStripMenuItem14,
                    this.favoriteMarkToolStripMenuItem,
                    this.renameToolStripMenuItem1,
                    this.toolStripMenuItem15,
                    this.channelPropertiesToolStripMenuItem,
                    this.toolStripMenuItem16,
                    this.UndoskinToolStripMenuItem2,
                    this.RedoskinToolStripMenuItem3,
                    this.skinToolStripSeparator9,
                    this.copyToolStripMenuItem1,
                    this.CutToolStripMenuItem1,
                    this.pasteToolStripMenuItem1,
                    this.deleteToolStripMenuItem2,
                    this.undeleteToolStripMenuItem,
                    this.moveToToolStripMenuItem,
                    this.copyToToolStripMenuItem,
                    this.ContextNewToolStripMenuItem3,
                    this.skinToolStripSeparator8,
                    this.SelectAllskinToolStripMenuItem2,
                    this.skinToolStripSeparator10,
                    this.groupByToolStripMenuItem,
                    this.SortListToolStripMenuItem,
                    this.toolStripMenuItem17,
                    this.channelListPropertiesToolStripMenuItem
                });
                // These calls pass the current defaultForSkinToolStripMenuItem, so they must run
                // before that field is reassigned at the end of Create.
                this.AddSubItems(ContextNewToolStripMenuItem3, new System.Windows.Forms.ToolStripItem[] { newFolderToolStripMenuItem1, newChannelToolStripMenuItem1, NewIPCameraToolStripMenuItem }, m_MainForm.defaultForSkinToolStripMenuItem);
                this.SelectAllskinToolStripMenuItem2.Click += new System.EventHandler(m_MainForm.selectAllToolStripMenuItem_Click);
                this.AddSubItems(groupByToolStripMenuItem, new System.Windows.Forms.ToolStripItem[] { GroupBysatelliteNameToolStripMenuItem, GroupBynetworkNameToolStripMenuItem, GroupByproviderNameToolStripMenuItem, GroupBytransponderToolStripMenuItem, GroupBynoneToolStripMenuItem }, m_MainForm.defaultForSkinToolStripMenuItem);
                // The checks on the grouping items are refreshed each time the submenu opens, so
                // they follow the tree that is active at that moment.
                this.groupByToolStripMenuItem.DropDownOpening += new EventHandler(groupByToolStripMenuItem_DropDownOpening);
                this.AddSubItems(SortListToolStripMenuItem, new System.Windows.Forms.ToolStripItem[] { SortListunsortToolStripMenuItem, SortListbyCaptionToolStripMenuItem, SortListbyNumberToolStripMenuItem, SortListbyTypeAndCaptionToolStripMenuItem, SortListbyPopularityToolStripMenuItem }, m_MainForm.defaultForSkinToolStripMenuItem);
                this.SortListToolStripMenuItem.DropDownOpening += new EventHandler(SortListToolStripMenuItem_DropDownOpening);

                // Assigns the shared shortcut keys from Shortcuts to the edit commands that have
                // keyboard equivalents. Open, properties and the submenus get none.
                this.renameToolStripMenuItem1.ShortcutKeys = Shortcuts.Rename;
                this.UndoskinToolStripMenuItem2.ShortcutKeys = Shortcuts.Undo;
                this.RedoskinToolStripMenuItem3.ShortcutKeys = Shortcuts.Redo;
                this.copyToolStripMenuItem1.ShortcutKeys = Shortcuts.Copy;
                this.CutToolStripMenuItem1.ShortcutKeys = Shortcuts.Cut;
                this.pasteToolStripMenuItem1.ShortcutKeys = Shortcuts.Paste;
                this.deleteToolStripMenuItem2.ShortcutKeys = Shortcuts.Delete;
                this.SelectAllskinToolStripMenuItem2.ShortcutKeys = Shortcuts.SelectAll;

                // When limited customization is on, only plain opening stays visible. The window
                // and background-record entries are hidden, though their enabled state is still
                // updated in the Opening handler.
                if (Customization._m.GetFlag(Customization.EFlags.m_bLimitedCustomization, false))
                {
                    this.openInNewWindowToolStripMenuItem.Visible = false;
                    this.recordChannelInBackgroundToolStripMenuItem.Visible = false;
                }

                // Grouping by satellite and by transponder is shown only outside internet-TV mode.
                // Mode changes after this first build do not re-run it, because Create returns
                // early.
                bool bIsNotInternetTv = m_MainForm.IsNotInternetTvMode();
                this.GroupBysatelliteNameToolStripMenuItem.Visible = bIsNotInternetTv;
                this.GroupBytransponderToolStripMenuItem.Visible = bIsNotInternetTv;
                // The IP-camera entry is created and wired but always hidden here.
                this.NewIPCameraToolStripMenuItem.Visible = false;

                // The placeholder item is taken out of the menu. The field is then pointed at the
                // new-folder item, so any later use of defaultForSkinToolStripMenuItem refers to
                // that item.
                m_MainForm.ChannelListContextMenu.Items.Remove(m_MainForm.defaultForSkinToolStripMenuItem);
                m_MainForm.defaultForSkinToolStripMenuItem = this.newFolderToolStripMenuItem1;
            }

            /// <summary>
            /// Runs just before the channel-list menu shows. It ensures the menu is built and then
            /// sets every item's Enabled and Checked state from the current tree and the node under
            /// the mouse.
            /// </summary>
            void ChannelListContextMenu_Opening(object sender, CancelEventArgs e)
            {
                Create();

                // The menu is never suppressed, even when no tree is active. In that case most
                // items simply come out disabled.
                e.Cancel = false;
                ChTreeGuiControl tree = m_MainForm.GetCurrentTree();
                // Each flag is false when there is no current tree, so every condition below that
                // uses them treats a missing tree as an unsupported view.
                bool bIsMaskMode = (tree != null && tree.IsMaskMode());
                bool bIsChannelTree = (tree != null && tree.GetListType() == typeof(ChannelTree));
                bool bIsMostPoularTreeView = (tree != null && tree.GetListType() == typeof(MostPoularTreeView));
                bool bIsFavoritesTreeView = (tree != null && tree.GetListType() == typeof(FavoritesTreeView));
                bool bIsPlaylistTreeView = (tree != null && tree.GetListType() == typeof(PlaylistTreeView));
                bool bIsRecordedTreeView = (tree != null && tree.GetListType() == typeof(RecordedTreeView));
                bool bIsYouTubeView = (tree != null && tree.GetListType() == typeof(ChListYoutube));
                ChannelNode selNode = null;
                if (tree != null)
                {
                    // The node is found from the mouse position, not from the keyboard selection,
                    // so the menu applies to what was right-clicked.
                    Point mousePos = tree.PointToClient(Control.MousePosition);
                    selNode = tree.GetNodeAt(mousePos);
                    if (selNode != null)
                    {
                        // A right-click inside an existing multi-selection keeps that selection
                        // for copy, cut or delete. A click on an unselected node selects only that
                        // node.
                        if (tree.SelectedNodes == null || Array.IndexOf(tree.SelectedNodes, selNode) < 0)
                        {
                            tree.SelectedNode = selNode;
                        }
                    }
                }

                // Plain opening needs only a node under the cursor, while the window and record
                // entries start disabled and are enabled only by the cases below.
                openToolStripMenuItem.Enabled = (selNode != null);
                openInNewWindowToolStripMenuItem.Enabled = false;
                recordChannelInBackgroundToolStripMenuItem.Enabled = false;

                // The node type decides the channel-specific items. A null selNode gives a null or
                // non-channel node and goes to the else branch.
                Node nd = ChTreeGuiControl.GetMyNode(selNode);
                bool bIsChannel = (nd != null && nd.Type == Node.EType.CHANNEL);
                if (bIsChannel)
                {
                    Channel chtr = nd.Channel;
                    // Looks up the channel's provider and the matching diseqc parameters so the
                    // trial below uses the same inputs a real open would.
                    Provider prov = CManager._m.FindNodeForChannel(chtr.m_ID);
                    List<MinoBex.CProviderParams> diseqProvider = CManager._m.FindSameDiseqTreeItems(prov, chtr.m_ID);
                    // A trial call in test-play mode checks whether the channel can be started. A
                    // non-null result enables opening in a new window and recording in the
                    // background.
                    bool bInitalized = MinoBex.Engine.SetChildChannel(chtr, diseqProvider, MinoBex.ESetChildChannelMode.E_TEST_PLAY_MODE, DateTime.MinValue) != null;
                    openInNewWindowToolStripMenuItem.Enabled = bInitalized;
                    recordChannelInBackgroundToolStripMenuItem.Enabled = bInitalized;
                    favoriteMarkToolStripMenuItem.Enabled = true;
                    // The favorite item is shown checked when the channel already carries the
                    // Favorite flag, so the shared handler can toggle it.
                    favoriteMarkToolStripMenuItem.Checked = chtr.IsFlag(EChFlags.Favorite);
                }
                else
                {
                    favoriteMarkToolStripMenuItem.Enabled = false;
                    // YouTube list entries are not channel nodes, but they still allow opening in
                    // a window and background recording.
                    if (bIsYouTubeView)
                    {
                        openInNewWindowToolStripMenuItem.Enabled = true;
                        recordChannelInBackgroundToolStripMenuItem.Enabled = true;
                    }
                }

                // Undo and redo follow the source tree's history and are always off in mask mode.
                // The tree check comes first so m_SourceTree is never read when no tree is active.
                RedoskinToolStripMenuItem3.Enabled = tree != null && !bIsMaskMode && tree.m_SourceTree.m_History.IsPossibleRedo();
                UndoskinToolStripMenuItem2.Enabled = tree != null && !bIsMaskMode && tree.m_SourceTree.m_History.IsPossibleUndo();

                // New folders and channels can be created only in the editable channel tree, and
                // not in mask mode.
                newFolderToolStripMenuItem1.Enabled = (bIsChannelTree && !bIsMaskMode);
                newChannelToolStripMenuItem1.Enabled = (bIsChannelTree && !bIsMaskMode);

                // Rename needs a channel or folder node under the cursor, in a channel,
                // most-popular or favorites list. Renaming in a playlist or recorded view is not
                // allowed.
                renameToolStripMenuItem1.Enabled = nd != null && (bIsChannel || nd.Type == Node.EType.FOLDER) && (bIsChannelTree || bIsMostPoularTreeView || bIsFavoritesTreeView);

                channelPropertiesToolStripMenuItem.Enabled = bIsChannelTree || bIsMostPoularTreeView || bIsYouTubeView || bIsFavoritesTreeView;
                copyToolStripMenuItem1.Enabled = bIsChannelTree || bIsMostPoularTreeView || bIsFavoritesTreeView;
                // The edit rights differ per view. For example, in a favorites view outside mask
                // mode, cut and copy are enabled, paste is disabled, and delete is enabled only
                // when a node is under the cursor.
                CutToolStripMenuItem1.Enabled = ((bIsChannelTree || bIsFavoritesTreeView) && !bIsMaskMode);
                pasteToolStripMenuItem1.Enabled = bIsChannelTree && !bIsMaskMode;
                deleteToolStripMenuItem2.Enabled = (nd != null && (bIsChannelTree || bIsFavoritesTreeView || bIsRecordedTreeView) && !bIsMaskMode);
                channelListPropertiesToolStripMenuItem.Enabled = bIsChannelTree || bIsMostPoularTreeView;

                // These handlers are detached and attached again on every opening, so each
                // drop-down fires its handler once per opening.
                copyToToolStripMenuItem.DropDownOpening -= new EventHandler(ChannelList_CopyTo_DropDownOpening);
                // Both items use the same handler, which tells move from copy by comparing the
                // sender.
                moveToToolStripMenuItem.DropDownOpening -= new EventHandler(ChannelList_CopyTo_DropDownOpening);
                copyToToolStripMenuItem.DropDownOpening += new EventHandler(ChannelList_CopyTo_DropDownOpening);
                moveToToolStripMenuItem.DropDownOpening += new EventHandler(ChannelList_CopyTo_DropDownOpening);

                // Adding one empty child makes the item draw a submenu arrow, so the drop-down can
                // open and ChannelList_CopyTo_DropDownOpening can build the real target list.
                this.moveToToolStripMenuItem.DropDownItems.Add(new DaldeRix.Skins.SkinToolStripMenuItem()); // emptyMenu for arrow
                this.copyToToolStripMenuItem.DropDownItems.Add(new DaldeRix.Skins.SkinToolStripMenuItem());

                // Moving is allowed only in the channel tree outside mask mode, while copying is
                // also allowed from favorites.
                moveToToolStripMenuItem.Enabled = (bIsMaskMode ? false : bIsChannelTree);
                copyToToolStripMenuItem.Enabled = (bIsChannelTree || bIsFavoritesTreeView);

                this.groupByToolStripMenuItem.Enabled = tree != null && (bIsChannelTree || bIsFavoritesTreeView);
                this.SortListToolStripMenuItem.Enabled = tree != null && (bIsChannelTree || bIsFavoritesTreeView || bIsMostPoularTreeView);
                // Undelete is enabled whenever a tree is active, whatever its kind or mask mode.
                undeleteToolStripMenuItem.Enabled = tree != null;
            }

            /// <summary>
            /// Fills the move-to or copy-to submenu with target nodes from the current tree when
            /// the submenu opens. The sender must be a SkinToolStripMenuItem, or the cast throws.
            /// </summary>
            void ChannelList_CopyTo_DropDownOpening(Object sender, EventArgs e)
            {
                DaldeRix.Skins.SkinToolStripMenuItem sender2 = (DaldeRix.Skins.SkinToolStripMenuItem)sender;
                // The drop-down's properties are applied before the entries are created, so the
                // new entries are built into a configured drop-down.
                AssignDropDownMenuProperties(sender2);

                ChTreeGuiControl tree = m_MainForm.GetCurrentTree();
                // The last argument is true only when the event came from the move-to item, so the
                // helper can tell a move from a copy.
                m_MainForm.m_Helper.CreateNodesMenuTree(sender2, tree, (sender == moveToToolStripMenuItem));
            }

            /// <summary>
            /// Checks the grouping entry that matches the active tree's current group type and
            /// stores each entry's group type in its Tag. With no current tree, both checks and
            /// tags stay as they were.
            /// </summary>
            void groupByToolStripMenuItem_DropDownOpening(Object sender, EventArgs e)
            {
                ChTreeGuiControl tree = m_MainForm.GetCurrentTree();
                if (tree != null)
                {
                    EGroupType oGroupType = tree.m_SourceTree.m_Parameters.m_GroupType;
                    // Exactly one entry is checked when the stored type is one of these five. For
                    // example, NETWORK_NAME checks only the network entry, and a type outside
                    // these five leaves all of them unchecked.
                    GroupBysatelliteNameToolStripMenuItem.Checked = (oGroupType == EGroupType.SATELLITE_NAME);
                    GroupBynetworkNameToolStripMenuItem.Checked = (oGroupType == EGroupType.NETWORK_NAME);
                    GroupByproviderNameToolStripMenuItem.Checked = (oGroupType == EGroupType.PROVIDER_NAME);
                    GroupBytransponderToolStripMenuItem.Checked = (oGroupType == EGroupType.TRANSPONDER_NAME);
                    GroupBynoneToolStripMenuItem.Checked = (oGroupType == EGroupType.NONE);

                    // The tags are set again on every opening. The shared click handler reads the
                    // chosen grouping from the Tag.
                    GroupBysatelliteNameToolStripMenuItem.Tag = EGroupType.SATELLITE_NAME;
                    GroupBynetworkNameToolStripMenuItem.Tag = EGroupType.NETWORK_NAME;
                    GroupByproviderNameToolStripMenuItem.Tag = EGroupType.PROVIDER_NAME;
                    GroupBytransponderToolStripMenuItem.Tag = EGroupType.TRANSPONDER_NAME;
                    GroupBynoneToolStripMenuItem.Tag = EGroupType.NONE;
                }
            }

            /// <summary>
            /// Mirrors the grouping logic for sorting. It checks the entry for the tree's current
            /// sort type and tags each entry with its ESortType, and it is internal so it can be
            /// called from outside this menu class.
            /// </summary>
            internal void SortListToolStripMenuItem_DropDownOpening(Object sender, EventArgs e)
            {
                ChTreeGuiControl tree = m_MainForm.GetCurrentTree();
                if (tree != null)
                {
                    ESortType oSortType = tree.m_SourceTree.m_Parameters.m_SortType;
                    // ORDER maps to the "Unsort" entry and TYPE maps to "By Type and Caption". The
                    // rest map one to one.
                    SortListunsortToolStripMenuItem.Checked = (oSortType == ESortType.ORDER);
                    SortListbyCaptionToolStripMenuItem.Checked = (oSortType == ESortType.CAPTION);
                    SortListbyNumberToolStripMenuItem.Checked = (oSortType == ESortType.NUMBER);
                    SortListbyTypeAndCaptionToolStripMenuItem.Checked = (oSortType == ESortType.TYPE);
                    SortListbyPopularityToolStripMenuItem.Checked = (oSortType == ESortType.POPULARITY);

                    SortListunsortToolStripMenuItem.Tag = ESortType.ORDER;
                    SortListbyCaptionToolStripMenuItem.Tag = ESortType.CAPTION;
                    SortListbyNumberToolStripMenuItem.Tag = ESortType.NUMBER;
                    SortListbyTypeAndCaptionToolStripMenuItem.Tag = ESortType.TYPE;

                    SortListbyPopularityToolStripMenuItem.Tag = ESortType.POPULARITY;
                }
            }
        }

        /// <summary>
        /// Drives the menu listing the channel tabs. Unlike the channel-list menu, it is rebuilt
        /// from scratch each time it opens.
        /// </summary>
        class TreeListContextMenu : Base
        {
            /// <summary>
            /// These fields belong to this class and are separate from the same-named item in
            /// ChannelListContextMenu.
            /// </summary>
            private SkinToolStripMenuItem channelListPropertiesToolStripMenuItem;
            private SkinToolStripMenuItem channelListsEditorToolStripMenuItem;

            internal TreeListContextMenu()
            {
                // Hooks the menu's Opening event in the constructor, so the menu is populated only
                // when it opens.
                this.m_MainForm.TreeListContextMenuStrip.Opening += new CancelEventHandler(TreeListContextMenuStrip_Opening);
                // The resource manager is built for MainForm, so resources are looked up from the
                // main form's resource set.
                resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            }

            protected override object GetListObject()
            {
                return m_MainForm.TreeListContextMenuStrip;
            }
            /// <summary>
            /// Returns the alias for this menu: "TreeListContext".
            /// </summary>
            internal override string GetMenuAlias()
            {
                return "TreeListContext";
            }
            /// <summary>
            /// Clears the menu and adds one item per channel tab, then a separator, then the
            /// list-properties and list-editor commands. Every tab page must be a SkinTabPage, or
            /// the foreach cast throws.
            /// </summary>
            internal override void Create()
            {
                // Clearing first keeps repeated calls from stacking duplicate entries, and lets
                // the list reflect tabs added or removed since the last opening.
                m_MainForm.TreeListContextMenuStrip.Items.Clear();

                TabPage selTab = m_MainForm.ChannelsTabControl.SelectedTab;
                foreach (SkinTabPage tabPage in m_MainForm.ChannelsTabControl.TabPages)
                {
                    SkinToolStripMenuItem menuItem = new SkinToolStripMenuItem();
                    menuItem.Text = tabPage.Text;
                    // The tab page is kept in Tag, so the shared main-form click handler knows
                    // which tab was picked. Only the tab selected at build time is shown checked.
                    menuItem.Tag = tabPage;
                    menuItem.Checked = tabPage == selTab;
                    menuItem.Click += new System.EventHandler(m_MainForm.TreeListContextMenuStripItem_Click);
                    m_MainForm.TreeListContextMenuStrip.Items.Add(menuItem);
                }

                m_MainForm.TreeListContextMenuStrip.Items.Add(CreateSeparator());

                this.channelListPropertiesToolStripMenuItem = CreateItem("channelListPropertesTool", "MF_MM_ChList_Properties");
                this.channelListPropertiesToolStripMenuItem.Click += new System.EventHandler(m_MainForm.ChannelListPropertyToolStripMenuItem_Click);
                m_MainForm.TreeListContextMenuStrip.Items.Add(this.channelListPropertiesToolStripMenuItem);

                this.channelListsEditorToolStripMenuItem = CreateItem("channelListsEditorTool", "MF_MM_ChList_Editor");
                this.channelListsEditorToolStripMenuItem.Click += new System.EventHandler(m_MainForm.channelListsEditorToolStripMenuItem_Click);
                m_MainForm.TreeListContextMenuStrip.Items.Add(this.channelListsEditorToolStripMenuItem);
            }

            /// <summary>
            /// Rebuilds the menu on every opening, then enables list properties only for the
            /// channel, most-popular, YouTube and favorites views.
            /// </summary>
            void TreeListContextMenuStrip_Opening(object sender, CancelEventArgs e)
            {
                Create();

                // The menu always opens. With no current tree every flag is false, so list
                // properties is disabled.
                e.Cancel = false;
                ChTreeGuiControl tree = m_MainForm.GetCurrentTree();
                bool bIsChannelTree = (tree != null && tree.GetListType() == typeof(ChannelTree));
                bool bIsMostPoularTreeView = (tree != null && tree.GetListType() == typeof(MostPoularTreeView));
                bool bIsFavoritesTreeView = (tree != null && tree.GetListType() == typeof(FavoritesTreeView));
                bool bIsYouTubeView = (tree != null && tree.GetListType() == typeof(ChListYoutube));

                channelListPropertiesToolStripMenuItem.Enabled = bIsChannelTree || bIsMostPoularTreeView || bIsYouTubeView || bIsFavoritesTreeView;
            }
        }
    }
}
