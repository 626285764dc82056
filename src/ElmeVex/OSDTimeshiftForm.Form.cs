/*
 * Shows a timeshift position bar and a clock as a 640x31 OSD strip, filled from the shared
 * HybridTimeShift status. UpdateInformation pushes those values once when called. Outside editor
 * mode, Load enables a timer whose Tick pushes the same values and then raises an OSD redraw, so
 * the bar follows playback while the form is open.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DaldeRix.Skins;

namespace ElmeVex
{
    /// <summary>
    /// Класс для формы таймшифта.
    /// </summary>
    public class OSDTimeshiftForm : BaseOsdForm
    {
        /// <summary>
        /// Конструктор.
        /// </summary>
        public OSDTimeshiftForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Reads the shared timeshift status (HybridTimeShift), so this form holds no state of its own.
        /// </summary>
        public override void UpdateInformation()
        {
            var ts = CPC.Engines.HybridTimeShift._m;
            // BufferUsedInPercent is divided by 100.0 to pass a fraction, so 45 becomes 0.45;
            // timer1_Tick must pass the same values.
            timeshiftTrackBar1.SetTimeshiftParametersUtc(ts.UtcBeginTime, ts.UtcEndTime, ts.UtcViewTime, ts.UtcRecordTime, ts.BufferUsedInPercent / 100.0);
            // ToLongTimeString follows the current culture, so the text width can vary within the
            // fixed 83-pixel label.
            ClockLabel.Text = ts.CurrentLongTime;
            base.UpdateInformation();
        }

        private void OSDTimeshiftForm_Load(object sender, EventArgs e)
        {
            // In editor mode the timer stays off, so the bar never polls live status.
            if (m_bInEditorMode)
                return;

            timer1.Enabled = true;
        }

        /// <summary>
        /// Interval is not set, so the Windows Forms default of 100 ms applies. Each tick refreshes
        /// the bar and clock, then requests a repaint.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            var ts = CPC.Engines.HybridTimeShift._m;
            timeshiftTrackBar1.SetTimeshiftParametersUtc(ts.UtcBeginTime, ts.UtcEndTime, ts.UtcViewTime, ts.UtcRecordTime, ts.BufferUsedInPercent / 100.0);
            ClockLabel.Text = ts.CurrentLongTime;
            // Unlike UpdateInformation, which leaves the redraw to the base class, the tick asks
            // the overlay to redraw itself.
            RaiseDrawOSD("timer");
        }

        #region Код, созданный конструктором форм

        /// <summary>
        /// The container owns timer1, so disposing it in Dispose also disposes the timer.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private DaldeRix.Skins.TimeshiftTrackBar timeshiftTrackBar1;
        private DaldeRix.Skins.SkinLabel ClockLabel;
        private System.Windows.Forms.Timer timer1;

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
            DaldeRix.Skins.SkinRegionCollection skinRegionCollection1 = new DaldeRix.Skins.SkinRegionCollection(545, 26);
            this.timeshiftTrackBar1 = new DaldeRix.Skins.TimeshiftTrackBar();
            this.ClockLabel = new DaldeRix.Skins.SkinLabel();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // timeshiftTrackBar1
            // 
            this.timeshiftTrackBar1.AutoScrollMargin = new System.Drawing.Size(0, 0);
            this.timeshiftTrackBar1.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.timeshiftTrackBar1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(255)))), ((int)(((byte)(0)))), ((int)(((byte)(255)))));
            this.timeshiftTrackBar1.BufferBorderColor = System.Drawing.Color.Empty;
            this.timeshiftTrackBar1.BufferLevel = 0D;
            this.timeshiftTrackBar1.Location = new System.Drawing.Point(3, 2);
            this.timeshiftTrackBar1.Name = "timeshiftTrackBar1";
            this.timeshiftTrackBar1.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this.timeshiftTrackBar1.Size = new System.Drawing.Size(545, 26);
            this.timeshiftTrackBar1.SkinRegions = skinRegionCollection1;
            this.timeshiftTrackBar1.TabIndex = 0;
            this.timeshiftTrackBar1.Value = 0D;
            this.timeshiftTrackBar1.ValueStep = 1D;
            // 
            // ClockLabel
            // 
            this.ClockLabel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(61)))), ((int)(((byte)(181)))), ((int)(((byte)(231)))));
            this.ClockLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12.25F, System.Drawing.FontStyle.Bold);
            this.ClockLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.ClockLabel.Location = new System.Drawing.Point(554, 2);
            this.ClockLabel.Name = "ClockLabel";
            this.ClockLabel.Size = new System.Drawing.Size(83, 26);
            this.ClockLabel.TabIndex = 9;
            this.ClockLabel.Text = "ClockLabel";
            this.ClockLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // OSDTimeshiftForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(255)))), ((int)(((byte)(0)))), ((int)(((byte)(255)))));
            this.ClientSize = new System.Drawing.Size(640, 31);
            this.Controls.Add(this.ClockLabel);
            this.Controls.Add(this.timeshiftTrackBar1);
            this.Left = 40;
            this.Name = "OSDTimeshiftForm";
            this.Text = "OSDTimeshiftForm";
            this.Top = 490;
            this.Load += new System.EventHandler(this.OSDTimeshiftForm_Load);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
