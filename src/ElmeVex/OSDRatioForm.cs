/*
 * Shows an on-screen aspect-ratio picker with one label each for the unknown, 4:3, 16:9 and free
 * modes, and frames the label of the current graph's mode. Arrow keys step through these four
 * modes in a fixed order, wrapping at either end. They apply the chosen mode to the current graph
 * through theOSD.SetRatio and then redraw the frame. Only Exit makes SendRcKey return true.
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
	public partial class OSDRatioForm : OSDDialog
	{
		private void OSDRatioForm_Load(object sender, EventArgs e)
		{
			UpdateImformation();
		}

		public override void UpdateImformation()
		{
			// When the graph exposes no aspect-ratio mode, 0 is used in place of a read mode.
			VideoRenderer.ARMode curr_AspectRatioMode = theOSD.OnGetCurrentGraph().AspectRatioMode()==null? 0:(theOSD.OnGetCurrentGraph().AspectRatioMode().Get());
			
			// All four borders are cleared first so that only one label ends up framed.
			Ratio_Unknow.BorderStyle = BorderStyle.None;
			Ratio_4_3.BorderStyle = BorderStyle.None;
			Ratio_16_9.BorderStyle = BorderStyle.None;
			Ratio_Free.BorderStyle = BorderStyle.None;
			
			// Any mode that no case below matches keeps the Unknow label framed.
			SkinLabel curr_label=Ratio_Unknow;
			switch(curr_AspectRatioMode)
			{
				case VideoRenderer.ARMode.Ratio_4_3:
					curr_label=Ratio_4_3;
					break;
				case VideoRenderer.ARMode.Ratio_16_9:
					curr_label=Ratio_16_9;
					break;
				case VideoRenderer.ARMode.Free:
					curr_label=Ratio_Free;
					break;
			};
			curr_label.BorderStyle = BorderStyle.FixedSingle;
			
			base.UpdateImformation();
		}
		
		public override bool IsDialogWnd()
		{
			return true;
		}
		
		public override bool SendRcKey(ControlManager.EKeys key)
		{
			switch(key){
				case ControlManager.EKeys.Exit:
					return true;
				case ControlManager.EKeys.Right:
				case ControlManager.EKeys.Up:
					// Right and Up step backwards through this list, for example from Ratio_16_9
					// at index 2 to Ratio_4_3 at 1, and from Unknow at 0 round to Free at 3.
					VideoRenderer.ARMode[] So={VideoRenderer.ARMode.Unknow, VideoRenderer.ARMode.Ratio_4_3, VideoRenderer.ARMode.Ratio_16_9, VideoRenderer.ARMode.Free};
					int CurInd=theOSD.OnGetCurrentGraph().AspectRatioMode()==null? -1:Array.IndexOf(So, theOSD.OnGetCurrentGraph().AspectRatioMode().Get());
					
					// With no mode provider, or a mode not in the list, nothing is set and only
					// the redraw runs.
					if(CurInd>-1){
						CurInd--;
						if(CurInd<0)
							CurInd=So.Length-1;
						theOSD.SetRatio(theOSD.OnGetCurrentGraph(), So[CurInd]);
					}
					UpdateImformation();
					break;
				case ControlManager.EKeys.Left:
				case ControlManager.EKeys.Down:
					VideoRenderer.ARMode[] S={VideoRenderer.ARMode.Unknow, VideoRenderer.ARMode.Ratio_4_3, VideoRenderer.ARMode.Ratio_16_9, VideoRenderer.ARMode.Free};
					int CurInd_=theOSD.OnGetCurrentGraph().AspectRatioMode()==null? -1:Array.IndexOf(S, theOSD.OnGetCurrentGraph().AspectRatioMode().Get());
					
					if(CurInd_>-1){
						// Left and Down step forwards, so Free at index 3 wraps to Unknow at 0.
						CurInd_++;
						if(CurInd_>=S.Length)
							CurInd_=0;
						theOSD.SetRatio(theOSD.OnGetCurrentGraph(), S[CurInd_]);
					}
					UpdateImformation();
					break;
			}
			// Every key except Exit, handled or not, returns false here.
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

		
		public OSDRatioForm()
		{
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();
		}

		private void InitializeComponent()
		{ 
       		System.ComponentModel.ComponentResourceManager resources=new System.ComponentModel.ComponentResourceManager(typeof(OSDRatioForm));
			this.skinLabel2 = new DaldeRix.Skins.SkinLabel();
			this.Ratio_4_3 = new DaldeRix.Skins.SkinLabel();
			this.Ratio_16_9 = new DaldeRix.Skins.SkinLabel();
			this.Ratio_Unknow = new DaldeRix.Skins.SkinLabel();
			this.Ratio_Free = new DaldeRix.Skins.SkinLabel();
			this.SuspendLayout();
       		// 
       		// skinLabel2
       		// 
       		this.skinLabel2.BackColor = System.Drawing.Color.DeepSkyBlue;
       		resources.ApplyResources(this.skinLabel2,"skinLabel2");
       		this.skinLabel2.Name = "skinLabel2";
       		// 
       		// Ratio_4_3
       		// 
       		resources.ApplyResources(this.Ratio_4_3,"Ratio_4_3");
       		this.Ratio_4_3.Name = "Ratio_4_3";
       		// 
       		// Ratio_16_9
       		// 
       		resources.ApplyResources(this.Ratio_16_9,"Ratio_16_9");
       		this.Ratio_16_9.Name = "Ratio_16_9";
       		// 
       		// Ratio_Unknow
       		// 
       		resources.ApplyResources(this.Ratio_Unknow,"Ratio_Unknow");
       		this.Ratio_Unknow.Name = "Ratio_Unknow";
       		// 
       		// Ratio_Free
       		// 
       		resources.ApplyResources(this.Ratio_Free,"Ratio_Free");
       		this.Ratio_Free.Name = "Ratio_Free";
       		// 
       		// OSDRatioForm
       		// 
       		resources.ApplyResources(this,"$this");
       		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
       		this.Controls.Add(this.Ratio_Free);
       		this.Controls.Add(this.Ratio_Unknow);
       		this.Controls.Add(this.Ratio_16_9);
       		this.Controls.Add(this.Ratio_4_3);
       		this.Controls.Add(this.skinLabel2);
       		this.Left = 150;
       		this.Name = "OSDRatioForm";
       		this.Top = 350;
       		this.Load += new System.EventHandler(this.OSDRatioForm_Load);
       		this.ResumeLayout(false);
		}
	}
}
