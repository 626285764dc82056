using System;
using System.Windows.Forms;
using UIC.AppWindows;
using UIC.MenuModels;
using UIC.MenuModels.TopMenus;

namespace ElmeVex
{
    // WinForms menus filled from the UIC menu models each time they open.
    partial class MainFormMenus
    {
        internal static void InitUicPopupMenu(ContextMenuStrip popup, Func<UicMenuItemList> source)
        {
            popup.Opening += (o, e) =>
            {
                Code.DFOS_Menus.ConvertMenus(source(), popup.Items, null, BaseEngine.GraphID.Current());
                e.Cancel = popup.Items.Count == 0;
            };
        }

        internal static void InitUicMenuItem(ToolStripMenuItem item, Func<UicMenuItemList> source)
        {
            // one placeholder so the item opens at all
            item.DropDownItems.Add(new ToolStripSeparator());
            item.DropDownOpening += (o, e) => Code.DFOS_Menus.ConvertMenus(source(), item.DropDownItems, null, BaseEngine.GraphID.Current());
        }

        /// <summary>Captions and contents of the main menu.</summary>
        internal static void InitMainMenu(MainForm f)
        {
            Func<AppWindow> w = () => AppWindowsManager.CurrentWindow;
            Bind(f.fileToolStripMenuItem, "File", () => new Menu.FileMenu().Create(w()));
            Bind(f.editToolStripMenuItem, "Edit", () => new Menu.ProgDVBEditTopMenu().Create());
            Bind(f.viewToolStripMenuItem, "View", () => new UicViewMenu().Create(w()));
            Bind(f.navigationToolStripMenuItem, "Options_Playback", () => PlaybackTopMenu.Create(w()));
            Bind(f.channelListToolStripMenuItem, "Channels", () => new Menu.ChannelListMainMenu().Create());
            Bind(f.serviceToolStripMenuItem, "Service", () => UIC.MenuModels.TopMenus.ServiceMenu.Create(w()));
            Bind(f.pluginsToolStripMenuItem, "Plugins", () => PluginsMenu.Create(w()));
            Bind(f.settingsToolStripMenuItem, "Settings", () => Menu.SettingsMenu.Create());
            Bind(f.helpToolStripMenuItem, "Help", () => new Menu.HelpMenu().Create(w()));
            InitUicPopupMenu(f.TrayContextMenuStrip1, () => UIC.MenuModels.PopupContextMenus.TrayBarMenu.Create(w()));
            // the audio button's menu: the UIC audio menu (tracks, gain control, equalizer)
            InitUicPopupMenu(f.AudioStreamsContextMenuStrip1, () => { int cur; return UIC.MenuModels.MenuModelsFactory.CreateMenus3(w(), UIC.LeftSide.EMenuMode.Audio, new UIC.DialogPanels.DlgPanelInitParams(), out cur); });
            // the video area's right-click menu (picture, streams, window, record); played graphs show
            // on the all-channels page's video control, whose menu nothing else fills
            foreach (var m in new[] { f.VideoPanelPopupMenu, f.MultiVideoWindowControlContextMenuStrip })
                InitUicPopupMenu(m, () => UIC.MenuModels.PopupContextMenus.ProgDvbVideoContextMenu.Create(w(), BaseEngine.GraphID.Current()));
            // the channel tree's right-click menu: the UIC menu of the node under the mouse
            PEWrapper.ChTreeGuiControl.m_ChannelListMenu = f.ChannelListContextMenu;
            InitUicPopupMenu(f.ChannelListContextMenu, () => new UIC.MenuModels.PopupContextMenus.ChannelContextMenu(false).Create(w(), NodeUnderMouse(f)));
        }

        static ChList.Node NodeUnderMouse(MainForm f)
        {
            var tree = f.GetUIChannelTree();
            if (tree == null) return null;
            var node = tree.GetNodeAt(tree.PointToClient(Control.MousePosition));
            // a node outside the selection becomes the selection; inside it, the menu is for the selection
            if (node != null && (tree.SelectedNodes == null || Array.IndexOf(tree.SelectedNodes, node) < 0))
                tree.SelectedNode = node;
            return PEWrapper.ChTreeGuiControl.GetMyNode(node ?? tree.SelectedNode);
        }

        static void Bind(ToolStripMenuItem item, string caption, Func<UicMenuItemList> source)
        {
            item.Text = CPC.Loc.g.GetString(caption);
            InitUicMenuItem(item, source);
        }
    }
}
