/*
 * A dialog for IPTV settings and loading an M3U playlist from a URL. Editing the URL re-checks
 * whether the download button may be enabled. Clicking it passes the URL and the chosen code page
 * to the M3U downloader, then runs the IPTV loader. A one-second timer polls the module's
 * cumulative traffic and shows the total, the change since the last tick as speed, and whether RTP
 * was seen.
 */
using System;

using System.Windows.Forms;
using System.Text;

using ProgDvbNet.Win;
using ProgDvbNet.Parsers;


namespace ElmeVex
{
  public partial class IptvForm : Form
  {
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.ComboBox NetworkInterfaceComboBox1;
    private System.Windows.Forms.Button OKbutton1;
    private System.Windows.Forms.Button OKbutton2;
    private System.Windows.Forms.CheckBox ParserSDTCheckBox1;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.TextBox ProxyPortTextBox1;
    private System.Windows.Forms.TextBox ProxyHostTextBox1;
    private System.Windows.Forms.CheckBox ProxyCheckBox;
    private System.Windows.Forms.ComboBox RtpComboBox1;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.Timer timer1;
    private System.Windows.Forms.GroupBox groupBox2;
    private System.Windows.Forms.Label SpeedLabel4;
    private System.Windows.Forms.TextBox SpeedTextBox1;
    private System.Windows.Forms.Label TrafficLabel4;
    private System.Windows.Forms.TextBox TrefficTextBox1;
    private System.Windows.Forms.Label RTPlabel4;
    private System.Windows.Forms.GroupBox groupBox3;
    private System.Windows.Forms.ComboBox UrlComboBox;
    private System.Windows.Forms.Label M3ulabel1;
    private System.Windows.Forms.Button DownloadM3ubutton1;
    private System.Windows.Forms.ComboBox CodepageComboBox1;
    private System.Windows.Forms.Label CodePageLabel1;

    public IptvForm(Iptv.IptvModule iptv)
    {
      InitializeComponent();
      m_Iptv = iptv;
      // The button stays disabled until a URL text change makes the handler find a valid URL.
      DownloadM3ubutton1.Enabled = false;
      Localization.Localize(this);
    }
    /// <summary>
    /// -1 means no earlier reading, so the first tick shows the total but no speed.
    /// </summary>
    private long lastTrafficValue = -1;

    private int GetCodepage()
    {
      // Item 0 yields -1 for no chosen code page. Any other item's text is resolved as an encoding
      // name.
      if (CodepageComboBox1.SelectedIndex == 0)
      {
        return -1;
      }
      else
      {
        return Encoding.GetEncoding(CodepageComboBox1.Text).CodePage;
      }
    }

    private void ProxyCheckBoxCheckedChanged(object sender, EventArgs e)
    {
      ProxyHostTextBox1.Enabled = ProxyCheckBox.Checked;
      ProxyPortTextBox1.Enabled = ProxyCheckBox.Checked;
    }

    private void TrafficUpdateTimerEvent(object sender, EventArgs e)
    {
      long traffic = 0;
      bool hasrtp = false;

      if (Iptv.IptvModule.GetTraffic(ref traffic, ref hasrtp))
      {
        TrefficTextBox1.Text = Common.Translator.Convert(traffic);
        RTPlabel4.Enabled = hasrtp;

        // With a 1000 ms interval, readings of 5000 and then 7000 show a speed of 2000 per second.
        if (lastTrafficValue >= 0)
        {
          SpeedTextBox1.Text = Common.Translator.Convert(traffic - lastTrafficValue);
        }
        lastTrafficValue = traffic;

      }
    }

    private void ComboBoxItemIndexChanged(object sender, EventArgs e)
    {
      // This is re-evaluated on each URL text change and stays false while the loader is working.
      DownloadM3ubutton1.Enabled = Common.Utils.Url.IsValid(UrlComboBox.Text)
        && !IptvLoader._m.IsWorking();
    }

