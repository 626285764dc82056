/*
 * Builds and refreshes the main window's View and Edit drop-down menus, each as a nested class
 * that registers its keyboard shortcuts at construction and exposes its top-level item and a menu
 * alias to the shared base. The Edit menu is filled lazily: its DropDownOpening handler calls
 * Create, which builds every item once, wires most clicks to handlers on the main form, and nests
 * the Numbers, Group By, Sort and New submenus. Each time the Edit menu opens, its items are
 * shown, hidden, enabled or checked from the current channel tree's type, mask mode, selection,
 * history and group or sort settings. The Group By and Sort submenus tick the active mode and tag
 * each item with its enum value when they open, so one shared click handler can tell the items
 * apart.
 */
namespace ElmeVex
{
    internal partial class MainFormMenus
    {
        #region ViewMenu: View Menu. 

        partial class ViewMenu : Base
        {
            /// <summary>
            /// Skinned items and separators for the View menu; the constructor assigns none of
            /// them, so each stays null until another member of this class sets it.
            /// </summary>
            DaldeRix.Skins.SkinToolStripMenuItem toolbarToolStripMenuItem;
            DaldeRix.Skins.SkinToolStripMenuItem statusbarToolStripMenuItem;
            DaldeRix.Skins.SkinToolStripMenuItem channelListToolStripMenuItem1;
            DaldeRix.Skins.SkinToolStripMenuItem equalizerToolStripMenuItem;
            DaldeRix.Skins.SkinToolStripMenuItem navigationBarToolStripMenuItem;
            DaldeRix.Skins.SkinToolStripMenuItem quickLineToolStripMenuItem;
            DaldeRix.Skins.SkinToolStripMenuItem videoPanelToolStripMenuItem;
            DaldeRix.Skins.SkinToolStripMenuItem showPanelsInFullscreenToolStripMenuItem;
            DaldeRix.Skins.SkinToolStripSeparator toolStripMenuItem4;
            DaldeRix.Skins.SkinToolStripMenuItem fullscreenToolStripMenuItem1;
            DaldeRix.Skins.SkinToolStripMenuItem tVWindowToolStripMenuItem1;
            DaldeRix.Skins.SkinToolStripMenuItem mosaicToolStripMenuItem;
            DaldeRix.Skins.SkinToolStripMenuItem StereoToolStripMenuItem;
            DaldeRix.Skins.SkinToolStripSeparator toolStripMenuItem5;

            DaldeRix.Skins.SkinToolStripMenuItem stayOnTopToolStripMenuItem1;

            DaldeRix.Skins.SkinToolStripMenuItem visualizationToolStripMenuItem;
            DaldeRix.Skins.SkinToolStripMenuItem VisualizationDisabledToolStripMenuItem;

            DaldeRix.Skins.SkinToolStripMenuItem MultiChannelToolStripMenuItem;
            DaldeRix.Skins.SkinToolStripMenuItem TableToolStripMenuItem13;
            DaldeRix.Skins.SkinToolStripMenuItem iconsToolStripMenuItem;
            DaldeRix.Skins.SkinToolStripMenuItem pipToolStripMenuItem;

            DaldeRix.Skins.SkinToolStripMenuItem ToPMCToolStripMenuItem;

            /// <summary>
            /// Registers this menu for its shortcuts and hooks the View drop-down, without building
            /// any items yet.
            /// </summary>
            internal ViewMenu()
            {
                // Runs the View menu's own opening handler each time the top-level View item drops
                // down.
                m_MainForm.viewToolStripMenuItem.DropDownOpening += new System.EventHandler(viewToolStripMenuItem_DropDownOpening);

                // Points this menu's resources at the main form's resources, which its items draw
                // on.
                resources = m_MainFormResources;
                // Maps each View shortcut key to this menu object in the shared key table, so a
                // key press can be routed to this menu even before its items exist.
                m_Key2Menu.Add(Shortcuts.ShowToolbar, this);
                m_Key2Menu.Add(Shortcuts.ShowStatusbar, this);
                m_Key2Menu.Add(Shortcuts.ShowChannelList, this);
                m_Key2Menu.Add(Shortcuts.ShowNavigationBar, this);
                m_Key2Menu.Add(Shortcuts.ShowQuickLine, this);
                m_Key2Menu.Add(Shortcuts.ShowEqualizer, this);
                m_Key2Menu.Add(Shortcuts.ShowVideoPanel, this);
            }

