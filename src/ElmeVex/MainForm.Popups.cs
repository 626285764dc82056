/*
 * Builds three context menus on demand (video panel, audio stream list and tray) and refreshes
 * their check and enable states each time one opens. Each nested class hooks its strip's Opening
 * event in its constructor; the handler calls Create, which fills the strip once and wires item
 * clicks to MainForm handlers, then sets states from the current mode, recording and audio
 * settings. Many items share one MainForm click handler and carry an enum in Tag (command, aspect
 * ratio or PIP mode) that tells the handler which action was picked. Create must run before any
 * field is read, so every handler calls it first.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using MinoBex;
using ElmeVex.Actions;
using BaseTypes;
using ElmeVex.bc;
using ElmeVex.VideoPanels;
using ProgDvbNet.DynamicsTables;
using DaldeRix.Skins;


namespace ElmeVex
{
    partial class MainFormMenus
    {
        //=============================================================================================
        //								Show video panel context MENU
        //=============================================================================================
        class VideoPanelPopupMenu : Base
        {
            /// <summary>
            /// All item fields stay null until Create runs, so anything that touches them must go
            /// through Create or the Opening handler first.
            /// </summary>
            SkinToolStripMenuItem normalScreenToolStripMenuItem;
            SkinToolStripMenuItem fullscreenToolStripMenuItem;
            SkinToolStripMenuItem tVWindowToolStripMenuItem;
            SkinToolStripSeparator toolStripMenuItem13;
            SkinToolStripMenuItem audioToolStripMenuItem;
            SkinToolStripMenuItem subtitlesToolStripMenuItem;
            SkinToolStripMenuItem ratioToolStripMenuItem;
            SkinToolStripMenuItem zoomToolStripMenuItem;
            SkinToolStripMenuItem visualizationVideoToolStripMenuItem;
            SkinToolStripMenuItem SubChannelsToolStripMenuItem;
            SkinToolStripSeparator skinToolStripSeparator4;
            SkinToolStripMenuItem Zoom100skinToolStripMenuItem1;
            SkinToolStripMenuItem stayOnTopToolStripMenuItem;
            SkinToolStripSeparator toolStripMenuItem3;
            SkinToolStripMenuItem closeToolStripMenuItem;
            SkinToolStripSeparator skinToolStripSeparator5;
            SkinToolStripMenuItem skinToolStripMenuItem1;
            SkinToolStripSeparator toolStripMenuItem26;
            SkinToolStripMenuItem AgcInVidepPanelContextToolStripMenuItem;
            SkinToolStripMenuItem ContextUpdateAudioListToolStripMenuItem;
            SkinToolStripSeparator toolStripMenuItem27;
            SkinToolStripMenuItem disabledSubtitlesToolStripMenuItem;
            SkinToolStripMenuItem updateSubtitlesListToolStripMenuItem;
            SkinToolStripMenuItem Ratio_AutoToolStripMenuItem;
            SkinToolStripMenuItem Ratio_4_3_toolStripMenuItem25;
            SkinToolStripMenuItem Ratio_16_9_toolStripMenuItem26;
            SkinToolStripMenuItem Ratio_Free_ToolStripMenuItem;
            SkinToolStripMenuItem zoomInToolStripMenuItem;
            SkinToolStripMenuItem zoomOutToolStripMenuItem;
            SkinToolStripMenuItem VisualizationVideoDisabledToolStripMenuItem;
            SkinToolStripMenuItem MultiChannelToolStripMenuItem;
            SkinToolStripMenuItem TableToolStripMenuItem13;
            SkinToolStripMenuItem iconsToolStripMenuItem;
            SkinToolStripMenuItem pipToolStripMenuItem;

            /// <summary>
            /// Only the Opening hook is set up here; the items themselves are built lazily by
            /// Create on the first open.
            /// </summary>
            internal VideoPanelPopupMenu()
            {
                m_MainForm.VideoPanelPopupMenu.Opening += new CancelEventHandler(VideoPanelPopupMenu_Opening);

                // ComponentResourceManager keyed to the MainForm type, stored in the inherited
                // resources field.
                resources = new ComponentResourceManager(typeof(MainForm));
            } 

            protected override object GetListObject() 
            {
                return m_MainForm.VideoPanelPopupMenu;
            }

            internal override string GetMenuAlias()
            {
                // The caption keys below follow "MF_" + this alias + "_" + caption, e.g.
                // "MF_VieoPanelContext_Zoom", so the alias must stay as written to match them.
                return "VieoPanelContext";
            }

            internal override void Create()
            {
                // A count of one or less is read as not yet built, so a single item already in the
                // strip does not block creation; after the AddRange below the strip holds many
                // top-level items and later calls return at once.
                if (m_MainForm.VideoPanelPopupMenu.Items.Count > 1) return; 

                normalScreenToolStripMenuItem = CreateItem("normalScreenToolStripMenuItem", "MF_VieoPanelContext_Normal screen");
                fullscreenToolStripMenuItem = CreateItem("fullscreenToolStripMenuItem", "MF_VieoPanelContext_Full screen");
                tVWindowToolStripMenuItem = CreateItem("tVWindowToolStripMenuItem", "MF_VieoPanelContext_TV Window");
                toolStripMenuItem13 = CreateSeparator();
                audioToolStripMenuItem = CreateItem("audioToolStripMenuItem", "MF_VieoPanelContext_Audio");
                subtitlesToolStripMenuItem = CreateItem("subtitlesToolStripMenuItem", "MF_VieoPanelContext_Subtitles");
                ratioToolStripMenuItem = CreateItem("ratioToolStripMenuItem", "MF_VieoPanelContext_Aspect Ratio");
                zoomToolStripMenuItem = CreateItem("zoomToolStripMenuItem", "MF_VieoPanelContext_Zoom");
                visualizationVideoToolStripMenuItem = CreateItem("visualizationVideoToolStripMenuItem", "MF_VieoPanelContext_Visualization");
                // This item is created with an empty name; InitSubChannelsMenuItem fills it on
                // every open.
                SubChannelsToolStripMenuItem = CreateItem("", "MF_VieoPanelContext_SubChannels");
                skinToolStripSeparator4 = CreateSeparator();
                Zoom100skinToolStripMenuItem1 = CreateItem("Zoom100skinToolStripMenuItem1", "MF_VieoPanelContext_Zoom 100%");
                stayOnTopToolStripMenuItem = CreateItem("stayOnTopToolStripMenuItem", "MF_VieoPanelContext_Stay on top");
                toolStripMenuItem3 = CreateSeparator();
                closeToolStripMenuItem = CreateItem("closeToolStripMenuItem", "MF_VieoPanelContext_Close video window");
                skinToolStripSeparator5 = CreateSeparator();
                skinToolStripMenuItem1 = CreateItem("skinToolStripMenuItem1", "MF_VieoPanelContext_Exit");
                toolStripMenuItem26 = CreateSeparator();
                AgcInVidepPanelContextToolStripMenuItem = CreateItem("AgcInVidepPanelContextToolStripMenuItem", "MF_VieoPanelContext_Audio_Automatic gain control");
                ContextUpdateAudioListToolStripMenuItem = CreateItem("ContextUpdateAudioListToolStripMenuItem", "MF_VieoPanelContext_Audio_Update list");
                toolStripMenuItem27 = CreateSeparator();
                disabledSubtitlesToolStripMenuItem = CreateItem("disabledSubtitlesToolStripMenuItem", "MF_VieoPanelContext_Subtitles_Disabled");
                updateSubtitlesListToolStripMenuItem = CreateItem("updateSubtitlesListToolStripMenuItem", "MF_VieoPanelContext_Subtitles_Update list");
                Ratio_AutoToolStripMenuItem = CreateItem("Ratio_AutoToolStripMenuItem", "MF_VieoPanelContext_Aspect Ratio_Auto");
                Ratio_4_3_toolStripMenuItem25 = CreateItem("Ratio_4_3_toolStripMenuItem25", "MF_VieoPanelContext_Aspect Ratio_4:3");
                Ratio_16_9_toolStripMenuItem26 = CreateItem("Ratio_16_9_toolStripMenuItem26", "MF_VieoPanelContext_Aspect Ratio_16:9");
                Ratio_Free_ToolStripMenuItem = CreateItem("Ratio_Free_ToolStripMenuItem", "MF_VieoPanelContext_Aspect Ratio_Free");
                zoomInToolStripMenuItem = CreateItem("zoomInToolStripMenuItem", "MF_VieoPanelContext_Zoom_Zoom In");
                zoomOutToolStripMenuItem = CreateItem("zoomOutToolStripMenuItem", "MF_VieoPanelContext_Zoom_Zoom Out");
                VisualizationVideoDisabledToolStripMenuItem = CreateItem("VisualizationVideoDisabledToolStripMenuItem", "MF_VieoPanelContext_Visualization_Disabled");
                // The four multi-channel items use the MultiVideoWindowControl key prefix instead
                // of this menu's alias.
                MultiChannelToolStripMenuItem = CreateItem("MultiChannelToolStripMenuItem", "MF_MultiVideoWindowControl_MultiChannelLayout");
                TableToolStripMenuItem13 = CreateItem("TableToolStripMenuItem13", "MF_MultiVideoWindowControl_Table");
                iconsToolStripMenuItem = CreateItem("iconsToolStripMenuItem", "MF_MultiVideoWindowControl_Icons");
                pipToolStripMenuItem = CreateItem("pipToolStripMenuItem", "MF_MultiVideoWindowControl_PIP");

                // The three layout items share one handler; the EPipMode in each Tag is how the
                // handler tells which layout was picked.
                TableToolStripMenuItem13.Click += m_MainForm.TableToolStripMenuItem13_Click;
                TableToolStripMenuItem13.Tag = EPipMode.Table;
                iconsToolStripMenuItem.Click += m_MainForm.TableToolStripMenuItem13_Click;
                iconsToolStripMenuItem.Tag = EPipMode.Icons;
                pipToolStripMenuItem.Click += m_MainForm.TableToolStripMenuItem13_Click;
                pipToolStripMenuItem.Tag = EPipMode.PIP;
                // Check marks for the layout items are set on DropDownOpening, so they reflect
                // Manager._m.PipMode each time the sub-menu is shown.
                MultiChannelToolStripMenuItem.DropDownOpening += MultiChannelToolStripMenuItem_Opening;

                // Normal, full screen, TV window and Exit all go to NavigationButtomsClick; the
                // ECommandStrings value in Tag selects the command, so Tag must be set for the
                // click to mean anything.
                normalScreenToolStripMenuItem.Tag = ECommandStrings.Normal;
                normalScreenToolStripMenuItem.Click += m_MainForm.NavigationButtomsClick;

                fullscreenToolStripMenuItem.Tag = ECommandStrings.FullScreen;
                fullscreenToolStripMenuItem.Click += m_MainForm.NavigationButtomsClick;

                tVWindowToolStripMenuItem.Tag = ECommandStrings.WindowMode;
                tVWindowToolStripMenuItem.Click += m_MainForm.NavigationButtomsClick;
                
                // Ratio checks are set when the sub-menu opens rather than in the main Opening
                // handler, since they need a look-up on the current graph's video window.
                ratioToolStripMenuItem.DropDownOpened += new EventHandler(ratioToolStripMenuItem_DropDownOpened);

                Zoom100skinToolStripMenuItem1.Click += m_MainForm.Zoom100skinToolStripMenuItem1_Click;

                stayOnTopToolStripMenuItem.Click += m_MainForm.stayOnTopToolStripMenuItem1_Click;

                closeToolStripMenuItem.Click += m_MainForm.closeToolStripMenuItem_Click;

                skinToolStripMenuItem1.Tag = ECommandStrings.Exit;
                skinToolStripMenuItem1.Click += m_MainForm.NavigationButtomsClick;

                AgcInVidepPanelContextToolStripMenuItem.Click += m_MainForm.aGCToolStripMenuItem_Click;
                
                // Update list under Audio and under Subtitles both call
                // UpdateChannelStreams_Click.
                ContextUpdateAudioListToolStripMenuItem.Click += m_MainForm.UpdateChannelStreams_Click;
                
                disabledSubtitlesToolStripMenuItem.Click += m_MainForm.disabledSubtitlesToolStripMenuItem_Click;

                updateSubtitlesListToolStripMenuItem.Click += m_MainForm.UpdateChannelStreams_Click;

                // Each ratio item carries its ERatio in Tag; the shared handler below reads it,
                // and the same four values are compared in ratioToolStripMenuItem_DropDownOpened.
                Ratio_AutoToolStripMenuItem.Tag = ERatio.Auto;
                Ratio_4_3_toolStripMenuItem25.Tag = ERatio._4_3;
                Ratio_16_9_toolStripMenuItem26.Tag = ERatio._16_9;
                Ratio_Free_ToolStripMenuItem.Tag = ERatio.Free;

                Ratio_AutoToolStripMenuItem.Click += m_MainForm.Ratio_AutoToolStripMenuItem_Click;
                Ratio_4_3_toolStripMenuItem25.Click += m_MainForm.Ratio_AutoToolStripMenuItem_Click;
                Ratio_16_9_toolStripMenuItem26.Click += m_MainForm.Ratio_AutoToolStripMenuItem_Click;
                Ratio_Free_ToolStripMenuItem.Click += m_MainForm.Ratio_AutoToolStripMenuItem_Click;

                zoomInToolStripMenuItem.Click += m_MainForm.zoomInToolStripMenuItem_Click;
                zoomOutToolStripMenuItem.Click += m_MainForm.zoomOutToolStripMenuItem_Click;

                VisualizationVideoDisabledToolStripMenuItem.Click += m_MainForm.VisualizationDisabledToolStripMenuItem_Click;

                // Top-level order is set here, not by creation order: MultiChannel sits after
                // skinToolStripSeparator4 and before Zoom 100%.
                m_MainForm.VideoPanelPopupMenu.Items.AddRange(
                    new System.Windows.Forms.ToolStripItem[] {
                    normalScreenToolStripMenuItem,
                    fullscreenToolStripMenuItem,
                    tVWindowToolStripMenuItem,
                    toolStripMenuItem13,
                    audioToolStripMenuItem,
                    subtitlesToolStripMenuItem,
                    ratioToolStripMenuItem,
                    zoomToolStripMenuItem,
                    visualizationVideoToolStripMenuItem,
                    SubChannelsToolStripMenuItem,
                    skinToolStripSeparator4,
                    MultiChannelToolStripMenuItem,
                    Zoom100skinToolStripMenuItem1,
                    stayOnTopToolStripMenuItem,
                    toolStripMenuItem3,
                    closeToolStripMenuItem,
                    skinToolStripSeparator5,
                    skinToolStripMenuItem1});

                // Each AddSubItems call passes the same VideoPanelDefaultItemToolStripMenuItem;
                // once every call is done it is removed from the top-level strip.
                AddSubItems(MultiChannelToolStripMenuItem, new ToolStripItem[] { 
                    pipToolStripMenuItem, 
                    TableToolStripMenuItem13,
                    iconsToolStripMenuItem },    m_MainForm.VideoPanelDefaultItemToolStripMenuItem);

                // The separator goes first in the Audio drop-down; UpdateAudioLanguagePopupMenu
                // fills this same collection on each open.
                AddSubItems(audioToolStripMenuItem, new ToolStripItem[] { 
                    toolStripMenuItem26,
                    AgcInVidepPanelContextToolStripMenuItem, 
                    ContextUpdateAudioListToolStripMenuItem },     m_MainForm.VideoPanelDefaultItemToolStripMenuItem);
                
                AddSubItems(subtitlesToolStripMenuItem, new ToolStripItem[] { 
                    toolStripMenuItem27,
                    disabledSubtitlesToolStripMenuItem, 
                    updateSubtitlesListToolStripMenuItem },    m_MainForm.VideoPanelDefaultItemToolStripMenuItem);

                AddSubItems(ratioToolStripMenuItem, new ToolStripItem[] { 
                    Ratio_AutoToolStripMenuItem, 
                    Ratio_4_3_toolStripMenuItem25,
                    Ratio_16_9_toolStripMenuItem26,
                    Ratio_Free_ToolStripMenuItem },            m_MainForm.VideoPanelDefaultItemToolStripMenuItem);

                AddSubItems(zoomToolStripMenuItem, new ToolStripItem[] { 
                    zoomInToolStripMenuItem, 
                    zoomOutToolStripMenuItem },                m_MainForm.VideoPanelDefaultItemToolStripMenuItem);

                AddSubItems(visualizationVideoToolStripMenuItem, new ToolStripItem[] { 
                    VisualizationVideoDisabledToolStripMenuItem },  m_MainForm.VideoPanelDefaultItemToolStripMenuItem);                

                // The Visualization drop-down is filled again on every DropDownOpening by
                // InitVisualizationMenuItem, which also receives the Disabled item and its click
                // handler.
                visualizationVideoToolStripMenuItem.DropDownOpening += new EventHandler(visualizationVideoToolStripMenuItem_DropDownOpening);

                // Runs after all AddSubItems calls, so the default item is no longer a top-level
                // entry of the context menu.
                m_MainForm.VideoPanelPopupMenu.Items.Remove(m_MainForm.VideoPanelDefaultItemToolStripMenuItem);
            }

            /// <summary>
            /// Create is called first so every field is set before the state updates below; on
            /// later opens it returns at once.
            /// </summary>
            void VideoPanelPopupMenu_Opening(object sender, CancelEventArgs e)
            {
                Create();

                // WinForms may cancel Opening for a strip that had no items when the event was
                // raised; clearing Cancel lets the menu just built here open.
                e.Cancel = false;

                // At most one of the three mode items is checked; if Mode matches none of them,
                // none is checked.
                tVWindowToolStripMenuItem.Checked = (m_MainForm.m_Helper.m_MFConfig.Mode == EMainFormMode.TVWindow);
                fullscreenToolStripMenuItem.Checked = (m_MainForm.m_Helper.m_MFConfig.Mode == EMainFormMode.FullScreen);
                normalScreenToolStripMenuItem.Checked = (m_MainForm.m_Helper.m_MFConfig.Mode == EMainFormMode.Normal);
                stayOnTopToolStripMenuItem.Checked = m_MainForm.TopMost;

                // Zoom 100% can be clicked only in TV window mode, but its check mark shows
                // bZoom100Mode in every mode.
                Zoom100skinToolStripMenuItem1.Enabled = (m_MainForm.m_Helper.m_MFConfig.Mode == EMainFormMode.TVWindow);
                Zoom100skinToolStripMenuItem1.Checked = m_MainForm.m_Helper.m_MFConfig.bZoom100Mode;

                // Closing the video window is blocked while the current graph is recording.
                closeToolStripMenuItem.Enabled = !Manager._m.GetCurrrentGraph().Record.IsRecording();

                // Settings are read once and used for both the AGC item and the Visualization
                // item.
                MinoBex.AudioProcessor.Settings ats = MinoBex.AudioProcessor.Settings.Get();

                // AGC can be toggled only when bIsPressent is set; its check mark shows
                // bAgcEnabled either way.
                AgcInVidepPanelContextToolStripMenuItem.Enabled = (ats.bIsPressent);
                AgcInVidepPanelContextToolStripMenuItem.Checked = (ats.bAgcEnabled);
                
                // The false and true arguments tell UpdateAudioLanguagePopupMenu whether it is
                // filling the audio list or the subtitle list.
                m_MainForm.UpdateAudioLanguagePopupMenu(audioToolStripMenuItem.DropDownItems, false);                

                m_MainForm.UpdateAudioLanguagePopupMenu(subtitlesToolStripMenuItem.DropDownItems, true);
                
                disabledSubtitlesToolStripMenuItem.Checked = !COSD.IsSubtitleEnabled();

                // Must follow the subtitle update above: Subtitles is enabled only when its
                // drop-down holds more than two entries, so with exactly two it is greyed out.
                subtitlesToolStripMenuItem.Enabled = (subtitlesToolStripMenuItem.DropDownItems.Count > 2);

                // Visualization follows the same bIsPressent flag as AGC.
                visualizationVideoToolStripMenuItem.Enabled = ats.bIsPressent;

                m_MainForm.m_Helper.InitSubChannelsMenuItem(SubChannelsToolStripMenuItem);
            }

            void ratioToolStripMenuItem_DropDownOpened(object sender, EventArgs e)
            {
                // With no video window the ratio counts as Auto; otherwise the window's own ratio
                // is used.
                ERatio Ratio = (m_MainForm.m_Helper.ActionList_GetCurrentGraph().GetVideoWindow() == null) ? ERatio.Auto : m_MainForm.m_Helper.ActionList_GetCurrentGraph().GetVideoWindow().GetRatio();

                // At most one ratio item ends up checked, the one whose Tag value equals Ratio.
                Ratio_AutoToolStripMenuItem.Checked = (Ratio == ERatio.Auto);
                Ratio_4_3_toolStripMenuItem25.Checked = (Ratio == ERatio._4_3);
                Ratio_16_9_toolStripMenuItem26.Checked = (Ratio == ERatio._16_9);
                Ratio_Free_ToolStripMenuItem.Checked = (Ratio == ERatio.Free);
            }

            /// <summary>
            /// Leaves the visualization entries to InitVisualizationMenuItem, which gets the
            /// Disabled item and its click handler to wire.
            /// </summary>
            void visualizationVideoToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
            {
                m_MainForm.m_Helper.InitVisualizationMenuItem(visualizationVideoToolStripMenuItem, VisualizationVideoDisabledToolStripMenuItem, m_MainForm.VisualizationDisabledToolStripMenuItem_Click);
            }

            /// <summary>
            /// Exactly one layout item is checked when PipMode is Icons, Table or PIP; any other
            /// mode leaves all three unchecked.
            /// </summary>
            void MultiChannelToolStripMenuItem_Opening(object sender, EventArgs e)
            {
                iconsToolStripMenuItem.Checked = Manager._m.PipMode == EPipMode.Icons;
                TableToolStripMenuItem13.Checked = Manager._m.PipMode == EPipMode.Table;
                pipToolStripMenuItem.Checked = Manager._m.PipMode == EPipMode.PIP;
            }
        };

        //=============================================================================================
        //								Audio streams context menu
        //=============================================================================================
        class AudioStreamsContextMenu : Base
        {
            SkinToolStripSeparator toolStripMenuItem25;
            SkinToolStripMenuItem AgcToolStripMenuItem;
            SkinToolStripMenuItem updateAudioListToolStripMenuItem;
            /// <summary>
            /// A flag is used instead of an item count because this strip's Items collection is
            /// also filled by UpdateAudioLanguagePopupMenu, so its count cannot show whether Create
            /// has run.
            /// </summary>
            bool bCreated = false;

            internal AudioStreamsContextMenu()
            {
                m_MainForm.AudioStreamsContextMenuStrip1.Opening += new CancelEventHandler(AudioStreamsContextMenuStrip1_Opening);

                resources = new ComponentResourceManager(typeof(MainForm));
            }

            protected override object GetListObject()
            {
                return m_MainForm.AudioStreamsContextMenuStrip1;
            }

            internal override string GetMenuAlias()
            {
                // Matches the "MF_AudioListContext_" prefix of the caption keys in Create.
                return "AudioListContext";
            }

            internal override void Create()
            {
                if (bCreated) return;
                bCreated = true;

                // Only the separator, AGC and Update list are fixed items here; the stream entries
                // come from UpdateAudioLanguagePopupMenu on each open.
                toolStripMenuItem25 = CreateSeparator();
                AgcToolStripMenuItem = CreateItem("AgcToolStripMenuItem", "MF_AudioListContext_Automatic gain control");
                updateAudioListToolStripMenuItem = CreateItem("updateAudioListToolStripMenuItem", "MF_AudioListContext_Update list");

                AgcToolStripMenuItem.Click += m_MainForm.aGCToolStripMenuItem_Click;
                updateAudioListToolStripMenuItem.Click += m_MainForm.UpdateChannelStreams_Click;

                m_MainForm.AudioStreamsContextMenuStrip1.Items.AddRange(
                    new System.Windows.Forms.ToolStripItem[] {
                    toolStripMenuItem25,
                    AgcToolStripMenuItem,
                    updateAudioListToolStripMenuItem});
            }

            /// <summary>
            /// Create runs first so the AGC item exists before its state is set.
            /// </summary>
            void AudioStreamsContextMenuStrip1_Opening(object sender, CancelEventArgs e)
            {
                Create();

                // As in the video menu, clears any Cancel preset on a strip that had no items when
                // Opening was raised.
                e.Cancel = false;

                // Fills the strip's top-level Items directly (false selects audio) rather than a
                // drop-down, so streams sit in the same list as the fixed items.
                m_MainForm.UpdateAudioLanguagePopupMenu(m_MainForm.AudioStreamsContextMenuStrip1.Items, false);

                MinoBex.AudioProcessor.Settings ats = MinoBex.AudioProcessor.Settings.Get();

                // AGC is clickable only when bIsPressent is set; the check mark shows bAgcEnabled.
                AgcToolStripMenuItem.Enabled = ats.bIsPressent;
                AgcToolStripMenuItem.Checked = ats.bAgcEnabled;
            }
        }

        //=============================================================================================
        //								Tray context menu
        //=============================================================================================
        class TrayContextMenu : Base
        {
            SkinToolStripMenuItem restoreToolStripMenuItem;
            SkinToolStripSeparator toolStripMenuItem20;
            SkinToolStripMenuItem startRecordToolStripMenuItem1;
            SkinToolStripMenuItem stopRecordToolStripMenuItem1;
            SkinToolStripSeparator toolStripMenuItem21;
            SkinToolStripMenuItem muteToolStripMenuItem;
            SkinToolStripSeparator toolStripMenuItem22;
            SkinToolStripMenuItem exitToolStripMenuItem1;

            internal TrayContextMenu()
            {
                m_MainForm.TrayContextMenuStrip1.Opening += new CancelEventHandler(TrayContextMenuStrip1_Opening);

                resources = new ComponentResourceManager(typeof(MainForm));
            }

            protected override object GetListObject()
            {
                return m_MainForm.TrayContextMenuStrip1;
            }

            internal override string GetMenuAlias()
            {
                // Matches the "MF_Tray_" prefix of the caption keys in Create.
                return "Tray";
            }

            internal override void Create()
            {
                // Any item in the strip counts as built, so Create fills an empty strip only once.
                if (m_MainForm.TrayContextMenuStrip1.Items.Count > 0) return;

                restoreToolStripMenuItem = CreateItem("restoreToolStripMenuItem", "MF_Tray_Restore");
                toolStripMenuItem20 = CreateSeparator();
                startRecordToolStripMenuItem1 = CreateItem("startRecordToolStripMenuItem1", "MF_Tray_Start record");
                stopRecordToolStripMenuItem1 = CreateItem("stopRecordToolStripMenuItem1", "MF_Tray_Stop record");
                toolStripMenuItem21 = CreateSeparator();
                muteToolStripMenuItem = CreateItem("muteToolStripMenuItem", "MF_Tray_Mute");
                toolStripMenuItem22 = CreateSeparator();
                exitToolStripMenuItem1 = CreateItem("exitToolStripMenuItem1", "MF_Tray_Exit");

                restoreToolStripMenuItem.Click += m_MainForm.restoreToolStripMenuItem_Click;

                // Start record, Stop record, Mute and Exit all go to NavigationButtomsClick with
                // their ECommandStrings in Tag; Restore has its own handler.
                startRecordToolStripMenuItem1.Tag = ECommandStrings.StartRecord;
                startRecordToolStripMenuItem1.Click += m_MainForm.NavigationButtomsClick;
                stopRecordToolStripMenuItem1.Tag = ECommandStrings.StopRecord;
                stopRecordToolStripMenuItem1.Click += m_MainForm.NavigationButtomsClick;

                muteToolStripMenuItem.Tag = ECommandStrings.Mute;
                muteToolStripMenuItem.Click += m_MainForm.NavigationButtomsClick;

                exitToolStripMenuItem1.Tag = ECommandStrings.Exit;
                exitToolStripMenuItem1.Click += m_MainForm.NavigationButtomsClick;

                m_MainForm.TrayContextMenuStrip1.Items.AddRange(
                    new System.Windows.Forms.ToolStripItem[] {
                    restoreToolStripMenuItem,
                    toolStripMenuItem20,
                    startRecordToolStripMenuItem1,
                    stopRecordToolStripMenuItem1,
                    toolStripMenuItem21,
                    muteToolStripMenuItem,
                    toolStripMenuItem22,
                    exitToolStripMenuItem1});

                // Read once at creation: when DisableOSD is set, both record items and the
                // separator after them are hidden for the life of the menu, while Opening still
                // updates their Enabled state.
                if (Customization._m.GetFlag(Customization.EFlags.DisableOSD, false))
                {
                    startRecordToolStripMenuItem1.Visible = false;
                    stopRecordToolStripMenuItem1.Visible = false;
                    toolStripMenuItem21.Visible = false;
                }
            }

            /// <summary>
            /// Create is called first so all eight fields exist before their states are set.
            /// </summary>
            void TrayContextMenuStrip1_Opening(object sender, CancelEventArgs e)
            {
                Create();
                // Clears any Cancel preset on a strip that had no items when Opening was raised,
                // so the first open is not dropped.
                e.Cancel = false;

                // A null current channel means there is nothing to record; it is checked in the
                // Start record condition below.
                BaseTypes.Channel ch = Engine.GetCurrentChannel();

                // Restore is offered only while the main form is hidden.
                restoreToolStripMenuItem.Enabled = !m_MainForm.Visible;

                // Start record needs all four conditions: a valid graph, no recording in progress,
                // IsFile false and a current channel; e.g. a valid graph with no channel leaves it
                // disabled.
                startRecordToolStripMenuItem1.Enabled = !Manager._m.GetCurrrentGraph().IsInvalid() && !Manager._m.GetCurrrentGraph().Record.IsRecording() && !HybridTimeShift._m.IsFile && ch != null;

                // Stop record is enabled only for a valid graph that is recording, so exactly one
                // of Start and Stop is enabled when there is a channel and IsFile is false.
                stopRecordToolStripMenuItem1.Enabled = !Manager._m.GetCurrrentGraph().IsInvalid() && Manager._m.GetCurrrentGraph().Record.IsRecording();

                // Mute is enabled exactly when the main form's mute button is.
                muteToolStripMenuItem.Enabled = m_MainForm.MuteButton.Enabled;

                int volume = 0;
                bool bMute = false;
                // The check mark is updated only when GetVolume2 returns true; otherwise it keeps
                // the state from the last open.
                if (AV.GetVolume2(ref volume, ref bMute))
                {
                    muteToolStripMenuItem.Checked = bMute;
                }
            }


        };
    }
}
