/*
 * Builds skinned ToolStrip menus from a MenuTree hierarchy, from a menu model that
 * MenuModelsFactory fills for a left-side menu mode, or from an existing UicMenuItemList.
 * ConvertMenus builds static submenus recursively right away, but rebuilds opening-event submenus
 * each time they open.
 */
using BaseTypes;
using CPC.Loc;
using CS7.Services.TVService.Config;
using DaldeRix.Skins;
using Microsoft.Win32;
using Providers;
using IxroTor.Tools;
using ElmeVex.Code;
using ElmeVex.Configuration;
using ElmeVex.Menu;
using ElmeVex.MiscForms.General;
using ElmeVex.Utils;
using System;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using UIC.Actions;
using UIC.AppWindows;
using UIC.DialogPanels;
using UIC.LeftSide;
using UIC.MenuModels;

namespace ElmeVex.Code {	
 internal class DFOS_Menus { 
  #region Repositories

  /// <summary>
  /// These start null; ConvertMenus copies whatever they hold at call time onto each item, so they
  /// must be set first.
  /// </summary>
  public static Image CheckBoxImage = null;
  public static Image RadioBoxImage = null;
  public static Image RightArrowImage = null;

  /// <summary>
  /// Mirrors the tree depth-first, recursing into an item's DropDownItems when its node has
  /// children; parents and leaves all get the same click handler and the node's Tag.
  /// </summary>
  public static void CreateMenu(ToolStripItemCollection menus, MenuTree.Item it, EventHandler scan_event) {

   foreach (MenuTree.Item b in it.Nodes) {
    SkinToolStripMenuItem m = MenuBaseFunctions.CreateAndSetup();
    // The reserved text ___All___ becomes the localized VOD_All string.
    m.Text = b.Text == "___All___" ? CPC.Loc.g.GetString("VOD_All") : b.Text;
    menus.Add(m);
    m.Tag = b.Tag;
    m.Click += scan_event;

    if (b.Nodes.Count > 0) {
     CreateMenu(m.DropDownItems, b, scan_event);
    }
   }

  }

  /// <summary>
  /// Produces one flat item per model entry, tagged with the UicMenuItem so the shared handler can
  /// read it.
  /// </summary>
  public static void CreateMenu(ToolStripItemCollection menus, UIC.LeftSide.EMenuMode menu, DlgPanelInitParams p, EventHandler ev)
  {
   UicMenuItemList list = new UicMenuItemList(AppWindowsManager.CurrentWindow);
   int idx_for_changing = -1;
   MenuModelsFactory.CreateMenus2(menu, p, list, ref idx_for_changing, true);

   foreach (UicMenuItem mm in list)
   {
    SkinToolStripMenuItem subMenu = MenuBaseFunctions.CreateAndSetup();
    subMenu.Text = mm.Text;
    menus.Add(subMenu);
    subMenu.Tag = mm;
    subMenu.Click += ev;
    subMenu.Checked = mm.Checked;
   }
  }

  /// <summary>
  /// Clears dest first, so repeated calls replace the items instead of appending.
  /// </summary>
  public static void ConvertMenus(UicMenuItemList srList, ToolStripItemCollection dest, ChList.Node currentNode, BaseEngine.GraphID graphID) {
      dest.Clear();
      foreach (UicMenuItem sr in srList) {
          // A divider flag adds a separator before the item; the item itself is still added.
          if (sr.IsDiv)
              dest.Add(MenuBaseFunctions.CreateSeparator());

          SkinToolStripMenuItem destMenu = MenuBaseFunctions.CreateAndSetup();

          destMenu.Text = sr.Text;
          destMenu.Tag = sr;
          if (sr.IsCheckable) {
              destMenu.Checked = sr.Checked;
          }
          if (sr.Hotkey != Keys.None) {
              destMenu.ShortcutKeyDisplayString = MyKeycodes.KeyCode2String(sr.Hotkey);
              destMenu.ShowShortcutKeys = true;
          }
          destMenu.ItemCheckImage = CheckBoxImage;
          destMenu.ItemArrowImage = RightArrowImage;
          // SelectInd forces a checked state drawn with the radio glyph, even for items that are
          // not checkable.
          switch (sr.MenuLogos) {
              case UicMenuItem.EMenuLogos.TV:
                  destMenu.ImageScaling = ToolStripItemImageScaling.None;
                  destMenu.Image = GlobalResources.m_ChannelTreeImageList.Images[1];
                  break;
              case UicMenuItem.EMenuLogos.Radio:
                  destMenu.ImageScaling = ToolStripItemImageScaling.None;
                  destMenu.Image = GlobalResources.m_ChannelTreeImageList.Images[3];
                  break;
              case UicMenuItem.EMenuLogos.Record:
                  destMenu.Text = "◯ " + destMenu.Text;
                  break;
              case UicMenuItem.EMenuLogos.SelectInd:
                  destMenu.Checked = true;
                  destMenu.ItemCheckImage = RadioBoxImage;
                  break;
          }

          if (sr.Hotkey != Keys.None) {
              destMenu.ShortcutKeyDisplayString = MyKeycodes.KeyCode2String(sr.Hotkey);
          }
          destMenu.Enabled = sr.bEnabled;
          dest.Add(destMenu);

          // A placeholder child lets the item open; on each opening its submenu is rebuilt, and
          // the item is disabled when the event returns null or nothing.
          if (sr.IsOpeningEventPresent) {
              destMenu.DropDownItems.Add(MenuBaseFunctions.CreateAndSetup());
              destMenu.DropDownOpening += delegate(object o, EventArgs e) {
                  destMenu.DropDownItems.Clear();
                  UicMenuItemList subList = sr.DoOpeningEvent();
                  if (subList != null)
                      ConvertMenus(subList, destMenu.DropDownItems, currentNode, graphID);
                  destMenu.Enabled = subList != null && subList.Count > 0;
              };
          }
          else if (sr.ActionSubMenu != UicMenuItem.ESubMenu.No) {
              // An empty static sublist disables the item instead of showing an empty dropdown.
              UicMenuItemList subList = MenuModelsFactory.GetSubList(sr, currentNode, graphID);
              if (subList.Count > 0)
                  ConvertMenus(subList, destMenu.DropDownItems, currentNode, graphID);
              else
                  destMenu.Enabled = false;
          }
          else
              destMenu.Click += delegate(object o, EventArgs e) {
                  // The index is looked up in srList at click time and does not count separators.
                  sr.RaiseAction(srList.IndexOf(sr));
              };
      }
  }


  #endregion
 }
}
