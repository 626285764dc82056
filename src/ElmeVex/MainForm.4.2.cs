/*
 * Event handlers for the main window, part of a partial class. Most of them either run a command
 * or set menu check marks to match the visibility of panels and the player's settings. Volume and
 * navigation track bars skip changes flagged ByProgram, so only user moves reach the player. The
 * language menu is rebuilt each time it opens from the installed cultures that have a language
 * folder. Channel tabs can be reordered by dragging: a press arms a flag, the first drag move
 * starts DoDragDrop, and the drop handler computes the new index.
 */
using System;
using System.Windows;
using DaldeRix.Dvb;
using System.IO.Ports;
using eZuTools;  
using ProgDVB;  
using ProgDVB.Schedule;  
using ProgDVB.UserProfiles;  
using ProgDVB.ProgramGuideClasses;  
using ProgDvbNet.User;  
using DaldeRix.Skins;  
using System.Collections.Generic;
using System.Globalization;  
using System.IO;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
 

namespace ElmeVex

{
	public partial class MainForm : FittedForm
	{
		/// <summary>
		/// Copies the system volume and mute state into the track bar and mute button, but only
		/// when GetVolume reports success; otherwise the controls keep their values.
		/// </summary>
		void volcode(object e, EventArgs m)
		{
            	int Volume = 0;
			bool IsMuted = false;
			if (Utils.GetVolume(ref Volume, ref IsMuted))
			{
				VolumeTrackBar.Value = Volume;
				MuteButton.Checked = IsMuted;
			}
		}

		
		/// <summary>
		/// Changes flagged ByProgram are skipped, so only user-driven moves of the slider reach
		/// SetVolume.
		/// </summary>
		void VolumeTrackBarValueChanged(object sender, SkinTrackBarValueChangedEventArgs m)
        {
            SkinTrackBarValueEventArgs v = (SkinTrackBarValueEventArgs) m;
			if (v.ByProgram)
			{
				return;
			}
			Utils.SetVolume((int) VolumeTrackBar.Value, false);
			// The volume OSD is refreshed only if it is already on screen; moving the slider does
			// not open it.
			if (Manager.manager.osdVolume.IsVisible())
				Manager.manager.osdVolume.Show(null);
			// Any manual volume change clears the mute check, matching the false passed to
			// SetVolume.
			MuteButton.Checked = false;
			
        }

        
        /// <summary>
        /// Seeks only once the user finishes the drag (Complete) and not for changes flagged
        /// ByProgram, so intermediate slider positions do not trigger repeated seeks.
        /// </summary>
        void NavigationTrackBarValueChanged(object sender, SkinTrackBarValueChangedEventArgs m)
        {
            SkinTrackBarValueEventArgs skinTrackBarValueEventArgs = (SkinTrackBarValueEventArgs) m;

            if (!m.Complete || skinTrackBarValueEventArgs.ByProgram)
	            {
		            return;
	            }

	            TSGraph tSGraph = ManagedPlayer.GetTSGraph();
	            if (tSGraph == null)
	            {
		            return;
	            }

            // Nothing happens while the graph has a nonzero playing time and the status is
            // playing.
            if (tSGraph.m_PlayingTime.ToBinary() != 0L && Utils.GetStatus().IsPlaying)
	            {
		            return;
	            }

            // ViewTime is an absolute point on the slider, so the graph start time is subtracted
            // to get the position relative to the graph; a view time five minutes after
            // m_StartTime seeks to five minutes in.
            ManagedPlayer.SetPosition(NavigationTrackBar.ViewTime - tSGraph.m_StartTime);
        }
        
        void StartupChannelsitemClick(object sender, EventArgs e)
        {
            // The Tag must hold an int; zero or negative tags leave the selected channel set
            // unchanged.
            int Tag = (int) ((ToolStripItem) sender).Tag;
			if (Tag > 0)

            	ChannelsSetTab.SelectSet(Tag);
        }
        
        void SearchForm(object sender, EventArgs e)
		{
			SchedulerForm schedulerForm = new SchedulerForm();
			schedulerForm.ShowDialog(this);
		}
        
