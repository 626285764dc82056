/*
 * Builds the audio, subtitles and sub-channel entries of a context menu and refreshes their state
 * each time the menu opens. Create makes the items, wires their clicks to handlers on
 * m_MainForm.MA, inserts the top-level items after an anchor item and adds a separator plus fixed
 * actions to the audio and subtitles drop-downs. OnOpening reads the fields Create sets, so it
 * must only run after Create. It then asks the current graph, the stored options and the providers
 * manager what is available, and sets visibility, enabled and checked states to match.
 */
using System;

using ElmeVex.Engines;
using ElmeVex.Providers;

using DaldeRix.Skins;

namespace ElmeVex.Menu
{
	internal class StreamsMenu : MenuBaseFunctions
	{
		private MainForm m_MainForm;

		private SkinToolStripMenuItem	audioToolStripMenuItem;
		private SkinToolStripMenuItem subtitlesToolStripMenuItem;
		private SkinToolStripMenuItem SubChannelsToolStripMenuItem;
		private SkinToolStripSeparator	toolStripMenuItem26;
		private SkinToolStripMenuItem		AgcInVidepPanelContextToolStripMenuItem;
		private SkinToolStripMenuItem		ContextUpdateAudioListToolStripMenuItem;

		private SkinToolStripSeparator toolStripMenuItem27;
		private SkinToolStripMenuItem	 disabledSubtitlesToolStripMenuItem;
		private SkinToolStripMenuItem		 updateSubtitlesListToolStripMenuItem;

		internal void Create( MainForm mf 
			, System.Windows.Forms.ToolStripItemCollection menu
			, System.Windows.Forms.ToolStripItem after 
		)
		{
			m_MainForm = mf;

			audioToolStripMenuItem = CreateItemCPC("audioToolStripMenuItem", "Options_Audio");
			subtitlesToolStripMenuItem = CreateItemCPC("subtitlesToolStripMenuItem", "Subtitles");
			SubChannelsToolStripMenuItem = CreateItem("", "ToolBar_SubChannels");

			toolStripMenuItem26 = CreateSeparator();
			AgcInVidepPanelContextToolStripMenuItem = CreateItemCPC("AgcInVidepPanelContextToolStripMenuItem", "Automatic gain control");
			ContextUpdateAudioListToolStripMenuItem = CreateItemCPC("ContextUpdateAudioListToolStripMenuItem", "Action_UpdateCurrentChannelList");

			AgcInVidepPanelContextToolStripMenuItem.Click += new System.EventHandler(m_MainForm.MA.aGCToolStripMenuItem_Click);
			// The audio and subtitle "update list" items both go to the same
			// UpdateChannelStreams_Click handler.
			ContextUpdateAudioListToolStripMenuItem.Click += new System.EventHandler(m_MainForm.MA.UpdateChannelStreams_Click);

			toolStripMenuItem27 = CreateSeparator();
			disabledSubtitlesToolStripMenuItem = CreateItemCPC("disabledSubtitlesToolStripMenuItem", "Subtitles_Disabled");
			updateSubtitlesListToolStripMenuItem = CreateItemCPC("updateSubtitlesListToolStripMenuItem", "Action_UpdateCurrentChannelList");

			disabledSubtitlesToolStripMenuItem.Click += new System.EventHandler(m_MainForm.MA.disabledSubtitlesToolStripMenuItem_Click);
			updateSubtitlesListToolStripMenuItem.Click += new System.EventHandler(m_MainForm.MA.UpdateChannelStreams_Click);

			// IndexOf gives -1 when the anchor is not in the collection, so insertion then starts
			// at the top. Example: an anchor at index 3 puts the items at 4, 5 and, if allowed, 6.
			int posItem = menu.IndexOf(after);
			int ind = (posItem < 0) ? 0 : posItem + 1;

			menu.Insert(ind++, audioToolStripMenuItem);
			menu.Insert(ind++, subtitlesToolStripMenuItem);
			// The sub-channels item is created either way, but it is inserted only when the
			// HideSubStreams flag is off; the flag's default here is false.
			if(
				!Customization._m.GetFlag(Customization.EFlags.HideSubStreams,false)
			)
			{
				menu.Insert(ind++, SubChannelsToolStripMenuItem);
			}
			// In each drop-down the separator comes before the two actions, and OnOpening shows or
			// hides that separator.
			AddSubItems(audioToolStripMenuItem,
				new System.Windows.Forms.ToolStripItem[]	
				{  
					toolStripMenuItem26, AgcInVidepPanelContextToolStripMenuItem, ContextUpdateAudioListToolStripMenuItem
				});

			AddSubItems(subtitlesToolStripMenuItem,
				new System.Windows.Forms.ToolStripItem[]	
				{  
					toolStripMenuItem27, disabledSubtitlesToolStripMenuItem, updateSubtitlesListToolStripMenuItem
				});
		}

