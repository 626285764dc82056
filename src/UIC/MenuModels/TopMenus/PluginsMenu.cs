/*
 * Builds the Plugins menu from the plugin menu tree reported by the current engine, but only when
 * that engine is a ProgDvbEngine2. Create walks the root's subitems through the recursive
 * CreatePluginMenuTree. That method mirrors separators, captions, checked and disabled state, and
 * nests child lists. Each item's click sends its plugin command id back to the engine through
 * PluginsMenuItemClick. IsPresent repeats the engine lookup so callers add the menu only when the
 * root has at least one subitem.
 */
using System.Text;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

using Ext = Microsoft.Win32;

using BaseEngine;
using ChList;

using DaldeRix.CrossMini;
using DaldeRix.CrossGUI;

using CPC;
using CPC.Customization;
using CPC.Engines;
using CPC.Engines.Storage;

using UIC.AppWindows;
using UIC.LeftSide;
using UIC.MenuModels.PopupContextMenus;
using UIC.RightSide.UicVOD;
using CPC.Engines.ProgEngine;

namespace UIC.MenuModels.TopMenus
{
	public class PluginsMenu
	{
        public static UicMenuItemList Create(UIC.AppWindows.AppWindow wnd)
        {
			UicMenuItemList list = new UicMenuItemList(wnd);
			//
			ProgDvbEngine2 eng = CPC.Engines.Main.Engines.Current as CPC.Engines.ProgEngine.ProgDvbEngine2 ;
			PluginMenuItem plug_tr = null;
			if(eng != null)
			{
				plug_tr = eng.Plugins_GetMenu();
			}
			if(plug_tr != null && plug_tr.m_SubItems != null)
			{
				for(int i=0; i<plug_tr.m_SubItems.Count; i++)
				{
					CreatePluginMenuTree(list, plug_tr.m_SubItems[i] );
				}
			}
			// An empty result gets a disabled placeholder item on WindowWin only; on other
			// platforms the list is returned empty.
			if(list.Count == 0 )
			{
				if (CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.WindowWin)
				{
					list.AddProcItem(UIC.MenuModels.TopMenus.UicHelpMenu.PLoc.GetString("MainForm_No_plugins"), null).bEnabled=false;
				}
			}
			return list;
		}

		public static bool IsPresent()
		{
			ProgDvbEngine2 eng = CPC.Engines.Main.Engines.Current as CPC.Engines.ProgEngine.ProgDvbEngine2 ;
			if(eng == null)
				return false;
			PluginMenuItem plug_tr = eng.Plugins_GetMenu();
			return plug_tr != null && plug_tr.m_SubItems != null && plug_tr.m_SubItems.Count > 0;
		}

		private static void CreatePluginMenuTree(UicMenuItemList list, PluginMenuItem plug_tr)
		{
			if(plug_tr.m_bSeparator)
			{
				list.AddSeparatorMark();
				return ;
			}

			// A null caption becomes an empty string. The delegate captures this node, so a click
			// sends this node's m_ID. Separator nodes returned earlier and never get a click
			// handler.
			UicMenuItem m0 = list.AddProcItem( (plug_tr.m_Caption == null) ? "" : plug_tr.m_Caption, delegate() { PluginsMenuItemClick(plug_tr.m_ID); }) ;

			m0.Checked = plug_tr.m_bChecked;
			m0.bEnabled = ! plug_tr.m_bDisabled;

			if(plug_tr.m_SubItems != null)
			{
				UicMenuItemList slist = new UicMenuItemList(list.OwnerAppWindow);
				for(int i=0; i<plug_tr.m_SubItems.Count; i++)
				{
					CreatePluginMenuTree(slist, plug_tr.m_SubItems[i] );
				}
				// If no child produces an item, the node stays a plain clickable leaf. A separator
				// at the start of an empty child list adds nothing.
				if (slist.Count > 0)
				{
					m0.SubList = slist;
					// Marks the item as opening the SubList set just above rather than a fixed
					// menu mode.
					m0.ActionSubMenu = UIC.LeftSide.EMenuMode.RESERVED_FOR_SUBLIST_IN_PARAM2;
				}
			}
		}
		private static void PluginsMenuItemClick(int id)
		{
			// Ids of zero or below are ignored. No command is sent if the current engine is no
			// longer a ProgDvbEngine2 when the click happens.
			if (id > 0)
			{
				ProgDvbEngine2 eng = CPC.Engines.Main.Engines.Current as CPC.Engines.ProgEngine.ProgDvbEngine2;
				if (eng != null)
				{
					eng.Plugins_SendMenuCmd(id);
				}
			}
		}
	}
}
