/*
 * Builds the plugin command menu from the current engine's plugin menu tree, but only when that
 * engine is a ProgDvbEngine2. The tree is copied recursively into nested UicMenuItemList objects,
 * and each item's click sends its numeric ID back to the engine. If nothing is produced, a single
 * disabled placeholder item is shown instead.
 */
using System.Text;
using UIC.MenuModels;


namespace UIC.LeftMenuPages.ProgDVB
{
    class PluginsMenu : ProgDvbMenuBase
    {
        public static UicMenuItemList Create()
        {
            UicMenuItemList list = new UicMenuItemList();

            BaseEngine.PluginMenuItem plug_tr = null;
            // Any other engine type leaves plug_tr null, so the list ends up holding only the
            // placeholder.
            CPC.Engines.ProgEngine.ProgDvbEngine2 pEngine = CPC.Engines.Main.Engines.Current as CPC.Engines.ProgEngine.ProgDvbEngine2;
            if (pEngine != null)
            {
                plug_tr = pEngine.Plugins_GetMenu();
            }

            // The root node is never added itself; only its children become top-level items.
            if (plug_tr != null && plug_tr.m_SubItems != null)
            {
                for (int i = 0; i < plug_tr.m_SubItems.Count; i++)
                {
                    CreatePluginMenuTree(list, plug_tr.m_SubItems[i]);
                }
            }

            if (list.Count == 0)
            {
                list.AddProcItem(PLoc.GetString("MainForm_No_plugins"), null).bEnabled = false;
            }
            return list;
        }

        private static void CreatePluginMenuTree(UicMenuItemList list, BaseEngine.PluginMenuItem plug_tr)
        {

            if (plug_tr.m_bSeparator)
            {
                list.AddSeparatorMark();
            }
            else
            {
                // The lambda captures the node, so m_ID is read at click time; a null caption
                // becomes an empty string.
                UicMenuItem ui = list.AddProcItem(plug_tr.m_Caption == null ? "" : plug_tr.m_Caption, () => PluginsMenuItemClick(plug_tr.m_ID));
                ui.Checked = plug_tr.m_bChecked;
                ui.bEnabled = !plug_tr.m_bDisabled;
                if (plug_tr.m_SubItems != null)
                {
                    UicMenuItemList listSub = null;

                    for (int i = 0; i < plug_tr.m_SubItems.Count; i++)
                    {
                        // The sublist is created only once a child exists, so an empty m_SubItems
                        // leaves listSub null and the item gets no submenu.
                        if (listSub == null)
                            listSub = new UicMenuItemList();
                        CreatePluginMenuTree(listSub, plug_tr.m_SubItems[i]);
                    }

                    if (listSub != null && listSub.Count > 0)
                    {
                        ui.SubList = listSub;
                        ui.ActionSubMenu = UIC.LeftSide.EMenuMode.PluginsListMenu;
                    }
                }
            }
        }



        private static void PluginsMenuItemClick(int id)
        {
            // IDs of zero or below send nothing.
            if (id > 0)
            {
                // The engine is looked up again at click time, because the current engine may have
                // changed since the menu was built.
                CPC.Engines.ProgEngine.ProgDvbEngine2 pEngine = CPC.Engines.Main.Engines.Current as CPC.Engines.ProgEngine.ProgDvbEngine2;
                if (pEngine != null)
                {
                    pEngine.Plugins_SendMenuCmd(id);
                }
            }
        }




    }
}
