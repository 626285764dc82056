namespace ElmeVex
{
    partial class BackGroundChannelStatePanel
    {
        /// <summary> 
        /// Требуется переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором компонентов

        /// <summary> 
        /// Требуемый метод для поддержки конструктора — не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BackGroundChannelStatePanel));
            DaldeRix.Skins.SkinRegionCollection skinRegionCollection1 = new DaldeRix.Skins.SkinRegionCollection(1005, 75);
            DaldeRix.Skins.SkinRegionCollection skinRegionCollection2 = new DaldeRix.Skins.SkinRegionCollection(999, 28);
            DaldeRix.Skins.SkinRegionCollection skinRegionCollection3 = new DaldeRix.Skins.SkinRegionCollection(277, 28);
            DaldeRix.Skins.SkinRegionCollection skinRegionCollection4 = new DaldeRix.Skins.SkinRegionCollection(999, 25);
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
            resources.ApplyResources(this.skinPanel2, "skinPanel2");
            this.skinPanel2.Controls.Add(this.panel2);
            this.skinPanel2.Controls.Add(this.StatusBar_EpgLine);
            this.skinPanel2.Controls.Add(this.panel1);
            this.skinPanel2.Name = "skinPanel2";
            this.skinPanel2.SkinRegions = skinRegionCollection1;
            this.skinPanel2.Click += new System.EventHandler(this.BackGroundChannelStatePanel_Click);
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Controls.Add(this.MainCaption);
            this.panel2.Controls.Add(this.panel3);
            this.panel2.Name = "panel2";
            this.panel2.SkinRegions = skinRegionCollection2;
            this.panel2.Click += new System.EventHandler(this.BackGroundChannelStatePanel_Click);
            // 
            // MainCaption
            // 
            this.MainCaption.AutoEllipsis = true;
            this.MainCaption.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.MainCaption, "MainCaption");
            this.MainCaption.ImageOpacity = 0;
            this.MainCaption.ImageStretch = DaldeRix.Skins.ImageStretchType.ZoomTest;
            this.MainCaption.Name = "MainCaption";
            this.MainCaption.Click += new System.EventHandler(this.BackGroundChannelStatePanel_Click);
            // 
            // panel3
            // 
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Controls.Add(this.CloseButton);
            this.panel3.Controls.Add(this.PmsButton);
            this.panel3.Name = "panel3";
            this.panel3.SkinRegions = skinRegionCollection3;
            this.panel3.Click += new System.EventHandler(this.PmsButton_Click);
            // 
            // CloseButton
            // 
            resources.ApplyResources(this.CloseButton, "CloseButton");
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.UseVisualStyleBackColor = true;
            this.CloseButton.Click += new System.EventHandler(this.CloseButton_Click);
            // 
            // PmsButton
            // 
            resources.ApplyResources(this.PmsButton, "PmsButton");
            this.PmsButton.Name = "PmsButton";
            this.PmsButton.UseVisualStyleBackColor = true;
            this.PmsButton.Click += new System.EventHandler(this.PmsButton_Click);
            // 
            // StatusBar_EpgLine
            // 
            this.StatusBar_EpgLine.AutoEllipsis = true;
            this.StatusBar_EpgLine.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.StatusBar_EpgLine, "StatusBar_EpgLine");
            this.StatusBar_EpgLine.ImageOpacity = 0;
            this.StatusBar_EpgLine.ImageStretch = DaldeRix.Skins.ImageStretchType.ZoomTest;
            this.StatusBar_EpgLine.Name = "StatusBar_EpgLine";
            this.StatusBar_EpgLine.Click += new System.EventHandler(this.BackGroundChannelStatePanel_Click);
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.StatusBar_Stuff);
            this.panel1.Controls.Add(this.StatusBar_RecordFree);
            this.panel1.Controls.Add(this.StatusBar_RecordSize);
            this.panel1.Controls.Add(this.StatusBar_Quality);
            this.panel1.Controls.Add(this.StatusBar_NetworkTrafficStatistic);
            this.panel1.Controls.Add(this.StatusBar_Level);
            this.panel1.Controls.Add(this.StatusBar_ChannelCaption);
            this.panel1.Controls.Add(this.StatusBar_ChannelIcon);
            this.panel1.Controls.Add(this.StatusBar_ChannelStatus);
            this.panel1.Name = "panel1";
            this.panel1.SkinRegions = skinRegionCollection4;
            this.panel1.Click += new System.EventHandler(this.BackGroundChannelStatePanel_Click);
            // 
            // StatusBar_Stuff
            // 
            this.StatusBar_Stuff.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.StatusBar_Stuff, "StatusBar_Stuff");
            this.StatusBar_Stuff.ImageOpacity = 0;
            this.StatusBar_Stuff.ImageStretch = DaldeRix.Skins.ImageStretchType.ZoomTest;
            this.StatusBar_Stuff.Name = "StatusBar_Stuff";
            this.StatusBar_Stuff.Click += new System.EventHandler(this.BackGroundChannelStatePanel_Click);
            // 
            // StatusBar_RecordFree
            // 
            this.StatusBar_RecordFree.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.StatusBar_RecordFree, "StatusBar_RecordFree");
            this.StatusBar_RecordFree.ImageOpacity = 0;
            this.StatusBar_RecordFree.ImageStretch = DaldeRix.Skins.ImageStretchType.ZoomTest;
            this.StatusBar_RecordFree.Name = "StatusBar_RecordFree";
            this.StatusBar_RecordFree.Click += new System.EventHandler(this.BackGroundChannelStatePanel_Click);
            // 
            // StatusBar_RecordSize
            // 
            this.StatusBar_RecordSize.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.StatusBar_RecordSize, "StatusBar_RecordSize");
            this.StatusBar_RecordSize.ImageOpacity = 0;
            this.StatusBar_RecordSize.ImageStretch = DaldeRix.Skins.ImageStretchType.ZoomTest;
            this.StatusBar_RecordSize.Name = "StatusBar_RecordSize";
            this.StatusBar_RecordSize.Click += new System.EventHandler(this.BackGroundChannelStatePanel_Click);
            // 
            // StatusBar_Quality
            // 
            resources.ApplyResources(this.StatusBar_Quality, "StatusBar_Quality");
            this.StatusBar_Quality.ImageTransparentColor = System.Drawing.Color.Empty;
            this.StatusBar_Quality.Maximum = 100D;
            this.StatusBar_Quality.Minimum = 0D;
            this.StatusBar_Quality.Name = "StatusBar_Quality";
            this.StatusBar_Quality.ShowText = true;
            this.StatusBar_Quality.SkinRegions = skinRegionCollection5;
            this.StatusBar_Quality.StyleMode = DaldeRix.Skins.SkinProgressBarStyleMode.Continuity;
            this.StatusBar_Quality.TabStop = false;
            this.StatusBar_Quality.Value = 0D;
            this.StatusBar_Quality.Click += new System.EventHandler(this.BackGroundChannelStatePanel_Click);
            // 
            // StatusBar_NetworkTrafficStatistic
            // 
            this.StatusBar_NetworkTrafficStatistic.BackColor = System.Drawing.Color.White;
            this.StatusBar_NetworkTrafficStatistic.BadPointBorderColor = System.Drawing.Color.FromArgb(255,192,192);
            this.StatusBar_NetworkTrafficStatistic.BadPointColor = System.Drawing.Color.FromArgb(255,128,128);
            this.StatusBar_NetworkTrafficStatistic.BadPointValue = 1D;
            this.StatusBar_NetworkTrafficStatistic.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.StatusBar_NetworkTrafficStatistic, "StatusBar_NetworkTrafficStatistic");
            this.StatusBar_NetworkTrafficStatistic.ForeColor = System.Drawing.SystemColors.ControlText;
            this.StatusBar_NetworkTrafficStatistic.GoodPointBorderColor = System.Drawing.Color.FromArgb(128,255,128);
            this.StatusBar_NetworkTrafficStatistic.GoodPointColor = System.Drawing.Color.FromArgb(192,255,192);
            this.StatusBar_NetworkTrafficStatistic.ImageOpacity = 0;
            this.StatusBar_NetworkTrafficStatistic.ImageStretch = DaldeRix.Skins.ImageStretchType.ZoomTest;
            this.StatusBar_NetworkTrafficStatistic.Name = "StatusBar_NetworkTrafficStatistic";
            this.StatusBar_NetworkTrafficStatistic.Click += new System.EventHandler(this.BackGroundChannelStatePanel_Click);
            // 
            // StatusBar_Level
            // 
            resources.ApplyResources(this.StatusBar_Level, "StatusBar_Level");
            this.StatusBar_Level.ImageTransparentColor = System.Drawing.Color.Empty;
            this.StatusBar_Level.Maximum = 100D;
            this.StatusBar_Level.Minimum = 0D;
            this.StatusBar_Level.Name = "StatusBar_Level";
            this.StatusBar_Level.ShowText = true;
            this.StatusBar_Level.SkinRegions = skinRegionCollection6;
            this.StatusBar_Level.StyleMode = DaldeRix.Skins.SkinProgressBarStyleMode.Continuity;
            this.StatusBar_Level.TabStop = false;
            this.StatusBar_Level.Value = 0D;
            this.StatusBar_Level.Click += new System.EventHandler(this.BackGroundChannelStatePanel_Click);
            // 
            // StatusBar_ChannelCaption
            // 
            this.StatusBar_ChannelCaption.AutoEllipsis = true;
            this.StatusBar_ChannelCaption.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.StatusBar_ChannelCaption, "StatusBar_ChannelCaption");
            this.StatusBar_ChannelCaption.ImageOpacity = 0;
            this.StatusBar_ChannelCaption.ImageStretch = DaldeRix.Skins.ImageStretchType.ZoomTest;
            this.StatusBar_ChannelCaption.Name = "StatusBar_ChannelCaption";
            this.StatusBar_ChannelCaption.Click += new System.EventHandler(this.BackGroundChannelStatePanel_Click);
            // 
            // StatusBar_ChannelIcon
            // 
            this.StatusBar_ChannelIcon.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.StatusBar_ChannelIcon, "StatusBar_ChannelIcon");
            this.StatusBar_ChannelIcon.ImageOpacity = 0;
            this.StatusBar_ChannelIcon.ImageStretch = DaldeRix.Skins.ImageStretchType.ZoomTest;
            this.StatusBar_ChannelIcon.Name = "StatusBar_ChannelIcon";
            this.StatusBar_ChannelIcon.Click += new System.EventHandler(this.BackGroundChannelStatePanel_Click);
            // 
            // StatusBar_ChannelStatus
            // 
            this.StatusBar_ChannelStatus.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.StatusBar_ChannelStatus, "StatusBar_ChannelStatus");
            this.StatusBar_ChannelStatus.ImageOpacity = 0;
            this.StatusBar_ChannelStatus.ImageStretch = DaldeRix.Skins.ImageStretchType.ZoomTest;
            this.StatusBar_ChannelStatus.Name = "StatusBar_ChannelStatus";
            this.StatusBar_ChannelStatus.Click += new System.EventHandler(this.BackGroundChannelStatePanel_Click);
            // 
            // BackGroundChannelStatePanel
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Controls.Add(this.skinPanel2);
            this.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this, "$this");
            this.Name = "BackGroundChannelStatePanel";
            this.Load += new System.EventHandler(this.BackGroundChannelStatePanel_Load);
            this.Click += new System.EventHandler(this.BackGroundChannelStatePanel_Click);
            this.skinPanel2.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private DaldeRix.Skins.SkinPanel skinPanel2;
        private DaldeRix.Skins.SkinLabel StatusBar_EpgLine;
        private DaldeRix.Skins.SkinPanel panel2;
        private DaldeRix.Skins.SkinPanel panel3;
        private DaldeRix.Skins.SkinButton CloseButton;
        private DaldeRix.Skins.SkinButton PmsButton;
        private DaldeRix.Skins.SkinPanel panel1;
        private DaldeRix.Skins.SkinLabel StatusBar_Stuff;
        private DaldeRix.Skins.SkinLabel StatusBar_RecordFree;
        private DaldeRix.Skins.SkinLabel StatusBar_RecordSize;
        private DaldeRix.Skins.SkinProgressBar StatusBar_Quality;
        private DaldeRix.Skins.LoadingControl StatusBar_NetworkTrafficStatistic;
        private DaldeRix.Skins.SkinProgressBar StatusBar_Level;
        private DaldeRix.Skins.SkinLabel StatusBar_ChannelCaption;
        private DaldeRix.Skins.SkinLabel StatusBar_ChannelIcon;
        private DaldeRix.Skins.SkinLabel StatusBar_ChannelStatus;
        private DaldeRix.Skins.SkinLabel MainCaption;
    }
}
