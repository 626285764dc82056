/*
 * Shows the EPG as a time grid in an on-screen dialog, with a read-only description of the
 * selected telecast. The constructor enables the shared EpgStorage and restores the filter and
 * language from the EPG ini file. Load subscribes to storage changes and starts a timer. Changes
 * only set a flag, which the timer tick turns into one redraw. Closing unsubscribes and disables
 * the storage.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using EngineApiWrapper;

namespace ElmeVex
{
    using com.dalderix.module;
    using com.dalderix.utils.ini;

    public partial class OSDEpgGridForm : OSDBaseForm
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        public OSDEpgGridForm() : base()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // InitData must follow InitializeComponent because it writes epgTable.Filter. That
            // needs the control to exist, and it replaces the designer's ShowAll default.
            InitData();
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
            // Every grid font is replaced with EpgPanel's font, so the Tahoma fonts set in
            // InitializeComponent do not survive Load.
            epgTable.TelecastFont = EpgPanel.Font;
            DescriptionTextBox.Font = EpgPanel.Font;

            epgTable.TimeScaleFont = EpgPanel.Font;
            epgTable.TimeScaleDateFont = EpgPanel.Font;
            epgTable.ChNamesFont = EpgPanel.Font;
            epgTable.ChNamesFont = EpgPanel.Font;

            // Replaces the designer's TimeScaleScale value with the fifth entry of
            // EpgTable.TimeRulerScales.
            epgTable.TimeScaleScale = EpgTable.TimeRulerScales[4];

            epgTable.GoTo(System.DateTime.Now, EpgStorage.Instance.CurrentChannelIndex);

            // Subscribed only after the initial GoTo. The handler merely sets the new-data flag,
            // which refreshTimer_Tick consumes.
            EpgStorage.Instance.DataChangedEvent += new EpgStorage.EpgDataChangedEvent(OSDEpgGridForm_EpgDataChangedEvent);
            RaiseDrawOSD();

            refreshTimer.Start();
        }

        protected void InitData()
        {
            FileIni ini = new FileIni( ConfigPath.GetEpgIniFilePath() );
            // Missing keys fall back to the storage's current filter and language. If a value
            // fails to parse, the exception is swallowed and the later assignments are skipped. A
            // bad filter code leaves the language unread, while Enabled is already true.
            try
            {
                EpgStorage.Instance.Enabled = true;
                Int32 filterCode = Int32.Parse( ini.ReadString(EpgStorage.m_IniSection, "TreeSelectedCode", ((Int32)EpgStorage.Instance.Filter).ToString() ));
                epgTable.Filter = (ChannelTreeProcessing.ChannelFilter)filterCode;
                UInt32 languageCode = UInt32.Parse(ini.ReadString(EpgStorage.m_IniSection, "LanguageSelectedCode", EpgStorage.Instance.DefaultLanguage.ToUInt32().ToString() ));
                EpgStorage.Instance.DefaultLanguage = new MpegLanguageCode( languageCode );
            }
            catch( Exception ){}
        }

        void OSDEpgGridForm_EpgDataChangedEvent(EpgStorage sender, EpgStorage.EpgDataChangedEventArgs e)
        {
            m_bNewDataPressent = true;
        }

        void refreshTimer_Tick(object sender, System.EventArgs e)
        {
            if (m_bNewDataPressent)
            {
                // The designer starts SelectedId at -1. Once new data has arrived, a negative id
                // is reset to 0 before the redraw.
                if (epgTable.SelectedId < 0)
                {
                    epgTable.SelectedId = 0;
                }
                RaiseDrawOSD();
                m_bNewDataPressent = false;
            }
        }

        /// <summary>
        /// Only the five listed remote keys reach the grid, and any other key returns false. The
        /// result is whatever epgTable.SendKey reports through its out parameter.
        /// </summary>
        public override bool SendRcKey(EngineApiWrapper.RCKeys.EKeys key)
        {
            bool recreate = false;
            switch (key)
            {
                case EngineApiWrapper.RCKeys.EKeys.cmdEpgSetRec:
                    epgTable.SendKey(Keys.Return, out recreate); break;
                case EngineApiWrapper.RCKeys.EKeys.cmdCursorLeft:
                    epgTable.SendKey(Keys.Left, out recreate); break;
                case EngineApiWrapper.RCKeys.EKeys.cmdCursorRight:
                    epgTable.SendKey(Keys.Right, out recreate); break;
                case EngineApiWrapper.RCKeys.EKeys.cmdCursorUp:
                    epgTable.SendKey(Keys.Up, out recreate); break;
                case EngineApiWrapper.RCKeys.EKeys.cmdCursorDown:
                    epgTable.SendKey(Keys.Down, out recreate); break;
            }
            return recreate;
        }

        private void epgTable_SelectionChanged(EpgTable sender)
        {
            // With no selected telecast the description box is cleared to an empty string.
            DescriptionTextBox.Text = epgTable.GetSelectedTelecast() != null ?
                epgTable.GetSelectedTelecast().Description : "";
        }

        private void OSDEpgGridForm_Closing(object sender, FormClosingEventArgs e)
        {
            // Removing a freshly built delegate works because delegates compare equal by target
            // and method. Resetting Enabled pairs with InitData setting it to true.
            EpgStorage.Instance.DataChangedEvent -= new EpgStorage.EpgDataChangedEvent(OSDEpgGridForm_EpgDataChangedEvent);
            EpgStorage.Instance.Enabled = false;
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OSDEpgGridForm));
			DaldeRix.Skins.SkinRegionCollection epgTableSkinRegionCollection = new DaldeRix.Skins.SkinRegionCollection(699, 530);
			this.skinLabel1 = new DaldeRix.Skins.SkinLabel();
			this.refreshTimer = new System.Windows.Forms.Timer(this.components);
			this.EpgPanel = new DaldeRix.Skins.SkinPanel();
			this.panel1 = new System.Windows.Forms.Panel();
			this.epgTable = new ElmeVex.EpgTable();
			this.DescriptionPanel = new System.Windows.Forms.Panel();
			this.DescriptionTextBox = new System.Windows.Forms.TextBox();
			this.EpgPanel.SuspendLayout();
			this.panel1.SuspendLayout();
			this.DescriptionPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// skinLabel1
			// 
			this.skinLabel1.BackColor = System.Drawing.Color.DeepSkyBlue;
			resources.ApplyResources(this.skinLabel1, "skinLabel1");
			this.skinLabel1.Name = "skinLabel1";
			// 
			// refreshTimer
			// 
			this.refreshTimer.Interval = 1000;
			this.refreshTimer.Tick += new System.EventHandler(this.refreshTimer_Tick);
			// 
			// EpgPanel
			// 
			resources.ApplyResources(this.EpgPanel, "EpgPanel");
			this.EpgPanel.Controls.Add(this.panel1);
			this.EpgPanel.Name = "EpgPanel";
			this.EpgPanel.SkinRegions = epgTableSkinRegionCollection;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.epgTable);
			this.panel1.Controls.Add(this.DescriptionPanel);
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			// 
			// epgTable
			// 
			this.epgTable.BackColor = System.Drawing.Color.White;
			this.epgTable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.epgTable.ChNamesBackColor = System.Drawing.Color.FromArgb(((System.Byte)(240)), ((System.Byte)(240)), ((System.Byte)(240)));
			this.epgTable.ChNamesCurrentBackColor = System.Drawing.Color.FromArgb(((System.Byte)(224)), ((System.Byte)(224)), ((System.Byte)(224)));
			this.epgTable.ChNamesCurrentForegroundColor = System.Drawing.Color.Blue;
			this.epgTable.ChNamesFont = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.epgTable.ChNamesForegroundColor = System.Drawing.Color.Black;
			this.epgTable.ChNamesWidth = 100;
			resources.ApplyResources(this.epgTable, "epgTable");
			this.epgTable.Filter = ElmeVex.ChannelTreeProcessing.ChannelFilter.ShowAll;
			this.epgTable.Name = "epgTable";
			this.epgTable.SchedulerFuctions = true;
			this.epgTable.SelectedId = -1;
			this.epgTable.SourceEpgStorage = null;
			this.epgTable.TelecastActiveBackColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(192)), ((System.Byte)(255)));
			this.epgTable.TelecastActiveForegroundColor = System.Drawing.Color.Black;
			this.epgTable.TelecastActiveRecordBackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(192)), ((System.Byte)(192)));
			this.epgTable.TelecastActiveRecordForegroundColor = System.Drawing.Color.Black;
			this.epgTable.TelecastBackColor = System.Drawing.Color.FromArgb(((System.Byte)(224)), ((System.Byte)(224)), ((System.Byte)(255)));
			this.epgTable.TelecastContentBackColor = System.Drawing.Color.AntiqueWhite;
			this.epgTable.TelecastContentTextColor = System.Drawing.Color.DodgerBlue;
			this.epgTable.TelecastFont = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.epgTable.TelecastForegroundColor = System.Drawing.Color.Black;
			this.epgTable.TelecastLineColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(224)), ((System.Byte)(192)));
			this.epgTable.TelecastParentControlColor = System.Drawing.Color.MediumOrchid;
			this.epgTable.TelecastRecordBackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(224)), ((System.Byte)(224)));
			this.epgTable.TelecastRecordForegroundColor = System.Drawing.Color.Black;
			this.epgTable.TelecastSelectedBackColor = System.Drawing.Color.FromArgb(((System.Byte)(128)), ((System.Byte)(128)), ((System.Byte)(255)));
			this.epgTable.TelecastSelectedForegroundColor = System.Drawing.Color.White;
			this.epgTable.TelecastSelectedRecordBackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(128)), ((System.Byte)(128)));
			this.epgTable.TelecastSelectedRecordForegroundColor = System.Drawing.Color.White;
			this.epgTable.TelecastSpaceColor = System.Drawing.Color.OldLace;
			this.epgTable.TimeScaleBackColor = System.Drawing.Color.White;
			this.epgTable.TimeScaleCurTimeLineColor = System.Drawing.Color.Red;
			this.epgTable.TimeScaleDateFont = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.epgTable.TimeScaleFont = new System.Drawing.Font("Tahoma", 8F);
			this.epgTable.TimeScaleForegroundColor = System.Drawing.Color.Black;
			this.epgTable.TimeScaleHeight = 40;
			this.epgTable.TimeScaleLineColor = System.Drawing.Color.Silver;
			this.epgTable.TimeScaleScale = 5;
			// 
			// DescriptionPanel
			// 
			this.DescriptionPanel.BackColor = System.Drawing.Color.White;
			this.DescriptionPanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.DescriptionPanel.Controls.Add(this.DescriptionTextBox);
			resources.ApplyResources(this.DescriptionPanel, "DescriptionPanel");
			this.DescriptionPanel.Name = "DescriptionPanel";
			// 
			// DescriptionTextBox
			// 
			resources.ApplyResources(this.DescriptionTextBox, "DescriptionTextBox");
			this.DescriptionTextBox.BackColor = System.Drawing.Color.White;
			this.DescriptionTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.DescriptionTextBox.Name = "DescriptionTextBox";
			this.DescriptionTextBox.ReadOnly = true;
			// 
			// OSDEpgGridForm
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.EpgPanel);
			this.Controls.Add(this.skinLabel1);
			this.Left = 10;
			this.Name = "OSDEpgGridForm";
			this.Top = 10;
			this.Load += new System.EventHandler(this.OSDEpgGridForm_Load);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OSDEpgGridForm_Closing);
			this.EpgPanel.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.DescriptionPanel.ResumeLayout(false);
			this.DescriptionPanel.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

    }
}
