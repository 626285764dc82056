/*
 * Event handlers for the main window's menus, context menus, tray icon, volume controls and tab
 * strips. Most drop-down and context menus recompute each item's Enabled and Checked state when
 * they open, reading it from toolbar buttons, the settings object, the current video window and
 * the current graph. Click handlers flip a setting or an m_MFConfig flag and then rebuild or save.
 * Resizing handles muting on minimize and hiding to the tray, and the DefWndProc override swallows
 * two system commands and routes graph notifications to the graph manager. Channel tabs can be
 * reordered by dragging, through a MouseDown, MouseMove, DragOver, DragDrop sequence that shares
 * the one-shot flag m_LastClickForTabControlDD.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace ElmeVex
{
	public partial class MainForm : DaldeRix.Skins.FittedForm, EngineApi.IMainFrame
	{
		/// <summary>
		/// Menu items copy the Enabled state of the matching navigation-panel buttons each time the
		/// menu opens, so the menu never offers more than the buttons currently allow.
		/// </summary>
		private void NavigationMenu_DropDownOpening(object e, EventArgs f)
		{
			playToolStripMenuItem.Enabled = NavigationOpenFileButton.Enabled;
			pauseToolStripMenuItem.Enabled = NavigationPauseButton.Enabled;
			stopToolStripMenuItem.Enabled = NavigationStopButton.Enabled;

			firstToolStripMenuItem.Enabled = NavigationFirstSectionButton.Enabled;
			previuosToolStripMenuItem.Enabled = NavigationPrevSectionButton.Enabled;
			nextToolStripMenuItem.Enabled = NavigationNextSectionButton.Enabled;
			lastToolStripMenuItem.Enabled = NavigationLastSectionButton.Enabled;
		}

		private void ChannelsMenu_DropDownOpening(object e, EventArgs f)
		{
			// GetCurrentTree can return null when no channel tree is current; Delete is then
			// disabled, and Properties also needs one of the two list tree types.
			AppCore.ChannelTreeBase pTree = GetCurrentTree();

			showListOfRecordedFilesToolStripMenuItem2.Checked = AppCore.Settings._m.m_bShowListOfRecordedFiles;
			MainshowMostPopularChannelsToolStripMenuItem2.Checked = AppCore.Settings._m.m_bShowMostPopularChannels2;
			MainYouTubeToolStripMenuItem1.Checked = AppCore.Settings._m.m_bShowYouTubeList;

			deleteToolStripMenuItem.Enabled = (pTree != null);

			// Any tree type other than the two compared here leaves Properties disabled.
			ChannelListPropertyToolStripMenuItem.Enabled = (pTree != null && (pTree.GetTreeType() == typeof(AppCore.FavoriteListTree) || pTree.GetTreeType() == typeof(AppCore.ChannelListTree)));
		}

		private void TreeListSelectItem_Click(object e, EventArgs f)
		{
			// The sender is expected to be one of the items built in ChannelsContextMenu_Opening,
			// whose Tag holds the tab page it represents.
			DaldeRix.Skins.SkinToolStripMenuItem g = (DaldeRix.Skins.SkinToolStripMenuItem)e;
			ChannelsTabControl.SelectedIndex = ChannelsTabControl.TabPages.IndexOf((DaldeRix.Skins.SkinTabPage)g.Tag);
		}

		private void ShowListOfRecordedFiles_Click(object e, EventArgs f)
		{
			// The new setting is the negation of the item's Checked state as this handler sees it,
			// and the menu re-reads the setting the next time it opens; the tree is rebuilt before
			// the setting is saved.
			AppCore.Settings._m.m_bShowListOfRecordedFiles = !((DaldeRix.Skins.SkinToolStripMenuItem)e).Checked;
			AppCore.RecordedFilesTree.Rebuild();
			AppCore.Settings._m.Save();
		}

		private void ShowMostPopularChannels_Click(object e, EventArgs f)
		{
			// Same toggle pattern as the recorded-files item: negate Checked, refresh the popular
			// list, then save.
			AppCore.Settings._m.m_bShowMostPopularChannels2 = !((DaldeRix.Skins.SkinToolStripMenuItem)e).Checked;
			AppCore.ChannelListTree.RefreshMostPopular();
			AppCore.Settings._m.Save();
		}

		private void ChannelsContextMenu_Opening(object e, System.ComponentModel.CancelEventArgs f)
		{
			// The tab-select submenu is cleared and rebuilt on every opening, so it lists the
			// current pages in their current order, including any reordering done by drag and
			// drop, without duplicates.
			TreeListSelectContextMenuStrip.DropDownItems.Clear();
			foreach (DaldeRix.Skins.SkinTabPage tabPage in ChannelsTabControl.TabPages)
			{
				DaldeRix.Skins.SkinToolStripMenuItem ddi = new DaldeRix.Skins.SkinToolStripMenuItem();
				ddi.Text = tabPage.Text;
				ddi.Tag = tabPage;
				ddi.Click += new System.EventHandler(TreeListSelectItem_Click);
				TreeListSelectContextMenuStrip.DropDownItems.Add(ddi);
			}

			showListOfRecordedFilesToolStripMenuItem.Checked = AppCore.Settings._m.m_bShowListOfRecordedFiles;
			ContextshowMostPopularChannelsToolStripMenuItem.Checked = AppCore.Settings._m.m_bShowMostPopularChannels2;
			ContextYouTubeToolStripMenuItem.Checked = AppCore.Settings._m.m_bShowYouTubeList;

			AppCore.ChannelTreeBase pTree = GetCurrentTree();
			deleteToolStripMenuItem2.Enabled = (pTree != null);

			ChannelListPropertyToolStripMenuItem2.Enabled = (pTree != null && (pTree.GetTreeType() == typeof(AppCore.FavoriteListTree) || pTree.GetTreeType() == typeof(AppCore.ChannelListTree)));
		}

		private void PlaybackMenu_DropDownOpening(object e, EventArgs f)
		{
			// pGraph may be null, and bPlyed is true when the current video window has a player.
			EngineApi.Graph pGraph = EngineApi.GraphManager.GetCurrentGraph();
			bool bPlyed = CVideoWindowList._m.GetCurrent().GetPlayer() != null;

			EngineApi.VideoWindow pCurrent = CVideoWindowList._m.GetCurrent();

			// Recording can start only during live (non-file) playback that has a player and a
			// graph and is not already recording; stop and cancel need only an active live
			// recording.
			startRecordToolStripMenuItem.Enabled = !pCurrent.IsFilePlayback() && !pCurrent.Recorder.IsRecording() && bPlyed == true && pGraph != null;
			stopRecordToolStripMenuItem.Enabled = !pCurrent.IsFilePlayback() && pCurrent.Recorder.IsRecording();
			cancelRecordToolStripMenuItem.Enabled = !pCurrent.IsFilePlayback() && pCurrent.Recorder.IsRecording();

			teletextToolStripMenuItem.Enabled = ToolButtonTeletext.Enabled;
			subtitleToolStripMenuItem.Enabled = ToolButtonSubtitle.Enabled;
			subtitleToolStripMenuItem.Checked = ToolButtonSubtitle.Checked;
			ePGToolStripMenuItem.Enabled = ToolButtonEpg.Enabled;
			// The mosaic item is disabled while mosaic mode is already active.
			mosaicToolStripMenuItem.Enabled = !CVideoWindowList._m.IsMosaicMode();
		}

		private void SettingsMenu_DropDownOpening(object e, EventArgs f)
		{
			// Device options need an initialized graph manager and a current device; audio and
			// video settings stay available during file playback and are blocked only while a live
			// recording runs.
			bool bInit = EngineApi.GraphManager.IsInitialized();
			deviceOptionsToolStripMenuItem.Enabled = bInit && (EngineApi.DeviceManager.GetCurrentDevice() != null);
			aduioAndVideoSettinsgToolStripMenuItem.Enabled = CVideoWindowList._m.GetCurrent().IsFilePlayback() || !CVideoWindowList._m.GetCurrent().Recorder.IsRecording();
		}

		private void Restore_Click(object e, EventArgs f)
		{
			m_Helper.RestoreWindow();
		}

		private void MainForm_Resize(object e, EventArgs f)
		{
			// m_PreviusWindowStyle starts as null, so the first Resize always stores the state;
			// after that the config is written only when the state actually changes, not on every
			// size change.
			if (m_PreviusWindowStyle == null || WindowState != m_PreviusWindowStyle)
				m_Helper.m_MFConfig.SetWindowState(WindowState);

			m_PreviusWindowStyle = WindowState;

			if (FormWindowState.Minimized == WindowState)
			{
				//audio
				m_Minimize_AudioMuted = false;
				// m_Minimize_LastState is updated only in the non-minimized branch, so it holds
				// the state from before the minimize; for example, Maximized then Minimized stores
				// Maximized here.
				m_Minimize_StateBeforMinimize = m_Minimize_LastState;

				int dwV = 0;
				bool bMute = false;
				EngineApi.AudioControl.GetState(ref dwV, ref bMute);
				// Audio is muted only when the setting is on and sound is not already muted.
				// Recording the volume and the m_Minimize_AudioMuted flag lets the restore path
				// undo only a mute made here and leave the user's own mute alone. Example: volume
				// 70, unmuted, gives SetState(70, true) on minimize and SetState(70, false) on
				// restore.
				if (AppCore.Settings._m.m_bMuteOnMinimize && bMute == false)
				{
					m_Minimize_AudioMuted = true;
					m_Minimize_AudioMuted_V = dwV;

					EngineApi.AudioControl.SetState(dwV, true);
				}
			}
			else
			{
				m_Minimize_LastState = WindowState;
				//audio if saved
				if (AppCore.Settings._m.m_bMuteOnMinimize && m_Minimize_AudioMuted)
				{
					// The flag is cleared before unmuting, so a later non-minimized Resize does
					// not unmute again.
					m_Minimize_AudioMuted = false;
					EngineApi.AudioControl.SetState(m_Minimize_AudioMuted_V, false);
				}
			}

			// In tray-icon mode the minimized form is hidden; Restore_Click, also reached by a
			// left click on the tray icon, brings it back through m_Helper.RestoreWindow.
			if (AppCore.Settings._m.m_bShowIconInTreyBar && FormWindowState.Minimized == WindowState)
				Hide();
		}

		private void UpdateControls()
		{
		}

		private void TrayContextMenu_Opening(object e, System.ComponentModel.CancelEventArgs f)
		{
			EngineApi.Graph pGraph = EngineApi.GraphManager.GetCurrentGraph();

			// Restore is offered only while the form is hidden.
			restoreToolStripMenuItem.Enabled = !Visible;

			// Unlike the playback menu, the tray's start item also requires the record manager not
			// to be busy, but it does not check for a player.
			startRecordToolStripMenuItem1.Enabled = !CVideoWindowList._m.GetCurrent().IsFilePlayback() && !CVideoWindowList._m.GetCurrent().Recorder.IsRecording() && !EngineApi.RecordManager.IsBusy() && pGraph != null;
			stopRecordToolStripMenuItem1.Enabled = !CVideoWindowList._m.GetCurrent().IsFilePlayback() && CVideoWindowList._m.GetCurrent().Recorder.IsRecording();

			muteToolStripMenuItem.Enabled = MuteButton.Enabled;

			int dwV = 0;
			bool bMute = false;

			// If reading the audio state fails, the mute item keeps its previous Checked value.
			bool bRet = EngineApi.AudioControl.GetState(ref dwV, ref bMute);
			if (bRet == true)
			{
				muteToolStripMenuItem.Checked = bMute;
			}
		}

		private void TrayIcon_MouseClick(object e, MouseEventArgs f)
		{
			if (f.Button == MouseButtons.Left)
			{
				Restore_Click(e, f);
			}
		}

		protected override void DefWndProc(ref Message m)
		{
			// bPass marks a message that is answered here and kept from default processing.
			bool bPass = false;
			if (m.Msg == 0x112) // WM_SYSCOMMAND
			{
				// The low four bits of a system-command wParam are masked off before it is
				// compared with command values.
				uint wParam = (uint)(m.WParam.ToInt32() & 0xFFF0);
				// When DisableScreenSaver is set, these two system commands get a result of 0 and
				// never reach base.DefWndProc.
				if ((wParam == 0xF140 || wParam == 0xF170) && AppCore.Settings._m.m_bDisableScreenSaver)
				{
					bPass = true;
					m.Result = (IntPtr)0;
				}
			}
			if (bPass == false)
			{
				// Message 1024 is answered by the graph manager; every other message goes to
				// default processing.
				if (m.Msg == 1024)//WM_GRAPHNOTIFY
				{
					m.Result = EngineApi.GraphManager.OnGraphNotify(m.WParam, m.LParam);
				}
				else
				{
					base.DefWndProc(ref m);
				}
			}
		}

		private void AudioState_Refresh(object e, EventArgs f)
		{
			int dwV = 0;
			bool bMute = false;

			// The engine's volume and mute state are copied into the slider and mute button; on
			// failure both controls stay unchanged.
			bool bRet = EngineApi.AudioControl.GetState(ref dwV, ref bMute);
			if (bRet == true)
			{
				VolumeTrackBar.Value = dwV;
				MuteButton.Checked = bMute;
			}
		}

		private void VolumeTrackBar_ValueChanged(object e, DaldeRix.Skins.SkinTrackBarValueChangedEventArgs f)
		{
			// Changes flagged ByProgram are ignored, so only user moves of the slider are sent to
			// the engine.
			if (f.ByProgram)
				return;
			// The volume is always set unmuted, so moving the slider also clears mute, and the
			// mute button is unchecked to match.
			EngineApi.AudioControl.SetState((int)VolumeTrackBar.Value, false);
			if (AppCore.Osd.manager.osdVolume.IsEnabled())
				AppCore.Osd.manager.osdVolume.Show(null);
			MuteButton.Checked = false;
		}

		private void PluginsMenu_DropDownOpening(object e, EventArgs f)
		{
			// The plugins menu is refilled by the helper on every opening.
			m_Helper.FillPluginsMenu(pluginsToolStripMenuItem);
		}

		private void Scheduler_Click(object e, EventArgs f)
		{
			NotModalForms.Sheduler.InvertShow(this);
		}

		private void DeviceOptions_Click(object e, EventArgs f)
		{
			BDASettingsForm.ShowDeviceDialog(this, EngineApi.Tuners.GetCurrent(), true);
		}

		private void CommonInterface_Click(object e, EventArgs f)
		{
			NotModalFormBase pNotForm = NotModalFormManager._m.CI;
			pNotForm.InvertShow(this);
		}

		private void Zoom100_Click(object e, EventArgs f)
		{
			// The zoom flag becomes the opposite of the item's Checked state as this handler sees
			// it; the same toggle pattern is used for the video panel and the fullscreen panels
			// items.
			m_Helper.m_MFConfig.SetZoom100(Zoom100skinToolStripMenuItem1.Checked == false);
		}

		public void m_VideoTabControl_Selected(object sender, TabControlEventArgs e)
		{
			// Only tabs whose Tag holds a VideoPanel activate a video window; untagged tabs, such
			// as the mosaic tab handled in VideoTabControl_MouseUp, are ignored.
			DaldeRix.Skins.SkinTabControl sTab = (DaldeRix.Skins.SkinTabControl)sender;
			if (sTab.SelectedTab != null && sTab.SelectedTab.Tag != null)
				((EngineApi.VideoPanel)sTab.SelectedTab.Tag).GetVideoWindow().Activate();
		}

		private void CloseVideoTab_Click(object e, EventArgs f)
		{
			// The clicked item's owner strip carries the tab Panel in its Tag, and that Panel's
			// Tag holds the VideoPanel whose window is closed.
			Panel pTab = (Panel)((ToolStripItem)e).Owner.Tag;
			EngineApi.VideoPanel pVP = (EngineApi.VideoPanel)pTab.Tag;
			pVP.GetVideoWindow().Close();
		}

		private void VideoPanel_SizeChanged(object e, EventArgs f)
		{
			// A counter value of -1 is treated as a hidden cursor; any resize of the video panel
			// shows the cursor again and resets the counter to 0.
			if (m_HideMouseCouner == -1)
			{
				System.Windows.Forms.Cursor.Show();
				m_HideMouseCouner = 0;
			}

			if (CVideoWindowList._m != null)
			{
				EngineApi.VideoWindow pCurrent = CVideoWindowList._m.GetCurrent();
				// Only live playback that has a player and a panel gets its video rectangle fitted
				// to the panel's client area; file playback is skipped here.
				if (!pCurrent.IsFilePlayback())
				{
					if (pCurrent.GetPlayer() != null)
					{
						DaldeRix.Skins.SkinPanel pPanel = (DaldeRix.Skins.SkinPanel)(object)pCurrent.GetPlayer().GetPanel();
						if (pPanel != null)
							pCurrent.GetPlayer().SetVideoRect(pPanel.ClientRectangle);
					}
				}
			}
		}

		//-----------------------------------------------------------------------
		private void VideoPanelMenuItem_Click(object e, EventArgs f)
		{
			// The video panel lives in its own form only in multi-form layout, so showing or
			// hiding the whole form applies only there.
			if (IsMultiForm)
			{
				m_Helper.m_MFConfig.SetVideoPanelVisible(videoPanelToolStripMenuItem.Checked == false);
				m_VideoTabControl.FindForm().Visible = m_Helper.m_MFConfig.IsVideoPanelVisible();
			}
		}

		private void VideoTabControl_VisibleChanged(object e, EventArgs f)
		{
			// Each VisibleChanged handler stores the control's visibility in m_MFConfig, so a
			// panel hidden or shown by any means is remembered.
			m_Helper.m_MFConfig.SetVideoPanelVisible(m_VideoTabControl.Visible);
		}

		private void ChannelsTabControl_VisibleChanged(object e, EventArgs f)
		{
			m_Helper.m_MFConfig.SetChannelsPanelVisible(ChannelsTabControl.Visible);
		}

		private void ToolBar_VisibleChanged(object e, EventArgs f)
		{
			m_Helper.m_MFConfig.SetToolBarVisible(ToolBar.Visible);
		}

		private void NavigationPanel_VisibleChanged(object e, EventArgs f)
		{
			m_Helper.m_MFConfig.SetNavigationPanelVisible(NavigationPanel.Visible);
		}

		private void StatusBarPanel_VisibleChanged(object e, EventArgs f)
		{
			m_Helper.m_MFConfig.SetStatusBarVisible(StatusBarPanel.Visible);
		}

		private void MosaicModeMenu_Opening(object e, System.ComponentModel.CancelEventArgs f)
		{
			// The two layout items act as a radio pair, and exactly one of them is checked.
			iconsToolStripMenuItem.Checked = CVideoWindowList._m.IsFullPlaceMode() == false;
			TableToolStripMenuItem13.Checked = CVideoWindowList._m.IsFullPlaceMode();
		}

		private void MosaicMode_Click(object e, EventArgs f)
		{
			// A click on the table item selects full-place mode; any other sender selects the
			// icons layout.
			bool bFullPlaceMode = ((System.Windows.Forms.ToolStripMenuItem)e == TableToolStripMenuItem13);
			iconsToolStripMenuItem.Checked = !bFullPlaceMode;
			TableToolStripMenuItem13.Checked = bFullPlaceMode;
			CVideoWindowList._m.SetFullPlaceMode(bFullPlaceMode);
		}

		private void BlindSearch_Click(object e, EventArgs f)
		{
			// All non-modal forms are closed and the tree filter is cleared before the modal
			// search dialog opens; a form shown with ShowDialog is not disposed when it closes, so
			// it is disposed here.
			NotModalFormManager._m.CloseAllForms();
			ResetTreeFilter();
			BlindSearchForm pForm = new BlindSearchForm();
			pForm.ShowDialog(AppCore.AppManager._m.m_pInterfaceApi.ActionList_GetDialogParent());
			pForm.Dispose();
		}

		private void SaveFileList_Click(object e, EventArgs f)
		{
			// The item is enabled only while a file list exists (see FileMenu_DropDownOpening), so
			// GetFileList is used here without a null check.
			if (savePlaylistDialog1.ShowDialog(AppCore.AppManager._m.m_pInterfaceApi.ActionList_GetDialogParent()) == DialogResult.OK)
			{
				AppCore.ChannelsTreeManager._m.GetFileList().SaveToFile(savePlaylistDialog1.FileName);
			}
		}

		private void FileMenu_DropDownOpening(object e, EventArgs f)
		{
			SaveFileListToolStripMenuItem.Enabled = (AppCore.ChannelsTreeManager._m.GetFileList() != null);
		}

		private void AddChannelList_Click(object e, EventArgs f)
		{
			ResetTreeFilter();
			// The channel list is added only when a channels tree manager exists; the filter is
			// reset in either case.
			if (AppCore.ChannelsTreeManager._m != null)
				((AppCore.IChannelsTreeHost)AppCore.ChannelsTreeManager._m).AddChannelList();
		}

		private void ShowPanelsInFullscreen_Click(object e, EventArgs f)
		{
			m_Helper.m_MFConfig.SetShowPanelsInFullscreen(showPanelsInFullscreenToolStripMenuItem.Checked == false);
		}

		private void DSnamesLink_Click(object e, EventArgs f)
		{
			AppCore.AppManager._m.OpenUrl(AppCore.EResource.Nodes__Menu__DSnames_url);
		}

		private void ContactInfo_Click(object e, EventArgs f)
		{
			AppCore.AppManager._m.OpenUrl(AppCore.EResource.Nodes__Menu__contact_info);
		}

		private void AspectRatioMenu_DropDownOpening(object e, EventArgs f)
		{
			// Without a renderer the value is 0 cast to AspectRatio, so no item is checked unless
			// one of the four compared values equals 0.
			EngineApi.AspectRatio etype = m_Helper.ActionList_GetCurrentGraph().GetRenderer() != null ? m_Helper.ActionList_GetCurrentGraph().GetRenderer().GetAspectRatio() : 0;
			Ratio_AutoToolStripMenuItem.Checked = etype == EngineApi.AspectRatio.WST_Auto;
			Ratio_4_3_toolStripMenuItem25.Checked = etype == EngineApi.AspectRatio.WST_4_3;
			Ratio_16_9_toolStripMenuItem26.Checked = etype == EngineApi.AspectRatio.WST_16_9;
			Ratio_Free_ToolStripMenuItem.Checked = etype == EngineApi.AspectRatio.WST_Free;
		}

		private void AspectRatio_Click(object e, EventArgs f)
		{
			if (m_Helper.ActionList_GetCurrentGraph().GetRenderer() != null)
			{
				// If the sender matches none of the four items, Auto is used; nothing happens at
				// all when there is no renderer.
				EngineApi.AspectRatio ratio = EngineApi.AspectRatio.WST_Auto;

				if (e == Ratio_AutoToolStripMenuItem)
					ratio = EngineApi.AspectRatio.WST_Auto;
				if (e == Ratio_4_3_toolStripMenuItem25)
					ratio = EngineApi.AspectRatio.WST_4_3;
				if (e == Ratio_16_9_toolStripMenuItem26)
					ratio = EngineApi.AspectRatio.WST_16_9;
				if (e == Ratio_Free_ToolStripMenuItem)
					ratio = EngineApi.AspectRatio.WST_Free;
				AppCore.AppManager._m.SetAspectRatio(m_Helper.ActionList_GetCurrentGraph(), ratio);
			}
		}

		private void CheckForUpdates_Click(object e, EventArgs f)
		{
			// The update check is skipped in advanced mode; its first argument is true only when a
			// sender is supplied.
			if (AppCore.Flags._m.Check(AppCore.Flags.EFlags.EF_IsAdvancedMode, false))
				return;
			AppCore.UpdateManager._m.CheckForUpdates(e != null, true);
		}

		private void EqualizarPanel_VisibleChanged(object e, EventArgs f)
		{
			m_Helper.m_MFConfig.SetNavigationPanelVisible(EqualizarPanel.Visible);
			// The equalizer button's checked state is set from the stored flag after the panel's
			// visibility is saved.
			EqualizerskinButton.Checked = m_Helper.m_MFConfig.IsNavigationPanelVisible();
		}

		private void EqualizerButton_Click(object e, EventArgs f)
		{
			// The stored flag is toggled first, and the button and panel are then set from it.
			m_Helper.m_MFConfig.SetNavigationPanelVisible(m_Helper.m_MFConfig.IsNavigationPanelVisible() == false);
			EqualizerskinButton.Checked = m_Helper.m_MFConfig.IsNavigationPanelVisible();
			EqualizarPanel.Visible = m_Helper.m_MFConfig.IsNavigationPanelVisible();
		}

		private void Agc_Click(object e, EventArgs f)
		{
			// The AGC settings are read, Enabled is flipped, and the whole object is written back,
			// so every other field keeps its current value.
			EngineApi.AudioProcessing.AgcSettings agc = EngineApi.AudioProcessing.AgcSettings.Get();
			agc.Enabled = !agc.Enabled;
			EngineApi.AudioProcessing.AgcSettings.Set(agc);
		}

		private void AudioContextMenu_Opening(object e, System.ComponentModel.CancelEventArgs f)
		{
			EngineApi.AudioProcessing.AgcSettings agc = EngineApi.AudioProcessing.AgcSettings.Get();
			// The AGC item is disabled when AGC is unsupported, but its check mark still shows the
			// stored Enabled value.
			AgcToolStripMenuItem.Enabled = agc.Supported;
			AgcToolStripMenuItem.Checked = agc.Enabled;
		}

		private void VideoTabControl_MouseUp(object e, MouseEventArgs f)
		{
			// A mouse-up on the video tab strip closes the selected tab's content: a tagged tab
			// closes its video window.
			if (m_VideoTabControl == null || m_VideoTabControl.SelectedTab == null)
				return;

			if (m_VideoTabControl.SelectedTab.Tag != null)
			{
				((EngineApi.VideoPanel)m_VideoTabControl.SelectedTab.Tag).GetVideoWindow().Close();
			}
			else
			{
				// An untagged tab is compared with the mosaic panel by its first child control
				// and, if they match, mosaic playback stops; this assumes the tab has at least one
				// child.
				Control pTab = (Control)m_VideoTabControl.SelectedTab.Controls[0];
				if (pTab == MosaicChannels._m.GetMosaicPanel(false))
					MosaicChannels._m.Stop();
			}
		}

		private void Subtitle_Click(object e, EventArgs f)
		{
			// Subtitles are set to the opposite of the engine's current shown state, and the
			// helper is then notified of the change.
			AppCore.Osd.manager.SetSubtitlesVisible(EngineApi.Subtitles.IsShown() == false);
			m_Helper.ActionList_OnSubtitleChangeStatus();
		}

		private void PostProcessor_Click(object e, EventArgs f)
		{
			// The clicked item's Tag is expected to hold a PostProcessorId.
			EngineApi.PostProcessorId pProccesId = (EngineApi.PostProcessorId)((ToolStripMenuItem)e).Tag;
			EngineApi.PostProcessing.Select(EngineApi.PostProcessType.EPP_Video, pProccesId);
		}

		private void VisualizationVideoMenu_DropDownOpening(object e, EventArgs f)
		{
			// The post-processing menu is rebuilt on every opening, with the disabled item and the
			// shared click handler passed to the helper.
			m_Helper.FillPostProcessingMenu(visualizationVideoToolStripMenuItem, VisualizationVideoDisabledToolStripMenuItem, new System.EventHandler(this.PostProcessor_Click));
		}

		private void VisualizationMenu_DropDownOpening(object e, EventArgs f)
		{
			// Same rebuild as the video visualization menu, for the other menu item.
			m_Helper.FillPostProcessingMenu(visualizationToolStripMenuItem, VisualizationDisabledToolStripMenuItem, new System.EventHandler(this.PostProcessor_Click));
		}


		//-----------------------------------------------------------------------
		TabPage GetTabPageFromPoint(Point point)
		{
			// Hit-tests tab headers with a point in the control's client coordinates and returns
			// the first page whose header contains it, or null over empty strip space.
			TabPage toReturn = null;

			for (int i = 0; i < ChannelsTabControl.TabPages.Count; ++i)
			{
				if (ChannelsTabControl.GetTabRect(i).Contains(point))
				{
					toReturn = ChannelsTabControl.TabPages[i];
					break;
				}
			}

			return toReturn;
		}

		/// <summary>
		/// Returns the page's position in ChannelsTabControl, or -1 when the page is not one of its
		/// tabs.
		/// </summary>
		int GetTabPageIndex(TabPage page)
		{
			for (int i = 0; i < ChannelsTabControl.TabPages.Count; ++i)
			{
				if (ChannelsTabControl.TabPages[i] == page) return i;
			}

			return -1;
		}

		private void ChannelsTabControl_MouseDown(object e, MouseEventArgs f)
		{
			if (ChannelsTabControl == null)
				return;

			// A left press on a tab header arms the drag flag; MouseMove starts at most one
			// DoDragDrop per press and clears the flag.
			Point point = new Point(f.X, f.Y);
			TabPage page = GetTabPageFromPoint(point);
			if (page != null && f.Button == MouseButtons.Left)
				m_LastClickForTabControlDD = true;
		}

		private void ChannelsTabControl_MouseMove(object e, MouseEventArgs f)
		{
			if (ChannelsTabControl == null)
				return;

			Point point = new Point(f.X, f.Y);
			TabPage page = GetTabPageFromPoint(point);
			if (page != null && f.Button == MouseButtons.Left && m_LastClickForTabControlDD == true)
			{
				m_LastClickForTabControlDD = false;
				DoDragDrop(page, DragDropEffects.Move);
			}
		}

		private void ChannelsTabControl_DragOver(object e, DragEventArgs f)
		{
			// The effect stays None unless a SkinTabPage from this same control is dragged over
			// any place other than its own header, including empty strip space; DragDrop ignores
			// drops where there is no target tab.
			f.Effect = DragDropEffects.None;
			if (f.Data.GetDataPresent(typeof(DaldeRix.Skins.SkinTabPage)))
			{
				TabPage page = (TabPage)f.Data.GetData(typeof(DaldeRix.Skins.SkinTabPage));
				if (page.Parent == ChannelsTabControl)
				{
					// Drag event coordinates are screen-based, so they are converted to client
					// coordinates before hit-testing.
					Point point = ChannelsTabControl.PointToClient(new Point(f.X, f.Y));
					TabPage draggedOverPage = GetTabPageFromPoint(point);

					if (draggedOverPage != page)
					{
						f.Effect = DragDropEffects.Move;
					}
				}
			}
		}

		private void ChannelsTabControl_DragDrop(object e, DragEventArgs f)
		{
			if (f.Data.GetDataPresent(typeof(DaldeRix.Skins.SkinTabPage)))
			{
				TabPage page = (TabPage)f.Data.GetData(typeof(DaldeRix.Skins.SkinTabPage));
				if (page.Parent == ChannelsTabControl)
				{
					Point point = ChannelsTabControl.PointToClient(new Point(f.X, f.Y));
					TabPage draggedOverPage = GetTabPageFromPoint(point);

					if (draggedOverPage != null && draggedOverPage != page)
					{
						int dropPageIndex = ChannelsTabControl.TabPages.IndexOf(draggedOverPage);

						System.Drawing.Rectangle dropPageBounds = ChannelsTabControl.GetTabRect(dropPageIndex);

						// A drop on the left half of the target inserts before it and a drop on
						// the right half inserts after it. The decrement makes up for the indices
						// that shift down when the dragged page is removed. Example with tabs A,
						// B, C, D: dragging A onto C's left half gives index 2, decremented to 1,
						// so the order becomes B, A, C, D. Dragging D onto B's left half gives
						// index 1 and the order becomes A, D, B, C.
						bool after = (point.X < dropPageBounds.Left + (dropPageBounds.Width / 2));
						int insertIndex = dropPageIndex + (after ? 0 : 1);

						if (insertIndex > ChannelsTabControl.TabPages.IndexOf(page))
						{
							insertIndex--;
						}

						// The page is removed and reinserted, then selected, and the new tab order
						// is saved through the channels tree host.
						ChannelsTabControl.TabPages.Remove(page);
						ChannelsTabControl.TabPages.Insert(insertIndex, page);
						ChannelsTabControl.SelectedTab = page;

						((AppCore.IChannelsTreeHost)AppCore.ChannelsTreeManager._m).SaveTabsOrder();
					}
				}
			}
		}

		/// <summary>
		/// Clears the current tree's filter by passing null, and does nothing when no tree is
		/// current.
		/// </summary>
		internal void ResetTreeFilter()
		{
			AppCore.ChannelTreeBase pTree = GetCurrentTree();
			if (pTree != null)
				pTree.SetFilter(null);
		}
	}
}
