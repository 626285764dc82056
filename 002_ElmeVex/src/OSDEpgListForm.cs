/*
 * Shows the EPG as a channel list in an on-screen dialog. The constructor restores the filter and
 * language from the EPG ini file. Load rebuilds the list, subscribes to storage changes, enables
 * the storage and jumps to the current time and channel. Storage changes set a flag that the
 * one-second timer turns into a redraw. Closing disables the storage and unsubscribes.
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

    public partial class OSDEpgListForm : OSDBaseForm
    {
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OSDEpgListForm));
			DaldeRix.Skins.SkinRegionCollection epgListSkinRegionCollection = new DaldeRix.Skins.SkinRegionCollection(699, 530);
			this.skinLabel1 = new DaldeRix.Skins.SkinLabel();
			this.refreshTimer = new System.Windows.Forms.Timer(this.components);
			this.EpgPanel = new DaldeRix.Skins.SkinPanel();
			this.epgList = new ElmeVex.EpgList();
			this.EpgPanel.SuspendLayout();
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
			this.EpgPanel.Controls.Add(this.epgList);
			this.EpgPanel.Name = "EpgPanel";
			this.EpgPanel.SkinRegions = epgListSkinRegionCollection;
			// 
			// epgList
			// 
			this.epgList.AutoChannelListWidth = true;
			this.epgList.ChannelListWidth = 59;
			this.epgList.DescriptionHeight = 50;
			resources.ApplyResources(this.epgList, "epgList");
			this.epgList.Filter = ElmeVex.ChannelTreeProcessing.ChannelFilter.ShowAll;
			this.epgList.HeaderColor = System.Drawing.Color.FromArgb(((System.Byte)(240)), ((System.Byte)(240)), ((System.Byte)(240)));
			this.epgList.ListsSpaceColor = System.Drawing.Color.OldLace;
			this.epgList.Name = "epgList";
			this.epgList.NoHScrollMode = true;
			this.epgList.SchedulerFunctions = true;
			this.epgList.SourceEpgStorage = null;
			this.epgList.SpecialActiveSelectionBackColor = System.Drawing.Color.FromArgb(((System.Byte)(128)), ((System.Byte)(128)), ((System.Byte)(255)));
			this.epgList.SpecialSelection = true;
			this.epgList.SpecialSelectionActiveForeColor = System.Drawing.Color.White;
			this.epgList.SpecialSelectionBackColor = System.Drawing.Color.FromArgb(((System.Byte)(128)), ((System.Byte)(128)), ((System.Byte)(128)));
			this.epgList.SpecialSelectionForeColor = System.Drawing.Color.White;
			this.epgList.TelecastActiveBackColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(192)), ((System.Byte)(255)));
			this.epgList.TelecastActiveRecordBackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(192)), ((System.Byte)(192)));
			this.epgList.TelecastRecordBackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(224)), ((System.Byte)(224)));
			// 
			// OSDEpgListForm
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.EpgPanel);
			this.Controls.Add(this.skinLabel1);
			this.Left = 10;
			this.Name = "OSDEpgListForm";
			this.Top = 10;
			this.Load += new System.EventHandler(this.OSDEpgListForm_Load);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OSDEpgListForm_Closing);
			this.EpgPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
        /// <summary>
        /// Конструктор
        /// </summary>
        public OSDEpgListForm() : base()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            epgList.DescriptionTextBox.Font = epgList.DescriptionPanel.Font;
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

        private void OSDEpgListForm_Load(object sender, System.EventArgs e)
        {
            // Repeats the constructor's font copy and sets AutoChannelListWidth again, so
            // RecreateAll rebuilds the list with these settings.
            epgList.DescriptionTextBox.Font = epgList.DescriptionPanel.Font;
            epgList.AutoChannelListWidth = true;
            epgList.RecreateAll();

            EpgStorage.Instance.DataChangedEvent += new EpgStorage.EpgDataChangedEvent(OnEpgDataChanged);
            // Unlike the grid form, the storage is enabled here in Load rather than in InitData,
            // and only after the handler is attached.
            EpgStorage.Instance.Enabled = true;
            epgList.GoTo(System.DateTime.Now, EpgStorage.Instance.CurrentChannelIndex);

            RaiseDrawOSD();

            refreshTimer.Start();
        }

        /// <summary>
        /// Missing ini keys fall back to the current filter and language. A value that fails to
        /// parse is swallowed, and the assignments after it are skipped.
        /// </summary>
        protected void InitData()
        {
            FileIni ini = new FileIni( ConfigPath.GetEpgIniFilePath() );
            try
            {
                Int32 filterCode = Int32.Parse( ini.ReadString(EpgStorage.m_IniSection, "TreeSelectedCode", ((Int32)EpgStorage.Instance.Filter).ToString() ));
                epgList.Filter = (ChannelTreeProcessing.ChannelFilter)filterCode;
                UInt32 languageCode = UInt32.Parse(ini.ReadString(EpgStorage.m_IniSection, "LanguageSelectedCode", EpgStorage.Instance.DefaultLanguage.ToUInt32().ToString() ));
                EpgStorage.Instance.DefaultLanguage = new MpegLanguageCode( languageCode );
            }
            catch( Exception ){}
        }

        /// <summary>
        /// Only records that data changed. refreshTimer_Tick does the redraw, so several changes
        /// between ticks cause a single redraw.
        /// </summary>
        void OnEpgDataChanged(EpgStorage sender, EpgStorage.EpgDataChangedEventArgs e)
        {
            m_bNewDataPressent = true;
        }

        void refreshTimer_Tick(object sender, System.EventArgs e)
        {
            if (m_bNewDataPressent)
            {
                RaiseDrawOSD();
                m_bNewDataPressent = false;
            }
        }

        public override bool SendRcKey(EngineApiWrapper.RCKeys.EKeys key)
        {
            // recreate starts false and is passed by ref. Keys outside the five listed, or a
            // SendKey that leaves it untouched, make the method return false.
            bool recreate = false;            
            switch (key)
            {
                case EngineApiWrapper.RCKeys.EKeys.cmdEpgSetRec:                    
                    epgList.SendKey(Keys.Return, ref recreate); break;
                case EngineApiWrapper.RCKeys.EKeys.cmdCursorLeft:
                    epgList.SendKey(Keys.Left, ref recreate); break;
                case EngineApiWrapper.RCKeys.EKeys.cmdCursorRight:
                    epgList.SendKey(Keys.Right, ref recreate); break;
                case EngineApiWrapper.RCKeys.EKeys.cmdCursorUp:
                    epgList.SendKey(Keys.Up, ref recreate); break;
                case EngineApiWrapper.RCKeys.EKeys.cmdCursorDown:
                    epgList.SendKey(Keys.Down, ref recreate); break;
            }
            if (recreate)
            {
                return true;
            }
            return false;
        }

        private void OSDEpgListForm_Closing(object sender, FormClosingEventArgs e)
        {
            // Undoes Load in reverse order. Removing a new delegate instance works because
            // delegates compare equal by target and method.
            EpgStorage.Instance.Enabled = false;
            EpgStorage.Instance.DataChangedEvent -= new EpgStorage.EpgDataChangedEvent(OnEpgDataChanged);
        }
    }
}
