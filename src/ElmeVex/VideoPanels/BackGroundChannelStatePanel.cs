/*
 * Shows the live state of one engine graph that records or plays in the background. The
 * constructor links the designer's status-bar controls to a StatusBarManager, subscribes to
 * media-property changes and shows the graph's current channel. After that, the owning page drives
 * the panel through the interface methods: per-second refresh, caption text, record state and
 * channel changes. Clicking the caption opens a ratio and audio menu whose choices are written
 * back to the channel and re-applied. Removing the panel from its parent disposes the
 * media-property watcher and notifies any customization extension.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using IxroTor.Tools;
using ElmeVex.Improvers;
using IxroTor;
using UIC.OSD.ChannelInfo;
using ElmeVex.Menu;
using DaldeRix.Skins;
using UIC.Actions;
using UIC.AppWindows;
using UIC.MenuModels;
using UIC;
using CPC;
using CPC.Helpers;
using static CPC.PlatformDepended;
using BaseEngine;
using Tools;
using UIC.Engines;
using UIC.MultiChannel;
namespace ElmeVex.VideoPanels
{
    //-------------------------------------------------------------------------
    internal partial class BackGroundChannelStatePanel : DaldeRix.Skins.SkinUserControl,
        BackGroundChannelState.IBackgroundRecordUiPage,IBaseMultiChannelVideoWindow
	{
		/// <summary>
		/// Holds references to the designer's status controls; Init and SetTvChannel are called
		/// only after every reference below has been assigned.
		/// </summary>
		internal StatusBarManager m_StatusBarManager;
        private BackgroundRecordPage m_Manager;		

		public BaseEngine.GraphID m_GraphID;
		private MediaPropertiesState _MediaPropertiesState;
        private string m_DefaultCaption = "";

        /// <summary>
        /// Width that panel3 goes back to whenever PmsButton is visible.
        /// </summary>
        private int m_OldKeuPanelWidth;

        public BackGroundChannelState _BackGroundChannelState;
		//-------------------------------------------------------------------------
        internal BackGroundChannelStatePanel(BaseEngine.GraphID gr, string caption, BackgroundRecordPage manager, System.Windows.Forms.ImageList ChStatusList)
		{
			InitializeComponent();
            BackColor = PanelsSkinParams.BackColor;
            ForeColor = PanelsSkinParams.ForeColor;
            ImproverBase._m.UpdateBackgroundPlaybackOrRecordPanel(this);

			// Captured right after InitializeComponent and before ShowPmsButtonIfNeed can shrink
			// panel3.
			m_OldKeuPanelWidth = panel3.Width;

			_MediaPropertiesState = new MediaPropertiesState(this);

            m_Manager = manager;
            //------------------------------
			m_StatusBarManager = new StatusBarManager();
			_MediaPropertiesState.MediaPropertiesChanged +=new MediaPropertiesState.MediaPropertiesChangedHandler(_MediaPropertiesState_MediaPropertiesChanged);
			m_GraphID = gr;

			StatusBar_ChannelStatus.ImageList = ChStatusList;
			m_StatusBarManager.StatusBar_EpgLine = StatusBar_EpgLine;
			m_StatusBarManager.StatusBar_Level = StatusBar_Level;
			m_StatusBarManager.StatusBar_Quality = StatusBar_Quality;
			m_StatusBarManager.StatusBar_RecordFree = StatusBar_RecordFree;
			m_StatusBarManager.StatusBar_RecordSize = StatusBar_RecordSize;
			m_StatusBarManager.StatusBar_ChannelCaption = StatusBar_ChannelCaption;
			m_StatusBarManager.StatusBar_ChannelIcon = StatusBar_ChannelIcon;
			m_StatusBarManager.StatusBar_ChannelStatus = StatusBar_ChannelStatus;
			m_StatusBarManager.StatusBar_NetworkTrafficStatistic = StatusBar_NetworkTrafficStatistic;
            StatusBar_ChannelCaption.Visible = false;

			// Close button caption
			CloseButton.Text = CPC.Loc.g.GetString("Close");

            // A "Virtual device" caption becomes an empty default, so only the channel name
            // appears once one is set.
            m_DefaultCaption = caption == "Virtual device" ? "" : caption;

			MainCaption.Text = m_DefaultCaption;
			MainCaption.BackColor = PanelsSkinParams.BackColor;

			m_StatusBarManager.Init(GlobalResources.m_ChannelTreeImageList, m_GraphID);

            ParentChanged += BackGroundChannelStatePanel_ParentChanged;

            // The graph may already be gone; SetTvChannel then gets a null channel.
            var graph = CPC.Engines.Main.GetGraph(m_GraphID);

            //get actual channel
            m_StatusBarManager.SetTvChannel(m_GraphID, graph == null ? null : CPC.Engines.CurrentChannelStore.GetLocalCopyOfCurrentChannel(graph) );

			ImproverBase._m.UpdateStatusBarIfNeed(m_StatusBarManager);


			ShowPmsButtonIfNeed();

			MainCaption.MouseClick += MainCaption_Click;
            
		}

		/// <summary>
		/// The menu is built lazily through the CreateMenu delegate and shown under the caption in
		/// screen coordinates.
		/// </summary>
		private void MainCaption_Click(object sender, EventArgs e)
		{
			//skin menu version
			var popupMenu = new SkinContextMenuStrip();
			var c = (Control)sender;
			var location = c.PointToScreen(new Point(c.Left, c.Bottom));

			MainFormMenus.InitUicPopupMenu(popupMenu, () => CreateMenu());

			popupMenu.Show(location);
		}
        UicMenuItemList CreateMenu()
        {
			var wnd = AppWindowsManager.CurrentWindow;
			
			var list = new UicMenuItemList(wnd);
			list.AddSubList(CPC.Loc.g.GetString("Ratio"), CreateRatioWithSwitch() );
			list.AddSubList(CPC.Loc.g.GetString("Options_Audio"), CreateAudioList() );

            return list;

        }
		/// <summary>
		/// Uses this panel's graph when it still exists; otherwise it falls back to the UI's
		/// current channel, so the menus never see a null graph.
		/// </summary>
		private BaseTypes.Channel GetChannel()
		{
			
			var graph = CPC.Engines.Main.GetGraph(m_GraphID);
			return graph != null ? CPC.Engines.CurrentChannelStore.GetLocalCopyOfCurrentChannel(graph) : CPC.Engines.CurrentChannelStore.UI_GetCurrent_Channel();
		}


		/// <summary>
		/// Each item carries its ratio as the click parameter. The Unknown entry gets the
		/// auto-detected ratio appended in brackets, but only when detection returned a known
		/// value.
		/// </summary>
		private UicMenuItemList CreateRatioWithSwitch()
		{
			var list = new UicMenuItemList(AppWindowsManager.CurrentWindow);
			var unknown = BaseTypes.Ratio.Unknow();
			var channel = GetChannel();
			var currChannelRatio = (channel != null ? channel.m_Ratio : unknown);
			foreach (var r in Tools.RatioExtension.ListForUI)
			{
				var title = r.ToLocSting();
				if (r.Value == unknown.Value)
				{
					var auto = CPC.Engines.Main.CurrentGraph_GetAutoRatio();
					if (auto.Value != unknown.Value)
						title += string.Format(" [{0}]", auto.ToLocSting());
				}
				list.Add(new UicMenuItem(list.OwnerAppWindow, title, OnRatioClick, r));
			}

			return list;
		}

		/// <summary>
		/// Writes the ratio into the channel copy and re-applies it through SetCurrentChannel. It
		/// does nothing when there is no channel.
		/// </summary>
		private void OnRatioClick(AppWindow wnd, int index, object param)
		{
			var r = (BaseTypes.Ratio)param;
			var channel = GetChannel();
			if (channel == null)
				return;
			channel.m_Ratio = r;
			CPC.Engines.Main.SetCurrentChannel(new CPC.Engines.SetChannelParams(channel, false));
		}

		/// <summary>
		/// The index i counts every entry in m_LngStreams, but items are made only for audio ones.
		/// Because the click handler indexes the list with i, streams [video, audio, audio] give
		/// items with parameters 1 and 2. Only the item whose i equals m_rawCurrentAudio is
		/// checkable and checked.
		/// </summary>
		private UicMenuItemList CreateAudioList()
		{
			
			var list = new UicMenuItemList(AppWindowsManager.CurrentWindow);

			var ch = GetChannel();
			if (ch != null && ch.Mpeg != null)
			{
				int k = 0, i = 0;
				foreach (var lng in ch.Mpeg.m_LngStreams)
				{
					if (  lng.m_StreamType == BaseTypes.EStreamTypes.Audio )
					{
						var mi = new UicMenuItem(list.OwnerAppWindow, lng.m_LanguageID.GetLanguageID3(),
							(AppWindow wnd, int index, object p) =>
							{
								Tools.AudioTypes.SetCurrentStream(new StreamItem(ch, "", ch.Mpeg.m_LngStreams[(int)p]));
								CPC.Engines.Main.SetCurrentChannel(new CPC.Engines.SetChannelParams(ch, false));
							}, i);
						mi.Checked = mi.IsCheckable = (i == ch.Mpeg.m_rawCurrentAudio);
						list.Add(mi);

						k++;
					}
					i++;
				}
			}
			return list;
		}

		/// <summary>
		/// A null Parent means the panel was removed. Teardown happens here rather than in Dispose,
		/// so the watcher and extension are released as soon as the panel leaves its container.
		/// </summary>
		private void BackGroundChannelStatePanel_ParentChanged(object sender, EventArgs e)
		{
			if (Parent == null)
			{
				_MediaPropertiesState.Dispose();
                if (_CustomizationExt != null)
                    _CustomizationExt.OnClose();
			}
		}

		/// <summary>
		/// The info text is built on the calling thread, and only the label assignment is posted to
		/// the UI thread. Any exception from that assignment is swallowed.
		/// </summary>
		void _MediaPropertiesState_MediaPropertiesChanged(BaseEngine.MediaProperties mp)
		{
			var graph = CPC.Engines.Main.Engines.Current.Engine_GetGraphOrCurrent(m_GraphID);
			if (graph != null)
			{
				var ch = CPC.Engines.CurrentChannelStore.GetLocalCopyOfCurrentChannel(graph);
				var l = _MediaPropertiesState.GetMediaInfo();
				var s = _MediaPropertiesState.GetInfoText(ch, l, CPC.Engines.HybridTimeShift._m.IsFileOld, CPC.Helpers.GetChannelDescription.EAmountOrInformation.Long);

				if ( !string.IsNullOrEmpty(l.m_VideoPixelFormat) )
					s += " (" + l.m_VideoPixelFormat + ")";

				Sync.UIRunAsync(() =>
				{
					try
					{
						StatusBar_Stuff.Text = s;
					}
					catch { }
				});
			}
		}

		/// <summary>
		/// The media-server button shows only when a server is configured and no customization
		/// extension is attached. If visible, panel3 regains its stored width and Close is
		/// right-aligned (277 - 100 = 177). If hidden, panel3 shrinks to 100 + 2 = 102 with Close
		/// at left 2. This method only ever hides the button.
		/// </summary>
		private void ShowPmsButtonIfNeed()
		{
			if (CMyOptions._m.m_MediaServer != null && _CustomizationExt == null)
			{
				PmsButton.Text = CMyOptions._m.m_MediaServer.Name;
			}
			else
			{
				PmsButton.Visible = false;
			}

			if (PmsButton.Visible)
			{
				panel3.Width = m_OldKeuPanelWidth;
				CloseButton.Left = panel3.Width - CloseButton.Width;
			}
			else
			{
				panel3.Width = CloseButton.Width + 2;
				CloseButton.Left = 2;
			}
		}
		//-------------------------------------------------------------------------
		public void SetFocus(bool in_focus)
		{
			MainCaption.BackColor = in_focus ? PanelsSkinParams.SelectedBackColor : PanelsSkinParams.BackColor;
		}
		//-------------------------------------------------------------------------
		public bool IsFocused()
		{

			// Reads the panel border style, not the caption colour that SetFocus changes.
			return BorderStyle == BorderStyle.Fixed3D; ;
		}
	
        //-------------------------------------------------------------------------
        private void ShowTransponderInfoIfNeed()
        {
            // Appends to whatever MainCaption already holds, so callers must assign the base text
            // first or the transponder text would repeat.
            if (!Customization._m.GetFlag(Customization.EFlags.ShowTransponderInGuide, false))
                return;

            var gr = CPC.Engines.Main.GetGraph(m_GraphID);
			var ch = CPC.Engines.CurrentChannelStore.GetLocalCopyOfCurrentChannel(gr);

            if (ch != null)
            {
                MainCaption.Text += global::Tools.ChannelsInfoExt.GetTransponderCaption(ch);
            }
        }

        //-------------------------------------------------------------------------
        private void CloseButton_Click(object sender, EventArgs e)
        {
			// Stops this panel's graph through the "Stop" action alias. Nothing happens if the
			// graph no longer exists.
			var graph = CPC.Engines.Main.GetGraph( m_GraphID );
            if (graph != null)
            {
				var ep = new BaseAction.ExecuteParam(null);
				ep.Graph = graph;
				ActionsManager._m.ExecuteByAlias("Stop", ep);
            }
        }

        //-------------------------------------------------------------------------
        private void BackGroundChannelStatePanel_Click(object sender, EventArgs e)
        {
            // The page is told about the selection before the graph itself is selected.
            m_Manager.IMultiVideoWindowPage_SelectGraphOnPage(m_GraphID);
			var g = CPC.Engines.Main.GetGraph(m_GraphID);
			if (g != null) 
				g.Select();
        }
		
        //-------------------------------------------------------------------------
        private void PmsButton_Click(object sender, EventArgs e)
        {
			// Also runs for clicks on panel3. When the graph is gone, the dialog is opened for the
			// current graph ID.
			var graph = CPC.Engines.Main.GetGraph(m_GraphID);
			if (graph != null) 
				graph.Select();

			if (CMyOptions._m.m_MediaServer != null)
				CPC.Engines.ProgEngine.EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.OsWrapper.Module_ShowDialog(MainForm._m.Handle, EModuleListType.Plugins, CMyOptions._m.m_MediaServer.ID, graph == null ? BaseEngine.GraphID.Current() : graph.ID);
        }

        //-------------------------------------------------------------------------
        private void BackGroundChannelStatePanel_Load(object sender, EventArgs e)
        {
            // Repeats the constructor's button check at load time, then hands the panel to the
            // active customization preset.
            ShowPmsButtonIfNeed();
            Customization._m.Preset.OnBackgroundRecordPanel  (this);
        }


        /// <summary>
        /// Hooks for a customization extension: channel changes, each per-second status refresh
        /// with its signal info, and removal of the panel. Attaching one also hides the
        /// media-server button.
        /// </summary>
        public interface ICustomizationExt
        {
            void OnSetChannel(BaseTypes.Channel ch);
            void OnTimer(SignalInfo si);
            void OnClose();
        }

        internal ICustomizationExt _CustomizationExt = null;


        /// <summary>
        /// The page calls this periodically. The StatusBarManager refresh returns the signal info
        /// that is then forwarded to the extension.
        /// </summary>
        public void IBackgroundRecordUiPage_UpdatePanelStatus()
        {
			var si = m_StatusBarManager.UpdateStatusBarPerSecond();
            if (_CustomizationExt != null) 
                _CustomizationExt.OnTimer( si);
        }
        

        /// <summary>
        /// Exposes the media-info text written by the media-properties handler.
        /// </summary>
        internal string CustomizationStuffText
        {
            get
            {
                return StatusBar_Stuff.Text;
            }
        }


        /// <summary>
        /// Transponder text, when enabled, is appended after the new caption.
        /// </summary>
        public void IBackgroundRecordUiPage_UpdateMainCaption(string s)
        {
            MainCaption.Text = s; 
            ShowTransponderInfoIfNeed();
        }

        public void IBackgroundRecordUiPage_UpdateRecordStatus(bool is_recording)
        {
            m_StatusBarManager.SetRecordState(is_recording);
        }

        /// <summary>
        /// With default caption "Tuner" and channel "News", the caption becomes Tuner  "News"  with
        /// two spaces before the quotes and one after. A null channel restores the bare default
        /// caption. The status bar, button layout and extension then follow in that order.
        /// </summary>
        public void IBaseMultiChannelVideoWindow_OnSetChannel(BaseTypes.Channel ch, bool isUseEngine)
        {
            if (ch != null)
            {
                MainCaption.Text = m_DefaultCaption + "  \"" + ch.m_Caption + "\" ";
                ShowTransponderInfoIfNeed();
            }
            else 
            {
                MainCaption.Text = m_DefaultCaption;
            }

            m_StatusBarManager.SetTvChannel(m_GraphID, ch);
            ShowPmsButtonIfNeed();
            if (_CustomizationExt != null) _CustomizationExt.OnSetChannel(ch);
        }


        public BaseEngine.GraphID IBaseMultiChannelVideoWindow_GetGraphID()
        {
            return m_GraphID;
        }

        
    }


}
