/*
 * Builds the main form's context menus and its File menu on demand. Each nested class derives from
 * MainFormMenus.Base and, in its constructor, subscribes to the opening event of the strip it
 * owns. Every time that strip opens, the handler calls Create, which fills the strip on the first
 * call and returns early on later ones. The handler then refreshes Checked and Enabled states from
 * current program state: the PIP mode, the equalizer preset selection, the quick URL text or the
 * current channel tree. Items are wired to handlers on the main form or its panel controls, and
 * Tag values let one shared handler tell items apart.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Resources;
using System.ComponentModel;

using DaldeRix.Skins;
using ElmeVex.bc;
using MinoBex;

namespace ElmeVex
{
	/// <summary>
	/// Класс позволяет управлять всеми меню главной формы
	/// </summary>
	internal partial class MainFormMenus
	{
		#region MultiVideoWindowControlContextMenu

		/// <summary>
		/// Context menu of the multi-video window that switches between the table, icons and PIP
		/// layouts and check-marks the active one.
		/// </summary>
		private class MultiVideoWindowControlContextMenu : MainFormMenus.Base
		{
			private SkinToolStripMenuItem TableToolStripMenuItem13;
			private SkinToolStripMenuItem iconsToolStripMenuItem;
			private SkinToolStripMenuItem pipToolStripMenuItem;

			/// <summary>
			/// Resources come from the MainForm type, so the item texts and properties that
			/// CreateItem looks up are resolved against the main form's resources.
			/// </summary>
			internal MultiVideoWindowControlContextMenu()
			{
				m_MainForm.MultiVideoWindowControlContextMenuStrip.Opening += MultiVideoWindowControlContextMenuStrip_Opening;
				resources = new ComponentResourceManager(typeof(MainForm));
			}
			protected override Object GetListObject()
			{
				return m_MainForm.MultiVideoWindowControlContextMenuStrip;
			}
			override internal string GetMenuAlias()
			{
				return "MultiVideoWindowControl";
			}
			override internal void Create()
			{
				// Lazy, one-time build: once the strip holds any item, Create returns. It runs
				// from the Opening handler, so the items exist only after the menu is first shown.
				if (m_MainForm.MultiVideoWindowControlContextMenuStrip.Items.Count > 0)
					return;

				TableToolStripMenuItem13 = CreateItem("TableToolStripMenuItem13", "MF_MultiVideoWindowControl_Table");
				iconsToolStripMenuItem = CreateItem("iconsToolStripMenuItem", "MF_MultiVideoWindowControl_Icons");
				pipToolStripMenuItem = CreateItem("pipToolStripMenuItem", "MF_MultiVideoWindowControl_PIP");

				// All three items share a single click handler, which relies on the Tag set just
				// below to know which PIP mode was picked.
				TableToolStripMenuItem13.Click += new EventHandler(m_MainForm.TableToolStripMenuItem13_Click);
				iconsToolStripMenuItem.Click += new EventHandler(m_MainForm.TableToolStripMenuItem13_Click);
				pipToolStripMenuItem.Click += new EventHandler(m_MainForm.TableToolStripMenuItem13_Click);

				TableToolStripMenuItem13.Tag = EPipMode.PipModeTable;
				iconsToolStripMenuItem.Tag = EPipMode.PipModeIcons;
				pipToolStripMenuItem.Tag = EPipMode.PipModePip;

				// The display order differs from the creation order: PIP comes first, then table,
				// then icons.
				m_MainForm.MultiVideoWindowControlContextMenuStrip.Items.AddRange(new ToolStripItem[] {
					pipToolStripMenuItem,
					TableToolStripMenuItem13,
					iconsToolStripMenuItem});
			}
			/// <summary>
			/// Create runs first so the item fields are set before their Checked flags are written.
			/// </summary>
			private void MultiVideoWindowControlContextMenuStrip_Opening(System.Object sender, System.ComponentModel.CancelEventArgs e)
			{
				Create();
				// The cancel flag is cleared after Create has filled the strip, so the menu opens
				// with its new items whatever value the flag had when the event was raised.
				e.Cancel = false;
				// Each item is checked only when the current mode equals its own value. If PipMode
				// is PipModeTable, only the table item is checked. If PipMode is none of the three
				// values, no item is checked.
				iconsToolStripMenuItem.Checked = VideoPanels.Manager._m.PipMode == EPipMode.PipModeIcons;
				TableToolStripMenuItem13.Checked = VideoPanels.Manager._m.PipMode == EPipMode.PipModeTable;
				pipToolStripMenuItem.Checked = VideoPanels.Manager._m.PipMode == EPipMode.PipModePip;
			}
		}
		#endregion

		#region EqPresetsMenu

		/// <summary>
		/// Context menu of the equalizer presets list. It adds Add, Rename and Delete commands
		/// below the list of preset items.
		/// </summary>
		private class EqPresetsMenu : MainFormMenus.Base
		{
			private SkinToolStripMenuItem deleteToolStripMenuItem;
			private SkinToolStripMenuItem renameToolStripMenuItem;
			private SkinToolStripMenuItem addToolStripMenuItem;
			private SkinToolStripSeparator toolStripMenuItem1;

			internal EqPresetsMenu()
			{
				m_MainForm.m_EqualizerPanelControl.PresetsContextMenuStrip.Opening += PresetsContextMenuStrip_Opening;
				// Resources are looked up on the EqualizerPanelControl type, not on the main form,
				// because the strip belongs to that panel.
				resources = new ComponentResourceManager(typeof(EqualizerPanelControl));
			}
			protected override Object GetListObject()
			{
				return m_MainForm.m_EqualizerPanelControl.PresetsContextMenuStrip;
			}
			override internal string GetMenuAlias()
			{
				return "EqPreset";
			}
			override internal void Create()
			{
				// Same item-count guard as the other menus: the fixed items are added only while
				// the strip is empty.
				if (m_MainForm.m_EqualizerPanelControl.PresetsContextMenuStrip.Items.Count > 0)
					return;

				toolStripMenuItem1 = CreateSeparator();
				addToolStripMenuItem = CreateItem("addToolStripMenuItem", "MF_EqPreset_Add");
				renameToolStripMenuItem = CreateItem("renameToolStripMenuItem", "MF_EqPreset_Rename");
				deleteToolStripMenuItem = CreateItem("deleteToolStripMenuItem", "MF_EqPreset_Delete");

				addToolStripMenuItem.Click += m_MainForm.m_EqualizerPanelControl.addToolStripMenuItem_Click;
				renameToolStripMenuItem.Click += m_MainForm.m_EqualizerPanelControl.renameToolStripMenuItem_Click;
				deleteToolStripMenuItem.Click += m_MainForm.m_EqualizerPanelControl.deleteToolStripMenuItem_Click;

				// The separator goes first so that it divides these commands from whatever sits
				// above them in the strip.
				m_MainForm.m_EqualizerPanelControl.PresetsContextMenuStrip.Items.AddRange(new ToolStripItem[] {
				toolStripMenuItem1,
				addToolStripMenuItem,
				renameToolStripMenuItem,
				deleteToolStripMenuItem});
			}
			/// <summary>
			/// UpdateMenu is called on every opening with the whole strip. Its out parameter tells
			/// whether a preset item is current, and that result drives which commands are enabled.
			/// </summary>
			private void PresetsContextMenuStrip_Opening(System.Object sender, System.ComponentModel.CancelEventArgs e)
			{
				Create();
				e.Cancel = false;
				SkinToolStripMenuItem CurrMenu = null;
				m_MainForm.m_EqualizerPanelControl.UpdateMenu(m_MainForm.m_EqualizerPanelControl.PresetsContextMenuStrip, out CurrMenu);
				// The commands are mutually exclusive by state. If a current preset menu item
				// comes back, Rename and Delete are enabled and Add is disabled. If CurrMenu is
				// null, only Add is enabled.
				deleteToolStripMenuItem.Enabled = CurrMenu != null;
				renameToolStripMenuItem.Enabled = CurrMenu != null;
				addToolStripMenuItem.Enabled = CurrMenu == null;
			}
		}
		#endregion

		#region QuickLineMenu

		/// <summary>
		/// Context menu of the quick URL panel. It offers open, YouTube search and directories,
		/// clipboard editing, adding to the channel list and closing the panel.
		/// </summary>
		private class QuickLineMenu : MainFormMenus.Base
		{
			private SkinToolStripMenuItem OpenUrltoolStripMenuItem1;
			private SkinToolStripMenuItem OpenUrlInNewWindowtoolStripMenuItem;
			private SkinToolStripSeparator toolStripSeparator4;
			private SkinToolStripMenuItem YouTubeSearchtoolStripMenuItem1;
			private SkinToolStripMenuItem YouTubeDirectoriestoolStripMenuItem1;
			private SkinToolStripSeparator toolStripSeparator3;
			private SkinToolStripMenuItem CuttoolStripMenuItem1;
			private SkinToolStripMenuItem CopyToolStripMenuItem1;
			private SkinToolStripMenuItem PasteToolStripMenuItem1;
			private SkinToolStripMenuItem CleartoolStripMenuItem1;
			private SkinToolStripSeparator toolStripSeparator1;
			private SkinToolStripMenuItem AddToChannelListtoolStripMenuItem1;
			private SkinToolStripSeparator toolStripSeparator2;
			private SkinToolStripMenuItem CloseQuickUrlToolStripMenuItem1;
			private SkinToolStripMenuItem YouTubeTop_favoritesToolStripMenuItem2;
			private SkinToolStripMenuItem YouTubeMost_viewedToolStripMenuItem2;
			private SkinToolStripMenuItem YouTubeMost_recentToolStripMenuItem2;
			private SkinToolStripMenuItem YouTubeTop_ratedToolStripMenuItem2;
			private SkinToolStripMenuItem YouTubeMost_linkedToolStripMenuItem2;
			/// <summary>
			/// Marks that the build has run. This menu uses its own flag instead of the strip's
			/// item count, because Create removes an item from the strip after building.
			/// </summary>
			private bool m_bCreated = false;
			internal QuickLineMenu()
			{
				m_MainForm.QuickUrlFunctionscontextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(QuickUrlFunctionscontextMenuStrip1_Opening);
				resources = new ComponentResourceManager(typeof(QuickUrlPanelControl));
			}
			protected override Object GetListObject()
			{
				return m_MainForm.QuickUrlFunctionscontextMenuStrip1;
			}
			override internal string GetMenuAlias()
			{
				return "QuickLineMenu";
			}
			override internal void Create()
			{
				if (m_bCreated) return;
				m_bCreated = true;

				// The second argument to CreateItem is a key string, passed together with the
				// field name of the item.
				OpenUrltoolStripMenuItem1 = CreateItem("OpenUrltoolStripMenuItem1", "MF_QuickLineMenu_Open");
				OpenUrlInNewWindowtoolStripMenuItem = CreateItem("OpenUrlInNewWindowtoolStripMenuItem", "MF_QuickLineMenu_Open in new window");
				toolStripSeparator4 = CreateSeparator();
				YouTubeSearchtoolStripMenuItem1 = CreateItem("YouTubeSearchtoolStripMenuItem1", "MF_QuickLineMenu_Search on YouTube");
				YouTubeDirectoriestoolStripMenuItem1 = CreateItem("YouTubeDirectoriestoolStripMenuItem1", "MF_QuickLineMenu_YouTube directories");
				toolStripSeparator3 = CreateSeparator();
				CuttoolStripMenuItem1 = CreateItem("CuttoolStripMenuItem1", "MF_QuickLineMenu_Cut");
				CopyToolStripMenuItem1 = CreateItem("CopyToolStripMenuItem1", "MF_QuickLineMenu_Copy");
				PasteToolStripMenuItem1 = CreateItem("PasteToolStripMenuItem1", "MF_QuickLineMenu_Paste");
				CleartoolStripMenuItem1 = CreateItem("CleartoolStripMenuItem1", "MF_QuickLineMenu_Clear");
				toolStripSeparator1 = CreateSeparator();
				AddToChannelListtoolStripMenuItem1 = CreateItem("AddToChannelListtoolStripMenuItem1", "MF_QuickLineMenu_Add to channel list");
				toolStripSeparator2 = CreateSeparator();
				CloseQuickUrlToolStripMenuItem1 = CreateItem("CloseQuickUrlToolStripMenuItem1", "MF_QuickLineMenu_Close");

				// The five directory items are not added to the top-level strip. They go under the
				// YouTube directories item through AddSubItems below.
				YouTubeTop_favoritesToolStripMenuItem2 = CreateItem("YouTubeTop_favoritesToolStripMenuItem2", "MF_QuickLineMenu_YouTube directories_Top Favorites");
				YouTubeMost_viewedToolStripMenuItem2 = CreateItem("YouTubeMost_viewedToolStripMenuItem2", "MF_QuickLineMenu_YouTube directories_Most Viewed");
				YouTubeMost_recentToolStripMenuItem2 = CreateItem("YouTubeMost_recentToolStripMenuItem2", "MF_QuickLineMenu_YouTube directories_Most Recent");
				YouTubeTop_ratedToolStripMenuItem2 = CreateItem("YouTubeTop_ratedToolStripMenuItem2", "MF_QuickLineMenu_YouTube directories_Top Rated");
				YouTubeMost_linkedToolStripMenuItem2 = CreateItem("YouTubeMost_linkedToolStripMenuItem2", "MF_QuickLineMenu_YouTube directories_Most Linked");

				// Both open items use the same handler, and the ESetChildChannelMode Tag set below
				// tells it where to open the URL.
				OpenUrltoolStripMenuItem1.Click += new EventHandler(m_MainForm.m_QuickUrlPanelControl.OpenUrltoolStripMenuItem1_Click);
				OpenUrlInNewWindowtoolStripMenuItem.Click += new EventHandler(m_MainForm.m_QuickUrlPanelControl.OpenUrltoolStripMenuItem1_Click);
				YouTubeSearchtoolStripMenuItem1.Click += new EventHandler(m_MainForm.m_QuickUrlPanelControl.YouTubeSearchtoolStripMenuItem1_Click);
				YouTubeTop_favoritesToolStripMenuItem2.Click += new EventHandler(m_MainForm.m_QuickUrlPanelControl.YouTubeTop_favoritesToolStripMenuItem2_Click);
				YouTubeMost_viewedToolStripMenuItem2.Click += new EventHandler(m_MainForm.m_QuickUrlPanelControl.YouTubeMost_viewedToolStripMenuItem2_Click);
				YouTubeMost_recentToolStripMenuItem2.Click += new EventHandler(m_MainForm.m_QuickUrlPanelControl.YouTubeMost_recentToolStripMenuItem2_Click);
				YouTubeTop_ratedToolStripMenuItem2.Click += new EventHandler(m_MainForm.m_QuickUrlPanelControl.YouTubeTop_ratedToolStripMenuItem2_Click);
				YouTubeMost_linkedToolStripMenuItem2.Click += new EventHandler(m_MainForm.m_QuickUrlPanelControl.YouTubeMost_linkedToolStripMenuItem2_Click);
				CuttoolStripMenuItem1.Click += new EventHandler(m_MainForm.m_QuickUrlPanelControl.CuttoolStripMenuItem1_Click);
				CopyToolStripMenuItem1.Click += new EventHandler(m_MainForm.m_QuickUrlPanelControl.CopyToolStripMenuItem1_Click);
				PasteToolStripMenuItem1.Click += new EventHandler(m_MainForm.m_QuickUrlPanelControl.PasteToolStripMenuItem1_Click);
				CleartoolStripMenuItem1.Click += new EventHandler(m_MainForm.m_QuickUrlPanelControl.CleartoolStripMenuItem1_Click);
				AddToChannelListtoolStripMenuItem1.Click += new EventHandler(m_MainForm.m_QuickUrlPanelControl.AddToChannelListtoolStripMenuItem1_Click);
				CloseQuickUrlToolStripMenuItem1.Click += new EventHandler(m_MainForm.m_QuickUrlPanelControl.CloseQuickUrlToolStripMenuItem1_Click);

				// The Tag picks the target: ChildModeSamePlace for plain Open and
				// ChildModeInParentWindow for Open in new window.
				OpenUrlInNewWindowtoolStripMenuItem.Tag = MinoBex.ESetChildChannelMode.ChildModeInParentWindow;
				OpenUrltoolStripMenuItem1.Tag = MinoBex.ESetChildChannelMode.ChildModeSamePlace;
				m_MainForm.QuickUrlFunctionscontextMenuStrip1.Items.AddRange(new ToolStripItem[] {
				OpenUrltoolStripMenuItem1,
				OpenUrlInNewWindowtoolStripMenuItem,
				toolStripSeparator4,
				YouTubeSearchtoolStripMenuItem1,
				YouTubeDirectoriestoolStripMenuItem1,
				toolStripSeparator3,
				CuttoolStripMenuItem1,
				CopyToolStripMenuItem1,
				PasteToolStripMenuItem1,
				CleartoolStripMenuItem1,
				toolStripSeparator1,
				AddToChannelListtoolStripMenuItem1,
				toolStripSeparator2,
				CloseQuickUrlToolStripMenuItem1});

				// AddSubItems is given the parent item, its five directory entries and the
				// designer's QuickPaneldefaultItemToolStripMenuItem.
				AddSubItems(YouTubeDirectoriestoolStripMenuItem1, new ToolStripItem[] {
				YouTubeTop_favoritesToolStripMenuItem2,
				YouTubeMost_viewedToolStripMenuItem2,
				YouTubeMost_recentToolStripMenuItem2,
				YouTubeTop_ratedToolStripMenuItem2,
				YouTubeMost_linkedToolStripMenuItem2}, m_MainForm.QuickPaneldefaultItemToolStripMenuItem);

				// With the isNoYouTube customization flag set, the search item, the directories
				// item and the separator after them are hidden. separator4 stays visible and still
				// divides the open items from Cut.
				if (Customization._m.GetFlag(Customization.EFlags.isNoYouTube))
				{
					YouTubeSearchtoolStripMenuItem1.Visible = false;
					YouTubeDirectoriestoolStripMenuItem1.Visible = false;
					toolStripSeparator3.Visible = false;
				}
				// The default item is removed from the top-level strip only after AddSubItems has
				// been given it.
				m_MainForm.QuickUrlFunctionscontextMenuStrip1.Items.Remove(m_MainForm.QuickPaneldefaultItemToolStripMenuItem);
			}
			/// <summary>
			/// Enabled states are worked out on every opening from the text currently in the quick
			/// URL box.
			/// </summary>
			private void QuickUrlFunctionscontextMenuStrip1_Opening(System.Object sender, System.ComponentModel.CancelEventArgs e)
			{
				Create();
				e.Cancel = false;
				string s = m_MainForm.m_QuickUrlPanelControl.QuickUrlTextBox.Text;
				bool itIsUrl = MyStrings.IsUrl(s);
				// The two open items copy the Enabled state of QuickOpenUrlButton as it is on
				// entry. The button is set from the URL test only afterwards, a few lines below.
				OpenUrlInNewWindowtoolStripMenuItem.Enabled = m_MainForm.m_QuickUrlPanelControl.QuickOpenUrlButton.Enabled;
				OpenUrltoolStripMenuItem1.Enabled = m_MainForm.m_QuickUrlPanelControl.QuickOpenUrlButton.Enabled;
				// Add to channel list depends only on MyStrings.IsUrl for the box text. YouTube
				// search, in contrast, needs nothing more than a non-empty box, so plain words can
				// be searched but not added.
				AddToChannelListtoolStripMenuItem1.Enabled = itIsUrl;

				m_MainForm.m_QuickUrlPanelControl.QuickOpenUrlButton.Enabled = itIsUrl;
				YouTubeSearchtoolStripMenuItem1.Enabled = m_MainForm.m_QuickUrlPanelControl.QuickUrlTextBox.Text.Length > 0;
			}
		}
		#endregion

		#region FileMenu

		/// <summary>
		/// Drop-down of the main menu's File entry. It holds file, snapshot, traffic, timeshift,
		/// DirectShow filter and exit commands.
		/// </summary>
		private class FileMenu : MainFormMenus.Base
		{
			private SkinToolStripMenuItem exitToolStripMenuItem;
			private SkinToolStripMenuItem inputTrafficInformationToolStripMenuItem;
			private SkinToolStripMenuItem propertiesToolStripMenuItem;
			private SkinToolStripMenuItem timeShiftStatusToolStripMenuItem;
			private SkinToolStripMenuItem makeSnapeshotToolStripMenuItem;
			private SkinToolStripMenuItem SaveFileListToolStripMenuItem;
			private SkinToolStripMenuItem openFileToolStripMenuItem;
			private SkinToolStripSeparator toolStripMenuItem6;
			private SkinToolStripSeparator toolStripMenuItem7;

			internal FileMenu()
			{
				m_MainForm.fileToolStripMenuItem.DropDownOpening += new EventHandler(fileToolStripMenuItem_DropDownOpening);
				// This menu shares the main form's resource manager instead of creating its own.
				resources = m_MainFormResources;
				// Registers this menu under the Exit and ScreenShot shortcut keys in m_Key2Menu.
				// These are the two keys whose ShortcutKeys are assigned in Create.
				m_Key2Menu.Add(Shortcuts.Exit, this);
				m_Key2Menu.Add(Shortcuts.ScreenShot, this);
			}
			protected override Object GetListObject()
			{
				return m_MainForm.fileToolStripMenuItem;
			}
			override internal string GetMenuAlias()
			{
				return "MM_File";
			}
			override internal void Create()
			{
				// The guard checks the drop-down's own item collection, so the build happens on
				// the first DropDownOpening only.
				if (m_MainForm.fileToolStripMenuItem.DropDownItems.Count > 0) return;

				this.openFileToolStripMenuItem = CreateItem("openFileToolStripMenuItem", "MF_MM_File_Open file");
				this.SaveFileListToolStripMenuItem = CreateItem("SaveFileListToolStripMenuItem", "MF_MM_File_Save playlist");
				this.makeSnapeshotToolStripMenuItem = CreateItem("makeSnapeshotToolStripMenuItem", "MF_MM_File_Take snapshot");
				this.toolStripMenuItem7 = CreateSeparator();
				this.inputTrafficInformationToolStripMenuItem = CreateItem("inputTrafficInformationToolStripMenuItem", "MF_MM_File_Input Traffic Information");
				this.timeShiftStatusToolStripMenuItem = CreateItem("timeShiftStatusToolStripMenuItem", "MF_MM_File_Timeshift and Indicators");
				this.propertiesToolStripMenuItem = CreateItem("propertiesToolStripMenuItem", "MF_MM_File_DirectShow Filters");
				this.toolStripMenuItem6 = CreateSeparator();
				this.exitToolStripMenuItem = CreateItem("exitToolStripMenuItem", "MF_MM_File_Exit");

				this.openFileToolStripMenuItem.Click += new EventHandler(m_MainForm.ToolButtonOpenFile_Click);
				this.SaveFileListToolStripMenuItem.Click += new EventHandler(m_MainForm.SaveFileListToolStripMenuItem_Click);
				// Snapshot and Exit both go to the main form's NavigationButtomsClick. Their
				// Actions.ECommandStrings Tags pick the command.
				this.makeSnapeshotToolStripMenuItem.Click += new EventHandler(m_MainForm.NavigationButtomsClick);
				this.makeSnapeshotToolStripMenuItem.Tag = Actions.ECommandStrings.ScreenShot;
				this.inputTrafficInformationToolStripMenuItem.Click += new EventHandler(m_MainForm.inputTrafficInformationToolStripMenuItem_Click);
				this.timeShiftStatusToolStripMenuItem.Click += new EventHandler(m_MainForm.timeShiftStatusToolStripMenuItem_Click);
				this.propertiesToolStripMenuItem.Click += new EventHandler(m_MainForm.propertiesToolStripMenuItem_Click);
				this.exitToolStripMenuItem.Click += new EventHandler(m_MainForm.NavigationButtomsClick);
				this.exitToolStripMenuItem.Tag = Actions.ECommandStrings.Exit;

				this.makeSnapeshotToolStripMenuItem.ShortcutKeys = MainFormMenus.Shortcuts.ScreenShot;

				m_MainForm.fileToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
				this.openFileToolStripMenuItem,
				this.SaveFileListToolStripMenuItem,
				this.makeSnapeshotToolStripMenuItem,
				this.toolStripMenuItem7,
				this.inputTrafficInformationToolStripMenuItem,
				this.timeShiftStatusToolStripMenuItem,
				this.propertiesToolStripMenuItem,
				this.toolStripMenuItem6,
				this.exitToolStripMenuItem});
				// In the simple interface, the traffic item is hidden and a Minimize item is
				// inserted directly before Exit. The Minimize text is a literal and is not read
				// from resources.
				if (Customization._m.GetFlag(Customization.EFlags.isSimpleInterface))
				{
					this.inputTrafficInformationToolStripMenuItem.Visible = false;

					SkinToolStripMenuItem MinimizeItem = new SkinToolStripMenuItem();
					MinimizeItem.Text = "Minimize";
					MinimizeItem.Click += new EventHandler(m_MainForm.MyMinimize);
					// The index is looked up rather than hard-coded. With the nine items added
					// above, Exit sits at index 8, so Minimize is inserted at 8 and Exit moves to
					// 9, after separator6.
					int index = m_MainForm.fileToolStripMenuItem.DropDownItems.IndexOf(this.exitToolStripMenuItem);
					m_MainForm.fileToolStripMenuItem.DropDownItems.Insert(index, MinimizeItem);
				}
				// Visibility of Save playlist is fixed once at build time by the Internet TV mode
				// check. Its Enabled state is recomputed on every opening.
				this.SaveFileListToolStripMenuItem.Visible = m_MainForm.IsNotInternetTvMode();

				this.exitToolStripMenuItem.ShortcutKeys = MainFormMenus.Shortcuts.Exit;
			}
			/// <summary>
			/// Save playlist is enabled only when there is a current channel tree and that tree can
			/// be saved.
			/// </summary>
			private void fileToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
			{
				Create();
				bool toggle = false;
				ChList.ChannelTree ct = ChList.ChannelList._m.GetCurrentTree();
				if (ct != null)
				{
					// The play list itself is always allowed. Any other tree is allowed only if
					// M3uFormat.IsGoodForExportToM3u accepts it. A null current tree leaves toggle
					// false, so the item is disabled.
					if (ct == ChList.ChannelList._m.GetPlayList())
						toggle = true;
					else
					{
						toggle = ElmeVex.MuxTables.M3uFormat.IsGoodForExportToM3u(ct);
					}
				}
				this.SaveFileListToolStripMenuItem.Enabled = toggle;
			}
		}
		#endregion

		#region EditMenu
		private partial class EditMenu : MainFormMenus.Base
		{
			/// <summary>
			/// Field declarations of the Edit menu: its items, separators and the sort and group-by
			/// entries. This declaration of the partial class contains no logic.
			/// </summary>
			private SkinToolStripMenuItem MainFovoriteAttrskinToolStripMenuItem2;
			private SkinToolStripSeparator toolStripMenuItem29;
			private SkinToolStripMenuItem SortByUnsortMMEToolStripMenuItem1;
			private SkinToolStripMenuItem SortByCaptionMMEToolStripMenuItem1;
			private SkinToolStripMenuItem SortByNumberMMEToolStripMenuItem1;
			private SkinToolStripMenuItem SortByTypeAndCaptionMMEToolStripMenuItem1;
			private SkinToolStripMenuItem SortByPopularityMMEToolStripMenuItem1;
			private SkinToolStripSeparator toolStripMenuItem31;
			private SkinToolStripSeparator toolStripMenuItem32;
			private SkinToolStripMenuItem newChannelToolStripMenuItem;
			private SkinToolStripMenuItem newFolderToolStripMenuItem;
			private SkinToolStripMenuItem findChannelToolStripMenuItem;
			private SkinToolStripMenuItem fineNextToolStripMenuItem;
			private SkinToolStripSeparator toolStripMenuItem9;
			private SkinToolStripMenuItem channelPropertyToolStripMenuItem;
			private SkinToolStripSeparator toolStripMenuItem10;
			private SkinToolStripMenuItem newToolStripMenuItem1;
			private SkinToolStripMenuItem renameToolStripMenuItem;
			private SkinToolStripMenuItem numbersToolStripMenuItem;
			private SkinToolStripSeparator toolStripMenuItem11;
			private SkinToolStripMenuItem undoToolStripMenuItem;
			private SkinToolStripMenuItem redoToolStripMenuItem;
			private SkinToolStripMenuItem renumberToolStripMenuItem;
			private SkinToolStripMenuItem renumberBySIDToolStripMenuItem;
			private SkinToolStripMenuItem ClearNumbersToolStripMenuItem;
			private SkinToolStripMenuItem copyMMEToolStripMenuItem;
			private SkinToolStripMenuItem cutMMEToolStripMenuItem;
			private SkinToolStripMenuItem pasteMMEToolStripMenuItem;
			private SkinToolStripMenuItem MainNewIPCameraToolStripMenuItem;
			private SkinToolStripMenuItem deleteMMEToolStripMenuItem1;
			private SkinToolStripMenuItem UndeleteMMEToolStripMenuItem1;
			private SkinToolStripMenuItem CopyToMMEToolStripMenuItem1;
			private SkinToolStripMenuItem MoveToMMEToolStripMenuItem1;
			private SkinToolStripMenuItem selectAllToolStripMenuItem;
			private SkinToolStripMenuItem GroupByMMEToolStripMenuItem1;
			private SkinToolStripMenuItem GroupBySatelliteMMEToolStripMenuItem1;
			private SkinToolStripMenuItem GroupByNetworkMMEToolStripMenuItem1;
			private SkinToolStripMenuItem GroupByProviderMMEToolStripMenuItem1;
			private SkinToolStripMenuItem GroupByTransponderMMEToolStripMenuItem1;
			private SkinToolStripMenuItem GroupByNoneMMEToolStripMenuItem1;
			private SkinToolStripMenuItem SortByMMEToolStripMenuItem1;
		}
		#endregion
	}
}
