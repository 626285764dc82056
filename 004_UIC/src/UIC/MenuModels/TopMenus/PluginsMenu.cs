/*
 * Mirrors the plugin menu tree reported by the current engine into menu items, but only when that
 * engine is a ProgDvbEngine2. Create and IsPressent each query Plugins_GetMenu and look only at
 * the sub-items of the root. CreatePluginMenuTree walks those sub-items recursively. Each
 * clickable item sends its plugin ID back through Plugins_SendMenuCmd.
 */
using System.Text;

namespace UIC.MenuModels.TopMenus
{
    public class PluginsMenu
    {
        public static UicMenuItemList Create(UIC.AppWindows.AppWindow wnd)
        {
            UicMenuItemList list = new UicMenuItemList(wnd);

            BaseEngine.PluginMenuItem mainItem = null;
            CPC.Engines.ProgEngine.ProgDvbEngine2 progEngine2 = CPC.Engines.Main.Engines.Current as CPC.Engines.ProgEngine.ProgDvbEngine2;
            if (progEngine2 != null)
                mainItem = progEngine2.Plugins_GetMenu();

            if (mainItem != null && mainItem.m_SubItems != null)
                for (int i = 0; i < mainItem.m_SubItems.Count; i++)
                    CreatePluginMenuTree(list, mainItem.m_SubItems[i]);

            // On Mac Catalyst, an empty plugin menu gets a single disabled placeholder item so it
            // does not open empty.
            if (list.Count == 0 && CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.GlobalCPC.EApp.iOS_MacCatalyst)
                list.AddProcItem(UicHelpMenu.PLoc.GetString("MainForm_No_plugins"), null).bEnabled = false;
            return list;
        }

        public static bool IsPressent()
        {
            CPC.Engines.ProgEngine.ProgDvbEngine2 progEngine2 = CPC.Engines.Main.Engines.Current as CPC.Engines.ProgEngine.ProgDvbEngine2;
            if (progEngine2 == null)
                return false;
            BaseEngine.PluginMenuItem mainItem = progEngine2.Plugins_GetMenu();
            return mainItem != null && mainItem.m_SubItems != null && mainItem.m_SubItems.Count>0;
        }

        static void CreatePluginMenuTree(UicMenuItemList list, BaseEngine.PluginMenuItem plug_tr)
        {
            // A separator node only sets the separator mark. The next item added gets a divider,
            // and separators at the start of a list are dropped.
            if (plug_tr.m_bSeparator)
            {
                list.AddSeparatorMark();
                return;
            }

            UicMenuItem ret = list.AddProcItem(
                plug_tr.m_Caption == null ? ("") : plug_tr.m_Caption,
                () =>
                {
                    PluiginsMenuItemClick(plug_tr.m_ID);
                });

            ret.Checked = plug_tr.m_bChecked;
            ret.bEnabled = !plug_tr.m_bDisabled;
            // Children are built into their own list first. The sublist is attached only if at
            // least one item resulted, so a node whose children are all separators stays a plain
            // item.
            if (plug_tr.m_SubItems != null)
            {
                UicMenuItemList sublist = new UicMenuItemList(list.OwnerAppWindow);
                for (int i = 0; i < plug_tr.m_SubItems.Count; i++)
                    CreatePluginMenuTree(sublist, plug_tr.m_SubItems[i]);
                if (sublist.Count > 0)
                {
                    ret.SubList = sublist;
                    ret.ActionSubMenu = UIC.LeftSide.EMenuMode.RESERVED_FOR_SUBLIST_IN_PARAM2;
                }
            }
        }

        static void PluiginsMenuItemClick(int id)
        {
            // IDs of zero or below are not forwarded to the engine.
            if (id > 0)
            {
                CPC.Engines.ProgEngine.ProgDvbEngine2 progEngine2 = CPC.Engines.Main.Engines.Current as CPC.Engines.ProgEngine.ProgDvbEngine2;
                if (progEngine2 != null)
                    progEngine2.Plugins_SendMenuCmd(id);
            }
        }

    }
}
