using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using CPC.Engines;

namespace ElmeVex
{
#if DUPLICATE // built from src/ElmeVex/OSDTimeshiftForm.Form.cs
	public class OSDTimeshiftForm : ElmeVex.BaseOsdForm
	{
        private DaldeRix.Skins.TimeshiftTrackBar timeshiftTrackBar1;
        private DaldeRix.Skins.SkinLabel ClockLabel;
        private IContainer components = null;
        private Timer timer1;

		public OSDTimeshiftForm()
		{
			InitializeComponent();
		}

        public override void UpdateInformation()
        {
            // BufferUsedInPercent is a percentage, and dividing by 100.0 passes a fraction, so 45
            // becomes 0.45. timer1_Tick pushes the same values and must stay in step.
            timeshiftTrackBar1.SetTimeshiftParametersUtc(HybridTimeShift._m.UtcBeginTime,
                                                      HybridTimeShift._m.UtcEndTime,
                                                      HybridTimeShift._m.UtcViewTime,
                                                      HybridTimeShift._m.UtcRecordTime,
                                                      HybridTimeShift._m.BufferUsedInPercent / 100.0);
            ClockLabel.Text = HybridTimeShift._m.CurrentLongTime;

            base.UpdateInformation();
        }

        private void OSDTimeshiftForm_Load(object sender, EventArgs e)
        {
            if (m_bInEditorMode)
                return;

            // The timer is never enabled in editor mode, so a preview does not poll
            // HybridTimeShift. Its Interval is not set, so it ticks at the Windows Forms default
            // of 100 ms.
            timer1.Enabled = true;
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            timeshiftTrackBar1.SetTimeshiftParametersUtc(HybridTimeShift._m.UtcBeginTime,
                                                          HybridTimeShift._m.UtcEndTime,
                                                          HybridTimeShift._m.UtcViewTime,
                                                          HybridTimeShift._m.UtcRecordTime,
                                                          HybridTimeShift._m.BufferUsedInPercent / 100.0);
            ClockLabel.Text = HybridTimeShift._m.CurrentLongTime;

            RaiseDrawOSD("timer");
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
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
            this.timeshiftTrackBar1.BufferLevel = 0;
            this.timeshiftTrackBar1.Location = new System.Drawing.Point(3, 2);
            this.timeshiftTrackBar1.Name = "timeshiftTrackBar1";
            this.timeshiftTrackBar1.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this.timeshiftTrackBar1.Size = new System.Drawing.Size(545, 26);
            this.timeshiftTrackBar1.SkinRegions = skinRegionCollection1;
            this.timeshiftTrackBar1.TabIndex = 0;
            this.timeshiftTrackBar1.Value = 0;
            this.timeshiftTrackBar1.ValueStep = 1D;
            // 
            // ClockLabel
            // 
            this.ClockLabel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(61)))), ((int)(((byte)(181)))), ((int)(((byte)(231)))));
            this.ClockLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12.25F, System.Drawing.FontStyle.Bold);
            this.ClockLabel.ImageOpacity = 0;
            this.ClockLabel.ImageStretch = DaldeRix.Skins.ImageStretchType.Stretched;
            this.ClockLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.ClockLabel.Location = new System.Drawing.Point(554, 2);
            this.ClockLabel.Name = "ClockLabel";
            this.ClockLabel.Size = new System.Drawing.Size(83, 26);
            this.ClockLabel.TabIndex = 9;
            this.ClockLabel.Text = "00:00:00";
            this.ClockLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // OSDTimeshiftForm
            // 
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
#endif

    class OSDWindowHelper_OSDTimeshiftForm : OSDWindowHelper
    {
        public override bool CreateForm()
        { 
            // In editor mode the form is always created. Otherwise no overlay is created while the
            // main window is in Normal mode.
            if (BaseOsdForm.m_bInEditorMode)
            {
                m_Form = new OSDTimeshiftForm();
            }
            else if(UIApi._m.ActionList_GetMainWindowMode() == EMainFormMode.Normal)
            {
                return false;
            }
            else
            {
                m_Form = new OSDTimeshiftForm();
            }
            return true;
        }
        public override string GetName()
        {
            return "OSDTimeshift";
        }
    }

}
