namespace ElmeVex
{
	partial class ScanTransponderForm
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose( bool disposing )
		{
			if( disposing && ( components != null ) )
			{
				components.Dispose( );
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent( )
		{
			this.components = new System.ComponentModel.Container( );
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( ScanTransponderForm ) );
			DaldeRix.Skins.SkinRegionCollection skinRegionCollection1 = new DaldeRix.Skins.SkinRegionCollection( 377, 17 );
			DaldeRix.Skins.SkinRegionCollection skinRegionCollection2 = new DaldeRix.Skins.SkinRegionCollection( 377, 19 );
			this.groupBox1 = new System.Windows.Forms.GroupBox( );
			this.label13 = new System.Windows.Forms.Label( );
			this.RollOffComboBox1 = new System.Windows.Forms.ComboBox( );
			this.label12 = new System.Windows.Forms.Label( );
			this.PilotComboBox1 = new System.Windows.Forms.ComboBox( );
			this.UrlTextBox1 = new System.Windows.Forms.TextBox( );
			this.UrlLabel = new System.Windows.Forms.Label( );
			this.label9 = new System.Windows.Forms.Label( );
			this.FECcomboBox = new System.Windows.Forms.ComboBox( );
			this.DvbS2checkBox = new System.Windows.Forms.CheckBox( );
			this.label8 = new System.Windows.Forms.Label( );
			this.label5 = new System.Windows.Forms.Label( );
			this.label4 = new System.Windows.Forms.Label( );
			this.label3 = new System.Windows.Forms.Label( );
			this.label2 = new System.Windows.Forms.Label( );
			this.label1 = new System.Windows.Forms.Label( );
			this.QamComboBox = new System.Windows.Forms.ComboBox( );
			this.SymbolRateComboBox = new System.Windows.Forms.ComboBox( );
			this.PolComboBox = new System.Windows.Forms.ComboBox( );
			this.FreqTextBox = new System.Windows.Forms.TextBox( );
			this.TransponderListComboBox = new System.Windows.Forms.ComboBox( );
			this.ScanPointsComboBox = new System.Windows.Forms.ComboBox( );
			this.label6 = new System.Windows.Forms.Label( );
			this.label7 = new System.Windows.Forms.Label( );
			this.listView = new System.Windows.Forms.ListView( );
			this.NameColumnHeader = new System.Windows.Forms.ColumnHeader( );
			this.ProviderColumnHeader = new System.Windows.Forms.ColumnHeader( );
			this.LockButton = new System.Windows.Forms.Button( );
			this.ScanButton = new System.Windows.Forms.Button( );
			this.ClearButton = new System.Windows.Forms.Button( );
			this.OkButton = new System.Windows.Forms.Button( );
			this.CanButton = new System.Windows.Forms.Button( );
			this.SignalTimer = new System.Windows.Forms.Timer( this.components );
			this.QualityProgressBar = new DaldeRix.Skins.SkinProgressBar( );
			this.LevelProgressBar = new DaldeRix.Skins.SkinProgressBar( );
			this.groupBox1.SuspendLayout( );
			this.SuspendLayout( );
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add( this.label13 );
			this.groupBox1.Controls.Add( this.RollOffComboBox1 );
			this.groupBox1.Controls.Add( this.label12 );
			this.groupBox1.Controls.Add( this.PilotComboBox1 );
			this.groupBox1.Controls.Add( this.UrlTextBox1 );
			this.groupBox1.Controls.Add( this.UrlLabel );
			this.groupBox1.Controls.Add( this.label9 );
			this.groupBox1.Controls.Add( this.FECcomboBox );
			this.groupBox1.Controls.Add( this.DvbS2checkBox );
			this.groupBox1.Controls.Add( this.label8 );
			this.groupBox1.Controls.Add( this.label5 );
			this.groupBox1.Controls.Add( this.label4 );
			this.groupBox1.Controls.Add( this.label3 );
			this.groupBox1.Controls.Add( this.label2 );
			this.groupBox1.Controls.Add( this.label1 );
			this.groupBox1.Controls.Add( this.QamComboBox );
			this.groupBox1.Controls.Add( this.SymbolRateComboBox );
			this.groupBox1.Controls.Add( this.PolComboBox );
			this.groupBox1.Controls.Add( this.FreqTextBox );
			this.groupBox1.Controls.Add( this.TransponderListComboBox );
			this.groupBox1.Controls.Add( this.ScanPointsComboBox );
			resources.ApplyResources( this.groupBox1, "groupBox1" );
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// label13
			// 
			resources.ApplyResources( this.label13, "label13" );
			this.label13.Name = "label13";
			// 
			// RollOffComboBox1
			// 
			this.RollOffComboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.RollOffComboBox1.FormattingEnabled = true;
			resources.ApplyResources( this.RollOffComboBox1, "RollOffComboBox1" );
			this.RollOffComboBox1.Name = "RollOffComboBox1";
			// 
			// label12
			// 
			resources.ApplyResources( this.label12, "label12" );
			this.label12.Name = "label12";
			// 
			// PilotComboBox1
			// 
			this.PilotComboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.PilotComboBox1.FormattingEnabled = true;
			resources.ApplyResources( this.PilotComboBox1, "PilotComboBox1" );
			this.PilotComboBox1.Name = "PilotComboBox1";
			// 
			// UrlTextBox1
			// 
			resources.ApplyResources( this.UrlTextBox1, "UrlTextBox1" );
			this.UrlTextBox1.Name = "UrlTextBox1";
			// 
			// UrlLabel
			// 
			resources.ApplyResources( this.UrlLabel, "UrlLabel" );
			this.UrlLabel.Name = "UrlLabel";
			// 
			// label9
			// 
			resources.ApplyResources( this.label9, "label9" );
			this.label9.Name = "label9";
			// 
			// FECcomboBox
			// 
			this.FECcomboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.FECcomboBox.FormattingEnabled = true;
			this.FECcomboBox.Items.AddRange( new object[ ] {
				resources.GetString( "FECcomboBox.Items" ),
				resources.GetString( "FECcomboBox.Items1" ),
				resources.GetString( "FECcomboBox.Items2" ),
				resources.GetString( "FECcomboBox.Items3" ),
				resources.GetString( "FECcomboBox.Items4" ),
				resources.GetString( "FECcomboBox.Items5" ),
				resources.GetString( "FECcomboBox.Items6" ),
				resources.GetString( "FECcomboBox.Items7" ),
				resources.GetString( "FECcomboBox.Items8" ),
				resources.GetString( "FECcomboBox.Items9" ),
				resources.GetString( "FECcomboBox.Items10" ) } );
			resources.ApplyResources( this.FECcomboBox, "FECcomboBox" );
			this.FECcomboBox.Name = "FECcomboBox";
			// 
			// DvbS2checkBox
			// 
			resources.ApplyResources( this.DvbS2checkBox, "DvbS2checkBox" );
			this.DvbS2checkBox.Name = "DvbS2checkBox";
			this.DvbS2checkBox.UseVisualStyleBackColor = true;
			this.DvbS2checkBox.CheckedChanged += new System.EventHandler( this.DvbS2checkBox_CheckedChanged );
			// 
			// label8
			// 
			resources.ApplyResources( this.label8, "label8" );
			this.label8.Name = "label8";
			// 
			// label5
			// 
			resources.ApplyResources( this.label5, "label5" );
			this.label5.Name = "label5";
			// 
			// label4
			// 
			resources.ApplyResources( this.label4, "label4" );
			this.label4.Name = "label4";
			// 
			// label3
			// 
			resources.ApplyResources( this.label3, "label3" );
			this.label3.Name = "label3";
			// 
			// label2
			// 
			resources.ApplyResources( this.label2, "label2" );
			this.label2.Name = "label2";
			// 
			// label1
			// 
			resources.ApplyResources( this.label1, "label1" );
			this.label1.Name = "label1";
			// 
			// QamComboBox
			// 
			this.QamComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.QamComboBox.FormattingEnabled = true;
			resources.ApplyResources( this.QamComboBox, "QamComboBox" );
			this.QamComboBox.Name = "QamComboBox";
			this.QamComboBox.SelectedIndexChanged += new System.EventHandler( this.QamComboBox_SelectedIndexChanged );
			// 
			// SymbolRateComboBox
			// 
			this.SymbolRateComboBox.FormattingEnabled = true;
			resources.ApplyResources( this.SymbolRateComboBox, "SymbolRateComboBox" );
			this.SymbolRateComboBox.Name = "SymbolRateComboBox";
			// 
			// PolComboBox
			// 
			this.PolComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.PolComboBox.FormattingEnabled = true;
			this.PolComboBox.Items.AddRange( new object[ ] {
				resources.GetString( "PolComboBox.Items" ),
				resources.GetString( "PolComboBox.Items1" ) } );
			resources.ApplyResources( this.PolComboBox, "PolComboBox" );
			this.PolComboBox.Name = "PolComboBox";
			// 
			// FreqTextBox
			// 
			resources.ApplyResources( this.FreqTextBox, "FreqTextBox" );
			this.FreqTextBox.Name = "FreqTextBox";
			// 
			// TransponderListComboBox
			// 
			this.TransponderListComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.TransponderListComboBox.FormattingEnabled = true;
			resources.ApplyResources( this.TransponderListComboBox, "TransponderListComboBox" );
			this.TransponderListComboBox.Name = "TransponderListComboBox";
			this.TransponderListComboBox.SelectedIndexChanged += new System.EventHandler( this.TransponderListComboBox_SelectedIndexChanged );
			// 
			// ScanPointsComboBox
			// 
			this.ScanPointsComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ScanPointsComboBox.FormattingEnabled = true;
			resources.ApplyResources( this.ScanPointsComboBox, "ScanPointsComboBox" );
			this.ScanPointsComboBox.Name = "ScanPointsComboBox";
			this.ScanPointsComboBox.SelectedIndexChanged += new System.EventHandler( this.ScanPointsComboBox_SelectedIndexChanged );
			// 
			// label6
			// 
			resources.ApplyResources( this.label6, "label6" );
			this.label6.Name = "label6";
			// 
			// label7
			// 
			resources.ApplyResources( this.label7, "label7" );
			this.label7.Name = "label7";
			// 
			// listView
			// 
			this.listView.Columns.AddRange( new System.Windows.Forms.ColumnHeader[ ] {
				this.NameColumnHeader,
				this.ProviderColumnHeader } );
			this.listView.FullRowSelect = true;
			this.listView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			resources.ApplyResources( this.listView, "listView" );
			this.listView.Name = "listView";
			this.listView.UseCompatibleStateImageBehavior = false;
			this.listView.View = System.Windows.Forms.View.Details;
			// 
			// NameColumnHeader
			// 
			resources.ApplyResources( this.NameColumnHeader, "NameColumnHeader" );
			// 
			// ProviderColumnHeader
			// 
			resources.ApplyResources( this.ProviderColumnHeader, "ProviderColumnHeader" );
			// 
			// LockButton
			// 
			resources.ApplyResources( this.LockButton, "LockButton" );
			this.LockButton.Name = "LockButton";
			this.LockButton.UseVisualStyleBackColor = true;
			this.LockButton.Click += new System.EventHandler( this.button3_Click );
			// 
			// ScanButton
			// 
			resources.ApplyResources( this.ScanButton, "ScanButton" );
			this.ScanButton.Name = "ScanButton";
			this.ScanButton.UseVisualStyleBackColor = true;
			this.ScanButton.Click += new System.EventHandler( this.ScanButton_Click );
			// 
			// ClearButton
			// 
			resources.ApplyResources( this.ClearButton, "ClearButton" );
			this.ClearButton.Name = "ClearButton";
			this.ClearButton.UseVisualStyleBackColor = true;
			this.ClearButton.Click += new System.EventHandler( this.button2_Click );
			// 
			// OkButton
			// 
			this.OkButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			resources.ApplyResources( this.OkButton, "OkButton" );
			this.OkButton.Name = "OkButton";
			this.OkButton.UseVisualStyleBackColor = true;
			// 
			// CanButton
			// 
			this.CanButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources( this.CanButton, "CanButton" );
			this.CanButton.Name = "CanButton";
			this.CanButton.UseVisualStyleBackColor = true;
			// 
			// SignalTimer
			// 
			this.SignalTimer.Enabled = true;
			this.SignalTimer.Interval = 500;
			this.SignalTimer.Tick += new System.EventHandler( this.SignalTimer_Tick );
			// 
			// QualityProgressBar
			// 
			resources.ApplyResources( this.QualityProgressBar, "QualityProgressBar" );
			this.QualityProgressBar.ImageTransparentColor = System.Drawing.Color.Empty;
			this.QualityProgressBar.Maximum = 100D;
			this.QualityProgressBar.Minimum = 0D;
			this.QualityProgressBar.Name = "QualityProgressBar";
			this.QualityProgressBar.ShowText = true;
			this.QualityProgressBar.SkinRegions = skinRegionCollection1;
			this.QualityProgressBar.StyleMode = default( DaldeRix.Skins.SkinProgressBarStyleMode );
			this.QualityProgressBar.TabStop = false;
			this.QualityProgressBar.Value = 0D;
			// 
			// LevelProgressBar
			// 
			resources.ApplyResources( this.LevelProgressBar, "LevelProgressBar" );
			this.LevelProgressBar.ImageTransparentColor = System.Drawing.Color.Empty;
			this.LevelProgressBar.Maximum = 100D;
			this.LevelProgressBar.Minimum = 0D;
			this.LevelProgressBar.Name = "LevelProgressBar";
			this.LevelProgressBar.ShowText = true;
			this.LevelProgressBar.SkinRegions = skinRegionCollection2;
			this.LevelProgressBar.StyleMode = default( DaldeRix.Skins.SkinProgressBarStyleMode );
			this.LevelProgressBar.TabStop = false;
			this.LevelProgressBar.Value = 0D;
			// 
			// ScanTransponderForm
			// 
			this.AcceptButton = this.OkButton;
			resources.ApplyResources( this, "$this" );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.CanButton;
			this.Controls.Add( this.CanButton );
			this.Controls.Add( this.OkButton );
			this.Controls.Add( this.ClearButton );
			this.Controls.Add( this.ScanButton );
			this.Controls.Add( this.LockButton );
			this.Controls.Add( this.listView );
			this.Controls.Add( this.label7 );
			this.Controls.Add( this.label6 );
			this.Controls.Add( this.QualityProgressBar );
			this.Controls.Add( this.groupBox1 );
			this.Controls.Add( this.LevelProgressBar );
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ScanTransponderForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Shown += new System.EventHandler( this.Ultraiso_Shown );
			this.groupBox1.ResumeLayout( false );
			this.groupBox1.PerformLayout( );
			this.ResumeLayout( false );
			this.PerformLayout( );
		}

		private DaldeRix.Skins.SkinProgressBar LevelProgressBar;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.ComboBox QamComboBox;
		private System.Windows.Forms.ComboBox SymbolRateComboBox;
		private System.Windows.Forms.ComboBox PolComboBox;
		private System.Windows.Forms.TextBox FreqTextBox;
		private System.Windows.Forms.ComboBox TransponderListComboBox;
		private System.Windows.Forms.ComboBox ScanPointsComboBox;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label3;
		private DaldeRix.Skins.SkinProgressBar QualityProgressBar;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.ListView listView;
		private System.Windows.Forms.ColumnHeader ProviderColumnHeader;
		private System.Windows.Forms.Button LockButton;
		private System.Windows.Forms.Button ScanButton;
		private System.Windows.Forms.Button ClearButton;
		private System.Windows.Forms.Button OkButton;
		private System.Windows.Forms.Button CanButton;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.ComboBox FECcomboBox;
		private System.Windows.Forms.CheckBox DvbS2checkBox;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Timer SignalTimer;
		public System.Windows.Forms.ColumnHeader NameColumnHeader;
		private System.Windows.Forms.Label UrlLabel;
		private System.Windows.Forms.TextBox UrlTextBox1;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.ComboBox RollOffComboBox1;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.ComboBox PilotComboBox1;
	}
}