            /// <summary>
            /// Gives the base class the top-level View item of the main form as the object this
            /// menu fills.
            /// </summary>
            protected override object GetListObject()
            {
                return m_MainForm.viewToolStripMenuItem;
            }
            /// <summary>
            /// Fixed alias that names this menu to the base class.
            /// </summary>
            internal override string GetMenuAlias()
            {
                return "MM_View";
            }
        }
        #endregion

        #region EditMenu: Edit menu. 

        partial class EditMenu : Base
        {
            /// <summary>
            /// Registers the Edit shortcuts and hooks the Edit drop-down; the items themselves are
            /// built later by Create.
            /// </summary>
            internal EditMenu()
            {
                // Opening the Edit menu calls Create first, then refreshes every item's state.
                m_MainForm.editToolStripMenuItem.DropDownOpening += new System.EventHandler(this.editToolStripMenuItem_DropDownOpening);

                resources = m_MainFormResources;
                // Maps each Edit shortcut key to this menu, so a key press can be routed here even
                // while the drop-down is still empty.
                m_Key2Menu.Add(Shortcuts.Undo, this);
                m_Key2Menu.Add(Shortcuts.Redo, this);
                m_Key2Menu.Add(Shortcuts.Copy, this);
                m_Key2Menu.Add(Shortcuts.Cut, this);
                m_Key2Menu.Add(Shortcuts.Paste, this);
                m_Key2Menu.Add(Shortcuts.Delete, this);
                m_Key2Menu.Add(Shortcuts.SelectAll, this);
                m_Key2Menu.Add(Shortcuts.Find, this);
                m_Key2Menu.Add(Shortcuts.FineNext, this);
                m_Key2Menu.Add(Shortcuts.Rename, this);
            }

            /// <summary>
            /// Gives the base class the main form's top-level Edit item as the list this menu
            /// fills.
            /// </summary>
            protected override object GetListObject()
            {
                return m_MainForm.editToolStripMenuItem;
            }