		/// <summary>
		/// The out flag passes the audio-processor check on to the caller.
		/// </summary>
		internal void OnOpening(out bool bAudioProcessorIsPressent)
		{
		  //update 'Automatic gain control' state
			bAudioProcessorIsPressent = Engines.BaseEngine.CurrentGraph.AP_IsPressent() == CPC.Engines.ProgEngine.IEnginePlatformApi.EAPState.eAPS_Pressent;
			// The AGC item can be clicked only when an audio processor is present, but its check
			// mark always follows the stored setting.
			AgcInVidepPanelContextToolStripMenuItem.Enabled = bAudioProcessorIsPressent;
			AgcInVidepPanelContextToolStripMenuItem.Checked = Engines.CMyOptions._m.m_APSettings.bAgcEnabled;

			// Passing false fills the audio list, and the separator shows only when that call
			// returns true.
			toolStripMenuItem26.Visible = m_MainForm.UpdateAudioLanguagePopupMenu(audioToolStripMenuItem.DropDownItems, false);

			Providers.AvailableFunctions a =  Providers.ProvidersManager._m.GetAllAvailableFunctions();
			// The masked value must equal the flag, so every bit of AdditionStreamsAvailable must
			// be set.
			if(
				(int)(a & AvailableFunctions.AdditionStreamsAvailable) == (int)AvailableFunctions.AdditionStreamsAvailable
			)
			{
				bool bEnable = false;
				// The enabled state comes from the return value, and the filter keeps only audio
				// sub-streams.
				SubChannelsToolStripMenuItem.Enabled = SubChannelsMenuGenerator.InitSubChannelsMenuItem(
					CPC.Engines.Main.GetCurrentGraph(),SubChannelsToolStripMenuItem.DropDownItems
					,Tools.AdditionStreamUrlManager.EFilter.OnlyAudio,ref bEnable);
				SubChannelsToolStripMenuItem.Visible = true;
			}
			else
			{
				SubChannelsToolStripMenuItem.Visible = false;
			}
			if(
				(int)(a & AvailableFunctions.SubtitlesAvailable) == (int)AvailableFunctions.SubtitlesAvailable
			)
			{
				disabledSubtitlesToolStripMenuItem.Visible  = updateSubtitlesListToolStripMenuItem.Visible = subtitlesToolStripMenuItem.Visible = true;
				// The "disabled" entry is checked when the engine-wide subtitle setting is off.
				disabledSubtitlesToolStripMenuItem.Checked = !CPC.Engines.Settings.EnginesSettings.bEnableSubtitles;
				subtitlesToolStripMenuItem.Enabled =  subtitlesToolStripMenuItem.DropDownItems.Count > 2;

				// Passing true fills the subtitle list, and the result sets the enabled state and
				// the separator's visibility.
				subtitlesToolStripMenuItem.Enabled = 
					m_MainForm.UpdateAudioLanguagePopupMenu(subtitlesToolStripMenuItem.DropDownItems, true);
				toolStripMenuItem27.Visible = subtitlesToolStripMenuItem.Enabled;
			}
			else
			{
				// When subtitles are not available, the whole subtitles branch and its entries are
				// hidden.
				toolStripMenuItem27.Visible = false;
				disabledSubtitlesToolStripMenuItem.Visible = false;
				subtitlesToolStripMenuItem.Visible = false;
				updateSubtitlesListToolStripMenuItem.Visible = false;
			}
		}
	}
}
