/*
 * Shows the programme guide as a grid in an on-screen window that is driven by remote-control
 * keys. Load builds channel-list params, initialises the grid render, fills it, applies the stored
 * zoom and scrolls to the current channel at the current time. It then subscribes to guide-storage
 * changes, draws once and starts a one-second timer. Storage changes only set a flag, and the
 * timer tick turns that flag into a redraw. Remote keys become Windows keys for the render, and
 * FormClosing drops the storage subscription.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BaseTypes;
using DaldeRix.Skins;
using ChList;
using EPG;
using EPG.Data;
using EPG.UI;
using CPC.Actions;
using DaldeRix.Configuration;

namespace ElmeVex
{
    /// <summary>
    /// Dialog-style OSD window that stays up until closed, because IsDialogWnd returns true and
    /// IsAutoHideMode returns false.
    /// </summary>
    public class OSDEpgGridForm : BaseOsdForm
    {
        private DaldeRix.Skins.SkinLabel skinLabel1;
        private Timer refreshTimer;
        private SkinPanel EpgPanel;
        private ElmeVex.UiEpg.EpgRenderers.GridEpgRender GridEpgRender2;

        /// <summary>
        /// Created in Load and reused by LoadData. If LoadData ran before Load, the null params
        /// would throw inside its try block and the list would silently stay unchanged.
        /// </summary>
        private ElmeVex.UiEpg.EpgRenderers.EPGChannelListHelperParams m_EPGChannelListHelperParams = null;
        /// <summary>
        /// Written by the storage event handler and cleared by the timer tick. It is the only state
        /// those two share.
        /// </summary>
        private bool m_bNewDataPresent = false;
        
    	/// <summary>
    	/// Required designer variable.
    	/// </summary>
    	private System.ComponentModel.IContainer components = null;

    	public OSDEpgGridForm()
    	{
            // This is set before InitializeComponent, so it is already in effect when
            // GridEpgRender2 is created.
            if (this.DesignMode || m_bInEditorMode)
            {
                ElmeVex.UiEpg.EpgRenderers.BaseEpgRender.MyDesignMode = true;
            }

    		//
    		// Required for Windows Form Designer support
    		//
    		InitializeComponent();


            // These run after InitializeComponent and so override the designer values. The
            // designer turns double buffering on, and this turns it off.
            this.GridEpgRender2.DescriptionAutoSize = true;
            this.GridEpgRender2.bDoubleBufferRenderingMode = false;
        }

        public override bool IsDialogWnd()
        {
            return true;
        }


        public override bool IsAutoHideMode()
        {
            return false;
        }


        private void OSDEpgGridForm_Load(object sender, System.EventArgs e)
        {
            m_EPGChannelListHelperParams = new ElmeVex.UiEpg.EpgFormChannelTree().MakeEPGChannelListHelperParams();

            // An image list that was already assigned and holds images is kept. The global one is
            // used only when none is set or it is empty.
            if (this.GridEpgRender2.ChannelTypesImageList == null || this.GridEpgRender2.ChannelTypesImageList.Images.Count == 0)
                this.GridEpgRender2.ChannelTypesImageList = GlobalResources.m_ChannelTreeImageList;

            // Init must come before LoadData, which passes the same params object to
            // UpdateChannelList.
            this.GridEpgRender2.Init(m_EPGChannelListHelperParams);
            LoadData();

            //inicializace renderu
            int zoom = int.Parse(CMyOptions.ProgDVB_Ini.ReadString(EpgForm.m_IniSection, "Zoom", "4"));
            // The stored Zoom setting is an index into this array, not the zoom itself. The
            // default "4" selects 500, and only 0 to 4 map to an entry.
            int[] zoomarray = { 60, 100, 200, 300, 500 };
            // For example, a stored "2" selects 200. A stored 5 or -1 throws
            // IndexOutOfRangeException here, and a non-numeric value already throws in int.Parse.
            // Either one ends Load before the event subscription and the timer start.
            this.GridEpgRender2.SetZoom(zoomarray[zoom]);

            BaseTypes.Channel chcur = BaseEngine.CurrentGraph.GetCurrentChannel();
            // With no current channel, an empty ChannelID is passed. The start time is UTC.
            this.GridEpgRender2.Goto(chcur == null ? new ChannelID() : chcur.m_ID, DateTime.UtcNow);

            // Removed again in FormClosing.
            EpgInstance.MainStorage.DataChangedEvent += new EpgDataChangedEvent(OnUpdateEpgEvent);
            // Draws once now, because the timer redraws only after new data has arrived.
            base.RaiseDrawOSD("load");
            // The interval is 1000 ms, set in InitializeComponent.
            refreshTimer.Start();
        }



        protected void LoadData()
        {
            // An exception from the filter assignment or the channel-list update is swallowed, so
            // the render keeps whatever it showed before.
            try
            {
                // The filter is forced to the current channel list on every load, whatever the
                // helper params held before.
                m_EPGChannelListHelperParams.ChannelsFilter = ElmeVex.UiEpg.EpgRenderers.EChannelsFilter.CurrentChannelList;
                this.GridEpgRender2.UpdateChannelList(m_EPGChannelListHelperParams);
            }
            catch (System.Exception)
            {
            }
        }



        /// <summary>
        /// This only sets a flag. The timer redraws at most once per 1000 ms tick, however many
        /// updates arrive in between.
        /// </summary>
        private void OnUpdateEpgEvent(EpgDataStorage storage, EpgDataChangedEventArgs e)
        {
            m_bNewDataPresent = true;
        }

        private void refreshTimer_Tick(object sender, System.EventArgs e)
        {
            if (m_bNewDataPresent)
            {
                base.RaiseDrawOSD("timer");
                // The flag is cleared after the draw. A change flagged while RaiseDrawOSD runs is
                // cleared with it and waits for the next change.
                m_bNewDataPresent = false;
            }
        }


        /// <summary>
        /// Only the accept and four arrow keys reach the render. Any other key returns false.
        /// </summary>
        public override bool SendRcKey(BaseAction.EOsdKeys key)
        {
            // The render sets this through ref, and it becomes the return value, so OK and the
            // arrow keys return whatever the render reports.
            bool	bRefreshData = false;
				
			switch(key)
			{
				case(BaseAction.EOsdKeys.OK):
					GridEpgRender2.SendKey(System.Windows.Forms.Keys.Enter, ref bRefreshData);
					break;
				case(BaseAction.EOsdKeys.Left):
					GridEpgRender2.SendKey(System.Windows.Forms.Keys.Left, ref bRefreshData);
					break;
				case(BaseAction.EOsdKeys.Right):
					GridEpgRender2.SendKey(System.Windows.Forms.Keys.Right, ref bRefreshData);
					break;
				case(BaseAction.EOsdKeys.Up):
					GridEpgRender2.SendKey(System.Windows.Forms.Keys.Up, ref bRefreshData);
					break;
				case(BaseAction.EOsdKeys.Down):
					GridEpgRender2.SendKey(System.Windows.Forms.Keys.Down, ref bRefreshData);
					break;
			}
			
			// Forces a full garbage collection after every key, including unmapped ones.
			GC.Collect();
			return	bRefreshData;
        }




    	/// <summary>
    	/// Clean up any resources being used.
    	/// </summary>
    	protected override void Dispose( bool disposing )
    	{
    		if( disposing )
    		{
                // components holds refreshTimer, so disposing it also disposes the timer.
                if (this.components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #region Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.skinLabel1 = new DaldeRix.Skins.SkinLabel();
            this.refreshTimer = new System.Windows.Forms.Timer(this.components);
            this.EpgPanel = new DaldeRix.Skins.SkinPanel();
            this.GridEpgRender2 = new ElmeVex.UiEpg.EpgRenderers.GridEpgRender();
            this.EpgPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // skinLabel1
            // 
            this.skinLabel1.BackColor = System.Drawing.Color.DeepSkyBlue;
            this.skinLabel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.skinLabel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.25F, System.Drawing.FontStyle.Bold);
            this.skinLabel1.ImageOpacity = DaldeRix.Skins.ImageOpacity.Opaque;
            this.skinLabel1.ImageStretch = DaldeRix.Skins.ImageStretchType.All;
            this.skinLabel1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.skinLabel1.Location = new System.Drawing.Point(0, 0);
            this.skinLabel1.Name = "skinLabel1";
            this.skinLabel1.Size = new System.Drawing.Size(699, 23);
            this.skinLabel1.TabIndex = 6;
            this.skinLabel1.Text = " EPG (Grid View)";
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
            this.EpgPanel.Controls.Add(this.GridEpgRender2);
            this.EpgPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.EpgPanel.Location = new System.Drawing.Point(0, 23);
            this.EpgPanel.Name = "EpgPanel";
            DaldeRix.Skins.SkinRegionCollection skinRegions1 = new DaldeRix.Skins.SkinRegionCollection(699, 530);
            this.EpgPanel.SkinRegions = skinRegions1;
            this.EpgPanel.Size = new System.Drawing.Size(699, 530);
            this.EpgPanel.TabIndex = 17;
            // 
            // GridEpgRender2
            // 
            this.GridEpgRender2.BackColor = System.Drawing.Color.White;
            this.GridEpgRender2.bDoubleBufferRenderingMode = true;
            this.GridEpgRender2.ChNamesBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.GridEpgRender2.ChNamesCurrentBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
            this.GridEpgRender2.ChNamesCurrentForegroundColor = System.Drawing.Color.White;
            this.GridEpgRender2.ChNamesFont = new System.Drawing.Font("Microsoft Sans Serif", 8F);
            this.GridEpgRender2.ChNamesForegroundColor = System.Drawing.Color.Black;
            this.GridEpgRender2.ChNamesWidth = 60;
            this.GridEpgRender2.DescriptionAutoSize = true;
            this.GridEpgRender2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.GridEpgRender2.Location = new System.Drawing.Point(0, 0);
            this.GridEpgRender2.Margin = new System.Windows.Forms.Padding(2);
            this.GridEpgRender2.Name = "GridEpgRender2";
            this.GridEpgRender2.SchedulerFunctions = true;
            this.GridEpgRender2.Size = new System.Drawing.Size(699, 530);
            this.GridEpgRender2.SourceEpgStorage = null;
            this.GridEpgRender2.TabIndex = 0;
            this.GridEpgRender2.TelecastActiveBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.GridEpgRender2.TelecastActiveForegroundColor = System.Drawing.Color.Black;
            this.GridEpgRender2.TelecastActiveRecordBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.GridEpgRender2.TelecastActiveRecordForegroundColor = System.Drawing.Color.Black;
            this.GridEpgRender2.TelecastActiveReminderBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.GridEpgRender2.TelecastActiveReminderForegroundColor = System.Drawing.Color.Black;
            this.GridEpgRender2.TelecastBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(255)))));
            this.GridEpgRender2.TelecastContentBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(224)))));
            this.GridEpgRender2.TelecastContentTextColor = System.Drawing.Color.LightGray;
            this.GridEpgRender2.TelecastFont = new System.Drawing.Font("Microsoft Sans Serif", 8F);
            this.GridEpgRender2.TelecastForegroundColor = System.Drawing.Color.Black;
            this.GridEpgRender2.TelecastLineColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.GridEpgRender2.TelecastRecordBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.GridEpgRender2.TelecastRecordForegroundColor = System.Drawing.Color.Black;
            this.GridEpgRender2.TelecastReminderBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(255)))), ((int)(((byte)(224)))));
            this.GridEpgRender2.TelecastReminderForegroundColor = System.Drawing.Color.Black;
            this.GridEpgRender2.TelecastSelectedBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(255)))));
            this.GridEpgRender2.TelecastSelectedForegroundColor = System.Drawing.Color.White;
            this.GridEpgRender2.TelecastSelectedRecordBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
            this.GridEpgRender2.TelecastSelectedRecordForegroundColor = System.Drawing.Color.White;
            this.GridEpgRender2.TelecastSelectedReminderBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
            this.GridEpgRender2.TelecastSelectedReminderForegroundColor = System.Drawing.Color.White;
            this.GridEpgRender2.TelecastSpaceColor = System.Drawing.Color.White;
            this.GridEpgRender2.TimeScaleBackColor = System.Drawing.Color.White;
            this.GridEpgRender2.TimeScaleCurTimeLineColor = System.Drawing.Color.Red;
            this.GridEpgRender2.TimeScaleDateFont = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold);
            this.GridEpgRender2.TimeScaleFont = new System.Drawing.Font("Microsoft Sans Serif", 8F);
            this.GridEpgRender2.TimeScaleForegroundColor = System.Drawing.Color.Black;
            this.GridEpgRender2.TimeScaleHeight = 40;
            this.GridEpgRender2.TimeScaleLineColor = System.Drawing.Color.Silver;
            this.GridEpgRender2.TimeScaleScale2 = 5;
            // 
            // OSDEpgGridForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(699, 553);
            this.Controls.Add(this.EpgPanel);
            this.Controls.Add(this.skinLabel1);
            this.Left = 10;
            this.Name = "OSDEpgGridForm";
            this.Text = "";
            this.Top = 10;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OSDEpgGridForm_FormClosing);
            this.Load += new System.EventHandler(this.OSDEpgGridForm_Load);
            this.EpgPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private void OSDEpgGridForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A new delegate instance still removes the one added in Load, because delegates
            // compare equal when their target and method match.
            EpgInstance.MainStorage.DataChangedEvent -= new EpgDataChangedEvent(OnUpdateEpgEvent);
        }
    }
}
