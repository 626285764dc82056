/*
 * Crash-recovery dialog, plus the backup step it relies on. OnNormalExit sets ExitCheck to 1 in
 * the options ini and copies each config file to a "_copy" sibling, which keeps a last-known-good
 * set. When the form is shown, it preselects restoring that set if the UI common copy exists.
 * Otherwise it preselects reset and disables the restore option. OK either copies the backups over
 * the live configs or deletes the live configs, and may turn recovery off. On load, FitToContent
 * widens the layout when localized texts overflow the group box.
 */
using System;
using System.IO;
using System.Windows.Forms;
using CPC;
using CPC.Customization;
using IxroTor;
using IxroTor.Tools;


namespace ElmeVex
{
	public class RecoveryForm : NotMainBaseForm
	{
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label Msglabel1;
		private System.Windows.Forms.RadioButton LastGoodCfgradioButton1;
		private System.Windows.Forms.RadioButton ResetradioButton1;
		private System.Windows.Forms.RadioButton NormalStartRadioButton1;
		private System.Windows.Forms.CheckBox DisableRecoverycheckBox1;
		private System.Windows.Forms.Button CancelButton1;
		private System.Windows.Forms.Button OKbutton1;

		private System.ComponentModel.IContainer components = null;

		public RecoveryForm()
		{
			InitializeComponent();
			AfterInitializeComponent();
			Icon = Customization._m.AppIcon;
			Text = Text.Replace("MeldaTra", GlobalCPC.ApplicationName);
			Msglabel1.Text = Msglabel1.Text.Replace("MeldaTra", GlobalCPC.ApplicationName);
			Text = GlobalCPC.ApplicationName;
			Msglabel1.Text = PLoc.P.GetString("Crashed msg");
			LastGoodCfgradioButton1.Text = PLoc.P.GetString("Use last known good configuration");
			ResetradioButton1.Text = Loc.g.GetString("Reset app configs");
			NormalStartRadioButton1.Text = PLoc.P.GetString("Normal start");
			DisableRecoverycheckBox1.Text = PLoc.P.GetString("Recovery dialog");
			// Checked keeps recovery enabled; the OK handler turns recovery off only when the user
			// clears this box.
			DisableRecoverycheckBox1.Checked = true;
			OKbutton1.Text = Loc.g.GetString("Button_OK");
			CancelButton1.Text = Loc.g.GetString("Button_Cancel");
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			FitToContent();
		}

		private void FitToContent()
		{
			// Difference between the group box's outer and client width, added back so the box's
			// border is included in the required width.
			int gWidthGrowth = groupBox1.Width - groupBox1.ClientSize.Width;
			int maxRight = 0;
			foreach (Control c in groupBox1.Controls)
				if (c.Visible) maxRight = Math.Max(maxRight, c.Right);
			// Right margin is 3% of the current group width, at least 2 px; with the designer
			// width of 386 that gives 12.
			int rightMargin = Math.Max(2, (int)Math.Round(groupBox1.Width * 0.03));
			int requiredGroupWidth = maxRight + gWidthGrowth + rightMargin;
			// Nothing changes when every visible child already fits.
			if (requiredGroupWidth <= groupBox1.Width)
				return;

			int oldGroup = groupBox1.Width;
			int oldForm = ClientSize.Width;
			int dGroup = requiredGroupWidth - groupBox1.Width;
			// Both gaps are captured before resizing so the buttons keep their right-aligned
			// spacing afterwards.
			int rightGap = ClientSize.Width - CancelButton1.Right;
			int buttonGap = CancelButton1.Left - OKbutton1.Right;

			groupBox1.Width = requiredGroupWidth;

			Screen scr = Screen.FromControl(this);
			int workWidth = scr != null ? scr.WorkingArea.Width : int.MaxValue;
			// The form grows by the same amount as the group box, but never beyond the screen's
			// working-area width.
			int newFormWidth = Math.Min(oldForm + dGroup, workWidth);
			ClientSize = new System.Drawing.Size(newFormWidth, ClientSize.Height);

			CancelButton1.Left = ClientSize.Width - rightGap - CancelButton1.Width;
			OKbutton1.Left = CancelButton1.Left - buttonGap - OKbutton1.Width;

			// If the wider form now runs past the screen's right edge, it is shifted left, but not
			// past the working area's left edge.
			if (scr != null && Right > scr.WorkingArea.Right)
				Left = Math.Max(scr.WorkingArea.Left, scr.WorkingArea.Right - Width);

			UILog.Log(string.Format("RecoveryForm content fit: group {0} -> {1}, " +
				"form width {2} -> {3} (k={4}, dpi={5})",
				oldGroup, requiredGroupWidth, oldForm, ClientSize.Width,
				UiScaleApplied, DeviceDpi));
		}


