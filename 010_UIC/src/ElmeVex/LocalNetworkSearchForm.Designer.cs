namespace ElmeVex
{
    partial class LocalNetworkSearchForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.GroupBox ProgressGroupBox;
        private System.Windows.Forms.Label DlnaCaptionLabel;
        private System.Windows.Forms.ProgressBar DlnaProgressBar;
        private System.Windows.Forms.Label DlnaStatusLabel;
        private System.Windows.Forms.Label SmbCaptionLabel;
        private System.Windows.Forms.ProgressBar SmbProgressBar;
        private System.Windows.Forms.Label SmbStatusLabel;
        private System.Windows.Forms.Label ElapsedCaptionLabel;
        private System.Windows.Forms.Label ElapsedValueLabel;
        private System.Windows.Forms.Label LeftCaptionLabel;
        private System.Windows.Forms.Label LeftValueLabel;
        private System.Windows.Forms.GroupBox ResultsGroupBox;
        private System.Windows.Forms.ListView ResultsListView;
        private System.Windows.Forms.ColumnHeader ResourceColumnHeader;
        private System.Windows.Forms.ColumnHeader AddressColumnHeader;
        private System.Windows.Forms.ColumnHeader DetailsColumnHeader;
        private System.Windows.Forms.Button SearchButton;
        private System.Windows.Forms.Button CloseButton;
        private System.Windows.Forms.Timer UpdateTimer;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ProgressGroupBox = new System.Windows.Forms.GroupBox();
            this.DlnaCaptionLabel = new System.Windows.Forms.Label();
            this.DlnaProgressBar = new System.Windows.Forms.ProgressBar();
            this.DlnaStatusLabel = new System.Windows.Forms.Label();
            this.SmbCaptionLabel = new System.Windows.Forms.Label();
            this.SmbProgressBar = new System.Windows.Forms.ProgressBar();
            this.SmbStatusLabel = new System.Windows.Forms.Label();
            this.ElapsedCaptionLabel = new System.Windows.Forms.Label();
            this.ElapsedValueLabel = new System.Windows.Forms.Label();
            this.LeftCaptionLabel = new System.Windows.Forms.Label();
            this.LeftValueLabel = new System.Windows.Forms.Label();
            this.ResultsGroupBox = new System.Windows.Forms.GroupBox();
            this.ResultsListView = new System.Windows.Forms.ListView();
            this.ResourceColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.AddressColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.DetailsColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.SearchButton = new System.Windows.Forms.Button();
            this.CloseButton = new System.Windows.Forms.Button();
            this.UpdateTimer = new System.Windows.Forms.Timer(this.components);
            this.ProgressGroupBox.SuspendLayout();
            this.ResultsGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // ProgressGroupBox
            // 
            this.ProgressGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.ProgressGroupBox.Controls.Add(this.DlnaCaptionLabel);
            this.ProgressGroupBox.Controls.Add(this.DlnaProgressBar);
            this.ProgressGroupBox.Controls.Add(this.DlnaStatusLabel);
            this.ProgressGroupBox.Controls.Add(this.SmbCaptionLabel);
            this.ProgressGroupBox.Controls.Add(this.SmbProgressBar);
            this.ProgressGroupBox.Controls.Add(this.SmbStatusLabel);
            this.ProgressGroupBox.Controls.Add(this.ElapsedCaptionLabel);
            this.ProgressGroupBox.Controls.Add(this.ElapsedValueLabel);
            this.ProgressGroupBox.Controls.Add(this.LeftCaptionLabel);
            this.ProgressGroupBox.Controls.Add(this.LeftValueLabel);
            this.ProgressGroupBox.Location = new System.Drawing.Point(12, 12);
            this.ProgressGroupBox.Name = "ProgressGroupBox";
            this.ProgressGroupBox.Size = new System.Drawing.Size(280, 296);
            this.ProgressGroupBox.TabIndex = 0;
            this.ProgressGroupBox.TabStop = false;
            // 
            // DlnaCaptionLabel
            // 
            this.DlnaCaptionLabel.AutoSize = true;
            this.DlnaCaptionLabel.Location = new System.Drawing.Point(6, 25);
            this.DlnaCaptionLabel.Name = "DlnaCaptionLabel";
            this.DlnaCaptionLabel.Size = new System.Drawing.Size(119, 20);
            this.DlnaCaptionLabel.TabIndex = 3;
            this.DlnaCaptionLabel.Text = "DLNA / SAT>IP";
            // 
            // DlnaProgressBar
            // 
            this.DlnaProgressBar.Location = new System.Drawing.Point(6, 43);
            this.DlnaProgressBar.Name = "DlnaProgressBar";
            this.DlnaProgressBar.Size = new System.Drawing.Size(256, 12);
            this.DlnaProgressBar.TabIndex = 4;
            // 
            // DlnaStatusLabel
            // 
            this.DlnaStatusLabel.Location = new System.Drawing.Point(6, 59);
            this.DlnaStatusLabel.Name = "DlnaStatusLabel";
            this.DlnaStatusLabel.Size = new System.Drawing.Size(256, 30);
            this.DlnaStatusLabel.TabIndex = 5;
            this.DlnaStatusLabel.Text = "Waiting";
            // 
            // SmbCaptionLabel
            // 
            this.SmbCaptionLabel.AutoSize = true;
            this.SmbCaptionLabel.Location = new System.Drawing.Point(6, 101);
            this.SmbCaptionLabel.Name = "SmbCaptionLabel";
            this.SmbCaptionLabel.Size = new System.Drawing.Size(44, 20);
            this.SmbCaptionLabel.TabIndex = 6;
            this.SmbCaptionLabel.Text = "SMB";
            // 
            // SmbProgressBar
            // 
            this.SmbProgressBar.Location = new System.Drawing.Point(6, 119);
            this.SmbProgressBar.Name = "SmbProgressBar";
            this.SmbProgressBar.Size = new System.Drawing.Size(256, 12);
            this.SmbProgressBar.TabIndex = 7;
            // 
            // SmbStatusLabel
            // 
            this.SmbStatusLabel.Location = new System.Drawing.Point(6, 135);
            this.SmbStatusLabel.Name = "SmbStatusLabel";
            this.SmbStatusLabel.Size = new System.Drawing.Size(256, 42);
            this.SmbStatusLabel.TabIndex = 8;
            this.SmbStatusLabel.Text = "Waiting";
            // 
            // ElapsedCaptionLabel
            // 
            this.ElapsedCaptionLabel.Location = new System.Drawing.Point(6, 195);
            this.ElapsedCaptionLabel.Name = "ElapsedCaptionLabel";
            this.ElapsedCaptionLabel.Size = new System.Drawing.Size(90, 13);
            this.ElapsedCaptionLabel.TabIndex = 9;
            this.ElapsedCaptionLabel.Text = "Elapsed time :";
            this.ElapsedCaptionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ElapsedValueLabel
            // 
            this.ElapsedValueLabel.AutoSize = true;
            this.ElapsedValueLabel.Location = new System.Drawing.Point(102, 195);
            this.ElapsedValueLabel.Name = "ElapsedValueLabel";
            this.ElapsedValueLabel.Size = new System.Drawing.Size(49, 20);
            this.ElapsedValueLabel.TabIndex = 10;
            this.ElapsedValueLabel.Text = "00:00";
            // 
            // LeftCaptionLabel
            // 
            this.LeftCaptionLabel.Location = new System.Drawing.Point(6, 217);
            this.LeftCaptionLabel.Name = "LeftCaptionLabel";
            this.LeftCaptionLabel.Size = new System.Drawing.Size(90, 13);
            this.LeftCaptionLabel.TabIndex = 11;
            this.LeftCaptionLabel.Text = "Time left :";
            this.LeftCaptionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // LeftValueLabel
            // 
            this.LeftValueLabel.AutoSize = true;
            this.LeftValueLabel.Location = new System.Drawing.Point(102, 217);
            this.LeftValueLabel.Name = "LeftValueLabel";
            this.LeftValueLabel.Size = new System.Drawing.Size(49, 20);
            this.LeftValueLabel.TabIndex = 12;
            this.LeftValueLabel.Text = "00:00";
            // 
            // ResultsGroupBox
            // 
            this.ResultsGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ResultsGroupBox.Controls.Add(this.ResultsListView);
            this.ResultsGroupBox.Location = new System.Drawing.Point(304, 12);
            this.ResultsGroupBox.Name = "ResultsGroupBox";
            this.ResultsGroupBox.Size = new System.Drawing.Size(474, 297);
            this.ResultsGroupBox.TabIndex = 1;
            this.ResultsGroupBox.TabStop = false;
            // 
            // ResultsListView
            // 
            this.ResultsListView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ResultsListView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ResultsListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
											this.ResourceColumnHeader,
											this.AddressColumnHeader,
											this.DetailsColumnHeader});
            this.ResultsListView.FullRowSelect = true;
            this.ResultsListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.ResultsListView.HideSelection = false;
            this.ResultsListView.Location = new System.Drawing.Point(12, 25);
            this.ResultsListView.Name = "ResultsListView";
            this.ResultsListView.Size = new System.Drawing.Size(450, 254);
            this.ResultsListView.TabIndex = 1;
            this.ResultsListView.UseCompatibleStateImageBehavior = false;
            this.ResultsListView.View = System.Windows.Forms.View.Details;
            // 
            // ResourceColumnHeader
            // 
            this.ResourceColumnHeader.Text = "Resource";
            this.ResourceColumnHeader.Width = 150;
            // 
            // AddressColumnHeader
            // 
            this.AddressColumnHeader.Text = "Address";
            this.AddressColumnHeader.Width = 110;
            // 
            // DetailsColumnHeader
            // 
            this.DetailsColumnHeader.Text = "Details";
            this.DetailsColumnHeader.Width = 150;
            // 
            // SearchButton
            // 
            this.SearchButton.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.SearchButton.Location = new System.Drawing.Point(625, 315);
            this.SearchButton.Name = "SearchButton";
            this.SearchButton.Size = new System.Drawing.Size(87, 26);
            this.SearchButton.TabIndex = 2;
            this.SearchButton.Text = "Refresh";
            this.SearchButton.UseVisualStyleBackColor = true;
            this.SearchButton.Click += new System.EventHandler(this.SearchButton_Click);
            // 
            // CloseButton
            // 
            this.CloseButton.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.CloseButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CloseButton.Location = new System.Drawing.Point(718, 315);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Size = new System.Drawing.Size(60, 26);
            this.CloseButton.TabIndex = 4;
            this.CloseButton.Text = "Close";
            this.CloseButton.UseVisualStyleBackColor = true;
            this.CloseButton.Click += new System.EventHandler(this.CloseButton_Click);
            // 
            // UpdateTimer
            // 
            this.UpdateTimer.Interval = 250;
            this.UpdateTimer.Tick += new System.EventHandler(this.UpdateTimer_Tick);
            // 
            // LocalNetworkSearchForm
            // 
            this.CancelButton = this.CloseButton;
            this.ClientSize = new System.Drawing.Size(790, 349);
            this.Controls.Add(this.CloseButton);
            this.Controls.Add(this.SearchButton);
            this.Controls.Add(this.ResultsGroupBox);
            this.Controls.Add(this.ProgressGroupBox);
            this.Margin = new System.Windows.Forms.Padding(7, 7, 7, 7);
            this.MaximizeBox = false;
            this.Name = "LocalNetworkSearchForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Network resources search";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.NetworkResourcesForm_FormClosed);
            this.Load += new System.EventHandler(this.NetworkResourcesForm_Load);
            this.Shown += new System.EventHandler(this.NetworkResourcesForm_Shown);
            this.ProgressGroupBox.ResumeLayout(false);
            this.ProgressGroupBox.PerformLayout();
            this.ResultsGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