            /// <summary>
            /// Fixed alias that names this menu to the base class.
            /// </summary>
            internal override string GetMenuAlias()
            {
                return "MM_Edit";
            }
            /// <summary>
            /// Builds all Edit items on first use and wires them up; later calls return at once.
            /// </summary>
            internal override void Create()
            {
                // A non-empty drop-down means Create has already run, so it returns without adding
                // a second set of items or subscribing the click handlers twice.
                if (m_MainForm.editToolStripMenuItem.DropDownItems.Count != 0)
                    return;
                // Each item is made from a control name and a text key; the key seems to follow a
                // pattern of menu path parts joined by underscores, for example the Rename item
                // under Edit.
                this.MainFovoriteAttrskinToolStripMenuItem2 = CreateItem("MainFovoriteAttrskinToolStripMenuItem2", "MF_MM_Edit_Favorite");
                this.renameToolStripMenuItem = CreateItem("renameToolStripMenuItem", "MF_MM_Edit_Rename");
                this.numbersToolStripMenuItem = CreateItem("numbersToolStripMenuItem", "MF_MM_Edit_Numbers");
                this.channelPropertyToolStripMenuItem = CreateItem("channelPropertyToolStripMenuItem", "MF_MM_Edit_Channel properties");
                // Separators split the top level into groups: item edits, undo and redo, clipboard
                // and delete, select all, grouping and sorting, find, and new.
                this.toolStripMenuItem9 = CreateSeparator();
                this.undoToolStripMenuItem = CreateItem("undoToolStripMenuItem", "MF_MM_Edit_Undo");
                this.redoToolStripMenuItem = CreateItem("redoToolStripMenuItem", "MF_MM_Edit_Redo");
                this.toolStripMenuItem29 = CreateSeparator();
                this.copyMMEToolStripMenuItem = CreateItem("copyMMEToolStripMenuItem", "MF_MM_Edit_Copy");
                this.cutMMEToolStripMenuItem = CreateItem("cutMMEToolStripMenuItem", "MF_MM_Edit_Cut");
                this.pasteMMEToolStripMenuItem = CreateItem("pasteMMEToolStripMenuItem", "MF_MM_Edit_Paste");
                this.deleteMMEToolStripMenuItem1 = CreateItem("deleteMMEToolStripMenuItem1", "MF_MM_Edit_Delete");
                this.UndeleteMMEToolStripMenuItem1 = CreateItem("UndeleteMMEToolStripMenuItem1", "MF_MM_Edit_Undelete");
                this.CopyToMMEToolStripMenuItem1 = CreateItem("CopyToMMEToolStripMenuItem1", "MF_MM_Edit_Copy To");
                this.MoveToMMEToolStripMenuItem1 = CreateItem("MoveToMMEToolStripMenuItem1", "MF_MM_Edit_Move To");
                this.toolStripMenuItem31 = CreateSeparator();
                this.selectAllToolStripMenuItem = CreateItem("selectAllToolStripMenuItem", "MF_MM_Edit_Select All");
                this.toolStripMenuItem32 = CreateSeparator();
                this.GroupByMMEToolStripMenuItem1 = CreateItem("GroupByMMEToolStripMenuItem1", "MF_MM_Edit_Group By");
                this.SortByMMEToolStripMenuItem1 = CreateItem("SortByMMEToolStripMenuItem1", "MF_MM_Edit_Sort");
                this.toolStripMenuItem10 = CreateSeparator();
                this.findChannelToolStripMenuItem = CreateItem("findChannelToolStripMenuItem", "MF_MM_Edit_Find channel");
                this.fineNextToolStripMenuItem = CreateItem("fineNextToolStripMenuItem", "MF_MM_Edit_Find next");
                this.toolStripMenuItem11 = CreateSeparator();
                this.newToolStripMenuItem1 = CreateItem("newToolStripMenuItem1", "MF_MM_Edit_New");
                this.renumberToolStripMenuItem = CreateItem("renumberToolStripMenuItem", "MF_MM_Edit_Numbers_Renumber");
                this.renumberBySIDToolStripMenuItem = CreateItem("renumberBySIDToolStripMenuItem", "MF_MM_Edit_Numbers_Renumber by SID");
                this.ClearNumbersToolStripMenuItem = CreateItem("ClearNumbersToolStripMenuItem", "MF_MM_Edit_Numbers_Clear numbers");

                // Group By and Sort choices; their Tag values are set each time their submenu
                // opens, not here.
                this.GroupBySatelliteMMEToolStripMenuItem1 = CreateItem("GroupBySatelliteMMEToolStripMenuItem1", "MF_MM_Edit_Group By_Satellite or Source");
                this.GroupByNetworkMMEToolStripMenuItem1 = CreateItem("GroupByNetworkMMEToolStripMenuItem1", "MF_MM_Edit_Group By_Network or Country");
                this.GroupByProviderMMEToolStripMenuItem1 = CreateItem("GroupByProviderMMEToolStripMenuItem1", "MF_MM_Edit_Group By_Provider or Genre");
                this.GroupByTransponderMMEToolStripMenuItem1 = CreateItem("GroupByTransponderMMEToolStripMenuItem1", "MF_MM_Edit_Group By_Transponder");
                this.GroupByNoneMMEToolStripMenuItem1 = CreateItem("GroupByNoneMMEToolStripMenuItem1", "MF_MM_Edit_Group By_None");

                this.SortByUnsortMMEToolStripMenuItem1 = CreateItem("SortByUnsortMMEToolStripMenuItem1", "MF_MM_Edit_Sort_Unsort");
                this.SortByCaptionMMEToolStripMenuItem1 = CreateItem("SortByCaptionMMEToolStripMenuItem1", "MF_MM_Edit_Sort_By Caption");
                this.SortByNumberMMEToolStripMenuItem1 = CreateItem("SortByNumberMMEToolStripMenuItem1", "MF_MM_Edit_Sort_By Number");
                this.SortByTypeAndCaptionMMEToolStripMenuItem1 = CreateItem("SortByTypeAndCaptionMMEToolStripMenuItem1", "MF_MM_Edit_Sort_By Type and Caption");
                this.SortByPopularityMMEToolStripMenuItem1 = CreateItem("SortByPopularityMMEToolStripMenuItem1", "MF_MM_Edit_Sort_By Popularity");

                this.newFolderToolStripMenuItem = CreateItem("newFolderToolStripMenuItem", "MF_MM_Edit_New_Folder");
                this.newChannelToolStripMenuItem = CreateItem("newChannelToolStripMenuItem", "MF_MM_Edit_New_Channel");
                this.MainNewIPCameraToolStripMenuItem = CreateItem("MainNewIPCameraToolStripMenuItem", "MF_MM_Edit_New_IP-Camera");

                // The three numbering items share one click handler, and the renumber mode stored
                // in each Tag tells it which action to run: New, BySID or Clear.
                this.renumberToolStripMenuItem.Tag = ElmeVex.ChList.ChannelTree.ERenumberMode.New;
                this.renumberToolStripMenuItem.Click += new System.EventHandler(m_MainForm.renumberBySIDToolStripMenuItem_Click);
                this.renumberBySIDToolStripMenuItem.Tag = ElmeVex.ChList.ChannelTree.ERenumberMode.BySID;
                this.renumberBySIDToolStripMenuItem.Click += new System.EventHandler(m_MainForm.renumberBySIDToolStripMenuItem_Click);
                this.ClearNumbersToolStripMenuItem.Tag = ElmeVex.ChList.ChannelTree.ERenumberMode.Clear;
                this.ClearNumbersToolStripMenuItem.Click += new System.EventHandler(m_MainForm.renumberBySIDToolStripMenuItem_Click);


                // All five Group By items go to one handler on the main form, which tells them
                // apart by the group type tag set when the submenu opens.
                this.GroupBySatelliteMMEToolStripMenuItem1.Click += new System.EventHandler(m_MainForm.GroupBysatelliteNameToolStripMenuItem_Click);
                this.GroupByNetworkMMEToolStripMenuItem1.Click += new System.EventHandler(m_MainForm.GroupBysatelliteNameToolStripMenuItem_Click);
                this.GroupByProviderMMEToolStripMenuItem1.Click += new System.EventHandler(m_MainForm.GroupBysatelliteNameToolStripMenuItem_Click);
                this.GroupByTransponderMMEToolStripMenuItem1.Click += new System.EventHandler(m_MainForm.GroupBysatelliteNameToolStripMenuItem_Click);
                this.GroupByNoneMMEToolStripMenuItem1.Click += new System.EventHandler(m_MainForm.GroupBysatelliteNameToolStripMenuItem_Click);

                // All five Sort items likewise share one handler and are told apart by the sort
                // type tag set when the submenu opens.
                this.SortByUnsortMMEToolStripMenuItem1.Click += new System.EventHandler(m_MainForm.SortListunsortToolStripMenuItem_Click);
                this.SortByCaptionMMEToolStripMenuItem1.Click += new System.EventHandler(m_MainForm.SortListunsortToolStripMenuItem_Click);
                this.SortByNumberMMEToolStripMenuItem1.Click += new System.EventHandler(m_MainForm.SortListunsortToolStripMenuItem_Click);
                this.SortByTypeAndCaptionMMEToolStripMenuItem1.Click += new System.EventHandler(m_MainForm.SortListunsortToolStripMenuItem_Click);
                this.SortByPopularityMMEToolStripMenuItem1.Click += new System.EventHandler(m_MainForm.SortListunsortToolStripMenuItem_Click);

                // The New submenu calls separate main form handlers for folder, channel and IP
                // camera.
                this.newFolderToolStripMenuItem.Click += new System.EventHandler(m_MainForm.newFolderToolStripMenuItem_Click);
                this.newChannelToolStripMenuItem.Click += new System.EventHandler(m_MainForm.newChannelToolStripMenuItem_Click);
                this.MainNewIPCameraToolStripMenuItem.Click += new System.EventHandler(m_MainForm.newIPCameraToolStripMenuItem_Click);

                // The remaining top-level items each call their own main form handler; Copy To and
                // Move To get none here, since their contents are rebuilt from the current tree
                // each time the menu opens.
                this.MainFovoriteAttrskinToolStripMenuItem2.Click += new System.EventHandler(m_MainForm.favoriteMarkToolStripMenuItem_Click);
                this.renameToolStripMenuItem.Click += new System.EventHandler(m_MainForm.renameToolStripMenuItem_Click);
                this.channelPropertyToolStripMenuItem.Click += new System.EventHandler(m_MainForm.channelPropertyToolStripMenuItem_Click);
                this.undoToolStripMenuItem.Click += new System.EventHandler(m_MainForm.undoToolStripMenuItem_Click);
                this.redoToolStripMenuItem.Click += new System.EventHandler(m_MainForm.redoToolStripMenuItem_Click);
                this.copyMMEToolStripMenuItem.Click += new System.EventHandler(m_MainForm.copyToolStripMenuItem_Click);
                this.cutMMEToolStripMenuItem.Click += new System.EventHandler(m_MainForm.cutToolStripMenuItem_Click);
                this.pasteMMEToolStripMenuItem.Click += new System.EventHandler(m_MainForm.pasteToolStripMenuItem_Click);
                this.deleteMMEToolStripMenuItem1.Click += new System.EventHandler(m_MainForm.deleteToolStripMenuItem1_Click);
                this.UndeleteMMEToolStripMenuItem1.Click += new System.EventHandler(m_MainForm.undeleteToolStripMenuItem_Click);
                this.selectAllToolStripMenuItem.Click += new System.EventHandler(m_MainForm.selectAllToolStripMenuItem_Click);
                this.findChannelToolStripMenuItem.Click += new System.EventHandler(m_MainForm.findChannelToolStripMenuItem_Click);
                this.fineNextToolStripMenuItem.Click += new System.EventHandler(m_MainForm.fineNextToolStripMenuItem_Click);

                // Fixes the top-level order; the Numbers, Group By, Sort and New entries are
                // parents whose children are added below.
                m_MainForm.editToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.MainFovoriteAttrskinToolStripMenuItem2,
                this.renameToolStripMenuItem,
                this.numbersToolStripMenuItem,
                this.channelPropertyToolStripMenuItem,
                this.toolStripMenuItem9,
                this.undoToolStripMenuItem,
                this.redoToolStripMenuItem,
                this.toolStripMenuItem29,
                this.copyMMEToolStripMenuItem,
                this.cutMMEToolStripMenuItem,
                this.pasteMMEToolStripMenuItem,
                this.deleteMMEToolStripMenuItem1,
                this.UndeleteMMEToolStripMenuItem1,
                this.CopyToMMEToolStripMenuItem1,
                this.MoveToMMEToolStripMenuItem1,
                this.toolStripMenuItem31,
                this.selectAllToolStripMenuItem,
                this.toolStripMenuItem32,
                this.GroupByMMEToolStripMenuItem1,
                this.SortByMMEToolStripMenuItem1,
                this.toolStripMenuItem10,
                this.findChannelToolStripMenuItem,
                this.fineNextToolStripMenuItem,
                this.toolStripMenuItem11,
                this.newToolStripMenuItem1});
                // Numbers submenu with the three numbering actions.
                this.numbersToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.renumberToolStripMenuItem,
                this.renumberBySIDToolStripMenuItem,
                this.ClearNumbersToolStripMenuItem});
                // Group By submenu, which ticks the active group type as it opens.
                this.GroupByMMEToolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.GroupBySatelliteMMEToolStripMenuItem1,
                this.GroupByNetworkMMEToolStripMenuItem1,
                this.GroupByProviderMMEToolStripMenuItem1,
                this.GroupByTransponderMMEToolStripMenuItem1,
                this.GroupByNoneMMEToolStripMenuItem1});
                // Refreshes check marks and tags every time this submenu opens, so they follow
                // whichever tree is current.
                this.GroupByMMEToolStripMenuItem1.DropDownOpening += new System.EventHandler(this.GroupByMMEToolStripMenuItem1_DropDownOpening);
                // Sort submenu, which ticks the active sort type as it opens.
                this.SortByMMEToolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.SortByUnsortMMEToolStripMenuItem1,
                this.SortByCaptionMMEToolStripMenuItem1,
                this.SortByNumberMMEToolStripMenuItem1,
                this.SortByTypeAndCaptionMMEToolStripMenuItem1,
                this.SortByPopularityMMEToolStripMenuItem1});
                // Refreshes check marks and tags every time this submenu opens, so they follow
                // whichever tree is current.
                this.SortByMMEToolStripMenuItem1.DropDownOpening += new System.EventHandler(this.SortByMMEToolStripMenuItem1_DropDownOpening);
                // New submenu for folder, channel and IP camera.
                this.newToolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.newFolderToolStripMenuItem,
                this.newChannelToolStripMenuItem,
                this.MainNewIPCameraToolStripMenuItem});

                // Shows on each item the same Shortcuts keys the constructor registered for this
                // menu.
                this.undoToolStripMenuItem.ShortcutKeys = Shortcuts.Undo;
                this.redoToolStripMenuItem.ShortcutKeys = Shortcuts.Redo;
                this.copyMMEToolStripMenuItem.ShortcutKeys = Shortcuts.Copy;
                this.cutMMEToolStripMenuItem.ShortcutKeys = Shortcuts.Cut;
                this.pasteMMEToolStripMenuItem.ShortcutKeys = Shortcuts.Paste;
                this.deleteMMEToolStripMenuItem1.ShortcutKeys = Shortcuts.Delete;
                this.selectAllToolStripMenuItem.ShortcutKeys = Shortcuts.SelectAll;
                this.findChannelToolStripMenuItem.ShortcutKeys = Shortcuts.Find;
                this.fineNextToolStripMenuItem.ShortcutKeys = Shortcuts.FineNext;
                this.renameToolStripMenuItem.ShortcutKeys = Shortcuts.Rename;

                // The IP camera item is built and wired but hidden, and nothing in this class
                // shows it again.
                this.MainNewIPCameraToolStripMenuItem.Visible = false;
            }
            /// <summary>
            /// Ticks the Group By item that matches the current tree's group type and tags every
            /// item with its type.
            /// </summary>
            private void GroupByMMEToolStripMenuItem1_DropDownOpening(object sender, System.EventArgs e)
            {
                // With no current tree, neither checks nor tags are set; the Edit menu also
                // disables Group By in that case.
                ElmeVex.ChList.ChTreeGuiControl c = m_MainForm.GetCurrentTree();
                if ((object)c == null)
                    return;
                ChFormat.EGroupType t = c.m_SourceTree.m_Parameters.m_GroupType;
                // Exactly one item is checked when the stored type is one of these five values;
                // any other value leaves all five unchecked.
                this.GroupBySatelliteMMEToolStripMenuItem1.Checked = t == ChFormat.EGroupType.Satellite;
                this.GroupByNetworkMMEToolStripMenuItem1.Checked = t == ChFormat.EGroupType.Network;
                this.GroupByProviderMMEToolStripMenuItem1.Checked = t == ChFormat.EGroupType.Provider;
                this.GroupByTransponderMMEToolStripMenuItem1.Checked = t == ChFormat.EGroupType.Transponder;
                this.GroupByNoneMMEToolStripMenuItem1.Checked = t == ChFormat.EGroupType.None;
                // Tags are written here rather than in Create, so they are in place once the
                // submenu has opened and the shared click handler can read them.
                this.GroupBySatelliteMMEToolStripMenuItem1.Tag = ChFormat.EGroupType.Satellite;
                this.GroupByNetworkMMEToolStripMenuItem1.Tag = ChFormat.EGroupType.Network;
                this.GroupByProviderMMEToolStripMenuItem1.Tag = ChFormat.EGroupType.Provider;
                this.GroupByTransponderMMEToolStripMenuItem1.Tag = ChFormat.EGroupType.Transponder;
                this.GroupByNoneMMEToolStripMenuItem1.Tag = ChFormat.EGroupType.None;
            }
            /// <summary>
            /// Ticks the Sort item that matches the current tree's sort type and tags every item
            /// with its type.
            /// </summary>
            private void SortByMMEToolStripMenuItem1_DropDownOpening(object sender, System.EventArgs e)
            {
                // With no current tree, neither checks nor tags are set; the Edit menu also
                // disables Sort in that case.
                ElmeVex.ChList.ChTreeGuiControl c = m_MainForm.GetCurrentTree();
                if ((object)c == null)
                    return;
                ChFormat.ESortType t = c.m_SourceTree.m_Parameters.m_SortType;
                // Unsort matches ESortType.None and Number matches ChannelNumber; one item is
                // checked for each of the five values.
                this.SortByUnsortMMEToolStripMenuItem1.Checked = t == ChFormat.ESortType.None;
                this.SortByCaptionMMEToolStripMenuItem1.Checked = t == ChFormat.ESortType.Caption;
                this.SortByNumberMMEToolStripMenuItem1.Checked = t == ChFormat.ESortType.ChannelNumber;
                this.SortByTypeAndCaptionMMEToolStripMenuItem1.Checked = t == ChFormat.ESortType.TypeAndCaption;
                this.SortByPopularityMMEToolStripMenuItem1.Checked = t == ChFormat.ESortType.Popularity;
                // Tags let the shared sort click handler read the chosen type from the item it was
                // given.
                this.SortByUnsortMMEToolStripMenuItem1.Tag = ChFormat.ESortType.None;
                this.SortByCaptionMMEToolStripMenuItem1.Tag = ChFormat.ESortType.Caption;
                this.SortByNumberMMEToolStripMenuItem1.Tag = ChFormat.ESortType.ChannelNumber;
                this.SortByTypeAndCaptionMMEToolStripMenuItem1.Tag = ChFormat.ESortType.TypeAndCaption;
                this.SortByPopularityMMEToolStripMenuItem1.Tag = ChFormat.ESortType.Popularity;
            }
            /// <summary>
            /// Builds the menu if needed, then sets visibility, enabled and checked state from the
            /// current tree.
            /// </summary>
            private void editToolStripMenuItem_DropDownOpening(object sender, System.EventArgs e)
            {
                // Must run first so every item field used below has been assigned.
                Create();

                // In internet TV mode the satellite and transponder groupings and all channel
                // numbering are hidden; otherwise they are shown again.
                bool bIsNotInternetTv = m_MainForm.IsNotInternetTvMode();
                this.GroupByTransponderMMEToolStripMenuItem1.Visible = bIsNotInternetTv;
                this.GroupBySatelliteMMEToolStripMenuItem1.Visible = bIsNotInternetTv;
                this.renumberBySIDToolStripMenuItem.Visible = bIsNotInternetTv;
                this.numbersToolStripMenuItem.Visible = bIsNotInternetTv;

                // Each flag below is false when there is no tree, so with no tree every
                // type-dependent item ends up disabled.
                ElmeVex.ChList.ChTreeGuiControl c = m_MainForm.GetCurrentTree();
                // Mask mode blocks all edits that change structure: new items, cut, paste, delete,
                // move, undo and redo.
                bool IsMask = ((object)c == null) ? false : c.IsMaskMode();
                // Only one of these tree type flags can be true, since each compares the same list
                // type with a different class.
                bool bIsChannelTrees = ((object)c == null) ? false : c.GetListType() == typeof(ElmeVex.ChList.ChannelTree);
                bool bIsMPTrees = ((object)c == null) ? false : (object)c.GetListType() == typeof(ElmeVex.ChList.MostPoularTreeView);
                bool bIsFavorTrees = ((object)c == null) ? false : (object)c.GetListType() == typeof(ElmeVex.ChList.FavoritesTreeView);
                bool bIsPlaylistTrees = ((object)c == null) ? false : (object)c.GetListType() == typeof(ElmeVex.ChList.PlaylistTreeView);
                bool bIsRecordTrees = ((object)c == null) ? false : (object)c.GetListType() == typeof(ElmeVex.ChList.RecordedTreeView);
                bool bIsYouTubeTrees = ((object)c == null) ? false : (object)c.GetListType() == typeof(ElmeVex.ChList.ChListYoutube);
                // The favourite item is left as it was when there is no tree.
                DaldeRix.Skins.Channels.ChannelNode node = null;
                if ((object)c != null)
                {
                    node = c.SelectedNode;
                    ElmeVex.ChList.Node n = ElmeVex.ChList.ChTreeGuiControl.GetMyNode(node);
                    // Only a selected node of channel type can be marked as favourite; folders,
                    // other node types or no selection disable the item.
                    bool bCanBeFavorite = ((object)n != null && n.Type == ElmeVex.ChList.Node.EType.Channel);
                    this.MainFovoriteAttrskinToolStripMenuItem2.Enabled = bCanBeFavorite;
                    // The favourite flag is read only when bCanBeFavorite holds, so n is known to
                    // be non-null here.
                    this.MainFovoriteAttrskinToolStripMenuItem2.Checked = bCanBeFavorite ? n.Channel.IsFlag(BaseTypes.EChFlags.Favourite) : false;
                }
                // New Folder needs a channel tree not in mask mode; New Channel needs only that
                // mask mode is off, so it stays enabled even with no tree.
                this.newFolderToolStripMenuItem.Enabled = bIsChannelTrees && !IsMask;
                this.newChannelToolStripMenuItem.Enabled = !IsMask;
                // The (a || b) ? true : c form works like a || b || c; for example, a favourites
                // tree enables Rename, Copy and Numbers but not Cut or Paste.
                this.renameToolStripMenuItem.Enabled = (bIsChannelTrees || bIsMPTrees) ? true : bIsFavorTrees;
                this.channelPropertyToolStripMenuItem.Enabled = (bIsChannelTrees || bIsMPTrees || bIsYouTubeTrees) ? true : bIsFavorTrees;
                this.copyMMEToolStripMenuItem.Enabled = (bIsChannelTrees || bIsMPTrees) ? true : bIsFavorTrees;
                this.cutMMEToolStripMenuItem.Enabled = bIsChannelTrees && !IsMask;
                this.pasteMMEToolStripMenuItem.Enabled = bIsChannelTrees && !IsMask;
                // Delete is allowed in channel, recorded and favourites trees, but not in mask
                // mode; for example, a recorded tree not in mask mode enables Delete but not Cut.
                this.deleteMMEToolStripMenuItem1.Enabled = (bIsChannelTrees || bIsRecordTrees || bIsFavorTrees) && !IsMask;
                // Select All needs a tree with at least one top-level node; an empty tree disables
                // it.
                this.selectAllToolStripMenuItem.Enabled = (object)c != null && c.Nodes.Count > 0;
                // Undo and Redo follow the source tree's history and are off in mask mode or with
                // no tree.
                this.redoToolStripMenuItem.Enabled = (object)c != null && !IsMask && c.m_SourceTree.m_History.IsPossibleRedo();
                this.undoToolStripMenuItem.Enabled = (object)c != null && !IsMask && c.m_SourceTree.m_History.IsPossibleUndo();
                // Rebuilds the Copy To and Move To submenus on every opening from the current
                // tree; the last argument is false for copy and true for move.
                m_MainForm.m_Helper.CreateNodesMenuTree(this.CopyToMMEToolStripMenuItem1, c, false);
                m_MainForm.m_Helper.CreateNodesMenuTree(this.MoveToMMEToolStripMenuItem1, c, true);
                // Move To needs a channel tree outside mask mode, while Copy To also works in
                // favourites trees and ignores mask mode.
                this.MoveToMMEToolStripMenuItem1.Enabled = IsMask ? false : bIsChannelTrees;
                this.CopyToMMEToolStripMenuItem1.Enabled = bIsChannelTrees ? true : bIsFavorTrees;
                // Group By works in channel and favourites trees; Sort also works in the most
                // popular tree.
                this.GroupByMMEToolStripMenuItem1.Enabled = (object)c == null ? false : (bIsChannelTrees ? true : bIsFavorTrees);
                this.SortByMMEToolStripMenuItem1.Enabled = (object)c == null ? false : ((bIsChannelTrees || bIsFavorTrees) ? true : bIsMPTrees);
                // Undelete, Find and Find Next need only that some tree is current, whatever its
                // type.
                this.UndeleteMMEToolStripMenuItem1.Enabled = (object)c != null;
                this.findChannelToolStripMenuItem.Enabled = (object)c != null;
                this.fineNextToolStripMenuItem.Enabled = (object)c != null;
                // Numbers is enabled for channel, most popular and favourites trees; in internet
                // TV mode it was hidden above anyway.
                this.numbersToolStripMenuItem.Enabled = (bIsChannelTrees || bIsMPTrees) ? true : bIsFavorTrees;
            }
        }
        #endregion
    }   
}
