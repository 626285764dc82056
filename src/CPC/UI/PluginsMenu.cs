/*
 * Turns the MeldaTra engine's plugin menu tree into menu panel items. AddRootPluginMenuIfNeed
 * lists the top level; choosing an item with children opens a deeper menu page whose mode is
 * offset by the level last passed to CreateMenu, and CreateMenu then fills that page from the
 * children passed as its parameter. The static fields carry the level and the opened item's
 * caption between these calls.
 */
using System;
using System.Collections.Generic;
using CPC.UI.MenuPanels;
using BaseEngine;
using CPC.MdiPanels;
using EngineWrapper.ProgEngine;
using EngineWrapper;

namespace CPC.UI
{
    class PluginsMenu
    {
        /// <summary>
        /// Caption of the most recently opened plugin submenu, read back through GetCurrentCaption.
        /// </summary>
        static string g_CurrentCaption;
        /// <summary>
        /// Level passed to the most recent CreateMenu; PluginMenuProc adds it to the base plugins
        /// menu mode.
        /// </summary>
        static int g_CurrentIndex;

        public static string GetCurrentCaption()
        {
            return g_CurrentCaption;
        }

        public static void CreateMenu(List<MenuPanelItem> list, int level, object param)
        {
            g_CurrentIndex = level;
            // Any parameter other than a plugin item list leaves the menu unchanged.
            if (param is List<PluginMenuItem>)
            {
                AddPluginsMenu(list, (List<PluginMenuItem>)param);
            }
        }

        /// <summary>
        /// Only the MeldaTra engine exposes plugin menus; any other current engine adds nothing.
        /// </summary>
        public static void AddRootPluginMenuIfNeed(List<MenuPanelItem> list)
        {
            var e = Engines.Main.Engines.Current as MeldaTraEngine;
            if (e != null)
            {
                var m = e.Plugins_GetMenu();
                if (m != null && m.m_SubItems != null)
                {
                    AddPluginsMenu(list, m.m_SubItems);
                }
            }

        }

        public static void AddPluginsMenu(List<MenuPanelItem> list, List<PluginMenuItem> srList)
        {
            // Pending-divider flag: a separator adds no item of its own but marks the next listed
            // item.
            bool isdiv = false; ;
            foreach (var item in srList)
            {
                if (item.m_bSeparator)
                {
                    isdiv = true;
                    continue;
                }
                // An item with an empty caption is skipped yet still clears a pending divider
                // below, so that divider is lost.
                if (!String.IsNullOrEmpty(item.m_Caption))
                {
                    // Each item is its own handler parameter; IsCheckable is also taken from
                    // m_bChecked, so only checked items are marked checkable.
                    list.Add(new MenuPanelItem(item.m_Caption, new MenuPanelItem.EventHandler(PluginMenuProc), item) { IsCheckable = item.m_bChecked, Checked = item.m_bChecked, IsDiv = isdiv });
                }
                isdiv = false;
            }
        }

        /// <summary>
        /// An item with children opens a deeper menu page. A leaf sends its ID to the engine and
        /// closes the panel, but only while the MeldaTra engine is current.
        /// </summary>
        static void PluginMenuProc(int index, object param) 
        {
            var item = (PluginMenuItem)param;
            if (item.m_SubItems != null)
            {
                g_CurrentCaption = item.m_Caption;
                // At level 1 the child page opens in mode PluginsMenuFirst + 1, and its items come
                // from ObjectParam.
                var initpar1 = new MenuPanelInitParams(EMenuMode.PluginsMenuFirst + g_CurrentIndex);
                initpar1.ObjectParam = item.m_SubItems;
                UIC.UIManager.MainUIManager._m.IUIMainApi_SwitchMode(ELeftPanelMode.Menu, EVideoPanelMode.NoChange, initpar1);
            }
            else
            {
                var e = Engines.Main.Engines.Current as MeldaTraEngine;
                if (e != null)
                {
                    e.Plugins_SendMenuCmd(item.m_ID);
                    // After the command is sent the left panel closes.
                    UIC.UIManager.MainUIManager._m.IUIMainApi_SwitchMode(ELeftPanelMode.None, EVideoPanelMode.NoChange, new MenuPanelInitParams());
                }
            }
        }

    }
}
