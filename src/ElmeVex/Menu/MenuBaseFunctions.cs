/*
 * Builds skinned menu items and separators and styles them through
 * ImproverBase._m.AssignMenuItemProperties2. Every factory goes through CreateAndSetup, so new
 * items are styled when created. AddSubItems and UpdateContextMenuStripBeforeOpen apply the same
 * styling again to items that already exist.
 */
using static CPC.Loc;
using DaldeRix.Skins;
using ElmeVex.Improvers;
using IxroTor.Tools;

namespace ElmeVex.Menu
{
    internal class MenuBaseFunctions
    {
        /// <summary>
        /// Name becomes the control Name, while alias is a key whose display text comes from
        /// g.GetString.
        /// </summary>
        internal static SkinToolStripMenuItem CreateItemCPC(string name, string alias)
        {
            var item = CreateAndSetup();
            item.UseDefaultColors = true;
            item.Text = g.GetString(alias);
            item.Name = name;
            return item;
        }

        internal static SkinToolStripMenuItem CreateAndSetup()
        {
            var item = new SkinToolStripMenuItem();
            item.UseDefaultColors = true;

            ImproverBase._m.AssignMenuItemProperties2(item);
            return item;
        }

        /// <summary>
        /// Uses alias as the literal text, with no lookup.
        /// </summary>
        internal static SkinToolStripMenuItem CreateItemNoLoc(string name, string alias)
        {
            var item = CreateAndSetup();
            item.UseDefaultColors = true;
            item.Text = alias;
            item.Name = name;
            return item;
        }

        /// <summary>
        /// Looks up alias through PLoc.P instead of g.
        /// </summary>
        internal static SkinToolStripMenuItem CreateItem(string name, string alias)
        {
            var item = CreateAndSetup();
            item.Text = PLoc.P.GetString(alias);
            item.UseDefaultColors = true;
            item.Name = name;
            return item;
        }

        /// <summary>
        /// Restyles only SkinToolStripMenuItem entries and skips separators and other item types.
        /// </summary>
        public static void UpdateContextMenuStripBeforeOpen(SkinContextMenuStrip menu)
        {
            foreach (System.Windows.Forms.ToolStripItem at in menu.Items)
            {
                var t = at as SkinToolStripMenuItem;
                if (t != null) ImproverBase._m.AssignMenuItemProperties2(t);
            }
        }

        /// <summary>
        /// Shared counter that gives separators distinct names: the first is
        /// SkinToolStripSeparator1, the next SkinToolStripSeparator2.
        /// </summary>
        private static int g_SeparatorNumber = 1;

        internal static void AddSubItems(SkinToolStripMenuItem dest, System.Windows.Forms.ToolStripItem[] subitems)
        {
            // With a null dest the items are still styled but attached nowhere. Items that are
            // neither menu items nor separators are added unstyled.
            if (dest != null) dest.DropDownItems.AddRange(subitems);
            foreach (var at in subitems)
            {
                var itm = at as SkinToolStripMenuItem;
                if (itm != null) ImproverBase._m.AssignMenuItemProperties2(itm);
                else
                {
                    var stsi = at as SkinToolStripSeparator;
                    if (stsi != null) ImproverBase._m.AssignMenuItemProperties2(stsi);
                }
            }
        }

        public static SkinToolStripSeparator CreateSeparator()
        {
            var result = new SkinToolStripSeparator();
            result.UseDefaultColors = true;
            // Post-increment uses the current number, then advances it for the next separator.
            result.Name = string.Format("SkinToolStripSeparator{0}", g_SeparatorNumber++);
            ImproverBase._m.AssignMenuItemProperties2(result);
            return result;
        }
    }
}