        void settinsToolStripMenuItemDropDownOpening(object sender, EventArgs e)
		{
			BDASettingsForm.ShowDeviceDialog(this, TSGraph.ActiveTV, true);
		}
        
        void users_Click(object sender, EventArgs e)
		{
			CIForm f = new CIForm();
			f.ShowDialog(this);
		}
        
        /// <summary>
        /// Flips the zoom check and then picks the border: none in SimpleMode, or in
        /// SimpleVideoMode while zoom is checked, and sizable in every other case.
        /// </summary>
        void ResizeToggler(object sender, EventArgs e)
        {
            
            Zoom100skinToolStripMenuItem1.Checked= !Zoom100skinToolStripMenuItem1.Checked;
            SetFittedFormMode(IsFittedMode(m_Mode), (m_Mode == EMainFormMode.SimpleMode || (m_Mode == EMainFormMode.SimpleVideoMode && Zoom100skinToolStripMenuItem1.Checked)) ? FormBorderStyle.None : FormBorderStyle.Sizable);
            if (Zoom100skinToolStripMenuItem1.Checked)
                ResizeToVideo();

        }

        /// <summary>
        /// Acts only in SimpleVideoMode with zoom checked. Width and height are tested separately,
        /// so a reported 0 x 1080 video gives width 720 and the aspect height.
        /// </summary>
        void ResizeToVideo()
        {
            if (Zoom100skinToolStripMenuItem1.Checked && m_Mode == EMainFormMode.SimpleVideoMode)
            {
                VideoSize vs = Utils.GetVideoSize();
                this.Width = vs.width <= 0 ? 720 : vs.aspectWidth;
                this.Height = vs.height <= 0 ? 576 : vs.aspectHeight;
            }
        }

		
		/// <summary>
		/// The Tag holds the culture name written to the settings; the "-" entry has no Tag, so for
		/// it name is null.
		/// </summary>
		void OnLanguageChange(object sender, EventArgs m)
		{
			string name = (string) ((ToolStripItem) sender).Tag;
			string actiontext_dis = Strings.GetString("message_LanguageChanged").Replace("%AppName %", Settings._m.ApplicationName);
			MessageBox.Show(this, actiontext_dis, Strings.GetString("Caption_Information"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			m_MainFormSettings.WriteSettingsString(encodingsec, languagekey, name);
		}

		
		/// <summary>
		/// The menu is cleared and rebuilt on every opening so items are not duplicated. The first
		/// "-" entry stands for no explicit language.
		/// </summary>
		void languageToolStripMenuItemDropDownOpening(object sender, EventArgs m)
		{
			languageToolStripMenuItem.DropDown.Items.Clear();
			string dir = MainApp.GetLanguageDirectory();
			CultureInfo[] cinfo = CultureInfo.GetCultures(CultureTypes.InstalledWin32Cultures);
			string languagename = m_MainFormSettings.ReadSettingsString(encodingsec, languagekey, "");
			bool  Found = false;
			SkinToolStripMenuItem dItem = new SkinToolStripMenuItem();
			dItem.Text = "-";
			languageToolStripMenuItem.DropDown.Items.Add(dItem);
			dItem.Click += OnLanguageChange;
			foreach (CultureInfo culture in cinfo)
			{
				// A culture is listed only if its name is non-empty and a folder with that name
				// exists under the language directory; dir is joined to the name directly, with no
				// separator added.
				if (culture.Name.Length <= 0)
					continue;
				if (!Directory.Exists(dir + culture.Name))
					continue;
				string LangPref = Settings._m.GetString(Settings.EStrings.LanguageDetails, "");
				LangPref = LangPref.ToLower().Trim();
				// A non-empty LanguageDetails string works as a filter: the culture name must
				// appear in it as a substring, without regard to case, so a preference "en-us"
				// also admits "en".
				if (LangPref.Length > 0 && LangPref.IndexOf(culture.Name.ToLower()) < 0)
				{
					continue;
				}
				SkinToolStripMenuItem item = new SkinToolStripMenuItem();
				item.Text = culture.NativeName;
				languageToolStripMenuItem.DropDown.Items.Add(item);
				item.Click += OnLanguageChange;
				item.Tag = culture.Name;
				// The saved language is matched without regard to case; if no listed culture
				// matches, the "-" entry is checked instead.
				if (culture.Name.ToLower() == languagename.ToLower())
				{
					item.Checked = true;
					Found = true;
				}
			}

			if (!Found)
				dItem.Checked = true;
		}

		/// <summary>
		/// Each video tab's Tag holds its VideoWindowForm, which is repainted when the tab is
		/// selected.
		/// </summary>
		public void m_VideoTabControl_Selected(object sender, TabControlEventArgs e)
		{
			SkinTabControl tabControl = (SkinTabControl) sender;
			if (tabControl.SelectedTab != null && tabControl.SelectedTab.Tag != null)
			{
				VideoWindowForm form = (VideoWindowForm) tabControl.SelectedTab.Tag;
				form.Instance().OnPaint();
			}
		}
		
		void OnRepaintVideoMenu(object sender, EventArgs m)
		{
			// The menu owner's Tag holds the panel, and the panel's Tag holds the video window;
			// both casts must succeed.
			Panel panel = (Panel) ((ToolStripItem) sender).Owner.Tag;
			VideoWindowForm videoWindow = (VideoWindowForm) panel.Tag;
			videoWindow.Instance().ResetDefaultBackBuffer();
		}


		
		/// <summary>
		/// A counter of -1 marks the cursor as hidden; a click shows it again and resets the
		/// counter to 0.
		/// </summary>
		void MainFormMouseClick(object sender, EventArgs e)
		{
			if (m_HideMouseCouner == -1)
			{
				Cursor.Show();
				m_HideMouseCouner = 0;
			}
		}

		

		
		/// <summary>
		/// Toggles the check and shows or hides the whole form that hosts the video tab control.
		/// </summary>
		void OnVideoPanelMenuVisible(object sender, EventArgs e)
		{
			videoPanelToolStripMenuItem.Checked = !videoPanelToolStripMenuItem.Checked;
			m_VideoTabControl.FindForm().Visible = videoPanelToolStripMenuItem.Checked;
		}

		
		/// <summary>
		/// These opening handlers only sync check marks with the current visibility and change
		/// nothing else.
		/// </summary>
		void MainMenuOpening(object sender, EventArgs e)
		{
			videoPanelToolStripMenuItem.Checked = m_VideoTabControl.Visible;
		}
		
		void windowlayoutToolStripMenuItemDropDownOpening(object sender, EventArgs e)
		{
			channelListToolStripMenuItem1.Checked = ChannelsTabControl.Visible;
		}
		
		void ToolStripMenuItem36DropDownOpening(object sender, EventArgs e)
		{
			toolbarToolStripMenuItem.Checked = ToolBar.Visible;
		}
		
		void WindowsToolStripMenuItemDropDownOpening(object sender, EventArgs e)
		{
			navigationToolStripMenuItem.Checked  = NavigationPanel.Visible;
		}
		
		/// <summary>
		/// Only updates the check from the status bar's visibility; it does not toggle the bar.
		/// </summary>
		void StatusBarVisibleClick(object sender, EventArgs e)
		{
			statusbarToolStripMenuItem.Checked = StatusBarPanel.Visible;
		}

		private void OnRegistration(object sender, EventArgs e)
		{
			ProgDVBRegistrationForm regform = new ProgDVBRegistrationForm();
			regform.ShowDialog(this);
		}
		
		/// <summary>
		/// The two items are exclusive: the table item means simple icons are wanted, the icons
		/// item means they are not.
		/// </summary>
		void videowindowmenuopening(object sender, CancelEventArgs m)
		{
			iconsToolStripMenuItem.Checked = !CVideoWindowList._m.GetWantSimpleIcons();
			TableToolStripMenuItem13.Checked = CVideoWindowList._m.GetWantSimpleIcons();
		}

		void MWindowMenuItemListClick(object sender, EventArgs e)
		{
			bool setcheck = (ToolStripMenuItem) sender == TableToolStripMenuItem13;
			iconsToolStripMenuItem.Checked = !setcheck;
			TableToolStripMenuItem13.Checked = setcheck;
			CVideoWindowList._m.SetWantSimpleIcons(setcheck);
		}

		
		/// <summary>
		/// Any active action is stopped and detached before the blind search dialog opens.
		/// </summary>
		void OnBlindSearch(object sender, EventArgs e)
		{
			ActionList_StopAndDetach();
			BlindSearchForm f = new BlindSearchForm();
			f.ShowDialog(this);
		}

		void MMenuPlayListSaveAsClick(object sender, EventArgs m)
		{
			if (savePlaylistDialog1.ShowDialog(this) == DialogResult.OK)
			{
				ChannelList._m.GetCurrent().SavePlayList(savePlaylistDialog1.FileName);
			}
		}
		
		void OnSaveFileList(object sender, EventArgs m)
		{
			SaveFileListToolStripMenuItem.Enabled = ChannelList._m.GetCurrent() != null;
		}
		
		/// <summary>
		/// ChannelList._m is cast to InMemoryChannelList, so it must be that type when it is not
		/// null.
		/// </summary>
		void OnLoadFiles(object sender, EventArgs m)
		{
			ActionList_StopAndDetach();
			if (ChannelList._m != null)
				((InMemoryChannelList) ChannelList._m).LoadFiles();
		}

		
		
		void Showvideopanelinfullscreenmode(object sender, EventArgs e)
		{
			showPanelsInFullscreenToolStripMenuItem.Checked = !showPanelsInFullscreenToolStripMenuItem.Checked;
		}

		
		void OnLinkClick(object sender, EventArgs m)
		{
			VLCLink._m.MySystemStart("ProgLink1");
		}

		
		void OnLinkClick2(object sender, EventArgs m)
		{
			VLCLink._m.MySystemStart("ProgLink2");
		}

		/// <summary>
		/// With no video window, Auto is assumed, so exactly one ratio item ends up checked.
		/// </summary>
		void OnRatio(object sender, EventArgs m)
		{
			VideoWindowForm.EViewRatio current = ActionList_GetCurrentGraph().GetVideoWindow() == null ? VideoWindowForm.EViewRatio.Auto : ActionList_GetCurrentGraph().GetVideoWindow().GetViewRatio();
			Ratio_AutoToolStripMenuItem.Checked = (current == VideoWindowForm.EViewRatio.Auto);
			Ratio_4_3_toolStripMenuItem25.Checked = (current == VideoWindowForm.EViewRatio.Ratio_4_3);
			Ratio_16_9_toolStripMenuItem26.Checked = (current == VideoWindowForm.EViewRatio.Ratio_16_9);
			Ratio_Free_ToolStripMenuItem.Checked = (current == VideoWindowForm.EViewRatio.Free); 
		}
		
		/// <summary>
		/// Ratio defaults to Auto if the sender matches none of the four items; nothing is sent
		/// when there is no video window.
		/// </summary>
		void MMenuItemClick2(object sender, EventArgs m)
		{
			if (ActionList_GetCurrentGraph().GetVideoWindow() != null)
			{
				VideoWindowForm.EViewRatio ratio = VideoWindowForm.EViewRatio.Auto;
				if (sender == Ratio_AutoToolStripMenuItem)
					ratio = VideoWindowForm.EViewRatio.Auto;
				if (sender == Ratio_4_3_toolStripMenuItem25)
					ratio = VideoWindowForm.EViewRatio.Ratio_4_3;
				if (sender == Ratio_16_9_toolStripMenuItem26)
					ratio = VideoWindowForm.EViewRatio.Ratio_16_9;
				if (sender == Ratio_Free_ToolStripMenuItem)
					ratio = VideoWindowForm.EViewRatio.Free;
				
				VLCLink._m.ActionList_OnRatioChange(ActionList_GetCurrentGraph(), ratio);
			}
		}
		
		/// <summary>
		/// Skipped when ShowChannelsOnExit is set. A null sender passes false as the first
		/// argument, a real click passes true.
		/// </summary>
		void ToolStripMenuItemCheckedChanged(object sender, EventArgs m)
		{
			if (Settings._m.ReadSettingsBoolean(Settings.EFlags.ShowChannelsOnExit, false))
				return;
			CheckVersion._m.Check(!(sender == null), true);
			
		}
		
		/// <summary>
		/// On Yes, clicks the first channel search item whose GlobalMenuInfo action is
		/// SearchUpdateValue; items without a Tag are skipped, and at most one item is triggered.
		/// </summary>
		void OnCheckVersion(object sender, string theevent)
		{
			if (MessageBox.Show(this, Strings.GetString("TranslateCheckVersionTxt"), Strings.GetString("Caption_Information"), MessageBoxButtons.YesNo) == DialogResult.Yes)
			{
				for (int i = 0; i < channelsearchToolStripMenuItem.DropDownItems.Count; i++)
				{
					if (channelsearchToolStripMenuItem.DropDownItems[i].Tag != null)
					{
						GlobalMenuInfo info = (GlobalMenuInfo) channelsearchToolStripMenuItem.DropDownItems[i].Tag;
						if (info.Action.Type == GlobalMenuInfo.EType.SearchUpdateValue)
						{
							Item_OnClick(channelsearchToolStripMenuItem.DropDownItems[i], null);
							return;
						}
					}
				}
			}
		}
		
		/// <summary>
		/// The message appears only when force mode is on and the version is marked important.
		/// </summary>
		void OnVersionDownloadAndExit(object sender, EventArgs m)
		{
			if (CheckVersion._m.m_bForceMode && CheckVersion._m.m_IsVersionImportant)
				MessageBox.Show(this, Strings.GetString("MainFormDoTheUploadAndExit"), Settings._m.ApplicationName);
		}
		
		void OnCheckVersionSpecialTask(object sender, string message)
		{
			if (CheckVersion._m.m_bForceMode)
				MessageBox.Show(this, Strings.GetString("translateCheckHasFinished"), Strings.GetString("Caption_Information"));
		}
		
		/// <summary>
		/// Only important versions open the updater. It is shown modeless, and Select(0, 0) leaves
		/// the change list scrolled to the top with nothing selected.
		/// </summary>
		void CHeckVersionEvent(object sender, string version, List<string> changelist)
		{
			if (CheckVersion._m.m_IsVersionImportant)
			{
				UpdaterForm updateform = new UpdaterForm();
				updateform.HistoryTextBox.Lines = changelist.ToArray();
				updateform.HistoryTextBox.Select(0, 0);
				updateform.m_VersionInfo = version;
				updateform.Show(this);
			}
		}

		/// <summary>
		/// Both the menu check and the button follow the panel's actual visibility.
		/// </summary>
		void EqualizerskinButtonCheckedChanged(object sender, EventArgs m)
		{
			equalizerToolStripMenuItem.Checked = EqualizarPanel.Visible;
			EqualizerskinButton.Checked = equalizerToolStripMenuItem.Checked;
		}
		
		void EqualizerskinButtonClick(object sender, EventArgs m)
		{
			equalizerToolStripMenuItem.Checked = !equalizerToolStripMenuItem.Checked;
			EqualizerskinButton.Checked = equalizerToolStripMenuItem.Checked;
			EqualizarPanel.Visible = equalizerToolStripMenuItem.Checked;
		}

		/// <summary>
		/// Settings are edited on a copy and then written back with SetNewValue; changing the copy
		/// alone has no effect.
		/// </summary>
		void OnGainControl(object sender, EventArgs m)
		{
			GainControl.Settings settings = GainControl.Settings.GetCopy();
			settings.m_Active = !settings.m_Active;
			GainControl.Settings.SetNewValue(settings);
		}
		
		/// <summary>
		/// Update tool strip menu item.
		/// </summary>
		void OnGainControlOpening(object sender, CancelEventArgs m)
		{
			// The item is disabled when no AGC is available and checked when AGC is active.
			GainControl.Settings setting = GainControl.Settings.GetCopy();
			AgcToolStripMenuItem.Enabled = setting.m_HasAnyAgc;
			AgcToolStripMenuItem.Checked = setting.m_Active;
		}

		void MVideoTabControlMouseDoubleClick(object sender, MouseEventArgs m)
		{
			if (m_VideoTabControl == null)
				return;
			if (m_VideoTabControl.SelectedTab == null)
				return;

			if (m_VideoTabControl.SelectedTab.Tag != null)
			{
				VideoWindowForm form = (VideoWindowForm) m_VideoTabControl.SelectedTab.Tag;
				form.Instance().ResetDefaultBackBuffer();
			}
		}
		
		/// <summary>
		/// The wanted state is flipped from the current value before the action list is notified.
		/// </summary>
		void OnSubtiotles(object sender, EventArgs m)
		{
			Manager.manager.SetSubtitlesWanted(!Subtitles.IsWanted());
        	ActionList_OnSubtitleChangeStatus();
		}

		/// <summary>
		/// The menu item's Tag holds the ResetAspectRatio to apply, sent as a manual request.
		/// </summary>
		void HandleStripMenu(object sender, EventArgs e)
		{
			ResetAspectRatio aspect = (ResetAspectRatio) ((ToolStripMenuItem) sender).Tag;
			PCHDGraph.ResetAspectRatio(PCHDGraph.ERequester.Manual, aspect);
		}
		
		void VisualizationToolStripMenuItemDisabled(object sender, EventArgs m)
		{
			HandleVideoVisualization(visualizationToolStripMenuItem, VisualizationDisabledToolStripMenuItem);
		}

		void OnVisualizationVideo(object sender, EventArgs m)
		{
			HandleVideoVisualization(visualizationVideoToolStripMenuItem, VisualizationVideoDisabledToolStripMenuItem);
		}

		
		/// <summary>
		/// Finds the tab page at the given point.
		/// </summary>
		/// <param name="P">Object containing x, y int
		/// values corresponding to a mouse position</param>
		private TabPage FindTabPage(Point P)
		{

			// Initialise the result
			TabPage intTab = null;
			// Loop though the tabs
			for (int i = 0; i < this.ChannelsTabControl.TabPages.Count; i++)
			{
				// find the tab that the point intersects
				if (ChannelsTabControl.GetTabRect(i).Contains(P))
				{
					// P must be in the tab control's client coordinates; mouse events already give
					// these, and drag handlers convert with PointToClient.
					intTab = ChannelsTabControl.TabPages[i];
					break;
				}
			}
			// Return the result
			return intTab;
		}
		
		/// <summary>
		/// Get index for tab page.
		/// </summary>
		/// <param name="TP">The TP.</param>
		/// <returns></returns>

		
		private int GetIndexForTabPage(TabPage TP)
		{

			// Loop though the tabs
			for (int i = 0; i < this.ChannelsTabControl.TabPages.Count; i++)
			{
				// find the tab that matches the page
				if (ChannelsTabControl.TabPages[i] == TP)
				{
					return i;
				}
			}
			// Return the result
			return -1;
		}

		/// <summary>
		/// A left press on a tab only arms the drag; the drag itself starts on the next move.
		/// </summary>
		void ChannelsTabControlMouseDown(object sender, MouseEventArgs e)
		{
			if (ChannelsTabControl == null)
				return;
			Point P = new Point(e.X, e.Y);	

			// Find the tab that the mouse is over
			TabPage tabPage = FindTabPage(P);
			if (tabPage  != null && e.Button == MouseButtons.Left) 
			{
				m_LastClickForTabControlDD = true;
			}
		}
		
		void ChannelsTabControlMouseMove(object sender, MouseEventArgs e)
		{
			if (ChannelsTabControl == null)
				return;
			Point P = new Point(e.X, e.Y);	

			// Find the tab that the mouse is over
			TabPage tabPage = FindTabPage(P);

			// The flag is cleared before DoDragDrop, so each press starts at most one drag. The
			// data is stored under the tab page's runtime type, so the handlers below find it only
			// if the page is a SkinTabPage.
			if (tabPage != null && e.Button == MouseButtons.Left && m_LastClickForTabControlDD) 
			{
				m_LastClickForTabControlDD = false;
				DoDragDrop(tabPage, DragDropEffects.Move);
			}
		}
		
		void ChannelsTabControlDragOver(object sender, DragEventArgs e)
		{
			// Move is allowed only for a tab from this control that is not over itself; over an
			// empty area Move still shows, but the drop does nothing there.
			e.Effect = DragDropEffects.None;
			if (e.Data.GetDataPresent(typeof(SkinTabPage)))
			{
				TabPage tpSouce = (TabPage) e.Data.GetData(typeof(SkinTabPage));
				// Check that it is from this tab control
				if (tpSouce.Parent == ChannelsTabControl)
				{
					// Get the position of the mouse inside the tabcontrol
					Point p = ChannelsTabControl.PointToClient(new Point(e.X, e.Y));
					TabPage tpDest = FindTabPage(p);
					 
					if (tpDest != tpSouce)
					{
						e.Effect = DragDropEffects.Move;
					}
				}
			}
		}
		
		void ChannelsTabControlDragDrop(object sender, DragEventArgs e)
		{
			if (e.Data.GetDataPresent(typeof(SkinTabPage)))
			{
				TabPage tpSouce = (TabPage) e.Data.GetData(typeof(SkinTabPage));
				// Check that it is from this tab control
				if (tpSouce.Parent == ChannelsTabControl)
				{
					Point p = ChannelsTabControl.PointToClient(new Point(e.X, e.Y));
					TabPage tpDest = FindTabPage(p);
   
					if (tpDest != null && tpDest != tpSouce)
					{
						int index1 = ChannelsTabControl.TabPages.IndexOf(tpDest);
						Rectangle bounds1 = ChannelsTabControl.GetTabRect(index1);
						// Dropping on the left half of the target inserts before it, and on the
						// right half after it.
						bool lastHalf = p.X < bounds1.Left + bounds1.Width / 2;
						int index2 = index1 + (lastHalf ? 0 : 1);
						
						// The source is removed before it is inserted, so targets past it shift
						// left by one. With tabs A,B,C,D, dropping A on C's right half gives 3,
						// then 2, which yields B,C,A,D.
						if (index2 > ChannelsTabControl.TabPages.IndexOf(tpSouce))
							index2--;

						ChannelsTabControl.TabPages.Remove(tpSouce);
						ChannelsTabControl.TabPages.Insert(index2, tpSouce);
						// The moved tab is selected, and the channel list is updated to the new
						// tab order.
						ChannelsTabControl.SelectedTab = tpSouce;
						((InMemoryChannelList) ChannelList._m).UpdateTabs();
					}
				}
			}
		}

		/// <summary>
		/// Does nothing when there is no active action.
		/// </summary>
		void ActionList_StopAndDetach()
		{
			var action = ActionList_GetActive();
			if (action != null)
				action.StopAndDetach((string) null);
		}
		
		void QuickUrlPanelKeyPress(object sender, KeyPressEventArgs m)
		{
			// Escape (27) is ignored; printable keys (32 and up) move focus to the quick URL
			// control, and other control characters do nothing.
			if (m.KeyChar == 27)
				return;
			if (m.KeyChar >= 32)
				m_QuickUrlPanelControl.MySetFocus();
		}
		
		void OnQuickLine(object sender, EventArgs m)
		{
			// The new state comes from the panel's current visibility, not from the check, so the
			// two cannot drift apart.
			quickLineToolStripMenuItem.Checked = !QuickUrlPanel.Visible;
			QuickUrlPanel.Visible = quickLineToolStripMenuItem.Checked;
		}
		
		void ShowSimpleIcon(object sender, EventArgs m)
		{
			// The flag takes the opposite of the sender's Checked state, and then the list is
			// redrawn and focus is returned to the main app.
			MainApp._m.m_bShowYouTubeList = !((SkinToolStripMenuItem) sender).Checked;
			YouTubeChannelsListBox.ShowListYouTubeChannels();
			MainApp._m.MySetFocus();
		}

		protected override void Dispose(bool disposing)
		{
			// Designer components are disposed only on an explicit dispose, before the base class
			// cleans up.
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

    }
}
