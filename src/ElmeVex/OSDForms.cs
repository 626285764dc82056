/*
 * Shows a timeshift on-screen bar: a skinned track bar with the buffer's begin, end, view and
 * record positions, and a clock label. Both are filled from the static timeshift status on
 * OSDChannelCaptionForm. Outside editor mode, Load starts a timer, and each tick copies that
 * status in and redraws. A helper class names the form and refuses to create it in radio mode.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;


using DaldeRix.OsdForms;
using DaldeRix.Skins;
using DaldeRix.Win;

using EA;
using ElmeVex.CD;

namespace ElmeVex
{
	public partial class OSDTimeshiftForm : OSDBasicForm
	{
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Components are released only on an explicit Dispose, not from a finalizer.
			if( disposing )
			{
				if(components != null) components.Dispose();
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
			// trackBar1
			// 
			this.timeshiftTrackBar1.AutoScrollMargin = new System.Drawing.Size(0, 0);
			this.timeshiftTrackBar1.AutoScrollMinSize = new System.Drawing.Size(0, 0);
			this.timeshiftTrackBar1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(255)), ((System.Byte)(0)), ((System.Byte)(255)));
			this.timeshiftTrackBar1.BufferBorderColor = System.Drawing.Color.Empty;
			this.timeshiftTrackBar1.BufferLevel = 0;
			this.timeshiftTrackBar1.Location = new System.Drawing.Point(3, 2);
			this.timeshiftTrackBar1.Name = "trackBar1";
			this.timeshiftTrackBar1.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
			this.timeshiftTrackBar1.Size = new System.Drawing.Size(545, 26);
			this.timeshiftTrackBar1.SkinRegions = skinRegionCollection1;
			this.timeshiftTrackBar1.TabIndex = 0;
			this.timeshiftTrackBar1.Value = 0;
			this.timeshiftTrackBar1.ValueStep = 1;
			// 
			// ClockLabel
			// 
			this.ClockLabel.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(61)), ((System.Byte)(181)), ((System.Byte)(231)));
			this.ClockLabel.Font = new System.Drawing.Font("Arial", 12.25F, System.Drawing.FontStyle.Bold);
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
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(255)), ((System.Byte)(0)), ((System.Byte)(255)));
			this.ClientSize = new System.Drawing.Size(640, 31);
			this.Controls.Add(this.ClockLabel);
			this.Controls.Add(this.timeshiftTrackBar1);
			this.Left = 40;
			this.Name = "OSDTimeshiftForm5";
			this.Text = "OSDTimeshiftForm5";
			this.Top = 490;
			this.Load += new System.EventHandler(this.OSDTimeshiftForm_Load);
			this.ResumeLayout(false);
		}
		#endregion

		public OSDTimeshiftForm()
		{
			// This call is required by the Windows Form Designer.
			components = null;
			// InitializeComponent replaces the null components with a container that owns the
			// timer, so Dispose frees it.
			InitializeComponent();
		}

		
		public override void UpdateImformation()
		{
			this.timeshiftTrackBar1.SetTimeshiftParameters( OSDChannelCaptionForm.m_TsStatus.m_BeginTime,
											OSDChannelCaptionForm.m_TsStatus.m_EndTime,
											OSDChannelCaptionForm.m_TsStatus.m_ViewTime, 
											OSDChannelCaptionForm.m_TsStatus.m_RecordTime,
											OSDChannelCaptionForm.m_TsBufferLevel );
			// The clock shows the viewing position, not the wall time.
			this.ClockLabel.Text = OSDChannelCaptionForm.m_TsStatus.m_ViewTime.ToLongTimeString();
			base.UpdateImformation();

		}

		private void OSDTimeshiftForm_Load(object sender, EventArgs e)
		{
			// In editor mode the timer never starts, so the bar changes only through
			// UpdateImformation.
			if( OSDBasicForm.m_bInEditorMode ) return;
			timer1.Enabled = true;
			
		}



		private void timer1_Tick(object sender, EventArgs e)
		{
			this.timeshiftTrackBar1.SetTimeshiftParameters( OSDChannelCaptionForm.m_TsStatus.m_BeginTime,
				OSDChannelCaptionForm.m_TsStatus.m_EndTime,
				OSDChannelCaptionForm.m_TsStatus.m_ViewTime, 
				OSDChannelCaptionForm.m_TsStatus.m_RecordTime,
				OSDChannelCaptionForm.m_TsBufferLevel );
			this.ClockLabel.Text = OSDChannelCaptionForm.m_TsStatus.m_ViewTime.ToLongTimeString();
			// The tick redraws directly, while UpdateImformation leaves the redraw to the base
			// class.
			this.RaiseDrawOSD();

		}

	}


	internal class OSDWindowHelper_OSDTimeshiftForm:OSDWindowHelper
	{
		public override string GetName()
		{
			return "OSDTimeshiftForm";
		}
		public override bool CreateForm()
		{		
			// Editor mode gets the form whatever the main window mode is.
			if( OSDBasicForm.m_bInEditorMode )
			{
				m_Form = new OSDTimeshiftForm( );
				return true;
			}
			// Returning false leaves m_Form unassigned by this call, so no bar is built in radio
			// mode.
			if( ProgDvbApplication._m.m_pInterfaceApi.ActionList_GetMainWindowMode() == EMainFormMode.EMFM_Radio )
				return false;

			m_Form = new OSDTimeshiftForm( );
			return true;

		}
	}
}