		public static void OnNormalExit()
		{
			// Writes the ExitCheck marker and saves it before the backups start.
			IxroTorOptions.Ini.WriteInt("Options", "ExitCheck", 1);
			IxroTorOptions.Ini.Save();

			// Each copy has its own try, so one failure does not skip the remaining backups;
			// overwrite=true replaces the previous backup.
			try
			{//backup the last known good configs
				File.Copy(MeldaTraOptions.GetEngineConfigName(), MeldaTraOptions.GetEngineConfigName() + "_copy", true);
			}
			catch{}

			try
			{
				// The modules and UI OS configs are optional and are backed up only when present.
				if(File.Exists(MeldaTraOptions.GetEngineModulesConfigName()))
				{
					File.Copy(MeldaTraOptions.GetEngineModulesConfigName(), MeldaTraOptions.GetEngineModulesConfigName() + "_copy", true);
				}
			}
			catch{}

			try
			{
				string uiOsConfig = MeldaTraOptions.GetUIOsConfigName();
				if (File.Exists(uiOsConfig))
					File.Copy(uiOsConfig, uiOsConfig + "_copy", true);
			}
			catch {}

			try
			{
				File.Copy(MeldaTraOptions.GetUICommonConfigName(), MeldaTraOptions.GetUICommonConfigName() + "_copy", true);
			}
			catch{}
		}

		private void RecoveryForm_Shown(object sender, EventArgs e)
		{
			if(File.Exists(MeldaTraOptions.GetUICommonConfigName() + "_copy"))
			{
				LastGoodCfgradioButton1.Checked = true;
			}
			else
			{
				ResetradioButton1.Checked = true;
				LastGoodCfgradioButton1.Enabled = false;
			}
		}

