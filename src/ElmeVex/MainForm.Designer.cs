using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DaldeRix;
using DaldeRix.Skins;

namespace ElmeVex 
{
    public partial class MainForm : FittedForm
    {
        private DaldeRix.Skins.SkinToolStripMenuItem aduioAndVideoSettinsgToolStripMenuItem;
        private void ContextshowMostPopularChannelsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            m_Helper.m_Profile.m_bShowMostPopularChannels2 = !((SkinToolStripMenuItem)sender).Checked;
            m_TvPopularProg.UpdateList();
            m_Helper.m_Profile.SaveProfiles();
        }
        private void TreeListContextMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            TreeListSelectContextMenuStrip.DropDownItems.Clear();
            SkinToolStripMenuItem M;
            foreach (SkinTabPage T in ChannelsTabControl.TabPages)
            {
                M = new SkinToolStripMenuItem();
                M.Text = T.Text;
                M.Tag = T;
                M.Click +=new EventHandler(TreeListSelectMenuItem_Click);
                TreeListSelectContextMenuStrip.DropDownItems.Add(M);
            }

            showListOfRecordedFilesToolStripMenuItem.Checked = m_Helper.m_Profile.m_bShowListOfRecordedFiles;
            ContextshowMostPopularChannelsToolStripMenuItem.Checked = m_Helper.m_Profile.m_bShowMostPopularChannels2;
            ContextYouTubeToolStripMenuItem.Checked = m_Helper.m_Profile.m_bShowYouTubeList;

