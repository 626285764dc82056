/*
 * Shows a skinned on-screen dialog with the recording's file name, time, size and free disk space,
 * copied unchanged from StatusBarManagerClass and refreshed by timer1 until the dialog closes.
 * Load focuses the Minimize-labelled CloseButton, fills the labels and starts the timer, except in
 * editor mode. SendRcKey maps ControlManager keys: Exit clicks the focused button and the arrows
 * cycle focus. Stop routes a text command through theOSD.OnKeyboard.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

using DaldeRix.Skins;
using ElmeVex.Diseq;
using ProgDvbNet.EPG;  

using DShowNET;


namespace ElmeVex
{
	public partial class OSDRecordStatisticForm : OSDDialog
	{

		#region Windows Forms Designer generated code
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The container owns timer1, so disposing it also stops the refresh ticks.
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion

		private void InitializeComponent() {
			components = new System.ComponentModel.Container();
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
			this.skinLabel2.Font = new System.Drawing.Font("Tahoma", 10.25F, System.Drawing.FontStyle.Bold);
			this.skinLabel2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.skinLabel2.Location = new System.Drawing.Point(0, 0);
			this.skinLabel2.Name = "skinLabel2";
			this.skinLabel2.Size = new System.Drawing.Size(540, 23);
			this.skinLabel2.TabIndex = 15;
			this.skinLabel2.Text = "Current recording data";
			this.skinLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// FileNameLabel1
			// 
			this.FileNameLabel1.AutoEllipsis = true;
			this.FileNameLabel1.Font = new System.Drawing.Font("Tahoma", 12.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.FileNameLabel1.Location = new System.Drawing.Point(10, 34);
			this.FileNameLabel1.Name = "FileNameLabel1";
			this.FileNameLabel1.Size = new System.Drawing.Size(520, 21);
			this.FileNameLabel1.TabIndex = 16;
			this.FileNameLabel1.Text = "skinLabel3";
			// 
			// skinLabel1
			// 
			this.skinLabel1.AutoSize = true;
			this.skinLabel1.Location = new System.Drawing.Point(13, 67);
			this.skinLabel1.Name = "skinLabel1";
			this.skinLabel1.Size = new System.Drawing.Size(36, 13);
			this.skinLabel1.TabIndex = 17;
			this.skinLabel1.Text = "Time:";
			// 
			// skinLabel3
			// 
			this.skinLabel3.AutoSize = true;
			this.skinLabel3.Location = new System.Drawing.Point(16, 89);
			this.skinLabel3.Name = "skinLabel3";
			this.skinLabel3.Size = new System.Drawing.Size(33, 13);
			this.skinLabel3.TabIndex = 18;
			this.skinLabel3.Text = "Size: ";
			// 
			// skinLabel4
			// 
			this.skinLabel4.AutoSize = true;
			this.skinLabel4.Location = new System.Drawing.Point(15, 111);
			this.skinLabel4.Name = "skinLabel4";
			this.skinLabel4.Size = new System.Drawing.Size(34, 13);
			this.skinLabel4.TabIndex = 19;
			this.skinLabel4.Text = "Disk: ";
			// 
			// SizeLabel5
			// 
			this.SizeLabel5.AutoSize = true;
			this.SizeLabel5.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.SizeLabel5.Location = new System.Drawing.Point(62, 89);
			this.SizeLabel5.Name = "SizeLabel5";
			this.SizeLabel5.Size = new System.Drawing.Size(81, 13);
			this.SizeLabel5.TabIndex = 20;
			this.SizeLabel5.Text = "NovaSize             ";
			// 
			// TimeLabel5
			// 
			this.TimeLabel5.AutoSize = true;
			this.TimeLabel5.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.TimeLabel5.Location = new System.Drawing.Point(62, 67);
			this.TimeLabel5.Name = "TimeLabel5";
			this.TimeLabel5.Size = new System.Drawing.Size(68, 13);
			this.TimeLabel5.TabIndex = 21;
			this.TimeLabel5.Text = "NovaTime";
			// 
			// DiskSpaceLabel5
			// 
			this.DiskSpaceLabel5.AutoSize = true;
			this.DiskSpaceLabel5.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.DiskSpaceLabel5.Location = new System.Drawing.Point(62, 111);
			this.DiskSpaceLabel5.Name = "DiskSpaceLabel5";
			this.DiskSpaceLabel5.Size = new System.Drawing.Size(81, 13);
			this.DiskSpaceLabel5.TabIndex = 22;
			this.DiskSpaceLabel5.Text = "NovaSize             ";
			// 
			// timer1
			// 
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// CloseButton
			// 
			this.CloseButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.CloseButton.Font = new System.Drawing.Font("Tahoma", 10.25F, System.Drawing.FontStyle.Bold);
			this.CloseButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.CloseButton.Location = new System.Drawing.Point(413, 67);
			this.CloseButton.Name = "CloseButton";
			this.CloseButton.Size = new System.Drawing.Size(117, 27);
			this.CloseButton.TabIndex = 23;
			this.CloseButton.Text = "Minimize";
			this.CloseButton.UseVisualStyleBackColor = true;
			this.CloseButton.Click += new System.EventHandler(this.CloseButton_Click);
			// 
			// StopButton
			// 
			this.StopButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.StopButton.Font = new System.Drawing.Font("Tahoma", 10.25F, System.Drawing.FontStyle.Bold);
			this.StopButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.StopButton.Location = new System.Drawing.Point(413, 100);
			this.StopButton.Name = "StopButton";
			this.StopButton.Size = new System.Drawing.Size(117, 27);
			this.StopButton.TabIndex = 24;
			this.StopButton.Text = "Stop REC";
			this.StopButton.UseVisualStyleBackColor = true;
			this.StopButton.Click += new System.EventHandler(this.StopButton_Click);
			// 
			// OSDRecordStatisticForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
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
		public override bool IsDialogWnd()
		{
			return true;
		}
		
		public OSDRecordStatisticForm()
		{
			
			InitializeComponent();
		}
		
		/// <summary>
		/// Copies the latest recording figures from StatusBarManagerClass. timer1_Tick repeats the
		/// copy on every tick.
		/// </summary>
		public override void UpdateImformation()
		{
			FileNameLabel1.Text=StatusBarManagerClass.m_RecFileName;
			// The values are assigned exactly as stored, with no unit suffix, so any unit must
			// already be part of those strings.
			SizeLabel5.Text=StatusBarManagerClass.m_RecSize;
			TimeLabel5.Text=StatusBarManagerClass.m_RecTime;
			DiskSpaceLabel5.Text=StatusBarManagerClass.m_RecSpace;
			base.UpdateImformation();
		}
		
		private void OSDRecordStatisticForm_Load(object sender, EventArgs e)
		{
			// In the skin editor the form stays static, with no focus, no data and no timer.
			if(m_bInEditorMode)
				return;
			// Focus starts on Minimize, so Exit clicks it unless focus is moved.
			this.CloseButton.Select();
			UpdateImformation();
			timer1.Enabled=true;
		}
		
		/// <summary>
		/// Exit is the only key that returns true. Arrows move focus and return false, and any
		/// other key changes nothing and returns false.
		/// </summary>
		public override bool SendRcKey(ControlManager.EKeys key)
		{
			switch(key){
				case ControlManager.EKeys.Exit:
					// With nothing focused, walk the tab order to the first enabled control. The
					// click then casts that control to SkinButton.
					if(this.ActiveControl==null){
						this.ActiveControl=this.GetNextControl(this.ActiveControl,true);
						while(this.ActiveControl==null || (!this.ActiveControl.Enabled) || !this.ActiveControl.TabStop)
							this.ActiveControl=this.GetNextControl(this.ActiveControl,true);
					}
					if(this.ActiveControl!=null)
						((DaldeRix.Skins.SkinButton)(this.ActiveControl)).PerformClick();
					return true;
				case ControlManager.EKeys.Left:
				case ControlManager.EKeys.Up:
					// The loop only ends on an enabled tab-stop control, so at least one must
					// exist.
					this.ActiveControl=this.GetNextControl(this.ActiveControl,false);
					while(this.ActiveControl==null || !this.ActiveControl.Enabled || !this.ActiveControl.TabStop)
							this.ActiveControl=this.GetNextControl(this.ActiveControl,false);
					break;
				case ControlManager.EKeys.Right:
				case ControlManager.EKeys.Down:
					// Walking forward from StopButton (TabIndex 24) gives null, then restarts at
					// the first control, skips the labels and settles on CloseButton (23).
					this.ActiveControl=this.GetNextControl(this.ActiveControl,true);
					while(this.ActiveControl==null || !this.ActiveControl.Enabled  || !this.ActiveControl.TabStop)
							this.ActiveControl=this.GetNextControl(this.ActiveControl,true);
					break;
			}
			return false;
		}
		
		/// <summary>
		/// No interval is set, so the Windows Forms default of 100 ms applies. Each tick refreshes
		/// the labels and then requests an OSD redraw.
		/// </summary>
		private void timer1_Tick(object sender, EventArgs e)
		{
			FileNameLabel1.Text=StatusBarManagerClass.m_RecFileName;
			SizeLabel5.Text=StatusBarManagerClass.m_RecSize;
			TimeLabel5.Text=StatusBarManagerClass.m_RecTime;
			DiskSpaceLabel5.Text=StatusBarManagerClass.m_RecSpace;
			this.RaiseDrawOSD();
		}
		
		/// <summary>
		/// The designer captions this button "Minimize", but its click closes the form.
		/// </summary>
		private void CloseButton_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void StopButton_Click(object sender, EventArgs e)
		{
			// Stops recording through the same command path as a keyboard command.
			theOSD.OnKeyboard("Command: stoprec").Execute();
		}
	}
}