		private void OKbutton1_Click(object sender, EventArgs e)
		{
			try
			{
				// All restore and reset steps share one try. If a step throws, the remaining steps
				// are skipped and the error is swallowed.
				if(LastGoodCfgradioButton1.Checked)
				{//restore the last known good configs
					File.Copy(MeldaTraOptions.GetEngineConfigName() + "_copy", MeldaTraOptions.GetEngineConfigName(), true);
					if(File.Exists(MeldaTraOptions.GetEngineModulesConfigName() + "_copy"))
						File.Copy(MeldaTraOptions.GetEngineModulesConfigName() + "_copy", MeldaTraOptions.GetEngineModulesConfigName(), true);
					if(File.Exists(MeldaTraOptions.GetUIOsConfigName() + "_copy"))
						File.Copy(MeldaTraOptions.GetUIOsConfigName() + "_copy", MeldaTraOptions.GetUIOsConfigName(), true);
					File.Copy(MeldaTraOptions.GetUICommonConfigName() + "_copy", MeldaTraOptions.GetUICommonConfigName(), true);
				}
				else
				{
					if(ResetradioButton1.Checked)
					{
						// File.Delete does nothing for a path that does not exist, so absent
						// optional configs are not an error here.
						File.Delete(MeldaTraOptions.GetEngineModulesConfigName());
						File.Delete(MeldaTraOptions.GetEngineConfigName());
						File.Delete(MeldaTraOptions.GetUIOsConfigName());
						File.Delete(MeldaTraOptions.GetUICommonConfigName());
					}
					else
					{//normal start - do nothing cause everything is copied near
					}
				}
			}
			catch {}

			// Runs whichever option was chosen, even after a swallowed file error.
			if(!DisableRecoverycheckBox1.Checked)
			{
				MyDebug.EnableRecovery(false);
			}
		}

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
		/// OK and Cancel carry DialogResult values, so either one closes a modal dialog. Only OK
		/// runs file operations.
		/// </summary>
		private void InitializeComponent()
		{
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.DisableRecoverycheckBox1 = new System.Windows.Forms.CheckBox();
			this.NormalStartRadioButton1 = new System.Windows.Forms.RadioButton();
			this.ResetradioButton1 = new System.Windows.Forms.RadioButton();
			this.LastGoodCfgradioButton1 = new System.Windows.Forms.RadioButton();
			this.Msglabel1 = new System.Windows.Forms.Label();
			this.CancelButton1 = new System.Windows.Forms.Button();
			this.OKbutton1 = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.DisableRecoverycheckBox1);
			this.groupBox1.Controls.Add(this.NormalStartRadioButton1);
			this.groupBox1.Controls.Add(this.ResetradioButton1);
			this.groupBox1.Controls.Add(this.LastGoodCfgradioButton1);
			this.groupBox1.Controls.Add(this.Msglabel1);
			this.groupBox1.Location = new System.Drawing.Point(12, 12);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(386, 152);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			// 
			// DisableRecoverycheckBox1
			// 
			this.DisableRecoverycheckBox1.AutoSize = true;
			this.DisableRecoverycheckBox1.Location = new System.Drawing.Point(62, 117);
			this.DisableRecoverycheckBox1.Name = "DisableRecoverycheckBox1";
			this.DisableRecoverycheckBox1.Size = new System.Drawing.Size(292, 17);
			this.DisableRecoverycheckBox1.TabIndex = 4;
			this.DisableRecoverycheckBox1.Text = "Disable recovery function and not show this dialog again";
			this.DisableRecoverycheckBox1.UseVisualStyleBackColor = true;
			// 
			// NormalStartRadioButton1
			// 
			this.NormalStartRadioButton1.AutoSize = true;
			this.NormalStartRadioButton1.Location = new System.Drawing.Point(41, 94);
			this.NormalStartRadioButton1.Name = "NormalStartRadioButton1";
			this.NormalStartRadioButton1.Size = new System.Drawing.Size(81, 17);
			this.NormalStartRadioButton1.TabIndex = 3;
			this.NormalStartRadioButton1.TabStop = true;
			this.NormalStartRadioButton1.Text = "Normal start";
			this.NormalStartRadioButton1.UseVisualStyleBackColor = true;
			// 
			// ResetradioButton1
			// 
			this.ResetradioButton1.AutoSize = true;
			this.ResetradioButton1.Location = new System.Drawing.Point(41, 71);
			this.ResetradioButton1.Name = "ResetradioButton1";
			this.ResetradioButton1.Size = new System.Drawing.Size(105, 17);
			this.ResetradioButton1.TabIndex = 2;
			this.ResetradioButton1.TabStop = true;
			this.ResetradioButton1.Text = "Reset all settings";
			this.ResetradioButton1.UseVisualStyleBackColor = true;
			// 
			// LastGoodCfgradioButton1
			// 
			this.LastGoodCfgradioButton1.AutoSize = true;
			this.LastGoodCfgradioButton1.Location = new System.Drawing.Point(41, 48);
			this.LastGoodCfgradioButton1.Name = "LastGoodCfgradioButton1";
			this.LastGoodCfgradioButton1.Size = new System.Drawing.Size(189, 17);
			this.LastGoodCfgradioButton1.TabIndex = 1;
			this.LastGoodCfgradioButton1.TabStop = true;
			this.LastGoodCfgradioButton1.Text = "Use last known good configuration";
			this.LastGoodCfgradioButton1.UseVisualStyleBackColor = true;
			// 
			// Msglabel1
			// 
			this.Msglabel1.AutoSize = true;
			this.Msglabel1.Location = new System.Drawing.Point(24, 20);
			this.Msglabel1.Name = "Msglabel1";
			this.Msglabel1.Size = new System.Drawing.Size(249, 13);
			this.Msglabel1.TabIndex = 0;
			this.Msglabel1.Text = "The MeldaTra Engine crashed during the latest run.";
			// 
			// CancelButton1
			// 
			this.CancelButton1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.CancelButton1.Location = new System.Drawing.Point(323, 170);
			this.CancelButton1.Name = "CancelButton1";
			this.CancelButton1.Size = new System.Drawing.Size(75, 23);
			this.CancelButton1.TabIndex = 1;
			this.CancelButton1.Text = "Cancel";
			this.CancelButton1.UseVisualStyleBackColor = true;
			// 
			// OKbutton1
			// 
			this.OKbutton1.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.OKbutton1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.OKbutton1.Location = new System.Drawing.Point(242, 170);
			this.OKbutton1.Name = "OKbutton1";
			this.OKbutton1.Size = new System.Drawing.Size(75, 23);
			this.OKbutton1.TabIndex = 2;
			this.OKbutton1.Text = "OK";
			this.OKbutton1.UseVisualStyleBackColor = true;
			this.OKbutton1.Click += new System.EventHandler(this.OKbutton1_Click);
			// 
			// RecoveryForm
			// 
			this.ClientSize = new System.Drawing.Size(410, 201);
			this.Controls.Add(this.OKbutton1);
			this.Controls.Add(this.CancelButton1);
			this.Controls.Add(this.groupBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "RecoveryForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "MeldaTra Recovery";
			this.Shown += new System.EventHandler(this.RecoveryForm_Shown);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
