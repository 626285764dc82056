namespace ElmeVex.CD
{
  partial class InputTrafficInfoForm
  {
    private System.ComponentModel.IContainer components;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InputTrafficInfoForm));
      this.tabControl1 = new System.Windows.Forms.TabControl();
      this.TrafficTabPage1 = new System.Windows.Forms.TabPage();
      this.TotalgroupBox1 = new System.Windows.Forms.GroupBox();
      this.label13 = new System.Windows.Forms.Label();
      this.TranspondereSpeedTextBox2 = new System.Windows.Forms.TextBox();
      this.label14 = new System.Windows.Forms.Label();
      this.label11 = new System.Windows.Forms.Label();
      this.TransponderTrafficTextBox1 = new System.Windows.Forms.TextBox();
      this.label12 = new System.Windows.Forms.Label();
      this.ChannelGroupBox1 = new System.Windows.Forms.GroupBox();
      this.label9 = new System.Windows.Forms.Label();
      this.ChannelLostTextBox4 = new System.Windows.Forms.TextBox();
      this.label10 = new System.Windows.Forms.Label();
      this.ChannelTrafficTextBox5 = new System.Windows.Forms.TextBox();
      this.label8 = new System.Windows.Forms.Label();
      this.AudioSpeedTextBox3 = new System.Windows.Forms.TextBox();
      this.label7 = new System.Windows.Forms.Label();
      this.VideoSpeedtextBox2 = new System.Windows.Forms.TextBox();
      this.label6 = new System.Windows.Forms.Label();
      this.ChannelSpeedTextBox1 = new System.Windows.Forms.TextBox();
      this.label5 = new System.Windows.Forms.Label();
      this.label1 = new System.Windows.Forms.Label();
      this.label4 = new System.Windows.Forms.Label();
      this.label2 = new System.Windows.Forms.Label();
      this.label3 = new System.Windows.Forms.Label();
      this.FilterManagerTabPage2 = new System.Windows.Forms.TabPage();
      this.FilterManagerTreeView1 = new System.Windows.Forms.TreeView();
      this.FilterMangerImageList1 = new System.Windows.Forms.ImageList(this.components);
      this.PidsTabPage1 = new System.Windows.Forms.TabPage();
      this.PidslistView1 = new System.Windows.Forms.ListView();
      this.PidColumnHeader = new System.Windows.Forms.ColumnHeader();
      this.TrafficColumnHeader1 = new System.Windows.Forms.ColumnHeader();
      this.SpeedcolumnHeader3 = new System.Windows.Forms.ColumnHeader();
      this.InfoColumnHeader1 = new System.Windows.Forms.ColumnHeader();
      this.panel1 = new System.Windows.Forms.Panel();
      this.panel2 = new System.Windows.Forms.Panel();
      this.OKbutton1 = new System.Windows.Forms.Button();
      this.timer1 = new System.Windows.Forms.Timer(this.components);
      this.tabControl1.SuspendLayout();
      this.TrafficTabPage1.SuspendLayout();
      this.TotalgroupBox1.SuspendLayout();
      this.ChannelGroupBox1.SuspendLayout();
      this.FilterManagerTabPage2.SuspendLayout();
      this.PidsTabPage1.SuspendLayout();
      this.panel1.SuspendLayout();
      this.panel2.SuspendLayout();
      this.SuspendLayout();
      // 
      // tabControl1
      // 
      this.tabControl1.Controls.Add(this.TrafficTabPage1);
      this.tabControl1.Controls.Add(this.FilterManagerTabPage2);
      this.tabControl1.Controls.Add(this.PidsTabPage1);
      resources.ApplyResources(this.tabControl1, "tabControl1");
      this.tabControl1.Name = "tabControl1";
      this.tabControl1.SelectedIndex = 0;
      // 
      // TrafficTabPage1
      // 
      this.TrafficTabPage1.Controls.Add(this.TotalgroupBox1);
      this.TrafficTabPage1.Controls.Add(this.ChannelGroupBox1);
      resources.ApplyResources(this.TrafficTabPage1, "TrafficTabPage1");
      this.TrafficTabPage1.Name = "TrafficTabPage1";
      this.TrafficTabPage1.UseVisualStyleBackColor = true;
      // 
      // TotalgroupBox1
      // 
      this.TotalgroupBox1.Controls.Add(this.label13);
      this.TotalgroupBox1.Controls.Add(this.TranspondereSpeedTextBox2);
      this.TotalgroupBox1.Controls.Add(this.label14);
      this.TotalgroupBox1.Controls.Add(this.label11);
      this.TotalgroupBox1.Controls.Add(this.TransponderTrafficTextBox1);
      this.TotalgroupBox1.Controls.Add(this.label12);
      resources.ApplyResources(this.TotalgroupBox1, "TotalgroupBox1");
      this.TotalgroupBox1.Name = "TotalgroupBox1";
      this.TotalgroupBox1.TabStop = false;
      // 
      // label13
      // 
      resources.ApplyResources(this.label13, "label13");
      this.label13.Name = "label13";
      // 
      // TranspondereSpeedTextBox2
      // 
      resources.ApplyResources(this.TranspondereSpeedTextBox2, "TranspondereSpeedTextBox2");
      this.TranspondereSpeedTextBox2.Name = "TranspondereSpeedTextBox2";
      this.TranspondereSpeedTextBox2.ReadOnly = true;
      // 
      // label14
      // 
      resources.ApplyResources(this.label14, "label14");
      this.label14.Name = "label14";
      // 
      // label11
      // 
      resources.ApplyResources(this.label11, "label11");
      this.label11.Name = "label11";
      // 
      // TransponderTrafficTextBox1
      // 
      resources.ApplyResources(this.TransponderTrafficTextBox1, "TransponderTrafficTextBox1");
      this.TransponderTrafficTextBox1.Name = "TransponderTrafficTextBox1";
      this.TransponderTrafficTextBox1.ReadOnly = true;
      // 
      // label12
      // 
      resources.ApplyResources(this.label12, "label12");
      this.label12.Name = "label12";
      // 
      // ChannelGroupBox1
      // 
      this.ChannelGroupBox1.Controls.Add(this.label9);
      this.ChannelGroupBox1.Controls.Add(this.ChannelLostTextBox4);
      this.ChannelGroupBox1.Controls.Add(this.label10);
      this.ChannelGroupBox1.Controls.Add(this.ChannelTrafficTextBox5);
      this.ChannelGroupBox1.Controls.Add(this.label8);
      this.ChannelGroupBox1.Controls.Add(this.AudioSpeedTextBox3);
      this.ChannelGroupBox1.Controls.Add(this.label7);
      this.ChannelGroupBox1.Controls.Add(this.VideoSpeedtextBox2);
      this.ChannelGroupBox1.Controls.Add(this.label6);
      this.ChannelGroupBox1.Controls.Add(this.ChannelSpeedTextBox1);
      this.ChannelGroupBox1.Controls.Add(this.label5);
      this.ChannelGroupBox1.Controls.Add(this.label1);
      this.ChannelGroupBox1.Controls.Add(this.label4);
      this.ChannelGroupBox1.Controls.Add(this.label2);
      this.ChannelGroupBox1.Controls.Add(this.label3);
      resources.ApplyResources(this.ChannelGroupBox1, "ChannelGroupBox1");
      this.ChannelGroupBox1.Name = "ChannelGroupBox1";
      this.ChannelGroupBox1.TabStop = false;
      // 
      // label9
      // 
      resources.ApplyResources(this.label9, "label9");
      this.label9.Name = "label9";
      // 
      // ChannelLostTextBox4
      // 
      resources.ApplyResources(this.ChannelLostTextBox4, "ChannelLostTextBox4");
      this.ChannelLostTextBox4.Name = "ChannelLostTextBox4";
      this.ChannelLostTextBox4.ReadOnly = true;
      // 
      // label10
      // 
      resources.ApplyResources(this.label10, "label10");
      this.label10.Name = "label10";
      // 
      // ChannelTrafficTextBox5
      // 
      resources.ApplyResources(this.ChannelTrafficTextBox5, "ChannelTrafficTextBox5");
      this.ChannelTrafficTextBox5.Name = "ChannelTrafficTextBox5";
      this.ChannelTrafficTextBox5.ReadOnly = true;
      // 
      // label8
      // 
      resources.ApplyResources(this.label8, "label8");
      this.label8.Name = "label8";
      // 
      // AudioSpeedTextBox3
      // 
      resources.ApplyResources(this.AudioSpeedTextBox3, "AudioSpeedTextBox3");
      this.AudioSpeedTextBox3.Name = "AudioSpeedTextBox3";
      this.AudioSpeedTextBox3.ReadOnly = true;
      // 
      // label7
      // 
      resources.ApplyResources(this.label7, "label7");
      this.label7.Name = "label7";
      // 
      // VideoSpeedtextBox2
      // 
      resources.ApplyResources(this.VideoSpeedtextBox2, "VideoSpeedtextBox2");
      this.VideoSpeedtextBox2.Name = "VideoSpeedtextBox2";
      this.VideoSpeedtextBox2.ReadOnly = true;
      // 
      // label6
      // 
      resources.ApplyResources(this.label6, "label6");
      this.label6.Name = "label6";
      // 
      // ChannelSpeedTextBox1
      // 
      resources.ApplyResources(this.ChannelSpeedTextBox1, "ChannelSpeedTextBox1");
      this.ChannelSpeedTextBox1.Name = "ChannelSpeedTextBox1";
      this.ChannelSpeedTextBox1.ReadOnly = true;
      // 
      // label5
      // 
      resources.ApplyResources(this.label5, "label5");
      this.label5.Name = "label5";
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      // 
      // label4
      // 
      resources.ApplyResources(this.label4, "label4");
      this.label4.Name = "label4";
      // 
      // label2
      // 
      resources.ApplyResources(this.label2, "label2");
      this.label2.Name = "label2";
      // 
      // label3
      // 
      resources.ApplyResources(this.label3, "label3");
      this.label3.Name = "label3";
      // 
      // FilterManagerTabPage2
      // 
      this.FilterManagerTabPage2.Controls.Add(this.FilterManagerTreeView1);
      resources.ApplyResources(this.FilterManagerTabPage2, "FilterManagerTabPage2");
      this.FilterManagerTabPage2.Name = "FilterManagerTabPage2";
      this.FilterManagerTabPage2.UseVisualStyleBackColor = true;
      // 
      // FilterManagerTreeView1
      // 
      resources.ApplyResources(this.FilterManagerTreeView1, "FilterManagerTreeView1");
      this.FilterManagerTreeView1.FullRowSelect = true;
      this.FilterManagerTreeView1.ImageList = this.FilterMangerImageList1;
      this.FilterManagerTreeView1.Name = "FilterManagerTreeView1";
      this.FilterManagerTreeView1.ShowPlusMinus = false;
      this.FilterManagerTreeView1.ShowRootLines = false;
      this.FilterManagerTreeView1.StateImageList = this.FilterMangerImageList1;
      // 
      // FilterMangerImageList1
      // 
      this.FilterMangerImageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("FilterMangerImageList1.ImageStream")));
      this.FilterMangerImageList1.TransparentColor = System.Drawing.Color.Transparent;
      this.FilterMangerImageList1.Images.SetKeyName(0, "dbg_closed.bmp");
      this.FilterMangerImageList1.Images.SetKeyName(1, "dbg_open.bmp");
      this.FilterMangerImageList1.Images.SetKeyName(2, "dbg_open_crypt.bmp");
      this.FilterMangerImageList1.Images.SetKeyName(3, "dbg_stream.bmp");
      // 
      // PidsTabPage1
      // 
      this.PidsTabPage1.Controls.Add(this.PidslistView1);
      resources.ApplyResources(this.PidsTabPage1, "PidsTabPage1");
      this.PidsTabPage1.Name = "PidsTabPage1";
      this.PidsTabPage1.UseVisualStyleBackColor = true;
      // 
      // PidslistView1
      // 
      this.PidslistView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.PidColumnHeader,
            this.TrafficColumnHeader1,
            this.SpeedcolumnHeader3,
            this.InfoColumnHeader1});
      resources.ApplyResources(this.PidslistView1, "PidslistView1");
      this.PidslistView1.FullRowSelect = true;
      this.PidslistView1.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
      this.PidslistView1.MultiSelect = false;
      this.PidslistView1.Name = "PidslistView1";
      this.PidslistView1.SmallImageList = this.FilterMangerImageList1;
      this.PidslistView1.UseCompatibleStateImageBehavior = false;
      this.PidslistView1.View = System.Windows.Forms.View.Details;
      this.PidslistView1.VirtualMode = true;
      this.PidslistView1.RetrieveVirtualItem += new System.Windows.Forms.RetrieveVirtualItemEventHandler(this.PidslistView1_RetrieveVirtualItem);
      // 
      // PidColumnHeader
      // 
      resources.ApplyResources(this.PidColumnHeader, "PidColumnHeader");
      // 
      // TrafficColumnHeader1
      // 
      resources.ApplyResources(this.TrafficColumnHeader1, "TrafficColumnHeader1");
      // 
      // SpeedcolumnHeader3
      // 
      resources.ApplyResources(this.SpeedcolumnHeader3, "SpeedcolumnHeader3");
      // 
      // InfoColumnHeader1
      // 
      resources.ApplyResources(this.InfoColumnHeader1, "InfoColumnHeader1");
      // 
      // panel1
      // 
      this.panel1.Controls.Add(this.panel2);
      resources.ApplyResources(this.panel1, "panel1");
      this.panel1.Name = "panel1";
      // 
      // panel2
      // 
      this.panel2.Controls.Add(this.OKbutton1);
      resources.ApplyResources(this.panel2, "panel2");
      this.panel2.Name = "panel2";
      // 
      // OKbutton1
      // 
      this.OKbutton1.DialogResult = System.Windows.Forms.DialogResult.OK;
      resources.ApplyResources(this.OKbutton1, "OKbutton1");
      this.OKbutton1.Name = "OKbutton1";
      this.OKbutton1.UseVisualStyleBackColor = true;
      this.OKbutton1.Click += new System.EventHandler(this.OKbutton1_Click);
      // 
      // timer1
      // 
      this.timer1.Interval = 1000;
      this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
      // 
      // InputTrafficInfoForm
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.tabControl1);
      this.Controls.Add(this.panel1);
      this.MinimizeBox = false;
      this.Name = "InputTrafficInfoForm";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.Shown += new System.EventHandler(this.InputTrafficInfoForm_Shown);
      this.tabControl1.ResumeLayout(false);
      this.TrafficTabPage1.ResumeLayout(false);
      this.TotalgroupBox1.ResumeLayout(false);
      this.TotalgroupBox1.PerformLayout();
      this.ChannelGroupBox1.ResumeLayout(false);
      this.ChannelGroupBox1.PerformLayout();
      this.FilterManagerTabPage2.ResumeLayout(false);
      this.PidsTabPage1.ResumeLayout(false);
      this.panel1.ResumeLayout(false);
      this.panel2.ResumeLayout(false);
      this.ResumeLayout(false);

    }

    #endregion

    private System.Windows.Forms.TabControl tabControl1;
    private System.Windows.Forms.TabPage FilterManagerTabPage2;
    private System.Windows.Forms.TabPage TrafficTabPage1;
    private System.Windows.Forms.Panel panel1;
    private System.Windows.Forms.Button OKbutton1;
    private System.Windows.Forms.TreeView FilterManagerTreeView1;
    private System.Windows.Forms.TabPage PidsTabPage1;
    private System.Windows.Forms.ListView PidslistView1;
    private System.Windows.Forms.ColumnHeader PidColumnHeader;
    private System.Windows.Forms.ColumnHeader TrafficColumnHeader1;
    private System.Windows.Forms.ColumnHeader SpeedcolumnHeader3;
    private System.Windows.Forms.ColumnHeader InfoColumnHeader1;
    private System.Windows.Forms.Timer timer1;
    private System.Windows.Forms.ImageList FilterMangerImageList1;
    private System.Windows.Forms.Label label5;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.GroupBox ChannelGroupBox1;
    private System.Windows.Forms.TextBox ChannelSpeedTextBox1;
    private System.Windows.Forms.Label label9;
    private System.Windows.Forms.TextBox ChannelLostTextBox4;
    private System.Windows.Forms.Label label10;
    private System.Windows.Forms.TextBox ChannelTrafficTextBox5;
    private System.Windows.Forms.Label label8;
    private System.Windows.Forms.TextBox AudioSpeedTextBox3;
    private System.Windows.Forms.Label label7;
    private System.Windows.Forms.TextBox VideoSpeedtextBox2;
    private System.Windows.Forms.Label label6;
    private System.Windows.Forms.GroupBox TotalgroupBox1;
    private System.Windows.Forms.Label label13;
    private System.Windows.Forms.TextBox TranspondereSpeedTextBox2;
    private System.Windows.Forms.Label label14;
    private System.Windows.Forms.Label label11;
    private System.Windows.Forms.TextBox TransponderTrafficTextBox1;
    private System.Windows.Forms.Label label12;
    private System.Windows.Forms.Panel panel2;
  }
}
