namespace ElmeVex
{
    public partial class XmlTVSettingsForm
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button XmlTVChannelsButton;
        private System.Windows.Forms.Label XmlTV1Label;
        private System.Windows.Forms.TextBox XmlTV1;
        private System.Windows.Forms.TextBox XmlTV2;
        private System.Windows.Forms.Label XmlTVLabel2;
        private System.Windows.Forms.TextBox XmlTV3;
        private System.Windows.Forms.Label XmlTV3Label;
        private System.Windows.Forms.TextBox XmlTVProxy;
        private System.Windows.Forms.Label XmlTVProxyLabel;
        private System.Windows.Forms.GroupBox AutoLoadXmlTVGroup;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label HeaderLabel1;
        private System.Windows.Forms.Button OkBtn;
        private System.Windows.Forms.Button CancelBtn;
        private System.Windows.Forms.Button CheckLinksBtn;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(XmlTVSettingsForm));
            this.XmlTVChannelsButton = new System.Windows.Forms.Button();
            this.XmlTV1Label = new System.Windows.Forms.Label();
            this.XmlTV1 = new System.Windows.Forms.TextBox();
            this.XmlTV2 = new System.Windows.Forms.TextBox();
            this.XmlTVLabel2 = new System.Windows.Forms.Label();
            this.XmlTV3 = new System.Windows.Forms.TextBox();
            this.XmlTV3Label = new System.Windows.Forms.Label();
            this.XmlTVProxy = new System.Windows.Forms.TextBox();
            this.XmlTVProxyLabel = new System.Windows.Forms.Label();
            this.AutoLoadXmlTVGroup = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.HeaderLabel1 = new System.Windows.Forms.Label();
            this.OkBtn = new System.Windows.Forms.Button();
            this.CancelBtn = new System.Windows.Forms.Button();
            this.CheckLinksBtn = new System.Windows.Forms.Button();
            this.AutoLoadXmlTVGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // XmlTVChannelsButton
            // 
            resources.ApplyResources(this.XmlTVChannelsButton, "XmlTVChannelsButton");
            this.XmlTVChannelsButton.Name = "XmlTVChannelsButton";
            this.XmlTVChannelsButton.UseVisualStyleBackColor = true;
            this.XmlTVChannelsButton.Click += new System.EventHandler(this.XmlTVChannelsButtonClick);
            // 
            // XmlTV1Label
            // 
            resources.ApplyResources(this.XmlTV1Label, "XmlTV1Label");
            this.XmlTV1Label.Name = "XmlTV1Label";
            // 
            // XmlTV1
            // 
            resources.ApplyResources(this.XmlTV1, "XmlTV1");
            this.XmlTV1.Name = "XmlTV1";
            // 
            // XmlTV2
            // 
            resources.ApplyResources(this.XmlTV2, "XmlTV2");
            this.XmlTV2.Name = "XmlTV2";
            // 
            // XmlTVLabel2
            // 
            resources.ApplyResources(this.XmlTVLabel2, "XmlTVLabel2");
            this.XmlTVLabel2.Name = "XmlTVLabel2";
            // 
            // XmlTV3
            // 
            resources.ApplyResources(this.XmlTV3, "XmlTV3");
            this.XmlTV3.Name = "XmlTV3";
            // 
            // XmlTV3Label
            // 
            resources.ApplyResources(this.XmlTV3Label, "XmlTV3Label");
            this.XmlTV3Label.Name = "XmlTV3Label";
            // 
            // XmlTVProxy
            // 
            resources.ApplyResources(this.XmlTVProxy, "XmlTVProxy");
            this.XmlTVProxy.Name = "XmlTVProxy";
            // 
            // XmlTVProxyLabel
            // 
            resources.ApplyResources(this.XmlTVProxyLabel, "XmlTVProxyLabel");
            this.XmlTVProxyLabel.Name = "XmlTVProxyLabel";
            // 
            // AutoLoadXmlTVGroup
            // 
            this.AutoLoadXmlTVGroup.Controls.Add(this.label1);
            this.AutoLoadXmlTVGroup.Controls.Add(this.HeaderLabel1);
            this.AutoLoadXmlTVGroup.Controls.Add(this.XmlTV1);
            this.AutoLoadXmlTVGroup.Controls.Add(this.XmlTVProxyLabel);
            this.AutoLoadXmlTVGroup.Controls.Add(this.XmlTV1Label);
            this.AutoLoadXmlTVGroup.Controls.Add(this.XmlTVProxy);
            this.AutoLoadXmlTVGroup.Controls.Add(this.XmlTVLabel2);
            this.AutoLoadXmlTVGroup.Controls.Add(this.XmlTV3);
            this.AutoLoadXmlTVGroup.Controls.Add(this.XmlTV2);
            this.AutoLoadXmlTVGroup.Controls.Add(this.XmlTV3Label);
            resources.ApplyResources(this.AutoLoadXmlTVGroup, "AutoLoadXmlTVGroup");
            this.AutoLoadXmlTVGroup.Name = "AutoLoadXmlTVGroup";
            this.AutoLoadXmlTVGroup.TabStop = false;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // HeaderLabel1
            // 
            resources.ApplyResources(this.HeaderLabel1, "HeaderLabel1");
            this.HeaderLabel1.Name = "HeaderLabel1";
            // 
            // OkBtn
            // 
            this.OkBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.OkBtn, "OkBtn");
            this.OkBtn.Name = "OkBtn";
            this.OkBtn.UseVisualStyleBackColor = true;
            // 
            // CancelBtn
            // 
            this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.CancelBtn, "CancelBtn");
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.UseVisualStyleBackColor = true;
            // 
            // CheckLinksBtn
            // 
            resources.ApplyResources(this.CheckLinksBtn, "CheckLinksBtn");
            this.CheckLinksBtn.Name = "CheckLinksBtn";
            this.CheckLinksBtn.UseVisualStyleBackColor = true;
            this.CheckLinksBtn.Click += new System.EventHandler(this.CheckLinksBtnClick);
            // 
            // XmlTVSettingsForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.CheckLinksBtn);
            this.Controls.Add(this.CancelBtn);
            this.Controls.Add(this.XmlTVChannelsButton);
            this.Controls.Add(this.OkBtn);
            this.Controls.Add(this.AutoLoadXmlTVGroup);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "XmlTVSettingsForm";
            this.AutoLoadXmlTVGroup.ResumeLayout(false);
            this.AutoLoadXmlTVGroup.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
