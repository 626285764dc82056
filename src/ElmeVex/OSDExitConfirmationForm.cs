/*
 * Counts down on screen to the sleep timer's shutoff. On Shown it keeps the label text as a format
 * string, records the start time, starts a one-second timer and plays a sound. Each tick
 * recomputes the remaining seconds as the sleep timer's off time minus the elapsed seconds, then
 * redraws. IsRequestClose stops the sleep timer and asks to close once that count goes negative.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using ProgDvbNet.Common;

namespace ElmeVex
{
    public partial class OSDExitConfirmationForm : OSDConfigBaseForm
    {
        public OSDExitConfirmationForm()
        {
            InitializeComponent();
        }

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OSDExitConfirmationForm));
            this.MessageLabel = new DaldeRix.Skins.SkinLabel();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.skinLabel1 = new DaldeRix.Skins.SkinLabel();
            this.skinLabel2 = new DaldeRix.Skins.SkinLabel();
            this.SuspendLayout();
            // 
            // MessageLabel
            // 
            resources.ApplyResources(this.MessageLabel, "MessageLabel");
            this.MessageLabel.Name = "MessageLabel";
            // 
            // timer1
            // 
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.Timer1Tick);
            // 
            // skinLabel1
            // 
            resources.ApplyResources(this.skinLabel1, "skinLabel1");
            this.skinLabel1.Name = "skinLabel1";
            // 
            // skinLabel2
            // 
            this.skinLabel2.BackColor = System.Drawing.Color.DeepSkyBlue;
            resources.ApplyResources(this.skinLabel2, "skinLabel2");
            this.skinLabel2.Name = "skinLabel2";
            // 
            // OSDExitConfirmationForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.skinLabel2);
            this.Controls.Add(this.skinLabel1);
            this.Controls.Add(this.MessageLabel);
            this.Left = 100;
            this.Name = "OSDExitConfirmationForm";
            this.Top = 150;
            this.Shown += new System.EventHandler(this.OSDExitConfirmationFormShown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
		
		#region FormMethod
		public override bool IsRequestClose(DateTime now, TimeSpan visible_time)
		{
			TimeSpan ts = now - this.m_StartTime;
			int remiang = (int)(ProgTV._m.m_SleepTimer.GetOffTime() - ts.TotalSeconds); // 残り時間（秒）
			if (remiang < 0){
				ProgTV._m.m_SleepTimer.StopSleepTimer(); // タイマー停止
			}
			return (remiang < 0);
		}
		
		#endregion
		
		#region Events
		
		void Timer1Tick(object sender, EventArgs e)
		{
			TimeSpan ts = DateTime.Now - this.m_StartTime;
			int remiang = (int)(ProgTV._m.m_SleepTimer.GetOffTime() - ts.TotalSeconds); // 残り時間（秒）
			if (remiang >= 0){
				this.MessageLabel.Text = string.Format(this.m_Message, remiang);
				this.RaiseDrawOSD();
			}
		}
		
		void OSDExitConfirmationFormShown(object sender, EventArgs e)
		{
			this.m_Message   = this.MessageLabel.Text;
			
			this.m_StartTime = DateTime.Now;
			this.timer1.Enabled = true;
			
			System.Media.SystemSounds.Asterisk.Play();
			
			// Run once now so the count appears without waiting a full second.
			Timer1Tick(null, null);
		}
		#endregion
		
    }
}
