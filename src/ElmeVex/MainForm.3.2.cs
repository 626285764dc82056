/*
 * Event handlers on the main window route menu, toolbar, mouse and key input to channel-list
 * editing, video panels, settings and dialogs. Most channel-list commands act on
 * VisibleChannelListView, beep when it is absent, and persist edits through the shared Settings._m
 * or the tree's m_SourceTree.Save. Dragging the window needs MouseDown first, because it records
 * m_FrameMove_LastMousePosition and captures the mouse; MouseMove then moves the form by each
 * delta and stores the new position. The combined cut handler calls the copy handler and then the
 * delete handler with a null sender, which makes deletion skip its confirmation.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Media;

using DaldeRix.Skins;

using ProgDvbNet.Win;
using EngineApiWrapper;
using ElmeVex.Properties;
using ProgDvbNet.Channels;

namespace ElmeVex
{
	public class MainForm : FittedForm, IProgramCfgAccess
	{
		/// <summary>
		/// Opens the properties dialog that fits the selection: a grouped form for several
		/// channels, a single form for one channel (Internet TV or regular), or the Internet TV
		/// item form.
		/// </summary>
		private void ChannelProperties_Click(object sender, System.EventArgs e)
		{
			Channels.ChannelNode curSelectedNode = SelectedNode;
			if (curSelectedNode == null)
				return;
			if(curSelectedNode.Type == ChannelNode.EType.Channel ||
				curSelectedNode.Type == ChannelNode.EType.Source)
			{
				Form channelsForm = null;
				GUIChannelListView theTree = VisibleChannelListView;
				// Source nodes in the list are replaced by their children, so a multi-selection is
				// flattened into channels before any dialog is chosen.
				List<Channels.ChannelNode> curSelectedNodes = theTree.GetSelectedNodes();
				for(int i = 0; i < curSelectedNodes.Count; i++)
				{
					if(curSelectedNodes[i].Type == ChannelNode.EType.Source)
					{
						// The children are appended at the end and the source is removed, and i--
						// makes the loop look again at the slot the removal shifted into. Example:
						// [SourceA(ch1, ch2), ch3] becomes [ch3, ch1, ch2]. Because Count is
						// checked on every pass, appended children that are sources are expanded
						// too.
						curSelectedNodes.AddRange(curSelectedNodes[i].ChildNodes);
						curSelectedNodes.RemoveAt(i);
						i--;
					}
				}
				if(curSelectedNodes.Count > 1)
				{
					ChannelNode.EType commonChannelsType = Channels.ChannelNode.EType.Channel;
					List<ChannelData> groupedChannels = new List<ChannelData>();
					for(int i = 0; i < curSelectedNodes.Count; i++)
					{
						if(curSelectedNodes[i].Type == ChannelNode.EType.Source)
							continue;
						if(commonChannelsType != 0)
							commonChannelsType = curSelectedNodes[i].Type;
						else
							if(commonChannelsType != curSelectedNodes[i].Type)
							{
								groupedChannels.Clear();
								break;
							}
						groupedChannels.Add(curSelectedNodes[i].ChannelObject);
					}
					// The grouped dialog is used only when at least two channel objects were
					// collected; otherwise control falls through to the single-channel path with
					// curSelectedNode.
					if(groupedChannels.Count > 1) //grouped prop
					{
						channelsForm = new GroupChannelPropertiesForm(groupedChannels);
						if(channelsForm.ShowDialog(this) == DialogResult.OK)
						{
							theTree.RefreshDataInNodes();
							Settings._m.Save();
						}
						return;
					}
				}
				else
					if(curSelectedNodes.Count == 1)
					curSelectedNode = curSelectedNodes[0];
				if(curSelectedNode.Type == ChannelNode.EType.Channel)
				{
					if(curSelectedNode.ChannelObject.MediaType == ChannelURL.E_MEDIATYPE.INTERNETTV)
						channelsForm = new InternetTvChannelPropertiesForm(curSelectedNode.ChannelObject, null);
					else
						channelsForm = new SingleChannelPropertiesForm(curSelectedNode.ChannelObject);
					// Only an OK result refreshes the visible nodes and saves settings; Cancel
					// leaves both untouched.
					if (curSelectedNode.Type == ChannelNode.EType.Channel && channelsForm.ShowDialog(this) == DialogResult.OK)
					{
						theTree.RefreshDataInNodes();
						Settings._m.Save();
						return;
					}
				}
			}
			else
				if(curSelectedNode.Type == ChannelNode.EType.InternetTVItem)
				{
					// The Internet TV item dialog's result is ignored, so nothing is refreshed or
					// saved here.
					Form channelsForm = new InternetTvChannelPropertiesForm(null, curSelectedNode.InternetTVObject);
					channelsForm.ShowDialog(this);
				}
		}
		
		private void ChannelListEditName_Click(object sender, System.EventArgs e)
		{
			ChannelNode curSelectedNode = SelectedNode;
			GUIChannelListView theTree = VisibleChannelListView;
			// Renaming is refused with a beep when no list is visible, nothing is selected, or an
			// edit is already in progress.
			if(theTree == null || curSelectedNode == null || theTree.IsEditing)
			{
				SystemSounds.Beep.Play();
				return;
			}
			// The selected channel node is mapped to its display node in the tree, then selected
			// and put into in-place label editing.
			DaldeRix.Skins.Channels.ChannelNode tn = theTree.GetTreeNode(curSelectedNode);
			theTree.SelectedNode = tn;
			theTree.BeginEditNode(tn);
		}
		
		private void FindChannel_Click(object sender, System.EventArgs e)
		{
			GUIChannelListView cltree = VisibleChannelListView;
			if(cltree != null)
			{
				FindChannelForm findChannel = new FindChannelForm(cltree);
				findChannel.ShowDialog(this);
				return;
			}
			SystemSounds.Beep.Play();
		}
		
		private void FindChannelNext_Click(object sender, System.EventArgs e)
		{
			GUIChannelListView cltree = VisibleChannelListView;
			if(cltree != null)
			{
				// Searches again from the current tree selection, using the same search routine as
				// the find dialog.
				FindChannelForm.FindChannel(cltree, cltree.SelectedNode);
				return;
			}
			SystemSounds.Beep.Play();
		}
		
		private void MediaProperties_Click(object sender, System.EventArgs e)
		{
			MediaPropertiesForm MediaPropForm = new MediaPropertiesForm();
			MediaPropForm.ShowDialog(this);
		}
		
		private void ModuleList_Click(object sender, System.EventArgs e)
		{
			ModuleListForm modForm = new ModuleListForm();
			if(modForm.ShowDialog(this) == DialogResult.OK)
			{
				// After OK, the module list is reapplied from the saved settings so that changes
				// made in the dialog take effect.
				SetModulesListFromSettings();
			}
		}
		
		private void NavigationStatusDlg_Click(object sender, System.EventArgs e)
		{
			// The callback passed here keeps the toolbar button's checked state in step when the
			// status form later shows or hides itself.
			TimeShiftBufferStatusForm.ShowTimeShiftBufferStatusForm(this, new System.EventHandler(OnVisiblityTimeShiftBufferStatusForm));
			NavigationStatusDlgButton.Checked = TimeShiftBufferStatusForm.IsVisible();
		}
		
		private void OnVisiblityTimeShiftBufferStatusForm(object sender, System.EventArgs e)
		{
			NavigationStatusDlgButton.Checked = TimeShiftBufferStatusForm.IsVisible();
		}
		
		private void openHotkeysForm_Click(object sender, System.EventArgs e)
		{
			ControlsForm hotForm = new ControlsForm();
			hotForm.ShowDialog(this);
		}
		
		private void ChangeAudioTrack_Click(object sender, System.EventArgs e)
		{
			// The audio track items are rebuilt before every showing, so the menu lists the
			// current streams.
			SetAudioStreamsContextMenu(AudioStreamsContextMenuStrip1.Items, false);
			// The button's bottom-left corner is converted from its parent's client coordinates to
			// screen coordinates, so the menu drops down directly under the button.
			Point p = ChangeAudioTrackButton.Parent.PointToScreen(new Point(ChangeAudioTrackButton.Left, ChangeAudioTrackButton.Bottom));
			AudioStreamsContextMenuStrip1.Show(p.X, p.Y);
		}
		
		private void PrevChannelClick(object sender, System.EventArgs e)
		{
			// Both buttons call the same switcher; the flag is true for the previous-channel
			// button and false for the next-channel button.
			ChannelSwitcher._m.NextChannel(ToolButtonPrevChannel, true);
		}
		
		private void NextChannelClick(object sender, System.EventArgs e)
		{
			ChannelSwitcher._m.NextChannel(ToolButtonNexhChannel, false);
		}
		
		/// <summary>
		/// The sender must be a Panel whose Tag holds HostWin32Window.AdditionalData. The resize is
		/// forwarded only while the panel is visible.
		/// </summary>
		public void m_VideoPanel_Resize(object sender, System.EventArgs e)
		{
			Panel p = (Panel)sender;
			if(p.Visible)
			{
				HostWin32Window.AdditionalData data = (HostWin32Window.AdditionalData)p.Tag;
				data.manager.AfterParentResized(p.ClientRectangle);
				// The global video host is also notified, but only for the panel that is currently
				// active.
				if(p == GetCurrentVideoPanel ())
					VideoManagerHost.manager.FormRezizeCallback();
			}
		}
		
		/// <summary>
		/// Syncs check and enabled states with the current mode, topmost flag and audio engine just
		/// before the video context menu appears.
		/// </summary>
		private void ContextMenuStrip1_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			tVWindowToolStripMenuItem.Checked = m_Mode == EMainFormMode.TVWindow;
			fullscreenToolStripMenuItem.Checked = m_Mode == EMainFormMode.FullScreen;
			normalScreenToolStripMenuItem.Checked = m_Mode == EMainFormMode.Normal;
			stayOnTopToolStripMenuItem.Checked = TopMost;
			Zoom100skinToolStripMenuItem1.Enabled = m_Mode == EMainFormMode.TVWindow;
			closeToolStripMenuItem.Enabled = !(CVideoWindowList._m.GetVideoWindow().Plugin.CanClose());
			Channels.Filters.AudioEngineControl aec = Channels.Filters.AudioEngineControl.Instance;
			AgcInVidepPanelContextToolStripMenuItem.Enabled = aec.Installed;
			AgcInVidepPanelContextToolStripMenuItem.Checked = aec.AGC;
			// Both dropdowns are refilled here; the subtitles count check below depends on this
			// refill having just run.
			SetAudioStreamsContextMenu (audioToolStripMenuItem.DropDownItems, false);
			SetAudioStreamsContextMenu (subtitlesToolStripMenuItem.DropDownItems, true);
			disabledSubtitlesToolStripMenuItem.Checked = !Channels.Filters.Navigation.subtitleVisible;
			 // The subtitles menu is enabled only if the refill produced more than two entries.
			 subtitlesToolStripMenuItem.Enabled = subtitlesToolStripMenuItem.DropDownItems.Count > 2;
			visualizationVideoToolStripMenuItem.Enabled = aec.Installed;
		}
		
		public void m_VideoPanel_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			CLogic._m.OnVideoPanelMouseDblClick(true, e.Button, e.Delta);
		}
		
		/// <summary>
		/// Left-click in any mode except full screen starts a window drag. In a multi-video tab it
		/// also makes the clicked panel the selected and active one.
		/// </summary>
		public void m_VideoPanel_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e2)
		{
			Control sndr = (Control)sender;
			if(e2.X > sndr.Width)
			{
				CLogic._m.OnVideoPanelMouseDblClick(true, e2.Button, e2.Delta);
			}
			if(e2.Button == MouseButtons.Left && m_Mode != EMainFormMode.FullScreen)
			{
				// A selected tab with a null Tag is taken to hold a MultiVideoControl as its first
				// control.
				if(sender is SkinPanel && m_VideoTabControl.SelectedTab != null && m_VideoTabControl.SelectedTab.Tag == null)
				{
					MultiVideoControl mvc = (MultiVideoControl)m_VideoTabControl.SelectedTab.Controls[0];
					mvc.SelectedPanel = (Panel)((SkinPanel)sender);
					((HostWin32Window.AdditionalData)sndr.Tag).manager.SetActiveManager();
				}
				// The start position and mouse capture are what MouseMove needs to continue the
				// drag.
				m_FrameMove_LastMousePosition=Control.MousePosition;
				sndr.Capture=true;
			}
			if(e2.Button == MouseButtons.Right)
			{
				// The clicked panel is stored on the popup menu's Tag so its commands know which
				// panel they target; the general click notification is then skipped.
				VideoPanelPopupMenu.Tag = sndr;
				return;
			}
			CLogic._m.OnVideoPanelMouseDblClick(false, e2.Button, e2.Delta);
		}
		
		public void m_VideoPanel_MouseUp(object sender,System.Windows.Forms.MouseEventArgs e)
		{
			Control sndr = (Control)sender;
			sndr.Capture=false;
		}
		
		/// <summary>
		/// Releasing or changing the button ends capture. While capture is held, the owning form
		/// moves by the cursor delta. Example: last (100,100), cursor (110,95), form at (50,50)
		/// moves to (60,45).
		/// </summary>
		public void m_VideoPanel_MouseMove(object sender,System.Windows.Forms.MouseEventArgs e)
		{
			Control sndr = (Control)sender;
			if(e.Button != MouseButtons.Left)
			{
				sndr.Capture = false;
				return;
			}
			if (sndr.Capture && m_Mode != EMainFormMode.FullScreen)
			{
				Form targetForm;
				if(sndr != this)
					targetForm = sndr.FindForm();
				else
					targetForm = this;
				Point curPos = Control.MousePosition;
				if(targetForm != null)
				{
					targetForm.Location = new Point(targetForm.Location.X + curPos.X - m_FrameMove_LastMousePosition.X,
						targetForm.Location.Y + curPos.Y - m_FrameMove_LastMousePosition.Y);
					// Storing the current position makes the next move apply only the new delta,
					// not the total distance since the mouse went down.
					m_FrameMove_LastMousePosition=curPos;
				}
			}
		}
		
		public void MainForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Key and modifiers are merged into one Keys value, for example F with Ctrl becomes
			// Keys.F | Keys.Control.
			CLogic._m.KeyCodeMessage(e.KeyCode | e.Modifiers);
		}
		
		private void ToolbarMenu_Popup(object sender, System.EventArgs e)
		{
			stayOnTopToolStripMenuItem1.Checked = this.TopMost;
			quickLineToolStripMenuItem.Checked = QuickUrlPanel.Visible;
			visualizationToolStripMenuItem.Enabled = Channels.Filters.AudioEngineControl.Instance.Installed;
		}
		
		/// <summary>
		/// Returns a separate settings key per window mode, so each mode keeps its own stay-on-top
		/// value.
		/// </summary>
		private string StayTopKey()
		{
			switch ( m_Mode )
			{
				case MainForm.EMainFormMode.FullScreen:
					return (string)(
						ElmeVex.c.arq());
				case MainForm.EMainFormMode.TVWindow:
					return (string)(
						ElmeVex.c.arr());
				default:
					return (string)(
						ElmeVex.c.ars());
			}
		}
		
		private void StayOnTop_Click(object sender,System.EventArgs e)
		{
			this.TopMost=!this.TopMost;
			// The toggled value is saved under the key for the current mode, so switching modes
			// can restore a different topmost state.
			m_MainFormSettings.SaveProperty((string)(
				ElmeVex.c.arc()), this.StayTopKey(),
				this.TopMost);
		}
		
		/// <summary>
		/// The command name comes from the Tag of a Button or a ToolStripItem. For any other sender
		/// an empty command is passed on.
		/// </summary>
		private void ButtonClick(object sender, System.EventArgs e)
		{
			string command = "";
			if(sender is Button)
				command = (string)((Button)sender).Tag;
			if(sender is ToolStripItem)
				command = (string)((ToolStripItem)sender).Tag;
			CLogic._m.PerformCommand(command);
		}
		
		private void ChannelListToClipboard_Click(object sender, System.EventArgs e)
		{
			GUIChannelListView cltree = VisibleChannelListView;
			if(cltree == null)
			{
				SystemSounds.Beep.Play();
				return;
			}
			string allText = cltree.m_SourceTree.CopyToText();
			try
			{
				Clipboard.Clear();
				// copy=false means the data is not kept after the application exits. The call
				// retries 5 times, 100 ms apart, before throwing, and the catch turns the failure
				// into a message box.
				Clipboard.SetDataObject(allText, false, 5, 100);
			}
			catch(System.Exception)
			{
				MessageBox.Show(this, (string)(
					ElmeVex.c.arp()),
					(string)(
					ElmeVex.c.adq()));
			}
		}
		
		private void PasteFromClipboard_Click(object sender, System.EventArgs e)
		{
			GUIChannelListView cltree = VisibleChannelListView;
			if(cltree == null)
			{
				SystemSounds.Beep.Play();
				return;
			}
			ChannelNode cn = GUIChannelListView.GetChannelNode(cltree.SelectedNode);
			// Pasting needs Unicode text on the clipboard and a successful insert at the selected
			// node. Only then is the tree saved; otherwise the handler beeps.
			if(Clipboard.ContainsText(TextDataFormat.UnicodeText) && cltree.m_SourceTree.InsertFromText(Clipboard.GetText(), cn, true))
			{
				cltree.m_SourceTree.Save();
				return;
			}
			SystemSounds.Beep.Play();
		}
		
		private void DeleteSelected_Click(object sender, System.EventArgs e)
		{
			GUIChannelListView cltree = VisibleChannelListView;
			if(cltree == null)
			{
				SystemSounds.Beep.Play();
				return;
			}
			int selectedCount = 0;
			int selectedChannelsCnt = 0;
			// For the Internet TV list, selections are counted from the text export: each line
			// containing '{' is one entry, split into two counters by whether it contains a marker
			// string.
			if(cltree.GetType() == typeof(Channels.InternetTVListView))
			{
				string allText = cltree.m_SourceTree.CopyToText();
				char[] spliChar = new char[1];
				spliChar[0] = '\n';
				string[] curlines = allText.Split(spliChar);
				foreach (string curline in curlines)
				{
					if (curline.IndexOf('{') >= 0)
					{
						if(curline.IndexOf((string)(
							ElmeVex.c.arl())) >= 0)
							selectedCount++;
						else
							selectedChannelsCnt++;
					}
				}
			}
			else
			{
				// Other list types count the selected nodes directly; a null selection counts as
				// zero.
				selectedChannelsCnt = cltree.SelectedNodes == null?0:cltree.SelectedNodes.Length;
			}
			if(selectedChannelsCnt + selectedCount == 0)
			{
				SystemSounds.Beep.Play();
				return;
			}
			else
			{
				// A null sender, as used by the cut command, means deletion without a prompt.
				bool yes = sender == null;
				bool heOK = false;
				if (sender != null)
				{
					if(cltree.GetType() == typeof(Channels.InternetTVListView))
						yes = MessageBox.Show(ElmeVex.Properties.Resources.Strings.GetString((string)(
							ElmeVex.c.arm())),
							ElmeVex.Properties.Resources.Strings.GetString((string)(
							ElmeVex.c.arn())),
							MessageBoxButtons.YesNo, MessageBoxIcon.Question,
							MessageBoxDefaultButton.Button2) == DialogResult.Yes;
					else
					{
						DialogResult result = MessageBox.Show(ElmeVex.Properties.Resources.Strings.GetString((string)(
							ElmeVex.c.aro())),
							ElmeVex.Properties.Resources.Strings.GetString((string)(
							ElmeVex.c.arn())),
							MessageBoxButtons.YesNo, MessageBoxIcon.Question,
							MessageBoxDefaultButton.Button3);
						yes = result == DialogResult.Yes;
						// Only a Yes in the regular-list prompt also runs RemoveUnusedHE before
						// deleting; the Internet TV prompt and unprompted deletion never do.
						heOK = yes;
					}
				}
				if(yes)
				{
					if (heOK)
						cltree.m_SourceTree.RemoveUnusedHE();
					cltree.m_SourceTree.DeleteSelected();
					// Deletion is saved at once, so it persists even without a later settings
					// save.
					cltree.m_SourceTree.Save();
				}
			}
		}
		
		/// <summary>
		/// Runs copy first and delete second, so the selection is exported before it is removed.
		/// </summary>
		private void channelListToClipboardAndTryDelete_Click(object sender, System.EventArgs e)
		{
			ChannelListToClipboard_Click(null, null); //copy to clipboard
			DeleteSelected_Click(null, null); //delete selected
		}
		
		private void ReNumber_Click(object sender, System.EventArgs e)
		{
			GUIChannelListView cltree = VisibleChannelListView;
			if(cltree == null)
			{
				SystemSounds.Beep.Play();
				return;
			}
			// The mode is picked by which menu item raised the event: true only for the
			// renumber-by-SID item.
			cltree.m_SourceTree.ReNumber(sender == renumberBySIDToolStripMenuItem);
			cltree.RefreshDataInNodes();
			Settings._m.Save();
		}
		
		private void AddSource_Click(object sender, System.EventArgs e)
		{
			GUIChannelListView cltree = VisibleChannelListView;
			if(cltree == null)
			{
				SystemSounds.Beep.Play();
				return;
			}
			// This is the insert index. By default it is the end of the top level. With a
			// container selected holding 3 children, it is 4. With a channel selected, it is the
			// parent's child count plus one. It is limited to the top-level count.
			int nodeCnt = cltree.Nodes.Count;
			if(cltree.SelectedNode != null)
			{
				ChannelNode cn = GUIChannelListView.GetChannelNode(cltree.SelectedNode);
				if(cn.IsContainer)
					nodeCnt = cn.ChildNodeCount + 1;
				else
					nodeCnt = cn.ParentNode.ChildNodeCount + 1;
			}
			cltree.BeginUpdate();
			ChannelNode tmp = new ChannelNode ((string)(
				ElmeVex.c.ark()),
				new ElmeVex.Channels.ChannelSource (), null);
			// Math.Min keeps the index valid. Example: a selected container with 9 children gives
			// 10, but with 5 top-level nodes the source is inserted at 5, the end.
			cltree.m_SourceTree.Nodes.Insert (Math.Min(nodeCnt, cltree.m_SourceTree.Nodes.Count), tmp);
			cltree.EndUpdate ();
			Settings._m.Save();
			// After the update block closes, the new source is selected and opened for renaming.
			cltree.SelectedNode = cltree.GetTreeNode (tmp);
			cltree.BeginEditNode (cltree.SelectedNode);
		}
		
		private void AddChannel_Click(object sender, System.EventArgs e)
		{
			GUIChannelListView cltree = VisibleChannelListView;
			if(cltree == null)
			{
				SystemSounds.Beep.Play();
				return;
			}
			bool ok = false;
			ChannelData cfgAccess = null;
			// The Internet TV dialog builds its own channel, read back from m_Channel afterwards.
			// Regular channels are created first by Settings and then edited.
			if(cltree.m_SourceTree.IsInternetTVNode())
			{
				InternetTvChannelPropertiesForm dlgIntNew = new InternetTvChannelPropertiesForm(null, null);
				ok = dlgIntNew.ShowDialog(this) == DialogResult.OK;
				cfgAccess = dlgIntNew.m_Channel;
			}
			else
			{
				cfgAccess = Settings._m.NewChannel();
				SingleChannelPropertiesForm dlgSingleChNew = new SingleChannelPropertiesForm(cfgAccess);
				ok = dlgSingleChNew.ShowDialog(this) == DialogResult.OK;
			}
			if(ok)
			{
				// On OK the channel is added to the settings list and saved. Its text form is then
				// inserted into the tree at the selected node, and all settings are saved. Cancel
				// adds nothing.
				Settings._m.m_Channels.Add(cfgAccess);
				Settings._m.SaveChannels();
				cltree.m_SourceTree.InsertFromText(cfgAccess.GetText(), GUIChannelListView.GetChannelNode(cltree.SelectedNode), true);
				Settings._m.Save();
			}
		}
		
		/// <summary>
		/// The menu item's checked state decides visibility; the toolbar follows the toggled check.
		/// </summary>
		private void channelToolStripMenuItem_Visibility_Click(object sender,  EventArgs ee)
		{
			toolbarToolStripMenuItem.Checked = !toolbarToolStripMenuItem.Checked;
			ToolBar.Visible = toolbarToolStripMenuItem.Checked;
		}
		
		private void statusbarToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			statusbarToolStripMenuItem.Checked = !statusbarToolStripMenuItem.Checked;
			StatusBarPanel.Visible = statusbarToolStripMenuItem.Checked;
		}
		
		private void channelListToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			channelListToolStripMenuItem1.Checked = !channelListToolStripMenuItem1.Checked;
			m_LeftPanel.Visible=channelListToolStripMenuItem1.Checked;
			// The splitter is hidden along with the channel list panel.
			skinSpliter1.Visible=channelListToolStripMenuItem1.Checked;
		}
		
		private void navigationBarToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			navigationBarToolStripMenuItem.Checked = !navigationBarToolStripMenuItem.Checked;
			NavigationPanel.Visible = navigationBarToolStripMenuItem.Checked;
		}
		
		private void AboutForm_Click(object sender, System.EventArgs e)
		{
			AboutMeForm aboutForm = new AboutMeForm();
			aboutForm.ShowDialog(this);
		}
		
		private void OpenHomePage_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Any failure to start the process is swallowed, so the command then does nothing
				// visible.
				System.Diagnostics.Process.Start((string)(
					ElmeVex.c.aat()));
			}
			catch
			{
			}
		}
		
		private void OpenFileOrUrl_Click(object sender, System.EventArgs e)
		{
			if(Settings._m.m_InternetTvDeviceState == Settings.EInternetTvDevicesState.Always)
			{
				openFileDialog1.DefaultExt = (string)(
					ElmeVex.c.arf());
			}
			if(openFileDialog1.ShowDialog(this) == DialogResult.OK)
			{
				// The extension is lowercased before comparison, so the match ignores case.
				string curExt = Path.GetExtension(openFileDialog1.FileName).ToLower();
				if(curExt == (string)(
					ElmeVex.c.arg()))
				{
					//xmlTV
					XmlTVViewForm.Show(this, openFileDialog1.FileName);
					return;
				}
				if(curExt == (string)(
					ElmeVex.c.arh()) ||
					curExt == (string)(
					ElmeVex.c.ari())
				)
				{
					int i;
					if(curExt == (string)(
						ElmeVex.c.arh()))
					{
						// A channel search config that loads rebuilds the channel search menu and
						// runs the first item whose action is CHLS2_INTERNETTV. If none exists or
						// loading fails, control falls through to the console dump below.
						if( Settings._m.LoadChannelSearchSrconfig(openFileDialog1.FileName))
						{
							Settings._m.CreateMenuItem(channelsearchToolStripMenuItem.DropDownItems, new System.EventHandler(ChannelSearch2_Click));
							for(i = 0; i < channelsearchToolStripMenuItem.DropDownItems.Count; i++)
							{
								ToolStripItem curTSMI = channelsearchToolStripMenuItem.DropDownItems[i];
								object curObject = curTSMI.Tag;
								if(curObject != null && ((MenuItemInfo)curObject).Action == MenuItemInfo.EAction.CHLS2_INTERNETTV)
								{
									ChannelSearch2_Click(curTSMI, null);
									return;
								}
							}
						}
					}
					// The file's lines are written to the navigation console under its file name.
					string [] lines = File.ReadAllLines(openFileDialog1.FileName);
					Channels.Filters.Navigation.ConsoleAddLines(Path.GetFileName(openFileDialog1.FileName), lines);
					return;
				}
				// With several files selected, all names are written to the console, but only the
				// first FileName is played.
				if(openFileDialog1.FileNames.Length > 1)
				{
					Channels.Filters.Navigation.ConsoleAddLines((string)(
						ElmeVex.c.arj()), openFileDialog1.FileNames);
				}
				ActionList_PlaybackFileName(openFileDialog1.FileName);
			}
		}
		
		private void ToolButtonEpg_Click(object sender, System.EventArgs e)
		{
			// The handler checks Enabled itself, so a call while the button is disabled does
			// nothing.
			if(!ToolButtonEpg.Enabled)
				return;
			EpgForm.Show (this);
		}
		
		private void ToolButtonTeletext_Click(object sender, System.EventArgs e)
		{
			TeletextForm telForm = new TeletextForm();
			telForm.ShowDialog(this);
		}
		
		private void VideoPanelContext_Click(object sender, System.EventArgs e)
		{
			GUIChannelListView cltree = VisibleChannelListView;
			if(cltree == null)
			{
				SystemSounds.Beep.Play();
				return;
			}
			// The menu's top-left corner, in screen coordinates, is converted to tree coordinates
			// to find the node where the context menu opened.
			Point menuPoint = new Point (ChannelListContextMenu.Left, ChannelListContextMenu.Top);
			ChannelNode tmpNode = null;
			// The sender must be a SkinToolStripMenuItem whose Tag holds a HotMenuAction.
			HotMenuAction action = (HotMenuAction)((SkinToolStripMenuItem)sender).Tag;
			if(action == HotMenuAction.SKIP_FROM_MEDIAINFO) //mediainfo
			{
				tmpNode = GUIChannelListView.GetChannelNode(cltree.GetNodeAt(cltree.PointToClient(menuPoint)));
				if(tmpNode != null && tmpNode.Type == ChannelNode.EType.Channel)
				{
					// For this action on a channel node, the video window list skips first; the
					// action is then passed to the tree like any other.
					CVideoWindowList._m.Skip();
				}
			}
			cltree.HotMenuSelected(menuPoint, action);
		}
	}
}
