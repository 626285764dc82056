/*
 * Builds the View, Navigation, Channel list and Service drop-downs of the main form's menu bar on
 * demand, and refreshes their state every time one is opened. The Navigation, Channel list and
 * Service menus hook their top-level item's DropDownOpening in their constructors. The opening
 * handlers first call Create, which fills the drop-down only while it is still empty. They then
 * copy the current state from the main form, its configuration and the video and audio objects
 * into each item's Checked, Enabled and Visible. Clicks go to handlers on the main form, and
 * several items share one handler, each carrying its own command or mode in Tag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Resources;
using Skins = DaldeRix.Skins;
using ElmeVex;
namespace ElmeVex
{
    partial class MainFormMenus
    {
        private partial class ViewMenu : Base
        {
            /// <summary>
            /// Builds the View drop-down once, runs its setup steps, and attaches handlers to its
            /// items.
            /// </summary>
            internal override void Create()
            {
                // An empty drop-down is the only sign that the menu has not been built yet. The
                // opening handler calls Create on every opening, so without this guard the items
                // would be added again and every Click handler attached a second time.
                if (m_MainForm.viewToolStripMenuItem.DropDownItems.Count != 0) return;

                toolbarToolStripMenuItem = CreateItem("toolbarToolStripMenuItem", "MF_MM_View_Toolbar");
                statusbarToolStripMenuItem = CreateItem("statusbarToolStripMenuItem", "MF_MM_View_Status bar");
                channelListToolStripMenuItem1 = CreateItem("channelListToolStripMenuItem1", "MF_MM_View_Channel list");
                equalizerToolStripMenuItem = CreateItem("equalizerToolStripMenuItem", "MF_MM_View_Equalizer");
                navigationBarToolStripMenuItem = CreateItem("navigationBarToolStripMenuItem", "MF_MM_View_Navigation panel");
                quickLineToolStripMenuItem = CreateItem("quickLineToolStripMenuItem", "MF_MM_View_Quick line");
                videoPanelToolStripMenuItem = CreateItem("videoPanelToolStripMenuItem", "MF_MM_View_Video panel");
                showPanelsInFullscreenToolStripMenuItem = CreateItem("showPanelsInFullscreenToolStripMenuItem", "MF_MM_View_Show panels in fullscreen");
                // The separator is stored in a field so that it can be placed by reference in the
                // AddRange list further down.
                toolStripMenuItem4 = CreateSeparator();
                
                fullscreenToolStripMenuItem1 = CreateItem("fullscreenToolStripMenuItem1", "MF_MM_View_Full screen");
                tVWindowToolStripMenuItem1 = CreateItem("tVWindowToolStripMenuItem1", "MF_MM_View_TV Window");
                mosaicToolStripMenuItem = CreateItem("mosaicToolStripMenuItem", "MF_MM_View_Mosaic");
                StereoToolStripMenuItem = CreateItem("StereoToolStripMenuItem", "MF_MM_View_3D");
                toolStripMenuItem5 = CreateSeparator();
                stayOnTopToolStripMenuItem1 = CreateItem("stayOnTopToolStripMenuItem1", "MF_MM_View_Stay on top");
                visualizationToolStripMenuItem = CreateItem("visualizationToolStripMenuItem","MF_MM_View_Visualization");
                VisualizationDisabledToolStripMenuItem = CreateItem("VisualizationDisabledToolStripMenuItem", "MF_MM_View_Visualization_Disabled");

                //
                //event handlers for menues in ViewMenu
                //
                toolbarToolStripMenuItem.Click += new System.EventHandler(m_MainForm.toolbarToolStripMenuItem_Click);
                statusbarToolStripMenuItem.Click += new System.EventHandler(m_MainForm.statusbarToolStripMenuItem_Click);
                channelListToolStripMenuItem1.Click += new System.EventHandler(m_MainForm.channelListToolStripMenuItem1_Click);
                equalizerToolStripMenuItem.Click += new System.EventHandler(m_MainForm.equalizerToolStripMenuItem_Click);
                navigationBarToolStripMenuItem.Click += new System.EventHandler(m_MainForm.navigationBarToolStripMenuItem_Click);
                quickLineToolStripMenuItem.Click += new System.EventHandler(m_MainForm.quickLineToolStripMenuItem_Click);
                videoPanelToolStripMenuItem.Click += new EventHandler(m_MainForm.videoPanelToolStripMenuItem_Click);
                showPanelsInFullscreenToolStripMenuItem.Click += new EventHandler(m_MainForm.showPanelsInFullscreenToolStripMenuItem_Click);
        
                // Full screen, TV window and 3D all share NavigationButtomsClick. That handler can
                // tell them apart only by the command string stored in Tag, so each Tag must be
                // set to a distinct command.
                fullscreenToolStripMenuItem1.Tag = ElmeVex.Actions.ECommandStrings.FullScreen;
                fullscreenToolStripMenuItem1.Click += new EventHandler(m_MainForm.NavigationButtomsClick);
                tVWindowToolStripMenuItem1.Tag = ElmeVex.Actions.ECommandStrings.WindowMode;
                tVWindowToolStripMenuItem1.Click += new EventHandler(m_MainForm.NavigationButtomsClick);
                // Mosaic has its own handler and needs no Tag.
                mosaicToolStripMenuItem.Click += new EventHandler(m_MainForm.MosaicToolButton_Click);
                StereoToolStripMenuItem.Tag = ElmeVex.Actions.ECommandStrings.V3D;
                StereoToolStripMenuItem.Click += new EventHandler(m_MainForm.NavigationButtomsClick);
                
                stayOnTopToolStripMenuItem1.Click += new System.EventHandler(m_MainForm.stayOnTopToolStripMenuItem1_Click);

                // Only the Disabled sub-item is wired here. The rest of the Visualization
                // drop-down is filled by the helper each time it opens.
                VisualizationDisabledToolStripMenuItem.Click += new System.EventHandler(m_MainForm.VisualizationDisabledToolStripMenuItem_Click);

                //
                //links to shortcut keys
                //
                toolbarToolStripMenuItem.ShortcutKeys = Shortcuts.ShowToolbar;
                // Assigning ShortcutKeys makes each key show beside its item and fire the item's
                // Click.
                statusbarToolStripMenuItem.ShortcutKeys = Shortcuts.ShowStatusbar;
                channelListToolStripMenuItem1.ShortcutKeys = Shortcuts.ShowChannelList;
                navigationBarToolStripMenuItem.ShortcutKeys = Shortcuts.ShowNavigationBar;
                quickLineToolStripMenuItem.ShortcutKeys = Shortcuts.ShowQuickLine;
                equalizerToolStripMenuItem.ShortcutKeys = Shortcuts.ShowEqualizer;
                videoPanelToolStripMenuItem.ShortcutKeys = Shortcuts.ShowVideoPanel;


                //
                // MultiChannelToolStripMenuItem
                //
                MultiChannelToolStripMenuItem = CreateItem("MultiChannelToolStripMenuItem", "MF_MultiVideoWindowControl_MultiChannelLayout");

                // Table, Icons and PIP go into the multi-channel layout sub-menu added below.
                TableToolStripMenuItem13 = CreateItem( "TableToolStripMenuItem13", "MF_MultiVideoWindowControl_Table");


                iconsToolStripMenuItem = CreateItem("iconsToolStripMenuItem", "MF_MultiVideoWindowControl_Icons");

                pipToolStripMenuItem = CreateItem("pipToolStripMenuItem", "MF_MultiVideoWindowControl_PIP");
                
                //
                //process context menu items
                //
                this.TableToolStripMenuItem13.Click += new System.EventHandler(m_MainForm.TableToolStripMenuItem13_Click);
                // Table, Icons and PIP all use TableToolStripMenuItem13_Click, and each item's
                // EPipMode Tag tells the handler which layout to switch to.
                this.TableToolStripMenuItem13.Tag = ElmeVex.bc.EPipMode.Table;

                this.iconsToolStripMenuItem.Click += new System.EventHandler(m_MainForm.TableToolStripMenuItem13_Click);
                this.iconsToolStripMenuItem.Tag = ElmeVex.bc.EPipMode.Icons;

                this.pipToolStripMenuItem.Tag = ElmeVex.bc.EPipMode.PIP;
                this.pipToolStripMenuItem.Click += new System.EventHandler(m_MainForm.TableToolStripMenuItem13_Click);

                ToPMCToolStripMenuItem = CreateItem("ToPMCToolStripMenuItem", "MF_MM_View_SwitchTo");
                // The suffix is appended to whatever text CreateItem gave the item, so it has to
                // come after the CreateItem call.
                ToPMCToolStripMenuItem.Text += " ProgTV";
                ToPMCToolStripMenuItem.Click += new System.EventHandler(m_MainForm.SwitchTo_Click);
                
                // The order in this array is the order shown in the menu. Both separators and the
                // two sub-menu parents must be created before this call.
                m_MainForm.viewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolbarToolStripMenuItem,
            this.statusbarToolStripMenuItem,
            this.channelListToolStripMenuItem1,
            this.equalizerToolStripMenuItem,
            this.navigationBarToolStripMenuItem,
            this.quickLineToolStripMenuItem,
            this.videoPanelToolStripMenuItem,
            this.showPanelsInFullscreenToolStripMenuItem,
            this.toolStripMenuItem4,
            this.fullscreenToolStripMenuItem1,
            this.tVWindowToolStripMenuItem1,
            this.mosaicToolStripMenuItem,
            this.StereoToolStripMenuItem,
            this.toolStripMenuItem5,
            this.stayOnTopToolStripMenuItem1,
            this.MultiChannelToolStripMenuItem,
            this.visualizationToolStripMenuItem});


                this.visualizationToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.VisualizationDisabledToolStripMenuItem});
                // This handler runs on every opening of the Visualization sub-menu, so its
                // contents are rebuilt from current state and not fixed at creation.
                this.visualizationToolStripMenuItem.DropDownOpening += new EventHandler(visualizationToolStripMenuItem_DropDownOpening);

                this.MultiChannelToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.pipToolStripMenuItem,
            this.TableToolStripMenuItem13,
            this.iconsToolStripMenuItem});
                
                
                // Syncs the check marks of the three layout items with the current mode whenever
                // the sub-menu opens.
                this.MultiChannelToolStripMenuItem.DropDownOpening += new System.EventHandler(this.MultiChannelToolStripMenuItem_Opening);

                // These are added after the main AddRange, so the separator and the switch item
                // always end up last in the View menu.
                m_MainForm.viewToolStripMenuItem.DropDownItems.Add(CreateSeparator());
                m_MainForm.viewToolStripMenuItem.DropDownItems.Add(ToPMCToolStripMenuItem);

                // The items are hidden, not removed, so the fields stay valid for the opening
                // handler, which still sets their Enabled and Checked.
                if (Customization._m.GetFlag(Customization.EFlags.MosaicMenuItemInvisible))
                {
                    mosaicToolStripMenuItem.Visible = false;
                }

                if (Customization._m.GetFlag(Customization.EFlags.Video3dMenuItemInvisible))
                {
                    StereoToolStripMenuItem.Visible = false;
                }
                

            }

            /// <summary>
            /// Hands the Visualization item, its Disabled sub-item and the Disabled click handler
            /// to the main form's helper, which fills the sub-menu for the current state.
            /// </summary>
            private void visualizationToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
            {
                m_MainForm.m_Helper.InitVisualizationMenuItem(visualizationToolStripMenuItem, VisualizationDisabledToolStripMenuItem, 
                            new EventHandler(m_MainForm.VisualizationDisabledToolStripMenuItem_Click));
            }

            #region ViewMenu

            /// <summary>
            /// Builds the menu if needed, then refreshes every check mark and enabled flag from
            /// current state. Create must run first because the lines below dereference the item
            /// fields it assigns.
            /// </summary>
            private void viewToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
            {
                Create();

                // Stay on top mirrors the form's own TopMost, while the panel items mirror the
                // stored configuration flags.
                stayOnTopToolStripMenuItem1.Checked = m_MainForm.TopMost;
                toolbarToolStripMenuItem.Checked = m_MainForm.m_Helper.m_MFConfig.bShowToolBar;
                statusbarToolStripMenuItem.Checked = m_MainForm.m_Helper.m_MFConfig.bShowStatusBar;

                // The Video panel item can be used only when the main form is a multi-form; its
                // check mark still follows the configuration.
                videoPanelToolStripMenuItem.Enabled = m_MainForm.IsMultiForm;
                videoPanelToolStripMenuItem.Checked = m_MainForm.m_Helper.m_MFConfig.bShowVideoPanel;
                equalizerToolStripMenuItem.Checked = m_MainForm.m_Helper.m_MFConfig.bShowEqualizerPanel;
                quickLineToolStripMenuItem.Checked = m_MainForm.m_Helper.m_MFConfig.bShowQuickLinePanel;
                navigationBarToolStripMenuItem.Checked = m_MainForm.m_Helper.m_MFConfig.bShowNavigatorBar;
                channelListToolStripMenuItem1.Checked = m_MainForm.m_Helper.m_MFConfig.bShowChannelListPanel;
                showPanelsInFullscreenToolStripMenuItem.Checked = m_MainForm.m_Helper.m_MFConfig.bShowPanelsInFullScreen;

       
                // Visualization is enabled only when the audio processor settings report
                // bIsPressent.
                visualizationToolStripMenuItem.Enabled = MinoBex.AudioProcessor.Settings.Get().bIsPressent;
                // The 3D item is enabled only when every bit of IVideoWindow7 is set in the render
                // caps. For example, if the caps hold IVideoWindow7 plus other flags, the AND
                // leaves exactly IVideoWindow7, the comparison holds, and the item is enabled.
                StereoToolStripMenuItem.Enabled = (MinoBex.AV.GetRenderSupportedCaps(MinoBex.AV.ERenderType.Unknown) & MinoBex.AV.ERenderCaps.IVideoWindow7) == MinoBex.AV.ERenderCaps.IVideoWindow7;

                MinoBex.CGraph g = VideoPanels.Manager._m.GetCurrrentGraph();
                // The check state is refreshed only for a valid graph with a video window.
                // Otherwise it keeps whatever value it had at the last opening.
                if(g.IsInvalid()==false && g.GetVideoWindow()!=null)
                    StereoToolStripMenuItem.Checked = (g.GetVideoWindow().Get3DFormat()==BaseTypes.E3DFormat.BlueGreenMonochrome);

                // Mosaic is disabled while any recording is running.
                mosaicToolStripMenuItem.Enabled = MinoBex.CRecord.IsAnyRecording() == false;
            }

            #endregion


            /// <summary>
            /// Checks the item whose mode equals the current PipMode and clears the others. If the
            /// mode is none of the three, nothing is checked.
            /// </summary>
            private void MultiChannelToolStripMenuItem_Opening(object sender, EventArgs e)
            {
                iconsToolStripMenuItem.Checked = VideoPanels.Manager._m.PipMode == bc.EPipMode.Icons;
                TableToolStripMenuItem13.Checked = VideoPanels.Manager._m.PipMode == bc.EPipMode.Table;
                pipToolStripMenuItem.Checked = VideoPanels.Manager._m.PipMode == bc.EPipMode.PIP;

            }
        }

        /// <summary>
        /// Navigation drop-down: play, pause and stop, section jumps, and a sub-channels entry. Its
        /// item states follow the navigation toolbar buttons.
        /// </summary>
        private class NavigationMenu : Base
        {
            private Skins.SkinToolStripMenuItem playToolStripMenuItem;
            private Skins.SkinToolStripMenuItem pauseToolStripMenuItem;
            private Skins.SkinToolStripMenuItem stopToolStripMenuItem;
            private Skins.SkinToolStripSeparator toolStripMenuItem12;
            private Skins.SkinToolStripMenuItem firstToolStripMenuItem;
            private Skins.SkinToolStripMenuItem nextToolStripMenuItem;
            private Skins.SkinToolStripMenuItem previuosToolStripMenuItem;
            private Skins.SkinToolStripMenuItem lastToolStripMenuItem;
            private Skins.SkinToolStripMenuItem SubChannelsToolStripMenuItem;

            /// <summary>
            /// Hooks the opening event so the menu is built and refreshed on demand, and records
            /// the four section-jump shortcuts as belonging to this menu in m_Key2Menu.
            /// </summary>
            internal NavigationMenu()
            {
                m_MainForm.navigationToolStripMenuItem.DropDownOpening += new System.EventHandler(this.navigationToolStripMenuItem_DropDownOpening);

                // Set in the constructor, so it is already in place when the opening handler first
                // calls Create.
                resources = m_MainFormResources;
                m_Key2Menu.Add(Shortcuts.First,this);
                m_Key2Menu.Add(Shortcuts.Previuos,this);
                m_Key2Menu.Add(Shortcuts.Next,this);
                m_Key2Menu.Add(Shortcuts.Last,this);

               
            }
            /// <summary>
            /// Returns the top-level Navigation item of the main form's menu bar.
            /// </summary>
            protected override object GetListObject() { return (object)m_MainForm.navigationToolStripMenuItem; }

            /// <summary>
            /// Fixed alias string identifying this menu.
            /// </summary>
            internal override string GetMenuAlias()
            {
                return "MM_Navigation";
            }
            internal override void Create()
            {
                // The same empty-drop-down guard as in the View menu keeps items and Click
                // handlers from being added twice.
                if (m_MainForm.navigationToolStripMenuItem.DropDownItems.Count != 0) return;

                playToolStripMenuItem = CreateItem("playToolStripMenuItem", "MF_MM_Navigation_Play");
                pauseToolStripMenuItem = CreateItem("pauseToolStripMenuItem", "MF_MM_Navigation_Pause");
                stopToolStripMenuItem = CreateItem("stopToolStripMenuItem", "MF_MM_Navigation_Stop");
                toolStripMenuItem12 = CreateSeparator();
                firstToolStripMenuItem = CreateItem("firstToolStripMenuItem", "MF_MM_Navigation_First");
                nextToolStripMenuItem = CreateItem("nextToolStripMenuItem", "MF_MM_Navigation_Next");
                previuosToolStripMenuItem = CreateItem("previuosToolStripMenuItem", "MF_MM_Navigation_Previous");
                lastToolStripMenuItem = CreateItem("lastToolStripMenuItem", "MF_MM_Navigation_Last");
                // Created with an empty name. Its contents are supplied by the helper each time
                // the menu opens.
                SubChannelsToolStripMenuItem = CreateItem("", "MF_VieoPanelContext_SubChannels");
                
                // Every navigation item goes to the shared NavigationButtomsClick, and the command
                // string in Tag selects the action.
                playToolStripMenuItem.Tag = ElmeVex.Actions.ECommandStrings.Play;
                playToolStripMenuItem.Click += new EventHandler(m_MainForm.NavigationButtomsClick);
                pauseToolStripMenuItem.Tag = ElmeVex.Actions.ECommandStrings.Pause;
                pauseToolStripMenuItem.Click += new EventHandler(m_MainForm.NavigationButtomsClick);
                stopToolStripMenuItem.Tag = ElmeVex.Actions.ECommandStrings.Stop;
                stopToolStripMenuItem.Click += new EventHandler(m_MainForm.NavigationButtomsClick);
                firstToolStripMenuItem.Tag = ElmeVex.Actions.ECommandStrings.PlaybackFirst;
                firstToolStripMenuItem.Click += new EventHandler(m_MainForm.NavigationButtomsClick);
                nextToolStripMenuItem.Tag = ElmeVex.Actions.ECommandStrings.PlaybackNext;
                nextToolStripMenuItem.Click += new EventHandler(m_MainForm.NavigationButtomsClick);
                previuosToolStripMenuItem.Tag = ElmeVex.Actions.ECommandStrings.PlaybackPrev;
                previuosToolStripMenuItem.Click += new EventHandler(m_MainForm.NavigationButtomsClick);
                lastToolStripMenuItem.Tag = ElmeVex.Actions.ECommandStrings.PlaybackLast;
                lastToolStripMenuItem.Click += new EventHandler(m_MainForm.NavigationButtomsClick);

                //
                // menu convenience
                //

                firstToolStripMenuItem.ShortcutKeys = Shortcuts.First;
                // Only the four section jumps get shortcut keys, matching the keys registered in
                // the constructor.
                previuosToolStripMenuItem.ShortcutKeys = Shortcuts.Previuos;
                nextToolStripMenuItem.ShortcutKeys = Shortcuts.Next;
                lastToolStripMenuItem.ShortcutKeys = Shortcuts.Last;
                
                // In the menu, Next comes before Previous, although the shortcuts above are
                // assigned in First, Previous, Next, Last order.
                m_MainForm.navigationToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                                                                            this.playToolStripMenuItem,
                                                                            this.pauseToolStripMenuItem,
                                                                            this.stopToolStripMenuItem,
                                                                            this.toolStripMenuItem12,
                                                                            this.firstToolStripMenuItem,
                                                                            this.nextToolStripMenuItem,
                                                                            this.previuosToolStripMenuItem,
                                                                            this.lastToolStripMenuItem,
                                                                            CreateSeparator(),
                                                                            this.SubChannelsToolStripMenuItem
                                                                        });
            }

            /// <summary>
            /// Builds the menu if needed, then copies each toolbar button's Enabled state so the
            /// menu and toolbar stay in step.
            /// </summary>
            private void navigationToolStripMenuItem_DropDownOpening(object sender, System.EventArgs e)
            {
                Create();

                // Play follows the open-file button's state.
                playToolStripMenuItem.Enabled = m_MainForm.NavigationOpenFileButton.Enabled;
                pauseToolStripMenuItem.Enabled = m_MainForm.NavigationPauseButton.Enabled;
                stopToolStripMenuItem.Enabled = m_MainForm.NavigationStopButton.Enabled;
                firstToolStripMenuItem.Enabled = m_MainForm.NavigationFirstSectionButton.Enabled;
                previuosToolStripMenuItem.Enabled = m_MainForm.NavigationPrevSectionButton.Enabled;
                nextToolStripMenuItem.Enabled = m_MainForm.NavigationNextSectionButton.Enabled;
                lastToolStripMenuItem.Enabled = m_MainForm.NavigationLastSectionButton.Enabled;

                // Refreshes the sub-channels entry on every opening, so it reflects the current
                // channel.
                m_MainForm.m_Helper.InitSubChannelsMenuItem(SubChannelsToolStripMenuItem);
            }//navigationToolStripMenuItem_DropDownOpening
        }

        /// <summary>
        /// Channel list drop-down: search, manual and blind scans, the list editor, and
        /// channel-base removal and statistics.
        /// </summary>
        private class ChannelListMenu : Base
        {
            private Skins.SkinToolStripMenuItem channelsearchToolStripMenuItem;
            private Skins.SkinToolStripMenuItem scanTransponderToolStripMenuItem;
            private Skins.SkinToolStripMenuItem blindSearchToolStripMenuItem;
            private Skins.SkinToolStripMenuItem removeChannelFromBaseToolStripMenuItem;
            private Skins.SkinToolStripMenuItem channelBaseStatisticToolStripMenuItem;
            private Skins.SkinToolStripMenuItem channelListsEditorToolStripMenuItem;

            /// <summary>
            /// Hooks the opening event and sets the resource set used when the items are created.
            /// </summary>
            internal ChannelListMenu()
            {
                m_MainForm.channelListToolStripMenuItem.DropDownOpening += new EventHandler(this.channelListToolStripMenuItem_DropDownOpening);

                resources = m_MainFormResources;

            }
            /// <summary>
            /// Returns the top-level Channel list item of the main form's menu bar.
            /// </summary>
            protected override object GetListObject() { return (object)m_MainForm.channelListToolStripMenuItem; }

            internal override string GetMenuAlias()
            {
                return "MM_ChList";
            }
            /// <summary>
            /// Builds the items once; later calls return at the guard because the drop-down already
            /// has items.
            /// </summary>
            internal override void Create()
            {
                if (m_MainForm.channelListToolStripMenuItem.DropDownItems.Count != 0) return;

                channelsearchToolStripMenuItem = CreateItem("channelsearchToolStripMenuItem", "MF_MM_ChList_Channel search"); 
                scanTransponderToolStripMenuItem = CreateItem("scanTransponderToolStripMenuItem", "MF_MM_ChList_Manual Search");
                blindSearchToolStripMenuItem = CreateItem("blindSearchToolStripMenuItem", "MF_MM_ChList_Blind search");
                // The item name passed here differs from the field name.
                channelListsEditorToolStripMenuItem = CreateItem("channelListsEditorTool", "MF_MM_ChList_Editor");
                removeChannelFromBaseToolStripMenuItem = CreateItem("removeChannelFromBaseToolStripMenuItem", "MF_MM_ChList_Remove channel from base");
                channelBaseStatisticToolStripMenuItem = CreateItem("channelBaseStatisticToolStripMenuItem", "MF_MM_ChList_Channel base statistics");
                
                channelsearchToolStripMenuItem.Click += new EventHandler(m_MainForm.channelsearchToolStripMenuItem_Click);
                scanTransponderToolStripMenuItem.Click += new EventHandler(m_MainForm.scanTransponderToolStripMenuItem_Click);
                blindSearchToolStripMenuItem.Click += new EventHandler(m_MainForm.blindSearchToolStripMenuItem_Click);
                channelListsEditorToolStripMenuItem.Click += new EventHandler(m_MainForm.channelListsEditorToolStripMenuItem_Click);
                removeChannelFromBaseToolStripMenuItem.Click += new EventHandler(m_MainForm.removeChannelFromBaseToolStripMenuItem_Click);
                channelBaseStatisticToolStripMenuItem.Click += new EventHandler(m_MainForm.channelBaseStatisticToolStripMenuItem_Click);
                
                // Two separators set the editor apart from the search entries and from the
                // channel-base entries.
                m_MainForm.channelListToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.channelsearchToolStripMenuItem,
        this.scanTransponderToolStripMenuItem,
        this.blindSearchToolStripMenuItem,
        CreateSeparator(),
        this.channelListsEditorToolStripMenuItem,
        CreateSeparator(),
        this.removeChannelFromBaseToolStripMenuItem,
        this.channelBaseStatisticToolStripMenuItem});
            }

            /// <summary>
            /// Builds the menu if needed, fills the channel-search sub-menu, and enables or hides
            /// the search entries.
            /// </summary>
            private void channelListToolStripMenuItem_DropDownOpening(object sender, System.EventArgs e)
            {
                Create();


                // The Diseq manager fills the channel-search sub-menu with entries wired to the
                // same search click handler.
                ElmeVex.Diseq.CManager._m.CreateMenuItem(
                                                            this.channelsearchToolStripMenuItem.DropDownItems,
                                                            new System.EventHandler(m_MainForm.channelsearchToolStripMenuItem_Click));

                // All three search entries depend on that sub-menu having entries. For example, if
                // CreateMenuItem adds nothing, b is false and search, manual scan and blind search
                // are all disabled.
                bool b = this.channelsearchToolStripMenuItem.DropDownItems.Count > 0;
                this.channelsearchToolStripMenuItem.Enabled = b; 
                this.scanTransponderToolStripMenuItem.Enabled = b; 
                this.blindSearchToolStripMenuItem.Enabled = b; 

                ChList.ChTreeGuiControl ctree = m_MainForm.GetCurrentTree();
                bool bIsntInternetTv = m_MainForm.IsNotInternetTvMode();
                // Manual and blind scans are hidden in internet TV mode, while channel search
                // stays visible, subject to the enabled rule above.
                this.scanTransponderToolStripMenuItem.Visible = bIsntInternetTv;
                this.blindSearchToolStripMenuItem.Visible = bIsntInternetTv;
                
            }
        }


        private partial class ServiceMenu : Base
        {
            /// <summary>
            /// Item fields of the Service drop-down, covering recording, EPG, scheduler, teletext,
            /// VOD and subtitles, plus a separator placed before the module list.
            /// </summary>
            private Skins.SkinToolStripMenuItem startRecordToolStripMenuItem;
            private Skins.SkinToolStripMenuItem stopRecordToolStripMenuItem;
            private Skins.SkinToolStripMenuItem ClipRecordToolStripMenuItem;
            private Skins.SkinToolStripMenuItem cancelRecordToolStripMenuItem;
            private Skins.SkinToolStripSeparator toolStripMenuItem23;
            private Skins.SkinToolStripMenuItem ePGToolStripMenuItem;
            private Skins.SkinToolStripMenuItem UpdateEpgBAseToolStripMenuItem;
            private Skins.SkinToolStripMenuItem schedulerToolStripMenuItem;
            private Skins.SkinToolStripMenuItem teletextToolStripMenuItem;
            private Skins.SkinToolStripMenuItem vodToolStripMenuItem;
            private Skins.SkinToolStripMenuItem subtitleToolStripMenuItem;
            private Skins.SkinToolStripSeparator toolStripMenuItemBeforModuleList;

            /// <summary>
            /// Hooks the opening event, sets the resource set, and records the VOD shortcut in
            /// m_Key2Menu as belonging to this menu.
            /// </summary>
            internal ServiceMenu()
            {
                m_MainForm.serviceToolStripMenuItem.DropDownOpening += new System.EventHandler(this.serviceToolStripMenuItem_DropDownOpening);

                resources = m_MainFormResources;
                m_Key2Menu.Add(Shortcuts.Vod, this);
                
            }

            /// <summary>
            /// Returns the top-level Service item of the main form's menu bar.
            /// </summary>
            protected override object GetListObject() { return (object)m_MainForm.serviceToolStripMenuItem; }

            internal override string GetMenuAlias() { return "MM_Service"; }
        }//ServiceMenuclass
    }//MainFormMenus
}//ProgDvbNet
