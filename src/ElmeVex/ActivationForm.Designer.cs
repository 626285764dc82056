namespace ElmeVex
{
    partial class ActivationForm
    {
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ActivationForm));
            this.listView1 = new System.Windows.Forms.ListView();
            this.ProductColumnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.StateColumnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.ParamsGroupBox1 = new System.Windows.Forms.GroupBox();
            this.KeyTextBox1 = new System.Windows.Forms.TextBox();
            this.HidLabel1 = new System.Windows.Forms.Label();
            this.CopyButton1 = new System.Windows.Forms.Button();
            this.HidTextBox2 = new System.Windows.Forms.TextBox();
            this.PasteKeybutton1 = new System.Windows.Forms.Button();
            this.KeyLabel1 = new System.Windows.Forms.Label();
            this.EmailTextBox2 = new System.Windows.Forms.TextBox();
            this.EmailLabel1 = new System.Windows.Forms.Label();
            this.OwnerTextBox1 = new System.Windows.Forms.TextBox();
            this.OwnerNamelabel1 = new System.Windows.Forms.Label();
            this.ActivationButton1 = new System.Windows.Forms.Button();
            this.PurchaseButton1 = new System.Windows.Forms.Button();
            this.CloseButton1 = new System.Windows.Forms.Button();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.HomePageButton1 = new System.Windows.Forms.Button();
            this.CopyAllButton1 = new System.Windows.Forms.Button();
            this.ResetButton1 = new System.Windows.Forms.Button();
            this.ParamsGroupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // listView1
            // 
            this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.ProductColumnHeader1,
            this.StateColumnHeader1});
            this.listView1.FullRowSelect = true;
            this.listView1.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            resources.ApplyResources(this.listView1, "listView1");
            this.listView1.MultiSelect = false;
            this.listView1.Name = "listView1";
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Details;
            // 
            // ProductColumnHeader1
            // 
            resources.ApplyResources(this.ProductColumnHeader1, "ProductColumnHeader1");
            // 
            // StateColumnHeader1
            // 
            resources.ApplyResources(this.StateColumnHeader1, "StateColumnHeader1");
            // 
            // ParamsGroupBox1
            // 
            this.ParamsGroupBox1.Controls.Add(this.KeyTextBox1);
            this.ParamsGroupBox1.Controls.Add(this.HidLabel1);
            this.ParamsGroupBox1.Controls.Add(this.CopyButton1);
            this.ParamsGroupBox1.Controls.Add(this.HidTextBox2);
            this.ParamsGroupBox1.Controls.Add(this.PasteKeybutton1);
            this.ParamsGroupBox1.Controls.Add(this.KeyLabel1);
            this.ParamsGroupBox1.Controls.Add(this.EmailTextBox2);
            this.ParamsGroupBox1.Controls.Add(this.EmailLabel1);
            this.ParamsGroupBox1.Controls.Add(this.OwnerTextBox1);
            this.ParamsGroupBox1.Controls.Add(this.OwnerNamelabel1);
            resources.ApplyResources(this.ParamsGroupBox1, "ParamsGroupBox1");
            this.ParamsGroupBox1.Name = "ParamsGroupBox1";
            this.ParamsGroupBox1.TabStop = false;
            // 
            // KeyTextBox1
            // 
            resources.ApplyResources(this.KeyTextBox1, "KeyTextBox1");
            this.KeyTextBox1.Name = "KeyTextBox1";
            this.KeyTextBox1.TextChanged += new System.EventHandler(this.KeyTextBox1_TextChanged);
            // 
            // HidLabel1
            // 
            resources.ApplyResources(this.HidLabel1, "HidLabel1");
            this.HidLabel1.Name = "HidLabel1";
            // 
            // CopyButton1
            // 
            resources.ApplyResources(this.CopyButton1, "CopyButton1");
            this.CopyButton1.Name = "CopyButton1";
            this.CopyButton1.UseVisualStyleBackColor = true;
            this.CopyButton1.Click += new System.EventHandler(this.CopyButton1_Click);
            // 
            // HidTextBox2
            // 
            resources.ApplyResources(this.HidTextBox2, "HidTextBox2");
            this.HidTextBox2.Name = "HidTextBox2";
            this.HidTextBox2.ReadOnly = true;
            // 
            // PasteKeybutton1
            // 
            resources.ApplyResources(this.PasteKeybutton1, "PasteKeybutton1");
            this.PasteKeybutton1.Name = "PasteKeybutton1";
            this.PasteKeybutton1.UseVisualStyleBackColor = true;
            this.PasteKeybutton1.Click += new System.EventHandler(this.PasteKeybutton1_Click);
            // 
            // KeyLabel1
            // 
            resources.ApplyResources(this.KeyLabel1, "KeyLabel1");
            this.KeyLabel1.Name = "KeyLabel1";
            // 
            // EmailTextBox2
            // 
            resources.ApplyResources(this.EmailTextBox2, "EmailTextBox2");
            this.EmailTextBox2.Name = "EmailTextBox2";
            this.EmailTextBox2.TextChanged += new System.EventHandler(this.KeyTextBox1_TextChanged);
            // 
            // EmailLabel1
            // 
            resources.ApplyResources(this.EmailLabel1, "EmailLabel1");
            this.EmailLabel1.Name = "EmailLabel1";
            // 
            // OwnerTextBox1
            // 
            resources.ApplyResources(this.OwnerTextBox1, "OwnerTextBox1");
            this.OwnerTextBox1.Name = "OwnerTextBox1";
            this.OwnerTextBox1.TextChanged += new System.EventHandler(this.KeyTextBox1_TextChanged);
            // 
            // OwnerNamelabel1
            // 
            resources.ApplyResources(this.OwnerNamelabel1, "OwnerNamelabel1");
            this.OwnerNamelabel1.Name = "OwnerNamelabel1";
            // 
            // ActivationButton1
            // 
            resources.ApplyResources(this.ActivationButton1, "ActivationButton1");
            this.ActivationButton1.Name = "ActivationButton1";
            this.ActivationButton1.UseVisualStyleBackColor = true;
            this.ActivationButton1.Click += new System.EventHandler(this.ActivationButton1_Click);
            // 
            // PurchaseButton1
            // 
            resources.ApplyResources(this.PurchaseButton1, "PurchaseButton1");
            this.PurchaseButton1.Name = "PurchaseButton1";
            this.PurchaseButton1.UseVisualStyleBackColor = true;
            this.PurchaseButton1.Click += new System.EventHandler(this.PurchaseButton1_Click);
            // 
            // CloseButton1
            // 
            this.CloseButton1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.CloseButton1, "CloseButton1");
            this.CloseButton1.Name = "CloseButton1";
            this.CloseButton1.UseVisualStyleBackColor = true;
            // 
            // timer1
            // 
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // HomePageButton1
            // 
            resources.ApplyResources(this.HomePageButton1, "HomePageButton1");
            this.HomePageButton1.Name = "HomePageButton1";
            this.HomePageButton1.UseVisualStyleBackColor = true;
            this.HomePageButton1.Click += new System.EventHandler(this.HomePageButton1_Click);
            // 
            // CopyAllButton1
            // 
            resources.ApplyResources(this.CopyAllButton1, "CopyAllButton1");
            this.CopyAllButton1.Name = "CopyAllButton1";
            this.CopyAllButton1.UseVisualStyleBackColor = true;
            this.CopyAllButton1.Click += new System.EventHandler(this.CopyAllButton1_Click);
            // 
            // ResetButton1
            // 
            resources.ApplyResources(this.ResetButton1, "ResetButton1");
            this.ResetButton1.Name = "ResetButton1";
            this.ResetButton1.UseVisualStyleBackColor = true;
            this.ResetButton1.Click += new System.EventHandler(this.ResetButton1_Click);
            // 
            // ActivationForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ResetButton1);
            this.Controls.Add(this.CopyAllButton1);
            this.Controls.Add(this.HomePageButton1);
            this.Controls.Add(this.CloseButton1);
            this.Controls.Add(this.PurchaseButton1);
            this.Controls.Add(this.ActivationButton1);
            this.Controls.Add(this.ParamsGroupBox1);
            this.Controls.Add(this.listView1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ActivationForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Shown += new System.EventHandler(this.ActivationForm_Shown);
            this.ParamsGroupBox1.ResumeLayout(false);
            this.ParamsGroupBox1.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.ListView listView1;
        private System.Windows.Forms.GroupBox ParamsGroupBox1;
        private System.Windows.Forms.Button ActivationButton1;
        private System.Windows.Forms.Button PurchaseButton1;
        private System.Windows.Forms.Button CloseButton1;
        private System.Windows.Forms.ColumnHeader ProductColumnHeader1;
        private System.Windows.Forms.ColumnHeader StateColumnHeader1;
        private System.Windows.Forms.Label KeyLabel1;
        private System.Windows.Forms.TextBox EmailTextBox2;
        private System.Windows.Forms.Label EmailLabel1;
        private System.Windows.Forms.TextBox OwnerTextBox1;
        private System.Windows.Forms.Label OwnerNamelabel1;
        private System.Windows.Forms.TextBox KeyTextBox1;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Button PasteKeybutton1;
        private System.Windows.Forms.Label HidLabel1;
        private System.Windows.Forms.Button CopyButton1;
        private System.Windows.Forms.TextBox HidTextBox2;
        private System.Windows.Forms.Button HomePageButton1;
        private System.Windows.Forms.Button CopyAllButton1;
        private System.Windows.Forms.Button ResetButton1;
    }
}
