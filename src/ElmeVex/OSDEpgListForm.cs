/*
 * An on-screen EPG list view that hosts a magazine-style list renderer inside a skinned panel
 * under a title label. On Load it builds the channel list parameters, initialises the renderer and
 * fills it with the current channel list. It then subscribes to EPG storage changes and jumps to
 * the current channel at the present UTC time. Storage changes only set a flag, and a one-second
 * timer started on Shown redraws the OSD when that flag is set. Remote control OK and arrow keys
 * are forwarded to the renderer, and closing the form unsubscribes from storage.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using ElmeVex;

namespace ElmeVex
{
	/// <summary>
	/// Show EPG as a list.
	/// </summary>
	public class OSDEpgListForm : BaseOsdForm
	{
		ElmeVex.UiEpg.EpgRenderers.EPGChannelListHelperParams m_EPGChannelListHelperParams = null;
		/// <summary>
		/// Set by OnUpdateEpgEvent and cleared by refreshTimer_Tick, so several data changes within
		/// one timer interval cause a single redraw.
		/// </summary>
		bool m_bNewDataPresent = false;

		#region Event handlers
		private System.Windows.Forms.Timer refreshTimer;
		private DaldeRix.Skins.SkinPanel EpgPanel;

		private void OSDEpgListForm_Load(object sender, EventArgs e)
		{
			// The parameters must exist before Init and LoadData, since both pass them to the
			// renderer.
			m_EPGChannelListHelperParams = new ElmeVex.UiEpg.EpgFormChannelTree().MakeEPGChannelListHelperParams();

			// The fallback image list is used only when the renderer has none or an empty one; the
			// constructor makes the same check.
			if (EpgListRender.ChannelTypesImageList == null || EpgListRender.ChannelTypesImageList.Images.Count == 0)
				EpgListRender.ChannelTypesImageList = ElmeVex.GlobalResources.m_ChannelTreeImageList;

			EpgListRender.Init(m_EPGChannelListHelperParams);

			LoadData();

			EPG.EpgInstance.MainStorage.DataChangedEvent += new EPG.Data.EpgDataChangedEvent(OnUpdateEpgEvent);
			
			// When there is no current channel, the null-conditional yields null and a default
			// ChannelID is passed, so Goto still runs.
			EpgListRender.Goto(BaseEngine.CurrentGraph.GetCurrentChannel()?.m_ID ?? new BaseTypes.ChannelID(), DateTime.UtcNow);
		}

		/// <summary>
		/// Load event data
		/// </summary>
		protected void LoadData()
		{
			try
			{
				// Each call forces the filter back to the current channel list; any exception is
				// swallowed, leaving the renderer's previous list in place.
				m_EPGChannelListHelperParams.ChannelsFilter = ElmeVex.UiEpg.EpgRenderers.EChannelsFilter.CurrentChannelList;
				EpgListRender.UpdateChannelList(m_EPGChannelListHelperParams);
			}
			catch (Exception)
			{
			}
		}

		private void OnUpdateEpgEvent(EPG.Data.EpgDataStorage storage, EPG.Data.EpgDataChangedEventArgs e)
		{
			// Only marks new data; the redraw is deferred to the next timer tick.
			m_bNewDataPresent = true;
		}

		private void refreshTimer_Tick(object sender, EventArgs e)
		{
			if (m_bNewDataPresent)
			{
				this.RaiseDrawOSD("timer");
				m_bNewDataPresent = false;
			}
		}

		#endregion


		#region OSDEpgForm members

        private DaldeRix.Skins.SkinLabel skinLabel1;
        private ElmeVex.UiEpg.EpgRenderers.MagazineListDesctiptionEpgRender EpgListRender;

        /// <summary>
        /// Send remote control keys to Epg
        /// </summary>
        /// <param name="key">Key to send</param>
        public override bool SendRcKey(CPC.Actions.BaseAction.EOsdKeys key)
        {
            bool bHandled = false;
            // Keys other than OK and the four arrows are not forwarded, so bHandled stays false
            // and the caller sees them as unhandled.
            switch (key)
            {
                case CPC.Actions.BaseAction.EOsdKeys.OK:
                    EpgListRender.SendKey(Keys.Return, ref bHandled);
                    break;
                case CPC.Actions.BaseAction.EOsdKeys.Left:
                    EpgListRender.SendKey(Keys.Left, ref bHandled); 
                    break;
                case CPC.Actions.BaseAction.EOsdKeys.Right:
                    EpgListRender.SendKey(Keys.Right, ref bHandled); 
                    break;
                case CPC.Actions.BaseAction.EOsdKeys.Up:
                    EpgListRender.SendKey(Keys.Up, ref bHandled); 
                    break;
                case CPC.Actions.BaseAction.EOsdKeys.Down:
                    EpgListRender.SendKey(Keys.Down, ref bHandled); 
                    break;
            }

            System.GC.Collect();

            if(bHandled) 
                return (true);
            else
                return (false);
        }


        /// <summary>
        /// Form is a dialog window
        /// </summary>
        public override bool IsDialogWnd()
        {
            return true;
        }

        public override bool IsAutoHideMode() { return false; }

        #endregion




        #region INIT / DEINIT
        private System.ComponentModel.IContainer components = null;

        public OSDEpgListForm()
        {
            // The static design-mode flag is set before InitializeComponent creates the renderer.
            if (DesignMode || BaseOsdForm.m_bInEditorMode)
            {
                ElmeVex.UiEpg.EpgRenderers.BaseEpgRender.MyDesignMode = true;
            }

            InitializeComponent();

            EpgListRender.DescriptionAutoSize = true;

            if (EpgListRender.ChannelTypesImageList == null || EpgListRender.ChannelTypesImageList.Images.Count == 0)
                EpgListRender.ChannelTypesImageList = ElmeVex.GlobalResources.m_ChannelTreeImageList;
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }



        #endregion

        #region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
        private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            DaldeRix.Skins.SkinRegionCollection skinRegionCollection1 = new DaldeRix.Skins.SkinRegionCollection(((int)(699)), ((int)(530)));
            this.skinLabel1 = new DaldeRix.Skins.SkinLabel();
            this.refreshTimer = new System.Windows.Forms.Timer(this.components);
            this.EpgPanel = new DaldeRix.Skins.SkinPanel();
            this.EpgListRender = new ElmeVex.UiEpg.EpgRenderers.MagazineListDesctiptionEpgRender();
            this.EpgPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // skinLabel1
            // 
            this.skinLabel1.BackColor = System.Drawing.Color.DeepSkyBlue;
            this.skinLabel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.skinLabel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.25F, System.Drawing.FontStyle.Bold);
            this.skinLabel1.ImageOpacity = ((DaldeRix.Skins.ImageOpacity)(0));
            this.skinLabel1.ImageStretch = DaldeRix.Skins.ImageStretchType.NoStretch;
            this.skinLabel1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.skinLabel1.Location = new System.Drawing.Point(0, 0);
            this.skinLabel1.Name = "skinLabel1";
            this.skinLabel1.Size = new System.Drawing.Size(699, 23);
            this.skinLabel1.TabIndex = 6;
            this.skinLabel1.Text = " EPG (List View)";
            this.skinLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // refreshTimer
            // 
            this.refreshTimer.Interval = 1000;
            this.refreshTimer.Tick += new System.EventHandler(this.refreshTimer_Tick);
            // 
            // EpgPanel
            // 
            this.EpgPanel.AutoScrollMargin = new System.Drawing.Size(0, 0);
            this.EpgPanel.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.EpgPanel.Controls.Add(this.EpgListRender);
            this.EpgPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.EpgPanel.Location = new System.Drawing.Point(0, 23);
            this.EpgPanel.Name = "EpgPanel";
            this.EpgPanel.Padding = new System.Windows.Forms.Padding(3);
            this.EpgPanel.Size = new System.Drawing.Size(699, 530);
            this.EpgPanel.SkinRegions = skinRegionCollection1;
            this.EpgPanel.TabIndex = 16;
            // 
            // EpgListRender
            // 
            this.EpgListRender.ArchiveMarkLineColor = System.Drawing.Color.Blue;
            this.EpgListRender.ArchiveMarkLineWidth = 2;
            this.EpgListRender.bAutoChannelListWidth = true;
            this.EpgListRender.bDoubleBufferRenderingMode = false;
            this.EpgListRender.bExternalDesctiptionMode = false;
            this.EpgListRender.bShowProgramsDuration = true;
            this.EpgListRender.ChannelFontColor = System.Drawing.Color.Black;
            this.EpgListRender.ChannelListFont = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.EpgListRender.ChannelListNumbersFont = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold);
            this.EpgListRender.ChannelTypesImageList2 = null;
            this.EpgListRender.CurrentItemBackground = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(235)))), ((int)(((byte)(255)))));
            this.EpgListRender.CurrentItemBackgroundInFocus = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(220)))), ((int)(((byte)(255)))));
            this.EpgListRender.DescriptionAutoSize = true;
            this.EpgListRender.Dock = System.Windows.Forms.DockStyle.Fill;
            this.EpgListRender.EventAdditionDescriptionFontColor = System.Drawing.Color.DimGray;
            this.EpgListRender.EventAdditionDesctiptionFont = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Italic);
            this.EpgListRender.EventBackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(253)))), ((int)(((byte)(250)))));
            this.EpgListRender.EventCaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic);
            this.EpgListRender.EventCaptionFontColor = System.Drawing.Color.Black;
            this.EpgListRender.EventDesctiptionFont = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.EpgListRender.EventDesctiptionFontColor = System.Drawing.Color.Black;
            this.EpgListRender.EventFolderBackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.EpgListRender.EventTimeFont = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic);
            this.EpgListRender.EventTimeFontColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(0)))));
            this.EpgListRender.FolderFont = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold);
            this.EpgListRender.FolderFontColor = System.Drawing.Color.Black;
            this.EpgListRender.Location = new System.Drawing.Point(3, 3);
            this.EpgListRender.Margin = new System.Windows.Forms.Padding(2);
            this.EpgListRender.Name = "EpgListRender";
            this.EpgListRender.RecordMarkLineColor = System.Drawing.Color.Red;
            this.EpgListRender.RecordMarkLineWidth = 2;
            this.EpgListRender.ReminderMarkLineColor = System.Drawing.Color.YellowGreen;
            this.EpgListRender.ReminderMarkLineWidth = 2;
            this.EpgListRender.SchedulerFunctions = false;
            this.EpgListRender.Size = new System.Drawing.Size(693, 524);
            this.EpgListRender.SourceEpgStorage = null;
            this.EpgListRender.SpaceHeight = 3;
            this.EpgListRender.TabIndex = 0;
            // 
            // OSDEpgListForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(699, 553);
            this.Controls.Add(this.EpgPanel);
            this.Controls.Add(this.skinLabel1);
            this.Left = 10;
            this.Name = "OSDEpgListForm";
            this.Text = "";
            this.Top = 10;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OSDEpgListForm_FormClosing);
            this.Load += new System.EventHandler(this.OSDEpgListForm_Load);
            this.Shown += new System.EventHandler(this.OSDEpgListForm_Shown);
            this.EpgPanel.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion



        private void OSDEpgListForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A new delegate for the same target and method matches the one added in Load, so this
            // removes it and the storage stops calling this form.
            EPG.EpgInstance.MainStorage.DataChangedEvent -= new EPG.Data.EpgDataChangedEvent(OnUpdateEpgEvent);
        }

        private void OSDEpgListForm_Shown(object sender, EventArgs e)
        {
            // The timer starts only after the first draw, so ticks cannot redraw before the form
            // is shown.
            EpgListRender.AdditionRefreshAfterInitForOSD();

            this.RaiseDrawOSD("show");
            refreshTimer.Start();
        }
    }




}