            TreeWindow T1 = GetCurrentTree();
            deleteToolStripMenuItem2.Enabled = T1 != null;
            ChannelListPropertyToolStripMenuItem2.Enabled = (T1 != null) && (T1.GetSourceTreeType() == typeof(SourceMain));
        }
        private void videoToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            DVBDevice Dev = DevLoader.GetCurrentEngine();
            bool HasVideo = CVideoWindowList.m_CVideoWindowList.GetCurrentChannelVideoCtrl().GetCurrentVideo() != null;

            DaldeRix.Skins.CVideoWindowList.CVideoWindow FocusVideoWin = CVideoWindowList.m_CVideoWindowList.GetCurrentChannelVideoCtrl();

            startRecordToolStripMenuItem.Enabled = 
                (!FocusVideoWin.FullScreen) && (!FocusVideoWin.FullScreen_Main.FullScreen) && HasVideo && (Dev != null);
            stopRecordToolStripMenuItem.Enabled =
                (!FocusVideoWin.FullScreen) && (FocusVideoWin.FullScreen_Main.FullScreen);
            cancelRecordToolStripMenuItem.Enabled =
                (!FocusVideoWin.FullScreen) && (FocusVideoWin.FullScreen_Main.FullScreen);

            teletextToolStripMenuItem.Enabled = ToolButtonTeletext.Enabled;
            subtitleToolStripMenuItem.Enabled = ToolButtonSubtitle.Enabled;
            subtitleToolStripMenuItem.Checked = ToolButtonSubtitle.Checked;
            ePGToolStripMenuItem.Enabled = ToolButtonEpg.Enabled;

            mosaicToolStripMenuItem.Enabled = !CVideoWindowList.m_CVideoWindowList.InMosaicMode();
        }
        private void settingsToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            bool ok = DevLoader.HasLoadedDevice();
            DiSEqCToolStripMenuItem.Enabled = ok;
            deviceOptionsToolStripMenuItem.Enabled = ok && (DevLoader.GetCurrentBDADevice() != null);
            aduioAndVideoSettinsgToolStripMenuItem.Enabled = 
                CVideoWindowList.m_CVideoWindowList.GetCurrentChannelVideoCtrl().FullScreen ||
                !CVideoWindowList.m_CVideoWindowList.GetCurrentChannelVideoCtrl().FullScreen_Main.FullScreen;
            cAMInterfaceToolStripMenuItem.Enabled = m_Helper.m_Profile.m_bEnableCI;
        }
		
		private void TrayIcon_Click( object sender, EventArgs e )
		{
			m_Helper.TrayClicked();
		}
		
		private void MainForm_Resize( object sender, EventArgs e )
		{
			if (FormWindowState.Minimized == WindowState)
			{
				m_Minimize_AudioMuted = false;
				m_Minimize_StateBeforMinimize = m_Minimize_LastState;
				int Val = 0;
				bool Mute = false;
				DevLoader.GetAudioVolumeState(ref Val, ref Mute);
				if (m_Helper.m_Profile.m_bMuteOnMinimize && !Mute)
				{
					m_Minimize_AudioMuted = true;
					m_Minimize_AudioMuted_V = Val;
					DevLoader.SetAudioVolumeState(Val, true);
				}
			}
			else
			{
				m_Minimize_LastState = WindowState;
				if (m_Helper.m_Profile.m_bMuteOnMinimize && m_Minimize_AudioMuted)
				{
					DevLoader.SetAudioVolumeState(m_Minimize_AudioMuted_V, false);
					m_Minimize_AudioMuted = false;
				}
			}
			if (m_Helper.m_Profile.m_bShowIconInTreyBar && FormWindowState.Minimized == WindowState)
			{
				Hide();
			}
		}
		
		private void TrayContextMenuStrip_Opening( object sender, System.ComponentModel.CancelEventArgs e )
		{
			DVBDevice Dev = DevLoader.GetCurrentEngine();
			restoreToolStripMenuItem.Enabled = !this.Visible;

			startRecordToolStripMenuItem1.Enabled =
				(!CVideoWindowList.m_CVideoWindowList.GetCurrentChannelVideoCtrl().FullScreen) &&
				(!CVideoWindowList.m_CVideoWindowList.GetCurrentChannelVideoCtrl().FullScreen_Main.FullScreen) && 
				(!DaldeRix.Scheduler.RecordScheduler.CheckForOverlappingProgram()) && (Dev != null);
			stopRecordToolStripMenuItem1.Enabled = 
				(!CVideoWindowList.m_CVideoWindowList.GetCurrentChannelVideoCtrl().FullScreen) && 
				(CVideoWindowList.m_CVideoWindowList.GetCurrentChannelVideoCtrl().FullScreen_Main.FullScreen);
			muteToolStripMenuItem.Enabled = MuteButton.Enabled;
			int Val = 0;
			bool Mute = false;
			if (DevLoader.GetAudioVolumeState(ref Val, ref Mute))
			{
				muteToolStripMenuItem.Checked = Mute;
			}
		}
		
		private void TrayIcon_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				TrayIcon_Click(sender, e);
			}
		}
		
		protected override void DefWndProc(ref System.Windows.Forms.Message m)
		{
			if (m.Msg == 0x0112)
			{
				uint wParam = (uint)(m.WParam.ToInt32() & 0xFFF0);
				if (wParam == 0xF140 || wParam == 0xF170)
				{	// SC_SCREENSAVE
					if (m_Helper.m_Profile.m_bDisableScreenSaver)
					{
						m.Result = (IntPtr)0;
						return;
					}
				}
			}
			if (m.Msg == 0x0400)
			{
				m.Result = DevLoader.ProcessUserMessage(m.WParam, m.LParam);
				return;
			}
			base.DefWndProc(ref m);
		}

		private void UpdateVolumeState( object sender, EventArgs e )
		{
			int Val = 0;
			bool Mute = false;
			if (DevLoader.GetAudioVolumeState(ref Val, ref Mute))
			{
                VolumeTrackBar.Value = Val;
				MuteButton.Checked = Mute;
			}
		}
		
		private void VolumeTrackBar_ValueChanged( object sender, SkinTrackBarValueChangedEventArgs e )
		{
			if (e.ByProgram)
				return;
			DevLoader.SetAudioVolumeState( (int)VolumeTrackBar.Value, false );
			if (m_Helper.m_Profile.manager.osdVolume.IsVisible())
			{
				m_Helper.m_Profile.manager.osdVolume.Show(null);
			}
			MuteButton.Checked = false;
		}
		
		private void pluginsToolStripMenuItem_DropDownOpening( object sender, EventArgs e )
		{
			m_Helper.FillEffectMenu(pluginsToolStripMenuItem);
		}
		
		private void schedulerToolStripMenuItem_Click( object sender, EventArgs e )
		{
			SchedulerForm F = new SchedulerForm();
			F.ShowDialog(this);
		}
		
		private void deviceOptionsToolStripMenuItem_Click( object sender, EventArgs e )
		{
			BDASettingsForm.ShowDeviceDialog(this, DevLoader.GetCurrentDeviceLogicalId(), true);
		}
		
		private void cAMInterfaceToolStripMenuItem_Click( object sender, EventArgs e )
		{
			CIForm F = new CIForm();
			F.ShowDialog(this);
		}

		private void Zoom100skinToolStripMenuItem1_Click( object sender, EventArgs e )
		{
			Zoom100skinToolStripMenuItem1.Checked = !Zoom100skinToolStripMenuItem1.Checked;
			SetFittedFormMode(m_Helper.TypeToSize(m_Helper.m_Mode), (m_Helper.m_Mode == EMainFormMode.Mode_Full) || 
				(m_Helper.m_Mode == EMainFormMode.Mode_Video && Zoom100skinToolStripMenuItem1.Checked ) ? FormBorderStyle.None : FormBorderStyle.Sizable);
			if( Zoom100skinToolStripMenuItem1.Checked )
			{
				m_Helper.ZoomToVideoSize();
			}
		}
		
		public void m_VideoTabControl_Selected( object sender, System.Windows.Forms.TabControlEventArgs e )
		{
			SkinTabControl T = (SkinTabControl)sender;
			if ((T.SelectedTab != null) && (T.SelectedTab.Tag != null))
			{
				((CVideoWindowList.CVideoWindow)T.SelectedTab.Tag).GetMainForm().OnGotFocus();
			}
		}
		
		private void fullScreenToolStripMenuItem_Click( object sender, EventArgs e )
		{
			Panel Tmp = (Panel)((ToolStripMenuItem)sender).Owner.Tag;
			CVideoWindowList.CVideoWindow FocusVideoWin = (CVideoWindowList.CVideoWindow)Tmp.Tag;
			FocusVideoWin.GetMainForm().SwitchToFullScreen();
		}
		
		private void VideoPanel_ShowCursor( object sender, EventArgs e )
		{
			if (m_HideMouseCouner == -1)
			{
				Cursor.Show();
				m_HideMouseCouner = 0;
			}
		}
		private void videoPanelToolStripMenuItem_Click( object sender, EventArgs e )
		{
			videoPanelToolStripMenuItem.Checked = !videoPanelToolStripMenuItem.Checked;
			m_VideoTabControl.FindForm().Visible = videoPanelToolStripMenuItem.Checked;
		}
		
		private void VideoTabControl_VisibleChanged( object sender, EventArgs e )
		{
			videoPanelToolStripMenuItem.Checked = m_VideoTabControl.Visible;
		}
		
		private void ChannelsTabControl_VisibleChanged( object sender, EventArgs e )
		{
			channelListToolStripMenuItem1.Checked = ChannelsTabControl.Visible;
		}
		
		private void ToolBar_VisibleChanged( object sender, EventArgs e )
		{
			toolbarToolStripMenuItem.Checked = ToolBar.Visible;
		}
		
		private void NavigationPanel_VisibleChanged( object sender, EventArgs e )
		{
			navigationToolStripMenuItem.Checked = NavigationPanel.Visible;
		}
		
		private void StatusBarPanel_VisibleChanged( object sender, EventArgs e )
		{
			statusbarToolStripMenuItem.Checked = StatusBarPanel.Visible;
		}
		
		private void registrationToolStripMenuItem_Click( object sender, EventArgs e )
		{
			ProgDVBRegistrationForm reg = new ProgDVBRegistrationForm();
			reg.ShowDialog( this );
		}
		
		private void videoWindowsViewContextMenu_Opening( object sender, System.ComponentModel.CancelEventArgs e )
		{
			iconsToolStripMenuItem.Checked = !CVideoWindowList.m_CVideoWindowList.GetTableView();
			TableToolStripMenuItem13.Checked = CVideoWindowList.m_CVideoWindowList.GetTableView();
		}
		private void videoWindowsView_Click( object sender, EventArgs e )
		{
			bool Tab = (sender == TableToolStripMenuItem13);
			iconsToolStripMenuItem.Checked = !Tab;
			TableToolStripMenuItem13.Checked = Tab;
			CVideoWindowList.m_CVideoWindowList.SetTableView(Tab);
		}
		
		private void blindSearchToolStripMenuItem_Click( object sender, EventArgs e )
		{
			SetNewNameOnCurrentTree();
			BlindSearchForm F = new BlindSearchForm();
			F.ShowDialog(this);
		}
		
		private void SaveFileListToolStripMenuItem_Click( object sender, EventArgs e )
		{
			if (savePlaylistDialog1.ShowDialog(this) == DialogResult.OK)
			{
				((MainWindow)m_SourceMain.GetPlayWindow()).m_ChannelListWindow.MakeStreamerFile(savePlaylistDialog1.FileName);
			}
		}
		
		private void fileToolStripMenuItem_DropDownOpening( object sender, EventArgs e )
		{
			SaveFileListToolStripMenuItem.Enabled = ((MainWindow)m_SourceMain.GetPlayWindow()).m_ChannelListWindow != null;
		}
		
		private void createLiveListToolStripMenuItem_Click( object sender, EventArgs e )
		{
			SetNewNameOnCurrentTree();
			if (m_SourceMyChannels != null)
			{
				((MyChannelsWindow)m_SourceMyChannels.GetPlayWindow()).CreateLiveList();
			}
		}
		
		private void showPanelsInFullscreenToolStripMenuItem_Click( object sender, EventArgs e )
		{
			showPanelsInFullscreenToolStripMenuItem.Checked = !showPanelsInFullscreenToolStripMenuItem.Checked;
		}
		
		private void PostMessageLink_Click( object sender, EventArgs e )
		{
			CPostMessageLinkManager.Instance.SendMessage_( (string)((ToolStripMenuItem)sender).Owner.Tag ) ;
		}
		private void PostMessageLink2_Click( object sender, EventArgs e )
		{
			CPostMessageLinkManager.Instance.SendMessage_( (string)(((ToolStripMenuItem)sender).Owner.Tag) );
		}
		
		private void aspectRatioToolStripMenuItem_DropDownOpening( object sender, EventArgs e )
		{
			EVideoFormat Format = m_Helper.ActionList_GetCurrentGraph().GetCurrentVideo()==null ? EVideoFormat.Auto : m_Helper.ActionList_GetCurrentGraph().GetCurrentVideo().GetVideoFormat();

			Ratio_AutoToolStripMenuItem.Checked = Format == EVideoFormat.Auto;
			Ratio_4_3_toolStripMenuItem25.Checked = Format == EVideoFormat.VideoFormat_4_3;
			Ratio_16_9_toolStripMenuItem26.Checked = Format == EVideoFormat.VideoFormat_16_9;
			Ratio_Free_ToolStripMenuItem.Checked = Format == EVideoFormat.Free;
		}
		private void Ratio_ToolStripMenuItem_Click( object sender, EventArgs e )
		{
			if (m_Helper.ActionList_GetCurrentGraph().GetCurrentVideo() != null)
			{
				EVideoFormat Format = EVideoFormat.Auto;
				if (sender == Ratio_AutoToolStripMenuItem) Format = EVideoFormat.Auto;
				if (sender == Ratio_4_3_toolStripMenuItem25) Format = EVideoFormat.VideoFormat_4_3;
				if (sender == Ratio_16_9_toolStripMenuItem26) Format = EVideoFormat.VideoFormat_16_9;
				if (sender == Ratio_Free_ToolStripMenuItem) Format = EVideoFormat.Free;
				m_Helper.m_Profile.ChangeGraphSetupProperty( m_Helper.ActionList_GetCurrentGraph(), Format );
			}
		}
		
		private void timeShiftToolStripMenuItem_Click( object sender, EventArgs e )
		{
			if (m_Helper.ActionList_CheckMode(CGraph.EFlags.Main, false))
				return;

			OnTimeShift( sender != null, true );
		}
		
		private void EqualizarPanel_VisibleChanged( object sender, EventArgs e )
		{
			equalizerToolStripMenuItem.Checked = EqualizarPanel.Visible;
			EqualizerskinButton.Checked = equalizerToolStripMenuItem.Checked;
		}
		
		private void equalizerToolStripMenuItem_Click( object sender, EventArgs e )
		{
			equalizerToolStripMenuItem.Checked = !equalizerToolStripMenuItem.Checked;
			EqualizerskinButton.Checked = equalizerToolStripMenuItem.Checked;
			EqualizarPanel.Visible = equalizerToolStripMenuItem.Checked;
		}
		
		private void AgcToolStripMenuItem_Click( object sender, EventArgs e )
		{
			DevLoader.AGC_Settings G = DevLoader.GetSettings_AGC();
			G.Enabled = !G.Enabled;
			DevLoader.SetSettings_AGC( G );
		}
		
		private void AgcContextMenu_Opening( object sender, System.ComponentModel.CancelEventArgs e )
		{
			DevLoader.AGC_Settings G = DevLoader.GetSettings_AGC();
			AgcToolStripMenuItem.Enabled = G.Usable;
			AgcToolStripMenuItem.Checked = G.Enabled;
		}
		
		private void m_VideoTabControl_MouseDoubleClick( object sender, System.Windows.Forms.MouseEventArgs e )
		{
			if( m_VideoTabControl == null || m_VideoTabControl.SelectedTab == null )
				return;
			if (m_VideoTabControl.SelectedTab.Tag != null)
			{
				((CVideoWindowList.CVideoWindow)m_VideoTabControl.SelectedTab.Tag).GetMainForm().SwitchToFullScreen();
			}
			else if (m_VideoTabControl.SelectedTab.Controls[0] == MosaicChannels.Instace.GetMosaicPanel(false))
			{
			    // Stop Mosaic
				MosaicChannels.Instace.Stop();
			}
		}
		
		private void subtitleToolStripMenuItem_Click( object sender, EventArgs e )
		{
			m_Helper.m_Profile.manager.OnSubtitle( !CVideoWindowList.m_CVideoWindowList.GetShowSubtitle() );
			m_Helper.ActionList_OnSubtitleChangeStatus();
		}
		private void WideScreenModeMenuItem_Click( object sender, EventArgs e )
		{
			CVideoWindowList.EWideScreenMode New = (CVideoWindowList.EWideScreenMode)((ToolStripMenuItem)sender).Tag;
			CVideoWindowList.m_CVideoWindowList.SetMode( CVideoWindowList.EWideScreenModeType.Options, New );
		}
		private void visualizationVideoToolStripMenuItem_DropDownOpening( object sender, EventArgs e )
		{
			m_Helper.CreateEffectMenu( visualizationVideoToolStripMenuItem, VisualizationVideoDisabledToolStripMenuItem, new EventHandler(WideScreenModeMenuItem_Click) );
		}
		private void visualizationToolStripMenuItem_DropDownOpening( object sender, EventArgs e )
		{
			m_Helper.CreateEffectMenu( visualizationToolStripMenuItem, VisualizationDisabledToolStripMenuItem, new EventHandler(WideScreenModeMenuItem_Click) );
		}

		private TabPage GetTabAt(Point TPoint) 
		{
			TabPage TPage = null;
			for (int i = 0; i < ChannelsTabControl.TabPages.Count; i++)
			{
				if ( ChannelsTabControl.GetTabRect(i).Contains(TPoint) ) 
				{
					TPage = ChannelsTabControl.TabPages[i];
					break;
				}
			}
			return TPage;
		}
		private int GetTabPosition(TabPage Page) 
		{
			int TPos =-1;
			for (int i = 0; i < ChannelsTabControl.TabPages.Count; i++)
			{
				if ( ChannelsTabControl.TabPages[i] == Page ) 
				{
					TPos = i;
					break;
				}
			}
			return TPos;
		}

		private void ChannelsTabControl_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (ChannelsTabControl == null)
				return;
			Point TabP = new Point(e.X, e.Y);
			TabPage Page = GetTabAt(TabP); 
			if (Page != null) 
			{
				if (e.Button == MouseButtons.Left)
					m_LastClickForTabControlDD = true;
			}
		}

		private void ChannelsTabControl_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (ChannelsTabControl == null)
				return;
			Point TabP = new Point(e.X, e.Y);
			TabPage Page = GetTabAt(TabP); 
			if (Page != null) 
			{
				if (e.Button == MouseButtons.Left)
				{
					if (m_LastClickForTabControlDD)
					{
						m_LastClickForTabControlDD = false;
						DoDragDrop(Page, DragDropEffects.Move);
					}
				}
			}
		}

		private void ChannelsTabControl_DragOver(object sender, DragEventArgs e)
		{
			e.Effect=DragDropEffects.None;
			// Converting the object attached to drag and drop operation to TabPage
			if (e.Data.GetDataPresent(typeof(DaldeRix.Skins.SkinTabPage))) 
			{
				TabPage Page = (TabPage)e.Data.GetData(typeof(DaldeRix.Skins.SkinTabPage));
				if (Page.Parent == ChannelsTabControl) 
				{
					Point TabP = ChannelsTabControl.PointToClient(new Point(e.X,e.Y));
					TabPage Page1 = GetTabAt(TabP);
					if (Page1 != Page) 
					{
						e.Effect=DragDropEffects.Move;
					} 
				}
			}
		}

		private void ChannelsTabControl_DragDrop(object sender, DragEventArgs e)
		{
			if (e.Data.GetDataPresent(typeof(DaldeRix.Skins.SkinTabPage))) 
			{
				// Retreiving the page to drag
				TabPage DragPage = (TabPage)e.Data.GetData(typeof(DaldeRix.Skins.SkinTabPage));
				if (DragPage.Parent == ChannelsTabControl) 
				{
					// Getting current position in client coordination 
					Point TabP = ChannelsTabControl.PointToClient(new Point(e.X,e.Y));
					// Retreieving the page over which we want to do insertion
					TabPage DropPage = GetTabAt(TabP);
					// InsertionIndex is the index where we have to do the insertion of the 
					int InsertionIndex = ChannelsTabControl.TabPages.IndexOf(DropPage);

					if (DropPage != null && DropPage != DragPage) 
					{
						Rectangle TrayBar = ChannelsTabControl.GetTabRect(InsertionIndex);
						int Pos = (TabP.X < TrayBar.Left + TrayBar.Width/2) ? 0 : 1;
						int PagePos = Pos + InsertionIndex;
						if (PagePos > ChannelsTabControl.TabPages.IndexOf(DragPage)) 
						{
							PagePos--;
						}
						// Removing the page which is being dragged
						ChannelsTabControl.TabPages.Remove(DragPage);
						// Inserting the dragged page at a new position
						ChannelsTabControl.TabPages.Insert(PagePos, DragPage);
						// Making the dragged page the selected page
						ChannelsTabControl.SelectedTab = DragPage;
						((MainForm)(DevLoader.GetInstance(null, null))).OnMainPageOrderChanged();
					}
				}
			}
		}
		private void SetNewNameOnCurrentTree()
        {
			TreeWindow T1 = GetCurrentTree();
            if(T1 != null)
			    T1.SetNameNewFirst(null);
        }
		private void MainForm_KeyPress( object sender, System.Windows.Forms.KeyPressEventArgs e )
		{
			if( e.KeyChar == (char)27 )
				return;
			if( e.KeyChar >= ' ' )
				m_QuickUrlPanelControl.MySetFocus();
		}
		private void quickLineToolStripMenuItem_Click( object sender, EventArgs e )
		{
			quickLineToolStripMenuItem.Checked = !QuickUrlPanel.Visible;
			QuickUrlPanel.Visible = quickLineToolStripMenuItem.Checked;
		}
		public void AddChannelList(List<CChannelInfo> list)
		{
			m_SourceMain.ProcessChannelList_( this, list );
		}
		private void ContextYouTubeToolStripMenuItem_Click( object sender, EventArgs e )
		{
			m_Helper.m_Profile.m_bShowYouTubeList = !((SkinToolStripMenuItem)sender).Checked;
			m_TvYouTubeProg.UpdateList();
			m_Helper.m_Profile.SaveProfiles();
		}
		private void ExportCsvColumns_Click( object sender, EventArgs e )
		{
			TreeWindow T1 = GetCurrentTree();
			if( T1 == null )
				return;
			T1.m_SourceTree.ExportCSV( (ChannelListColumnEnum)((ToolStripMenuItem)sender).Tag );
		}
		private void ExportCsvFormat_Click( object sender, EventArgs e )
		{
			TreeWindow T1 = GetCurrentTree();
			if( T1 == null )
				return;
			T1.m_SourceTree.ExportCSV( (EExportedFromater)((ToolStripMenuItem)sender).Tag );
		}
		private void undeleteChannelsToolStripMenuItem_Click( object sender, EventArgs e )
		{
			TreeWindow T1 = GetCurrentTree();
			if( T1 == null )
				return;
			UndeleteChannelsForm UF = new UndeleteChannelsForm(T1.m_SourceTree);
			UF.ShowDialog(this);
		}
		private void shareToolStripMenuItem_Click( object sender, EventArgs e )
		{
			ShareForm.Instance.ShowShareDialog(this);
		}
		private void watchDogToolStripMenuItem_Click( object sender, EventArgs e )
		{
			m_Helper.ExecWatchDog();
		}
		void MosaicChannelsAbortEvent(MosaicChannels sender, int Step, int NrLockedChannels)
		{
			m_StatusBarManager.SetMosaicStatus(Step, NrLockedChannels);
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
