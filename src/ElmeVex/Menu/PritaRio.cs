/*
 * Builds channel-list menu models for the main window from the state of the channel tree control.
 * The edit menu derives its capabilities, group types and mask mode from the tree's first selected
 * node and adds a "New" submenu for folders and channels. The channel-list context menu lists the
 * available lists, an editor entry and list properties. The main-menu variant adds search, manual
 * and blind scans that appear only when the Sigma function flag is available, and removal of
 * channels from the base.
 */
using System;
using BaseEngine;
using ChList;
using ChList.Tree;
using CPC;
using CPC.Engines.ProgEngine;
using CPC.Engines.Settings;
using CPC.Engines.Storage;
using static CPC.Loc;
using DaldeRix.Skins.Channels;
using ElmeVex.Actions;
using ElmeVex.Code.Actions.HotKeyActions;
using ElmeVex.Properties;
using Providers;
using UIC.Actions;
using UIC.AppWindows;
using UIC.LeftSide;
using UIC.MenuModels;
using UIC.MenuModels.TopMenus;
using UIC.RightSide;
using LocDict = CPC.Loc.g;

namespace ElmeVex.Menu
{
    internal class ProgDVBEditTopMenu : UicEditTopMenu
    {
        public UicMenuItemList Create()
        {
            // This overload discards the node the inner Create reports back.
            ChList.Node node = null;
            return Create(ref node);
        }
        public UicMenuItemList Create(ref ChList.Node ch_node)
        {
            PEWrapper.ChTreeGuiControl gui_control = MainForm._m.GetUIChannelTree();
            
            // Without a tree control or source tree, the defaults here (no caps, no groups, no
            // mask mode) go to the base Create.
            DaldeRix.Skins.Channels.ChannelNode control_node = null;
            EListCaps caps = EListCaps.NOTHING;
            ChList.Tree.EGroupType[] groups = new ChList.Tree.EGroupType[0];
            bool mask_mode = false;
            ChannelTree source_tree = null;
            if (gui_control != null)
            {
                source_tree = gui_control.m_SourceTree;
                if (gui_control.m_SourceTree != null)
                {
                    mask_mode = gui_control.IsMaskMode();
                    // control_node starts null, so the first selected node becomes the context
                    // node when there is a selection.
                    if (control_node == null)
                    {
                        DaldeRix.Skins.Channels.ChannelNode[] a = gui_control.SelectedNodes;
                        if (a != null && a.Length > 0)
                        {
                            control_node = a[0];
                        }
                    }
                    ch_node = PEWrapper.ChTreeGuiControl.GetMyNode(control_node);
                    // The caps query uses the same mask mode captured above, so the menu matches
                    // what the tree currently shows.
                    caps = gui_control.m_SourceTree.Info_GetCaps(ch_node, gui_control.IsMaskMode(), out groups);
                }
            }
            return Create(AppWindowsManager.CurrentWindow, caps, groups, source_tree, mask_mode, ch_node);
        }
        
        public static void DoNewFolder()
        {
            PEWrapper.ChTreeGuiControl gui_control = MainForm._m.GetUIChannelTree();
            // Without a channel tree control, a new folder can't be placed, so the user hears the
            // error beep instead.
            if (gui_control == null)
            {
                GuiSounds.ErrorBeep();
                return;
            }
            // With nothing selected, the parent is null and the new folder's placement is left to
            // Creator_InsertNewFolder.
            Node parent_node = (gui_control.SelectedNode != null ? PEWrapper.ChTreeGuiControl.GetMyNode(gui_control.SelectedNode) : null);
            // The insert happens between BeginUpdate and EndUpdate; the new folder is then
            // selected and opened for label editing so it can be named at once.
            gui_control.BeginUpdate();
            Node new_node = gui_control.m_SourceTree.Creator_InsertNewFolder(parent_node);
            gui_control.EndUpdate();
            gui_control.SelectedNode = gui_control.GetControlNode(new_node);
            gui_control.BeginEditNode(gui_control.SelectedNode);
        }

