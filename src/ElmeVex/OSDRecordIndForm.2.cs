/*
 * Defines an on-screen-display form placed at 30,30 that starts fully transparent, plus two helper
 * classes that each put a new form of one type into m_Form and report a name. The EPG list helper
 * also claims the arrow and Ok remote keys.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using TSOptions=System.Collections.Generic.Dictionary<string,string>;

using ElmeVex;

namespace ElmeVex
{
	public partial class OSDRecordIndForm : OSDForm
	{
		#region Constructor
		public OSDRecordIndForm()
		{
			InitializeComponent();

			// Runs after InitializeComponent so it overrides the designer's Fuchsia: it keeps the
			// RGB channels and sets alpha to 0, so (255,255,0,255) becomes (0,255,0,255).
			BackColor = Color.FromArgb(0, BackColor);
		}
		#endregion

		#region Members
		/// <summary>
		/// Both mode queries return false, so this form reports neither auto-hide nor radio mode.
		/// </summary>
		public override bool IsAutoHideMode()
		{
			return false;
		}
		public override bool IsRadioMode()
		{
			return false;
		}
		#endregion

		#region Dispose
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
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
			this.Opacity = 0D;
			this.Top = 30;
			this.ResumeLayout(false);
		}
		#endregion
	}

	///////////////////////////////////////////////////////
	internal class OSDWindowHelper_RecordIndForm
		:	OSDWindowHelper
	{
		public override string GetName()
		{
			return "RecordIndForm";
		}
		
		public override bool CreateForm()
		{
			// Overwrites whatever m_Form held; nothing here can fail, so it always returns true.
			m_Form	=	new OSDRecordIndForm();
			return	true;
		}
	} // class OSDWindowHelper_RecordIndForm

	////////////////////////////////////////////////////////
	public class OSDWindowHelper_OSDEpgListForm
		:	OSDWindowHelper
	{
		public override string GetName()
		{
			return	Strings.GetString(ElmeVex.StringKeys.OSDWindowHelper_OSDEpgListForm_1);
		}
		
		public override bool CreateForm()
		{
			m_Form	=	new OSDEpgListForm();
			return	true;
		}

		public override bool IsNeedThisKey(Configuration.RemoteControl.EKeys key)
		{
			// Only Up, Down, Left, Right and Ok return true; every other key yields false.
			return	(key == Configuration.RemoteControl.EKeys.Up || key==Configuration.RemoteControl.EKeys.Down || key == Configuration.RemoteControl.EKeys.Left || key == Configuration.RemoteControl.EKeys.Right || key == Configuration.RemoteControl.EKeys.Ok);
		}

	} // class OSDWindowHelper_OSDEpgListForm
	
	///////////////////////////////////////////////////////
}
