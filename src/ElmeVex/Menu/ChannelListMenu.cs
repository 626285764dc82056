/*
 * Builds the items of the channel lists menu: a channel search entry whose children are built on
 * opening, manual and blind scan entries when any provider reports the Scan function, the channel
 * lists editor, and a dialog for removing channels from the base. The search children come from a
 * recursive walk over the scan menu tree from TvSourcesManager, where each leaf starts a scan for
 * its node's Tag. CreateMenu walks the same kind of tree into ToolStrip items that share one click
 * handler. The scan handlers close non-modal forms and disable the channel tree mask before
 * showing their modal dialog.
 */
using ChList;
using CPC.Loc;
using CPC.UI;
using CPC.UI.MenuPanels;
using Dvb.PlatformWidget;
using DaldeRix.Skins;
using NotModalForms;
using Providers;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

namespace ElmeVex.Menu
{
	// ------------------------------------------------------------------------
	/// <summary>
	/// Клас, который создает меню "Списки каналов" из главного ТВ-меню
	/// </summary>
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
	internal partial class ChannelListMenu: UIC.LeftMenuPages.ProgDVB.ProgDvbMenuBase
	{
		public static UicMenuItemList Create()
		{
			UicMenuItemList list = new UicMenuItemList();

			// Scan is tested as a bit in the combined functions of all providers, so one provider
			// supporting it is enough to show the scan entries.
			bool scanAvailable = ( Providers.ProvidersManager._m.GetAllAvailableFunctions()& AvailableFunctions.Scan) == AvailableFunctions.Scan;

			{
				var item = new UicMenuItem( PLoc.GetString( "MF_MM_ChList_Channel search" ), null );
				// The item is created with no children; the opening callback builds them, so the
				// list follows the sources available at that moment.
				item.OpeningEventProc += SearchChannelsOpeningEventProc;
				list.Add( item );
			}

			if( scanAvailable )
			{
				list.AddProcItem( PLoc.GetString( "MF_MM_ChList_Manual Search" ), DoManualScan ).bEnabled = scanAvailable;
				list.AddProcItem( PLoc.GetString( "MF_MM_ChList_Blind search" ), DoBlindSearch ).bEnabled = scanAvailable;

				list.AddSeparatorMark();
			}

			list.AddProcItem( PLoc.GetString( "Channel lists editor" ), ShowChannelListsEditor );
			list.AddSeparatorMark();

			list.AddProcItem(PLoc.GetString("MF_MM_ChList_Remove channel from base"), DoRemoveChannelFromBaseDialog);

			return list;
		}

		static UicMenuItemList SearchChannelsOpeningEventProc( UicMenuItem parent )
		{
			return SearchChannelsOpeningHelperc( Providers.TvSourcesManager._m.GetMenuTree( Providers.MenuTree.EMode.ForScanMenu, true ) );
		}

		/// <summary>
		/// Nodes with children become ChildList items that wrap the recursive result for that node,
		/// and leaves become procedure items; a node flagged IsAll is preceded by a separator.
		/// </summary>
		static UicMenuItemList SearchChannelsOpeningHelperc( MenuTree.Item item )
		{
			UicMenuItemList list = new UicMenuItemList();

			foreach( var child in item.Nodes )
			{
				if(child.IsAll)
					list.AddSeparatorMark();

				if( child.Nodes.Count > 0 )
				{
					var below = SearchChannelsOpeningHelperc( child );

					var bi = new UicMenuItem( EMenuMode.ChildList, below );

					bi.Text = child.GetText();

					list.Add( bi );
				}
				else
				{
					// The lambda captures tt, so each leaf's click scans the Tag of its own node.
					var tt = child;
					list.AddProcItem( child.GetText(), ( ) => ScanProvider( tt.Tag ) );
				}
			}

			return list;
		}

		/// <summary>
		/// Every item gets scan_event and the node's Tag, including items that also have a
		/// dropdown, so the handler has to tell the node apart by the sender's Tag.
		/// </summary>
		public static void CreateMenu( ToolStripItemCollection menus, MenuTree.Item it, EventHandler scan_event )
		{
			foreach( MenuTree.Item child in it.Nodes )
			{
				SkinToolStripMenuItem item = MenuBaseFunctions.CreateAndSetup();
				// The "___All___" marker text is replaced by the localized VOD_All string.
				item.Text = child.Text == "___All___" ? g.GetString( "VOD_All" ) : child.Text;
				menus.Add( item );

				item.Tag = child.Tag;

				item.Click += scan_event;

				if( child.Nodes.Count > 0 )
				{
					CreateMenu( item.DropDownItems, child, scan_event );
				}
			}
		}

		static void DoManualScan()
		{
			NotModalFormManager._m.CloseAllForms();
			MainForm._m.DisableChannelTreeMask();

			using( ManualScannerForm f = new ManualScannerForm() )
			{
				// Channels are imported only when the scanner dialog returns OK, in append mode.
				if( f.ShowDialog( UIApi._m.ActionList_GetDialogParent() ) == DialogResult.OK )
				{
					// Only a confirmed dialog imports; the scanned channels are appended to the base.
					ImportChannelsParams ip = new ImportChannelsParams( f.m_ChannelList, ChList.EUpdateChannelsMode.UCM_APPEND, true );
					ChList.ChannelList._m.ImportChannels( ip, false );
				}
			}

		}

		static void DoBlindSearch()
		{
			NotModalFormManager._m.CloseAllForms();
			MainForm._m.DisableChannelTreeMask();
			using( BlindSearchForm f = new BlindSearchForm() )
			{
				// The dialog result is not used here; nothing is imported after a blind search.
				f.ShowDialog(UIApi._m.ActionList_GetDialogParent());
			}
		}

		static void DoRemoveChannelFromBaseDialog()
		{
			MainForm._m.DisableChannelTreeMask();
			RemoveChannelsForm f = new RemoveChannelsForm();
			f.ShowDialog( UIApi._m.ActionList_GetDialogParent() );
			f.Dispose();
		}

		public static void ShowChannelListsEditor()
		{
			using( ChannelListsEditorForm f = new ChannelListsEditorForm( false ) )
			{
				f.ShowDialog( MainForm._m );

				// Channel lists are refreshed only when the editor reports a change.
				if( f.m_bChanged )
				{
					ChList.ChannelList._m.RefreshChannelLists(null);
				}
			}
		}
	}
}
