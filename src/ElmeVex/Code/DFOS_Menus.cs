/*
 * Builds WinForms ToolStrip menu items from menu models of three kinds: a provider menu tree, the
 * items generated for a menu mode, and a UicMenuItemList. Each builder creates items with
 * MenuBaseFunctions.CreateAndSetup and keeps the source model or its tag in Tag. ConvertMenus
 * calls itself for submenus, building them either at once or each time the submenu opens. It gives
 * every item the three static images, so they show only if set before it runs.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using DaldeRix.Skins;

using ElmeVex.Menu;
using static Providers.MenuTree;

namespace ElmeVex.Code
{
	internal class DFOS_Menus
	{
		public static void CreateMenu(ToolStripItemCollection menus, Item it, EventHandler scan_event)
		{
			foreach (Providers.MenuTree.Item i in it.Nodes)
			{
				var m = MenuBaseFunctions.CreateAndSetup();
                // The "___All___" marker text is swapped for the localized "all" label.
                m.Text = i.Text == "___All___" ? CPC.Loc.g.GetString("VOD_All") : i.Text;
				menus.Add(m);
				m.Tag = i.Tag;
				// Every node, including one with children, gets scan_event, and the node's tag
				// travels in Tag for it to read.
				m.Click += scan_event;
				if (i.Nodes.Count > 0)
				{
					CreateMenu(m.DropDownItems, i, scan_event);
				}
			}
		}

		public static void CreateMenu(ToolStripItemCollection menus, UIC.LeftSide.EMenuMode menu, UIC.DialogPanels.DlgPanelInitParams p, EventHandler ev)
		{
			var list = new UIC.MenuModels.UicMenuItemList(UIC.AppWindows.AppWindowsManager.CurrentWindow);
			int pos = -1;
			UIC.MenuModels.MenuModelsFactory.CreateMenus2(menu, p, list, ref pos, true);
			foreach (var i in list)
			{
				var m = MenuBaseFunctions.CreateAndSetup();
				m.Text = i.Text;
				menus.Add(m);
				m.Tag = i;
				m.Click += ev;
				m.Checked = i.Checked;
			}
		}

		public static void ConvertMenus
			(
				UIC.MenuModels.UicMenuItemList srList,
				ToolStripItemCollection dest,
				ChList.Node currentNode,
				BaseEngine.GraphID graphID)
		{
			// Clearing first means a repeat call replaces the items rather than appending to them.
			dest.Clear();
			foreach (var sr in srList)
			{
				// A divider flag adds a separator before the item, not in place of it.
				if (sr.IsDiv) dest.Add(MenuBaseFunctions.CreateSeparator());

				var destMenu = MenuBaseFunctions.CreateAndSetup();
				destMenu.Text = sr.Text;
				destMenu.Tag = sr;

				if (sr.IsCheckable)
				{
					destMenu.Checked = sr.Checked;
				}
				if (sr.Hotkey != 0)
				{
					destMenu.ShortcutKeyDisplayString = UIC.Actions.MyKeycodes.KeyCode2String(sr.Hotkey);
					destMenu.ShowShortcutKeys = true;
				}

				destMenu.ItemCheckImage = CheckBoxImage;
				destMenu.ItemArrowImage = RightArrowImage;

				switch (sr.MenuLogos)
				{
					case UIC.MenuModels.UicMenuItem.EMenuLogos.ColorSircle:
						destMenu.ImageScaling = ToolStripItemImageScaling.None;
						destMenu.Image = ElmeVex.GlobalResources.m_ChannelTreeImageList.Images[1];
						break;
					case UIC.MenuModels.UicMenuItem.EMenuLogos.Remark:
						destMenu.ImageScaling = ToolStripItemImageScaling.None;
						destMenu.Image = ElmeVex.GlobalResources.m_ChannelTreeImageList.Images[3];
						break;
					case UIC.MenuModels.UicMenuItem.EMenuLogos.WhiteSircle:
						destMenu.Text = "◯ " + destMenu.Text;
						break;
					case UIC.MenuModels.UicMenuItem.EMenuLogos.SelectInd:
						// The selected item of a submenu is always checked, even when IsCheckable is false.
						destMenu.Checked = true;
						destMenu.ItemCheckImage = RadioBoxImage;
						break;
				}

				if (sr.Hotkey != 0)
				{
					destMenu.ShortcutKeyDisplayString = UIC.Actions.MyKeycodes.KeyCode2String(sr.Hotkey);
				}

				destMenu.Enabled = sr.bEnabled;
				dest.Add(destMenu);

				if (sr.IsOpeningEventPresent)
				{
					// A placeholder child makes the item show as a submenu, so DropDownOpening
					// fires. The handler then clears it and rebuilds the real list on every
					// opening.
					destMenu.DropDownItems.Add(MenuBaseFunctions.CreateAndSetup());

					destMenu.DropDownOpening += new EventHandler((o, e) =>
						{
							destMenu.DropDownItems.Clear();
							var l = sr.DoOpeningEvent();
							if (l != null)
							{
								ConvertMenus(l, destMenu.DropDownItems, currentNode, graphID);
							}
							// A null or empty list leaves the item disabled.
							destMenu.Enabled = l != null && l.Count > 0;
						});
				}
				else
					if (sr.ActionSubMenu != UIC.LeftSide.EMenuMode.None)
				{
					// Here the submenu is built once, now. An empty list disables the item
					// instead.
					var l = UIC.MenuModels.MenuModelsFactory.GetSubList(sr, currentNode, graphID);
					if (l.Count > 0)
					{
						ConvertMenus(l, destMenu.DropDownItems, currentNode, graphID);
					}
					else
					{
						destMenu.Enabled = false;
					}
				}
				else
				{
					destMenu.Click += new EventHandler((o, e) =>
						{
							// The item's position is found in srList by IndexOf when it is
							// clicked.
							sr.RaiseAction(srList.IndexOf(sr));
						});
				}
			}
		}

		public static Image CheckBoxImage;
		public static Image RadioBoxImage;
		public static Image RightArrowImage;
	}
}
