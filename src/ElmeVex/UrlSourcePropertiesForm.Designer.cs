using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ElmeVex
{
	partial class UrlSourcePropertiesForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose( bool disposing )
		{
			if( disposing && ( components != null ) )
			{
				components.Dispose();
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( UrlSourcePropertiesForm ) );
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.EditorButton1 = new System.Windows.Forms.Button();
			this.CodepageComboBox1 = new System.Windows.Forms.ComboBox();
			this.CodePageLabel1 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.UrlcomboBox1 = new System.Windows.Forms.ComboBox();
			this.NameTextBox1 = new System.Windows.Forms.TextBox();
			this.NameLabel1 = new System.Windows.Forms.Label();
			this.Okbutton1 = new System.Windows.Forms.Button();
			this.Cancelbutton2 = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add( this.EditorButton1 );
			this.groupBox1.Controls.Add( this.CodepageComboBox1 );
			this.groupBox1.Controls.Add( this.CodePageLabel1 );
			this.groupBox1.Controls.Add( this.label1 );
			this.groupBox1.Controls.Add( this.UrlcomboBox1 );
			this.groupBox1.Controls.Add( this.NameTextBox1 );
			this.groupBox1.Controls.Add( this.NameLabel1 );
			resources.ApplyResources( this.groupBox1, "groupBox1" );
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// EditorButton1
			// 
			resources.ApplyResources( this.EditorButton1, "EditorButton1" );
			this.EditorButton1.Name = "EditorButton1";
			this.EditorButton1.UseVisualStyleBackColor = true;
			this.EditorButton1.Click += new System.EventHandler( this.EditorButton1_Click );
			// 
			// CodepageComboBox1
			// 
			this.CodepageComboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.CodepageComboBox1.FormattingEnabled = true;
			resources.ApplyResources( this.CodepageComboBox1, "CodepageComboBox1" );
			this.CodepageComboBox1.Name = "CodepageComboBox1";
			// 
			// CodePageLabel1
			// 
			resources.ApplyResources( this.CodePageLabel1, "CodePageLabel1" );
			this.CodePageLabel1.Name = "CodePageLabel1";
			// 
			// label1
			// 
			resources.ApplyResources( this.label1, "label1" );
			this.label1.Name = "label1";
			// 
			// UrlcomboBox1
			// 
			this.UrlcomboBox1.FormattingEnabled = true;
			resources.ApplyResources( this.UrlcomboBox1, "UrlcomboBox1" );
			this.UrlcomboBox1.Name = "UrlcomboBox1";
			// 
			// NameTextBox1
			// 
			resources.ApplyResources( this.NameTextBox1, "NameTextBox1" );
			this.NameTextBox1.Name = "NameTextBox1";
			// 
			// NameLabel1
			// 
			resources.ApplyResources( this.NameLabel1, "NameLabel1" );
			this.NameLabel1.Name = "NameLabel1";
			// 
			// Okbutton1
			// 
			resources.ApplyResources( this.Okbutton1, "Okbutton1" );
			this.Okbutton1.Name = "Okbutton1";
			this.Okbutton1.UseVisualStyleBackColor = true;
			this.Okbutton1.Click += new System.EventHandler( this.Okbutton1_Click );
			// 
			// Cancelbutton2
			// 
			this.Cancelbutton2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources( this.Cancelbutton2, "Cancelbutton2" );
			this.Cancelbutton2.Name = "Cancelbutton2";
			this.Cancelbutton2.UseVisualStyleBackColor = true;
			// 
			// UrlSourcePropertiesForm
			// 
			resources.ApplyResources( this, "$this" );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add( this.Cancelbutton2 );
			this.Controls.Add( this.Okbutton1 );
			this.Controls.Add( this.groupBox1 );
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "UrlSourcePropertiesForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Shown += new System.EventHandler( this.UrlSourcePropertiesForm_Shown );
			this.groupBox1.ResumeLayout( false );
			this.groupBox1.PerformLayout();
			this.ResumeLayout( false );

		}

		#endregion

		private GroupBox groupBox1;
		private TextBox NameTextBox1;
		private Label NameLabel1;
		private Label label1;
		private ComboBox UrlcomboBox1;
		private Button Okbutton1;
		private Button Cancelbutton2;
		private ComboBox CodepageComboBox1;
		private Label CodePageLabel1;
		private Button EditorButton1;

	}
}