    private void DownloadM3ubutton1_Click(object sender, EventArgs e)
    {

      // Disabling the button first blocks a second start, and only a later URL text change can
      // re-enable it.
      DownloadM3ubutton1.Enabled = false;

      M3UDownloader._m.StartDownload(UrlComboBox.Text, GetCodepage());

      IptvLoader._m.Run(true, false);

    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IptvForm));
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.RtpComboBox1 = new System.Windows.Forms.ComboBox();
      this.label3 = new System.Windows.Forms.Label();
      this.label2 = new System.Windows.Forms.Label();
      this.ProxyPortTextBox1 = new System.Windows.Forms.TextBox();
      this.ProxyHostTextBox1 = new System.Windows.Forms.TextBox();
      this.ProxyCheckBox = new System.Windows.Forms.CheckBox();
      this.ParserSDTCheckBox1 = new System.Windows.Forms.CheckBox();
      this.NetworkInterfaceComboBox1 = new System.Windows.Forms.ComboBox();
      this.OKbutton1 = new System.Windows.Forms.Button();
      this.OKbutton2 = new System.Windows.Forms.Button();
      this.timer1 = new System.Windows.Forms.Timer(this.components);
      this.groupBox2 = new System.Windows.Forms.GroupBox();
      this.RTPlabel4 = new System.Windows.Forms.Label();
      this.SpeedLabel4 = new System.Windows.Forms.Label();
      this.SpeedTextBox1 = new System.Windows.Forms.TextBox();
      this.TrafficLabel4 = new System.Windows.Forms.Label();
      this.TrefficTextBox1 = new System.Windows.Forms.TextBox();
      this.groupBox3 = new System.Windows.Forms.GroupBox();
      this.CodepageComboBox1 = new System.Windows.Forms.ComboBox();
      this.CodePageLabel1 = new System.Windows.Forms.Label();
      this.DownloadM3ubutton1 = new System.Windows.Forms.Button();
      this.M3ulabel1 = new System.Windows.Forms.Label();
      this.UrlComboBox = new System.Windows.Forms.ComboBox();
      this.groupBox1.SuspendLayout();
      this.groupBox2.SuspendLayout();
      this.groupBox3.SuspendLayout();
      this.SuspendLayout();
      // 
      // groupBox1
      // 
      this.groupBox1.Controls.Add(this.RtpComboBox1);
      this.groupBox1.Controls.Add(this.label3);
      this.groupBox1.Controls.Add(this.label2);
      this.groupBox1.Controls.Add(this.ProxyPortTextBox1);
      this.groupBox1.Controls.Add(this.ProxyHostTextBox1);
      this.groupBox1.Controls.Add(this.ProxyCheckBox);
      this.groupBox1.Controls.Add(this.ParserSDTCheckBox1);
      this.groupBox1.Controls.Add(this.NetworkInterfaceComboBox1);
      resources.ApplyResources(this.groupBox1, "groupBox1");
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.TabStop = false;
      // 
      // RtpComboBox1
      // 
      this.RtpComboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.RtpComboBox1.FormattingEnabled = true;
      this.RtpComboBox1.Items.AddRange(new object[] {
            resources.GetString("RtpComboBox1.Items"),
            resources.GetString("RtpComboBox1.Items1"),
            resources.GetString("RtpComboBox1.Items2")});
      resources.ApplyResources(this.RtpComboBox1, "RtpComboBox1");
      this.RtpComboBox1.Name = "RtpComboBox1";
      // 
      // label3
      // 
      resources.ApplyResources(this.label3, "label3");
      this.label3.Name = "label3";
      // 
      // label2
      // 
      resources.ApplyResources(this.label2, "label2");
      this.label2.Name = "label2";
      // 
      // ProxyPortTextBox1
      // 
      resources.ApplyResources(this.ProxyPortTextBox1, "ProxyPortTextBox1");
      this.ProxyPortTextBox1.Name = "ProxyPortTextBox1";
      // 
      // ProxyHostTextBox1
      // 
      resources.ApplyResources(this.ProxyHostTextBox1, "ProxyHostTextBox1");
      this.ProxyHostTextBox1.Name = "ProxyHostTextBox1";
      // 
      // ProxyCheckBox
      // 
      resources.ApplyResources(this.ProxyCheckBox, "ProxyCheckBox");
      this.ProxyCheckBox.Name = "ProxyCheckBox";
      this.ProxyCheckBox.UseVisualStyleBackColor = true;
      this.ProxyCheckBox.CheckedChanged += new System.EventHandler(this.ProxyCheckBoxCheckedChanged);
      // 
      // ParserSDTCheckBox1
      // 
      resources.ApplyResources(this.ParserSDTCheckBox1, "ParserSDTCheckBox1");
      this.ParserSDTCheckBox1.Name = "ParserSDTCheckBox1";
      this.ParserSDTCheckBox1.UseVisualStyleBackColor = true;
      // 
      // NetworkInterfaceComboBox1
      // 
      this.NetworkInterfaceComboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.NetworkInterfaceComboBox1.FormattingEnabled = true;
      resources.ApplyResources(this.NetworkInterfaceComboBox1, "NetworkInterfaceComboBox1");
      this.NetworkInterfaceComboBox1.Name = "NetworkInterfaceComboBox1";
      // 
      // OKbutton1
      // 
      this.OKbutton1.DialogResult = System.Windows.Forms.DialogResult.OK;
      resources.ApplyResources(this.OKbutton1, "OKbutton1");
      this.OKbutton1.Name = "OKbutton1";
      this.OKbutton1.UseVisualStyleBackColor = true;
      this.OKbutton1.Click += new System.EventHandler(this.OKbutton1_Click);
      // 
      // OKbutton2
      // 
      this.OKbutton2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      resources.ApplyResources(this.OKbutton2, "OKbutton2");
      this.OKbutton2.Name = "OKbutton2";
      this.OKbutton2.UseVisualStyleBackColor = true;
      // 
      // timer1
      // 
      this.timer1.Interval = 1000;
      this.timer1.Tick += new System.EventHandler(this.TrafficUpdateTimerEvent);
      // 
      // groupBox2
      // 
      this.groupBox2.Controls.Add(this.RTPlabel4);
      this.groupBox2.Controls.Add(this.SpeedLabel4);
      this.groupBox2.Controls.Add(this.SpeedTextBox1);
      this.groupBox2.Controls.Add(this.TrafficLabel4);
      this.groupBox2.Controls.Add(this.TrefficTextBox1);
      resources.ApplyResources(this.groupBox2, "groupBox2");
      this.groupBox2.Name = "groupBox2";
      this.groupBox2.TabStop = false;
      // 
      // RTPlabel4
      // 
      resources.ApplyResources(this.RTPlabel4, "RTPlabel4");
      this.RTPlabel4.Name = "RTPlabel4";
      // 
      // SpeedLabel4
      // 
      resources.ApplyResources(this.SpeedLabel4, "SpeedLabel4");
      this.SpeedLabel4.Name = "SpeedLabel4";
      // 
      // SpeedTextBox1
      // 
      resources.ApplyResources(this.SpeedTextBox1, "SpeedTextBox1");
      this.SpeedTextBox1.Name = "SpeedTextBox1";
      this.SpeedTextBox1.ReadOnly = true;
      // 
      // TrafficLabel4
      // 
      resources.ApplyResources(this.TrafficLabel4, "TrafficLabel4");
      this.TrafficLabel4.Name = "TrafficLabel4";
      // 
      // TrefficTextBox1
      // 
      resources.ApplyResources(this.TrefficTextBox1, "TrefficTextBox1");
      this.TrefficTextBox1.Name = "TrefficTextBox1";
      this.TrefficTextBox1.ReadOnly = true;
      // 
      // groupBox3
      // 
      this.groupBox3.Controls.Add(this.CodepageComboBox1);
      this.groupBox3.Controls.Add(this.CodePageLabel1);
      this.groupBox3.Controls.Add(this.DownloadM3ubutton1);
      this.groupBox3.Controls.Add(this.M3ulabel1);
      this.groupBox3.Controls.Add(this.UrlComboBox);
      resources.ApplyResources(this.groupBox3, "groupBox3");
      this.groupBox3.Name = "groupBox3";
      this.groupBox3.TabStop = false;
      // 
      // CodepageComboBox1
      // 
      this.CodepageComboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.CodepageComboBox1.FormattingEnabled = true;
      resources.ApplyResources(this.CodepageComboBox1, "CodepageComboBox1");
      this.CodepageComboBox1.Name = "CodepageComboBox1";
      // 
      // CodePageLabel1
      // 
      resources.ApplyResources(this.CodePageLabel1, "CodePageLabel1");
      this.CodePageLabel1.Name = "CodePageLabel1";
      // 
      // DownloadM3ubutton1
      // 
      resources.ApplyResources(this.DownloadM3ubutton1, "DownloadM3ubutton1");
      this.DownloadM3ubutton1.Name = "DownloadM3ubutton1";
      this.DownloadM3ubutton1.UseVisualStyleBackColor = true;
      this.DownloadM3ubutton1.Click += new System.EventHandler(this.DownloadM3ubutton1_Click);
      // 
      // M3ulabel1
      // 
      resources.ApplyResources(this.M3ulabel1, "M3ulabel1");
      this.M3ulabel1.Name = "M3ulabel1";
      // 
      // UrlComboBox
      // 
      this.UrlComboBox.FormattingEnabled = true;
      resources.ApplyResources(this.UrlComboBox, "UrlComboBox");
      this.UrlComboBox.Name = "UrlComboBox";
      this.UrlComboBox.TextChanged += new System.EventHandler(this.ComboBoxItemIndexChanged);
      // 
      // IptvForm
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.groupBox3);
      this.Controls.Add(this.groupBox2);
      this.Controls.Add(this.OKbutton2);
      this.Controls.Add(this.OKbutton1);
      this.Controls.Add(this.groupBox1);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "IptvForm";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.Shown += new System.EventHandler(this.IptvForm_Shown);
      this.groupBox1.ResumeLayout(false);
      this.groupBox1.PerformLayout();
      this.groupBox2.ResumeLayout(false);
      this.groupBox2.PerformLayout();
      this.groupBox3.ResumeLayout(false);
      this.groupBox3.PerformLayout();
      this.ResumeLayout(false);
    }

  }
}
