/*
 * Builds and refreshes the main window's Service, Plugins, Settings and Help drop-down menus. Each
 * menu class fills its drop-down lazily in Create, guarded by an empty-items check, and calls
 * Create again from its DropDownOpening handler before adjusting Enabled, Visible, Checked and
 * Text from the current graph, channel, toolbar buttons and customization flags. The Service menu
 * also rebuilds a clip-record submenu from EPG events or fixed durations on every opening.
 * ProvidersOptionsMenus replaces the single device-options item of the Settings menu with one item
 * per provider, re-inserted at the same position each time the menu opens. Shortcuts holds the key
 * combinations assigned to items here and registered in m_Key2Menu.
 */
using DaldeRix.Skins;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
namespace ElmeVex
{
    internal partial class MainFormMenus
    {
        partial class ServiceMenu : Base  
        {
            /// <summary>
            /// Populates the Service drop-down once: creates the items, attaches click handlers and
            /// adds them in display order. Enabled states and the clip submenu are set later, in
            /// serviceToolStripMenuItem_DropDownOpening.
            /// </summary>
            internal override void Create()
            {
                // The drop-down stays empty until this method fills it, so a non-empty list means
                // the items already exist; this makes the call from every DropDownOpening cheap
                // and stops the items from being added twice.
                if (m_MainForm.serviceToolStripMenuItem.DropDownItems.Count != 0)
                {
                    return;
                }
                // CreateItem takes the item name and a text key of the same form as the keys
                // passed to Loc.GetWFMenuString.
                startRecordToolStripMenuItem = CreateItem("startRecordToolStripMenuItem", "MF_MM_Service_Start recording");
                stopRecordToolStripMenuItem = CreateItem("stopRecordToolStripMenuItem", "MF_MM_Service_Stop recording");
                ClipRecordToolStripMenuItem = CreateItem("ClipRecordToolStripMenuItem", "MF_MM_Service_Clip params");
                cancelRecordToolStripMenuItem = CreateItem("cancelRecordToolStripMenuItem", "MF_MM_Service_Cancel recording");
                toolStripMenuItem23 = CreateSeparator();
                ePGToolStripMenuItem = CreateItem("ePGToolStripMenuItem", "MF_MM_Service_EPG");
                UpdateEpgBAseToolStripMenuItem = CreateItem("UpdateEpgBAseToolStripMenuItem", "MF_MM_Service_Update EPG Base");
                schedulerToolStripMenuItem = CreateItem("schedulerToolStripMenuItem", "MF_MM_Service_Scheduler");
                teletextToolStripMenuItem = CreateItem("teletextToolStripMenuItem", "MF_MM_Service_Teletext");
                vodToolStripMenuItem = CreateItem("VodToolStripMenuItem", "VodPanel");
                subtitleToolStripMenuItem = CreateItem("subtitleToolStripMenuItem", "MF_MM_Service_Subtitles");
                toolStripMenuItemBeforModuleList = CreateSeparator();


                // Start, stop, cancel and subtitle all share the NavigationButtomsClick handler,
                // so the Actions.ECommandStrings value in Tag is the only thing that differs
                // between them.
                startRecordToolStripMenuItem.Tag = Actions.ECommandStrings.StartRecord;
                startRecordToolStripMenuItem.Click += new System.EventHandler(m_MainForm.NavigationButtomsClick);
                // No Tag is set on the clip item itself; the child items built in
                // UpdateClipRecordItems carry a DateTime Tag and use the same
                // ClipParamsMenuItem_Click handler.
                ClipRecordToolStripMenuItem.Click += new System.EventHandler(m_MainForm.ClipParamsMenuItem_Click);
                stopRecordToolStripMenuItem.Tag = Actions.ECommandStrings.StopRecord;
                stopRecordToolStripMenuItem.Click += new System.EventHandler(m_MainForm.NavigationButtomsClick); ;
                cancelRecordToolStripMenuItem.Tag = Actions.ECommandStrings.CancelRecord;
                cancelRecordToolStripMenuItem.Click += new System.EventHandler(m_MainForm.NavigationButtomsClick);
                
                ePGToolStripMenuItem.Click += new System.EventHandler(m_MainForm.ToolButtonEpg_Click);
                UpdateEpgBAseToolStripMenuItem.Click += new System.EventHandler(m_MainForm.UpdateEpgBAseToolStripMenuItem_Click);
                schedulerToolStripMenuItem.Click += new System.EventHandler(m_MainForm.schedulerToolStripMenuItem_Click);
                teletextToolStripMenuItem.Click += new System.EventHandler(m_MainForm.ToolButtonTeletext_Click);
                vodToolStripMenuItem.Click += new System.EventHandler(m_MainForm.VodToolButton_Click);
                subtitleToolStripMenuItem.Tag = Actions.ECommandStrings.SubtitleOnOff;
                subtitleToolStripMenuItem.Click += new System.EventHandler(m_MainForm.NavigationButtomsClick);

                // The order in this array is the display order, so the clip item shows between
                // start and stop even though it was created after stop.
                m_MainForm.serviceToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			startRecordToolStripMenuItem,ClipRecordToolStripMenuItem, stopRecordToolStripMenuItem, cancelRecordToolStripMenuItem,
			toolStripMenuItem23, ePGToolStripMenuItem, UpdateEpgBAseToolStripMenuItem, schedulerToolStripMenuItem,
			teletextToolStripMenuItem, subtitleToolStripMenuItem,
			toolStripMenuItemBeforModuleList});
            }
            /// <summary>
            /// Runs before the Service drop-down is shown: ensures the items exist, then syncs
            /// their states with the current graph, channel and toolbar buttons, and finally lets
            /// m_Helper update the module list in the same drop-down.
            /// </summary>
            private void serviceToolStripMenuItem_DropDownOpening(System.Object sender, System.EventArgs e)
            {
                Create();
                var ch = MinoBex.Engine.GetCurrentChannel();
                var playb = ElmeVex.VideoPanels.Manager._m.GetCurrrentGraph().GetChannelStatus() != null;
                var graph = ElmeVex.VideoPanels.Manager._m.GetCurrrentGraph();
                // is_rec is false for an invalid graph, so Record is only queried on a valid
                // graph; stop and cancel are enabled only while it is true.
                var is_rec = !graph.IsInvalid() && graph.Record.IsRecording();
                // Start is enabled only when all four hold: the graph is valid, it is not
                // recording, GetChannelStatus returned non-null and a current channel exists.
                startRecordToolStripMenuItem.Enabled = !graph.IsInvalid() && !graph.Record.IsRecording() && playb && ch != null;
                stopRecordToolStripMenuItem.Enabled = is_rec;
                cancelRecordToolStripMenuItem.Enabled = is_rec;
                // The clip submenu depends on the same recording and channel-status values, so
                // they are passed in rather than queried again.
                UpdateClipRecordItems(graph, is_rec, playb);
                // Teletext, subtitle and EPG items copy Enabled (and subtitle also Checked) from
                // the matching toolbar buttons, so menu and toolbar agree at the moment the menu
                // opens.
                teletextToolStripMenuItem.Enabled = m_MainForm.ToolButtonTeletext.Enabled;
                subtitleToolStripMenuItem.Enabled = m_MainForm.ToolButtonSubtitle.Enabled;
                subtitleToolStripMenuItem.Checked = m_MainForm.ToolButtonSubtitle.Checked;

                ePGToolStripMenuItem.Enabled = m_MainForm.ToolButtonEpg.Enabled;
                // Teletext is hidden rather than disabled when IsNotOnlyNetMode returns false.
                teletextToolStripMenuItem.Visible = m_MainForm.IsNotOnlyNetMode();
                m_MainForm.m_Helper.UpdateModuleList(m_MainForm.serviceToolStripMenuItem);
            }
            /// <summary>
            /// Rebuilds the clip submenu and sets the parent item's text and Enabled state. There
            /// are three cases: invalid graph or no channel status disables it; while recording it
            /// becomes "Clip params" with no children; otherwise it lists upcoming EPG events, or
            /// fixed durations when there are none.
            /// </summary>
            void UpdateClipRecordItems(MinoBex.CGraph graph,bool is_recording,bool is_current_not_playback)
            {
                // The children are cleared on every opening, so each case starts from an empty
                // submenu and the recording case ends with none.
                ClipRecordToolStripMenuItem.DropDownItems.Clear();
                if (graph.IsInvalid() || !is_current_not_playback)
                {
                    ClipRecordToolStripMenuItem.Text = Loc.GetWFMenuString("MF_MM_Service_Record Clip");

                    ClipRecordToolStripMenuItem.Enabled = false;
                    return;
                }
                if (is_recording)
                {
                    ClipRecordToolStripMenuItem.Text = Loc.GetWFMenuString("MF_MM_Service_Clip params");
                    ClipRecordToolStripMenuItem.Enabled = true;
                    return;
                }

                ClipRecordToolStripMenuItem.Text = Loc.GetWFMenuString("MF_MM_Service_Record Clip");

                ClipRecordToolStripMenuItem.Enabled = true;
                // Event items are used when GetEventsForClipRecoring returns any; the duration
                // list below is used only for an empty list.
                var list = EpgHelper.MainStorage.GetEventsForClipRecoring();

                if (list.Count > 0)
                {
                    // dt tracks the date of the previous item, starting from today's UTC date, so
                    // a separator goes in front of the first event and of each later event whose
                    // local start date differs from it.
                    var dt = DateTime.UtcNow.Date;
                    foreach (BaseTypes.EpgEvent ev in list)
                    {
                        // The text is caption and description in the storage's default language,
                        // cut to 80 characters on a word boundary with ellipses and stripped of
                        // technical characters.
                        var dtxt = ev.GetDefaultEpgText(EpgHelper.MainStorage.MainBaseDefaultLanguage);
                        String info = dtxt.Caption + " " + dtxt.Description;

                        info = MyStrings.LimitWithElipsesOnWordBoundary(info, 80);
                        info = MyStrings.ReplaceTechChars(info);

                        DateTime dt_st = ev.UtcTime.ToLocalTime();



                        // For example, an event starting at 21:05 local time that lasts 1 h 30 min
                        // shows as "21:05  (01:30) - " followed by the text; only the Hours and
                        // Minutes parts of Duration are used, so whole days are not shown.
                        string s = string.Format("{0:d2}:{1:d2}  ({2:d2}:{3:d2}) - {4}",
                            dt_st.Hour, dt_st.Minute,
                            ev.Duration.Hours,
                            ev.Duration.Minutes,
                          info);
                        SkinToolStripMenuItem item = new SkinToolStripMenuItem();
                        item.Text = s;
                        // The Tag is the event's UTC end time plus the scheduler's extra time
                        // option, a DateTime that ClipParamsMenuItem_Click receives through the
                        // clicked item.
                        item.Tag = ev.UtcEndTime + CMyOptions._m.m_SchedulerAdditionTime;
                        item.Click += new System.EventHandler(m_MainForm.ClipParamsMenuItem_Click);

                        if (dt != dt_st.Date)
                        {
                            dt = dt_st.Date;
                            ClipRecordToolStripMenuItem.DropDownItems.Add(new SkinToolStripSeparator());
                        }
                        ClipRecordToolStripMenuItem.DropDownItems.Add(item);
                        // The count includes separators, so the loop stops as soon as the submenu
                        // holds 11 entries of any kind, events and separators together.
                        if (ClipRecordToolStripMenuItem.DropDownItems.Count > 10)
                        {
                            break;
                        }
                    }
                }
                else
                {
                    // Fallback durations in minutes; each item's Tag is the UTC time that many
                    // minutes from now, so 30 gives UtcNow plus 30 minutes.
                    int[] mm = new int[] { 5,15,30,60,120};
                    foreach(int mins in mm)
                    {
                        SkinToolStripMenuItem item = new SkinToolStripMenuItem();
                        item.Text = string.Format(  "{0} {1}", 
                            mins,
                            Loc.GetString("Options_Record_Op_Minutes"));
                        item.Tag = DateTime.UtcNow + TimeSpan.FromMinutes(mins);
                        item.Click += new System.EventHandler(m_MainForm.ClipParamsMenuItem_Click);
                        ClipRecordToolStripMenuItem.DropDownItems.Add(item);
                        
                    }

                }
            }
        }
        /// <summary>
        /// The Plugins menu has no static items: Create does nothing, and every opening hands the
        /// drop-down to m_Helper to fill.
        /// </summary>
        class PluginsMenu : Base
        {
            internal PluginsMenu()
            {
                // The opening handler is attached in the constructor, so it is in place as soon as
                // the menu object exists.
                m_MainForm.pluginsToolStripMenuItem.DropDownOpening += new System.EventHandler(pluginsToolStripMenuItem_DropDownOpening);
                resources = m_MainFormResources;
            }
            protected override System.Object GetListObject()
            {
                return m_MainForm.pluginsToolStripMenuItem;
            }
            internal override string GetMenuAlias()
            {
                return "MM_Plugins";
            }
            internal override void Create()
            {
            }
            private void pluginsToolStripMenuItem_DropDownOpening(System.Object sender, System.EventArgs e)
            {
                m_MainForm.m_Helper.pluginsToolStripMenuItem_DropDownOpening(m_MainForm.pluginsToolStripMenuItem);
            }
        }
        /// <summary>
        /// The Settings menu holds TV sources, device options, CAM interface and options items. On
        /// each opening the device-options entry is expanded per provider, and the options item is
        /// disabled while any recording runs.
        /// </summary>
        class SettingMenu : Base
        {
            SkinToolStripMenuItem TvSourcesToolStripMenuItem;
            SkinToolStripSeparator toolStripMenuItem19;
            SkinToolStripMenuItem deviceOptionsToolStripMenuItem;
            SkinToolStripMenuItem cAMInterfaceToolStripMenuItem;
            SkinToolStripSeparator toolStripMenuItem18;
            SkinToolStripMenuItem aduioAndVideoSettinsgToolStripMenuItem;
            /// <summary>
            /// Created together with the menu and kept for its lifetime, so its cached position and
            /// owner persist across openings.
            /// </summary>
            ProvidersOptionsMenus m_ProvidersOptionsMenus = new ProvidersOptionsMenus();
            internal SettingMenu()
            {
                m_MainForm.settingsToolStripMenuItem.DropDownOpening += new System.EventHandler(settingsToolStripMenuItem_DropDownOpening);
                resources = m_MainFormResources;
                // Each of the three shortcuts assigned in Create is added to m_Key2Menu with this
                // menu as its value.
                m_Key2Menu.Add(Shortcuts.SettingsOptions, this);
                m_Key2Menu.Add(Shortcuts.SettingsCAM, this);
                m_Key2Menu.Add(Shortcuts.SettingsDeviceOptions, this);
            }
            protected override System.Object GetListObject()
            {
                return m_MainForm.settingsToolStripMenuItem;
            }
            internal override string GetMenuAlias()
            {
                return "MM_Settings";
            }

            internal override void Create()
            {
                // Same empty-items guard as in the Service menu: the items are built only on the
                // first call.
                if (m_MainForm.settingsToolStripMenuItem.DropDownItems.Count != 0)
                {
                    return;
                }
                TvSourcesToolStripMenuItem = CreateItem("TvSourcesToolStripMenuItem", "MF_MM_Settings_TV Sources");
                toolStripMenuItem19 = CreateSeparator();
                deviceOptionsToolStripMenuItem = CreateItem("deviceOptionsToolStripMenuItem", "MF_MM_Settings_Device options");
                cAMInterfaceToolStripMenuItem = CreateItem("cAMInterfaceToolStripMenuItem", "MF_MM_Settings_CAM Interface");
                toolStripMenuItem18 = CreateSeparator();
                aduioAndVideoSettinsgToolStripMenuItem = CreateItem("aduioAndVideoSettinsgToolStripMenuItem", "MF_MM_Settings_Options");


                TvSourcesToolStripMenuItem.Click += new System.EventHandler(m_MainForm.TvSourcesToolStripMenuItem_Click);
                deviceOptionsToolStripMenuItem.Click += new System.EventHandler(m_MainForm.deviceOptionsToolStripMenuItem_Click);
                cAMInterfaceToolStripMenuItem.Click += new System.EventHandler(m_MainForm.cAMInterfaceToolStripMenuItem_Click);
                aduioAndVideoSettinsgToolStripMenuItem.Click += new System.EventHandler(m_MainForm.aduioAndVideoSettinsgToolStripMenuItem_Click);

                // The display order differs from the creation order: separator 18 sits between
                // device options and CAM interface, and the options item comes last.
                m_MainForm.settingsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
               TvSourcesToolStripMenuItem,toolStripMenuItem19, deviceOptionsToolStripMenuItem, toolStripMenuItem18,
               cAMInterfaceToolStripMenuItem,aduioAndVideoSettinsgToolStripMenuItem
               });
                // GetFlag gets false as its second argument, and the TV sources item and its
                // separator are hidden only when the HideTVSourceMenu flag yields true.
                if (Customization._m.GetFlag(Customization.EFlags.HideTVSourceMenu,false))
                {
                    TvSourcesToolStripMenuItem.Visible = false;
                    toolStripMenuItem19.Visible = false;
                }

                bool not_only_net = m_MainForm.IsNotOnlyNetMode();

                // The shortcuts are set after the items are added to the drop-down and match the
                // keys registered in the constructor.
                aduioAndVideoSettinsgToolStripMenuItem.ShortcutKeys = Shortcuts.SettingsOptions;
                cAMInterfaceToolStripMenuItem.ShortcutKeys = Shortcuts.SettingsCAM;
                deviceOptionsToolStripMenuItem.ShortcutKeys = Shortcuts.SettingsDeviceOptions;
            }
            private void settingsToolStripMenuItem_DropDownOpening(System.Object sender, System.EventArgs e)
            {
                Create();
                // Runs after Create so that the device-options, CAM and separator fields are set;
                // OnShowMenu replaces the device-options item with provider items and sets CAM and
                // separator visibility.
                m_ProvidersOptionsMenus.OnShowMenu(deviceOptionsToolStripMenuItem, cAMInterfaceToolStripMenuItem, toolStripMenuItem18, m_MainForm);
                // The options item is disabled whenever MinoBex.CRecord.IsAnyRecording reports a
                // recording, not only one on the current graph.
                aduioAndVideoSettinsgToolStripMenuItem.Enabled = !MinoBex.CRecord.IsAnyRecording();
            }
        }
        /// <summary>
        /// The Help menu is built once on first opening. Customization flags can hide the
        /// registration item, or hide two items and set fixed About text.
        /// </summary>
        class HelpMenu : Base
        {
            SkinToolStripMenuItem onlineManualToolStripMenuItem;
            SkinToolStripMenuItem offlineManualShortToolStripMenuItem;
            SkinToolStripSeparator toolStripMenuItem30;
            SkinToolStripMenuItem progDVBHomePageToolStripMenuItem;
            SkinToolStripMenuItem checkForUpdatesToolStripMenuItem;
            SkinToolStripMenuItem registrationToolStripMenuItem;
            SkinToolStripSeparator toolStripMenuItem24; //after reg
            SkinToolStripMenuItem aboutMeToolStripMenuItem;

            internal HelpMenu()
            {
                // Opening the drop-down only makes sure the items exist; no state is refreshed
                // afterwards.
                m_MainForm.helpToolStripMenuItem.DropDownOpening += new System.EventHandler(MenuItem_DropDownOpening);
                resources = m_MainFormResources;
                m_Key2Menu.Add(Shortcuts.Help, this);
            }
            protected override System.Object GetListObject()
            {
                return m_MainForm.helpToolStripMenuItem;
            }
            internal override string GetMenuAlias()
            {
                return "MM_Help";
            }
            internal override void Create()
            {
                if (m_MainForm.helpToolStripMenuItem.DropDownItems.Count != 0)
                {
                    return;
                }
                onlineManualToolStripMenuItem = CreateItem("onlineManualToolStripMenuItem", "MF_MM_Help_Online Manual");
                offlineManualShortToolStripMenuItem = CreateItem("offlineManualShortToolStripMenuItem", "MF_MM_Help_Offline Manual (Short)");
                toolStripMenuItem30 = CreateSeparator();
                progDVBHomePageToolStripMenuItem = CreateItem("progDVBHomePageToolStripMenuItem", "MF_MM_Help_ProgDVB home page");
                checkForUpdatesToolStripMenuItem = CreateItem("checkForUpdatesToolStripMenuItem", "MF_MM_Help_Check for updates");
                registrationToolStripMenuItem = CreateItem("registrationToolStripMenuItem", "MF_MM_Help_Registration");
                toolStripMenuItem24 = CreateSeparator();
                aboutMeToolStripMenuItem = CreateItem("aboutMeToolStripMenuItem", "MF_MM_Help_About me");
          
                onlineManualToolStripMenuItem.Click += new System.EventHandler(m_MainForm.onlineManualToolStripMenuItem_Click);
                offlineManualShortToolStripMenuItem.Click += new System.EventHandler(m_MainForm.offlineManualShortToolStripMenuItem_Click);
                progDVBHomePageToolStripMenuItem.Click += new System.EventHandler(m_MainForm.progDVBHomePageToolStripMenuItem_Click);
                checkForUpdatesToolStripMenuItem.Click += new System.EventHandler(m_MainForm.checkForUpdatesToolStripMenuItem_Click);
                registrationToolStripMenuItem.Click += new System.EventHandler(m_MainForm.registrationToolStripMenuItem_Click);
                aboutMeToolStripMenuItem.Click += new System.EventHandler(m_MainForm.aboutMeToolStripMenuItem_Click);

                // F1 goes to the online manual item only; the same key is registered for this menu
                // in the constructor.
                onlineManualToolStripMenuItem.ShortcutKeys = MainFormMenus.Shortcuts.Help;
       
                m_MainForm.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                    onlineManualToolStripMenuItem, offlineManualShortToolStripMenuItem, toolStripMenuItem30,
                    progDVBHomePageToolStripMenuItem, checkForUpdatesToolStripMenuItem, registrationToolStripMenuItem,
                         toolStripMenuItem24, aboutMeToolStripMenuItem});
                // Visibility is set once in Create, so a flag read here takes effect only on the
                // menu's first build.
                if(Customization._m.GetFlag(Customization.EFlags.HideRegistrationMenu,false))
                {
                    registrationToolStripMenuItem.Visible = false;
                }
                // ReplaceHelpMenu hides the offline manual and home page items and sets the About
                // item's text to a literal string in place of its localized text.
                if (Customization._m.GetFlag(Customization.EFlags.ReplaceHelpMenu, false))
                {
                    offlineManualShortToolStripMenuItem.Visible = false;
                    progDVBHomePageToolStripMenuItem.Visible = false;

                    aboutMeToolStripMenuItem.Text = "About PelleRa";
                }
            }
            private void MenuItem_DropDownOpening(System.Object sender, System.EventArgs e)
            {
                Create();

            }
      
        }

        /// <summary>
        /// Key combinations for menu items; each is a key code combined by bitwise OR with a
        /// modifier such as Keys.Control or Keys.Alt, for example Keys.O | Keys.Alt for Alt+O.
        /// </summary>
        class Shortcuts
        {
            public static Keys ScreenShot = Keys.F12;
            public static Keys Vod = Keys.F9;
            public static Keys Exit = Keys.F4 | Keys.Alt;

            public static Keys Undo=Keys.Z | Keys.Control;
            public static Keys Redo = Keys.Y | Keys.Control;
            public static Keys Copy = Keys.C | Keys.Control;
            public static Keys Cut = Keys.X | Keys.Control;
            public static Keys Paste = Keys.V | Keys.Control;
            public static Keys Delete = Keys.Delete;
            public static Keys SelectAll = Keys.A | Keys.Control;
            public static Keys Find = Keys.F | Keys.Control;
            public static Keys FineNext = Keys.F3;
            public static Keys Rename = Keys.F2;

            public static Keys ShowToolbar= Keys.T | Keys.Alt;
            public static Keys ShowStatusbar= Keys.S | Keys.Alt;
            public static Keys ShowChannelList = Keys.L | Keys.Alt;
            public static Keys ShowNavigationBar= Keys.N | Keys.Alt;
            public static Keys ShowQuickLine = Keys.Q | Keys.Alt;
            public static Keys ShowEqualizer = Keys.E | Keys.Alt;
            public static Keys ShowVideoPanel = Keys.V | Keys.Alt;


            public static Keys First = Keys.Home | Keys.Control;
            public static Keys Previuos = Keys.Left | Keys.Control;
            public static Keys Next = Keys.Right | Keys.Control;
            public static Keys Last = Keys.End | Keys.Control;

            public static Keys SettingsTVSources = Keys.S | Keys.Alt;
            public static Keys SettingsOptions = Keys.O | Keys.Alt;
            public static Keys SettingsCAM = Keys.C | Keys.Alt;
            public static Keys SettingsDeviceOptions = Keys.D | Keys.Alt;

            public static Keys Help = Keys.F1;
        }
    }

    
    /// <summary>
    /// Replaces the Settings menu's single device-options item with one item per provider from
    /// GetProvidersForDeviceOptions. On the first call it records the item's parent and position
    /// and removes the item; each call then clears earlier provider items and inserts fresh ones at
    /// that position.
    /// </summary>
    class ProvidersOptionsMenus
    {
        /// <summary>
        /// The removed original item, kept so its ShortcutKeys can be copied onto the matching
        /// provider item.
        /// </summary>
        SkinToolStripMenuItem m_oldDeviceOptions = null;
        SkinToolStripMenuItem m_oldDeviceOptionsMenu = null;
        /// <summary>
        /// Index at which the original item sat in its parent; provider item i is inserted at
        /// m_MenuIndex + i, so the items keep list order in that slot.
        /// </summary>
        int m_MenuIndex = 0;
        internal void OnShowMenu(SkinToolStripMenuItem oldDeviceOptions, SkinToolStripMenuItem cam,
            SkinToolStripSeparator sep,MainForm mm)
        {
            // First-time setup must come before removal, because RemoveOldOptionsMenu walks the
            // parent recorded in m_oldDeviceOptionsMenu.
            FirstInitIfNeed(oldDeviceOptions);
            RemoveOldOptionsMenu();
            var list = ElmeVex.Diseq.CManager._m.GetProvidersForDeviceOptions();
            BaseTypes.Channel cur_ch = null;
            // Returns the current device and sets cur_ch through the out parameter; cur_ch decides
            // whether the CAM item is shown.
            BaseTypes.DeviceID current_device = ElmeVex.ChList.ChannelList._m.GetCurrentDeviceOrDeviceFromCurrentList(out cur_ch);
            Providers.Provider cur_p = Providers.ProvidersManager._m.FindProviderForDeviceID(current_device);
            // The CAM item is shown if there is a current channel, or if any provider in the loop
            // has a single-tuner provider that supports CAM.
            bool show_cam_item = cur_ch != null;
            for (int i = 0; i < list.Count; i++)
            {
                SkinToolStripMenuItem item = new SkinToolStripMenuItem();
                item.Text = list[i].GetCaption();
                item.Tag = list[i];
                item.Click += new System.EventHandler(mm.deviceOptionsToolStripMenuItem_Click);
                // The original shortcut goes to the only item when the list has one entry;
                // otherwise it goes to each item whose device matches the current one, compared
                // with IsSameNetBase for net devices and with Compare equal to zero for the rest.
                if (list.Count == 1 ||
                    (current_device.IsNetDevice() ?
                    current_device.IsSameNetBase(list[i].GetDeviceID()) :
                current_device.Compare(list[i].GetDeviceID()) == 0)
                    )
                {
                    item.ShortcutKeys = m_oldDeviceOptions.ShortcutKeys;
                }
                m_oldDeviceOptionsMenu.DropDownItems.Insert(m_MenuIndex + i, item);
                // GetSingleTunerProviders(null) is called once for the null check and again for
                // IsCamSupported; the || skips the second call when show_cam_item is already true.
                if (list[i].GetSingleTunerProviders(null) != null)
                {
                    show_cam_item = show_cam_item || list[i].GetSingleTunerProviders(null).IsCamSupported();
                }
            }
            // Enabled needs the item to be shown and also needs the provider found for the current
            // device to support CAM; with no such provider it is disabled but may still be
            // visible.
            cam.Enabled = show_cam_item && (cur_p != null ? cur_p.IsCamSupported() : false);
            cam.Visible = show_cam_item;
            // The separator stays visible when the CAM item is shown or there is more than one
            // provider item to set apart.
            sep.Visible = show_cam_item || list.Count > 1;
        }
        /// <summary>
        /// Runs its body only while m_oldDeviceOptionsMenu is null, so the owner and index are
        /// taken from the original item on the first opening and reused afterwards.
        /// </summary>
        private void FirstInitIfNeed(SkinToolStripMenuItem oldDeviceOptions)
        {
            if (m_oldDeviceOptionsMenu == null)
            {
                // OwnerItem is the menu item whose drop-down holds the original device-options
                // item, and it is cast to SkinToolStripMenuItem.
                m_oldDeviceOptionsMenu = (SkinToolStripMenuItem)oldDeviceOptions.OwnerItem;
                m_oldDeviceOptions = oldDeviceOptions;
                m_MenuIndex = m_oldDeviceOptionsMenu.DropDownItems.IndexOf(oldDeviceOptions);
                // IndexOf gives -1 when the item is not in the drop-down, and the item is removed
                // only when it was found.
                if (m_MenuIndex >= 0)
                {
                    m_oldDeviceOptionsMenu.DropDownItems.Remove(oldDeviceOptions);
                }
            }
        }
        /// <summary>
        /// Removes every child of the recorded parent whose Tag is a Providers.ProviderType,
        /// leaving the other Settings items in place.
        /// </summary>
        private void RemoveOldOptionsMenu()
        {
            for (int i = 0; i < m_oldDeviceOptionsMenu.DropDownItems.Count; i++)
            {
                if (m_oldDeviceOptionsMenu.DropDownItems[i].Tag is Providers.ProviderType)
                {
                    // RemoveAt moves the later items down one place, so i is decremented to check
                    // the item that now sits at the same index.
                    m_oldDeviceOptionsMenu.DropDownItems.RemoveAt(i--);
                }

            }
        }

    }
}
