/*
 * An on-screen EPG dialog that wraps an EpgList control fed by the shared EpgStorage singleton.
 * The constructor reads the channel filter and default language from the config ini. Load enables
 * the storage, listens for its change event, shows the current time on the current channel and
 * starts a one-second timer. Change events only set a flag, and the timer redraws when that flag
 * is set. Remote-control keys become keyboard keys for the list; closing disables the storage and
 * Dispose detaches the handler.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Text;
using DaldeRix.Skins;

namespace ElmeVex
{
    /// <summary>
    /// Summary description for OSDEpgListForm.
    /// </summary>
    public class OSDEpgListForm : OSDForm
    {
        ///////////////////////////////////////////////////////////////////////////////
        public override bool IsDialogWnd()
        {
            return true;
        }

        public override bool IsAutoHideMode()
        {
            return false;
        }

        public OSDEpgListForm()
        {
            // No redraw is pending at first; only the storage change event sets this flag.
            m_bNewDataPressent = false;

            //
            // Required for Windows Form Designer support
            //
            components = null;
            InitializeComponent();

            epgList.DescriptionTextBox.Font = epgList.DescriptionPanel.Font;

            // This must follow InitializeComponent, because it calls epgList.AfterSetFilter and
            // epgList only exists after that call.
            loadFilterFromIni();
        }

        private void EpgListForm_Load(object sender, EventArgs e)
        {
            epgList.DescriptionTextBox.Font = epgList.DescriptionPanel.Font;
            epgList.AutoChannelListWidth = true;

            epgList.RecreateAll();

            // Subscribed once per Load and removed in Dispose; the storage event only
            // sets a flag, so repeated loads just set it again.
            EpgStorage.Instance.DataChangedEvent -= new EpgStorage.EpgDataChangedEvent(epgStorageInstance_DataChangedEvent);
            EpgStorage.Instance.DataChangedEvent += new EpgStorage.EpgDataChangedEvent(epgStorageInstance_DataChangedEvent);

            EpgStorage.Instance.Enabled = true;

            // Positions the grid at the current UTC time on the storage's current channel.
            epgList.GoTo(DateTime.UtcNow, EpgStorage.Instance.CurrentChannelIndex);

            RaiseDrawOSD();
            refreshTimer.Start();
        }

        ///////////////////////////////////////////////////////////////////////////////
        // ini data
        protected void loadFilterFromIni()
        {
            IniFiles.CIniFile Ini = new IniFiles.CIniFile( CIniFilePaths.GetConfigIniPath() );
            try {
                // The filter is stored as its integer value, and a missing key falls back to
                // EpgCfgChanel. Text that is not a number throws, and the empty catch then leaves
                // both settings as they were.
                EpgChannelListHelper.ChannelFilter flt = (EpgChannelListHelper.ChannelFilter)int.Parse( Ini.ReadString( EpgStorage.m_IniSection, "ChannelFilter", ((int)EpgChannelListHelper.ChannelFilter.EpgCfgChanel).ToString() ) );
                // This is a static field, so the filter applies beyond this form.
                EpgChannelListHelper.m_channelFilter = flt;

                epgList.AfterSetFilter( flt );

                // language
                MinoBex.CLanguageID DefaultLanguage = new MinoBex.CLanguageID( uint.Parse(Ini.ReadString( EpgStorage.m_IniSection, "EpgDefaultLanguage", EpgStorage.Instance.DefaultLanguage.UIntValue.ToString() )) );
                EpgStorage.Instance.DefaultLanguage = DefaultLanguage;
            }
            catch( Exception )
            {
            }
        }

        ///////////////////////////////////////////////////////////////////////////////
        //	EPG

        private void epgStorageInstance_DataChangedEvent(EpgStorage source, EpgStorage.EpgDataChangedEventArgs e)
        {
            // Drawing is left to refreshTimer_Tick, so bursts of changes are combined.
            m_bNewDataPressent = true;
        }

        private void refreshTimer_Tick(object sender, EventArgs e)
        {
            // Redraws at most once per 1000 ms tick; for example, five change events within one
            // second give a single RaiseDrawOSD.
            if( m_bNewDataPressent )
            {
                RaiseDrawOSD();
                m_bNewDataPressent = false;
            }
        }

        ///////////////////////////////////////////////////////////////////////////////
        protected bool m_bNewDataPressent;

        private System.ComponentModel.IContainer components;
        private DaldeRix.Skins.SkinLabel skinLabel1;
        private System.Windows.Forms.Timer refreshTimer;
        private DaldeRix.Skins.SkinPanel EpgPanel;
        private ElmeVex.EpgList epgList;

        ///////////////////////////////////////////////////////////////////////////////
        // on Screen display - RC
        public override bool SendRcKey(ERCDevice.EKeys key)
        {
            // Whatever SendKey leaves in this flag is returned. Keys outside the five mapped cases
            // never reach the list and return false.
            bool bIsNotUsed_FromKeyHandler = false;
            switch( key )
            {
                case ERCDevice.EKeys.Ok:
                    epgList.SendKey( Keys.Return, ref bIsNotUsed_FromKeyHandler );
                    break;

                case ERCDevice.EKeys.Left:
                    epgList.SendKey( Keys.Left, ref bIsNotUsed_FromKeyHandler );
                    break;

                case ERCDevice.EKeys.Right:
                    epgList.SendKey( Keys.Right, ref bIsNotUsed_FromKeyHandler );
                    break;

                case ERCDevice.EKeys.Up:
                    epgList.SendKey( Keys.Up, ref bIsNotUsed_FromKeyHandler );
                    break;

                case ERCDevice.EKeys.Down:
                    epgList.SendKey( Keys.Down, ref bIsNotUsed_FromKeyHandler );
                    break;

                default:
                    break;
            }

            if( bIsNotUsed_FromKeyHandler ){
                return true;
            }
            else
                return false;
        }

        private void EpgListForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Pairs with Enabled = true in Load.
            EpgStorage.Instance.Enabled = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) {
                // The singleton's event would otherwise keep a reference to this form after it is
                // disposed.
                EpgStorage.Instance.DataChangedEvent -= new EpgStorage.EpgDataChangedEvent(epgStorageInstance_DataChangedEvent);
            }
            // components owns refreshTimer, so this also disposes the timer.
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        ///////////////////////////////////////////////////////////////////////////////
        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OSDEpgListForm));
            DaldeRix.Skins.SkinRegionCollection EpgPanel_SkinRegions = new DaldeRix.Skins.SkinRegionCollection(699, 530);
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
            this.EpgPanel.SkinRegions = EpgPanel_SkinRegions;
            //
            // epgList
            //
            this.epgList.AutoChannelListWidth = true;
            this.epgList.ChannelListWidth = 59;
            this.epgList.DescriptionHeight = 50;
            resources.ApplyResources(this.epgList, "epgList");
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
            this.Load += new System.EventHandler(this.EpgListForm_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.EpgListForm_FormClosing);
            this.EpgPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
