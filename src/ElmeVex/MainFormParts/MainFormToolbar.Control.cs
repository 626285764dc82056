/*
 * Keeps the main window's toolbar buttons in step with playback state and routes their clicks to
 * actions, dialogs and drop-down menus. The constructor wires every button event, then sets
 * localized tooltips and the action aliases stored in button Tags. TagButtonsClick runs the alias
 * stored in a button's Tag through ActionsManager. UpdateControlsState recomputes Enabled, Visible
 * and Checked from the current channel, graph, recording state and the provider function flags,
 * and hands the current graph back to the caller through its ref parameter. The split buttons
 * rebuild their drop-down items from menu models each time they open, and the subtitle button
 * builds a stream menu below itself.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using BaseEngine;
using BaseTypes;
using CPC;
using CPC.Engines;
using CPC.Engines.Settings;
using ChList;
using IxroTor.Tools;

using ElmeVex.Actions;
using ElmeVex.Properties;
using UIC.Actions;
using Providers;
using ProvidersEngine;
using PE=ElmeVex;
using LocDict = CPC.Loc.g;


using System.Runtime.Remoting.Messaging;
using ElmeVex.Code;
using DaldeRix.Skins;
using static CPC.PlatformDepended;
using DaldeRix.Skins.Channels;
using ChList.Tree;
using ElmeVex.PEWrapper;
using UIC.MenuModels;
using UIC.MenuModels.TopMenus;
using UIC.AppWindows;
using UIC.MenuModels.PlaybackMenusSubs;
using UIC.LeftSide;
using UIC.RightSide;
using UIC.DialogPanels;
using ElmeVex.Code.Actions.HotKeyActions;

namespace ElmeVex.MainFormParts
{
    internal class MainFormToolbar
    {
        #region Поля
        private MainForm m_MainForm;
        #endregion
        
        #region Конструкторы
        //---------------------------------------------------------------------------
        public MainFormToolbar(MainForm mainForm)
        {
            m_MainForm = mainForm;
          
            // Hiding the toolbar writes its visibility back into the form configuration, so
            // bShowToolBar follows the toolbar's current state.
            m_MainForm.ToolBar.FormHidden += delegate { m_MainForm.m_MFConfig.bShowToolBar = m_MainForm.ToolBar.Visible; };
            
            m_MainForm.ToolButtonFind.Click += ShowFindChannelDialog;
            m_MainForm.ToolButtonOptions.Click += delegate(object o, EventArgs e) { Menu.SettingsMenu.OptionsMenuHotKeyAction.ShowOptionsDialog(EOptionsPages.OptPage_GENERAL); };
            // Several buttons share TagButtonsClick, which reads the action alias from the
            // button's Tag when it is clicked, so these handlers depend on SetActionsTags.
            m_MainForm.ToolButtonScreenShot.Click += TagButtonsClick;
            m_MainForm.ToolButtonFullScreen.Click += TagButtonsClick;
            m_MainForm.ToolButtonVod.Click += VodToolButton_Click;
            m_MainForm.ToolButtonEpg.Click += ToolButtonEpg_Click;
            m_MainForm.ToolButtonScheduler.Click += schedulerToolStripMenuItem_Click;
            m_MainForm.ToolButtonTeletext.Click += ToolButtonTeletext_Click;
            m_MainForm.ToolButtonOpenFile.Click += delegate(object o, EventArgs e) { ElmeVex.Menu.FileMenu.DoOpenFile(); };
            // For the history and sub-channel split buttons, ButtonClick handles the main face,
            // while DropDownOpening, wired below, fills the arrow's menu.
            m_MainForm.ToolButtonNexhChannel.ButtonClick += TagButtonsClick;
            m_MainForm.ToolButtonWindowed.Click += TagButtonsClick;
            m_MainForm.ToolButton3D.Click += TagButtonsClick;
            m_MainForm.ToolButtonPip.Click += TagButtonsClick;
            m_MainForm.ToolButtonSubtitle.Click += SubtitlesToolbarClick;
            m_MainForm.ToolButtonRecord.Click += TagButtonsClick;
            m_MainForm.ToolButtonPrevChannel.ButtonClick += TagButtonsClick;
            m_MainForm.ToolButtonMosaic.Click += MosaicToolButton_Click;
            m_MainForm.ToolButtonDiseq.Click += ToolButtonDiseq_Click;
            m_MainForm.ToolButtonSubChannels.ButtonClick += ToolButtonSubChannels_ButtonClick;
            m_MainForm.ToolButtonSubChannels.DropDownOpening += ToolButtonSubChannels_DropDownOpening;
            m_MainForm.ToolButtonPrevChannel.DropDownOpening += ToolButtonPrevChannel_DropDownOpening;
            m_MainForm.ToolButtonNexhChannel.DropDownOpening += ToolButtonNexhChannel_DropDownOpening;


            // Tooltips and tags are set after subscribing; TagButtonsClick reads the Tag at click
            // time, so the order only matters before the first click.
            SetToolTips();
            SetActionsTags();
        }
        #endregion

        #region Методы
        //---------------------------------------------------------------------------
        internal void OnShow()
        {
            // Restores the subtitle check from the engine setting and clears the 3D check;
            // UpdateControlsState sets 3D again from the graph when a valid graph exists.
            m_MainForm.ToolButtonSubtitle.Checked = EnginesSettings.bEnableSubtitles;
            m_MainForm.ToolButton3D.Checked = false;
        }

        private void SetToolTips()
        {
            m_MainForm.ToolButtonOpenFile.ToolTipText = LocDict.GetString("Open file");
            m_MainForm.ToolButtonVod.ToolTipText      = LocDict.GetString("VOD");
            m_MainForm.ToolButtonSubChannels.ToolTipText = PLoc.P.GetString("ToolBar_SubChannels");
            m_MainForm.ToolButtonScreenShot.ToolTipText = PLoc.P.GetString("ActionScreenShort");
            m_MainForm.ToolButtonPrevChannel.ToolTipText= PLoc.P.GetString("ActionBackChannel");
            m_MainForm.ToolButtonNexhChannel.ToolTipText= PLoc.P.GetString("ActionForwardChannel");
            m_MainForm.ToolButtonFind.ToolTipText = LocDict.GetString("Find channel");
            m_MainForm.ToolButtonFullScreen.ToolTipText = LocDict.GetString("Action_Fullscreen");
            m_MainForm.ToolButtonWindowed.ToolTipText = LocDict.GetString("ActionTVWindow");
            m_MainForm.ToolButton3D.ToolTipText = PLoc.P.GetString("Action3D");
            m_MainForm.ToolButtonPip.ToolTipText        = LocDict.GetString("Action_PIP");
            m_MainForm.ToolButtonMosaic.ToolTipText     = PLoc.P.GetString("MosaicPanel");
            m_MainForm.ToolButtonRecord.ToolTipText     = LocDict.GetString("Action_Record");
            m_MainForm.ToolButtonSubtitle.ToolTipText   = LocDict.GetString("Subtitles");
            m_MainForm.ToolButtonEpg.ToolTipText        = LocDict.GetString("Guide");
            m_MainForm.ToolButtonScheduler.ToolTipText  = LocDict.GetString("Scheduler");
            m_MainForm.ToolButtonTeletext.ToolTipText   = LocDict.GetString("Teletext");
            m_MainForm.ToolButtonDiseq.ToolTipText      = PLoc.P.GetString("Positioner");
            m_MainForm.ToolButtonOptions                .ToolTipText = LocDict.GetString("UI Options");
        }
        
        /// <summary>
        /// These tags are action aliases passed to ActionsManager.ExecuteByAlias by
        /// TagButtonsClick; a button without a tag here gets a null alias.
        /// </summary>
        private void SetActionsTags()
        {
            m_MainForm.ToolButtonPrevChannel.Tag= "BackChannel";
            m_MainForm.ToolButtonNexhChannel.Tag= "ForwardChannel";
            m_MainForm.ToolButtonFullScreen.Tag = "FullScreen";
            m_MainForm.ToolButtonWindowed.Tag   = "WindowMode";
            m_MainForm.ToolButton3D.Tag         = "3D";
            m_MainForm.ToolButtonPip.Tag        = "TogglePIP";
            m_MainForm.ToolButtonRecord.Tag     = "Record";
            m_MainForm.ToolButtonSubtitle.Tag   = "SubtitleOnOff";
        }

        //---------------------------------------------------------------------------
        internal void UpdateControlsState(Providers.AvailableFunctions af, ref BaseEngine.Graph graph)
        {
            // With no channel list instance the method returns here, before any button changes and
            // without assigning the ref graph.
            if (ChannelList._m == null)
            {
                return;
            }

            ChannelTree ctree = ChannelList._m.GetCurrentTree();

            // The current channel may be null; every channel-dependent button below checks this
            // before it reads Mpeg data.
            Channel curCh = CPC.Engines.CurrentChannelStore.GetLocalCopyOfCurrentChannel(null);
            var cur_graph_id = CPC.Engines.MultiChannel.GraphDescriptionListStorage._m.CurrentGraphID;
            // The ref parameter gets the current graph, or null when the current graph ID is
            // invalid. The open-file rule below enables the button unless the graph count has
            // reached MaxGraphCount while a graph exists; in that case it is enabled only when
            // IsAnyRecordingInGraph returns null.
            graph = cur_graph_id.IsInvalid ? null : Main.GetGraph(cur_graph_id);
            // One recording check is shared by the mosaic, VOD and options buttons.
            bool is_recording = RecordProcessID.IsAnyRecording();

            //Кнопки будут доступны, если в текущем окне возможно дальнейшее
            //увеличение количества окон
            m_MainForm.ToolButtonOpenFile.Enabled =
                !
                ( CPC.Engines.MultiChannel.GraphDescriptionListStorage._m.MaxGraphCount <= CPC.Engines.MultiChannel.GraphDescriptionListStorage._m.Count
                    && graph != null
                )
                || graph.IsAnyRecordingInGraph() == null;

            // The back and forward buttons follow the channel history, so each is disabled at its
            // end of the history.
            m_MainForm.ToolButtonPrevChannel.Enabled = CPC.Engines.Storage.ChannelsHistory._m.IsPossibleBack();
            m_MainForm.ToolButtonNexhChannel.Enabled = CPC.Engines.Storage.ChannelsHistory._m.IsPossibleForward();

            m_MainForm.ToolButtonFullScreen.Enabled = true;
            m_MainForm.ToolButtonWindowed.Enabled = true;

            m_MainForm.ToolButtonFind.Enabled = ctree != null; //длина дерева не меньше 1, иначе он будет null
            // The find button is hidden when the UI option bChannelListListVod is set, whatever
            // its enabled state.
            m_MainForm.ToolButtonFind.Visible = ! bc.Options.UIOptions.bChannelListListVod;

            // IsPossibleRecord returns a number, and any nonzero value enables recording for the
            // current graph.
            m_MainForm.ToolButtonRecord.Enabled = CPC.Engines.Record.IsPossibleRecord(GraphID.Current()) != 0;

            //Проверка наличия субтитров
            bool bIsSubtitle = false;
            // The subtitle button is enabled when at least one language stream is of type Subtitle
            // or HlsSubtitles. A channel with no Mpeg data or no stream list leaves it disabled.
            if (
                (curCh != null) && 
                (curCh.Mpeg != null) && 
                (curCh.Mpeg.m_LngStreams != null)
            )
            {
                foreach (ChannelLngStream cls in curCh.Mpeg.m_LngStreams)
                {
                    if (
                        (cls.m_StreamType == EStreamTypes.Subtitle) ||
                        (cls.m_StreamType == EStreamTypes.HlsSubtitles)
                    )
                        bIsSubtitle = true;
                }
            }
            m_MainForm.ToolButtonSubtitle.Enabled = bIsSubtitle;

            m_MainForm.ToolButtonEpg.Enabled      = true;
            // Teletext needs a channel with Mpeg data and a teletext PID that Channel.IsPidPresent
            // accepts.
            m_MainForm.ToolButtonTeletext.Enabled = curCh != null && curCh.Mpeg != null && Channel.IsPidPresent(curCh.Mpeg.GetTeletextPid());
            // 3D requires a channel and the VRC_SupperZoom bit in the renderer caps. For example,
            // caps holding that flag plus others still pass, because the mask keeps only that bit
            // before the comparison.
            m_MainForm.ToolButton3D.Enabled       = (curCh != null) && (CPC.Engines.ProgEngine.EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.OsWrapper.EnAPI_Video_GetRenderSupportedCaps(null) & EVideoRenderCaps.VRC_SupperZoom) == EVideoRenderCaps.VRC_SupperZoom;
            m_MainForm.ToolButtonScreenShot.Enabled = curCh != null;
            
            // Provider function flags decide only visibility here; Enabled for the same buttons
            // comes from separate rules.
            m_MainForm.ToolButtonDiseq.Visible = ((af & AvailableFunctions.DiseqPositioner) == AvailableFunctions.DiseqPositioner);
            m_MainForm.ToolButtonMosaic.Visible = ((af & AvailableFunctions.MosaicPanel) == AvailableFunctions.MosaicPanel);
            // Mosaic and VOD stay visible but disabled while any recording runs.
            m_MainForm.ToolButtonMosaic.Enabled = !is_recording; 
            m_MainForm.ToolButtonTeletext.Visible = ((af & AvailableFunctions.Telelext) == AvailableFunctions.Telelext);
            m_MainForm.ToolButtonSubtitle.Visible = ((af & AvailableFunctions.UserSubtitles) == AvailableFunctions.UserSubtitles);

            m_MainForm.ToolButtonVod.Visible = ((af & AvailableFunctions.VOD_MediaPlayer) == AvailableFunctions.VOD_MediaPlayer);
            m_MainForm.ToolButtonVod.Enabled = !is_recording; 

            m_MainForm.ToolButtonSubChannels.Visible = ((af & AvailableFunctions.SubChannels) == AvailableFunctions.SubChannels);
            // The sub-channel lookup runs only while the button is visible, and it is enabled only
            // when the collection holds more than one item.
            if (m_MainForm.ToolButtonSubChannels.Visible)
            {
                BaseEngine.AdditionStreamUrlCollection subs = Tools.SubChannelsManager.GetSubChannelsAndSameChannelsFromOtherProviders(curCh, GraphID.Current(), null);
                m_MainForm.ToolButtonSubChannels.Enabled = subs != null && subs.IsMoreThanOneItemPresent();
            }
            else
            {
                m_MainForm.ToolButtonSubChannels.Enabled = false;
            }

            // With a valid graph, the 3D check comes from the graph's 3D format and options are
            // locked during recording. Without one, options are enabled and sub-channels are
            // forced off, which overrides the result computed above.
            if (graph != null && !graph.ID.IsInvalid)
            {
                m_MainForm.ToolButton3D.Checked = Values.Is3D(graph.VideoWindow_Get3DFormat());
                m_MainForm.ToolButtonOptions.Enabled = !is_recording;
            }
            else
            {
                m_MainForm.ToolButtonOptions.Enabled = true;
                m_MainForm.ToolButtonSubChannels.Enabled = false;
            }
        }

        internal void OnRecordState(bool recordingNow)
        {
            // Called with the engine's recording state, so the record button's check shows
            // recording even when it started somewhere other than this button.
            m_MainForm.ToolButtonRecord.Checked = recordingNow;
        }

        internal void OnSubChannelStateAsync(BaseEngine.AdditionStreamUrlCollection subs)
        {
            // The update is queued onto the UI thread, so this method can be called from a
            // background thread; subs is read only when the queued lambda runs.
            Sync.UIRunAsync(() => m_MainForm.ToolButtonSubChannels.Enabled = subs.IsMoreThanOneItemPresent());
        }

        internal void OnApplyEngineSettings()
        {
            // Re-reads the setting after engine settings are applied, the same way OnShow does.
            m_MainForm.ToolButtonSubtitle.Checked = EnginesSettings.bEnableSubtitles;
        }

        /// <summary>
        /// показать диалоговое окно поиска каналов
        /// </summary>
        public static void ShowFindChannelDialog(object o, EventArgs e)
        {
            // With no current channel tree there is nothing to search, so the error beep replaces
            // the dialog.
            ChannelTree ctree = ChannelList._m.GetCurrentTree();
            if (ctree != null)
            {
                NotModalForms.FindChannel.InvertShow(MainForm._m);
            }
            else
            {
                GuiSounds.ErrorBeep();
            }
        }
        
        internal void TagButtonsClick(object sender, EventArgs e)
        {
            // The tag starts empty and is replaced by the sender's Tag, cast to string. A sender
            // with no tag passes null as the alias.
            string strTag = "";
            if ( sender is System.Windows.Forms.Button ) strTag = (string)((System.Windows.Forms.Button)sender).Tag;
            if ( sender is System.Windows.Forms.ToolStripItem ){ strTag = (string)((System.Windows.Forms.ToolStripItem)sender).Tag;}
            
            //Далее выполняется
            if ( !ActionsManager._m.ExecuteByAlias(strTag, "") )
			{
            	// When the alias fails to run, only the record aliases give audible feedback;
            	// every other failure is silent.
            	if ( (strTag == "StartRecord") || (strTag == "Record") )
            	{
            		GuiSounds.ErrorBeep();
            	}
			}
        }

        internal void SubtitlesToolbarClick(object sender, EventArgs e)
        {
            // The menu opens at the button's bottom-left corner. Bounds are relative to the owning
            // strip, so the point is converted through the owner when it is a SkinToolStrip,
            // otherwise through the owner's parent.
            Point p = ((m_MainForm.ToolButtonSubtitle.Owner is SkinToolStrip) ? m_MainForm.ToolButtonSubtitle.Owner : m_MainForm.ToolButtonSubtitle.Owner.Parent).PointToScreen(new Point(m_MainForm.ToolButtonSubtitle.Bounds.Left, m_MainForm.ToolButtonSubtitle.Bounds.Bottom));
            SkinContextMenuStrip menu = new SkinContextMenuStrip();
            menu.Enabled = true;
            // The new menu takes the skin object of the audio streams context menu so both look
            // the same.
            SkinObject o = m_MainForm.AudioStreamsContextMenuStrip1.GetSkinObject();
            var toolStripMenuItem2 = Menu.MenuBaseFunctions.CreateItemCPC("disabledSubtitlesToolStripMenuItem", "Disabled");
            toolStripMenuItem2.Click += disabledSubtitlesToolStripMenuItem_Click;
            toolStripMenuItem2.Visible = true;
            // The "Disabled" entry is checked while subtitles are off, and clicking it toggles the
            // setting through disabledSubtitlesToolStripMenuItem_Click.
            toolStripMenuItem2.Checked = !EnginesSettings.bEnableSubtitles;
            ToolStripItem[] subMenu =
            {
                Menu.MenuBaseFunctions.CreateSeparator(),
                toolStripMenuItem2,
            };
            Menu.MenuBaseFunctions.AddSubItems(null, subMenu);
            // Stream items are inserted at the top of the still-empty menu, and the separator and
            // "Disabled" entry are appended after them, giving streams, separator, Disabled.
            UpdateAudioLanguagePopupMenu(menu.Items, true);
            menu.Items.AddRange(subMenu);
            menu.SetSkinObject(o);
            menu.Show(p.X, p.Y);
        }
        /// <summary>
        /// Removes the stream items left from an earlier build, recognised by a non-null Tag, while
        /// untagged items such as separators stay. The index steps back after each removal so the
        /// item that shifts into the freed slot is also checked; for tagged A, tagged B, then a
        /// separator, A and B go and the separator is kept.
        /// </summary>
        private bool UpdateAudioLanguagePopupMenu(ToolStripItemCollection menu_items, bool is_subtitle)
        {
            // убрионим предыдущие варианты
            for (int i = 0; i < menu_items.Count; i++)
            {
                if (menu_items[i].Tag != null)
                {
                    menu_items.RemoveAt(i);
                    i--;
                }
            }
            // With no current channel the menu is left without stream items and false is returned.
            Channel ch = CurrentChannelStore.UI_GetCurrent_Channel();
            if (ch == null)
                return false;
            // current is an index into streams; that item is checked (subtitles: only while they are on).
            int current; //текущая сохраненная аудиодорожка
            BaseEngine.AdditionStreamUrlCollection asc = Tools.AdditionStreamUrlManager.GetAdditionStreamUrlCollection(ch, GraphID.Current(), Tools.AdditionStreamUrlManager.EFilter.All);
            // is_subtitle selects subtitle streams instead of audio streams; current receives the
            // index of the stored stream.
            List<BaseEngine.StreamItem> streams = Tools.AudioTypes.GetAllAudioStreamsOfChannel(ch, asc, out current, is_subtitle, false);
            int i2 = 0;
            foreach (BaseEngine.StreamItem pair in streams)
            {
                DaldeRix.Skins.SkinToolStripMenuItem menu_item = Menu.MenuBaseFunctions.CreateAndSetup();
                menu_item.Text = pair.Text;
                // Inserting at the running index keeps the streams in list order ahead of any
                // untagged items already in the collection.
                menu_items.Insert(i2, menu_item);
                menu_item.Click += ChangeAudioStreamClick;
                menu_item.Tag = pair;
                // With current equal to 1, only the second item is checked, and for subtitles only
                // while subtitles are enabled; with subtitles off, no stream is checked and
                // "Disabled" is.
                menu_item.Checked = (i2 == current) && (!is_subtitle || EnginesSettings.bEnableSubtitles);
                i2++;
            }
            // True when the channel has at least one matching stream; SubtitlesToolbarClick does
            // not read this result.
            return streams.Count > 0;
        }
        
        private void ChangeAudioStreamClick(object sender, EventArgs e)
        {
            // The Tag is the StreamItem attached while the menu was built, so the click selects
            // exactly that stream.
            var s = (BaseEngine.StreamItem)((ToolStripItem)sender).Tag;
            CChangeAudioStreamAction.SetCurrentStream(s);
        }

        #region Нажатия на кнопки
        //-------------------------------------
        internal void schedulerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            NotModalForms.Scheduler.InvertShow(m_MainForm);
        }
        //-------------------------------------
        internal void ToolButtonEpg_Click(object sender, EventArgs e)
        {
            NotModalForms.Epg.InvertShow(m_MainForm);
        }

        //-------------------------------------
        internal void ToolButtonTeletext_Click(object sender, EventArgs e)
        {
            NotModalForms.Teletext.InvertShow(m_MainForm);
        }

        internal void VodToolButton_Click(object sender, EventArgs e)
        {
            VideoPanels.Manager._m.m_VodStatic.StartOrStop();
        }

        internal void ToolButtonDiseq_Click(object sender, EventArgs e)
        {
            TvSourcesManager._m.ShowDiseqPositionerDialog(new CPC.PEWrapper.DialogOwner(m_MainForm));
        }
        
        internal void MosaicToolButton_Click(object sender, EventArgs e)
        {
            // The mosaic button goes through the hotkey action registered for the Mosaic shortcut,
            // not through a Tag alias.
            ActionsManager._m.TryExecuteByKeycode(UIC.Actions.MenuHotKeysActions.Shortcuts.Mosaic, true, true);
        }

        /// <summary>
        /// Buld menu items for subchannels and same channels from different provider channels for Dropdown menu
        /// </summary>
        internal void ToolButtonSubChannels_DropDownOpening(object sender, EventArgs e)
        {
            // A drop-down is borrowed from the main menu only when the button has none yet, and
            // its items are rebuilt from the sub-channel menu model each time it opens.
            if (m_MainForm.ToolButtonSubChannels.DefaultDropDown == null)
                m_MainForm.ToolButtonSubChannels.DefaultDropDown = m_MainForm.MainMenu.DefaultDropDown;

            bool empty = false;
            UicMenuItemList items = new UicMenuItemList(AppWindowsManager.CurrentWindow);
            // The filter limits the list to video channels of the current graph.
            UIC.MenuModels.PlaybackMenusSubs.SubChannelsMenuGenerator.InitSubChannelsMenuItem(Main.GetCurrentGraph(), items, Tools.AdditionStreamUrlManager.EFilter.VideoChannels, ref empty, null);
            Code.DFOS_Menus.ConvertMenus(items, m_MainForm.ToolButtonSubChannels.DropDownItems, null, GraphID.Current());
        }

        /// <summary>
        /// Buld menu items for subchannels and same channels from different provider channels for button click
        /// </summary>
        internal void ToolButtonSubChannels_ButtonClick(object sender, EventArgs e)
        {
            // Clicking the button face builds the same sub-channel list as opening the arrow, then
            // opens the drop-down itself.
            if (m_MainForm.ToolButtonSubChannels.DefaultDropDown == null)
                m_MainForm.ToolButtonSubChannels.DefaultDropDown = m_MainForm.MainMenu.DefaultDropDown;

            bool empty = false;
            UicMenuItemList items = new UicMenuItemList(AppWindowsManager.CurrentWindow);
            UIC.MenuModels.PlaybackMenusSubs.SubChannelsMenuGenerator.InitSubChannelsMenuItem(Main.GetCurrentGraph(), items, Tools.AdditionStreamUrlManager.EFilter.VideoChannels, ref empty, null);
            Code.DFOS_Menus.ConvertMenus(items, m_MainForm.ToolButtonSubChannels.DropDownItems, null, GraphID.Current());
            m_MainForm.ToolButtonSubChannels.ShowDropDown();
        }

        internal void ToolButtonPrevChannel_DropDownOpening(object sender, EventArgs e)
        {
            // Unlike the sub-channel button, the history buttons assign the main menu's drop-down
            // on every opening.
            m_MainForm.ToolButtonPrevChannel.DefaultDropDown = m_MainForm.MainMenu.DefaultDropDown;

            // The true flag asks GetHistoryList for the back history; the forward button passes
            // false.
            UicMenuItemList items = PlaybackTopMenu.GetHistoryList(AppWindowsManager.CurrentWindow, true);
            Code.DFOS_Menus.ConvertMenus(items, m_MainForm.ToolButtonPrevChannel.DropDownItems, null, GraphID.Current());
        }

        internal void ToolButtonNexhChannel_DropDownOpening(object sender, EventArgs e)
        {
            m_MainForm.ToolButtonNexhChannel.DefaultDropDown = m_MainForm.MainMenu.DefaultDropDown;

            UicMenuItemList items = PlaybackTopMenu.GetHistoryList(AppWindowsManager.CurrentWindow, false);
            Code.DFOS_Menus.ConvertMenus(items, m_MainForm.ToolButtonNexhChannel.DropDownItems, null, GraphID.Current());
        }
        #endregion

        internal void disabledSubtitlesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Flips the subtitle setting, then tells the OSD manager and the action list in that
            // order, so each reads the new value.
            EnginesSettings.bEnableSubtitles = !EnginesSettings.bEnableSubtitles;
            UIApi.m_pOsdManager.Actions_EnableSubtitles(EnginesSettings.bEnableSubtitles);
            UIApi._m.ActionList_OnSubtitleChangeStatus();
        }
        #endregion
    }
}
