/*
 * A progress window for a hardware blind scan of one provider. The scanner reports through the
 * IOwner callbacks: one call for each transponder found, one for each new band and one at the end.
 * UseWaitCursor also serves as the "scan still running" flag that UpdateStatus reads to choose its
 * status text. Scan becomes usable once at least one transponder is listed. Stop closes the dialog
 * with Cancel and Scan closes it with OK.
 */
using ProvidersEngine;
using IxroTor.Tools;
using System.Text;
using System.Collections.Generic;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace ElmeVex.Scanner
{
    public class HardwareBlindSearchForm : IxroTor.NotMainBaseForm, CPC.Scanner.HardwareTransponderScanner.IOwner
    {
        HardwareBlindScannerManager _Manager;

        /// <summary>
        /// Starts in the running state with Scan disabled and a 0..100 progress range, and shows
        /// the provider's caption as the title.
        /// </summary>
        public HardwareBlindSearchForm(HardwareBlindScannerManager manager, Providers.Provider prov)
        {
            InitializeComponent();
            AfterInitializeComponent();

            _Manager = manager;
            Text = prov.GetCaption();
            this.UseWaitCursor = true;
            StopButton1.Text = CPC.Loc.g.GetString("Stop");
            ScanButton.Text = CPC.Loc.g.GetString("Button_Scan");
            ScanButton.Enabled = false;
            progressBar1.Maximum = 100;
            UpdateStatus();
        }

        /// <summary>
        /// progress is a fraction: 0.37 fills the bar to 37. Values above 1 would take Value out of
        /// range, which throws. Frequency and symbol rate are shown divided by 1000, so 11720000
        /// appears as 11720. Each row fills the five columns in order: frequency, polarization,
        /// symbol rate, modulation and FEC.
        /// </summary>
        public void OnNewTransponderFromBlindScanner(BaseEngine.BlindScannerStepResult r, float progress)
        {
            progressBar1.Value = (int)(progress * 100f);
            string freq = (r.m_Frequency / 1000).ToString();
            string vertPol = r.m_IsVertialPolarization ? "V" : "H";
            string symRate = (r.m_SymbolRate / 1000).ToString();
            string mod = BaseTypes.Values.ModulationAsString(r.m_Modulation, true);
            string fec = BaseTypes.Values.FecAsString(r.m_FEC);

            ListViewItem item_ = listView1.Items.Add(freq);
            item_.SubItems.Add(vertPol);
            item_.SubItems.Add(symRate);
            item_.SubItems.Add(mod);
            item_.SubItems.Add(fec);
            ScanButton.Enabled = true;
        }
        /// <summary>
        /// While running, it shows the band counter only when there are several bands, counting
        /// from 1: index 1 of 3 shows " [2/3]". After finishing, it shows "Completed" with the
        /// number of listed rows.
        /// </summary>
        void UpdateStatus()
        {
            string txt_ = "";
            if (this.UseWaitCursor)
            {
                string band_ = "";
                if (_Manager.Scanner.ScanBandCount > 1)
                {
                    band_ = string.Format(" [{0}/{1}]", _Manager.Scanner.ScanBandIndex + 1, _Manager.Scanner.ScanBandCount);
                }
                txt_ = CPC.Loc.g.GetString("This process can take time") + band_;
            }
            else
            {
                txt_ = CPC.Loc.g.GetString("Completed") + " (" + listView1.Items.Count.ToString() + ")";
            }
            toolStripStatusLabel1.Text = txt_;
        }
        public void OnNextBand()
        {
            UpdateStatus();
        }
        /// <summary>
        /// Clearing the wait cursor moves UpdateStatus to its completed text; the bar is filled
        /// even if progress stopped short.
        /// </summary>
        public void OnFinish()
        {
            StopButton1.Enabled = false;
            this.UseWaitCursor = false;
            progressBar1.Value = progressBar1.Maximum;
            UpdateStatus();
        }

        #region Windows Form Designer generated code

        private System.Windows.Forms.ListView listView1;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel ButtonsPanel1;
        private System.Windows.Forms.Button ScanButton;
        private System.Windows.Forms.Button StopButton1;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.ColumnHeader columnHeader5;
        private System.Windows.Forms.ToolStripProgressBar progressBar1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.listView1 = new System.Windows.Forms.ListView();
            this.columnHeader1 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeader2 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeader3 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeader4 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeader5 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.ButtonsPanel1 = new System.Windows.Forms.Panel();
            this.ScanButton = new System.Windows.Forms.Button();
            this.StopButton1 = new System.Windows.Forms.Button();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.progressBar1 = new System.Windows.Forms.ToolStripProgressBar();
            this.ButtonsPanel1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // listView1
            // 
            this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader4,
            this.columnHeader5});
            this.listView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listView1.FullRowSelect = true;
            this.listView1.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listView1.HideSelection = false;
            this.listView1.Location = new System.Drawing.Point(0, 0);
            this.listView1.Margin = new System.Windows.Forms.Padding(8);
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(589, 418);
            this.listView1.TabIndex = 0;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Details;
            // 
            // ButtonsPanel1
            // 
            this.ButtonsPanel1.Controls.Add(this.ScanButton);
            this.ButtonsPanel1.Controls.Add(this.StopButton1);
            this.ButtonsPanel1.Dock = System.Windows.Forms.DockStyle.Right;
            this.ButtonsPanel1.Location = new System.Drawing.Point(450, 0);
            this.ButtonsPanel1.Margin = new System.Windows.Forms.Padding(8);
            this.ButtonsPanel1.Name = "ButtonsPanel1";
            this.ButtonsPanel1.Size = new System.Drawing.Size(139, 418);
            this.ButtonsPanel1.TabIndex = 1;
            // 
            // ScanButton
            // 
            this.ScanButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.ScanButton.Location = new System.Drawing.Point(15, 372);
            this.ScanButton.Name = "ScanButton";
            this.ScanButton.Size = new System.Drawing.Size(112, 23);
            this.ScanButton.TabIndex = 1;
            this.ScanButton.Text = "Scan";
            this.ScanButton.UseVisualStyleBackColor = true;
            this.ScanButton.Click += new System.EventHandler(this.ScanButton2_Click);
            // 
            // StopButton1
            // 
            this.StopButton1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.StopButton1.Location = new System.Drawing.Point(15, 331);
            this.StopButton1.Name = "StopButton1";
            this.StopButton1.Size = new System.Drawing.Size(112, 23);
            this.StopButton1.TabIndex = 0;
            this.StopButton1.Text = "Stop";
            this.StopButton1.UseVisualStyleBackColor = true;
            this.StopButton1.Click += new System.EventHandler(this.StopButton1_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1,
            this.progressBar1});
            this.statusStrip1.Location = new System.Drawing.Point(0, 418);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(589, 32);
            this.statusStrip1.TabIndex = 2;
            this.statusStrip1.Text = "statusStrip1www";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(424, 25);
            this.toolStripStatusLabel1.Spring = true;
            this.toolStripStatusLabel1.Text = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // progressBar1
            // 
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(100, 24);
            // 
            // HardwareBlindSearchForm
            // 
            this.ClientSize = new System.Drawing.Size(589, 450);
            this.Controls.Add(this.ButtonsPanel1);
            this.Controls.Add(this.listView1);
            this.Controls.Add(this.statusStrip1);
            this.MaximizeBox = false;
            this.Name = "HardwareBlindSearchForm";
            this.Text = "HardwareBlindSearchForm";
            this.ButtonsPanel1.ResumeLayout(false);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private void StopButton1_Click(object sender, EventArgs e)
        {
            // Setting DialogResult closes the modal dialog with Cancel.
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }
        private void ScanButton2_Click(object sender, EventArgs e)
        {
            // Closes with OK; this button is enabled only after at least one transponder was
            // listed.
            DialogResult = System.Windows.Forms.DialogResult.OK;
        }
    }
}