        protected override void AddNew(UicMenuItemList list)
        {            
            UicMenuItemList x = new UicMenuItemList(list.OwnerAppWindow);
            // The "New" submenu holds two entries, Folder and Channel, each run as a plain action.
            x.AddProcItem(LocDict.GetString("Folder"), new Action(DoNewFolder));
            x.AddProcItem(LocDict.GetString("Channel"), new Action(ProgDVBChannelListContextMenu.DoNewChannel));
            list.Add(new UicMenuItem(UicHelpMenu.PLoc.GetString("MF_MM_Edit_New"), x));
        }
    }

    internal class ListOfChannelListContextMenu : UicChannelListMenu
    {
        public virtual UicMenuItemList Create()
        {
            UicMenuItemList list = new UicMenuItemList(AppWindowsManager.CurrentWindow);
            AddListOfLists(list);
            list.AddSeparatorMark();
            AddEditorItem(list);
            AddChannelListProperties(list);
            return list;
        }
        protected override void AddEditorItem(UicMenuItemList list)
        {
            // The editor is modal and owned by the main form; channel lists are refreshed only
            // when the editor reports a change.
            list.AddProcItem(UicHelpMenu.PLoc.GetString("Channel lists editor"), new Action(delegate
            {
                using (ChannelListsEditorForm pAge = new ChannelListsEditorForm(false))
                {
                    pAge.ShowDialog(MainForm._m);
                    if (pAge.m_bChanged)
                    {
                        ChannelList._m.RefreshChannelLists();
                    }
                }
            }));
        }
    }

    internal class ChannelListMainMenu : ListOfChannelListContextMenu
    {
        public override UicMenuItemList Create()
        {
            UicMenuItemList list = new UicMenuItemList(AppWindowsManager.CurrentWindow);
            // Sigma availability is read from the combined function flags of all providers and
            // decides whether the scan entries appear.
            bool sigma = ((Providers.ProvidersManager._m.GetAllAvailableFunctions() & AvailableFunctions.IsSigma) == AvailableFunctions.IsSigma);
            AddSearch(list);
            if (sigma)
            {            
                list.AddProcItem(UicHelpMenu.PLoc.GetString("MF_MM_ChList_Manual Search"), new Action(DoManualScan)).bEnabled = sigma;
                list.AddProcItem(UicHelpMenu.PLoc.GetString("MF_MM_ChList_Blind search"), new Action(DoBlindSearch)).bEnabled = sigma;
                list.AddSeparatorMark();
            }
            list.AddProcItem(LocDict.GetString("Remove channel from base"), new Action(DoRemoveChannelFromBaseDialog));
            AddEditorItem(list);
            list.AddSeparatorMark();
            list.AddSeparatorMark();
            AddListOfLists(list);
            list.AddSeparatorMark();
            AddChannelListProperties(list);
            return list;
        }
        public static void DoManualScan()
        {
            // Open non-modal forms are closed and the tree mask is cleared before scanning, so the
            // scanner has the screen to itself and imported channels show unfiltered.
            NotModalFormManager._m.CloseAllForms();
            MainForm._m.DisableChannelTreeMask();
            ManualScannerForm form = new ManualScannerForm(null, null);
            if (form.ShowDialog(UIApi._m.ActionList_GetDialogParent()) == System.Windows.Forms.DialogResult.OK)
            {
				// Found channels are appended to the existing list rather than replacing it, with
				// ForceCurrent passed as the selection persistence.
				ChList.ImportChannelsParams og_last_add = new ImportChannelsParams(null, form.m_ChannelList, EUpdateChannelsMode.UCM_APPEND, ChList.ChannelList.ESelectPersistence.ForceCurrent);
                ChannelList._m.ImportChannelsFromDetectProviders(og_last_add, false);
            }
        }
        private void DoBlindSearch()
        {
            NotModalFormManager._m.CloseAllForms();
            MainForm._m.DisableChannelTreeMask();
            using (BlindSearchForm st = new BlindSearchForm())
                st.ShowDialog(UIApi._m.ActionList_GetDialogParent());
        }
        private void DoRemoveChannelFromBaseDialog()
        {
            // Removal runs as a left-side panel mode on the main window; the right side is left as
            // it is.
            AppWindowsManager.MainWindow.IUIMainApi_SwitchMode(ELeftSideMode.ChannelList_RemoveChannelsFromBase, ERightSideMode.NoChange, new UIC.DialogPanels.DlgPanelInitParams());
        }
    }
}
