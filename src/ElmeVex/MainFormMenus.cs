/*
 * Builds and localizes the main form's menu bar and context menus. The constructor stores the form
 * in a static field that the nested menu classes read. It sets the top-level captions from the
 * form's designer resources in export mode, or from Loc strings otherwise, and registers the menu
 * objects in a fixed order. AfterCreatePanels appends two more menus after the form's panels
 * exist. In export mode SaveLocalization then builds each menu, walks its item tree through
 * Base.GetList to derive underscore-joined string keys, and writes a strings file plus rewritten
 * copies of two .cs source files.
 */
using DaldeRix.Skins;
using ProgDvbNet.ManagementForms;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace ElmeVex
{
    partial class MainFormMenus
    {
        /// <summary>
        /// Static so the nested menu classes, which hold no reference to this object, can reach the
        /// form; constructing a second MainFormMenus replaces it for all of them.
        /// </summary>
        static MainForm m_MainForm = null;
        /// <summary>
        /// Maps a Keys value to the Base menu that CreareMenuForShortcut builds; a key with no
        /// entry yields null from the Hashtable indexer, and nothing is built.
        /// </summary>
        static Hashtable m_Key2Menu = new Hashtable();
        static ComponentResourceManager m_MainFormResources;
        /// <summary>
        /// Every registered menu in registration order; SaveLocalization depends on this order,
        /// because items from menus after m_HelpMenu go to the context-menu table.
        /// </summary>
        List<Base> m_Menus = new List<Base>();
        FileMenu m_FileMenu;
        EditMenu m_EditMenu;
        ViewMenu m_ViewMenu;
        NavigationMenu m_NavigationMenu;
        ChannelListMenu m_ChannelListMenu;
        ServiceMenu m_ServiceMenu;
        SettingMenu m_SettingsMenu;
        PluginsMenu m_PluginsMenu;
        HelpMenu m_HelpMenu;
        ChannelListContextMenu m_ChannelListContextMenu;
        AudioStreamsContextMenu m_AudioStreamsContextMenu;
        VideoPanelPopupMenu m_VideoPanelPopupMenu;
        TrayContextMenu m_TrayContextMenu;
        TreeListContextMenu m_TreeListContextMenu;
        MultiVideoWindowControlContextMenu m_MultiVideoWindowControlContextMenu;
        EqPresetsMenu m_EqPresetsMenu;
        QuickLineMenu m_QuickLineMenu;

        /// <summary>
        /// Optional per-item overrides of the key prefix, consulted by AddSubList.
        /// </summary>
        static Hashtable m_OutFullNamesHesh = null;
        /// <summary>
        /// Item-to-key table: before AddSubList runs, an entry holds the item's short name, and
        /// afterward its full key. Both tables stay null unless the constructor ran in export mode.
        /// </summary>
        static Hashtable m_OutEngHesh = null;
        /// <summary>
        /// Directory for every file SaveLocalization reads and writes; paths are built by plain
        /// concatenation, so the value must end with a backslash.
        /// </summary>
        static string g_LocDir = @"c:\loc\";


        internal MainFormMenus(MainForm mf)
        {
            // Set first because the menu constructors below read m_MainForm; for example,
            // ChannelListContextMenu subscribes to an event on the form's context menu.
            m_MainForm = mf;

            m_MainFormResources = new ComponentResourceManager(typeof(MainForm));

            // Export mode takes the top-level captions from the form's resource file instead of
            // Loc, so they follow the resources for the current UI culture.
            if (MainCDManager._m.bExportMainFormMode)
            {
                m_OutEngHesh = new Hashtable();
                m_OutFullNamesHesh = new Hashtable();


                m_MainFormResources.ApplyResources(m_MainForm.fileToolStripMenuItem, "fileToolStripMenuItem");
                m_MainFormResources.ApplyResources(m_MainForm.editToolStripMenuItem, "editToolStripMenuItem");
                m_MainFormResources.ApplyResources(m_MainForm.viewToolStripMenuItem, "viewToolStripMenuItem");
                m_MainFormResources.ApplyResources(m_MainForm.navigationToolStripMenuItem, "navigationToolStripMenuItem");
                m_MainFormResources.ApplyResources(m_MainForm.channelListToolStripMenuItem, "channelListToolStripMenuItem");
                m_MainFormResources.ApplyResources(m_MainForm.serviceToolStripMenuItem, "serviceToolStripMenuItem");
                m_MainFormResources.ApplyResources(m_MainForm.pluginsToolStripMenuItem, "pluginsToolStripMenuItem");
                m_MainFormResources.ApplyResources(m_MainForm.settingsToolStripMenuItem, "settingsToolStripMenuItem");
                m_MainFormResources.ApplyResources(m_MainForm.helpToolStripMenuItem, "helpToolStripMenuItem");
            }
            else
            {
                LocalizationOfLocalMenu();

            }

            // Main-bar menus come first and end with the help menu, then the context menus follow;
            // m_Menus below repeats this order, which SaveLocalization relies on.
            m_FileMenu = new FileMenu();
            m_EditMenu = new EditMenu();
            m_ViewMenu = new ViewMenu();
            m_NavigationMenu = new NavigationMenu();
            m_ChannelListMenu = new ChannelListMenu();
            m_ServiceMenu = new ServiceMenu();
            m_SettingsMenu = new SettingMenu();
            m_PluginsMenu = new PluginsMenu();
            m_HelpMenu = new HelpMenu();
            m_ChannelListContextMenu = new ChannelListContextMenu();
            m_AudioStreamsContextMenu = new AudioStreamsContextMenu();
            m_VideoPanelPopupMenu = new VideoPanelPopupMenu();
            m_TrayContextMenu = new TrayContextMenu();
            m_TreeListContextMenu = new TreeListContextMenu();
            m_MultiVideoWindowControlContextMenu = new MultiVideoWindowControlContextMenu();

            m_Menus.Add(m_FileMenu);
            m_Menus.Add(m_EditMenu);
            m_Menus.Add(m_ViewMenu);
            m_Menus.Add(m_NavigationMenu);
            m_Menus.Add(m_ChannelListMenu);
            m_Menus.Add(m_ServiceMenu);
            m_Menus.Add(m_SettingsMenu);
            m_Menus.Add(m_PluginsMenu);
            m_Menus.Add(m_HelpMenu);

            m_Menus.Add(m_ChannelListContextMenu);
            m_Menus.Add(m_AudioStreamsContextMenu);
            m_Menus.Add(m_VideoPanelPopupMenu);
            m_Menus.Add(m_TrayContextMenu);
            m_Menus.Add(m_TreeListContextMenu);
            m_Menus.Add(m_MultiVideoWindowControlContextMenu);
        }

        /// <summary>
        /// Called once the form's panels exist. The equalizer-preset and quick-line menus are
        /// appended after the help menu, so in export mode their items land in the context-menu
        /// table. SaveLocalization runs here because it also reads the equalizer panel's controls.
        /// </summary>
        internal void AfterCreatePanels()
        {
            m_EqPresetsMenu = new EqPresetsMenu();
            m_QuickLineMenu = new QuickLineMenu();

            m_Menus.Add(m_EqPresetsMenu);
            m_Menus.Add(m_QuickLineMenu);

            if (MainCDManager._m.bExportMainFormMode) SaveLocalization();
        }

        /// <summary>
        /// Builds every registered menu in registration order.
        /// </summary>
        void CreateAll()
        {
            foreach (Base m in m_Menus)
            {
                m.Create();
            }
        }

        /// <summary>
        /// Looks the key up in the shared static table and builds only that one menu; an unmapped
        /// key does nothing.
        /// </summary>
        internal void CreareMenuForShortcut(Keys key)
        {
            Base m = (Base)m_Key2Menu[key];
            if (m != null)
                m.Create();

        }

        /// <summary>
        /// Non-export path: sets the nine top-level captions from Loc aliases carrying the MF_MM_
        /// prefix.
        /// </summary>
        void LocalizationOfLocalMenu()
        {
            m_MainForm.fileToolStripMenuItem.Text = Loc.GetWFMenuString("MF_MM_File");
            m_MainForm.editToolStripMenuItem.Text = Loc.GetWFMenuString("MF_MM_Edit");
            m_MainForm.viewToolStripMenuItem.Text = Loc.GetWFMenuString("MF_MM_View");
            m_MainForm.navigationToolStripMenuItem.Text = Loc.GetWFMenuString("MF_MM_Navigation");
            m_MainForm.channelListToolStripMenuItem.Text = Loc.GetWFMenuString("MF_MM_ChList");
            m_MainForm.serviceToolStripMenuItem.Text = Loc.GetWFMenuString("MF_MM_Service");
            m_MainForm.pluginsToolStripMenuItem.Text = Loc.GetWFMenuString("MF_MM_Plugins");
            m_MainForm.settingsToolStripMenuItem.Text = Loc.GetWFMenuString("MF_MM_Settings");
            m_MainForm.helpToolStripMenuItem.Text = Loc.GetWFMenuString("MF_MM_Help");
        }


        /// <summary>
        /// Export-mode dump. Each menu is built, then flattened by GetList into items whose
        /// m_OutEngHesh value is a full key such as MF_File_Open. Each item yields a key=text line
        /// for the strings file and a name-to-key entry for one of two tables used to rewrite .cs
        /// files. Hashtable.Add throws ArgumentException if two items in the same table share a
        /// Name.
        /// </summary>
        internal void SaveLocalization()
        {
            List<string> strl = new List<string>();
            List<string> strl2 = new List<string>();
            Hashtable htf = new Hashtable();
            Hashtable htf2 = new Hashtable();

            bool bFirst = true;
            foreach (Base m in m_Menus)
            {
                m.Create();
                List<SkinToolStripMenuItem> ll = m.GetList();
                foreach (SkinToolStripMenuItem it in ll)
                {
                    // Key and current caption are joined with no spaces, for example
                    // MF_File_Open=Open; the equalizer lines below use " = " instead.
                    strl.Add(string.Format("{0}={1}", m_OutEngHesh[it], it.Text));
                    strl2.Add(it.Name + " = " + m_OutEngHesh[it]);
                    // Items are routed to htf up to and including the help menu, and to htf2
                    // after it. htf feeds MainFormMainMenu.cs and htf2 feeds
                    // MainFormContextMenus.cs.
                    if (bFirst)
                    {
                        htf.Add(it.Name, m_OutEngHesh[it]);
                    }
                    else
                    {
                        htf2.Add(it.Name, m_OutEngHesh[it]);
                    }
                }
                // The flag flips only after the help menu's items are added, so the help menu's
                // own items still go to htf.
                if (m == m_HelpMenu)
                    bFirst = false;
            }

            // Equalizer controls are keyed by their table value with an MF_EqPanel_ prefix. They
            // go only to the strings file, not to either .cs table.
            Hashtable htc = m_MainForm.m_EqualizerPanelControl.GetLocalizationControls();
            foreach (Control c in htc.Keys)
            {
                string s = "MF_EqPanel_" + htc[c];
                strl.Add(s + " = " + c.Text);
            }

            // The culture name becomes part of the file name, for example
            // MainFormStrings.de-DE.txt under a German UI, so exports for several cultures can
            // coexist in g_LocDir.
            string CurrentUICultnameName = Thread.CurrentThread.CurrentUICulture.Name;

            File.WriteAllLines(string.Format("{0}MainFormStrings.{1}.txt", g_LocDir, CurrentUICultnameName), strl.ToArray(), Encoding.UTF8);
            UpdateCsFile(g_LocDir + "MainFormMainMenu.cs", htf);
            UpdateCsFile(g_LocDir + "MainFormContextMenus.cs", htf2);

        }

        /// <summary>
        /// Copies a source file line by line into file.out, rewriting calls whose first string
        /// argument names a control. For each key, the lowercased line is searched for an opening
        /// parenthesis followed by the quoted lowercased name. Example: key openToolStripMenuItem
        /// mapped to MF_ChListContext_Open turns x = F("OpenToolStripMenuItem", "old"); into x =
        /// F("OpenToolStripMenuItem","MF_ChListContext_Open"); because everything after the match
        /// is replaced. A missing file is skipped silently.
        /// </summary>
        void UpdateCsFile(string file, Hashtable controlName2Name)
        {
            if (!File.Exists(file)) return;

            string[] ls = File.ReadAllLines(file);

            for (int i = 0; i < ls.Length; ++i)
            {
                foreach (string s in controlName2Name.Keys)
                {
                    string sc = "(\"" + s.ToLower() + "\"";
                    Int32 ind = ls[i].ToLower().IndexOf(sc);
                    // Index 0 is excluded along with -1 (not found), so a line that begins with
                    // the pattern is left unchanged.
                    if (ind > 0)
                    {
                        // The kept prefix retains the line's original casing because it is cut
                        // from ls[i], not from the lowercased copy. When several keys match one
                        // line, later keys see the already-rewritten text, and Hashtable key order
                        // is unspecified.
                        ls[i] = ls[i].Substring(0, ind + sc.Length) + String.Format(",\"{0}\");", controlName2Name[s]);
                    }

                }
            }
            // Output goes to a sibling .out file, and the source file itself is not modified.
            File.WriteAllLines(file + ".out", ls);
        }


        /// <summary>
        /// Base for every menu object. Subclasses build their items in Create and expose the root
        /// item or strip through GetListObject and a key alias through GetMenuAlias. GetList uses
        /// both to flatten the menu for export.
        /// </summary>
        internal abstract class Base
        {
            protected ComponentResourceManager resources = null;

            static CultureInfo enCultureInfo = new CultureInfo("en");
            static CultureInfo itCultureInfo = new CultureInfo("it-it");

            /// <summary>
            /// Shared by all subclasses and never reset, so separator names are unique across every
            /// menu in the process: the first is SkinToolStripSeparator1, the next
            /// SkinToolStripSeparator2.
            /// </summary>
            static int g_SeparatorNumber = 1;

            internal abstract void Create();
            protected Base()
            {
            }
            /// <summary>
            /// Base answers false for every key.
            /// </summary>
            internal virtual bool IsShortcutInMenu(Keys key)
            {
                return false;
            }
            /// <summary>
            /// The name identifies the item and becomes its key in SaveLocalization's tables; the
            /// caption is looked up by alias through Loc.
            /// </summary>
            protected SkinToolStripMenuItem CreateItem(string name, string alias)
            {
                SkinToolStripMenuItem ret = new SkinToolStripMenuItem();
                ret.Text = Loc.GetWFMenuString(alias);
                ret.Name = name;
                return ret;
            }
            /// <summary>
            /// Copies colors, background image and layout, padding and text alignment from a
            /// template item onto dest.
            /// </summary>
            public static void AssignMenuItemProperties(ToolStripItem dest, ToolStripItem sr)
            {
                dest.BackColor = sr.BackColor;
                dest.ForeColor = sr.ForeColor;
                dest.BackgroundImage = sr.BackgroundImage;
                dest.BackgroundImageLayout = sr.BackgroundImageLayout;
                dest.Padding = sr.Padding;
                dest.TextAlign = sr.TextAlign;
            }
            /// <summary>
            /// The drop-down's background is set to the item's own BackColor only when the item has
            /// both a drop-down and an owner.
            /// </summary>
            public static void AssignDropDownMenuProperties(SkinToolStripMenuItem item)
            {
                if (item.DropDown != null && item.Owner != null)
                {
                    item.DropDown.BackColor = item.BackColor;

                }
            }
            /// <summary>
            /// Adds the sub-items, styles each one after the template def, then matches the
            /// drop-down background to item.
            /// </summary>
            protected void AddSubItems(SkinToolStripMenuItem item, ToolStripItem[] subitems, SkinToolStripMenuItem def)
            {
                item.DropDownItems.AddRange(subitems);
                foreach (ToolStripItem i in subitems)
                {
                    AssignMenuItemProperties(i, def);
                }
                AssignDropDownMenuProperties(item);
            }
            protected SkinToolStripSeparator CreateSeparator()
            {
                SkinToolStripSeparator ss = new SkinToolStripSeparator();
                ss.Name = string.Format("SkinToolStripSeparator{0}", g_SeparatorNumber++);
                ss.SeparatorTransparentColor = Color.Empty;
                return ss;
            }

            /// <summary>
            /// Depth-first flattening of an item and its menu-item descendants into list, writing
            /// each item's full key into m_OutEngHesh. An override in m_OutFullNamesHesh replaces
            /// the inherited prefix for the item and its subtree. A child's key is the parent key,
            /// an underscore, and the child's current entry, read before the recursive call
            /// overwrites it. Example: root MF_File and a child whose entry is Open give
            /// MF_File_Open; that child's child Recent gives MF_File_Open_Recent. Separators are
            /// skipped. Both tables must already exist, which happens only in export mode.
            /// </summary>
            void AddSubList(string root, SkinToolStripMenuItem item, List<SkinToolStripMenuItem> list)
            {
                if (m_OutFullNamesHesh.ContainsKey(item))
                {
                    root = (string)m_OutFullNamesHesh[item];
                }

                list.Add(item);
                m_OutEngHesh[item] = root;
                foreach (ToolStripItem ti in item.DropDownItems)
                {
                    if (ti is SkinToolStripMenuItem)
                    {
                        AddSubList(root + "_" + m_OutEngHesh[ti], (SkinToolStripMenuItem)ti, list);
                    }
                }
            }

            internal List<SkinToolStripMenuItem> GetList()
            {
                List<SkinToolStripMenuItem> list = new List<SkinToolStripMenuItem>();

                // Key prefix, for example MF_ChListContext for the channel-list context menu.
                string root = "MF_" + GetMenuAlias();
                Object obj = GetListObject();
                // A drop-down item is listed itself under the plain root. For a context strip, the
                // strip itself is not listed, and each top-level item is prefixed with root and
                // its own entry.
                if (obj is SkinToolStripMenuItem)
                {

                    SkinToolStripMenuItem item = (SkinToolStripMenuItem)obj;
                    if (m_OutEngHesh != null)
                    {
                        m_OutEngHesh[item] = item.Text;
                    }
                    AddSubList(root, item, list);
                }
                else if (obj is SkinContextMenuStrip)
                {
                    SkinContextMenuStrip skinContextMenuStrip = (SkinContextMenuStrip)obj;
                    foreach (ToolStripItem ti in skinContextMenuStrip.Items)
                    {
                        if (ti is SkinToolStripMenuItem)
                        {
                            AddSubList(root + "_" + m_OutEngHesh[ti], (SkinToolStripMenuItem)ti, list);
                        }
                    }
                }

                // The list is empty when the list object is neither of the two handled kinds.
                return list;
            }

            /// <summary>
            /// Returns either a SkinToolStripMenuItem or a SkinContextMenuStrip for GetList to
            /// walk.
            /// </summary>
            protected abstract object GetListObject();
            /// <summary>
            /// Alias appended to MF_ to form the key prefix in GetList.
            /// </summary>
            internal abstract string GetMenuAlias();
        }

        partial class ChannelListContextMenu : Base
        {
            DaldeRix.Skins.SkinToolStripMenuItem openToolStripMenuItem;
            DaldeRix.Skins.SkinToolStripMenuItem openInNewWindowToolStripMenuItem;
            DaldeRix.Skins.SkinToolStripMenuItem recordChannelInBackgroundToolStripMenuItem;
            DaldeRix.Skins.SkinToolStripSeparator toolStripMenuItem14;
            DaldeRix.Skins.SkinToolStripMenuItem favoriteMarkToolStripMenuItem;
            DaldeRix.Skins.SkinToolStripMenuItem renameToolStripMenuItem1;
            DaldeRix.Skins.SkinToolStripSeparator toolStripMenuItem15;
            DaldeRix.Skins.SkinToolStripMenuItem channelPropertiesToolStripMenuItem;
            DaldeRix.Skins.SkinToolStripSeparator toolStripMenuItem16;
            DaldeRix.Skins.SkinToolStripMenuItem UndoskinToolStripMenuItem2;
            DaldeRix.Skins.SkinToolStripMenuItem RedoskinToolStripMenuItem3;
            DaldeRix.Skins.SkinToolStripSeparator skinToolStripSeparator9;
            DaldeRix.Skins.SkinToolStripMenuItem copyToolStripMenuItem1;
            DaldeRix.Skins.SkinToolStripMenuItem CutToolStripMenuItem1;
            DaldeRix.Skins.SkinToolStripMenuItem pasteToolStripMenuItem1;
            DaldeRix.Skins.SkinToolStripMenuItem deleteToolStripMenuItem2;
            DaldeRix.Skins.SkinToolStripMenuItem undeleteToolStripMenuItem;
            DaldeRix.Skins.SkinToolStripMenuItem moveToToolStripMenuItem;
            DaldeRix.Skins.SkinToolStripMenuItem copyToToolStripMenuItem;
            DaldeRix.Skins.SkinToolStripMenuItem ContextNewToolStripMenuItem3;
            DaldeRix.Skins.SkinToolStripSeparator skinToolStripSeparator8;
            DaldeRix.Skins.SkinToolStripMenuItem SelectAllskinToolStripMenuItem2;
            DaldeRix.Skins.SkinToolStripSeparator skinToolStripSeparator10;
            DaldeRix.Skins.SkinToolStripMenuItem groupByToolStripMenuItem;
            DaldeRix.Skins.SkinToolStripMenuItem SortListToolStripMenuItem;
            DaldeRix.Skins.SkinToolStripSeparator toolStripMenuItem17;
            DaldeRix.Skins.SkinToolStripMenuItem channelListPropertiesToolStripMenuItem;
            DaldeRix.Skins.SkinToolStripMenuItem newFolderToolStripMenuItem1;
            DaldeRix.Skins.SkinToolStripMenuItem newChannelToolStripMenuItem1;
            DaldeRix.Skins.SkinToolStripMenuItem NewIPCameraToolStripMenuItem;
            DaldeRix.Skins.SkinToolStripMenuItem GroupBysatelliteNameToolStripMenuItem;
            DaldeRix.Skins.SkinToolStripMenuItem GroupBynetworkNameToolStripMenuItem;
            DaldeRix.Skins.SkinToolStripMenuItem GroupByproviderNameToolStripMenuItem;
            DaldeRix.Skins.SkinToolStripMenuItem GroupBytransponderToolStripMenuItem;
            DaldeRix.Skins.SkinToolStripMenuItem GroupBynoneToolStripMenuItem;
            DaldeRix.Skins.SkinToolStripMenuItem SortListunsortToolStripMenuItem;
            DaldeRix.Skins.SkinToolStripMenuItem SortListbyCaptionToolStripMenuItem;
            DaldeRix.Skins.SkinToolStripMenuItem SortListbyNumberToolStripMenuItem;
            DaldeRix.Skins.SkinToolStripMenuItem SortListbyTypeAndCaptionToolStripMenuItem;
            DaldeRix.Skins.SkinToolStripMenuItem SortListbyPopularityToolStripMenuItem;


            /// <summary>
            /// Hooks the Opening event of the form's channel-list context menu, so m_MainForm must
            /// already be set when this runs.
            /// </summary>
            internal ChannelListContextMenu()
            {
                ((ToolStripDropDown)m_MainForm.ChannelListContextMenu).Opening += new CancelEventHandler(ChannelListContextMenu_Opening);
                resources = new ComponentResourceManager(typeof(MainForm));
            }


            /// <summary>
            /// The strip lives on the main form; GetList walks its top-level items.
            /// </summary>
            protected override object GetListObject()
            {
                return m_MainForm.ChannelListContextMenu;
            }
            /// <summary>
            /// Yields the MF_ChListContext key prefix.
            /// </summary>
            internal override string GetMenuAlias()
            {
                return "ChListContext";
            }
        }

    }
}
