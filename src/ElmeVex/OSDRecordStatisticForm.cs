/*
 * Shows an on-screen dialog with the recording's file name, elapsed time, size and free disk
 * space, taken from static fields of StatusBarManager and refreshed by timer1. The constructor
 * replaces the designer captions with localized text. Load then focuses Close, fills the labels
 * and starts the timer. Remote keys are first filtered by
 * OSDWindowHelper_OSDRecordStatisticForm.IsNeedThisKey and then handled in SendRcKey. The helper
 * also registers the dialog under the name "OSDRecordStatistic" and creates it on request.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using CPC.Actions;

namespace ElmeVex
{
    public class OSDRecordStatisticForm : BaseOsdForm
    {
        private DaldeRix.Skins.SkinLabel skinLabel2;
        private DaldeRix.Skins.SkinLabel FileNameLabel1;
        private DaldeRix.Skins.SkinLabel skinLabel1;
        private DaldeRix.Skins.SkinLabel skinLabel3;
        private DaldeRix.Skins.SkinLabel skinLabel4;
        private DaldeRix.Skins.SkinLabel SizeLabel5;
        private DaldeRix.Skins.SkinLabel TimeLabel5;
        private DaldeRix.Skins.SkinLabel DiskSpaceLabel5;
        private System.Windows.Forms.Timer timer1;
        private DaldeRix.Skins.SkinButton CloseButton;
        private DaldeRix.Skins.SkinButton StopButton;

        public override bool IsDialogWnd()
        {
            return true;
        }
        /// <summary>
        /// Holds timer1 once InitializeComponent has run, so Dispose releases the timer along with
        /// the container.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public OSDRecordStatisticForm()
        {
            // The caption assignments below must follow InitializeComponent, because the labels do
            // not exist before it runs and its designer texts would overwrite any earlier value.
            // For example, skinLabel2's " Recording" is replaced by the lookup for
            // "StatusBar_Recording".
            InitializeComponent();

            skinLabel2.Text = CPC.Loc.g.GetString("StatusBar_Recording");
            skinLabel1.Text = CPC.Loc.g.GetString("Time");
            skinLabel3.Text = CPC.Loc.g.GetString("Size");
            skinLabel4.Text = CPC.Loc.g.GetString("Ratio_Free");

            // The Close caption comes from PLoc.P, while the other captions come from CPC.Loc.g.
            CloseButton.Text = PLoc.P.GetString("MF_QuickLineMenu_Close");
            StopButton.Text = CPC.Loc.g.GetString("Stop");
        }

        public override void UpdateInformation()
        {
            FileNameLabel1.Text = StatusBarManager.m_RecFileName;
            // Joins the value, a space and the localized "MBytes" text, for example m_RecSize
            // "250" becomes "250 " followed by that text.
            SizeLabel5.Text = StatusBarManager.m_RecSize + " " + PLoc.P.GetString("MBytes");
            TimeLabel5.Text = StatusBarManager.m_RecTime;
            DiskSpaceLabel5.Text = StatusBarManager.m_RecSpace + " " + PLoc.P.GetString("MBytes");
            // The base call runs only after all four labels have been set.
            base.UpdateInformation();
        }
        private void OSDRecordStatisticForm_Load(object sender, System.EventArgs e)
        {
            // In editor mode the form is only laid out, so it does not take focus or start the
            // refresh timer.
            if (m_bInEditorMode) return;
            this.CloseButton.Select();
            UpdateInformation();
            // The timer keeps the default Interval of 100 ms and ticks on the UI thread.
            timer1.Enabled = true;
        }

        /// <summary>
        /// Returns true only for OK. The arrow cases return false after moving focus, and any other
        /// key is ignored and returns false.
        /// </summary>
        public override bool SendRcKey(BaseAction.EOsdKeys key)
        {
            switch (key)
            {
                case BaseAction.EOsdKeys.OK:
                    // With nothing focused, the first enabled control in tab order is picked
                    // before the click.
                    if (ActiveControl == null)
                    {
                        ActiveControl = GetNextControl(ActiveControl, true);
                        while (ActiveControl == null || !ActiveControl.Enabled || ActiveControl.TabStop == false)
                            ActiveControl = GetNextControl(ActiveControl, true);
                    }
                    // The cast assumes every control that can take focus here is a Button; adding
                    // any other focusable control would make Enter throw.
                    if (ActiveControl != null) ((Button)ActiveControl).PerformClick();
                    return true;
                case BaseAction.EOsdKeys.Right:
                case BaseAction.EOsdKeys.Down:
                    // Right/Down step backwards through the tab order and Left/Up forwards. With
                    // only the two buttons as tab stops, either direction just alternates between
                    // Close and Stop.
                    ActiveControl = GetNextControl(ActiveControl, false);
                    // GetNextControl returns null past the end of the tab order, and the next call
                    // from null starts at the other end, so this loop wraps around. Labels are
                    // skipped because their TabStop is false.
                    while (!(ActiveControl != null && ActiveControl.Enabled) ||
                            ActiveControl.TabStop == false)
                        ActiveControl = GetNextControl(ActiveControl, false);
                    break;
                case BaseAction.EOsdKeys.Left:
                case BaseAction.EOsdKeys.Up:
                    ActiveControl = GetNextControl(ActiveControl, true);
                    // Left/Up walk forward. For example, with nothing focused,
                    // GetNextControl(null, true) gives the first control in tab order, skinLabel2
                    // (TabIndex 15), and the loop skips the labels until CloseButton (23).
                    while (!(ActiveControl != null && ActiveControl.Enabled) ||
                            ActiveControl.TabStop == false)
                        ActiveControl = GetNextControl(ActiveControl, true);
                    break;
            }
            return false;
        }

        /// <summary>
        /// Shows the same fields as UpdateInformation, so keep both in step, but it redraws through
        /// RaiseDrawOSD instead.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            FileNameLabel1.Text = StatusBarManager.m_RecFileName;
            SizeLabel5.Text = StatusBarManager.m_RecSize + " " + PLoc.P.GetString("MBytes");
            TimeLabel5.Text = StatusBarManager.m_RecTime;
            DiskSpaceLabel5.Text = StatusBarManager.m_RecSpace + " " + PLoc.P.GetString("MBytes");
            RaiseDrawOSD("timer");
        }

        private void CloseButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void StopButton_Click(object sender, EventArgs e)
        {
            // Runs the SwitchRecord action instead of closing anything, so the dialog stays open
            // and the timer keeps refreshing the labels.
            UIC.Actions.ActionsManager._m.Execute(UIC.Actions.EAction.SwitchRecord);
        }

        /// <summary>
        /// Disposing the container also disposes timer1, which ends the ticks that call
        /// RaiseDrawOSD.
        /// </summary>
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
            this.components = new System.ComponentModel.Container();
            this.skinLabel2 = new DaldeRix.Skins.SkinLabel();
            this.FileNameLabel1 = new DaldeRix.Skins.SkinLabel();
            this.skinLabel1 = new DaldeRix.Skins.SkinLabel();
            this.skinLabel3 = new DaldeRix.Skins.SkinLabel();
            this.skinLabel4 = new DaldeRix.Skins.SkinLabel();
            this.SizeLabel5 = new DaldeRix.Skins.SkinLabel();
            this.TimeLabel5 = new DaldeRix.Skins.SkinLabel();
            this.DiskSpaceLabel5 = new DaldeRix.Skins.SkinLabel();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.CloseButton = new DaldeRix.Skins.SkinButton();
            this.StopButton = new DaldeRix.Skins.SkinButton();
            this.SuspendLayout();
            // 
            // skinLabel2
            // 
            this.skinLabel2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(0)))), ((int)(((byte)(191)))), ((int)(((byte)(255)))));
            this.skinLabel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.skinLabel2.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.25F, System.Drawing.FontStyle.Bold);
            this.skinLabel2.ImageOpacity = 0;
            this.skinLabel2.ImageStretch = DaldeRix.Skins.ImageStretchType.CenterImage;
            this.skinLabel2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.skinLabel2.Location = new System.Drawing.Point(0, 0);
            this.skinLabel2.Name = "skinLabel2";
            this.skinLabel2.Size = new System.Drawing.Size(540, 23);
            this.skinLabel2.TabIndex = 15;
            this.skinLabel2.Text = " Recording";
            this.skinLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // FileNameLabel1
            // 
            this.FileNameLabel1.AutoEllipsis = true;
            this.FileNameLabel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12.25F);
            this.FileNameLabel1.ImageOpacity = 0;
            this.FileNameLabel1.ImageStretch = DaldeRix.Skins.ImageStretchType.CenterImage;
            this.FileNameLabel1.Location = new System.Drawing.Point(10, 34);
            this.FileNameLabel1.Name = "FileNameLabel1";
            this.FileNameLabel1.Size = new System.Drawing.Size(520, 21);
            this.FileNameLabel1.TabIndex = 16;
            this.FileNameLabel1.Text = "File name";
            // 
            // skinLabel1
            // 
            this.skinLabel1.AutoSize = true;
            this.skinLabel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.skinLabel1.ImageOpacity = 0;
            this.skinLabel1.ImageStretch = DaldeRix.Skins.ImageStretchType.CenterImage;
            this.skinLabel1.Location = new System.Drawing.Point(13, 67);
            this.skinLabel1.Name = "skinLabel1";
            this.skinLabel1.Size = new System.Drawing.Size(36, 13);
            this.skinLabel1.TabIndex = 17;
            this.skinLabel1.Text = "Time :";
            // 
            // skinLabel3
            // 
            this.skinLabel3.AutoSize = true;
            this.skinLabel3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.skinLabel3.ImageOpacity = 0;
            this.skinLabel3.ImageStretch = DaldeRix.Skins.ImageStretchType.CenterImage;
            this.skinLabel3.Location = new System.Drawing.Point(16, 89);
            this.skinLabel3.Name = "skinLabel3";
            this.skinLabel3.Size = new System.Drawing.Size(33, 13);
            this.skinLabel3.TabIndex = 18;
            this.skinLabel3.Text = "Size :";
            // 
            // skinLabel4
            // 
            this.skinLabel4.AutoSize = true;
            this.skinLabel4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.skinLabel4.ImageOpacity = 0;
            this.skinLabel4.ImageStretch = DaldeRix.Skins.ImageStretchType.CenterImage;
            this.skinLabel4.Location = new System.Drawing.Point(15, 111);
            this.skinLabel4.Name = "skinLabel4";
            this.skinLabel4.Size = new System.Drawing.Size(34, 13);
            this.skinLabel4.TabIndex = 19;
            this.skinLabel4.Text = "Free :";
            // 
            // SizeLabel5
            // 
            this.SizeLabel5.AutoSize = true;
            this.SizeLabel5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.SizeLabel5.ImageOpacity = 0;
            this.SizeLabel5.ImageStretch = DaldeRix.Skins.ImageStretchType.CenterImage;
            this.SizeLabel5.Location = new System.Drawing.Point(62, 89);
            this.SizeLabel5.Name = "SizeLabel5";
            this.SizeLabel5.Size = new System.Drawing.Size(81, 13);
            this.SizeLabel5.TabIndex = 20;
            this.SizeLabel5.Text = "100 MByte(s)";
            // 
            // TimeLabel5
            // 
            this.TimeLabel5.AutoSize = true;
            this.TimeLabel5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.TimeLabel5.ImageOpacity = 0;
            this.TimeLabel5.ImageStretch = DaldeRix.Skins.ImageStretchType.CenterImage;
            this.TimeLabel5.Location = new System.Drawing.Point(62, 67);
            this.TimeLabel5.Name = "TimeLabel5";
            this.TimeLabel5.Size = new System.Drawing.Size(68, 13);
            this.TimeLabel5.TabIndex = 21;
            this.TimeLabel5.Text = "00:00:00.0";
            // 
            // DiskSpaceLabel5
            // 
            this.DiskSpaceLabel5.AutoSize = true;
            this.DiskSpaceLabel5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.DiskSpaceLabel5.ImageOpacity = 0;
            this.DiskSpaceLabel5.ImageStretch = DaldeRix.Skins.ImageStretchType.CenterImage;
            this.DiskSpaceLabel5.Location = new System.Drawing.Point(62, 111);
            this.DiskSpaceLabel5.Name = "DiskSpaceLabel5";
            this.DiskSpaceLabel5.Size = new System.Drawing.Size(81, 13);
            this.DiskSpaceLabel5.TabIndex = 22;
            this.DiskSpaceLabel5.Text = "100 MByte(s)";
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // CloseButton
            // 
            this.CloseButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.CloseButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.25F, System.Drawing.FontStyle.Bold);
            this.CloseButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.CloseButton.Location = new System.Drawing.Point(413, 67);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Size = new System.Drawing.Size(117, 27);
            this.CloseButton.TabIndex = 23;
            this.CloseButton.Text = "Close";
            this.CloseButton.UseVisualStyleBackColor = true;
            this.CloseButton.Click += new System.EventHandler(this.CloseButton_Click);
            // 
            // StopButton
            // 
            this.StopButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.StopButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.25F, System.Drawing.FontStyle.Bold);
            this.StopButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.StopButton.Location = new System.Drawing.Point(413, 100);
            this.StopButton.Name = "StopButton";
            this.StopButton.Size = new System.Drawing.Size(117, 27);
            this.StopButton.TabIndex = 24;
            this.StopButton.Text = "Stop";
            this.StopButton.UseVisualStyleBackColor = true;
            this.StopButton.Click += new System.EventHandler(this.StopButton_Click);
            // 
            // OSDRecordStatisticForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(540, 138);
            this.Controls.Add(this.StopButton);
            this.Controls.Add(this.CloseButton);
            this.Controls.Add(this.DiskSpaceLabel5);
            this.Controls.Add(this.TimeLabel5);
            this.Controls.Add(this.SizeLabel5);
            this.Controls.Add(this.skinLabel4);
            this.Controls.Add(this.skinLabel3);
            this.Controls.Add(this.skinLabel1);
            this.Controls.Add(this.FileNameLabel1);
            this.Controls.Add(this.skinLabel2);
            this.Left = 90;
            this.Name = "OSDRecordStatisticForm";
            this.Text = "OSDRecordStatisticForm";
            this.Top = 400;
            this.Load += new System.EventHandler(this.OSDRecordStatisticForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
    /// <summary>
    /// Connects the OSD name "OSDRecordStatistic" to this dialog. Each CreateForm call builds a new
    /// OSDRecordStatisticForm, stores it in m_Form and always reports success.
    /// </summary>
    class OSDWindowHelper_OSDRecordStatisticForm : OSDWindowHelper
    {
        public override string GetName() { return "OSDRecordStatistic"; }
        public override bool CreateForm()
        {
            m_Form = new OSDRecordStatisticForm();
            return true;
        }
        /// <summary>
        /// SendRcKey only receives the keys accepted here.
        /// </summary>
        public override bool IsNeedThisKey(CPC.Actions.BaseAction.EOsdKeys key)
        {
            return key == CPC.Actions.BaseAction.EOsdKeys.OK
                   || key == CPC.Actions.BaseAction.EOsdKeys.Down
                   || key == CPC.Actions.BaseAction.EOsdKeys.Up
                   || key == CPC.Actions.BaseAction.EOsdKeys.Left
                   || key == CPC.Actions.BaseAction.EOsdKeys.Right;
        }
    }
}
