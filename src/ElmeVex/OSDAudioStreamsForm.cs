/*
 * Shows an on-screen dialog of audio streams as skinned labels and frames the label whose Tag
 * number equals m_Current. The channel is set up in the constructor when no second skin is loaded,
 * or in the Skined handler when it is still missing; that handler then calls LoadSkin. Load runs
 * that handler itself if the first label has no Tag yet, then refreshes.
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
	public partial class OSDAudioStreamsForm : OSDDialog
	{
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OSDAudioStreamsForm));
			this.Stream1Label = new DaldeRix.Skins.SkinLabel();
			this.skinLabel2 = new DaldeRix.Skins.SkinLabel();
			this.Stream2Label = new DaldeRix.Skins.SkinLabel();
			this.SuspendLayout();
			// 
			// Stream1Label
			// 
			resources.ApplyResources(this.Stream1Label, "Stream1Label");
			this.Stream1Label.Name = "Stream1Label";
			// 
			// skinLabel2
			// 
			this.skinLabel2.BackColor = System.Drawing.Color.DeepSkyBlue;
			resources.ApplyResources(this.skinLabel2, "skinLabel2");
			this.skinLabel2.Name = "skinLabel2";
			// 
			// Stream2Label
			// 
			resources.ApplyResources(this.Stream2Label, "Stream2Label");
			this.Stream2Label.Name = "Stream2Label";
			// 
			// OSDAudioStreamsForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Controls.Add(this.Stream2Label);
			this.Controls.Add(this.Stream1Label);
			this.Controls.Add(this.skinLabel2);
			this.Left = 450;
			this.Name = "OSDAudioStreamsForm";
			this.Top = 80;
			this.Load += new System.EventHandler(this.OSDAudioStreamsForm_Load);
			this.Skined += new DaldeRix.Skins.SkinedHandler(this.OSDAudioStreamsForm_Skined);
			this.ResumeLayout(false);
		}

		public OSDAudioStreamsForm()
		{
			InitializeComponent();
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			
			if(m_bInEditorMode)
				return;
			
			if(ControlManager.manager.m_CurrentSkin2==null)
				InitChannel();
		}

		private void OSDAudioStreamsForm_Load(object sender, EventArgs e)
		{
			// A null Tag means skinning has not run, so it is forced here before the refresh reads
			// the labels.
			if(Stream1Label.Tag==null)
				OSDAudioStreamsForm_Skined(null, null);
			
			UpdateImformation();
		}
		
		private void UpdateLabels()
		{
			int num;
			// Each label's Tag must hold a boxed int stream number, or the cast fails.
			foreach(SkinLabel L in m_StreamsLabels){
				num=(int)L.Tag;
				// For example, with m_Current 2 only the label tagged 2 gets a single border.
				L.BorderStyle=m_Current==num? System.Windows.Forms.BorderStyle.FixedSingle : System.Windows.Forms.BorderStyle.None;
			}
		}
		
		public override bool IsDialogWnd()
		{
			return true;
		}
		
		private void OSDAudioStreamsForm_Skined(object sender, EventArgs e)
		{
			if(m_pChannel==null)
				InitChannel();
			LoadSkin();
		}
	}
}
