/*
 * Creates a fixed OSD window at 30,30 that never auto-hides and never reports radio mode. The
 * designer gives it a Fuchsia background and zero opacity. The constructor then sets the
 * background alpha to 0 while keeping its color.
 */
namespace ElmeVex
{
	public class OSDRecordIndForm : OSDDialog
	{
		
		public OSDRecordIndForm()
		{
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();

			this.BackColor = System.Drawing.Color.FromArgb(0, this.BackColor);
		}
		
		public override bool IsAutoHideMode()
		{
			return false;
		}
		
		public override bool IsRadioMode()
		{
			return false;
		}

		#region Windows Forms Designer generated code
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
		#endregion

		
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OSDRecordIndForm));
			this.SuspendLayout();
			// 
			// OSDRecordIndForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.Color.Fuchsia;
			this.Left = 30;
			this.Name = "OSDRecordIndForm";
			this.Opacity = 0;
			this.Top = 30;
			this.ResumeLayout(false);
		}
	}
}
