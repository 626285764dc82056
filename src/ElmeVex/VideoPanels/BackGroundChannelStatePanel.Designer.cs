namespace ElmeVex.VideoPanels
{
    partial class BackGroundChannelStatePanel
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            DaldeRix.Skins.SkinRegionCollection skinRegionCollection1 = new DaldeRix.Skins.SkinRegionCollection(1001, 85);
            DaldeRix.Skins.SkinRegionCollection skinRegionCollection2 = new DaldeRix.Skins.SkinRegionCollection(995, 28);
            DaldeRix.Skins.SkinRegionCollection skinRegionCollection3 = new DaldeRix.Skins.SkinRegionCollection(277, 28);
            DaldeRix.Skins.SkinRegionCollection skinRegionCollection4 = new DaldeRix.Skins.SkinRegionCollection(995, 25);
            DaldeRix.Skins.SkinRegionCollection skinRegionCollection5 = new DaldeRix.Skins.SkinRegionCollection(133, 25);
            DaldeRix.Skins.SkinRegionCollection skinRegionCollection6 = new DaldeRix.Skins.SkinRegionCollection(133, 25);
            this.skinPanel2 = new DaldeRix.Skins.SkinPanel();
            this.panel2 = new DaldeRix.Skins.SkinPanel();
            this.MainCaption = new DaldeRix.Skins.SkinLabel();
            this.panel3 = new DaldeRix.Skins.SkinPanel();
            this.CloseButton = new DaldeRix.Skins.SkinButton();
            this.PmsButton = new DaldeRix.Skins.SkinButton();
            this.StatusBar_EpgLine = new DaldeRix.Skins.SkinLabel();
            this.panel1 = new DaldeRix.Skins.SkinPanel();
            this.StatusBar_Stuff = new DaldeRix.Skins.SkinLabel();
            this.StatusBar_RecordFree = new DaldeRix.Skins.SkinLabel();
            this.StatusBar_RecordSize = new DaldeRix.Skins.SkinLabel();
            this.StatusBar_Quality = new DaldeRix.Skins.SkinProgressBar();
            this.StatusBar_NetworkTrafficStatistic = new DaldeRix.Skins.LoadingControl();
            this.StatusBar_Level = new DaldeRix.Skins.SkinProgressBar();
            this.StatusBar_ChannelCaption = new DaldeRix.Skins.SkinLabel();
            this.StatusBar_ChannelIcon = new DaldeRix.Skins.SkinLabel();
            this.StatusBar_ChannelStatus = new DaldeRix.Skins.SkinLabel();
            this.skinPanel2.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // skinPanel2
            // 
            this.skinPanel2.AutoScrollMargin = new System.Drawing.Size(0, 0);
            this.skinPanel2.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.skinPanel2.Controls.Add(this.panel2);
            this.skinPanel2.Controls.Add(this.StatusBar_EpgLine);
            this.skinPanel2.Controls.Add(this.panel1);
            this.skinPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.skinPanel2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.skinPanel2.Location = new System.Drawing.Point(3, 2);
            this.skinPanel2.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.skinPanel2.Name = "skinPanel2";
            this.skinPanel2.Padding = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.skinPanel2.Size = new System.Drawing.Size(1001, 85);
            this.skinPanel2.SkinRegions = skinRegionCollection1;
            this.skinPanel2.TabIndex = 0;
            this.skinPanel2.Click += new System.EventHandler(this.BackGroundChannelStatePanel_Click);
            // 
            // panel2
            // 
            this.panel2.AutoScrollMargin = new System.Drawing.Size(0, 0);
            this.panel2.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.panel2.Controls.Add(this.MainCaption);
            this.panel2.Controls.Add(this.panel3);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel2.Location = new System.Drawing.Point(3, 5);
            this.panel2.Margin = new System.Windows.Forms.Padding(4);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(995, 28);
            this.panel2.SkinRegions = skinRegionCollection2;
            this.panel2.TabIndex = 19;
            this.panel2.Click += new System.EventHandler(this.BackGroundChannelStatePanel_Click);
            // 
            // MainCaption
            // 
            this.MainCaption.AutoEllipsis = true;
            this.MainCaption.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.MainCaption.Dock = System.Windows.Forms.DockStyle.Fill;
            this.MainCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.MainCaption.ImageOpacity = 0;
            this.MainCaption.ImageStretch = default(DaldeRix.Skins.ImageStretchType);
            this.MainCaption.Location = new System.Drawing.Point(0, 0);
            this.MainCaption.Margin = new System.Windows.Forms.Padding(7, 6, 7, 6);
            this.MainCaption.Name = "MainCaption";
            this.MainCaption.Size = new System.Drawing.Size(718, 28);
            this.MainCaption.TabIndex = 0;
            this.MainCaption.Text = "Caption";
            this.MainCaption.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.MainCaption.Click += new System.EventHandler(this.BackGroundChannelStatePanel_Click);
            // 
            // panel3
            // 
            this.panel3.AutoScrollMargin = new System.Drawing.Size(0, 0);
            this.panel3.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.panel3.Controls.Add(this.CloseButton);
            this.panel3.Controls.Add(this.PmsButton);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel3.Location = new System.Drawing.Point(718, 0);
            this.panel3.Margin = new System.Windows.Forms.Padding(4);
            this.panel3.Name = "panel3";
            this.panel3.Padding = new System.Windows.Forms.Padding(4, 0, 0, 0);
            this.panel3.Size = new System.Drawing.Size(277, 28);
            this.panel3.SkinRegions = skinRegionCollection3;
            this.panel3.TabIndex = 0;
            this.panel3.Click += new System.EventHandler(this.PmsButton_Click);
            // 
            // CloseButton
            // 
            this.CloseButton.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.CloseButton.Location = new System.Drawing.Point(177, 2);
            this.CloseButton.Margin = new System.Windows.Forms.Padding(4);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Size = new System.Drawing.Size(100, 23);
            this.CloseButton.TabIndex = 1;
            this.CloseButton.Text = "Close";
            this.CloseButton.UseVisualStyleBackColor = true;
            this.CloseButton.Click += new System.EventHandler(this.CloseButton_Click);
            // 
            // PmsButton
            // 
            this.PmsButton.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.PmsButton.Location = new System.Drawing.Point(7, 2);
            this.PmsButton.Margin = new System.Windows.Forms.Padding(4);
            this.PmsButton.Name = "PmsButton";
            this.PmsButton.Size = new System.Drawing.Size(163, 23);
            this.PmsButton.TabIndex = 0;
            this.PmsButton.Text = "Prog Media Server";
            this.PmsButton.UseVisualStyleBackColor = true;
            this.PmsButton.Click += new System.EventHandler(this.PmsButton_Click);
            // 
            // StatusBar_EpgLine
            // 
            this.StatusBar_EpgLine.AutoEllipsis = true;
            this.StatusBar_EpgLine.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.StatusBar_EpgLine.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.StatusBar_EpgLine.ImageOpacity = 0;
            this.StatusBar_EpgLine.ImageStretch = default(DaldeRix.Skins.ImageStretchType);
            this.StatusBar_EpgLine.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.StatusBar_EpgLine.Location = new System.Drawing.Point(3, 33);
            this.StatusBar_EpgLine.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.StatusBar_EpgLine.Name = "StatusBar_EpgLine";
            this.StatusBar_EpgLine.Size = new System.Drawing.Size(995, 25);
            this.StatusBar_EpgLine.TabIndex = 0;
            this.StatusBar_EpgLine.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.StatusBar_EpgLine.Click += new System.EventHandler(this.BackGroundChannelStatePanel_Click);
            // 
            // panel1
            // 
            this.panel1.AutoScrollMargin = new System.Drawing.Size(0, 0);
            this.panel1.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.panel1.Controls.Add(this.StatusBar_Stuff);
            this.panel1.Controls.Add(this.StatusBar_RecordFree);
            this.panel1.Controls.Add(this.StatusBar_RecordSize);
            this.panel1.Controls.Add(this.StatusBar_Quality);
            this.panel1.Controls.Add(this.StatusBar_NetworkTrafficStatistic);
            this.panel1.Controls.Add(this.StatusBar_Level);
            this.panel1.Controls.Add(this.StatusBar_ChannelCaption);
            this.panel1.Controls.Add(this.StatusBar_ChannelIcon);
            this.panel1.Controls.Add(this.StatusBar_ChannelStatus);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(3, 58);
            this.panel1.Margin = new System.Windows.Forms.Padding(4);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(995, 25);
            this.panel1.SkinRegions = skinRegionCollection4;
            this.panel1.TabIndex = 18;
            this.panel1.Click += new System.EventHandler(this.BackGroundChannelStatePanel_Click);
            // 
            // StatusBar_Stuff
            // 
            this.StatusBar_Stuff.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.StatusBar_Stuff.Dock = System.Windows.Forms.DockStyle.Fill;
            this.StatusBar_Stuff.ImageOpacity = 0;
            this.StatusBar_Stuff.ImageStretch = default(DaldeRix.Skins.ImageStretchType);
            this.StatusBar_Stuff.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.StatusBar_Stuff.Location = new System.Drawing.Point(933, 0);
            this.StatusBar_Stuff.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.StatusBar_Stuff.Name = "StatusBar_Stuff";
            this.StatusBar_Stuff.Size = new System.Drawing.Size(62, 25);
            this.StatusBar_Stuff.TabIndex = 24;
            this.StatusBar_Stuff.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.StatusBar_Stuff.Click += new System.EventHandler(this.BackGroundChannelStatePanel_Click);
            // 
            // StatusBar_RecordFree
            // 
            this.StatusBar_RecordFree.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.StatusBar_RecordFree.Dock = System.Windows.Forms.DockStyle.Left;
            this.StatusBar_RecordFree.ImageOpacity = 0;
            this.StatusBar_RecordFree.ImageStretch = default(DaldeRix.Skins.ImageStretchType);
            this.StatusBar_RecordFree.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.StatusBar_RecordFree.Location = new System.Drawing.Point(773, 0);
            this.StatusBar_RecordFree.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.StatusBar_RecordFree.Name = "StatusBar_RecordFree";
            this.StatusBar_RecordFree.Size = new System.Drawing.Size(160, 25);
            this.StatusBar_RecordFree.TabIndex = 23;
            this.StatusBar_RecordFree.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.StatusBar_RecordFree.Click += new System.EventHandler(this.BackGroundChannelStatePanel_Click);
            // 
            // StatusBar_RecordSize
            // 
            this.StatusBar_RecordSize.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.StatusBar_RecordSize.Dock = System.Windows.Forms.DockStyle.Left;
            this.StatusBar_RecordSize.ImageOpacity = 0;
            this.StatusBar_RecordSize.ImageStretch = default(DaldeRix.Skins.ImageStretchType);
            this.StatusBar_RecordSize.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.StatusBar_RecordSize.Location = new System.Drawing.Point(613, 0);
            this.StatusBar_RecordSize.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.StatusBar_RecordSize.Name = "StatusBar_RecordSize";
            this.StatusBar_RecordSize.Size = new System.Drawing.Size(160, 25);
            this.StatusBar_RecordSize.TabIndex = 22;
            this.StatusBar_RecordSize.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.StatusBar_RecordSize.Click += new System.EventHandler(this.BackGroundChannelStatePanel_Click);
            // 
            // StatusBar_Quality
            // 
            this.StatusBar_Quality.AutoScrollMargin = new System.Drawing.Size(0, 0);
            this.StatusBar_Quality.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.StatusBar_Quality.Dock = System.Windows.Forms.DockStyle.Left;
            this.StatusBar_Quality.ImageTransparentColor = System.Drawing.Color.Empty;
            this.StatusBar_Quality.Location = new System.Drawing.Point(480, 0);
            this.StatusBar_Quality.Margin = new System.Windows.Forms.Padding(4);
            this.StatusBar_Quality.Maximum = 100;
            this.StatusBar_Quality.Minimum = 0;
            this.StatusBar_Quality.Name = "StatusBar_Quality";
            this.StatusBar_Quality.Padding = new System.Windows.Forms.Padding(4);
            this.StatusBar_Quality.ShowText = true;
            this.StatusBar_Quality.Size = new System.Drawing.Size(133, 25);
            this.StatusBar_Quality.SkinRegions = skinRegionCollection5;
            this.StatusBar_Quality.StyleMode = default(DaldeRix.Skins.SkinProgressBarStyleMode);
            this.StatusBar_Quality.TabIndex = 21;
            this.StatusBar_Quality.TabStop = false;
            this.StatusBar_Quality.Value = 0;
            this.StatusBar_Quality.Click += new System.EventHandler(this.BackGroundChannelStatePanel_Click);
            // 
            // StatusBar_NetworkTrafficStatistic
            // 
            this.StatusBar_NetworkTrafficStatistic.BackColor = System.Drawing.Color.White;
            this.StatusBar_NetworkTrafficStatistic.BadPointBorderColor = System.Drawing.Color.FromArgb(255, 192, 192);
            this.StatusBar_NetworkTrafficStatistic.BadPointColor = System.Drawing.Color.FromArgb(255, 128, 128);
            this.StatusBar_NetworkTrafficStatistic.BadPointValue = 1D;
            this.StatusBar_NetworkTrafficStatistic.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.StatusBar_NetworkTrafficStatistic.Dock = System.Windows.Forms.DockStyle.Left;
            this.StatusBar_NetworkTrafficStatistic.ForeColor = System.Drawing.SystemColors.ControlText;
            this.StatusBar_NetworkTrafficStatistic.GoodPointBorderColor = System.Drawing.Color.FromArgb(128, 255, 128);
            this.StatusBar_NetworkTrafficStatistic.GoodPointColor = System.Drawing.Color.FromArgb(192, 255, 192);
            this.StatusBar_NetworkTrafficStatistic.ImageOpacity = 0;
            this.StatusBar_NetworkTrafficStatistic.ImageStretch = default(DaldeRix.Skins.ImageStretchType);
            this.StatusBar_NetworkTrafficStatistic.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.StatusBar_NetworkTrafficStatistic.Location = new System.Drawing.Point(347, 0);
            this.StatusBar_NetworkTrafficStatistic.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.StatusBar_NetworkTrafficStatistic.Name = "StatusBar_NetworkTrafficStatistic";
            this.StatusBar_NetworkTrafficStatistic.Size = new System.Drawing.Size(133, 25);
            this.StatusBar_NetworkTrafficStatistic.TabIndex = 20;
            this.StatusBar_NetworkTrafficStatistic.Text = "100 kB/s";
            this.StatusBar_NetworkTrafficStatistic.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.StatusBar_NetworkTrafficStatistic.Visible = false;
            this.StatusBar_NetworkTrafficStatistic.Click += new System.EventHandler(this.BackGroundChannelStatePanel_Click);
            // 
            // StatusBar_Level
            // 
            this.StatusBar_Level.AutoScrollMargin = new System.Drawing.Size(0, 0);
            this.StatusBar_Level.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.StatusBar_Level.Dock = System.Windows.Forms.DockStyle.Left;
            this.StatusBar_Level.ImageTransparentColor = System.Drawing.Color.Empty;
            this.StatusBar_Level.Location = new System.Drawing.Point(214, 0);
            this.StatusBar_Level.Margin = new System.Windows.Forms.Padding(4);
            this.StatusBar_Level.Maximum = 100;
            this.StatusBar_Level.Minimum = 0;
            this.StatusBar_Level.Name = "StatusBar_Level";
            this.StatusBar_Level.Padding = new System.Windows.Forms.Padding(4);
            this.StatusBar_Level.ShowText = true;
            this.StatusBar_Level.Size = new System.Drawing.Size(133, 25);
            this.StatusBar_Level.SkinRegions = skinRegionCollection6;
            this.StatusBar_Level.StyleMode = default(DaldeRix.Skins.SkinProgressBarStyleMode);
            this.StatusBar_Level.TabIndex = 19;
            this.StatusBar_Level.TabStop = false;
            this.StatusBar_Level.Value = 0;
            this.StatusBar_Level.Click += new System.EventHandler(this.BackGroundChannelStatePanel_Click);
            // 
            // StatusBar_ChannelCaption
            // 
            this.StatusBar_ChannelCaption.AutoEllipsis = true;
            this.StatusBar_ChannelCaption.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.StatusBar_ChannelCaption.Dock = System.Windows.Forms.DockStyle.Left;
            this.StatusBar_ChannelCaption.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.StatusBar_ChannelCaption.ImageOpacity = 0;
            this.StatusBar_ChannelCaption.ImageStretch = default(DaldeRix.Skins.ImageStretchType);
            this.StatusBar_ChannelCaption.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.StatusBar_ChannelCaption.Location = new System.Drawing.Point(54, 0);
            this.StatusBar_ChannelCaption.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.StatusBar_ChannelCaption.Name = "StatusBar_ChannelCaption";
            this.StatusBar_ChannelCaption.Size = new System.Drawing.Size(160, 25);
            this.StatusBar_ChannelCaption.TabIndex = 0;
            this.StatusBar_ChannelCaption.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.StatusBar_ChannelCaption.Click += new System.EventHandler(this.BackGroundChannelStatePanel_Click);
            // 
            // StatusBar_ChannelIcon
            // 
            this.StatusBar_ChannelIcon.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.StatusBar_ChannelIcon.Dock = System.Windows.Forms.DockStyle.Left;
            this.StatusBar_ChannelIcon.ImageOpacity = 0;
            this.StatusBar_ChannelIcon.ImageStretch = default(DaldeRix.Skins.ImageStretchType);
            this.StatusBar_ChannelIcon.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.StatusBar_ChannelIcon.Location = new System.Drawing.Point(27, 0);
            this.StatusBar_ChannelIcon.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.StatusBar_ChannelIcon.Name = "StatusBar_ChannelIcon";
            this.StatusBar_ChannelIcon.Size = new System.Drawing.Size(27, 25);
            this.StatusBar_ChannelIcon.TabIndex = 17;
            this.StatusBar_ChannelIcon.Click += new System.EventHandler(this.BackGroundChannelStatePanel_Click);
            // 
            // StatusBar_ChannelStatus
            // 
            this.StatusBar_ChannelStatus.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.StatusBar_ChannelStatus.Dock = System.Windows.Forms.DockStyle.Left;
            this.StatusBar_ChannelStatus.ImageOpacity = 0;
            this.StatusBar_ChannelStatus.ImageStretch = default(DaldeRix.Skins.ImageStretchType);
            this.StatusBar_ChannelStatus.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.StatusBar_ChannelStatus.Location = new System.Drawing.Point(0, 0);
            this.StatusBar_ChannelStatus.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.StatusBar_ChannelStatus.Name = "StatusBar_ChannelStatus";
            this.StatusBar_ChannelStatus.Size = new System.Drawing.Size(27, 25);
            this.StatusBar_ChannelStatus.TabIndex = 16;
            this.StatusBar_ChannelStatus.Click += new System.EventHandler(this.BackGroundChannelStatePanel_Click);
            // 
            // BackGroundChannelStatePanel
            // 
            this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Controls.Add(this.skinPanel2);
            this.ForeColor = System.Drawing.SystemColors.ControlText;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "BackGroundChannelStatePanel";
            this.Padding = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.Size = new System.Drawing.Size(1007, 89);
            this.Load += new System.EventHandler(this.BackGroundChannelStatePanel_Load);
            this.Click += new System.EventHandler(this.BackGroundChannelStatePanel_Click);
            this.skinPanel2.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        internal DaldeRix.Skins.SkinPanel skinPanel2;
        internal DaldeRix.Skins.SkinLabel StatusBar_EpgLine;
        internal DaldeRix.Skins.SkinPanel panel2;
        internal DaldeRix.Skins.SkinPanel panel3;
        internal DaldeRix.Skins.SkinButton CloseButton;
        internal DaldeRix.Skins.SkinButton PmsButton;
        internal DaldeRix.Skins.SkinPanel panel1;
        private DaldeRix.Skins.SkinLabel StatusBar_Stuff;
        private DaldeRix.Skins.SkinLabel StatusBar_RecordFree;
        private DaldeRix.Skins.SkinLabel StatusBar_RecordSize;
        private DaldeRix.Skins.SkinProgressBar StatusBar_Quality;
        private DaldeRix.Skins.LoadingControl StatusBar_NetworkTrafficStatistic;
        private DaldeRix.Skins.SkinProgressBar StatusBar_Level;
        private DaldeRix.Skins.SkinLabel StatusBar_ChannelCaption;
        private DaldeRix.Skins.SkinLabel StatusBar_ChannelIcon;
        private DaldeRix.Skins.SkinLabel StatusBar_ChannelStatus;
        internal DaldeRix.Skins.SkinLabel MainCaption;
    }
}
