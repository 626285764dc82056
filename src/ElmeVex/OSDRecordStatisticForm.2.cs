/*
 * Shows an on-screen dialog with the current recording's file name, elapsed time, size and free
 * disk space, all read from static fields of StatusBarManagerClass, plus Close and Stop buttons.
 * On Load, outside editor mode, it focuses Close, fills the labels once through UpdateImformation
 * and then enables timer1, whose ticks rewrite the labels and call RaiseDrawOSD. Remote-control
 * keys reach SendRcKey, where arrows move focus among enabled tab-stop controls and OK clicks the
 * focused control. Stop sends a stop-record command through ProcessEger without closing the
 * dialog.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace ElmeVex
{
    public partial class OSDRecordStatisticForm : OSDForm
    {
        /// <summary>
        /// timer1 is created inside the components container, so disposing the container here also
        /// disposes and stops the timer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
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
            this.skinLabel2.ImageStretch = DaldeRix.Skins.ImageStretchType.normal;
            this.skinLabel2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.skinLabel2.Location = new System.Drawing.Point(0, 0);
            this.skinLabel2.Name = "skinLabel2";
            this.skinLabel2.Size = new System.Drawing.Size(540, 23);
            this.skinLabel2.TabIndex = 15;
            this.skinLabel2.Text = "==  RECORD COUNTERS ==";
            this.skinLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // FileNameLabel1
            // 
            this.FileNameLabel1.AutoEllipsis = true;
            this.FileNameLabel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.FileNameLabel1.ImageStretch = DaldeRix.Skins.ImageStretchType.normal;
            this.FileNameLabel1.Location = new System.Drawing.Point(10, 34);
            this.FileNameLabel1.Name = "FileNameLabel1";
            this.FileNameLabel1.Size = new System.Drawing.Size(520, 21);
            this.FileNameLabel1.TabIndex = 16;
            this.FileNameLabel1.Text = "\\";
            // 
            // skinLabel1
            // 
            this.skinLabel1.AutoSize = true;
            this.skinLabel1.ImageStretch = DaldeRix.Skins.ImageStretchType.normal;
            this.skinLabel1.Location = new System.Drawing.Point(13, 67);
            this.skinLabel1.Name = "skinLabel1";
            this.skinLabel1.Size = new System.Drawing.Size(36, 13);
            this.skinLabel1.TabIndex = 17;
            this.skinLabel1.Text = "TIME:";
            // 
            // skinLabel3
            // 
            this.skinLabel3.AutoSize = true;
            this.skinLabel3.ImageStretch = DaldeRix.Skins.ImageStretchType.normal;
            this.skinLabel3.Location = new System.Drawing.Point(16, 89);
            this.skinLabel3.Name = "skinLabel3";
            this.skinLabel3.Size = new System.Drawing.Size(33, 13);
            this.skinLabel3.TabIndex = 18;
            this.skinLabel3.Text = "SIZE:";
            // 
            // skinLabel4
            // 
            this.skinLabel4.AutoSize = true;
            this.skinLabel4.ImageStretch = DaldeRix.Skins.ImageStretchType.normal;
            this.skinLabel4.Location = new System.Drawing.Point(15, 111);
            this.skinLabel4.Name = "skinLabel4";
            this.skinLabel4.Size = new System.Drawing.Size(34, 13);
            this.skinLabel4.TabIndex = 19;
            this.skinLabel4.Text = "SPACE:";
            // 
            // SizeLabel5
            // 
            this.SizeLabel5.AutoSize = true;
            this.SizeLabel5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.SizeLabel5.ImageStretch = DaldeRix.Skins.ImageStretchType.normal;
            this.SizeLabel5.Location = new System.Drawing.Point(62, 89);
            this.SizeLabel5.Name = "SizeLabel5";
            this.SizeLabel5.Size = new System.Drawing.Size(81, 13);
            this.SizeLabel5.TabIndex = 20;
            this.SizeLabel5.Text = "99999999kbytes";
            // 
            // TimeLabel5
            // 
            this.TimeLabel5.AutoSize = true;
            this.TimeLabel5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.TimeLabel5.ImageStretch = DaldeRix.Skins.ImageStretchType.normal;
            this.TimeLabel5.Location = new System.Drawing.Point(62, 67);
            this.TimeLabel5.Name = "TimeLabel5";
            this.TimeLabel5.Size = new System.Drawing.Size(68, 13);
            this.TimeLabel5.TabIndex = 21;
            this.TimeLabel5.Text = "99:99:59:99";
            // 
            // DiskSpaceLabel5
            // 
            this.DiskSpaceLabel5.AutoSize = true;
            this.DiskSpaceLabel5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.DiskSpaceLabel5.ImageStretch = DaldeRix.Skins.ImageStretchType.normal;
            this.DiskSpaceLabel5.Location = new System.Drawing.Point(62, 111);
            this.DiskSpaceLabel5.Name = "DiskSpaceLabel5";
            this.DiskSpaceLabel5.Size = new System.Drawing.Size(81, 13);
            this.DiskSpaceLabel5.TabIndex = 22;
            this.DiskSpaceLabel5.Text = "99999999kbytes";
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick1);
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

        #endregion

        public override bool IsDialogWnd()
        {
            return true;
        }

        public OSDRecordStatisticForm()
        {
            InitializeComponent();
        }

        public override void UpdateImformation()
        {
            // FileNameLabel1 has AutoEllipsis set, so a path wider than its 520 pixels is cut
            // short with an ellipsis.
            FileNameLabel1.Text = StatusBarManagerClass.m_RecFileName;
            // Size and free space get the literal "kbytes" and then a localized suffix, for
            // example m_RecSize "2048" shows as "2048kbytes" followed by the text for
            // OSDRecordStatisticForm_0.
            SizeLabel5.Text = StatusBarManagerClass.m_RecSize + "kbytes" + ElmeVex.Strings.GetString(ElmeVex.StringKeys.OSDRecordStatisticForm_0);
            TimeLabel5.Text = StatusBarManagerClass.m_RecTime;
            DiskSpaceLabel5.Text = StatusBarManagerClass.m_RecSpace + "kbytes" + ElmeVex.Strings.GetString(ElmeVex.StringKeys.OSDRecordStatisticForm_0);

            // The base call runs only after all four labels hold their new text.
            base.UpdateImformation();
        }

        /// <summary>
        /// In editor mode the timer never starts, so the labels keep their designer sample text.
        /// </summary>
        private void OSDRecordStatisticForm_Load(object sender, EventArgs e)
        {
            if (m_bInEditorMode)
                return;

            // Gives Close the first focus, so OK pressed before any navigation clicks Close.
            CloseButton.Select();

            // Fills the labels at once, because the timer's first tick comes one interval after it
            // is enabled.
            UpdateImformation();
            timer1.Enabled = true;
        }

        /// <summary>
        /// OK returns true; arrow keys move focus but still return false.
        /// </summary>
        public override bool SendRcKey(Configuration.RemoteControl.EKeys key)
        {
            switch (key)
            {
                case Configuration.RemoteControl.EKeys.Ok:
                    // With no active control, steps forward to the first enabled control before
                    // clicking it.
                    if (ActiveControl == null)
                    {
                        ActiveControl = GetNextControl(ActiveControl, true);
                        while (ActiveControl == null || !ActiveControl.Enabled || ActiveControl.TabStop == false)
                            ActiveControl = GetNextControl(ActiveControl, true);
                    }
                    // ActiveControl is cast to Button, so a focused control that is not a Button
                    // would throw InvalidCastException here.
                    if (ActiveControl != null)
                        ((Button)ActiveControl).PerformClick();
                    return true;
                case Configuration.RemoteControl.EKeys.Up:
                case Configuration.RemoteControl.EKeys.Left:
                    // A null from GetNextControl wraps to the other end of the tab order. The loop
                    // also skips disabled controls and controls with no tab stop.
                    ActiveControl = GetNextControl(ActiveControl, false);
                    while (ActiveControl == null || !ActiveControl.Enabled || !ActiveControl.TabStop)
                        ActiveControl = GetNextControl(ActiveControl, false);
                    break;
                case Configuration.RemoteControl.EKeys.Down:
                case Configuration.RemoteControl.EKeys.Right:
                    // For example, from CloseButton (TabIndex 23) forward reaches StopButton (24).
                    // From StopButton the next call returns null, the walk restarts at the first
                    // control in tab order, skips the labels (TabIndex 15 to 22) and lands on
                    // CloseButton again.
                    ActiveControl = GetNextControl(ActiveControl, true);
                    while (ActiveControl == null || !ActiveControl.Enabled || !ActiveControl.TabStop)
                        ActiveControl = GetNextControl(ActiveControl, true);
                    break;
            }
            return false;
        }

        /// <summary>
        /// Repeats the label text of UpdateImformation, so keep both formats in step. It then calls
        /// RaiseDrawOSD instead of the base UpdateImformation.
        /// </summary>
        private void timer1_Tick1(object sender, EventArgs e)
        {
            FileNameLabel1.Text = StatusBarManagerClass.m_RecFileName;
            SizeLabel5.Text = StatusBarManagerClass.m_RecSize + "kbytes" + ElmeVex.Strings.GetString(ElmeVex.StringKeys.OSDRecordStatisticForm_0);
            TimeLabel5.Text = StatusBarManagerClass.m_RecTime;
            DiskSpaceLabel5.Text = StatusBarManagerClass.m_RecSpace + "kbytes" + ElmeVex.Strings.GetString(ElmeVex.StringKeys.OSDRecordStatisticForm_0);

            RaiseDrawOSD();
        }
        private void CloseButton_Click(object sender, EventArgs e)
        {
            Close();
        }
        private void StopButton_Click(object sender, EventArgs e)
        {
            // Only sends the stop command. The dialog stays open and the timer keeps running.
            ElmeVex.App._m.ProcessEger(ElmeVex.StringKeys.CmdStopRecord).Execute();
        }
    }
}
